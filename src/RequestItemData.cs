/*
 * Quest requirement cleared while InventoryManager.IsEnough accepts item RequestID with amount
 * RequestValue. It can be built from a main quest row or an item requirement.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class RequestItemData : QuestData
{
    public RequestItemData(MainQuestInfo info)
        : base(info)
    {
    }

    public RequestItemData(ItemInfo info)
        : base(info)
    {
    }

    public override bool IsClear()
    {
        if (DataManager<InventoryManager>.Instance.IsEnough(RequestID, RequestValue))
        {
            return true;
        }

        return false;
    }
}
