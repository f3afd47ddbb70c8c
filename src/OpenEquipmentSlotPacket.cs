/*
 * Holds the slot-opening reply: the slots now open and the asset spent to open them.
 */
using JsonFx.Json;

public class OpenEquipmentSlotResData
{
    public OpenedSlotData[] openedSlotDataGroup;
    public UsedAssetNetData usedAssetData;
}

#region Packet
public class OpenEquipmentSlotResPacket : ResponsePacket
{
    public OpenEquipmentSlotResData returnData;
}
#endregion

#region NetData Class
/// <summary>
/// Same fields as ArtifactSlotNetData; the names must match the keys in the reply.
/// </summary>
public class OpenedSlotData
{
    public int artifact_id;
    public int slot_index;
    public int slot_locked;
}
#endregion
