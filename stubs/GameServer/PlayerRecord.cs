// Stand-in for the game server: the one player's record it keeps in memory, so that later answers
// show earlier calls. Public so a test can set up its own case (for example grant gold).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class PlayerRecord
    {
        public long UserUid = 1000001;
        public string SessionKey = string.Empty;
        /// <summary>Empty until RegisterNickname.</summary>
        public string Nickname = string.Empty;
        /// <summary>Nicknames that count as taken by other players (besides the player's own).</summary>
        public readonly HashSet<string> TakenNicknames = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "Admin" };

        public int HpLevel = 1;
        public int SpeedLevel = 1;
        public int SaleBonusLevel = 1;
        public int PotionLevel = 1;
        public int InventoryLevel = 1;
        /// <summary>Stat level-ups since the current main quest began.</summary>
        public int QuestHpLevelUp;
        public int QuestSpeedLevelUp;

        /// <summary>Currencies by item id: 101 gold, 102 stars, 103 potions, 105 tomb tickets,
        /// 201 crystals, 301 gift-box tickets (the free gift-box draws), 302 artifact tickets.</summary>
        public readonly Dictionary<int, int> Assets = new Dictionary<int, int>();
        /// <summary>Free artifact draws left (free gamble type 2).</summary>
        public int FreeArtifactDraws;
        /// <summary>When the next potion, ticket, gift-box ticket or free artifact draw comes
        /// back; null while full.</summary>
        public DateTime? PotionNextAt, TicketNextAt, GiftBoxNextAt, FreeArtifactNextAt;

        /// <summary>Items other than currencies, one stack per item id.</summary>
        public readonly List<ItemStack> Inventory = new List<ItemStack>();
        public readonly Dictionary<int, ArtifactRecord> Artifacts = new Dictionary<int, ArtifactRecord>();
        /// <summary>Slots 0-2 (normal set) and 3-5 (tomb set); slot i+3 is open when slot i is.</summary>
        public readonly ArtifactSlotRecord[] Slots = Enumerable.Range(0, 6).Select(i => new ArtifactSlotRecord { Index = i, Locked = true }).ToArray();

        /// <summary>Open stages.</summary>
        public readonly List<StageRecord> Stages = new List<StageRecord>();
        /// <summary>Stages unlocked by a stage key (a key may come before the stage opens).</summary>
        public readonly HashSet<int> UnlockedStages = new HashSet<int>();

        public int MainQuestId;
        public bool MainQuestCleared;
        /// <summary>The rewards the current main quest gives, drawn when it began.</summary>
        public readonly List<RewardRoll> MainQuestRewards = new List<RewardRoll>();
        public readonly List<SubQuestRecord> SubQuests = new List<SubQuestRecord>();

        public readonly TombRecord Tomb = new TombRecord();
        /// <summary>Tomb floors ever cleared (their first-clear reward is given once).</summary>
        public readonly HashSet<int> FirstClearedTombs = new HashSet<int>();

        public readonly List<MailRecord> Mail = new List<MailRecord>();

        /// <summary>The last attendance day (UTC date) and its number in tb_dailyreward.</summary>
        public DateTime? AttendanceDate;
        public int AttendanceDay;
        /// <summary>The attendance day whose reward the next RefreshPost puts in the mailbox; 0 for none.</summary>
        public int PendingAttendanceDay;

        long nextUid = 5000001;

        public long NewUid()
        {
            return nextUid++;
        }

        public int Asset(int id)
        {
            int count;
            return Assets.TryGetValue(id, out count) ? count : 0;
        }

        public StageRecord Stage(int id)
        {
            return Stages.FirstOrDefault(s => s.Id == id);
        }

        public ItemStack Stack(int itemId)
        {
            return Inventory.FirstOrDefault(s => s.ItemId == itemId);
        }

        public int ItemCount(int itemId)
        {
            return Inventory.Where(s => s.ItemId == itemId).Sum(s => s.Count);
        }

        public ArtifactRecord Artifact(int id)
        {
            ArtifactRecord a;
            return Artifacts.TryGetValue(id, out a) ? a : null;
        }

        public SubQuestRecord SubQuest(int uid)
        {
            return SubQuests.FirstOrDefault(q => q.Uid == uid);
        }
    }

    public class ItemStack
    {
        public long Uid;
        public int ItemId;
        public int Count;
    }

    public class ArtifactRecord
    {
        public int Id;
        public int Level = 1;
        /// <summary>Copies held for levelling up.</summary>
        public int Count;

        public bool Owned
        {
            get { return Count > 0 || Level > 1; }
        }
    }

    public class ArtifactSlotRecord
    {
        public int Index;
        public bool Locked;
        public int ArtifactId;
    }

    public class StageRecord
    {
        public int Id;
        public int Level = 1;
        public bool Locked;
        public int ClearCount;
        /// <summary>Clears and level-ups since the current main quest began.</summary>
        public int QuestClearCount;
        public int QuestLevelUp;
    }

    public class RewardRoll
    {
        public long Uid;
        public int ItemId;
        public int Count;
    }

    public class SubQuestRecord
    {
        public int Uid;
        public int QuestId;
        /// <summary>1 in play, 2 completed, 3 given up.</summary>
        public int State = 1;
        /// <summary>Server time (seconds) of the last state change.</summary>
        public long StateTimestamp;
        public readonly List<SubQuestMemberRecord> Members = new List<SubQuestMemberRecord>();
    }

    public class SubQuestMemberRecord
    {
        public int Id;
        public bool Cleared;
        public readonly List<RewardRoll> Rewards = new List<RewardRoll>();
    }

    public class TombRecord
    {
        /// <summary>Chosen difficulty (101-103), 0 until one is chosen (and after a reset).</summary>
        public int CurrentLevel;
        /// <summary>Highest difficulty open.</summary>
        public int FinalLevel = 101;
        /// <summary>The floor reached in the current run, 0 for none.</summary>
        public int TombId;
        public bool Cleared;
        /// <summary>When the run resets (UTC).</summary>
        public DateTime ResetAt;
    }

    public class MailRecord
    {
        public long Uid;
        public int ItemId;
        public int Count;
        public int MessageType;
        public DateTime ExpiresAt;
        /// <summary>Already sent to the client (GetUserInfo or RefreshPost).</summary>
        public bool Delivered;
    }
}
