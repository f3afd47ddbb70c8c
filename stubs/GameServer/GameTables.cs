// Stand-in for the game server: the game tables it reads from data/Script, row by row with the
// game's own TableInfo classes (so the column order lives in one place), without the game's
// TableLoader singletons, which would share static state with a client in the same process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RENLAVO.Table;

namespace GameServer
{
    public class GameTables
    {
        public SysCommonTableInfo SysCommon;
        public readonly Dictionary<int, ItemTableInfo> Items = new Dictionary<int, ItemTableInfo>();
        /// <summary>Stages in file order (the client's "next stage" is the next row).</summary>
        public readonly List<StageInfoTableInfo> Stages = new List<StageInfoTableInfo>();
        /// <summary>Tomb floors in file order.</summary>
        public readonly List<TombInfoTableInfo> Tombs = new List<TombInfoTableInfo>();
        public readonly Dictionary<int, CraftTableInfo> Crafts = new Dictionary<int, CraftTableInfo>();
        public readonly Dictionary<int, CharLevelTableInfo> CharLevels = new Dictionary<int, CharLevelTableInfo>();
        public readonly List<InventoryTableInfo> InventoryLevels = new List<InventoryTableInfo>();
        public readonly Dictionary<int, ArtifactTableInfo> Artifacts = new Dictionary<int, ArtifactTableInfo>();
        public readonly Dictionary<int, ArtifactLvUpTableInfo> ArtifactLevels = new Dictionary<int, ArtifactLvUpTableInfo>();
        public readonly List<DailyRewardTableInfo> DailyRewards = new List<DailyRewardTableInfo>();
        public readonly List<MainQuestTableInfo> MainQuests = new List<MainQuestTableInfo>();
        public readonly Dictionary<int, SubQuestGroupInfo> SubQuestGroups = new Dictionary<int, SubQuestGroupInfo>();
        public readonly Dictionary<int, SubQuestMemberInfo> SubQuestMembers = new Dictionary<int, SubQuestMemberInfo>();
        /// <summary>Sub-quest slots in file order (rising opening stage).</summary>
        public readonly List<SubQuestSlotTableInfo> SubQuestSlots = new List<SubQuestSlotTableInfo>();
        public readonly Dictionary<int, RewardTableInfo> Rewards = new Dictionary<int, RewardTableInfo>();
        public readonly Dictionary<int, ShopPricePolicyTableInfo> ShopProducts = new Dictionary<int, ShopPricePolicyTableInfo>();
        public readonly List<ShopGambleTableInfo> Gambles = new List<ShopGambleTableInfo>();
        /// <summary>Banned nickname parts, lower case, spaces removed.</summary>
        public readonly List<string> BannedWords = new List<string>();

        public static GameTables Load(string dataDir)
        {
            GameTables t = new GameTables();
            string script = Path.Combine(dataDir, "Script");

            Dictionary<int, SysCommonTableInfo> sys = new Dictionary<int, SysCommonTableInfo>();
            Read(script, "tb_syscommon", c => new SysCommonTableInfo(c), r => sys[r.option] = r);
            SysCommonTableInfo option;
            t.SysCommon = sys.TryGetValue(3, out option) ? option : new SysCommonTableInfo(new string[0]);

            Read(script, "tb_itemlist", c => new ItemTableInfo(c), r => t.Items[r.IDNum] = r);
            Read(script, "tb_stageinfo", c => new StageInfoTableInfo(c), r => t.Stages.Add(r));
            Read(script, "tb_tombinfo", c => new TombInfoTableInfo(c), r => t.Tombs.Add(r));
            Read(script, "tb_crafttable", c => new CraftTableInfo(c), r => t.Crafts[r.ID] = r);
            Read(script, "tb_charlevel", c => new CharLevelTableInfo(c), r => t.CharLevels[r.level] = r);
            Read(script, "tb_inventory", c => new InventoryTableInfo(c), r => t.InventoryLevels.Add(r));
            Read(script, "tb_artifactlist", c => new ArtifactTableInfo(c), r => t.Artifacts[r.IDNum] = r);
            Read(script, "tb_artifactlvupinfo", c => new ArtifactLvUpTableInfo(c), r => t.ArtifactLevels[r.level] = r);
            Read(script, "tb_dailyreward", c => new DailyRewardTableInfo(c), r => t.DailyRewards.Add(r));
            Read(script, "tb_mainquest", c => new MainQuestTableInfo(c), r => t.MainQuests.Add(r));
            Read(script, "tb_subquestgroup", c => new SubQuestGroupInfo(c), r => t.SubQuestGroups[r.IDNum] = r);
            Read(script, "tb_subquestmember", c => new SubQuestMemberInfo(c), r => t.SubQuestMembers[r.IDNum] = r);
            Read(script, "tb_subquestslot", c => new SubQuestSlotTableInfo(c), r => t.SubQuestSlots.Add(r));
            Read(script, "tb_rewardtable", c => new RewardTableInfo(c), r => t.Rewards[r.ID] = r);
            Read(script, "tb_shoppricepolicy", c => new ShopPricePolicyTableInfo(c), r => t.ShopProducts[r.hCProductID] = r);
            Read(script, "tb_shopgamble", c => new ShopGambleTableInfo(c), r => t.Gambles.Add(r));

            foreach (string line in Lines(script, "tb_ban"))
            {
                string word = line.Replace(" ", string.Empty).ToLowerInvariant();
                if (word.Length > 0) t.BannedWords.Add(word);
            }
            return t;
        }

        static IEnumerable<string> Lines(string dir, string name)
        {
            string path = Path.Combine(dir, name + ".csv");
            if (!File.Exists(path))
            {
                Console.WriteLine("GameServer: table missing: " + path);
                yield break;
            }
            string text = File.ReadAllText(path);
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0) continue;
                yield return line;
            }
        }

        static void Read<T>(string dir, string name, Func<string[], T> make, Action<T> keep)
        {
            foreach (string line in Lines(dir, name))
            {
                try
                {
                    keep(make(line.Split(',')));
                }
                catch (Exception e)
                {
                    Console.WriteLine("GameServer: " + name + ": row skipped (" + e.Message + "): " + line);
                }
            }
        }

        public ItemTableInfo Item(int id)
        {
            ItemTableInfo info;
            return Items.TryGetValue(id, out info) ? info : null;
        }

        public StageInfoTableInfo Stage(int id)
        {
            return Stages.FirstOrDefault(s => s.idNum == id);
        }

        public TombInfoTableInfo Tomb(int id)
        {
            return Tombs.FirstOrDefault(s => s.idNum == id);
        }

        public CharLevelTableInfo CharLevel(int level)
        {
            CharLevelTableInfo info;
            return CharLevels.TryGetValue(level, out info) ? info : null;
        }

        public InventoryTableInfo InventoryLevel(int level)
        {
            return InventoryLevels.FirstOrDefault(r => r.invenLevel == level);
        }

        public ArtifactLvUpTableInfo ArtifactLevel(int level)
        {
            ArtifactLvUpTableInfo info;
            return ArtifactLevels.TryGetValue(level, out info) ? info : null;
        }

        /// <summary>The main quest with this order (the first such row), or null.</summary>
        public MainQuestTableInfo MainQuestByOrder(int order)
        {
            return MainQuests.FirstOrDefault(q => q.iOrder == order);
        }

        public MainQuestTableInfo MainQuest(int id)
        {
            return MainQuests.FirstOrDefault(q => q.IDNum == id);
        }

        /// <summary>
        /// Sub-quest slots open for a last cleared stage, as the client counts them: the row
        /// before the first one whose opening stage is still ahead, 4 when all are reached.
        /// </summary>
        public int SubQuestSlotCount(int lastClearedStage)
        {
            foreach (SubQuestSlotTableInfo row in SubQuestSlots)
            {
                if (lastClearedStage < row.stageNum) return row.slotNum - 1;
            }
            return 4;
        }
    }
}
