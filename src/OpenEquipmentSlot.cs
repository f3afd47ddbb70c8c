/*
 * Builds the slot-opening request; its apiName is OpenArtifactSlot, so the server sees the
 * artifact endpoint whatever the class names say.
 */
using JsonFx.Json;

public class OpenEquipmentSlotReqData
{
    public int slotIndex;
}

#region Packet
public class OpenEquipmentSlotReqPacket : RequestPacket
{
    public OpenEquipmentSlotReqData requestData;

    public OpenEquipmentSlotReqPacket() : base()
    {
        this.apiName = "OpenArtifactSlot";
        requestData = new OpenEquipmentSlotReqData();
    }
}
#endregion
