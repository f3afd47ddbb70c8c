/*
 * Main quest built from a table row. Request entries become QuestData objects through
 * QuestFactory. Each reward ID is resolved in the reward table, and one item is picked from that
 * reward's entries. Requests are exposed as the live list; rewards are exposed as a fresh array
 * copy.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using RENLAVO.Table;

[Serializable]
public class MainQuestData
{
    public MainQuestData(MainQuestTableInfo info)
    {
        idNum = info.IDNum;
        heroNum = info.iHeroNum;

        for (int i = 0; i < info.questRequest.Length; ++i)
        {
            // None entries are skipped, so the request list can be shorter than the table array.
            if (info.questRequest[i].questType == QuestType.None)
                continue;

            QuestData questData = QuestFactory.Create(info.questRequest[i]);

            requestList.Add(questData);
        }

        for ( int i = 0; i < info.questReward.Length; ++i )
        {
            // The first zero reward ID ends the constructor, so any later reward IDs are never
            // read.
            if ( info.questReward[i] == 0 )
                return;

            RewardTableInfo reward = TableLoader<RewardTableLoader, RewardTableInfo>.Instance.GetInfo(info.questReward[i]);

            if ( null != reward )
            {
                IEnumerable<int> pos = reward.arrayItemInfo.Select(obj => obj.poss);

                // The index returned for the poss values, taken in table order, is used directly
                // on arrayItemInfo.
                int value = ChanceValue.Value(pos.ToArray());

                ItemPossInfo rewardInfo = reward.arrayItemInfo[value];

                RewardData questReward = new RewardData(rewardInfo);

                rewardList.Add(questReward);
            }
        }
    }

    #region Private Fields
    private int idNum;
    private int heroNum;

    private List<QuestData> requestList = new List<QuestData>();
    private List<RewardData> rewardList = new List<RewardData>();
    #endregion

    #region Public Properties

    public int QuestID
    {
        get { return idNum; }
    }

    public int HeroID
    {
        get
        {
            return heroNum;
        }
    }

    /// <summary>
    /// 요구사항 목록
    /// </summary>
    public List<QuestData> RequestDataList
    {
        get
        {
            return requestList;
        }
    }

    /// <summary>
    /// 보상 목록
    /// </summary>
    public RewardData[] RewardDataList
    {
        get
        {
            // Each read builds a new array, so changing it does not affect the quest.
            return rewardList.ToArray();
        }
    }
    #endregion

}
