/*
 * Map entry for one tomb stage: ID, floor, name, ticket cost and reward amount from the table row,
 * open and clear flags from player data, and the reward sprite name supplied by the caller.
 */
using UnityEngine;
using RENLAVO.Table;

public class TombMapUIData
{
	public int tombID;
	public int tombNum;
	public string tombName;
	public int tombTicket;
	public bool isOpen;
	public bool isClear;
	public string rewardSpriteName;
	public int rewardCount;
	public TombDifficulty difficulty;

	public TombMapUIData(TombInfoTableInfo info, TombData data, string resname)
	{
		tombID = info.idNum;
		tombNum = info.floorNum;
		tombName = info.dungeonName;
		tombTicket = info.iTicket;
		isOpen = data.IsOpen;
		isClear = data.IsClear;
		rewardSpriteName = resname;
		rewardCount = info.iRewItemAmt;
		// The row's stageNum is cast to TombDifficulty.
		difficulty = (TombDifficulty)info.stageNum;
    	
	}
}
