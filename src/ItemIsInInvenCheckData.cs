/*
 * Quest requirement cleared while the inventory holds at least one of item RequestID. The check
 * uses a new InventoryController on each call.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class ItemIsInInvenCheckData : QuestData
{
    public ItemIsInInvenCheckData(MainQuestInfo info)
        : base(info)
    {
    }
    
    public override bool IsClear()
    {
        InventoryController control = new InventoryController();
        if (control.GetItemCount(RequestID) > 0)
            return true;

        return false;
    }
}
