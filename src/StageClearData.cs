/*
 * Quest requirement counting clears of stage RequestID. The constructor registers a clone pair
 * keyed by type and stage, and the quest clears once GetValue minus GetCloneValue reaches
 * RequestValue.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class StageClearData : QuestData
{
    public StageClearData(MainQuestInfo info)
        : base(info)
    {
        DataManager<QuestManager>.Instance.ClonePair(info.questType, RequestID);
    }

    public override bool IsClear()
    {
        int value =
            DataManager<QuestManager>.Instance.GetValue(Type, RequestID) -
            DataManager<QuestManager>.Instance.GetCloneValue(Type, RequestID);

        if (value >= RequestValue)
            return true;


        return false;
    }

    public override void Clear()
    {
        // Removes the same pair that the constructor registered.
        DataManager<QuestManager>.Instance.RemoveClonePair(Type, RequestID);
    }
}
