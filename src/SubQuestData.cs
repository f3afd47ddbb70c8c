/*
 * One sub quest group: an ordered list of member quest IDs, a step pointing at the current member,
 * a state and a renew time. It is built fresh from the table or restored from server data, and the
 * current member's SubQuestMemberData is rebuilt as the step advances. State starts at 1, Complete
 * sets 2 and GiveUp sets 3. In states 2 and 3, lastRenewSeconds holds a time on the
 * realtimeSinceStartup clock.
 */
using System.Collections.Generic;
using System.Linq;
using RENLAVO.Table;
using UnityEngine;

[System.Serializable]
public class SubQuestData : ToStringBase
{
    public SubQuestData(SubQuestGroupInfo info)
    {
        // A group built from the table takes its uid from UtilManager.GetCurrentTime().
        uid = UtilManager.GetCurrentTime();
        iDNum = info.IDNum;
        currentQuestStep = 1;
        state = 1;
        // A fresh group has no server rewards, so its first member gets an empty reward list.
        rewardNetDatas = new SubQuestRewardNetData[0];

        foreach (int id in info.subQuests)
        {
            // Zero entries are skipped here, while the server constructor stops at the first zero.
            if (id != 0)
                subQuestMemberIDList.Add(id);
        }

        SetSubQuestMember();
    }

    public SubQuestData(SubQuestNetData netData, SubQuestMemberNetData[] memberDatas, SubQuestRewardNetData[] rewardDatas, int serverTime)
    {
        uid = netData.uid;
        iDNum = netData.quest_id;
        // The step rises from 1 by one for each cleared member. With three members and the first
        // two cleared, it ends at 3 and the third member becomes current.
        currentQuestStep = 1;
        state = netData.state;
        rewardNetDatas = rewardDatas;
        if (state == 1)
        {
            subQuestMemberIDList.Clear();

            SubQuestGroupInfo info = TableLoader<SubQuestGroupTableLoader, SubQuestGroupInfo>.Instance.GetInfo(iDNum);

            for (int i = 0; i < info.subQuests.Length; ++i)
            {
                int memberID = info.subQuests[i];
                if (memberID == 0)
                    break;

                var dataList = memberDatas.Where(obj => obj.id == memberID);
                // First throws if memberDatas has no entry for this member ID, so the server data
                // must list every member.
                if (dataList.First().cleared == 1)
                    ++currentQuestStep;

                subQuestMemberIDList.Add(memberID);
            }

            SetSubQuestMember(rewardDatas);
        }
        else if (state == 2)
            lastRenewSeconds = (int)UnityEngine.Time.realtimeSinceStartup + 1;
        else if (state == 3)
            lastRenewSeconds = ConfigManager.Instance.Option.refreshQuestSec - (serverTime - netData.state_timestamp) + (int)UnityEngine.Time.realtimeSinceStartup + 1;
    }

    private int uid;
    private int iDNum;
    private SubQuestMemberData subData;
    private int currentQuestStep;
    private int lastRenewSeconds;
    private int state;
    private SubQuestRewardNetData[] rewardNetDatas;
    private List<int> subQuestMemberIDList = new List<int>();

    public int UID
    {
        get { return uid; }
    }

    public int IdNum
    {
        get { return iDNum; }
    }

    public int QuestStep
    {
        get { return currentQuestStep; }
    }

    public int QuestMemberCount
    {
        get { return subQuestMemberIDList.Count; }
    }

    public int LastRenewSeconds
    {
        get
        {
            int resultValue = lastRenewSeconds;
            // In state 1 a read returns the stored value and resets it to 0, so a second read
            // returns 0.
            if (state == 1)
                lastRenewSeconds = 0;

            return resultValue;
        }
        set
        {
            lastRenewSeconds = value;
        }
    }

    public int State
    {
        get { return state; }
    }

    public SubQuestMemberData SubQuestMember
    {
        get { return subData; }
    }

    void SetSubQuestMember()
    {
        // Once every member is cleared, the step exceeds the count and subData keeps the previous
        // member.
        if (subQuestMemberIDList.Count >= currentQuestStep)
        {
            SubQuestMemberInfo memberInfo = TableLoader<SubQuestMemberTableLoader, SubQuestMemberInfo>.Instance.GetInfo(subQuestMemberIDList[currentQuestStep - 1]);

            subData = new SubQuestMemberData(memberInfo, rewardNetDatas);
        }
    }

    void SetSubQuestMember(SubQuestRewardNetData[] rewardDatas)
    {
        if (subQuestMemberIDList.Count >= currentQuestStep)
        {
            SubQuestMemberInfo memberInfo = TableLoader<SubQuestMemberTableLoader, SubQuestMemberInfo>.Instance.GetInfo(subQuestMemberIDList[currentQuestStep - 1]);

            subData = new SubQuestMemberData(memberInfo, rewardNetDatas);
        }
    }

    public void SetQuestStep()
    {
        ++currentQuestStep;
    }

    public void SetSubQuestClear()
    {
        SetQuestStep();
        SetSubQuestMember();
    }

    public void GiveUp(int pastSec)
    {
        state = 3;
        // Uses the same clock as the server case, with pastSec as the elapsed time and two seconds
        // added instead of one.
        lastRenewSeconds = ConfigManager.Instance.Option.refreshQuestSec - pastSec + 2 + (int)UnityEngine.Time.realtimeSinceStartup;
    }

    public void Complete()
    {
        state = 2;
        lastRenewSeconds = (int)UnityEngine.Time.realtimeSinceStartup + 1;
    }
}
