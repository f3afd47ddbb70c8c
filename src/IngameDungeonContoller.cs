/*
 * Holds static selection state for entering a dungeon: the selected ID, whether it names a normal
 * stage or a tomb, and a return-town type. Instances read the stage and tomb tables through that
 * state to get the scene name and summary data. Because the SelectedDungeonID setter reads
 * gameType, gameType must be set first. In Default mode the setter also records the stage's
 * dungeon number in DungeonManager. Actions queued in lastAction run once, in order, and are then
 * cleared.
 */
using UnityEngine;
using RENLAVO.Table;
using RENLAVO.Util;
using System.Collections.Generic;

public class IngameDungeonContoller
{
    public enum ReturnTownType
    {
        Default,
        Worldmap,
        Tombmap,
        Forge,
    }

    public enum InGameType
    {
        Default,
        Tomb,
    }

    public static ReturnTownType townType = ReturnTownType.Default;
    public static InGameType gameType = InGameType.Default;
    static List<System.Action> lastAction = new List<System.Action>();

    private TableLoader<TombInfoTableLoader, TombInfoTableInfo> tombInfoTableLoader = TombInfoTableLoader.Instance;
    private TableLoader<StageInfoTableLoader, StageInfoTableInfo> stageInfoTableLoader = StageInfoTableLoader.Instance;
    private CharManager charManager = CharManager.Instance;

    /// <summary>
    /// Stored as HerculesVar&lt;int&gt;; it is assigned from and read as an int through implicit
    /// conversions.
    /// </summary>
    private static HerculesVar<int> selectedDungeonID = 0;

    public static int LastDungeonNumber { get { return DungeonManager.Instance.LastDungeonNumber; } }

    public static int SelectedDungeonID 
    { 
        get
        {
            return selectedDungeonID;
        }
        set
        {
            selectedDungeonID = value;
		// In Tomb mode the ID is a tomb table key, so no stage lookup or LastDungeonNumber update
		// happens.
		if (gameType == InGameType.Default) {
				StageInfoTableInfo info = StageInfoTableLoader.Instance.GetInfo (selectedDungeonID);
				DungeonManager.Instance.LastDungeonNumber = info.dungeonNum;
			}
        }
    }

    public string SelectedDungeonSceneName
    {
        get
        {
            // The static gameType picks which table SelectedDungeonID is looked up in.
            if (gameType == InGameType.Default)
                return stageInfoTableLoader.GetInfo(SelectedDungeonID).sceneName;
            else
                return tombInfoTableLoader.GetInfo(selectedDungeonID).sceneName;
        }
    }

    public SummaryCharUIData GetSummaryCharUIData(bool isWin)
    {
        // Always reads the stage table, keyed by SelectedDungeonID; the reward gold comes from
        // clearRewardGold.
        StageInfoTableInfo info = stageInfoTableLoader.GetInfo (SelectedDungeonID);
        SummaryCharUIData data;

        if (isWin) {
            data = new SummaryCharUIData (charManager.Level, 0, 0, info.clearRewardGold);
        } else {
            data = new SummaryCharUIData (charManager.Level, 0, 0, info.clearRewardGold);
        }

        return data;
    }


	public static void ExcuteLastAction()
	{
		// An action that adds to lastAction while this runs makes the foreach throw, and an action
		// that throws leaves the list uncleared.
		foreach (System.Action action in lastAction)
		{
			action();
		}

		lastAction.Clear ();
	}
}
