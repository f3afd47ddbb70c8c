/*
 * Quest requirement on the current tomb's floor. It clears when the floor is above RequestValue,
 * or equal to it with the tomb marked cleared; a tomb ID missing from the table never clears.
 */
using UnityEngine;

[System.Serializable]
public class TombStageClear : QuestData {

	public TombStageClear(RENLAVO.Table.MainQuestInfo info) : base(info)
    {
    }

    public override bool IsClear()
    {
        int tombID = DataManager<DungeonManager>.Instance.TombData.tomb_id;
        RENLAVO.Table.TombInfoTableInfo info = RENLAVO.Table.TableLoader<RENLAVO.Table.TombInfoTableLoader, RENLAVO.Table.TombInfoTableInfo>.Instance.GetInfo(tombID);

        if (info == null)
            return false;

        // For example, with RequestValue 5, floor 6 clears, floor 5 clears only when cleared is 1,
        // and floor 4 does not clear.
        if (info.floorNum > RequestValue)
        {
            return true;
        }
        else if (info.floorNum == RequestValue && DataManager<DungeonManager>.Instance.TombData.cleared == 1)
        {
            return true;
        }

        return false;
    }
}
