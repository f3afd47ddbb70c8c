// Replaces NGUI's example inventory item definition (InvBaseItem): an item kind in an item database.
using System;

[Serializable]
public class InvBaseItem
{
    public enum Slot
    {
        None,
        Weapon,
        Shield,
        Body,
        Shoulders,
        Bracers,
        Boots,
        Trinket,
    }

    // Item number inside its database; the full id adds the database id in the high 16 bits.
    public int id16;
    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}
