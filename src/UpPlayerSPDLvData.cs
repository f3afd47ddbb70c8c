/*
 * Quest requirement measured against QuestManager values for its type. The constructor registers a
 * clone pair, and the quest clears once GetValue minus GetCloneValue reaches RequestValue. Clear
 * removes the pair.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class UpPlayerSPDLvData : QuestData
{
    public UpPlayerSPDLvData(MainQuestInfo info)
        : base(info)
    {
        DataManager<QuestManager>.Instance.ClonePair(Type);
    }

    public override bool IsClear()
    {
        int value =
           DataManager<QuestManager>.Instance.GetValue(Type) -
           DataManager<QuestManager>.Instance.GetCloneValue(Type);

        // For example, GetValue 9 and GetCloneValue 6 give 3, which clears when RequestValue is 3
        // or less.
        if (value >= RequestValue)
            return true;

        return false;
    }

    public override void Clear()
    {
        DataManager<QuestManager>.Instance.RemoveClonePair(Type);
    }
}
