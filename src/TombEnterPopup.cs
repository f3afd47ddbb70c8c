/*
 * Popup for entering a single tomb floor. SetInfo fills the labels from TombMapUIData and
 * remembers the tomb ID. Pressing start checks for an equipped tomb artifact and may ask for
 * confirmation first. EnterTomb sets the static dungeon selection, then either loads the Dungeon
 * scene or opens the crystal deficit popup when no ticket is left.
 */
using UnityEngine;
using RENLAVO.Language;

public class TombEnterPopup : MonoPopupBehaviour
{

	public UIButton gameStartBtn;

	public UILabel labelStageName;

	public UILabel labelEnergy;

	public UILabel labelRewardCount;

	public UISprite spriteReward;

	public GameObject objCheck;

	DungeonController dungeonController;

	ArtifactController artifactController;

	int idNum = 0;

	protected override void Awake()
	{
		base.Awake ();
		idNum = 0;
		// Listeners are cleared before adding here and again in SetInfo, so only one OnGameStart
		// handler is ever attached.
		gameStartBtn.onClick.Clear ();
		dungeonController = new DungeonController ();
		artifactController = new ArtifactController ();
		gameStartBtn.onClick.Add (new EventDelegate (OnGameStart));
	}

	void OnGameStart()
	{
		PlaySoundCloseButton ();
		if(artifactController.IsEquipTomb())
		{
			EnterTomb ();
		}
		else
		{
			// With no tomb artifact equipped, the player is warned, and EnterTomb runs only when
			// the confirm action is chosen.
			CommonAlertPopUp.Create (
				"Prefab/ScenePrefab/Common/UIBasicPopUp",
				TextLoader.GetText("TOMB_ARTIFACT_EMPTY"),
				string.Empty,  null, new System.Action(EnterTomb),"COM_CANCEL","COM_OK");
		}
	}

	void EnterTomb()
	{
		// An idNum of 0 means SetInfo was never called, so nothing happens.
		if (idNum != 0)
		{
			// These statics are set even when the deficit popup opens instead. TombDeficitPopup
			// then loads the Dungeon scene with this selection still in place.
			IngameDungeonContoller.gameType = IngameDungeonContoller.InGameType.Tomb;
			IngameDungeonContoller.SelectedDungeonID = idNum;
			if(DataManager<InventoryManager>.Instance.ThombTicket.Count > 0)
			{
				DDSceneManager.Instance.ChangeScene ("Dungeon");
			}
			else
			{
				MonoPopupBehaviour.Create ("Prefab/ScenePrefab/TombRob/UITombDeficitPopUp", FindObjectOfType<UIRoot> ().transform);
			}
		}

	}

	public void SetInfo(TombMapUIData data)
	{
		idNum = data.tombID;
		labelStageName.text = TextLoader.GetText (data.tombName);
		spriteReward.spriteName = data.rewardSpriteName;
		labelRewardCount.text = data.rewardCount.ToString ();
		// The energy label shows the tomb's ticket cost.
		labelEnergy.text = data.tombTicket.ToString ();

		if (data.isClear) {
			objCheck.SetActive (true);
		} else {
			objCheck.SetActive (false);
		}

		gameStartBtn.onClick.Clear ();
		gameStartBtn.onClick.Add (new EventDelegate (OnGameStart));
	}
}
