/// <summary>
/// Request and response shapes for fetching the current main quest. The request body is empty, and
/// the response carries the quest plus its reward array.
/// </summary>
public class GetMainQuestReqData
{
}

public class GetMainQuestReqPacket : RequestPacket
{	
	public GetMainQuestReqData	requestData;
	
	public GetMainQuestReqPacket() : base()
	{
		apiName = "GetMainQuest";
		requestData = new GetMainQuestReqData();
	}
}

public class GetMainQuestResData
{
	public MainQuestNetData	mainQuestData;
	public MainQuestRewardNetData[]	mainQuestRewardDataGroup;
}

public class GetMainQuestResPacket : ResponsePacket
{
	public GetMainQuestResData returnData;

	public GetMainQuestResPacket() : base()
	{
	}
}
