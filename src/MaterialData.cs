/*
 * Item type ItemFactory creates for the material category; it adds nothing to ItemData.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class MaterialData : ItemData
{
    public MaterialData(ItemTableInfo info, int count, long uid)
        : base (info, count, uid)
    {
    }
}
