/*
 * Collects what stage select shows for a hero stage: stage fields, energy and clear gold from the
 * table row, the dungeon level from player data, the hero name, and a prepared reward list.
 */
using UnityEngine;
using RENLAVO.Language;
using RENLAVO.Table;
using System.Collections.Generic;


public class StageSelectHeroUIData
{
	public int idNum;
	public int dungeonNum;
	public int stageNum;
	public string dungeonName;
	public string textureName;
	public string heroName;
	public int heroLevel;
	public int energy;
	public int gold;
	public List<StageRewardUIData> rewardData = new List<StageRewardUIData>();
	public StageSelectHeroUIData(StageInfoTableInfo info, HeroIconTableInfo heroInfo, DungeonData data, List<StageRewardUIData> list)
	{
		//  idNum은 info에서 스테이지정보
		//  heroLevel 은 DungeonData에서 던전레벨정보

		this.idNum = info.idNum;
		this.dungeonNum = info.dungeonNum;
		stageNum = info.floorNum;
		this.dungeonName = info.dungeonName;
		// The texture is the hero number as text, e.g. hero 4 gives "4".
		textureName = info.iHeroNum.ToString();
		this.heroLevel = data.DungeonLevel;
		this.heroName = heroInfo.HeroName;
		energy = info.iEnergy;
		gold = info.clearRewardGold;

		// The passed list replaces the empty list created by the field initializer.
		this.rewardData = list;
	}
}
