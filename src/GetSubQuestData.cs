/// <summary>
/// Request and response shapes for fetching sub quest data; the request packet's apiName is
/// "GetSubQuest", not the class name. The response can carry the quest, its members and rewards, a
/// canceled quest entry and used assets.
/// </summary>
public class GetSubQuestDataReqData
{
	public int	type;		//돌파퀘스트 요청 타입: UID:0
	public int	subQuestUid;		//돌파퀘스트 UID
	public int	subQuestId;		//돌파퀘스트 ID
}

public class GetSubQuestDataReqPacket : RequestPacket
{	
	public GetSubQuestDataReqData	requestData;
	
	public GetSubQuestDataReqPacket() : base()
	{
		apiName = "GetSubQuest";
		requestData = new GetSubQuestDataReqData();
	}
}

public class GetSubQuestDataResData
{
	public SubQuestNetData subQuestData;
	public SubQuestMemberNetData[] subQuestMemberDataGroup;
	public SubQuestRewardNetData[] subQuestRewardDataGroup;
	public SubQuestNetData canceledSubQuestData;
	public AssetNetData usedAssetData;
}

public class GetSubQuestDataResPacket : ResponsePacket
{
	public GetSubQuestDataResData returnData;

	public GetSubQuestDataResPacket() : base()
	{
	}
}
