/*
 * Holds the summary of one dungeon hero entry, combining the player's dungeon record with the
 * stage table row.
 */
using RENLAVO.Language;
using RENLAVO.Table;

public class DungeonHeroUIData
{
	public long Uid { get; private set; }
	public int IdNum { get; private set; }
	public int HeroNum { get; private set; }
	public string DungeonFloorNum { get; private set; }
	public int DungeonNum { get; private set; }
	/// <summary>
	/// The texture name is the hero number as text, e.g. hero 12 gives "12".
	/// </summary>
	public string TextureName { get { return HeroNum.ToString(); } }
	public int Level { get; private set; }

	public DungeonHeroUIData(StageInfoTableInfo info, DungeonData data)
	{
		this.IdNum = data.IdNum;
		this.HeroNum = info.iHeroNum;
		// Joins dungeon and floor, e.g. dungeon 2, floor 5 gives "2-5".
		this.DungeonFloorNum = info.dungeonNum + "-" + info.floorNum;
		this.Level = data.DungeonLevel;
		this.DungeonNum = info.dungeonNum;
	}
}
