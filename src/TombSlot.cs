/*
 * One tomb floor entry in a TombListSlot. SetInfo resets the slot, then shows it as cleared, open
 * or locked. Cleared and open slots open TombEnterPopup with the stored data when clicked, and
 * locked slots have no click handler.
 */
using UnityEngine;

public class TombSlot : MonoBehaviour 
{
	public UILabel labelDungeonName;
	public UIButton startButton;
	public UISprite rewardSprite;
	public UILabel rewardCount;
	public GameObject ClearObj;
	public GameObject OpenObj;
	public GameObject LockObj;
	public UISprite checkSprite;
	int idNum;
	TombMapUIData tombData;
	void Awake()
	{
		idNum = 0;
		tombData = null;
	}

	public void SetInfo(TombMapUIData data)
	{
		// Resets to locked with no listeners, so repeated SetInfo calls never stack StartGame
		// handlers.
		ClearUI ();
		labelDungeonName.text = RENLAVO.Language.TextLoader.GetText(data.tombName);
		idNum = data.tombID;
		tombData = data;
		rewardSprite.spriteName = data.rewardSpriteName;
		rewardCount.text = data.rewardCount.ToString ();
		// A cleared floor takes precedence over isOpen and also shows the check mark.
		if(data.isClear)
		{
			checkSprite.gameObject.SetActive (true);
			ClearObj.SetActive (true);
			OpenObj.SetActive (false);
			LockObj.SetActive (false);
			startButton.onClick.Add (new EventDelegate (StartGame));
		}
		else if (data.isOpen)
		{
			checkSprite.gameObject.SetActive (false);
			ClearObj.SetActive (false);
			OpenObj.SetActive (true);
			LockObj.SetActive (false);
			startButton.onClick.Add (new EventDelegate (StartGame));
		}
		else
		{
			checkSprite.gameObject.SetActive (false);
			ClearObj.SetActive (false);
			OpenObj.SetActive (false);
			LockObj.SetActive (true);
			startButton.onClick.Clear ();
		}

	}

	public void StartGame()
	{
		// Passes the whole stored TombMapUIData on to the enter popup, which reads the tomb ID
		// from it.
		TombEnterPopup popup = MonoPopupBehaviour.Create ("Prefab/ScenePrefab/TombRob/UITombStageEnterPopUp", FindObjectOfType<UIRoot> ().transform) as TombEnterPopup;
		popup.SetInfo (tombData);
	}

	void ClearUI()
	{
		ClearObj.SetActive (false);
		OpenObj.SetActive (false);
		LockObj.SetActive (true);
		startButton.onClick.Clear ();
	}
}
