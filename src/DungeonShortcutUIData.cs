/*
 * Builds the label and state for a shortcut to one stage.
 */
using RENLAVO.Language;
using RENLAVO.Table;

public class DungeonShortcutUIData
{
	public int StageID { get; private set; }
	public string Description { get; private set; }
	public bool IsOpen { get; private set; }
	public bool IsLock { get; private set; }
	
	public DungeonShortcutUIData(StageInfoTableInfo info, bool isOpen, bool isLock)
	{
		this.StageID = info.idNum;
		// Looks the stage up again through a new DungeonController to get the hero name.
		DungeonUIData stageInfo = new DungeonController().GetStageInfo(info.idNum);
		// Localized dungeon name, floor, hero name and an entrance suffix keyed by dungeon number,
		// e.g. dungeon 3 reads "ENTRANCE_DNAME_3".
		this.Description = string.Format("{0} {1}. {2}{3}", TextLoader.GetText(info.dungeonName), info.floorNum, stageInfo.HeroName, TextLoader.GetText("ENTRANCE_DNAME_" + info.dungeonNum));
		
		this.IsOpen = isOpen;
		this.IsLock = isLock;
	}
}
