/*
 * Stage select entry that takes its Name from the hero row and its Level from the given dungeon
 * level.
 */
using UnityEngine;
using System.Collections.Generic;
using RENLAVO.Language;
using RENLAVO.Table;


public class StageSelectUIData
{
	public int StageNum;
	public int Level;
	public string Name;
	public string SpriteName;
	public int Energy;
	public List<RewardUIData> RwData;
	public StageSelectUIData(StageInfoTableInfo info, HeroIconTableInfo heroInfo, int dungeonLevel)
	{
		Name = heroInfo.HeroName;
		Level = dungeonLevel;
	}
}
