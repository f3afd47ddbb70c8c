/*
 * Holds the SellItem reply: the item sold and the asset added.
 */
using JsonFx.Json;

public class SellItemResData
{
    public InventoryNetData sellItem;
    public UsedAssetNetData addedAssetData;
}

#region Packet
public class SellItemResPacket : ResponsePacket
{
    public SellItemResData returnData;
}
#endregion
