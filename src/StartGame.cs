/*
 * Builds the StartGame request; the constructor creates requestData so callers can set stageId
 * before sending.
 */
using JsonFx.Json;

public class StartGameReqData
{
    public int stageId;
}


#region Packet

public class StartGameReqPacket : RequestPacket
{
    public StartGameReqData requestData;

    public StartGameReqPacket() : base()
    {
        this.apiName = "StartGame";

        requestData = new StartGameReqData();
    }
}
#endregion
