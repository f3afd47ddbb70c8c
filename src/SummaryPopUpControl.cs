/*
 * Shows the end-of-stage result popup and sends the player back to town. ShowResult fills the
 * success or failure UI from the end-game data and the selected dungeon's hero data, then runs the
 * dungeon controller's pending action. Each of the three buttons shows a loading object, waits one
 * frame, restores time and loads the town scene with a different return target. When the app is
 * launched in test-loop mode, the popup instead resumes time and ends the scenario through the
 * Android activity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SummaryPopUpControl : MonoPopupBehaviour
{

	public UILabel m_LableMessage;

	public UIButton buttonGoLobby;
	public UIButton buttonRetry;
	public UIButton buttonNextFloor;
	public UISprite spriteSuccess;
	public UISprite spriteFailed;

	public UILabel labelSuccess;
	public UILabel labelFailed;

	public UITexture heroTexture;
	public GameObject SuccessUI;
	public GameObject FailedUI;
	public UILabel labelHeroLevel;
	public UILabel labelHeroName;
	public UILabel labelScript;

	public UIGrid rewardGrid;

	public UILabel loseScript;
	public UILabel labelRewardItem;
	public UILabel labelEnergy;
	public UIGridEx gridEx;
	public SummaryCharPanel charPanel;

	//레어 아티팩트 보상
	public StageSelectRewardSlot artifactReward;
	public GameObject artifactRewardItem;
	public UILabel labelArtifactGold;

	public GameObject loadingObject;
	public UIButton btnTestLoop;

	private IngameDungeonContoller ingameDungeonController;
	private DungeonController dungeonController;
	private InventoryController inventoryController;
	private CharController charController;

	protected override void Awake()
	{
		base.Awake();

		dungeonController = new DungeonController();
		inventoryController = new InventoryController();
		charController = new CharController();

		// buttonNextFloor is wired to OnButtonGoForge, which returns the player to the forge.
		buttonGoLobby.onClick.Add(new EventDelegate(OnButtonGoLobby));
		buttonRetry.onClick.Add(new EventDelegate(OnButtonRetry));
		buttonNextFloor.onClick.Add(new EventDelegate(OnButtonGoForge));
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Time.timeScale = 0f;

		if(ConfigManager.Instance.m_eTestLoop == ConfigManager.SWITCH.ON)
		{
			btnTestLoop.gameObject.SetActive(true);
			StartCoroutine(EndTestLoop());
		}
	}

	IEnumerator EndTestLoop()
	{
		// WaitForSeconds uses scaled time, so the scale must be non-zero here or the wait below
		// would never finish.
		Time.timeScale = 1;
		yield return new WaitForSeconds(1);

		Debug.Log("Unity Log : End Test");

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Calls a Java method named ExitScenario on the current activity with two strings to end
		// the test-loop run.
		activity.Call("ExitScenario", "Unity", "messageFromUnity");
	}

	void SetUI(EndGameResData endData)
	{
		loadingObject.SetActive(false);

		bool isSuccess;
		// A nonzero cleared stage id means the stage was won, and zero means it was lost.
		if(endData.clearedStageId != 0)
		{
			isSuccess = true;
		}
		else
		{
			isSuccess = false;
		}

		// DestroyImmediate removes the old children right away, so Reposition lays out the grid
		// without them.
		foreach (Transform child in gridEx.GetChildList())
		{
			GameObject.DestroyImmediate(child.gameObject);
		}
		gridEx.Reposition();

		StageSelectHeroUIData stageHeroData = dungeonController.GetStageSelectHeroUIData(IngameDungeonContoller.SelectedDungeonID);
		labelEnergy.text = "-" + stageHeroData.energy;

		spriteSuccess.gameObject.SetActive(isSuccess);
		spriteFailed.gameObject.SetActive(!isSuccess);
		heroTexture.mainTexture = DDResource.LoadHeroTexture(stageHeroData.textureName);
		labelHeroLevel.text = "Lv." + stageHeroData.heroLevel;
		labelHeroName.text = stageHeroData.heroName.ToString();

		if (isSuccess)
		{
			SuccessUI.SetActive(true);
			FailedUI.SetActive(false);

			// Joins the stage number, a dot, the hero name and the localized dungeon name, with no
			// space between the last two.
			labelSuccess.text = string.Format("{0}.{1}{2}", stageHeroData.stageNum, stageHeroData.heroName.ToString(), RENLAVO.Language.TextLoader.GetText("ENTRANCE_DNAME_" + stageHeroData.dungeonNum));

			m_LableMessage.text = endData.rewardGold.ToString();
			// The text key joins the dungeon and stage numbers with no separator; for example,
			// dungeon 2 stage 13 gives RESULT_WIN_213.
			labelScript.text = RENLAVO.Language.TextLoader.GetText("RESULT_WIN_" + stageHeroData.dungeonNum + stageHeroData.stageNum); 

			// With a full inventory no item rewards are shown, but the bonus gold below is still
			// displayed.
			if (!inventoryController.IsFull)
			{
				foreach (StageRewardUIData data in stageHeroData.rewardData)
				{
					// Locked rewards are skipped, and each unlocked one gets its own slot
					// instantiated under the reward grid.
					if (!data.IsLock)
					{
                        StageSelectRewardSlot reward = DDResource.Instantiate(rewardGrid.gameObject, "Prefab/ScenePrefab/InDungeon/UISummaryResultRewardSlot").GetComponent<StageSelectRewardSlot>();
						reward.SetInfo(data);
					}
				}

				//레어 아티팩트 보상
				if (endData.bonusRewardItem != null)
				{
					artifactRewardItem.transform.parent = rewardGrid.transform;
					artifactRewardItem.gameObject.SetActive(true);

					// Builds reward data from the bonus item's count and id so the artifact slot
					// can display it.
					StageRewardUIData stageData = new StageRewardUIData(false, 0, endData.bonusRewardItem.item_count, endData.bonusRewardItem.item_id);
					artifactReward.SetInfo(stageData);
				}
				else
				{
					artifactRewardItem.gameObject.SetActive(false);
				}
			}
			else
			{//가방 꽉찼을때
				artifactRewardItem.gameObject.SetActive(false);
			}
			int bonusGold = endData.bonusRewardGold;
			// The bonus gold label is shown only when the amount is nonzero.
			if (bonusGold != 0)
			{
				labelArtifactGold.gameObject.SetActive(true);
				labelArtifactGold.text = bonusGold.ToString();
			}
			else
				labelArtifactGold.gameObject.SetActive(false);

			SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_StageClear");
		}
		else
		{
			SuccessUI.SetActive(false);
			FailedUI.SetActive(true);

			labelFailed.text = string.Format("{0}.{1}{2}", stageHeroData.stageNum, stageHeroData.heroName.ToString(), RENLAVO.Language.TextLoader.GetText("ENTRANCE_DNAME_" + stageHeroData.dungeonNum));

			m_LableMessage.text = "0";
			loseScript.text = RENLAVO.Language.TextLoader.GetText("RESULT_LOSE_" + stageHeroData.dungeonNum + stageHeroData.stageNum);
			SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_StageFail");
		}
	}

	public void ShowResult(EndGameResData data)
	{
		SetUI(data);
		IngameDungeonContoller.ExcuteLastAction();
	}
  
	private IEnumerator GoNextAction(System.Action action)
	{
		// Shows the loading object and yields one frame so it can render before the action starts
		// loading the next scene.
		loadingObject.SetActive(true);
		yield return null;

		action.Invoke();
	}

	private void OnButtonGoLobby()
	{
		PlaySoundCloseButton();
		StartCoroutine(GoNextAction(() => 
			{
				// Time is reset before loading because OnEnable left the scale at zero.
				Time.timeScale = 1f;
				IngameDungeonContoller.townType = IngameDungeonContoller.ReturnTownType.Default;
				DDSceneManager.Instance.ChangeScene("TownScene");
			}));
	}

	private void OnButtonRetry()
	{
		PlaySoundCloseButton();
		StartCoroutine(GoNextAction(() =>
			{
				Time.timeScale = 1f;
				IngameDungeonContoller.townType = IngameDungeonContoller.ReturnTownType.Worldmap;
				DDSceneManager.Instance.ChangeScene("TownScene");
			}));
	}

	private void OnButtonGoForge()
	{
		PlaySoundCloseButton();
		StartCoroutine(GoNextAction(() =>
			{
				Time.timeScale = 1f;
				IngameDungeonContoller.townType = IngameDungeonContoller.ReturnTownType.Forge;
				DDSceneManager.Instance.ChangeScene("TownScene");
			}));
	}

	/// <summary>
	/// The back key behaves like the lobby button and returns false.
	/// </summary>
	public override bool OnBackPressed()
	{
		OnButtonGoLobby();
		return false;
	}

}
