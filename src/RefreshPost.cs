/*
 * Builds the RefreshPost request; its requestData is created empty and adds no fields to the body.
 */
using JsonFx.Json;

public class RefreshPostReqData
{
}

#region Packet
public class RefreshPostReqPacket : RequestPacket
{
    public RefreshPostReqData requestData;

    public RefreshPostReqPacket() : base()
    {
        this.apiName = "RefreshPost";
        requestData = new RefreshPostReqData();
    }
}
#endregion
