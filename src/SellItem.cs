/*
 * Builds the SellItem request; the constructor creates requestData so callers can set the item id,
 * uid and count.
 */
using JsonFx.Json;

public class SellItemReqData
{
    public long itemId;
    public long itemUid;
    public int itemCount;
}

#region Packet
public class SellItemReqPacket : RequestPacket
{
    public SellItemReqData requestData;

    public SellItemReqPacket() : base()
    {
        this.apiName = "SellItem";
        requestData = new SellItemReqData();
    }
}
#endregion
