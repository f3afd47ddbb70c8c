/*
 * Turns an item table row, or an item ID, into the ItemData subclass matching its category.
 */
using RENLAVO.Table;

public class ItemFactory
{
    public static ItemData Create(ItemTableInfo info, int count, long uid = 0)
    {
        switch ( info.eCategory )
        {
            case ItemCategoryType.None:
                return new EmptyItemData();
            case ItemCategoryType.Weapon:
            case ItemCategoryType.Armor:
            case ItemCategoryType.Accessory:
                return new EquipmentData(info, count, uid);
            case ItemCategoryType.Currency:
                return new CurrencyData(info, count, uid);
            case ItemCategoryType.Material:
                return new MaterialData(info, count, uid);
            case ItemCategoryType.Potion:
                return new PotionData(info, count, uid);
        }

        // Categories outside the switch yield null, so callers must check the result.
        return null;
    }

    public static ItemData Create(int idNum, int count = 1)
    {
        // ID 0 means an empty item and skips the table lookup.
        if (idNum == 0)
        {
            return new EmptyItemData();
        }
        // The item ID is passed as the uid, so an item made this way has a uid equal to its item
        // ID.
        return Create(TableLoader<ItemTableLoader, ItemTableInfo>.Instance.GetInfo(idNum), count, idNum);
    }
}
