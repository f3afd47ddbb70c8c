/*
 * Flattens a stage's table row, the player's dungeon record, the hero icon row and a prepared
 * reward slot into one view object. The table row gives the fixed stage values such as floor,
 * energy, clear gold and hero, while the player record gives the clear, open and lock flags and
 * the dungeon level.
 */
using RENLAVO.Language;
using RENLAVO.Table;

public class DungeonUIData
{
    public int IdNum { get; private set; }
    public int DungeonNum { get; private set; }
    public int FloorNum { get; private set; }
    public string Name { get; private set; }
    public bool IsClear { get; private set; }
    public bool IsOpen { get; private set; }
    public bool IsLock { get; private set; }
    public int Energy { get; private set; }
    public int Level { get; private set; }
    public string RewardItemName { get; private set; }
    public int RewardItemCount { get; private set; }
    public int HeroNum { get; private set; }
    public string HeroName { get; private set; }
    /// <summary>
    /// Held as object, so the table's clear gold is stored boxed and readers have to cast it back.
    /// </summary>
    public object ClearGold { get; internal set; }

    public RewardSlotUIData rewarditemData;

    public DungeonUIData(StageInfoTableInfo info, DungeonData data, HeroIconTableInfo heroinfo, RewardSlotUIData rewarddata)
    {
        IdNum = info.idNum;
        DungeonNum = info.dungeonNum;
        FloorNum = info.floorNum;
        // Name keeps the raw table value; DungeonShortcutUIData passes the same field through
        // TextLoader before showing it.
        Name = info.dungeonName;
        IsClear = data.IsClear;
        IsOpen = data.IsOpen;
        IsLock = data.IsLock;
        Energy = info.iEnergy;
        ClearGold = info.clearRewardGold;
        Level = data.DungeonLevel;

        HeroNum = info.iHeroNum;
        HeroName = heroinfo.HeroName;
		rewarditemData = rewarddata;
 
    }
}
