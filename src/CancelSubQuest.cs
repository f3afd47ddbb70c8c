public class CancelSubQuestReqData
{
	public int	subQuestId;		//돌파퀘스트 ID
	public int	subQuestUid;		//돌파퀘스트 UID
}

public class CancelSubQuestReqPacket : RequestPacket
{	
	public CancelSubQuestReqData	requestData;
	
	public CancelSubQuestReqPacket() : base()
	{
		apiName = "CancelSubQuest";
		requestData = new CancelSubQuestReqData();
	}
}

/// <summary>
/// Lists the member IDs and reward UIDs the server removed with the cancelled quest.
/// </summary>
public class CancelSubQuestResData
{
	public CanceledSubQuestNetData	canceledSubQuestData;		//취소된 돌파퀘스트 데이터
	public int[]	removedSubQuestMemberIdGroup;		//취소되어 삭제된 돌파퀘스트 맴버들
	public int[]	removedSubQuestRewardUidGroup;		//취소되어 삭제된 돌파퀘스트 보상 UID 들
}

public class CanceledSubQuestNetData
{
	public int	uid;		//UID
	public int	quest_id;		//퀘스트 ID
	public int	state;		//퀘스트 상태
	/// <summary>
	/// QuestManager.CancelSubQuest subtracts this from the current server timestamp.
	/// </summary>
	public int	state_timestamp;		//state 가 변경된 시점의 서버 Timestamp
}

public class CancelSubQuestResPacket : ResponsePacket
{
	public CancelSubQuestResData returnData;

	public CancelSubQuestResPacket() : base()
	{
	}
}
