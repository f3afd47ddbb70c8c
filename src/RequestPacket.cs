/*
 * Base class of every request. The constructor copies the shared session values and the current
 * Unix time into the packet, and ToString serializes the packet, including the subclass's
 * requestData, into the JSON body.
 */
using JsonFx.Json;
using System;

#region Packet
public abstract class RequestPacket
{
	/// <summary>
	/// Shared values read when a packet is built, so a packet created before they change keeps the
	/// old values.
	/// </summary>
	public static int staticSeq = 0;
	public static long staticUserUid = 0L;
	public static string staticSessionKey = string.Empty;
    public static int staticSessionExpire = 0;
    public static int staticVid = 0;

    public int seq;
    public long userUid;
    public string sessionKey = string.Empty;
    public long timestamp;
    public string apiName = string.Empty;
    public string apiVer = string.Empty;
    public int isRetry;

	public RequestPacket()
	{
		this.seq = RequestPacket.staticSeq;
		this.userUid = RequestPacket.staticUserUid;
		this.sessionKey = RequestPacket.staticSessionKey;
		// Whole seconds since 1970-01-01 UTC.
		this.timestamp = (long)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
        this.apiVer = ConfigManager.GameVersion;
	}


    public override string ToString()
    {
        return JsonWriter.Serialize(this);
    }
}
#endregion
