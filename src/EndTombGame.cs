/*
 * Builds the EndTombGame request; the constructor creates requestData so callers can set tombId
 * and result before sending.
 */
using JsonFx.Json;

public class EndTombGameReqData
{
    public int tombId;
    public int result;
}

public class EndTombGameReqPacket : RequestPacket
{
    public EndTombGameReqData requestData;

    public EndTombGameReqPacket() : base()
    {
        this.apiName = "EndTombGame";
        requestData = new EndTombGameReqData();
    }
}
