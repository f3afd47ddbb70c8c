// Stand-in for the game server: how the gateway creates, reads and changes the player's record
// (new player values, recharging assets, paying, granting, the answer shapes the packets share).
using System;
using System.Collections.Generic;
using System.Linq;
using RENLAVO.Table;

namespace GameServer
{
    public partial class Gateway
    {
        const int Gold = 101, Star = 102, Potion = 103, TombTicket = 105, Crystal = 201, GiftBoxTicket = 301, ArtifactTicket = 302;
        static readonly int[] AssetIds = { Gold, Star, Potion, TombTicket, Crystal, GiftBoxTicket, ArtifactTicket };

        /// <summary>A new player: the tb_syscommon option-3 values, the first stage open, the first main quest.</summary>
        public PlayerRecord NewPlayer()
        {
            SysCommonTableInfo sys = Tables.SysCommon;
            PlayerRecord p = new PlayerRecord();
            p.Assets[Gold] = sys.initialUserGold;
            p.Assets[Star] = sys.initialUserHeart;
            p.Assets[Potion] = sys.maxUserPotion;
            p.Assets[TombTicket] = sys.maxTicket;
            p.Assets[Crystal] = sys.initialUserCrystal;
            p.Assets[GiftBoxTicket] = sys.giftBoxFreeCount;
            p.Assets[ArtifactTicket] = 0;
            p.FreeArtifactDraws = sys.artifactBoxFreeCount;

            if (Tables.Stages.Count > 0) OpenStage(p, Tables.Stages[0]);

            MainQuestTableInfo first = Tables.MainQuestByOrder(1) ?? Tables.MainQuests.FirstOrDefault();
            if (first != null) StartMainQuest(p, first);

            p.Tomb.ResetAt = NextDay(Clock());
            return p;
        }

        static DateTime NextDay(DateTime utc)
        {
            return utc.Date.AddDays(1);
        }

        static int SecondsUntil(DateTime? at, DateTime now)
        {
            if (at == null || at.Value <= now) return 0;
            return (int)Math.Ceiling((at.Value - now).TotalSeconds);
        }

        void OpenStage(PlayerRecord p, StageInfoTableInfo info)
        {
            if (p.Stage(info.idNum) != null) return;
            p.Stages.Add(new StageRecord { Id = info.idNum, Level = 1, Locked = info.isLock && !p.UnlockedStages.Contains(info.idNum) });
        }

        // ---- recharging assets -------------------------------------------------------------

        int PotionMax
        {
            get
            {
                CharLevelTableInfo row = Tables.CharLevel(Record.PotionLevel);
                return row != null && row.potion > 0 ? row.potion : Tables.SysCommon.maxUserPotion;
            }
        }

        /// <summary>Brings potions, tomb tickets and free draws up to now.</summary>
        void Recharge()
        {
            SysCommonTableInfo sys = Tables.SysCommon;
            PlayerRecord p = Record;
            DateTime now = Now;
            int count;

            count = p.Asset(Potion);
            Recharge(ref count, ref p.PotionNextAt, PotionMax, sys.potionRecoverySec, now);
            p.Assets[Potion] = count;

            count = p.Asset(TombTicket);
            Recharge(ref count, ref p.TicketNextAt, sys.maxTicket, sys.ticketRecoverySec, now);
            p.Assets[TombTicket] = count;

            count = p.Asset(GiftBoxTicket);
            Recharge(ref count, ref p.GiftBoxNextAt, sys.giftBoxFreeCount, sys.giftBoxRemainSec, now);
            p.Assets[GiftBoxTicket] = count;

            Recharge(ref p.FreeArtifactDraws, ref p.FreeArtifactNextAt, sys.artifactBoxFreeCount, sys.artifactBoxRemainSec, now);
        }

        /// <summary>One comes back every period while below max; the clock stops when full.</summary>
        static void Recharge(ref int count, ref DateTime? nextAt, int max, int periodSec, DateTime now)
        {
            if (count >= max || periodSec <= 0)
            {
                nextAt = null;
                return;
            }
            if (nextAt == null) nextAt = now.AddSeconds(periodSec);
            while (nextAt.Value <= now && count < max)
            {
                count++;
                nextAt = nextAt.Value.AddSeconds(periodSec);
            }
            if (count >= max) nextAt = null;
        }

        int RemainingSeconds(int assetId)
        {
            DateTime? at = null;
            if (assetId == Potion) at = Record.PotionNextAt;
            else if (assetId == TombTicket) at = Record.TicketNextAt;
            else if (assetId == GiftBoxTicket) at = Record.GiftBoxNextAt;
            return SecondsUntil(at, Now);
        }

        AssetNetData AssetData(int id)
        {
            return new AssetNetData { id = id, count = Record.Asset(id), remainingTimestamp = RemainingSeconds(id) };
        }

        FreeGambleNetData FreeGambleData(int type)
        {
            if (type == 1)
                return new FreeGambleNetData { type = 1, count = Record.Asset(GiftBoxTicket), remaining_timestamp = SecondsUntil(Record.GiftBoxNextAt, Now) };
            return new FreeGambleNetData { type = 2, count = Record.FreeArtifactDraws, remaining_timestamp = SecondsUntil(Record.FreeArtifactNextAt, Now) };
        }

        // ---- paying ------------------------------------------------------------------------

        bool IsAsset(int id)
        {
            if (AssetIds.Contains(id)) return true;
            ItemTableInfo info = Tables.Item(id);
            return info != null && info.eCategory == ItemCategoryType.Currency;
        }

        /// <summary>Whether the record holds count of this asset or item.</summary>
        bool Has(int id, int count)
        {
            if (count <= 0) return true;
            return IsAsset(id) ? Record.Asset(id) >= count : Record.ItemCount(id) >= count;
        }

        void Require(int id, int count)
        {
            if (!Has(id, count)) throw Fail(LackCode(id), "not enough of " + id);
        }

        void SpendAsset(int id, int count)
        {
            if (count <= 0) return;
            Record.Assets[id] = Record.Asset(id) - count;
            // Spending from full starts the clock of what comes back by itself.
            Recharge();
        }

        /// <summary>Takes count of an item from its stacks; returns what was taken from each.</summary>
        List<InventoryNetData> SpendItem(int itemId, int count)
        {
            List<InventoryNetData> used = new List<InventoryNetData>();
            foreach (ItemStack stack in Record.Inventory.Where(s => s.ItemId == itemId).ToList())
            {
                if (count <= 0) break;
                int take = Math.Min(count, stack.Count);
                stack.Count -= take;
                count -= take;
                used.Add(new InventoryNetData { item_uid = stack.Uid, item_id = itemId, item_count = take });
                if (stack.Count <= 0) Record.Inventory.Remove(stack);
            }
            return used;
        }

        /// <summary>Items (not currencies) held, counted as the client counts its slots.</summary>
        int InventoryCount
        {
            get { return Record.Inventory.Sum(s => s.Count); }
        }

        int InventoryMax
        {
            get
            {
                InventoryTableInfo row = Tables.InventoryLevel(Record.InventoryLevel);
                return row != null ? row.slotCount : int.MaxValue;
            }
        }

        // ---- granting ----------------------------------------------------------------------

        static bool IsStageKey(int id)
        {
            return id >= 20001 && id <= 30000;
        }

        static bool IsArtifact(int id)
        {
            return id >= 30001 && id <= 40000;
        }

        /// <summary>
        /// Gives an item the way the client applies a reward: a currency to the assets, an
        /// artifact to its copies, a stage key unlocks its stage, anything else to its stack.
        /// Returns the stack's uid (0 when there is none).
        /// </summary>
        long Grant(int id, int count)
        {
            if (id == 0 || count <= 0) return 0;
            if (IsArtifact(id))
            {
                ArtifactRecord a = Record.Artifact(id);
                if (a == null)
                {
                    a = new ArtifactRecord { Id = id };
                    Record.Artifacts[id] = a;
                }
                a.Count += count;
                return 0;
            }
            if (IsStageKey(id) && Tables.Item(id) == null)
            {
                Record.UnlockedStages.Add(id);
                StageRecord stage = Record.Stage(id);
                if (stage != null) stage.Locked = false;
                return 0;
            }
            if (IsAsset(id))
            {
                Record.Assets[id] = Record.Asset(id) + count;
                Recharge();
                return 0;
            }
            ItemStack stack = Record.Stack(id);
            if (stack == null)
            {
                stack = new ItemStack { Uid = Record.NewUid(), ItemId = id };
                Record.Inventory.Add(stack);
            }
            stack.Count += count;
            return stack.Uid;
        }

        /// <summary>Draws one row of tb_rewardtable by its weights; null for an unknown id.</summary>
        ItemPossInfo DrawReward(int rewardId)
        {
            RewardTableInfo row;
            if (!Tables.Rewards.TryGetValue(rewardId, out row)) return null;
            ItemPossInfo[] choices = row.arrayItemInfo.Where(c => c != null && c.idNum != 0).ToArray();
            if (choices.Length == 0) return null;
            return Draw(choices, c => c.poss);
        }

        /// <summary>Draws one element by its weight (uniformly when no weight is positive).</summary>
        T Draw<T>(IList<T> choices, Func<T, int> weight)
        {
            int total = choices.Sum(c => Math.Max(0, weight(c)));
            if (total <= 0) return choices[random.Next(choices.Count)];
            int roll = random.Next(total);
            foreach (T c in choices)
            {
                int w = Math.Max(0, weight(c));
                if (roll < w) return c;
                roll -= w;
            }
            return choices[choices.Count - 1];
        }

        // ---- shapes shared by answers ------------------------------------------------------

        /// <summary>The equipped artifacts with their figures (their stat at their level).</summary>
        IngameArtifactNetData[] EquippedArtifacts()
        {
            List<IngameArtifactNetData> list = new List<IngameArtifactNetData>();
            foreach (ArtifactSlotRecord slot in Record.Slots)
            {
                if (slot.Locked || slot.ArtifactId == 0) continue;
                list.Add(new IngameArtifactNetData { slot_index = slot.Index, artifactId = slot.ArtifactId, figure = (int)ArtifactFigure(slot.ArtifactId) });
            }
            return list.ToArray();
        }

        /// <summary>An artifact's stat at its level: the column of its function in tb_artifactlvupinfo.</summary>
        float ArtifactFigure(int artifactId)
        {
            ArtifactRecord a = Record.Artifact(artifactId);
            ArtifactTableInfo info;
            if (a == null || !Tables.Artifacts.TryGetValue(artifactId, out info)) return 0;
            ArtifactLvUpTableInfo row = Tables.ArtifactLevel(a.Level);
            int index = info.iFuction - 1;
            if (row == null || index < 0 || index >= row.stat.Length) return 0;
            return row.stat[index];
        }

        /// <summary>The summed figure of one artifact function over a set (slots 0-2 or 3-5).</summary>
        float SetFigure(int function, bool tombSet)
        {
            float sum = 0;
            foreach (ArtifactSlotRecord slot in Record.Slots)
            {
                if (slot.Locked || slot.ArtifactId == 0 || (slot.Index > 2) != tombSet) continue;
                ArtifactTableInfo info;
                if (Tables.Artifacts.TryGetValue(slot.ArtifactId, out info) && info.iFuction == function)
                    sum += ArtifactFigure(slot.ArtifactId);
            }
            return sum;
        }

        int BaseHp
        {
            get
            {
                CharLevelTableInfo row = Tables.CharLevel(Record.HpLevel);
                return row != null ? row.hp : 0;
            }
        }

        float BaseSpeed
        {
            get
            {
                CharLevelTableInfo row = Tables.CharLevel(Record.SpeedLevel);
                return row != null ? row.spd : 0;
            }
        }

        StageNetData StageData(StageRecord s)
        {
            return new StageNetData { id = s.Id, level = s.Level, locked = s.Locked ? 1 : 0 };
        }

        TombNetData TombData()
        {
            TombRecord t = Record.Tomb;
            return new TombNetData { current_level = t.CurrentLevel, final_level = t.FinalLevel, tomb_id = t.TombId, cleared = t.Cleared ? 1 : 0 };
        }

        /// <summary>Resets the tomb run once its day is over.</summary>
        void TombReset()
        {
            TombRecord t = Record.Tomb;
            if (Now < t.ResetAt) return;
            t.CurrentLevel = 0;
            t.TombId = 0;
            t.Cleared = false;
            t.ResetAt = NextDay(Now);
        }

        int TombResetSeconds
        {
            get { return SecondsUntil(Record.Tomb.ResetAt, Now); }
        }

        PostNetData PostData(MailRecord m)
        {
            return new PostNetData { uid = m.Uid, item_id = m.ItemId, item_count = m.Count, message_type = m.MessageType, remaining_timestamp = SecondsUntil(m.ExpiresAt, Now) };
        }

        UserNetData UserData()
        {
            PlayerRecord p = Record;
            return new UserNetData
            {
                nickname = p.Nickname,
                inventory_level = p.InventoryLevel,
                hp_level = p.HpLevel,
                speed_level = p.SpeedLevel,
                sale_bonus_level = p.SaleBonusLevel,
                potion_storage_level = p.PotionLevel,
                quest_hp_level_up = p.QuestHpLevelUp,
                quest_speed_level_up = p.QuestSpeedLevelUp,
            };
        }

        AssetNetData[] AllAssets()
        {
            return AssetIds.Select(AssetData).ToArray();
        }

        /// <summary>The last cleared stage, or the first stage when none is cleared (as the client picks it).</summary>
        int LastClearedStage
        {
            get
            {
                StageInfoTableInfo last = Tables.Stages.LastOrDefault(s => { StageRecord r = Record.Stage(s.idNum); return r != null && r.ClearCount > 0; });
                if (last != null) return last.idNum;
                return Tables.Stages.Count > 0 ? Tables.Stages[0].idNum : 0;
            }
        }
    }
}
