/*
 * One step of a sub quest: its ID, the requirement QuestFactory builds from the row's
 * requestItems, and the rewards from server reward data whose member ID matches this step.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RENLAVO.Table;
using UnityEngine;

[System.Serializable]
public class SubQuestMemberData : ToStringBase
{
    public SubQuestMemberData(SubQuestMemberInfo info, SubQuestRewardNetData[] rewardDatas)
    {
        iDNum = info.IDNum;
        request = QuestFactory.Create(info.requestItems);
        // The filter is lazy and runs during the loop below, so iDNum must already be set by then.
        IEnumerable<SubQuestRewardNetData> dataList = rewardDatas.Where(rewardData =>
        {
            return rewardData.subquest_member_id == iDNum;
        });

        foreach (SubQuestRewardNetData rewardData in dataList)
        {
            // Null entries, reward type 0 and counts of zero or below are dropped.
            if (rewardData == null || rewardData.reward_type == 0 || rewardData.reward_count <= 0)
                continue;

            RewardData newData = new RewardData(rewardData);
            rewardList.Add(newData);
        }
    }

    private int iDNum;
    private QuestData request;

    private List<RewardData> rewardList = new List<RewardData>();

    public int IdNum
    {
        get
        {
            return iDNum;
        }
    }

    public QuestData RequestData
    {
        get { return request; }
    }

    /// <summary>
    /// 리워드 리스트
    /// </summary>
    public RewardData[] RewardDataList
    {
        get
        {
            // Each read returns a new array.
            return rewardList.ToArray();
        }
    }
}
