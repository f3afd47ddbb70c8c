/*
 * Holds the MakeItem reply: the items consumed, the item produced and the asset spent.
 */
using JsonFx.Json;

public class MakeItemResData
{
    public InventoryNetData[] usedItemGroup;
    public InventoryNetData rewardItem;
    public UsedAssetNetData usedAssetData;
}

#region Packet
public class MakeItemResPacket : ResponsePacket
{
    public MakeItemResData returnData;
}
#endregion
