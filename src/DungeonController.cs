/*
 * Links the stage and tomb tables, the dungeon and inventory managers and the game server to run
 * dungeon and tomb sessions. Most read methods fetch a StageInfoTableInfo row by id and pair it
 * with the player's DungeonData to build UI data. They read the iRewItemTypeN, iToLvUpItemN and
 * iToLvUpPointN columns by reflection, with N taken from the current DungeonLevel. The start, end
 * and upgrade calls store a caller callback in a delegate field, then send a NetTask request whose
 * success handler updates local state and invokes that field. Offline or test-loop settings apply
 * the change locally instead. Each field holds only the latest callback, so it must be set by the
 * public call before its response arrives.
 */
using RENLAVO.Language;
using RENLAVO.Table;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 던전 관련 컨트롤러
/// </summary>
public class DungeonController
{
    private StageInfoTableLoader stageInfoTableLoader;
    private TombInfoTableLoader tombInfoTableLoader;
    private InventoryManager inventoryManager;
    private ItemTableLoader itemTableLoader;
    private DungeonManager dungeonManager;
    private ArtifactController artifactController;
    private ShopController shopController;

    /// <summary>
    /// Each callback defaults to a no-op lambda, so invoking it before a caller supplies one does
    /// nothing instead of throwing. The matching public call (StartGame, EndGame, UpgradeStage, the
    /// tomb calls) overwrites it.
    /// </summary>
    private System.Action<EndGameResPacket> OnResultPopup = (s) => { };
    private System.Action<EndTombGameResPacket> OnTombResultPopup = (s) => { };
    private System.Action OnSetStage = () => { };
    private System.Action<int> OnUpgradeStage = (s) => { };

    /// <summary>
    /// The highest dungeon level, and also the number of iRewItemType columns read per stage. A
    /// dungeon at level N grants the items in columns 1..N.
    /// </summary>
    public const int DungeonMaxLevel = 3;

    /// <summary>
    /// The table loaders and managers are singletons fetched once here, while the artifact and shop
    /// controllers are new instances owned by this controller.
    /// </summary>
    public DungeonController()
    {
        stageInfoTableLoader = RENLAVO.Table.TableLoader<StageInfoTableLoader, StageInfoTableInfo>.Instance;
        tombInfoTableLoader = RENLAVO.Table.TableLoader<TombInfoTableLoader, TombInfoTableInfo>.Instance;
        inventoryManager = DataManager<InventoryManager>.Instance;
        itemTableLoader = RENLAVO.Table.TableLoader<ItemTableLoader, ItemTableInfo>.Instance;
        dungeonManager = DataManager<DungeonManager>.Instance;
        artifactController = new ArtifactController();
        shopController = new ShopController();
    }

    /// <summary>
    /// 던전 카운트
    /// </summary>
    public int Count
    {
        get
        {
            // Counts the stage rows returned for floor 1. GetDungeonName and GetDungeonNaviUIData
            // index the same floor-1 list, so a dungeon number there is a position in this list.
            return stageInfoTableLoader.SelectByFloor(1).Count;
        }
    }

    /// <summary>
    /// 고대 유적 카운트
    /// </summary>
    public int TombCount
    {
        get
        {
            // Counts every row in the tomb table.
            return tombInfoTableLoader.Count;
        }
    }

    /// <summary>
    /// Set from remainingTombResetTimestamp in each successful end-tomb response. Being static, it
    /// is shared by all DungeonController instances.
    /// </summary>
    public static int GetTombInitTimestamp;
    /// <summary>
    /// Static flag read by GetCrystalStart. It is only initialized in this class.
    /// </summary>
    public static bool isTombCrystalStart = false;


    /// <summary>
    /// 현재 던전에서 얻는 유물의 재료 타입
    /// </summary>
    private int artifactrewardnum = 0;

    /// <summary>
    /// 현재 던전에서 얻는 유물의 재료 타입
    /// </summary>
    public int Artifactrewardnum
    {
        get
        {
            // The result is cached only when it is nonzero, so a failed roll (0) is rerolled on
            // every read; a success sticks until the next tutorial ClearDungeon call resets it.
            if (artifactrewardnum == 0) artifactrewardnum = ArtifactFunction8(IngameDungeonContoller.SelectedDungeonID);
            return artifactrewardnum;
        }
    }

    public bool isGiftBoxOn
    {
        get
        {
            // True as soon as any cleared dungeon's stage row has iGiftBoxOn equal to 1, and false
            // when nothing is cleared. The loader fetched each iteration is the same singleton
            // stored in stageInfoTableLoader.
            foreach (DungeonData item in dungeonManager.GetClearDungeonDataList())
            {
                StageInfoTableInfo stageInfo = TableLoader<StageInfoTableLoader, StageInfoTableInfo>.Instance.GetInfo(item.IdNum);
                if (stageInfo.iGiftBoxOn == 1) return true;
            }
            return false;
        }
    }

    public string GetGiftBoxOnMessage()
    {
        // First() throws InvalidOperationException if no row has the gift box flag. The format
        // fills {0} with the localized dungeonName and {1} with the floor number of the first
        // flagged row.
        StageInfoTableInfo item = TableLoader<StageInfoTableLoader, StageInfoTableInfo>.Instance.SelectByGiftBoxOn().First();
        return string.Format(TextLoader.GetText("GIFTBOX_NOTYET_MSG"), TextLoader.GetText(item.dungeonName), item.floorNum);
    }



    /// <summary>
    /// 해당 루프의 던전 층수 리스트 UIData를 반환합니다.
    /// </summary>
    /// <param name="dungeonNum"></param>
    /// <returns></returns>
    public List<DungeonUIData> GetDungeonUIDataList(int dungeonNum)
    {
        // Builds one DungeonUIData per stage row of the given dungeon. Each one pairs the row with
        // the player's progress, the hero icon row and the reward for the player's current level
        // from GetDungeonReward.
        List<StageInfoTableInfo> stageInfoList = stageInfoTableLoader.Select(dungeonNum);
        List<DungeonUIData> stageUIDataList = new List<DungeonUIData>();

        stageInfoList.ForEach(info => 
            stageUIDataList.Add(
                new DungeonUIData(
                    info, 
                    DataManager<DungeonManager>.Instance.GetDungeonData(info.idNum),
                    TableLoader<HeroIconTableLoader, HeroIconTableInfo>.Instance.GetInfo(info.iHeroNum),
                    GetDungeonReward(info.idNum)
                    )
                )
            );
        
        return stageUIDataList;
    }

    /// <summary>
    /// 던전이 열려있는 경우의 던전 리스트를 반환합니다.
    /// </summary>
    /// <returns></returns>
    public List<DungeonHeroUIData> GetDungeonHeroUIDataList()
    {
        List<DungeonHeroUIData> dungeonDataList = new List<DungeonHeroUIData>();

        // Only cleared dungeons are listed, in the order the manager returns them.
        foreach (var dungeonData in dungeonManager.GetClearDungeonDataList())
        {
            dungeonDataList.Add(
                new DungeonHeroUIData(stageInfoTableLoader.SelectInfoByID(dungeonData.IdNum), dungeonData)
                );
        }

        return dungeonDataList;
    }

    public DungeonHeroUIData GetDungeonHeroUI(int dungeonNum)
    {
        return new DungeonHeroUIData(stageInfoTableLoader.SelectInfoByID(dungeonNum), dungeonManager.GetDungeonData(dungeonNum));
    }

    /// <summary>
    ///해당 던전의 상세정보를 반환합니다.
    /// </summary>
    /// <param name="dungeonID">던전아이디</param>
    /// <returns></returns>
    public DungeonHeroDetailUIData GetDungeonHeroUIData(int dungeonID)
    {

        StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonID);
        DungeonData dungeonData = dungeonManager.GetDungeonData(dungeonID);
        HeroIconTableInfo heroInfo = TableLoader<HeroIconTableLoader, HeroIconTableInfo>.Instance.GetInfo(stageInfo.iHeroNum);
        // The reward list covers all levels and does not depend on the player's level, so the
        // detail view can show every tier.
        List<RewardSlotUIData> rewardSlotUIDataList = GetDungeonRewardList(dungeonID);

        return new DungeonHeroDetailUIData(
                     stageInfo,
                     heroInfo,
                     dungeonData,
                     rewardSlotUIDataList
                    );
    }

    /// <summary>
    /// 해당 던전의 레벨별 보상 정보를 반환합니다.
    /// </summary>
    /// <param name="dungeonID">던전 아이디</param>
    /// <returns></returns>
    public List<RewardSlotUIData> GetDungeonRewardList(int dungeonID)
    {
        StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonID);
        List<RewardSlotUIData> rewardList = new List<RewardSlotUIData>();
        // Builds a cumulative reward preview for each level, where level N counts the items in
        // columns iRewItemType1..N. With columns A, A, B the result is {A:1} at level 1, {A:2} at
        // level 2 and {A:2, B:1} at level 3.
        for (int level = 1; level <= DungeonMaxLevel; level++)
        {
            Dictionary<ItemTableInfo, int> rewardContainer = new Dictionary<ItemTableInfo, int>();
            for (int index = 1; index <= level; index++)
            {
                // The field name is built from the column index. If the stage type has no such
                // public field, GetField returns null and GetValue throws. The (int) unboxing also
                // requires the field to hold an int.
                System.Reflection.FieldInfo field = stageInfo.GetType().GetField("iRewItemType" + index);
                int itemId = (int)field.GetValue(stageInfo);

                ItemTableInfo itemInfo = itemTableLoader.GetInfo(itemId);
                // A repeated item increments its count instead of adding a second key. Keys are
                // ItemTableInfo objects, so merging depends on the loader's equality for rows with
                // the same id.
                if (rewardContainer.ContainsKey(itemInfo))
                    rewardContainer[itemInfo]++;
                else
                    rewardContainer.Add(itemInfo, 1);
            }
            rewardList.Add(new RewardSlotUIData(level, (Dictionary<ItemTableInfo, int>)rewardContainer));
        }
        return rewardList;
    }

    /// <summary>
    /// 해당 스테이지의 보상을 얻습니다.
    /// </summary>
    /// <param name="dungeonID">스테이지 아이디</param>
    /// <returns></returns>
    public RewardSlotUIData GetDungeonReward(int dungeonID)
    {
        StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonID);
        DungeonData dungeonData = dungeonManager.GetDungeonData(dungeonID);

        Dictionary<ItemTableInfo, int> rewardContainer = new Dictionary<ItemTableInfo, int>();
        // Same accumulation as one level of GetDungeonRewardList, limited to the player's current
        // DungeonLevel. At level 0 the loop is skipped, and an empty dictionary is returned tagged
        // with level 0.
        for (int index = 1; index <= dungeonData.DungeonLevel; index++)
        {
            System.Reflection.FieldInfo field = stageInfo.GetType().GetField("iRewItemType" + index);
            int itemId = (int)field.GetValue(stageInfo);
            ItemTableInfo itemInfo = itemTableLoader.GetInfo(itemId);
            if (rewardContainer.ContainsKey(itemInfo))
                rewardContainer[itemInfo]++;
            else
                rewardContainer.Add(itemInfo, 1);
        }
        return new RewardSlotUIData(dungeonData.DungeonLevel, (Dictionary<ItemTableInfo, int>)rewardContainer);
    }

    /// <summary>
    /// 던전의 다음레벨의 보상
    /// </summary>
    /// <param name="dungeonID">던전 아이디</param>
    /// <returns></returns>
    public RewardSlotUIData GetNextLevelDungeonReward(int dungeonID)
    {
        StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonID);
        DungeonData dungeonData = dungeonManager.GetDungeonData(dungeonID);

        Dictionary<ItemTableInfo, int> rewardContainer = new Dictionary<ItemTableInfo, int>();
        // Below max level, level 1 for example, columns 1 and 2 are counted, giving the full
        // level-2 set. At max level the dictionary stays empty, but the slot is still tagged with
        // DungeonLevel + 1, so level 3 returns level 4 with no items.
        if (dungeonData.DungeonLevel + 1 <= DungeonMaxLevel)
        {
            for (int index = 1; index <= dungeonData.DungeonLevel + 1; index++)
            {
                System.Reflection.FieldInfo field = stageInfo.GetType().GetField("iRewItemType" + index);
                int itemId = (int)field.GetValue(stageInfo);
                ItemTableInfo itemInfo = itemTableLoader.GetInfo(itemId);
                if (rewardContainer.ContainsKey(itemInfo))
                    rewardContainer[itemInfo]++;
                else
                    rewardContainer.Add(itemInfo, 1);
            }
        }
        return new RewardSlotUIData(dungeonData.DungeonLevel + 1, (Dictionary<ItemTableInfo, int>)rewardContainer);
    }

    /// <summary>
    /// 해당 던전의 상세정보를 반환합니다.
    /// </summary>
    /// <param name="dungeonID">던전아이디</param>
    /// <returns></returns>
    public DungeonUIData GetStageInfo(int dungeonID)
    {
        StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonID);
        // A missing stage row yields null here, before the progress, hero and reward lookups run.
        if (stageInfo == null)
            return null;
        DungeonUIData stageUIData = new DungeonUIData(
            stageInfo,
            DataManager<DungeonManager>.Instance.GetDungeonData(stageInfo.idNum),
            TableLoader<HeroIconTableLoader, HeroIconTableInfo>.Instance.GetInfo(stageInfo.iHeroNum),
            GetDungeonReward(dungeonID)
            );
        return stageUIData;
    }

    /// <summary>
    /// 데이터 익덱스로 던전이름을 가져옵니다.
    /// </summary>
    /// <param name="dungeonNum">던전 번호</param>
    /// <returns></returns>
    public string GetDungeonName(int dungeonNum)
    {
        List<StageInfoTableInfo> dungeonDataList = stageInfoTableLoader.SelectByFloor(1);
        // dungeonNum is a zero-based position in the floor-1 list, not a stage id, and an
        // out-of-range value throws ArgumentOutOfRangeException. The name is returned as stored;
        // GetGiftBoxOnMessage treats this same field as a text key.
        return dungeonDataList[dungeonNum].dungeonName;
    }

    /// <summary>
    /// 해당 스테이지의 골드보상을 반환합니다.
    /// </summary>
    /// <param name="dungeonID">스테이지 아이디</param>
    /// <returns></returns>
    public int GetClearGold(int dungeonID)
    {
        // The table's base clear gold. In the offline clear path, ArtifactFunction9 adds a
        // percentage bonus on top of this value.
        return stageInfoTableLoader.GetInfo(dungeonID).clearRewardGold;
    }

    /// <summary>
    /// 해당 스테이지의 아이템보상을 반환합니다.
    /// </summary>
    /// <param name="dungeonID">스테이지 아이디</param>
    /// <returns></returns>
    public SummaryUIData GetClearItem(int dungeonID)
    {
        StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonID);
        DungeonData dungeonData = dungeonManager.GetDungeonData(dungeonID);

        // Counts are keyed by strItemNameKr, so two item ids with the same name merge into one
        // entry.
        Dictionary<string, int> resultContainer = new Dictionary<string, int>();

        for (int index = 1; index <= dungeonData.DungeonLevel; index++)
        {
            string typeName = "iRewItemType" + index;
            System.Reflection.FieldInfo field = stageInfo.GetType().GetField(typeName);
            int itemId = (int)field.GetValue(stageInfo);

            string itemName = itemTableLoader.GetInfo(itemId).strItemNameKr;
            if (resultContainer.ContainsKey(itemName)) resultContainer[itemName]++;
            else resultContainer.Add(itemName, 1);
        }

        return new SummaryUIData(stageInfo, resultContainer);
    }

    /// <summary>
    /// 튜토리얼 던전 클리어
    /// </summary>
    /// <param name="dungeonID"></param>
    public bool ClearDungeon(int dungeonID)
    {
        // Local clear path. Rewards come from the tables: base clear gold and the artifact gold
        // bonus are both credited to id 101.
        dungeonManager.ClearDungeon(dungeonID);
        inventoryManager.Add(101, GetClearGold(dungeonID));
        inventoryManager.Add(101, ArtifactFunction9(dungeonID));

        // When this stage's iFirstArtifactSlotOn is 1, artifact slot 0 is opened and the artifact
        // shop opened. The IsSlotOpen check limits this to the first such clear.
        if (stageInfoTableLoader.GetInfo(dungeonID).iFirstArtifactSlotOn == 1)
        {
            if (!artifactController.IsSlotOpen(0))
            {
                artifactController.SlotOpen(0);
                shopController.OPenArtifactShop();
            }
        }

        // Gold has already been credited at this point. Item rewards and the true result depend on
        // the inventory count being below Max; otherwise no items are added and false is returned.
        if (inventoryManager.Count < inventoryManager.Max)
        {
            // Resetting the cache makes the first Artifactrewardnum read below roll a fresh
            // artifact reward for this clear.
            artifactrewardnum = 0;
            Dictionary<int, int> rewardItemCountDic = GetStageItemReward(dungeonID);
            foreach (KeyValuePair<int, int> item in rewardItemCountDic)
            {
                inventoryManager.Add(item.Key, item.Value);

                // Checked inside the loop, so a successful roll adds one item per entry in
                // rewardItemCountDic. Two distinct reward items, for example, add two.
                if (Artifactrewardnum != 0)
                {
                    inventoryManager.Add(Artifactrewardnum, 1);
                }
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 고대유적 던전 클리어
    /// </summary>
    /// <param name="dungeonID"></param>
    public void ClearTomb(int dungeonID)
    {
        // Marks the tomb cleared in the manager, then reports TombStageClear with the tomb id to
        // the quest manager.
        dungeonManager.ClearTomb(dungeonID);
        DataManager<QuestManager>.Instance.Notify(AchievementType.TombStageClear, dungeonID);
    }


    /// <summary>
    /// 던전 클리어
    /// </summary>
    /// <param name="returnData">던전 클리어 결과</param>
    /// <returns></returns>
    public bool ClearDungeon(EndGameResData returnData)
    {
        // Server clear path. Gold amounts come from the response rather than the table, with the
        // regular and bonus amounts credited separately to id 101.
        dungeonManager.ClearDungeon(returnData.clearedStageId);
        inventoryManager.Add(101, returnData.rewardGold);
        inventoryManager.Add(101, returnData.bonusRewardGold);

        if (stageInfoTableLoader.GetInfo(returnData.clearedStageId).iFirstArtifactSlotOn == 1)
        {
            if (!artifactController.IsSlotOpen(0))
            {
                artifactController.SlotOpen(0);
                shopController.OPenArtifactShop();
            }
        }

        // Same inventory-capacity gate as the local path. Each item is added with the server's
        // item_uid as the third argument.
        if (inventoryManager.Count < inventoryManager.Max)
        {
            // bonusRewardItem is optional and is skipped when null.
            if(returnData.bonusRewardItem != null)
            {
                inventoryManager.Add(returnData.bonusRewardItem.item_id, returnData.bonusRewardItem.item_count, returnData.bonusRewardItem.item_uid);
            }

            // reward is dereferenced without a null check; the test-loop result built in EndGame
            // passes through this method too, with an empty reward array.
            for (int i = 0; i < returnData.reward.Length; i++)
            {
                inventoryManager.Add(returnData.reward[i].item_id, returnData.reward[i].item_count, returnData.reward[i].item_uid);
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 던전 레벨업
    /// </summary>
    /// <param name="dungeonID">던전 아이디</param>
    /// <returns></returns>
    public bool LevelUpDungeon(int dungeonID)
    {
        StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonID);
        DungeonData dungeonData = dungeonManager.GetDungeonData(dungeonID);
        // A new InventoryController is created per call only for the item count lookup.
        InventoryController inventoryController = new InventoryController();

        // At level N below max, a level-up needs at least one item named by iToLvUpItemN and
        // enough of id 102 to cover iToLvUpPointN. Level 1, for example, reads iToLvUpItem1 and
        // iToLvUpPoint1.
        if (dungeonData.DungeonLevel < DungeonMaxLevel)
        {
            int itemID = (int)stageInfo.GetType().GetField("iToLvUpItem" + dungeonData.DungeonLevel).GetValue(stageInfo);
            if (inventoryController.GetItemCount(itemID) > 0)
            {
                int pointCount = (int)stageInfo.GetType().GetField("iToLvUpPoint" + dungeonData.DungeonLevel).GetValue(stageInfo);
                // Id 102 is removed first, and its bool result gates the rest. The level item is
                // consumed and the level raised only when this removal succeeds.
                if (inventoryManager.Remove(102, pointCount))
                {
                    inventoryManager.Remove(itemID, 1);
                    dungeonManager.LevelUpDungeon(dungeonID);

                    //업적 갱신
                    DataManager<QuestManager>.Instance.Notify(AchievementType.LevelUpWorker, dungeonID);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 던전 레벨업에 필요한 재료
    /// </summary>
    /// <param name="dungeonID">던전 아이디</param>
    /// <returns></returns>
    public RewardUIData GetLevelUpItem(int dungeonID)
    {
        StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonID);
        DungeonData dungeonData = dungeonManager.GetDungeonData(dungeonID);

        // Reads the item column for the current level without a DungeonMaxLevel check, and returns
        // null when that item id has no table row.
        int itemID = (int)stageInfo.GetType().GetField("iToLvUpItem" + dungeonData.DungeonLevel).GetValue(stageInfo);
        ItemTableInfo itemInfo = itemTableLoader.GetInfo(itemID);

        if (itemInfo == null)
            return null;

        return new RewardUIData(itemInfo);
    }

    /// <summary>
    /// 던전 레벨업에 필요한 별 개수
    /// </summary>
    /// <param name="dungeonID">던전 아이디</param>
    /// <returns></returns>
    public string GetLevelUpStar(int dungeonID)
    {
        StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonID);
        DungeonData dungeonData = dungeonManager.GetDungeonData(dungeonID);

        // Below max level, returns the point cost as text. At level 3 or above, returns the
        // localized COM_MAXLEVEL text, so a caller can show the result directly.
        if (dungeonData.DungeonLevel < DungeonMaxLevel)
        {
            System.Reflection.FieldInfo field = stageInfo.GetType().GetField("iToLvUpPoint" + dungeonData.DungeonLevel);
            return ((int)field.GetValue(stageInfo)).ToString();
        }
        else
            return TextLoader.GetText("COM_MAXLEVEL");
    }

    /// <summary>
    /// 보상아이템을 가지고 있는 스테이지 리스트를 반환합니다.
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public List<DungeonShortcutUIData> GetStageListByItemReward(int itemID)
    {
        List<DungeonShortcutUIData> resultList = new List<DungeonShortcutUIData>();
        // Scans only open dungeons, and all three reward columns regardless of the player's level.
        // The break adds each stage at most once, even if the item appears in several columns.
        foreach (DungeonData dungeonData in dungeonManager.GetOpenDungeonDataList())
        {
            StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonData.IdNum);

            for (int index = 1; index <= DungeonMaxLevel; index++)
            {
                System.Reflection.FieldInfo field = stageInfo.GetType().GetField("iRewItemType" + index);
                int rewardItemID = (int)field.GetValue(stageInfo);
                if (rewardItemID == itemID)
                {
                    resultList.Add(new DungeonShortcutUIData(stageInfo, dungeonData.IsOpen, dungeonData.IsLock));
                    break;
                }
            }
        }
        return resultList;
    }

    /// <summary>
    /// 스테이지에서 준 아이템을 반환합니다.
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, int> GetStageItemReward(int dungeonID)
    {
        StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonID);
        DungeonData dungeonData = dungeonManager.GetDungeonData(dungeonID);
        Dictionary<int, int> rewardItemCountDic = new Dictionary<int, int>();

        for (int index = 1; index <= dungeonData.DungeonLevel; index++)
        {
            System.Reflection.FieldInfo field = stageInfo.GetType().GetField("iRewItemType" + index);
            int itemID = (int)field.GetValue(stageInfo);

            if (rewardItemCountDic.ContainsKey(itemID))
                rewardItemCountDic[itemID]++;
            else
                rewardItemCountDic.Add(itemID, 1);
        }

        return rewardItemCountDic;
    }

    /// <summary>
    /// 보상 아이템입니까?
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public bool IsStageRewardItem(int itemID)
    {
        // Scans every dungeon the manager holds, open or not, and returns at the first column
        // match.
        foreach (DungeonData dungeonData in dungeonManager.GetDungeonDataList())
        {
            StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonData.IdNum);

            for (int index = 1; index <= DungeonMaxLevel; index++)
            {
                System.Reflection.FieldInfo field = stageInfo.GetType().GetField("iRewItemType" + index);
                int rewardItemID = (int)field.GetValue(stageInfo);
                if (rewardItemID == itemID)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public StageSelectHeroUIData GetStageSelectHeroUIData(int dungeonID)
    {
        StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonID);
        DungeonData dungeonData = dungeonManager.GetDungeonData(dungeonID);
        HeroIconTableInfo heroInfo = TableLoader<HeroIconTableLoader, HeroIconTableInfo>.Instance.GetInfo(stageInfo.iHeroNum);
        // Bundles the stage row, hero icon, player progress and the earned plus locked reward
        // entries built by GetStageRewardUIData.
        List<StageRewardUIData> stageRewardUIDatalist = GetStageRewardUIData(dungeonID);

        return new StageSelectHeroUIData(
                     stageInfo,
                     heroInfo,
                     dungeonData,
                     stageRewardUIDatalist
                    );
    }

    public List<StageRewardUIData> GetStageRewardUIData(int dungeonID)
    {
        List<StageRewardUIData> stageRewardUIDataList = new List<StageRewardUIData>();

        StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonID);
        DungeonData dungeonData = dungeonManager.GetDungeonData(dungeonID);
        Dictionary<int, int> CountdataDic = new Dictionary<int, int>();

        // Earned rewards are first grouped by item id, each entry marked unlocked with level 0 and
        // carrying its count. Then each column above the current level gets its own locked entry
        // with the level that unlocks it and count 1. At level 1 with columns A, A, B this gives
        // A×1 earned, A locked at 2 and B locked at 3.
        for (int index = 1; index <= dungeonData.DungeonLevel; index++)
        {
            System.Reflection.FieldInfo field = stageInfo.GetType().GetField("iRewItemType" + index);
            // The id passes through the item table, so a column whose item has no row throws here.
            int itemId = itemTableLoader.GetInfo((int)field.GetValue(stageInfo)).IDNum;
            if (CountdataDic.ContainsKey(itemId))
                CountdataDic[itemId]++;

            else
                CountdataDic.Add(itemId, 1);
        }

        foreach (var item in CountdataDic)
        {
            stageRewardUIDataList.Add(new StageRewardUIData(false, 0, item.Value, item.Key));
        }

        for (int index = dungeonData.DungeonLevel + 1; index <= DungeonMaxLevel; index++)
        {
            System.Reflection.FieldInfo field = stageInfo.GetType().GetField("iRewItemType" + index);
            int itemId = itemTableLoader.GetInfo((int)field.GetValue(stageInfo)).IDNum;

            stageRewardUIDataList.Add(new StageRewardUIData(true, index, 1, itemId));
        }

        return stageRewardUIDataList;
    }


    /// <summary>
    /// 던전 순회 인덱스 리스트
    /// </summary> 
    /// <param name="dungeonNum"></param>
    /// <returns></returns>
    public DungeonNaviUIData GetDungeonNaviUIData(int dungeonNum)
    {
        // Collects progress for every dungeon's floor-1 row in table order. The selected index is
        // passed along, matching the positions GetDungeonName uses.
        List<StageInfoTableInfo> dungeonList = stageInfoTableLoader.SelectByFloor(1);
        List<DungeonData> dungeonDataList = new List<DungeonData>();
        foreach (StageInfoTableInfo info in dungeonList)
        {
            dungeonDataList.Add(dungeonManager.GetDungeonData(info.idNum));
        }

        return new DungeonNaviUIData(dungeonNum, dungeonDataList.ToArray());

    }

    public IngameHeroUIData GetIngameHeroData(int dungeonID)
    {
        StageInfoTableInfo stageInfo = stageInfoTableLoader.SelectInfoByID(dungeonID);
        return new IngameHeroUIData(TableLoader<HeroIconTableLoader, HeroIconTableInfo>.Instance.GetInfo(stageInfo.iHeroNum));
    }

    /// <summary>
    /// Runs setStage immediately and fills gameData with fixed values instead of a server response:
    /// hp 10000, speed 5, no artifacts, and remaining asset id 103 with count 10.
    /// </summary>
    public void StartGameTestLoop(int stageId, System.Action setStage)
    {
        setStage();

        StartGameResData res = new StartGameResData();
        AssetNetData assetNetData = new AssetNetData();
        assetNetData.count = 10;
        assetNetData.id = 103;

        res.hp = 10000;
        res.speed = 5f;
        res.equippedArtifactGroup = null;
        res.remainingPotionData = assetNetData;

        gameData = res;
    }

    public void StartGame(int stageId, System.Action setStage)
    {
        // Stores setStage for OnStartGameSuccess. Offline, the lobby BGM is stopped and the
        // Dungeon scene loaded directly, and setStage is not invoked.
        OnSetStage = setStage;
        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
            StartGameTask(stageId);
        else
        {
            SoundManager.Instance.BGMStop("Sound/BGM/BGM_Lobby");
            DDSceneManager.Instance.ChangeScene("Dungeon");
        }
       
    }

    private void StartGameTask(int stageId)
    {
        StartGameReqPacket req = new StartGameReqPacket();
        StartGameReqData data = req.requestData;

        data.stageId = stageId;

        NetTask<StartGameReqPacket, StartGameResPacket> task = new NetTask<StartGameReqPacket, StartGameResPacket>();
        task.Request(req, OnStartGameSuccess, OnStartGameFail);
    }
    /// <summary>
    /// Static, so the last start response is shared by all instances. Both the test loop and a
    /// successful start response write it.
    /// </summary>
    public static StartGameResData gameData;
    private void OnStartGameSuccess(StartGameResPacket obj)
    {
        DDDebug.Log(obj);
        SoundManager.Instance.BGMStop("Sound/BGM/BGM_Lobby");
        OnSetStage();

        // Energy timer state is updated only when the returned asset has id 103. In that case the
        // ticket timer carries over from TicketNextTime, SceneChangeStartTime records
        // realtimeSinceStartup, and both scene-change flags are set.
        if (obj.returnData.remainingPotionData.id == 103)
        {
            inventoryManager.SetData(obj.returnData.remainingPotionData);
            DataManager<CharManager>.Instance.NextChargeEnergySeconds = (int)obj.returnData.remainingPotionData.remainingTimestamp;
            DataManager<CharManager>.Instance.NextChargeTicketSeconds = DataManager<CharManager>.Instance.TicketNextTime;
            DataManager<CharManager>.Instance.SceneChangeStartTime = Time.realtimeSinceStartup;
            DataManager<CharManager>.Instance.IsSceneChangePotion = true;
            DataManager<CharManager>.Instance.IsSceneChangeTicket = true;
            DDDebug.Log("remainningTimeStamp : " + obj.returnData.remainingPotionData.remainingTimestamp);
        }

        // Assigned after OnSetStage has run, so code inside setStage that reads gameData
        // synchronously still sees the previous value.
        gameData = obj.returnData;


    }
    private void OnStartGameFail(ResponseResult obj)
    {
        DDDebug.Log(obj);
        NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
    }

    public void EndGame(int result, System.Action<EndGameResPacket> resultPopup)
    {
        OnResultPopup = resultPopup;

        if (ConfigManager.Instance.m_eTestLoop == ConfigManager.SWITCH.ON)
        {
            // Test-loop mode applies rewards through the local ClearDungeon(int). It then passes a
            // built response (stage 20001, 10 gold, no items) straight to the callback, with no
            // server call.
            ClearDungeon(IngameDungeonContoller.SelectedDungeonID);

            EndGameResPacket resPacket = new EndGameResPacket();
            EndGameResData resData = new EndGameResData();
            resData.clearedStageId = 20001;
            resData.rewardGold = 10;
            resData.bonusRewardGold = 0;
            resData.reward = new ClearReward[0];
            resPacket.returnData = resData;
            OnResultPopup(resPacket);

        }
        else
            EndGameTask(result);
    }

    private void EndGameTask(int result)
    {

        EndGameReqPacket req = new EndGameReqPacket();
        EndGameReqData data = req.requestData;
        data.stageId = IngameDungeonContoller.SelectedDungeonID;
        data.result = result;

        NetTask<EndGameReqPacket, EndGameResPacket> task = new NetTask<EndGameReqPacket, EndGameResPacket>();
        // The stored callback is the success handler itself, so it receives the raw response.
        // Nothing in this path credits rewards first; ClearDungeon(EndGameResData) is the method
        // here that applies them.
        task.Request(req, OnResultPopup, OnEndGameFail);
    }
    private void OnEndGameFail(ResponseResult obj)
    {
        DDDebug.Log(obj);
        NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
    }

    /// <summary>
    /// 해당 루프의 던전 층수 리스트 UIData를 반환합니다.
    /// </summary>
    /// <param name="SelectNum"></param>
    /// <returns></returns>
    public List<TombMapUIData> GetTombUIDataList(int SelectNum)
    {
        // Each tomb row is paired with its progress and its reward item's resource name. A reward
        // item with no table row throws.
        List<TombInfoTableInfo> tombMapList = tombInfoTableLoader.Select(SelectNum);
        List<TombMapUIData> tombUIDataList = new List<TombMapUIData>();
        foreach (TombInfoTableInfo info in tombMapList)
        {
            tombUIDataList.Add(
                new TombMapUIData(
                    info,
                    dungeonManager.GetTombData(info.idNum),
                    itemTableLoader.GetInfo(info.iRewItemType).strResName
                    )
                );
        }
        return tombUIDataList;
    }

    /// <summary>
    /// 해당 루프의 던전 층수 UIData를 반환합니다.
    /// </summary>
    /// <param name="stageNum"></param>
    /// <param name="floorNum"></param>
    /// <returns></returns>
    public TombMapUIData GetTombUIData(int stageNum,int floorNum)
    {
        List<TombInfoTableInfo> tombMapList = tombInfoTableLoader.Select(stageNum);
        // Find returns null when no row of that stage has the floor, and that case returns null.
        TombInfoTableInfo tombMapInfo = tombMapList.Find(t => t.floorNum == floorNum);
        if (tombMapInfo != null)
        {
            return new TombMapUIData(
                    tombMapInfo,
                    dungeonManager.GetTombData(tombMapInfo.idNum),
                    itemTableLoader.GetInfo(tombMapInfo.iRewItemType).strResName
                    );
        }
        return null;
    }


    /// <summary>
    /// 선택한 유물의 기능 ID를 기반으로, 의도한 기능을 추가로 수행합니다.
    /// 기능ID는 엑셀 툴의 유물 테이블을 참고하여 guid체크하면 됩니다.
    /// </summary>
    /// <param name="dungeonID"></param>
    /// <returns></returns>
    public int ArtifactFunction8(int dungeonID)
    {
        // Index 7 of the artifact values is a percentage chance. Integer Random.Range(1, 100)
        // yields 1..99, so a value of 30 succeeds on 30 of 99 rolls (about 30.3%), 0 never
        // succeeds and 99 or more always does.
        int result = 0;

        float[] rewardNumbers = artifactController.GetIngameArtifactValue();

        List<KeyValuePair<int, int>> rewardItemCountList = GetStageItemReward(dungeonID).ToList();

        if (UnityEngine.Random.Range(1, 100) <= (int)rewardNumbers[7])
        {
            // Range(0, Count) yields 0..Count-1, so any distinct reward item can be picked. An
            // empty list (level 0) throws here once the roll passes.
            result = rewardItemCountList[UnityEngine.Random.Range(0, rewardItemCountList.Count)].Key;
        }

        return result;
    }

    public int ArtifactFunction9(int dungeonID)
    {
        float[] rewardNumbers = artifactController.GetIngameArtifactValue();
        int gold = GetClearGold(dungeonID);
        // Index 8 is a percentage of clear gold, truncated toward zero. For example, 150 gold at
        // 15 gives 22.5, returned as 22.
        return System.Convert.ToInt32(System.Math.Truncate(gold * rewardNumbers[8] / 100));
    }

    public string GetLobbyName()
    {
        int lastClearDungeonID = dungeonManager.GetLastClearDungeonID();
        // The lobby prefab address is taken from the last cleared stage's row, so the lobby
        // follows the player's progress.
        string adress = stageInfoTableLoader.GetInfo(lastClearDungeonID).strLobbyPrefab;

        return adress;
    }

    /// <summary>
    /// 유적 던전 진입 가능 여부
    /// </summary>
    /// <returns></returns>
    public int IsTombOpen()
    {
        int lastClearDungeonID = dungeonManager.GetLastClearDungeonID();
        // Returns the last cleared stage's iTombModeOn value as an int; callers interpret it.
        int result = stageInfoTableLoader.GetInfo(lastClearDungeonID).iTombModeOn;

        return result;
    }

    public TombResultUIData GetTombResultData(int dungeonID)
    {
        TombInfoTableInfo tombInfo = tombInfoTableLoader.GetInfo(dungeonID);
        ItemTableInfo itemTableInfo = itemTableLoader.GetInfo(tombInfo.iRewItemType);

        return new TombResultUIData(tombInfo, itemTableInfo);
    }

    public void SetTombData(TombNetData data)
    {
        // Replaces the tomb progress held by the manager, which GetTombCurrentFloor and
        // IsTombClear read.
        dungeonManager.TombData = data;
    }

    public void UpgradeStage(int dungeonNum, System.Action<int> upgradeStage)
    {
        OnUpgradeStage = upgradeStage;
        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
            UpgradeStagePacket(dungeonNum);
        else
        {
            // Offline, the callback runs after LevelUpDungeon whatever its bool result.
            this.LevelUpDungeon(dungeonNum);
            OnUpgradeStage(dungeonNum);
        }
    }

    public void UpgradeStagePacket(int dungeonNum)
    {
        UpgradeStageReqPacket req = new UpgradeStageReqPacket();
        UpgradeStageReqData requestData = req.requestData;
        requestData.stageId = dungeonNum;
        NetTask<UpgradeStageReqPacket, UpgradeStageResPacket> task = new NetTask<UpgradeStageReqPacket, UpgradeStageResPacket>();
        task.Request(req, OnSuccess, OnFail);
    }

    private void OnSuccess(UpgradeStageResPacket obj)
    {

        // Deducts what the server reports as spent: the used item by its item_uid and the used
        // asset by its id. The stage id from the response, not the requested one, is then leveled
        // up and passed to the callback.
        inventoryManager.Remove(obj.returnData.usedItem.item_uid, obj.returnData.usedItem.item_count);
        inventoryManager.Remove(obj.returnData.usedAssetData.id, obj.returnData.usedAssetData.count);

        dungeonManager.LevelUpDungeon(obj.returnData.stageData.id);
        OnUpgradeStage(obj.returnData.stageData.id);

        DDDebug.Log(obj);
    }
    private void OnFail(ResponseResult obj)
    {
        DDDebug.Log(obj);
        NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
    }

    public void StartTombGame(int tombId, System.Action setStage, bool iscrystal = false)
    {
        OnSetStage = setStage;
        // Asset type 105 is sent for a normal start and 201 when iscrystal is true. Both go to the
        // server, as there is no offline path.
        if (!iscrystal)
            StartTombGameTask(tombId, 105);
        else
            StartTombGameTask(tombId, 201);
    }

    private void StartTombGameTask(int tombId, int assetType)
    {

        StartTombGameReqPacket req = new StartTombGameReqPacket();
        StartTombGameReqData data = req.requestData;
        data.tombId = tombId;
        data.assetType = assetType;

        NetTask<StartTombGameReqPacket, StartTombGameResPacket> task = new NetTask<StartTombGameReqPacket, StartTombGameResPacket>();
        task.Request(req, OnStartTombGameSuccess, OnStartTombGameFail);
    }

    public static StartTombGameResData tombData;
    private void OnStartTombGameSuccess(StartTombGameResPacket obj)
    {
        DDDebug.Log(obj);
        SoundManager.Instance.BGMStop("Sound/BGM/BGM_Lobby");
        OnSetStage();

        // Mirrors OnStartGameSuccess with the timers swapped. The returned asset sets the ticket
        // timer, and the energy timer carries over from BatteryNextTime. Here the inventory update
        // runs unconditionally.
        inventoryManager.SetData(obj.returnData.remainingAssetData);
        DataManager<CharManager>.Instance.NextChargeTicketSeconds = (int)obj.returnData.remainingAssetData.remainingTimestamp;
        DataManager<CharManager>.Instance.NextChargeEnergySeconds = DataManager<CharManager>.Instance.BatteryNextTime;
        DataManager<CharManager>.Instance.SceneChangeStartTime = Time.realtimeSinceStartup;
        DataManager<CharManager>.Instance.IsSceneChangePotion = true;
        DataManager<CharManager>.Instance.IsSceneChangeTicket = true;

        tombData = obj.returnData;
    }
    private void OnStartTombGameFail(ResponseResult obj)
    {
        DDDebug.Log(obj);

        // NOT_ENOUGH_CONDITION shows the tomb reset notice, whose confirm action runs ResetLobby.
        // Any other error shows the generic network alert.
        if (obj.code == NetErrorCode.NOT_ENOUGH_CONDITION)
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", TextLoader.GetText("UI_SYSTEM_TOMB_RESET"), string.Empty, ResetLobby);
        else
            NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
    }

    private void ResetLobby()
    {
        // Saves player options and stops all BGM before loading the town scene.
        PlayerOption.Save();
        SoundManager.Instance.BGMAllStop();
        DDSceneManager.Instance.ChangeScene("TownScene");
    }

    public void EndTombGame(bool result, System.Action<EndTombGameResPacket> resultPopup)
    {
        OnTombResultPopup = resultPopup;
        // The bool is sent as 1 or 0. The tomb id is read from SelectedDungeonID when the request
        // is built.
        EndTombGameTask(result ? 1 : 0);
    }

    private void EndTombGameTask(int result)
    {

        EndTombGameReqPacket req = new EndTombGameReqPacket();
        EndTombGameReqData data = req.requestData;
        data.tombId = IngameDungeonContoller.SelectedDungeonID;
        data.result = result;

        NetTask<EndTombGameReqPacket, EndTombGameResPacket> task = new NetTask<EndTombGameReqPacket, EndTombGameResPacket>();
        task.Request(req, OnEndTombGameSuccess, OnEndTombGameFail);
    }

    private void OnEndTombGameSuccess(EndTombGameResPacket obj)
    {
        DDDebug.Log(obj);
        // The reset timestamp is stored for every response. Tomb progress, the optional
        // first-clear asset and the stage clear gold (id 101) are applied only when clearedTombId
        // is nonzero.
        GetTombInitTimestamp = obj.returnData.remainingTombResetTimestamp;
        if (obj.returnData.clearedTombId != 0)
        {
            dungeonManager.TombData.tomb_id = obj.returnData.clearedTombId;
            dungeonManager.TombData.cleared = 1;
            if (obj.returnData.firstClearAssetData != null)
                inventoryManager.Add(obj.returnData.firstClearAssetData.id, obj.returnData.firstClearAssetData.count);

            inventoryManager.Add(101, obj.returnData.stageClearGold);
        }

        // The callback runs after local state is updated, so the result popup sees the new tomb
        // data and inventory.
        OnTombResultPopup(obj);
    }
    private void OnEndTombGameFail(ResponseResult obj)
    {
        DDDebug.Log(obj);
        NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
    }

    public int GetTombMonserDmg()
    {
        // Each tomb tuning getter looks up the row for SelectedDungeonID at call time, so it
        // follows whatever selection is current.
        return tombInfoTableLoader.GetInfo(IngameDungeonContoller.SelectedDungeonID).iMonsterDmg;
    }

    public float GetTombMonserSpd()
    {
        return tombInfoTableLoader.GetInfo(IngameDungeonContoller.SelectedDungeonID).fMonsterSPDRate;
    }

    public float GetTombBossDelay()
    {
        return tombInfoTableLoader.GetInfo(IngameDungeonContoller.SelectedDungeonID).fBossDelayTime;
    }

    public float GetTombBossSpd()
    {
        return tombInfoTableLoader.GetInfo(IngameDungeonContoller.SelectedDungeonID).fBossSPD;
    }

    public float GetTombBossStopTime()
    {
        return tombInfoTableLoader.GetInfo(IngameDungeonContoller.SelectedDungeonID).fBossStopTime;
    }

    public bool GetCrystalStart()
    {
        return isTombCrystalStart;
    }

    public int GetTombStartCrystal()
    {
        return ConfigManager.Instance.Option.CrystalForThombMode;
    }

    public string GetTombOpenDungeon()
    {
        // Both tomb-unlock getters read from the single row returned by SelectByTombOn.
        StageInfoTableInfo stageInfo = TableLoader<StageInfoTableLoader, StageInfoTableInfo>.Instance.SelectByTombOn();
        return stageInfo.dungeonName;
    }

    public int GetTombOpenStageNum()
    {
        StageInfoTableInfo stageInfo = TableLoader<StageInfoTableLoader, StageInfoTableInfo>.Instance.SelectByTombOn();
        return stageInfo.floorNum;
    }

    public bool isFirstStageClear()
    {
        // First() throws on an empty list. The result reflects only the first DungeonData in
        // manager order.
        DungeonData stageInfo = dungeonManager.GetDungeonDataList().First();
        if (stageInfo.IsClear)
            return true;
        return false;
    }

    public int GetTombCurrentFloor()
    {
        int lastTombID = dungeonManager.TombData.tomb_id;

        // Floor of the tomb id stored in TombData. An id with no table row falls back to floor 1.
        TombInfoTableInfo stageInfo = tombInfoTableLoader.GetInfo(lastTombID);
        if (stageInfo != null)
            return stageInfo.floorNum;
        else
            return 1;
    }

    public bool IsTombClear()
    {
        int result = dungeonManager.TombData.cleared;
        // Any nonzero cleared value counts as cleared.
        if (result == 0)
            return false;
        else
            return true;
    }
}
