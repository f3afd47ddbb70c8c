/*
 * Quest requirement cleared once dungeon RequestID reaches level RequestValue. Clear removes
 * QuestManager's clone pair keyed by type and that dungeon ID.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class LevelUpWorkerData : QuestData
{
    public LevelUpWorkerData(MainQuestInfo info)
        : base(info)
    {
    }

    public override bool IsClear()
    {
        int level = DataManager<DungeonManager>.Instance.GetDungeonData(RequestID).DungeonLevel;
        if (level >= RequestValue)
            return true;

        return false;
    }

    public override void Clear()
    {
        DataManager<QuestManager>.Instance.RemoveClonePair(Type, RequestID);
    }
}
