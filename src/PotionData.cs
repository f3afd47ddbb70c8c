/*
 * Item type ItemFactory creates for the potion category; it adds nothing to ItemData.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class PotionData : ItemData
{
    public PotionData(ItemTableInfo info, int count, long uid)
        : base (info, count, uid)
    {
    }
}
