/*
 * Copies one shop price policy row: product ID, category, product name text ID, item ID and count,
 * and currency type and count. Only ProductID and Category have public getters; the others are
 * private, so other classes cannot read those values through this type.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class ShopSlotData : ToStringBase
{
    public ShopSlotData(ShopPricePolicyTableInfo info)
    {
        productID = info.hCProductID;
        category = info.category;
        // Stores the table's productNameTextID field as it is; nothing here resolves it.
        productName = info.productNameTextID;
        itemIDNum = info.itemIDNum;
        itemCount = info.itemCount;
        currencyType = info.currencyType;
        currencyCount = info.currencyCount;
    }
    private int productID;
    private int category;
    private string productName;
    private int itemIDNum;
    private int itemCount;
    private int currencyType;
    private int currencyCount;

    public int ProductID
    {
        get { return productID; }
    }

    public int Category
    {
        get { return category; }
    }
    private string ProductName
    {
        get { return productName; }
    }

    private int ItemIDNum
    {
        get { return itemIDNum; }
    }

    private int ItemCount
    {
        get { return itemCount; }
    }

    private int CurrencyType
    {
        get { return currencyType; }
    }

    private int CurrencyCount
    {
        get { return currencyCount; }
    }
}
