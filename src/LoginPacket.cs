/*
 * Holds the Login reply; its userUid and sessionKey match the per-request fields that every
 * RequestPacket carries.
 */
using JsonFx.Json;

#region Packet
public class LoginResData
{
    public long userUid;
    public string sessionKey;
    public int sessionExpire;
    public int isExistingNickname;
}
public class LoginResPacket : ResponsePacket
{
    public LoginResData returnData;
}
#endregion
