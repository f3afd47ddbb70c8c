/*
 * Builds the EnterTomb request, which carries only the common header fields; requestData is left
 * unset.
 */
using JsonFx.Json;

public class EnterTombReqData
{
}

public class EnterTombReqPacket : RequestPacket
{
    public EnterTombReqData requestData;

    public EnterTombReqPacket() : base()
    {
        this.apiName = "EnterTomb";
    }
}
