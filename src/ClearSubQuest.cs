public class ClearSubQuestReqData
{
	public int	subQuestUid;		//돌파퀘스트 UID
	public int	subQuestId;		//돌파퀘스트 ID
	public int	subQuestMemberId;		//돌파퀘스트 멤버 ID
}

public class ClearSubQuestReqPacket : RequestPacket
{	
	public ClearSubQuestReqData	requestData;
	
	public ClearSubQuestReqPacket() : base()
	{
		apiName = "ClearSubQuest";
		requestData = new ClearSubQuestReqData();
	}
}

public class ClearSubQuestResData
{
	public ClearedSubQuestMemberNetData	clearedSubQuestMemberData;		//클리어된 돌파퀘스트 멤버의 데이터
	public int[]	removedSubQuestRewardUidGroup;		//삭제된 돌파퀘스트 보상 UID 들
	public RewardNetData[]	rewardGroup;		//보상된 아이템 데이터
	public InventoryNetData[]	usedItemGroup;		//사용된 아이템 되어 변경된 아이템 데이터
	/// <summary>
	/// Sent as an int flag, not a bool.
	/// </summary>
	public int	isAllSubQuestClear;		//현재 돌파퀘스트가 모두 완료됐는지 유무

}

public class RewardNetData
{
	public int	item_uid;
	/// <summary>
	/// Codes differ from MainQuestReward: gold 1, coin 2, item 3.
	/// </summary>
	public int	type;		//어떤 자산(골드:1, 코인:2 아이템:3)
	public int	count;
}

public class ClearedSubQuestMemberNetData
{
	public int	id;		//돌파퀘스트 MemberID
	/// <summary>
	/// Sent as an int flag, not a bool.
	/// </summary>
	public int	cleared;		//클리어 여부
}
public class ClearSubQuestResPacket : ResponsePacket
{
	public ClearSubQuestResData returnData;

	public ClearSubQuestResPacket() : base()
	{
	}
}
