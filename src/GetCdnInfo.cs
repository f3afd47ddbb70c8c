public class GetCdnInfoReqData
{
	/// <summary>
	/// The server picks the CDN address from this version key.
	/// </summary>
	public string	gameVersion;		//게임버전 key 
}

public class GetCdnInfoReqPacket : RequestPacket
{	
	public GetCdnInfoReqData	requestData;
	
	public GetCdnInfoReqPacket() : base()
	{
		apiName = "GetCdnInfo";
		requestData = new GetCdnInfoReqData();
	}
}

public class GetCdnInfoResData
{
	public string	url;		//유저가 다운로드 받아야 할 CDN URL 주소
	/// <summary>
	/// The version segment that appears in url.
	/// </summary>
	public string	version;		//url의 버전 부분
}

public class GetCdnInfoResPacket : ResponsePacket
{
	public GetCdnInfoResData returnData;

	public GetCdnInfoResPacket() : base()
	{
	}
}
