/*
 * Scrollable tomb map. RefreshInfo clears the grid and rebuilds it in pages of ten TombListSlot
 * objects for the selected tomb. It starts a reset countdown that hides the view when it runs out,
 * then centers the page holding the current floor one frame later. Start adds the help button
 * listener after RefreshInfo has cleared it.
 */
using RENLAVO.Language;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TombMapview : MonoPopupBehaviour
{

	DungeonController dungeonController;
	public UIGrid tombSlotGrid;
	public UILabel timerLabel;

	public UIButton helpBtn;

	protected override void Awake()
	{
		base.Awake ();
		dungeonController = new DungeonController ();
	}
	public override void Start()
	{
		RefreshInfo ();
		helpBtn.onClick.Add (new EventDelegate (HelpPopup));
	}

	void RefreshStageInfo()
	{
		TombMapUIData[] dataArray = dungeonController.GetTombUIDataList(DataManager<DungeonManager>.Instance.SelectedTombNum).ToArray();
		// Splits the data into pages of ten. For example, 23 entries give listCount 2 and Mod 3,
		// so the pages hold 10, 10 and 3 entries.
		int listCount = dataArray.Length / 10;
		int Mod     = dataArray.Length % 10;

		for (int i = 0; i < listCount; ++i)
		{
			List<TombMapUIData> data = new List<TombMapUIData>();
			int j;
			for (j = 0; j < 10; ++j)
			{
				data.Add(dataArray[(i * 10) + j]);
			}
			TombListSlot instantiatedical = DDResource.Instantiate(tombSlotGrid.gameObject,"Prefab/ScenePrefab/WorldMap/UITombListSlot").GetComponent<TombListSlot>();
			instantiatedical.SetInfo(data);
		}

		if (Mod != 0)
		{
			List<TombMapUIData> data = new List<TombMapUIData>();
			int i;
			for (i = 0; i < Mod; ++i)
			{
				data.Add(dataArray[(listCount * 10) + i]);
			}
			TombListSlot instantiatedical = DDResource.Instantiate(tombSlotGrid.gameObject, "Prefab/ScenePrefab/WorldMap/UITombListSlot").GetComponent<TombListSlot>();
			instantiatedical.SetInfo(data);
		}

		tombSlotGrid.Reposition();
		// GetTombInitTimestamp is treated as seconds remaining: adding the current realtime gives
		// the moment the countdown reaches zero.
		StartCoroutine (Timer (DungeonController.GetTombInitTimestamp + (int)Time.realtimeSinceStartup));
	}

	void ClearStageInfo()
	{
		DDResource.DestroyChildren(tombSlotGrid.transform);
	}

	void RefreshInfo()
	{
		ClearStageInfo();
		RefreshStageInfo();
		StopCoroutine ("Timer");
		helpBtn.onClick.Clear ();

		int openFloor = dungeonController.GetTombCurrentFloor();
		bool isCleard = dungeonController.IsTombClear();
		Debug.Log("openFloor : " + openFloor);
		StartCoroutine(OpenDungeonPopup(openFloor,isCleard));
	}

	private IEnumerator Timer(int destTime)
	{
		while (true){
			// For example, 90061 seconds left shows 1 day and 01:01:01. The day count wraps at 7.
			int time = destTime - (int)Time.realtimeSinceStartup;
			if (time < 0){
				Hide ();
				break;
			}
			else 
			{
				string timerString = string.Format ("{0} : {1} {2:00}:{3:00}:{4:00}",
					TextLoader.GetText ("TOMB_RESET"), string.Format (TextLoader.GetText ("TOMB_WORLD_DAY"), time / 60 / 60 / 24 % 7),
					(time / 60 / 60 % 24), ((time / 60) % 60), time % 60);
				timerLabel.text = timerString;
			}
			yield return new WaitForSecondsRealtime (1.0f);
		}
	}

	private IEnumerator OpenDungeonPopup(int floor,bool isCleard)
	{
		// Waits one frame so the rebuilt grid children exist and are positioned before one is
		// picked by index.
		yield return new WaitForEndOfFrame ();

		GameObject dungeonSet = null;

		if (isCleard == true) {
			// Floors count from 1. Floor 10 uncleared centers page 0, while floor 10 cleared
			// centers page 1, where floor 11 sits.
			dungeonSet = tombSlotGrid.GetChildList () [floor / 10].gameObject;
		} else {
			dungeonSet = tombSlotGrid.GetChildList () [(floor - 1) / 10].gameObject;
		}

		tombSlotGrid.transform.GetComponent<UICenterOnChild>().CenterOn(dungeonSet.transform);
	}
	public void HelpPopup()
	{
		MonoPopupBehaviour.Create<TombHelpPopup> ("Prefab/ScenePrefab/TombRob/UIDifficultyNoticeNbtPopUp", FindObjectOfType<UIRoot> ().transform);
	}
}
