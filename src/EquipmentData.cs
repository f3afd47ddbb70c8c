/*
 * Item type ItemFactory creates for the weapon, armor and accessory categories.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class EquipmentData : ItemData
{
    public EquipmentData(ItemTableInfo info, int count, long uid)
        : base (info, count, uid)
    {
    }
}
