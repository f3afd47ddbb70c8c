/*
 * Quest requirement cleared once any dungeon reaches level RequestID. Progress is reported as
 * QuestManager's value minus its clone value, and Clear removes that pair.
 */
using System;
using System.Collections.Generic;
using RENLAVO.Table;

[Serializable]
public class LevelUpAnyWorkerData : QuestData
{
    public LevelUpAnyWorkerData(MainQuestInfo info)
        : base(info)
    {
    }

    public override bool IsClear()
    {
        List<DungeonData> dungeonList = DataManager<DungeonManager>.Instance.GetDungeonDataList();

        // With an empty dungeon list the loop never runs and the method returns false.
        foreach (DungeonData dungeonData in dungeonList)
        {
            if (dungeonData.DungeonLevel >= RequestID)
                return true;
        }

        return false;
    }

    public override int GetCurrentState()
    {
        // For example, GetValue 4 and GetCloneValue 1 report 3.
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
