/// <summary>
/// Request and response shapes for clearing a main quest. The request carries the quest ID, and the
/// response echoes it with one reward entry. Constructing the request sets apiName and creates
/// requestData.
/// </summary>
public class MainQuestReward
{
	public int	id;		//어떤 자산(골드:1, 아이템:2)
	public int	count;
}

public class ClearMainQuestReqData
{
	public int	mainQuestId;		//메인퀘스트 ID
}

public class ClearMainQuestReqPacket : RequestPacket
{	
	public ClearMainQuestReqData	requestData;
	
	public ClearMainQuestReqPacket() : base()
	{
		apiName = "ClearMainQuest";
		requestData = new ClearMainQuestReqData();
	}
}


public class ClearMainQuestResData
{
	public int	mainQuestId;		//메인퀘스트 ID
	public MainQuestReward	mainQuestRewardDataGroup;
}

public class ClearMainQuestResPacket : ResponsePacket
{
	public ClearMainQuestResData returnData;

	public ClearMainQuestResPacket() : base()
	{
	}
}
