public class ClearReward
{
	public int	item_uid;
	public int	item_id;
	public int	item_count;
}

public class EndGameReqData
{
	public int	stageId;		//클리어한 스테이지ID
	/// <summary>
	/// 1 means success and 2 means failure.
	/// </summary>
	public int	result;		//성공:1, 실패:2
}

public class EndGameReqPacket : RequestPacket
{	
	public EndGameReqData	requestData;
	
	public EndGameReqPacket() : base()
	{
		apiName = "EndGame";
		requestData = new EndGameReqData();
	}
}

public class EndGameResData
{
	public int	clearedStageId;		//클리어한 스테이지
	public int	rewardGold;		//보상으로 획득한 골드
	public int	bonusRewardGold;		//추가보상으로 획득한 골드
	/// <summary>
	/// A single extra item, separate from the reward array.
	/// </summary>
	public ClearReward bonusRewardItem;		//추가보상으로 획득한 아이템
	public ClearReward[] reward;
}

public class EndGameResPacket : ResponsePacket
{
	public EndGameResData returnData;

	public EndGameResPacket() : base()
	{
	}
}
