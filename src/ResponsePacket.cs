/*
 * Common fields of every reply, which JsonFx fills by name alongside the subclass's returnData.
 */
using JsonFx.Json;
#region Packet
public abstract class ResponsePacket
{
    public int seq;
    public long userUid;
    public string sessionKey;
    public string apiName;
    public string apiVer;
    public long timestamp;
    /// <summary>
    /// Starts as an empty ResponseResult, so NetTask.OnResponse can read result.code even when the
    /// reply omits the key.
    /// </summary>
    public ResponseResult result = new ResponseResult();
}
#endregion
