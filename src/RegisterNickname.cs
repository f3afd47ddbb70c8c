/*
 * Builds the RegisterNickname request; the constructor creates requestData so callers can set the
 * nickname before sending.
 */
using JsonFx.Json;

public class RegisterNicknameReqData
{
    public string nickname;
}

#region Packet
public class RegisterNicknameReqPacket : RequestPacket
{
    public RegisterNicknameReqData requestData;

    public RegisterNicknameReqPacket() : base()
    {
        this.apiName = "RegisterNickname";
        requestData = new RegisterNicknameReqData();
    }
}
#endregion
