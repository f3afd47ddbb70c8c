/*
 * Quest requirement measured against QuestManager values for its type. The constructor registers a
 * clone pair, progress is GetValue minus GetCloneValue, and Clear removes the pair again.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class AnyStageClearData : QuestData
{
    public AnyStageClearData(MainQuestInfo info)
        : base(info)
    {
        DataManager<QuestManager>.Instance.ClonePair(Type);
    }

    public override bool IsClear()
    {
        int value =
           DataManager<QuestManager>.Instance.GetValue(Type) -
           DataManager<QuestManager>.Instance.GetCloneValue(Type);

        // The threshold here is RequestID. For example, GetValue 15 and GetCloneValue 12 give 3,
        // which clears the quest when RequestID is 3 or less.
        if (value >= RequestID)
            return true;

        return false;
    }

    public override int GetCurrentState()
    {
        int value =
           DataManager<QuestManager>.Instance.GetValue(Type) -
           DataManager<QuestManager>.Instance.GetCloneValue(Type);

        return value;
    }

    public override void Clear()
    {
        DataManager<QuestManager>.Instance.RemoveClonePair(Type);
    }
}
