/// <summary>
/// Request and response shapes for looking up an existing user by a long Hive member sequence. The
/// reply carries the user's data and an array of asset entries.
/// </summary>
public class GetExistingUserInfoReqData
{
	public long	hiveVid;		//기존 유저의 Hive Member Sequence
}

public class GetExistingUserInfoReqPacket : RequestPacket
{	
	public GetExistingUserInfoReqData	requestData;
	
	public GetExistingUserInfoReqPacket() : base()
	{
		apiName = "GetExistingUserInfo";
		requestData = new GetExistingUserInfoReqData();
	}
}

public class GetExistingUserInfoResData
{
	public AssetNetData[]	assetDataGroup;
	public UserNetData	userData;
}

public class GetExistingUserInfoResPacket : ResponsePacket
{
	public GetExistingUserInfoResData returnData;

	public GetExistingUserInfoResPacket() : base()
	{
	}
}
