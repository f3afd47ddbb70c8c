// Replaces NGUI's example equipment holder (InvEquipment): one item per equipment slot.
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
    InvGameItem[] mItems;

    public InvGameItem[] equippedItems
    {
        get { return mItems; }
    }

    // Puts item in its kind's slot and returns what was there; an item without a slot is
    // returned unequipped.
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null) return item;
        InvBaseItem.Slot slot = item.baseItem.slot;
        if (slot == InvBaseItem.Slot.None) return item;

        int count = System.Enum.GetValues(typeof(InvBaseItem.Slot)).Length - 1;
        if (mItems == null) mItems = new InvGameItem[count];

        int index = (int)slot - 1;
        InvGameItem prev = mItems[index];
        mItems[index] = item;
        return prev;
    }
}
