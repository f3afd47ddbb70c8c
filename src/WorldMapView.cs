/*
 * World map listing one DungeonSlot per dungeon. A one-shot onOpenedCallback runs after each
 * rebuild in RefreshInfo. By default it centers on the last played dungeon, but SetOpenedCallback,
 * if called before Start, replaces it so a given stage's popup opens instead. After running once,
 * the callback resets to plain centering.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 월드맵 인터페이스
/// </summary>
public class WorldMapView : MonoPopupBehaviour
{

    int dungeonCount;

	DungeonController dungeonController;

	public UILabel dungeonName;

	public UIGrid stageSlotGrid;

	/// <summary>
	/// The no-op default is replaced in Awake with centering after a frame.
	/// </summary>
	System.Action onOpenedCallback = ()=> {};

	protected override void Awake()
	{
		base.Awake ();
		dungeonController = new DungeonController ();

		onOpenedCallback = () => {
			StartCoroutine(ActionAfterFrame());
			};
	}

	IEnumerator ActionAfterFrame()
	{
		yield return new WaitForEndOfFrame ();
		CenterOn (IngameDungeonContoller.LastDungeonNumber);
	}

	public override void Start()
	{
		RefreshInfo ();
	}

	void RefreshStageInfo()
	{
		// Dungeons are numbered from 1 to Count, one slot each, in grid order.
		for (int i = 1; i <= dungeonController.Count; i++) 
		{
			DungeonSlot instantiatedSlot = DDResource.Instantiate (stageSlotGrid.gameObject, "Prefab/ScenePrefab/WorldMap/UIDungeonSlot").GetComponent<DungeonSlot> ();
			instantiatedSlot.SetInfo (dungeonController.GetDungeonUIDataList (i),dungeonController.GetDungeonNaviUIData (i),stageSlotGrid.transform.GetComponent<UICenterOnChild>());
		}

		stageSlotGrid.Reposition ();
	}

	public void SetOpenedCallback(int idNum)
	{
		onOpenedCallback = () => {
			DDDebug.Log("open dungeon popup : " + idNum);
            StartCoroutine(OpenDungeonPopup(idNum));
			};
	}
	IEnumerator OpenDungeonPopup(int idNum)
	{
		yield return new WaitForEndOfFrame ();
		// Waits a frame so the new slots exist, then opens the first stage whose StageID matches.
		// If none matches, nothing happens.
		StageHeroSlot[] list = stageSlotGrid.GetComponentsInChildren<StageHeroSlot>();
		foreach (var item in list)
		{
			if(item.StageID == idNum)
			{
				DungeonUIData data = dungeonController.GetStageInfo(idNum);
				CenterOn (data.DungeonNum);
				item.OnStageCallback();
				yield break;
			}
		}
	}

	void CenterOn(int dungeonNumber)
	{
		// Dungeon numbers are 1-based, so dungeon 3 is grid child 2.
		GameObject dungeonSet = stageSlotGrid.GetChildList()[dungeonNumber-1].gameObject;

		stageSlotGrid.transform.GetComponent<UICenterOnChild>().CenterOn(dungeonSet.transform);
	}

	void ClearStageInfo()
	{
		DDResource.DestroyChildren(stageSlotGrid.transform);
	}

	void RefreshInfo()
	{
		ClearStageInfo();
		RefreshStageInfo();

		// Runs the pending callback once, then replaces it so later refreshes only center the
		// view.
		onOpenedCallback();
		onOpenedCallback = ()=> {
			CenterOn(IngameDungeonContoller.LastDungeonNumber);
		};
	}                                                                                        

	public void Hide()
	{
		base.Hide ();
	}
}
