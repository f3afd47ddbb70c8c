/*
 * Builds the Login request: the constructor creates requestData so callers can fill in the device,
 * app and account fields before sending.
 */
using UnityEngine;
using JsonFx.Json;

public class LoginReqData
{
    public string hiveId = "asdf";
    public int hiveVid;
    public int hiveUid;
    public int hiveDid;
    public string hiveSessionKey;
    public string appId;
    public string appVer;
    public string country;
    public string language;
    public string osVer;
    public string deviceName;
    public string pushToken;
    public string bundleType;
}

#region Packet
public class LoginReqPacket : RequestPacket
{
    public LoginReqData requestData;

    public LoginReqPacket() : base()
    {
        // apiName selects the server endpoint; it is set after base() so it replaces the empty
        // default.
        this.apiName = "Login";

        requestData = new LoginReqData();
    }
}
#endregion
