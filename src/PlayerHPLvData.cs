/*
 * Quest requirement cleared while the character's HP level is at least RequestID.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class PlayerHPLvData : QuestData
{
    public PlayerHPLvData(MainQuestInfo info)
        : base(info)
    {
    }

    public override bool IsClear()
    {
        if (DataManager<CharManager>.Instance.HPLevel >= RequestID)
            return true;

        return false;
    }
}
