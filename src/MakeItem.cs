/*
 * Builds the MakeItem request; the constructor creates requestData so callers can set craftId and
 * itemId.
 */
using JsonFx.Json;

public class MakeItemReqData
{
    public int craftId;
    public int itemId;
}

#region Packet
public class MakeItemReqPacket : RequestPacket
{
    public MakeItemReqData requestData;

    public MakeItemReqPacket() : base()
    {
        this.apiName = "MakeItem";
        requestData = new MakeItemReqData();
    }
}
#endregion
