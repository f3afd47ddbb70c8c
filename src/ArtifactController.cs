/*
 * Connects the artifact UI to artifact, slot and inventory state by reading from the artifact
 * manager and two table loaders, and it opens slots, equips, unequips and levels up artifacts. A
 * network-mode switch decides whether each action changes the managers directly or sends a server
 * request. In network mode an action method stores the caller's delegate in a field and sends a
 * NetTask request. The matching success handler then applies the response data to the managers and
 * invokes that stored delegate, while the failure handler logs and shows an alert popup. Offline,
 * the managers are changed at once and the delegate is called in the same call. Nine-entry stat
 * totals, indexed by artifact Function minus one, are summed from equipped artifacts for the UI
 * and in-game bonuses.
 */
using UnityEngine;
using System.Collections.Generic;
using RENLAVO.Table;
using System;
public class ArtifactController
{
    /// <summary>
    /// Shared singleton managers and loaders are fetched once in the constructor, so every
    /// ArtifactController instance reads and writes the same artifact and inventory state.
    /// </summary>
    private ArtifactManager artifactManager;
    private ArtifactTableLoader artifactTableLoader;
    private ArtifactLvUpTableLoader artifactLvUpTableLoader;
    private InventoryManager inventoryManager;
    /// <summary>
    /// This is a new CharController owned by this controller, used only as the base HP and speed
    /// source in HPBonus and SPDBonus.
    /// </summary>
    private CharController charController;

    //네트워크 모드 일 때 사용되는 특수 콜백
    Action OnSpriteChange,OnCharInfoRefresh;
    /// <summary>
    /// Each callback starts as an empty lambda and is overwritten by the matching action method.
    /// Because these are fields, a second call of the same kind before the first response arrives
    /// replaces the delegate that the first response will invoke.
    /// </summary>
    Action OnArtifactLvUpCompletePopUp,OnEquipChange,OnUnEquipChange;
    Action<ArtifactEquipType> OnToggleChange;
    
    public ArtifactController()
    {
        // Instances are fetched here rather than per call, so these fields hold the same
        // references for the controller's lifetime.
        artifactManager = DataManager<ArtifactManager>.Instance;
        artifactTableLoader = TableLoader<ArtifactTableLoader,ArtifactTableInfo>.Instance;
        artifactLvUpTableLoader = TableLoader<ArtifactLvUpTableLoader,ArtifactLvUpTableInfo>.Instance;
        inventoryManager = DataManager<InventoryManager>.Instance;
        charController = new CharController();
        //콜백 초기화
        OnSpriteChange = () => {};
        OnCharInfoRefresh = ()=>{};
        OnArtifactLvUpCompletePopUp = () => {};
        OnEquipChange = () => {};
        OnUnEquipChange = () => {};
        OnToggleChange = (ArtifactEquipType s) => {};
    }
    /// <summary>
    /// This value is static, so it is shared by all controller instances. The property stores any
    /// int without checking it against SlotCount.
    /// </summary>
    static int selectedSlot;
    public static int SelectedSlot
    {
        get{
            return selectedSlot;
        }
        set{
            selectedSlot = value;
        }
    }

    
    //
    // Artifact Manager와 연결되며, 모델에 직접 접근하는 메소드들
    //
    public int GetArtifactCount()
    {
        // This counts rows in the artifact table, meaning all defined artifacts, whether or not
        // the player has acquired them; GetAcquiredArtifactData filters by acquisition.
        return artifactTableLoader.Count;
    }
    
    public List<ArtifactData> GetArtifactData()
    {
        // A new list is built from the manager's dictionary values on each call, in the
        // dictionary's enumeration order.
        List<ArtifactData> retList = new List<ArtifactData>();
        foreach(KeyValuePair<int,ArtifactData> artifactData in artifactManager.GetArtifactDic())
        {
            retList.Add(artifactData.Value);
        }
        return retList;
    }
    
    //
    // 슬롯 Open 관련 메소드들
    //
    
    //슬롯 개방 확인
    public bool IsSlotOpen(int slotIndex)
    {
        return artifactManager.IsSlotOpen(slotIndex);
    }
    //슬롯 개방 조건 충족확인
    public DDError IsEnoughGoldSlotOpen(int slotIndex)
    {
        // Slot 0 costs a count of zero of item 101, slots 1 and 2 take their costs from the config
        // options, and any other index returns Fail before the inventory is consulted; for
        // example, slotIndex 3 gives Fail.
        ItemData needAsset;
        switch (slotIndex)
        {
            case 0:
                needAsset = ItemFactory.Create(101,0);
            break;
            case 1:
                needAsset = ItemFactory.Create(101,ConfigManager.Instance.Option.slot2OpenGold);
            break;
            case 2:
                needAsset = ItemFactory.Create(101,ConfigManager.Instance.Option.slot3OpenGold);
            break;
            default:
                return DDError.Fail;
        }
        if(!inventoryManager.IsEnough(needAsset))
        { 
            return DDError.NotEnoughCurrency;
        }
        return DDError.Success;
    }

    //슬롯을 Open 하기위한 메소드
    public DDError SlotOpen(int slotIndex,Action spriteChange = null,Action charInfoRefresh = null)
    {
        // In network mode no cost check is done here and Success is returned right after the
        // request is sent. The inventory and slot change later in OnSuccess, so Success here only
        // means the request went out.
        if(ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            //네트워크 처리
            OnSpriteChange = spriteChange;
            OnCharInfoRefresh = charInfoRefresh;
            OpenEquipmentSlotTask(slotIndex);
        }
        //오프라인 처리
        else
        {
            // This is the same cost table as in IsEnoughGoldSlotOpen and IsEnoughSlotOpen; a
            // change to slot costs has to be made in all three switches to keep the check and the
            // charge in agreement.
            ItemData needAsset;
            switch (slotIndex)
            {
                case 0:
                    needAsset = ItemFactory.Create(101,0);
                    break;
                case 1:
                    needAsset = ItemFactory.Create(101,ConfigManager.Instance.Option.slot2OpenGold);
                    break;
                case 2:
                    needAsset = ItemFactory.Create(101,ConfigManager.Instance.Option.slot3OpenGold);
                    break;
                default:
                    return DDError.Fail;
            }
            if(!inventoryManager.IsEnough(needAsset))
            { 
                return DDError.NotEnoughCurrency;
            }
            // The cost is removed only after IsEnough passes, and before the slot is marked open.
            inventoryManager.Remove(needAsset);
            artifactManager.SlotOpen(slotIndex);
        }
        return DDError.Success;
    }
    public DDError IsEnoughSlotOpen(int slotIndex)
    {
        // The check is the same as IsEnoughGoldSlotOpen: it returns Fail for an unknown index,
        // NotEnoughCurrency, or Success, without changing anything.
        ItemData needAsset;
        switch (slotIndex)
        {
            case 0:
                needAsset = ItemFactory.Create(101,0);
            break;
            case 1:
                needAsset = ItemFactory.Create(101,ConfigManager.Instance.Option.slot2OpenGold);
            break;
            case 2:
                needAsset = ItemFactory.Create(101,ConfigManager.Instance.Option.slot3OpenGold);
            break;
            default:
                return DDError.Fail;
        }
        if(!inventoryManager.IsEnough(needAsset))
        { 
            return DDError.NotEnoughCurrency;
        }
        return DDError.Success;
    }
    //
    // View단에 넘겨주기위한 데이터
    //
    internal ItemBaseUIData GetArtifactItemUI(int iDNum,int count)
    {
        // The table info for the id is paired with a count supplied by the caller; the count is
        // not read from the player's artifact data.
        ArtifactTableInfo artifactInfo = artifactTableLoader.GetInfo(iDNum);
        return new ItemBaseUIData(artifactInfo,count);
    }
    //
    // 유물 장착 메소드
    //
    public void EquipArtifact(int IdNum , int slotNum , Action OnChange)
    {
        OnEquipChange = OnChange;

        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            // In network mode with the TOMB equip type active, view slots 0 to 2 are sent to the
            // server as 3 to 5, so slotNum 1 becomes 4. Other indexes pass through unchanged.
            if(artifactManager.GetArtifactEquipType() == ArtifactEquipType.TOMB)
            {
                switch (slotNum)
                {
                    case 0:
                        slotNum = 3;
                        break;
                    case 1:
                        slotNum = 4;
                        break;
                    case 2:
                        slotNum = 5;
                        break;
                }
            }
            EquipArtifactTask(IdNum,slotNum);
        }
        else
        {
            // The offline path always writes with the DEFAULT equip type and does no slot
            // remapping, whatever equip type is active.
            artifactManager.SetEquip(IdNum, slotNum, ArtifactEquipType.DEFAULT);
            OnEquipChange();
        }
    }
    //
    // 유물 해제 메소드
    //
    public void UnEquipArtifact(int slotNum,Action OnChage)
    {
        OnUnEquipChange = OnChage;
        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            // The slot remap is the same as in EquipArtifact: with TOMB active, 0, 1 and 2 are
            // sent as 3, 4 and 5.
            if(artifactManager.GetArtifactEquipType() == ArtifactEquipType.TOMB)
            {
                switch (slotNum)
                {
                    case 0:
                        slotNum = 3;
                        break;
                    case 1:
                        slotNum = 4;
                        break;
                    case 2:
                        slotNum = 5;
                        break;
                }
            }
            UnEquipArtifactTask(slotNum);
        }
        else
        {
            artifactManager.UnEquip(slotNum);
            OnUnEquipChange();
        }
    }

    /// <summary>
    /// 유물들
    /// </summary>
    /// <returns>유물 ID, 유물 데이터 딕셔너리</returns>
    public Dictionary<int,ArtifactData> GetArtifactDic()
    {
        return artifactManager.GetArtifactDic();
    }
    
    //UI쪽 Count를 aritfactCount 라고 짓는실수를 반복하지 않기위해서 만든 프로퍼티
    public int SlotCount
    {
        // This is the number of equip slots from the manager, separate from GetArtifactCount,
        // which counts table rows.
        get{return artifactManager.SlotCount;}
        
    }
    public ArtifactTableInfo GetArtifactInfo(int idNum)
    {
        return artifactTableLoader.GetInfo(idNum);
    }

    //다음 유물 정보
    public ArtifactTableInfo GetNextArtifactInfo(int idNum)
    {
        // Here the next entry is looked up by artifact id, whereas GetLvUpUIData calls the
        // level-up loader's GetNextInfo with a level.
        return artifactTableLoader.GetNextInfo(idNum);
    }

    //슬롯 데이터
    public ArtifactSlotData GetSlotData(int num)
    {
        return artifactManager.GetSlotData(num);
    }

    /// <summary>
    /// 유물을 id 번호로 찾습니다.
    /// </summary>
    /// <param name="IdNum">찾고자하는 유물 id</param>
    /// <returns>유물 데이터를 리턴합니다 존재하지 않는다면 null 입니다.</returns>
    public ArtifactData GetArtifactData(int IdNum)
    {
        return artifactManager.GetArtifact(IdNum);
    }
    /// <summary>
    /// 슬롯의 유물 개방함수
    /// </summary>
    /// <param name="num">개방할 슬롯번호</param>
    public void AritfactOpen(int num)
    {
        // The slot is opened directly in the manager, with no cost check, no currency removal and
        // no server request, unlike SlotOpen.
        artifactManager.SlotOpen(num);
    }
    /// <summary>
    /// 유물 레벨 반환
    /// </summary>
    /// <param name="IdNum">유물 ID</param>
    public int GetArtifactLevel(int IdNum)
    {
        ArtifactData artifactData = artifactManager.GetArtifact(IdNum);
        
        return artifactData.Level;
    }
    /// <summary>
    /// 유물 스텟 리턴 테이블관련 수정 주의요망
    /// </summary>
    /// <param name="IdNum">유물 ID</param>
    public float GetArtifactStat(int IdNum)
    {
        ArtifactData artifactData = artifactManager.GetArtifact(IdNum);
        // The level-up table is keyed by the artifact's current level, and its stat array is
        // indexed by Function minus one, so Function is 1-based. For example, Level 3 and Function
        // 2 read stat[1] from the level-3 row.
        return artifactLvUpTableLoader.GetInfo(artifactData.Level).stat[artifactData.Function - 1];
    }
    
    /// <summary>
    /// 레벨업에 필요한 재화중 필요한 골드값
    /// </summary>
    /// <param name="IdNum">유물 Id</param>
    /// <returns>레벨업에 필요한 골드값</returns>
    public int GetArtifactLvUpGold(int IdNum)
    {
        ArtifactData artifactData = artifactManager.GetArtifact(IdNum);
        // A needGold of 0 is what ArtifactLevelUp treats as the maximum level.
        return artifactLvUpTableLoader.GetInfo(artifactData.Level).needGold;
    }
    
    /// <summary>
    /// 레벨업에 필요한 재화중 필요한 강화재유물 수
    /// </summary>
    /// <param name="IdNum">유물 Id</param>
    /// <returns>레벨업에 필요한 강화재유물 수</returns>
    public int GetArtifactLvUpNeedCount(int IdNum)
    {
        ArtifactData artifactData = artifactManager.GetArtifact(IdNum);
        return artifactLvUpTableLoader.GetInfo(artifactData.Level).needCount;
    }
    
    
    /// <summary>
    /// 해당 id 유물을 획득했는지 확인
    /// </summary>
    /// <param name="IdNum">유물id</param>
    /// <returns>획득유무 bool타입</returns>
    public bool IsAcquired(int IdNum)
    {
        // The dictionary indexer throws KeyNotFoundException for an id that is not in the
        // manager's dictionary.
        bool result = artifactManager.GetArtifactDic()[IdNum].IsAcquired;
        return result;
    }
    /// <summary>
    /// 유물의 강화재가될 유물을 늘립니다.
    /// 유물의 레벨업에 필요한 재료가 되는 유물이 추가됬을 때 실행합니다.
    /// </summary>
    /// <param name="IdNum">유물 ID</param>
    /// <param name="count">획득한 유물 수</param>
    public void AddArtifactCount(int IdNum, int count)
    {
        // The count is passed through as a delta, so callers may pass a negative value, as the
        // offline path of ArtifactLevelUp does.
        artifactManager.AddArtifactCount(IdNum,count);
    }
    public void ToggleArtifactType(ArtifactEquipType type, Action<ArtifactEquipType> onChange)
    {
        // Toggling is always local, even in network mode. The delegate is stored and then invoked
        // in the same call, after the manager has switched type.
        OnToggleChange = onChange;

        artifactManager.ToggleArtifactType(type);
        OnToggleChange(type);
    }

    /// <summary>
    /// 유물을 레벨업 합니다.
    /// </summary>
    /// <param name="IdNum">레벨업 할 유물의 Id</param>
    public void ArtifactLevelUp(int IdNum,Action completePopUp)
    {
        // The three guards run in order, in both modes: gold 0 means maximum level, then the
        // material count is checked, then currency. Each failure logs and returns without invoking
        // the completion delegate.
        ArtifactData artifactData = artifactManager.GetArtifact(IdNum);
        OnArtifactLvUpCompletePopUp = completePopUp;
        // 레벨업 예외처리
        int needCount = GetArtifactLvUpNeedCount(IdNum);
        // 골드가 0일때는 최대 레벨 일 때
        if (GetArtifactLvUpGold(IdNum) == 0)
        {
            DDDebug.Log("MaxLevel");
            return;
        }
        // 강화재유물 부족
        if (artifactData.LvUpCount < needCount)
        {
            DDDebug.Log("NotEnoughItem");
            return;
        }
        // 골드 부족
        ItemData needAsset = ItemFactory.Create(101,GetArtifactLvUpGold(IdNum));
        // The needAsset built for this check is reused for removal in the offline branch; in
        // network mode the server's usedAssetData is removed instead.
        if (!inventoryManager.IsEnough(needAsset))
        {
            DDDebug.Log("NotEnoughCurrency");
            return;
        }

        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            // Only the request is sent here; the level, stat, count, inventory and popup are all
            // handled in OnArtifactLvUpSuccess.
            ArtifactLvUpTask(IdNum);
        }
        else
        {
            DDDebug.Log("-count : " + needCount);
            // LevelUp must run before GetArtifactStat, because GetArtifactStat reads the manager's
            // current Level. For example, going from level 2 to 3 stores the stat from the level-3
            // row.
            artifactManager.LevelUp(IdNum);
            // 레벨업을 하면 장착하는 쪽에서 설정하기에 
            // 레벨이 다르면 상관없다. 장착됬는지에 대한 여부만 판단한다.
            artifactManager.SetStat(IdNum, GetArtifactStat(IdNum));
            // The negative value here is a delta that uses up the duplicates. In
            // OnArtifactLvUpSuccess SetArtifactCount receives the count from the server instead.
            artifactManager.AddArtifactCount(IdNum, -needCount);
            // Currency is removed last, after the artifact changes, and then the completion
            // delegate runs.
            inventoryManager.Remove(needAsset);
            OnArtifactLvUpCompletePopUp();
        }
        
        
    }

    public ArtifactLvUpUIData GetLvUpUIData(int IdNum)
    {
        DDDebug.Log(IdNum);
        Dictionary<int,ArtifactData> artifactData = GetArtifactDic();
        
        // The dictionary indexer throws for an id the manager does not hold.
        ArtifactData currentArtifact = artifactData[IdNum];
        
        // The UI data combines the level-up rows for the current level and the next level, the
        // artifact's table info, and its live data.
        ArtifactLvUpUIData targetArtifact =
            new ArtifactLvUpUIData(artifactLvUpTableLoader.GetInfo(currentArtifact.Level),
                artifactLvUpTableLoader.GetNextInfo(currentArtifact.Level),
                artifactTableLoader.GetInfo(currentArtifact.IdNum),
                currentArtifact);
                
        return targetArtifact;
    }
    /// <summary>
    /// 현재 유물의 수치들입니다.
    /// </summary>
    /// <returns>array[0] 은 그대로 target 번째가 보여집니다.
    /// array 값이 0이면 Artifact Function에 없는 값.</returns>
    public float[] GetArtifactValue()
    {
        // There are nine entries indexed by Function minus one, each summing the Stat of artifacts
        // equipped under the manager's current equip type. For example, two equipped Function-1
        // artifacts with stats 5 and 3 give [0] = 8.
        float[] equipArtifactValue = new float[9];
        List<ArtifactData> artifactData = artifactManager.GetAllEquipedArtifact();
        
        // 유물은 장착한것의 일부능력치가 적용됨으로 유물의 능력치도 합쳐져서 전달되줘야한다.
        foreach(ArtifactData artifact in artifactData)
        {
            if(artifact.IsEquip(GetArtifactEquipType()))
            {
                equipArtifactValue[artifact.Function-1] += artifact.Stat;
            }
        }
       
        return equipArtifactValue;
    }

    /// <summary>
    /// 현재 획득한 유물 리스트를 리턴하는 메소드
    /// </summary>
    /// <returns></returns>
    public List<ArtifactData> GetAcquiredArtifactData()
    {
        List<ArtifactData> retList = new List< ArtifactData >();
        foreach (KeyValuePair<int,ArtifactData> artifactData in artifactManager.GetArtifactDic())
        {
            if(artifactData.Value.IsAcquired)
            {
                retList.Add(artifactData.Value);
            }
        }
        
        return retList;
    }
    
    //게임 진행 중에 사용해도 괜찮은 유물정보들 
    public float[] GetIngameArtifactValue()
    {
        float[] equipArtifactValue = new float[9];
        List<ArtifactData> artifactData = artifactManager.GetAllEquipedArtifact();
        
        // The equip type comes from the dungeon's game type rather than the manager. Default maps
        // to NORMAL, Tomb maps to TOMB, and any other game type keeps DEFAULT.
        ArtifactEquipType equipType = ArtifactEquipType.DEFAULT;
        if(IngameDungeonContoller.gameType == IngameDungeonContoller.InGameType.Default)
        {
            equipType = ArtifactEquipType.NORMAL;
        }
        else if(IngameDungeonContoller.gameType == IngameDungeonContoller.InGameType.Tomb)
        {
            equipType = ArtifactEquipType.TOMB;
        }
        
        // 유물은 장착한것의 일부능력치가 적용됨으로 유물의 능력치도 합쳐져서 전달되줘야한다.
        foreach(ArtifactData artifact in artifactData)
        {
            if(artifact.IsEquip(equipType))
            {
                equipArtifactValue[artifact.Function-1] += artifact.Stat;
            }
        }
        
        return equipArtifactValue;
    }

    public int HPBonus()
    {
        // Entry 0 is treated as a percentage of the character's HP, and the cast truncates. For
        // example, HP 999 with 12.5 gives 124.875, which becomes 124.
        return (int)(charController.HP * (GetArtifactValue()[0] / 100));
    }

    public float SPDBonus()
    {
        // Entry 2 is treated as a percentage of Speed and rounded to one decimal with Math.Round's
        // default to-even midpoint rule. For example, Speed 5 with 10 gives 0.5.
        return (float)System.Math.Round((charController.Speed * (GetArtifactValue()[2] / 100)),1);
    }

    
    public ArtifactEquipType GetArtifactEquipType()
    {
        return artifactManager.GetArtifactEquipType();
    }

    //
    //  SyncReq 처리를 위한 Task들입니다.
    //

    /// <summary>
    /// 슬롯 개방
    /// </summary>
    /// <param name="slotNum"> 몇번째 슬롯을 개방할 것인지 확인 </param>
    public void OpenEquipmentSlotTask(int slotNum)
    {
        // The request carries only the slot index. The response goes to OnSuccess or OnFail, which
        // use the delegates that SlotOpen stored.
        OpenEquipmentSlotReqPacket packet = new OpenEquipmentSlotReqPacket();

        OpenEquipmentSlotReqData request = packet.requestData;

        request.slotIndex = slotNum;

        NetTask<OpenEquipmentSlotReqPacket, OpenEquipmentSlotResPacket> netTask
           = new NetTask<OpenEquipmentSlotReqPacket, OpenEquipmentSlotResPacket>();
        netTask.Request(packet, OnSuccess, OnFail);
    }
    public void OnSuccess(OpenEquipmentSlotResPacket obj)
    {
        // Only the first entry of openedSlotDataGroup is used. When its slot index is 0, the
        // inventory removal and both UI delegates are skipped, but the slot is still opened.
        if(obj.returnData.openedSlotDataGroup[0].slot_index != 0)
        {
            ItemData usedAssetData =
                ItemFactory.Create(obj.returnData.usedAssetData.id,obj.returnData.usedAssetData.count);
            inventoryManager.Remove(usedAssetData);
        }
        // The slot index comes from the response rather than the request, so the manager opens
        // whichever slot the server reports.
        artifactManager.SlotOpen(obj.returnData.openedSlotDataGroup[0].slot_index);

        if(obj.returnData.openedSlotDataGroup[0].slot_index != 0)
        {
            OnSpriteChange();
            OnCharInfoRefresh();
        }

        DDDebug.Log(obj);
    }

    public void OnFail(ResponseResult obj)
    {
        // A failure changes no state and does not invoke the stored delegates; it only logs and
        // shows the shared network alert popup with the server's message and code.
        DDDebug.Log(obj);

        NetworkAlertPopUp.Create(
                "Prefab/ScenePrefab/Common/UINetworkAlertPopup",
                obj.msg, obj.code, null);
    }


    /// <summary>
    /// 유물 레벨업
    /// </summary>
    /// <param name="idNum"> 데이터 테이블에서의 id값</param>
    public void ArtifactLvUpTask(int idNum)
    {
        UpgradeArtifactReqPacket packet = new UpgradeArtifactReqPacket();

        UpgradeArtifactReqData request = packet.requestData;

        // Only the artifact id is sent; the server's response supplies the used asset and the new
        // count.
        request.id = idNum;

        NetTask<UpgradeArtifactReqPacket, UpgradeArtifactResPacket> netTask
           = new NetTask<UpgradeArtifactReqPacket, UpgradeArtifactResPacket>();
        netTask.Request(packet, OnArtifactLvUpSuccess, OnArtifactLvUpFail);
    }
    public void OnArtifactLvUpSuccess(UpgradeArtifactResPacket obj)
    {
        ItemData usedAssetData =
                ItemFactory.Create(obj.returnData.usedAssetData.id,obj.returnData.usedAssetData.count);

        // LevelUp comes before GetArtifactStat for the same reason as offline: the stat is read
        // for the new level. The count is then set to the server's absolute value rather than
        // adjusted by a delta.
        artifactManager.LevelUp(obj.returnData.upgradedArtifactData.id);
        // 레벨업을 하면 person에서 멤버변수를 통해 장착하는 유물을 설정하기에 장착해제 할필요성이 없다.
        artifactManager.SetStat(obj.returnData.upgradedArtifactData.id, 
                                GetArtifactStat(obj.returnData.upgradedArtifactData.id));
        artifactManager.SetArtifactCount(obj.returnData.upgradedArtifactData.id, 
                                        obj.returnData.upgradedArtifactData.count);

        // The removed item id and count are taken from the response, not from the client-side
        // needAsset computed in ArtifactLevelUp.
        inventoryManager.Remove(usedAssetData);
        OnArtifactLvUpCompletePopUp();
        DDDebug.Log(obj);
    }
    
    public void OnArtifactLvUpFail(ResponseResult obj)
    {
        DDDebug.Log(obj);

        NetworkAlertPopUp.Create(
                "Prefab/ScenePrefab/Common/UINetworkAlertPopup",
                obj.msg, obj.code, null);
    }

    /// <summary>
    /// 유물 장착
    /// </summary>
    /// <param name="artifactId"> 데이터 테이블에서의 id값</param>
    /// <param name="slotIndex"> 몇번째 슬롯에 장착할 것인지 확인</param>
    public void EquipArtifactTask(int artifactId , int slotIndex)
    {
        EquipArtifactReqPacket packet = new EquipArtifactReqPacket();

        EquipArtifactReqData request = packet.requestData;

        request.artifactId = artifactId;
        // In TOMB mode this slotIndex is already remapped to the 3–5 range by EquipArtifact.
        request.slotIndex = slotIndex;

        NetTask<EquipArtifactReqPacket, EquipArtifactResPacket> netTask
           = new NetTask<EquipArtifactReqPacket, EquipArtifactResPacket>();
        netTask.Request(packet, OnEquipSuccess, OnEquipFail);
    }
    public void OnEquipSuccess(EquipArtifactResPacket obj)
    {
        // The artifact id and slot index are taken from the response rather than the request
        // arguments, and the write always uses the DEFAULT equip type.
        artifactManager.SetEquip(obj.returnData.equippedArtifactSlotData.artifact_id, 
                                obj.returnData.equippedArtifactSlotData.slot_index,ArtifactEquipType.DEFAULT);
        OnEquipChange();
    }
    public void OnEquipFail(ResponseResult obj)
    {
        DDDebug.Log(obj);

        NetworkAlertPopUp.Create(
                "Prefab/ScenePrefab/Common/UINetworkAlertPopup",
                obj.msg, obj.code, null);
    }

    
    /// <summary>
    /// 유물 해제
    /// </summary>
    /// <param name="slotIndex"> 몇번째 슬롯에 해제할 것인지 확인</param>
    public void UnEquipArtifactTask(int slotIndex)
    {
        UnEquipArtifactReqPacket packet = new UnEquipArtifactReqPacket();

        UnEquipArtifactReqData request = packet.requestData;

        request.slotIndex = slotIndex;

        NetTask<UnEquipArtifactReqPacket, UnEquipArtifactResPacket> netTask
           = new NetTask<UnEquipArtifactReqPacket, UnEquipArtifactResPacket>();
        netTask.Request(packet, OnUnEquipSuccess, OnUnEquipFail);
    }
    public void OnUnEquipSuccess(UnEquipArtifactResPacket obj)
    {
        // The slot to clear comes from the response's slot index, then the delegate stored by
        // UnEquipArtifact runs.
        artifactManager.UnEquip(obj.returnData.unequippedArtifactSlotData.slot_index);
        OnUnEquipChange();
    }
    public void OnUnEquipFail(ResponseResult obj)
    {
        DDDebug.Log(obj);

        NetworkAlertPopUp.Create(
                "Prefab/ScenePrefab/Common/UINetworkAlertPopup",
                obj.msg, obj.code, null);
    }

    public bool IsEquipTomb()
    {
        for(int i =0; i<3 ; i++)
        {
            // Only indexes 0 to 2 of the TOMB slot group are checked, and the method returns true
            // at the first equipped slot it finds.
            if(artifactManager.GetSlotDic()[ArtifactEquipType.TOMB][i].IsEquip == true)
            {
                return true;
            }
        }

        return false;
    }
}
