/*
 * Stage-select popup opened from a StageSlot. SetInfo looks the stage up again by ID and fills the
 * labels, hero texture and reward slots. The start button checks energy and inventory space before
 * loading the Dungeon scene. The upgrade button opens a hero upgrade popup, and when that popup
 * closes, RefreshUI runs SetInfo again with the refreshed stage data.
 */
using UnityEngine;
using RENLAVO.Language;

/// <summary>
/// 스테이지 선택
/// </summary>
public class WorldMapStep2 : MonoPopupBehaviour
{
	public UIButton gameStartBtn;

	public UIButton heroUpgradeBtn;

    public UILabel labelStageName;

    public UILabel labelDungeonLv;

    public UILabel labelDungeonName;

    public UILabel labelEnergy;

	public UILabel labelScript;

	public UITexture textureHero;

	public UIGrid rewardGrid;

	[HideInInspector]
	public DungeonUIData stageInfo;

	/// <summary>
	/// Set by SetInfo. It stays 0 until then, so the energy check passes.
	/// </summary>
	private int requireEnergy;

	DungeonController dungeonController;

	protected override void Awake()
	{
		base.Awake();
		dungeonController = new DungeonController ();
		
		gameStartBtn.onClick.Add(new EventDelegate(OnGameStart));

		heroUpgradeBtn.onClick.Add (new EventDelegate (ShowLevelUpPopUp));
	}

	void OnGameStart()
	{
		PlaySoundCloseButton ();
		InventoryController inventoryController = new InventoryController ();
		// Too little energy shows an alert. A full inventory offers a popup with both an inventory
		// action and a start-anyway action.
		if (inventoryController.Energy.Count < requireEnergy) {
			CommonAlertPopUp.Create(
				"Prefab/ScenePrefab/Common/UIBasicPopUp",
				TextLoader.GetText("WMAP_004"),
				TextLoader.GetText("COM_NOTI"));
		} else {
			if (inventoryController.IsFull) {
				InventoryMaxPopup popup = MonoPopupBehaviour.Create ("Prefab/ScenePrefab/WorldMap/UIInventoryMaxPopup", FindObjectOfType<UIRoot> ().transform) as InventoryMaxPopup;
				popup.SetActionIneventory (OpenInventory);
				popup.SetActionStart (GoToDungeon);
			} else {
				GoToDungeon ();
			}


		}
	}

	void GoToDungeon()
	{
		// The statics are set before the scene change so the Dungeon scene can read which stage
		// and mode to load.
		IngameDungeonContoller.SelectedDungeonID = stageInfo.IdNum;
		IngameDungeonContoller.gameType = IngameDungeonContoller.InGameType.Default;
		DDSceneManager.Instance.ChangeScene ("Dungeon");
	}

	void OpenInventory()
	{
		MonoPopupBehaviour.Create ("Prefab/ScenePrefab/Inventory/UIInventoryPopup",FindObjectOfType<UIRoot>().transform);
	}

	public void SetInfo(DungeonUIData info)
	{
		// Replaces the passed object with a fresh lookup by ID. This is what lets RefreshUI pick
		// up changes such as a new hero level.
		stageInfo = dungeonController.GetStageInfo(info.IdNum);
		StageSelectHeroUIData heroData = dungeonController.GetStageSelectHeroUIData (info.IdNum);

		// Old reward slots are destroyed before new ones are added, so a refresh does not
		// duplicate rewards.
		DDResource.DestroyChildren (rewardGrid.transform);
		labelStageName.text = string.Format("{0}.{1}{2}",heroData.stageNum,heroData.heroName,TextLoader.GetText("ENTRANCE_DNAME_" + heroData.dungeonNum));
		// The key is built by appending both numbers. Dungeon 1, stage 3 gives "ENTRANCE_DES_13".
		labelScript.text = TextLoader.GetText ("ENTRANCE_DES_" + heroData.dungeonNum + heroData.stageNum);
		labelDungeonLv.text = "Lv." + heroData.heroLevel;
		labelDungeonName.text = heroData.heroName.ToString ();
		labelEnergy.text = heroData.energy.ToString ();
		requireEnergy = heroData.energy;
		textureHero.mainTexture = DDResource.LoadHeroTexture (heroData.textureName, true);


		// The upgrade button shows only while the hero level is below 3 and the passed info is
		// cleared.
		if (heroData.heroLevel >= 3) {
			heroUpgradeBtn.gameObject.SetActive (false);
		} else {
			if (info.IsClear) {
				heroUpgradeBtn.gameObject.SetActive (true);
			} else {
				heroUpgradeBtn.gameObject.SetActive (false);
			}
		}

		foreach (StageRewardUIData reward in heroData.rewardData) {
			StageSelectRewardSlot instantiatedRewardSlot = DDResource.Instantiate (rewardGrid.gameObject,"Prefab/ScenePrefab/WorldMap/UIStageSelectRewardSlot",null,false).GetComponent<StageSelectRewardSlot>();
			instantiatedRewardSlot.SetInfo (reward);
		}
		rewardGrid.Reposition ();
	}

	void ShowLevelUpPopUp()
	{
		PlaySoundCloseButton ();
		// RefreshUI is given both to Create and to SetDestroyCallback.
		DungeonHeroDetailView popup = MonoPopupBehaviour.Create ("Prefab/ScenePrefab/WorldMap/UIHeroUpgradePopUp", FindObjectOfType<UIRoot> ().transform, RefreshUI) as DungeonHeroDetailView;
		popup.SetInfo (dungeonController.GetDungeonHeroUIData (stageInfo.IdNum));
		popup.SetDestroyCallback (RefreshUI);
	}

	void RefreshUI()
	{
		DDDebug.Log ("destory callback : " + dungeonController.GetStageInfo (stageInfo.IdNum).Level + "   " + stageInfo.IdNum);
		// Passes the stored stageInfo back in, so SetInfo fetches it again by the same ID.
		SetInfo (stageInfo);
	}
}
