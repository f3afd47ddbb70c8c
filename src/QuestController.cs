/*
 * Connects the quest screens to QuestManager and the quest tables. Most write operations branch on
 * ConfigManager's network mode. When it is on, they send a NetTask request and apply the server's
 * reply in a callback. When it is off, they change QuestManager directly. Sub-quest refreshes
 * store their completion callback in OnCompleteGetSubQuest, which only OnSuccessGetSubQuest
 * invokes. Clearing a main quest stores OnCompletePopUp, which runs after a clear request and then
 * a fetch request succeed. Transport failures are routed to OnFail, which shows an alert popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class QuestController
{
    /// <summary>
    /// The manager singleton is captured when the controller is constructed, so every
    /// QuestController instance works on the same quest state.
    /// </summary>
    QuestManager questManager = DataManager<QuestManager>.Instance;
    /// <summary>
    /// Each RefreshSubQuestData call overwrites this field, so only the latest callback fires.
    /// Offline refreshes never invoke it.
    /// </summary>
    Action OnCompleteGetSubQuest;

    #region 공통

    public void SetOnChange(QuestManager.QuestDelegate action)
    {
        // A handler added here stays subscribed on the shared manager until RemoveOnChange is
        // called with the same delegate.
        questManager.OnChange += action;
    }

    public void RemoveOnChange(QuestManager.QuestDelegate action)
    {
        questManager.OnChange -= action;
    }

    public void OnChange()
    {
        // Raises the manager's change delegate so that every subscribed view refreshes.
        questManager.OnChange();
    }

    #endregion

    #region 퀘스트 화면 전반 갔을 때 나타나는 정보

    public QuestSummaryUIData GetSummaryInfo()
    {
        var mainQuestTableData = RENLAVO.Table.TableLoader<RENLAVO.Table.MainQuestTableLoader, RENLAVO.Table.MainQuestTableInfo>.Instance.GetInfo(questManager.MainQuestID);
        var data = new QuestSummaryUIData(mainQuestTableData, questManager.SubQuestList);
        return data;
    }

    public void RefreshSubQuestData(QuestSummarySubUIData subQuestData, Action onComplete)
    {
        OnCompleteGetSubQuest = onComplete;
        // Does nothing, and never calls onComplete, until the quest's renewal time has passed on
        // the real-time clock.
        if(subQuestData.RenewTime<=Time.realtimeSinceStartup)
        {
            var target = questManager.SubQuestList.FirstOrDefault(t => t.UID == subQuestData.UID);
            // The quest may already have been removed from the list. In that case the method
            // returns without requesting a replacement.
            if(target==null)
            {
                return;
            }
            if(ConfigManager.Instance.m_eNetWorkMode==ConfigManager.SWITCH.ON)
            {
                // The old quest is removed locally right after the request is sent, without
                // waiting for the reply. The replacement arrives later in OnSuccessGetSubQuest.
                GetSubQuestDataTask(target);
                questManager.SubQuestRemove(target.UID);
            }
            else
            {
                questManager.AddNewSubQuest();
                questManager.SubQuestRemove(subQuestData.UID);
            }
        }
    }

    #endregion

    #region 클리어 가능한 서브 퀘스트가 준비될 때 까지 새로운 서브퀘스트들을 뽑는 함수

    /// <summary>
    /// Walks every slot allowed for the last cleared dungeon. An existing quest that is not Done
    /// and whose renewal time has passed is replaced. Each slot past the current list length is
    /// filled with a new quest. Online, the method returns after the first replacement request.
    /// Empty slots, however, each send their own request. For example, 3 slots with 1 quest send
    /// two NotExistQuest requests.
    /// </summary>
    public void RefreshSubQuestData(Action onComplete)
    {
        OnCompleteGetSubQuest = onComplete;
        var totalSlotCount = RENLAVO.Table.TableLoader<RENLAVO.Table.SubQuestSlotTableLoader, RENLAVO.Table.SubQuestSlotTableInfo>.Instance.GetSlotNum(DataManager<DungeonManager>.Instance.GetLastClearDungeonID());
        var currentSubQuestSlotCount = questManager.SubQuestList.Count();
        for(int i = 0;i<totalSlotCount;++i)
        {
            if (i<currentSubQuestSlotCount)
            {
                if (questManager.SubQuestList[i].State != (int)QuestState.Done 
                    && questManager.SubQuestList[i].LastRenewSeconds <= Time.realtimeSinceStartup)
                {
                    if(ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
                    {
                        GetSubQuestDataTask(questManager.SubQuestList[i]);
                        DataManager<QuestManager>.Instance.SubQuestRemove(questManager.SubQuestList[i].UID);
                        return;
                    }
                    else
                    {
                        questManager.AddNewSubQuest();
                        questManager.SubQuestRemove(questManager.SubQuestList[i].UID);
                    }
                }
            }
            else
            {
                if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
                {
                    GetSubQuestDataTask(null);
                }
                else
                {
                    questManager.AddNewSubQuest();
                }
            }
        }
    }

    /// <summary>
    /// A null quest asks the server for a quest to fill an empty slot (NotExistQuest with zero
    /// ids). A non-null quest asks for a replacement of that quest (ClearQuest with its ids).
    /// </summary>
    void GetSubQuestDataTask(SubQuestData quest)
    {
        GetSubQuestDataReqPacket req = new GetSubQuestDataReqPacket();
        GetSubQuestDataReqData data = req.requestData;
        if (quest == null )
        {
            data.type = (int)SubQuestGetType.NotExistQuest;
            data.subQuestUid = 0;
            data.subQuestId = 0;
        }
        else
        {
            data.type = (int)SubQuestGetType.ClearQuest;
            data.subQuestId = quest.IdNum;
            data.subQuestUid = quest.UID;
        }
        NetTask<GetSubQuestDataReqPacket, GetSubQuestDataResPacket> task = new NetTask<GetSubQuestDataReqPacket, GetSubQuestDataResPacket>();
        task.Request(req, OnSuccessGetSubQuest, OnFail);
    }

    void OnSuccessGetSubQuest(GetSubQuestDataResPacket obj)
    {
        // On success, the method removes any quest the server canceled, stores the new quest with
        // the server timestamp, then fires the stored callback. A non-success code only logs and
        // alerts, and the callback is not called.
        if(obj.result.code == NetErrorCode.SUCCESS)
        {
            if(obj.returnData.canceledSubQuestData!=null)
            {
                questManager.SubQuestRemove(obj.returnData.canceledSubQuestData.uid);
            }
            if(obj.returnData.subQuestData!=null)
            {
                questManager.SetSubQuestData(obj.returnData.subQuestData, obj.returnData.subQuestMemberDataGroup, obj.returnData.subQuestRewardDataGroup,(int)obj.timestamp);
            }
            OnCompleteGetSubQuest();
        }
        else
        {
            DDDebug.Log(obj);
            NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.result.msg, obj.result.code, null);
        }
    }
    #endregion

    #region 메인 퀘스트 목록 정보 받아오기

    public MainQuestUIData GetMainQuestInfo()
    {
        // Returns null when the table has no entry for the current MainQuestID.
        var temp = RENLAVO.Table.TableLoader<RENLAVO.Table.MainQuestTableLoader, RENLAVO.Table.MainQuestTableInfo>.Instance.GetInfo(questManager.MainQuestID);
        if(temp==null)
        {
            return null;
        }
        var data = new MainQuestData(temp);
        MainQuestUIData result = null;
        if(data!=null)
        {
            result = new MainQuestUIData(data);
        }
        return result;
    }

    #endregion

    #region 서브 퀘스트 목록 정보 받아오기

    //uid를 인자로 하여 서브퀘스트의 정보를 UIData로 반환하는 함수
    public SubQuestUIData GetSubQuestInfo(int uid)
    {
        var result = new SubQuestUIData(questManager.GetSubQuest(uid));
        return result;
    }

    public int GetSubQuestStep(int uid)
    {
        return questManager.GetSubQuest(uid).QuestStep;
    }

    /// <summary>
    /// Counts the non-zero entries of the group's subQuests, where zero marks an unused entry. For
    /// example, {101, 102, 0, 0} gives 2.
    /// </summary>
    public int GetSubQuestStepMax(int idNum)
    {
        var idList = new List<int>();
        foreach (var item in RENLAVO.Table.TableLoader<RENLAVO.Table.SubQuestGroupTableLoader, RENLAVO.Table.SubQuestGroupInfo>.Instance.GetInfo(idNum).subQuests)
        {
            if (item != 0)
            {
                idList.Add(item);
            }
        }
        return idList.Count;
    }

    public string GetHeroName(int idNum)
    {
        // Falls back to an empty string when the icon table has no entry for idNum.
        var temp = RENLAVO.Table.TableLoader<RENLAVO.Table.HeroIconTableLoader, RENLAVO.Table.HeroIconTableInfo>.Instance.GetInfo(idNum);
        if(temp!=null)
        {
            return temp.HeroName;
        }
        else
        {
            return string.Empty;
        }
    }

    #endregion

    #region 메인퀘스트 처리 함수

    public bool IsQuestDataClear(int idNum)
    {
        // Always checks the current main quest. idNum is matched against its RequestIDs, not its
        // quest ID. Returns false if the table lookup fails or no request has that ID.
        var temp = RENLAVO.Table.TableLoader<RENLAVO.Table.MainQuestTableLoader, RENLAVO.Table.MainQuestTableInfo>.Instance.GetInfo(questManager.MainQuestID);
        if (temp == null)
        {
            return false;
        }
        var data = new MainQuestData(temp);
        var questData = data.RequestDataList.Find(t => t.RequestID == idNum);
        return questData != null && questData.IsClear();
    }

    public bool IsMainQuestAllClear()
    {
        // Returns false when there is no current main quest. An empty RequestList counts as all
        // clear.
        var data = GetMainQuestInfo();
        if (data == null)
        {
            return false;
        }
        for (int i = 0; i < data.RequestList.Length; ++i)
        {
            if (!data.RequestList[i].IsClear)
            {
                return false;
            }
        }
        return true;
    }

    public bool IsFirstMainQuest { get { return questManager.IsFirstMainQuest; } }
    #endregion

    #region 서브퀘스트 처리 함수
    public bool IsSubQuestAllClear(SubQuestUIData data)
    {
        // Null RequestItems, or any null entry, counts as not clear. An empty array counts as all
        // clear.
        if (data.QuestMember.RequestItems == null)
        {
            return false;
        }
        foreach (var item in data.QuestMember.RequestItems)
        {
            if (item == null || !item.IsClear)
            {
                return false;
            }
        }
        return true;
    }
    #endregion

    #region 유저 컨펌 이벤트

    //일반 메인퀘스트 컨펌
    public bool CompleteMainQuest()
    {
        // Works entirely locally: it grants every reward, takes the requested items out of the
        // inventory, clears each request and advances to the next quest. Returns false only when
        // the current quest has no table entry.
        var temp = RENLAVO.Table.TableLoader<RENLAVO.Table.MainQuestTableLoader, RENLAVO.Table.MainQuestTableInfo>.Instance.GetInfo(questManager.MainQuestID);
        if (temp == null)
        {
            return false;
        }
        var tempData = new MainQuestData(temp);
        foreach (var item in tempData.RewardDataList)
        {
            item.RewardingItem();
        }
        foreach (var item in tempData.RequestDataList)
        {
            if (item.Type == QuestType.RequestItem)
            {
                DataManager<InventoryManager>.Instance.Remove(item.RequestID, item.RequestValue);
            }
            item.Clear();
        }

        // The next quest is found by table order, not by ID. For example, iOrder 4 selects order
        // 5. When no entry exists, the main quest ID is set to 0.
        int nextMainQuestOrder = temp.iOrder + 1;
        temp = RENLAVO.Table.TableLoader<RENLAVO.Table.MainQuestTableLoader, RENLAVO.Table.MainQuestTableInfo>.Instance.Select(nextMainQuestOrder);

        if (temp == null)
        {
            // last quest.
            questManager.SetMainQuest(0);
        }
        else
        {
            questManager.SetMainQuest(temp.IDNum);
        }

        return true;
    }

    //일반 서브퀘스트 컨펌
    public void CompleteSubQuest(int uid,Action<DDError> onComplete)
    {
        var targetData = questManager.GetSubQuest(uid);
        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            ClearSubQuestTask(targetData, onComplete);
        }
        else
        {
            var idNumTemp = RENLAVO.Table.TableLoader<RENLAVO.Table.SubQuestGroupTableLoader, RENLAVO.Table.SubQuestGroupInfo>.Instance.GetInfo(targetData.IdNum);
            // The success points are read before the quest is removed below.
            int successPoint = idNumTemp.iSuccessPoint;
            questManager.SetSubQuestClear(uid);
            // With 3 members, step 3 passes 3 < 4 and reports Success. Step 4 awards success
            // points, swaps in a new quest and reports SubQuestDone.
            if (targetData.QuestStep < targetData.QuestMemberCount + 1)
            {
                onComplete(DDError.Success);
            }
            else
            {
                DataManager<InventoryManager>.Instance.Add(GameItemType.ITEM_SUC, successPoint, 0);

                questManager.SubQuestRemove(uid);
                questManager.AddNewSubQuest();

                onComplete(DDError.SubQuestDone);
            }
        }
    }

    void ClearSubQuestTask(SubQuestData data,Action<DDError> onComplete)
    {
        ClearSubQuestReqPacket req = new ClearSubQuestReqPacket();
        req.requestData.subQuestUid = data.UID;
        req.requestData.subQuestId = data.IdNum;
        // The request identifies the quest by its UID and group id, and names the member currently
        // being cleared.
        req.requestData.subQuestMemberId = data.SubQuestMember.IdNum;
        NetTask<ClearSubQuestReqPacket, ClearSubQuestResPacket> task = new NetTask<ClearSubQuestReqPacket, ClearSubQuestResPacket>();
        task.Request(req, (res) => 
        {
            if (res.result.code == NetErrorCode.SUCCESS)
            {
                // Applies the reward and used-item groups reported by the server. It then either
                // finishes the whole quest with the cleared member data or only marks the current
                // member clear. This path always reports Success and never SubQuestDone.
                foreach(var item in res.returnData.rewardGroup)
                {
                    DataManager<InventoryManager>.Instance.Add(item.type, item.count,item.item_uid);
                }
                foreach (var item in res.returnData.usedItemGroup)
                {
                    DataManager<InventoryManager>.Instance.Remove(item.item_id, item.item_count);
                }
                if (res.returnData.isAllSubQuestClear == 1)
                {
                    questManager.CompleteSubQuest(res.returnData.clearedSubQuestMemberData, data.UID);
                }
                else
                {
                    questManager.SetSubQuestClear(data.UID);
                }
                // A non-success code never comes here: NetTask hands it to OnFail, which shows the
                // alert.
                onComplete(DDError.Success);
            }
        },OnFail);
    }

    //다음 슬롯(새로운 서브퀘스트)가 없는 경우 이를 출력해주기 위한 함수
    public bool IsLastSubQuest(int uid)
    {
        var temp = questManager.GetSubQuest(uid);
        // True once QuestStep reaches QuestMemberCount. For example, a quest with 3 members
        // returns true at step 3.
        if(temp.QuestStep < temp.QuestMemberCount)
        {
            return false;
        }
        return true;
    }

    //서브퀘스트 포기 컨펌
    public void GiveupSubQuest(int uid, Action<DDError> onComplete)
    {
        // Offline, the quest is dropped and a new one is drawn at once. Online, the result arrives
        // later through CancelSubQuestTask.
        if(ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            CancelSubQuestTask(uid, onComplete);
        }
        else
        {
            questManager.SubQuestRemove(uid);
            questManager.AddNewSubQuest();
            onComplete(DDError.Success);
        }
    }

    public void CancelSubQuestTask(int uid,Action<DDError> onComplete)
    {
        CancelSubQuestReqPacket req = new CancelSubQuestReqPacket();
        var quest = questManager.GetSubQuest(uid);
        req.requestData.subQuestId = quest.IdNum;
        req.requestData.subQuestUid = quest.UID;
        NetTask<CancelSubQuestReqPacket, CancelSubQuestResPacket> task = new NetTask<CancelSubQuestReqPacket, CancelSubQuestResPacket>();
        task.Request(req, (res) => 
        {
            if(res.result.code == NetErrorCode.SUCCESS)
            {
                // The server's canceled-quest data and timestamp are passed to the manager. A
                // non-success code reports Fail. Transport failures go to OnFail, and onComplete
                // is not called.
                questManager.CancelSubQuest(res.returnData.canceledSubQuestData,res.timestamp);
                onComplete(DDError.Success);
            }
            else
            {
                onComplete(DDError.Fail);
            }
        },OnFail);
    }

    //순서대로 해야 하나 클리어 후 보상을 받기 이전에 다음 퀘스트가 출력되어야 하므로 이전 퀘스트의 idNum이 필요.
    public int GetQuestOrder(int idNum)
    {
        // Reads the order column of the main quest table for the given quest ID.
        return RENLAVO.Table.TableLoader<RENLAVO.Table.MainQuestTableLoader, RENLAVO.Table.MainQuestTableInfo>.Instance.GetInfo(idNum).iOrder;
    }

    public int GetCurrentQuestOrder()
    {
        return GetQuestOrder(questManager.MainQuestID);
    }

    //일반 메인퀘스트 완료보상 처리
    public void ClearMainQuest(Action<bool> completePopUp)
    {
        // The callback is stored so that the online chain can call it later. Offline, it is called
        // with false only when every request is clear. Otherwise nothing happens.
        OnCompletePopUp = completePopUp;
        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            ClearMainQuestTask();
        }
        else
        {
            if (IsMainQuestAllClear())
            {
                completePopUp(false);
            }
        }
    }

    /// <summary>
    /// Starts as a no-op so it can be invoked before ClearMainQuest assigns a callback.
    /// </summary>
    Action<bool> OnCompletePopUp = (b) => { };
    void ClearMainQuestTask()
    {
        ClearMainQuestReqPacket req = new ClearMainQuestReqPacket();
        ClearMainQuestReqData data = req.requestData;
        // The cleared ID comes from the current main quest through GetMainQuestInfo.
        data.mainQuestId = (int)GetMainQuestInfo().IdNum;
        NetTask<ClearMainQuestReqPacket, ClearMainQuestResPacket> task = new NetTask<ClearMainQuestReqPacket, ClearMainQuestResPacket>();
        task.Request(req, OnSuccessClearMainQuest, OnFail);
    }

    void OnSuccessClearMainQuest(ClearMainQuestResPacket obj)
    {
        DDDebug.Log(obj);
        // After the clear request succeeds, the main quest is requested again. The clear
        // response's result code is only logged.
        GetMainQuestReqPacket req = new GetMainQuestReqPacket();
        NetTask<GetMainQuestReqPacket, GetMainQuestResPacket> task = new NetTask<GetMainQuestReqPacket, GetMainQuestResPacket>();
        task.Request(req, OnSuccessGetMainQuest, OnFail);
    }

    void OnSuccessGetMainQuest(GetMainQuestResPacket obj)
    {
        DDDebug.Log(obj);
        // The popup fires only if every request of the current quest is clear locally. It receives
        // true when the server reports cleared == 1.
        if (IsMainQuestAllClear())
        {
            OnCompletePopUp(obj.returnData.mainQuestData.cleared == 1 ? true : false);
        }
    }


    #endregion

    #region 상위 구조(네트워크통신) 에러처리

    void OnFail(ResponseResult obj)
    {
        // The shared failure handler for every request in this controller. It only logs and shows
        // the alert, so no completion callback is invoked.
        DDDebug.Log(obj);
        NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code, null);
    }

    #endregion
}
