/*
 * Quest requirement cleared once QuestManager's value for this type and stage RequestID is above
 * zero.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class StageClearFirstData : QuestData
{
    public StageClearFirstData(MainQuestInfo info)
        : base(info)
    {
    }

    public override bool IsClear()
    {
        if (DataManager<QuestManager>.Instance.GetValue(Type, RequestID) > 0)
            return true;


        return false;
    }
}
