/*
 * Tomb result data: the dungeon name, ticket count, clear gold and reward amount come from the
 * tomb table row, and the reward sprite comes from the reward item's table row.
 */
using RENLAVO.Language;
using RENLAVO.Table;

public class TombResultUIData
{
	public string DungeonName { get; private set; }
	public string RewardSpriteName { get; private set; }
	public int RewardCnt { get; private set; }
	public int TicketCnt { get; private set; }
	public int RewardGold { get; private set; }

	public TombResultUIData(TombInfoTableInfo info, ItemTableInfo rewardInfo)
	{
		this.DungeonName = info.dungeonName;
		this.RewardSpriteName = rewardInfo.strResName;
		this.RewardCnt = info.iRewItemAmt;
		this.TicketCnt = info.iTicket;
		this.RewardGold = info.iClrRwGold;
	}
}
