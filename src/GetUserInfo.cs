/// <summary>
/// The GetUserInfo request packet: it sets its API name and carries an empty data object.
/// </summary>
public class GetUserInfoReqData
{
}

#region Packet
public class GetUserInfoReqPacket : RequestPacket
{
    public GetUserInfoReqData requestData;

    public GetUserInfoReqPacket() : base()
    {
        this.apiName = "GetUserInfo";
        requestData = new GetUserInfoReqData();
    }
}
#endregion
