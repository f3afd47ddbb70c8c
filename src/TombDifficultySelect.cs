/*
 * Popup for choosing one of three tomb difficulty doors. Start resets all three to locked, then
 * unlocks them based on OpenedTombNum. A click sends a SelectTombLevelPacket. On success it stores
 * the returned tomb data, opens the notice popup and destroys itself. On failure it shows a
 * network alert. BtnArray, BtnInactiveArray and DoorSpriteArray each need at least three entries.
 */
using UnityEngine;

public class TombDifficultySelect : MonoPopupBehaviour 
{

	public UIButton[] BtnArray;
	public UISprite[] BtnInactiveArray;
	public UISprite[] DoorSpriteArray;
	DungeonController dungeonController;

	public override void Start()
	{
		
		dungeonController = new DungeonController ();
		ClearInfo ();
		// Any value of zero or less is passed on as 0, and SetInfo treats 0 as "unlock every
		// door".
		if(DataManager<DungeonManager>.Instance.OpenedTombNum <= 0)
		{
			//무덤 초보자
			SetInfo(0);
		}
		else
		{
			SetInfo(DataManager<DungeonManager>.Instance.OpenedTombNum);
		}

	}

	public void SetInfo(int ClearNum)
	{
		for(int i = 0; i < 3; i++)
		{
			// When ClearNum is nonzero, door i unlocks only if i < ClearNum - 100. For example,
			// 102 unlocks doors 0 and 1 and leaves door 2 locked.
			if(ClearNum == 0 || i < ClearNum - 100)
			{
				// Bound by method name, with the door index as its one parameter. Renaming
				// SetOpenDungeon breaks this binding without any compile error.
				EventDelegate ed = new EventDelegate (this, "SetOpenDungeon");
				ed.parameters [0] = new EventDelegate.Parameter (i);
				BtnArray[i].onClick.Add (ed);
				BtnArray[i].isEnabled = true;
				BtnInactiveArray [i].gameObject.SetActive (false);
				DoorSpriteArray [i].gameObject.SetActive (false);
			}
			else
			{
				BtnArray[i].onClick.Clear ();
				BtnInactiveArray [i].gameObject.SetActive (true);
				DoorSpriteArray [i].gameObject.SetActive (true);

			}
		}
	}

	public void ClearInfo()
	{
		for(int i = 0; i < 3; i++)
		{
			BtnArray[i].onClick.Clear ();
			BtnInactiveArray [i].gameObject.SetActive (true);
			DoorSpriteArray [i].gameObject.SetActive (true);
		}
	}
	public void SetOpenDungeon(int num)
	{
		//0,1,2
		BtnArray [num].isEnabled = false;
		SelectTombLevelPacket req = new SelectTombLevelPacket ();

		SelectTombReqData data = req.requestData;
		// Door index 0, 1 or 2 maps to tomb level 101, 102 or 103.
		data.tombLevel = num + 101;

		NetTask<SelectTombLevelPacket, SelectTombLevelResPacket> task = new NetTask<SelectTombLevelPacket, SelectTombLevelResPacket> ();
		task.Request (req, OnSelectSuccess, OnSelectFail);
	}

	public void OnSelectSuccess(SelectTombLevelResPacket obj)
	{
		// If returnData is null, nothing happens and the popup stays open.
		if (obj.returnData != null) {
			dungeonController.SetTombData (obj.returnData.selectedTombData);

			MonoPopupBehaviour.Create<TombHelpPopup> ("Prefab/ScenePrefab/TombRob/UIDifficultyNoticePopUp", FindObjectOfType<UIRoot> ().transform);
			DDResource.Destroy (this.gameObject);
		}
	}

	public void OnSelectFail(ResponseResult obj)
	{
		DDDebug.Log (obj);
		NetworkAlertPopUp.Create ("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
	}
}
