/*
 * Quest requirement cleared while the character's speed level is at least RequestID.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class PlayerSPDLvData : QuestData
{
    public PlayerSPDLvData(MainQuestInfo info)
        : base(info)
    {
    }
    
    public override bool IsClear()
    {
        if (DataManager<CharManager>.Instance.SpeedLevel >= RequestID)
            return true;

        return false;
    }
}
