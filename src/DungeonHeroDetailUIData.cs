/*
 * Gathers a dungeon hero's detail view: stage fields from the table row, the dungeon level from
 * player data, the hero name, and the stars needed for the next level, read by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using RENLAVO.Language;
using RENLAVO.Table;

public class DungeonHeroDetailUIData
{
	public int idNum;
	public int dungeonNum;
	public string dungeonName;
	public string textureName;
	public string heroName;
	public int heroLevel;
	public int needStar;
	public List<RewardSlotUIData> rewardData = new List<RewardSlotUIData>();

	public DungeonHeroDetailUIData(StageInfoTableInfo info, HeroIconTableInfo heroInfo, DungeonData data, List<RewardSlotUIData> list)
	{
		//  idNum은 info에서 스테이지정보
		//  heroLevel 은 DungeonData에서 던전레벨정보

		this.idNum = info.idNum;
		this.dungeonNum = info.dungeonNum;
		this.dungeonName = info.dungeonName;
		textureName = info.iHeroNum.ToString();
		this.heroLevel = data.DungeonLevel;
		this.heroName = heroInfo.HeroName;

		// The field is picked by level, e.g. level 3 reads iToLvUpPoint3; heroLevel must already
		// be set, and the boxed value must be an int for the cast.
		FieldInfo field = info.GetType().GetField("iToLvUpPoint" + heroLevel);
		this.needStar = (int)field.GetValue(info);
		this.rewardData = list;
	}
}
