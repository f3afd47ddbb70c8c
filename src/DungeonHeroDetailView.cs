/*
 * Shows one dungeon hero's detail panel and runs its level-up and forge buttons. SetInfo fills the
 * panel from a DungeonHeroDetailUIData and keeps the hero id and the level-up item id. The
 * level-up button sends that hero id to DungeonController.UpgradeStage. Its callback reloads the
 * panel and opens a completion popup, whose closure raises upgradeDone for the owning view. The
 * controllers are made in OnEnable, so SetInfo and the handlers depend on the object having been
 * enabled.
 */
using UnityEngine;

public class DungeonHeroDetailView : MonoPopupBehaviour {       // UIHeroUpgrade
	public UISprite dungeonIcon;
	public UILabel labelDungeonName;
	public UILabel labelHeroName;
	public UILabel labelHeroLevel;
    public UILabel lvUpStarLabel;
    public UISlider sliderLevel;
	public UILabel labelLevel;
	public UITexture textureHero;
	public UIButton buttonLevelUp;
	public UIButton buttonForge;
	public RewardSlot levelUpItem;
	public GameObject notEnoughItemObj;
	public GameObject notEnoughStarObj;

	public StageRewardList nowReward;
	public StageRewardList nextReward;

	/// <summary>
	/// Raised after an upgrade's completion popup; DungeonHeroView assigns it so it can rebuild its
	/// slot list.
	/// </summary>
	public delegate void UpgradeCallback(); 
	public UpgradeCallback upgradeDone = null;

	/// <summary>
	/// Hero id from the last SetInfo; LevelUpButton and Refresh reload by it.
	/// </summary>
	private int detailDungeonNum;
	/// <summary>
	/// Item id of the current level-up material, kept for GoForge; only SetInfo changes it, and
	/// only when the hero has a level-up item.
	/// </summary>
	private int forgeItemNum;

	private DungeonController dungeonController = null;
    private ForgeController forgeController = null;
    private InventoryController invenController = null;

    /// <summary>
    /// Awake runs once, so enabling the panel again adds no second set of click listeners.
    /// </summary>
    protected override void Awake() {
		base.Awake();
		buttonLevelUp.onClick.Add(new EventDelegate(LevelUpButton));
		buttonForge.onClick.Add (new EventDelegate(GoForge));
		detailDungeonNum = 0;
        forgeItemNum = 0;
		InitSlot();
	}		
    protected override void OnEnable() {
        base.OnEnable();
        // A new set of controllers is made on each enable, and SetInfo, Refresh and the button
        // handlers all call through them.
        dungeonController = new DungeonController();
        forgeController = new ForgeController();
        invenController = new InventoryController();
    }
    /// <summary>
    /// When the parent is a DungeonHeroView, back is handed to it, and it hides both panels.
    /// </summary>
    public override bool OnBackPressed() {
        MonoPopupBehaviour monoPopup = transform.parent.GetComponent<DungeonHeroView>();
        if (monoPopup != null) {
            return monoPopup.OnBackPressed();
        }
        return base.OnBackPressed();
    }
	/// <summary>
	/// SetInfo calls this first, so nothing from the previous hero stays on screen.
	/// </summary>
	public void InitSlot() {
		dungeonIcon.spriteName = string.Empty;
		textureHero.mainTexture = null;
		labelDungeonName.text = string.Empty;
		labelHeroLevel.text = string.Empty;
		labelHeroName.text = string.Empty;
        lvUpStarLabel.text = string.Empty;
        sliderLevel.value = 0f;
		labelLevel.text = string.Empty;
		nowReward.SetInfo(null);
		nextReward.SetInfo(null);
		levelUpItem.gameObject.SetActive (false);
		buttonLevelUp.isEnabled = false;

	}
	public void SetInfo(DungeonHeroDetailUIData data) {		
		InitSlot();
		dungeonIcon.spriteName = "w_dgNevi_" + data.dungeonNum.ToString ();
        textureHero.mainTexture = DDResource.LoadHeroTexture(data.textureName, true);
        detailDungeonNum = data.idNum;
		labelDungeonName.text = string.Empty;
		labelHeroLevel.text = "Lv." + data.heroLevel.ToString();
		labelHeroName.text = data.heroName;
        lvUpStarLabel.text = dungeonController.GetLevelUpStar(data.idNum);
        levelUpItem.SetInfo(dungeonController.GetLevelUpItem(data.idNum));
		// Level 3 is the cap: level 2 gives a slider value of 0.667 and the text "2/3".
		sliderLevel.value = data.heroLevel / 3f;
		labelLevel.text = data.heroLevel.ToString() + "/" + 3.ToString();
		buttonLevelUp.isEnabled = true;
		nowReward.SetInfo (dungeonController.GetDungeonReward(data.idNum));
		nextReward.SetInfo (dungeonController.GetNextLevelDungeonReward(data.idNum));

		buttonLevelUp.transform.Find ("LabelLvUp").GetComponent<UILabel> ().text = RENLAVO.Language.TextLoader.GetText ("ENTRACNE_FRAME_LVUP");
		// At the cap, the star cost and the material are hidden, and the button shows the max
		// caption and stays disabled.
		if (data.heroLevel == 3) {
            lvUpStarLabel.transform.parent.gameObject.SetActive(false);
            levelUpItem.gameObject.SetActive(false);
			buttonLevelUp.isEnabled = false;
			buttonLevelUp.transform.Find ("LabelLvUp").GetComponent<UILabel> ().text = RENLAVO.Language.TextLoader.GetText ("HERO_BTN_MAX");
		} else {
            lvUpStarLabel.transform.parent.gameObject.SetActive(true);
            levelUpItem.gameObject.SetActive(true);
			notEnoughStarObj.SetActive (false);
			notEnoughItemObj.SetActive (false);
			buttonLevelUp.isEnabled = true;
			// The two checks are separate: lacking stars and lacking material each show their own
			// warning, and either one disables the button and sets the lack caption.
			if (dungeonController.GetLevelUpItem (data.idNum) != null) {
                forgeItemNum = dungeonController.GetLevelUpItem(data.idNum).IdNum;
                if (invenController.Star.Count < data.needStar) {
					notEnoughStarObj.SetActive (true);
					buttonLevelUp.isEnabled = false;
					buttonLevelUp.transform.Find ("LabelLvUp").GetComponent<UILabel> ().text = RENLAVO.Language.TextLoader.GetText ("HERO_BTN_LACK");
				} 
                if (invenController.GetItemCount(forgeItemNum) < dungeonController.GetLevelUpItem(data.idNum).Count) {
					notEnoughItemObj.SetActive (true);
					buttonLevelUp.isEnabled = false;
					buttonLevelUp.transform.Find ("LabelLvUp").GetComponent<UILabel> ().text = RENLAVO.Language.TextLoader.GetText ("HERO_BTN_LACK");
				}


			}
		}
	}
	public void LevelUpButton() {
		PlaySoundCloseButton ();
		dungeonController.UpgradeStage(detailDungeonNum, OnUpgradeStage);
	}


	/// <summary>
	/// The id is ignored; this only forwards to upgradeDone when one is assigned.
	/// </summary>
	private void UpgradeDone(int id) {
		if (upgradeDone != null) {
			upgradeDone ();
		}
	}
	public void GoForge() {
		PlaySoundCloseButton ();
        // Opens the forge view at the UI root with forgeItemNum already chosen; when that view is
        // destroyed, Refresh reloads this panel so the new material counts show.
        ForgeNewView view = Create("Prefab/ScenePrefab/Forge/UIForgeNew", UnityEngine.Object.FindObjectOfType<UIRoot>().transform, null) as ForgeNewView;
        view.ItemListClick(forgeController.GetCraftItemUIData(forgeItemNum), null);
        view.SetDestroyCallback(Refresh);
	}

	private void Refresh() {
		SetInfo (dungeonController.GetDungeonHeroUIData (detailDungeonNum));
	}

	/// <summary>
	/// Reloads the panel for the upgraded stage, then opens the completion popup; the closure given
	/// to Create forwards to UpgradeDone, and the popup's destroy callback reloads the panel again.
	/// </summary>
	private void OnUpgradeStage(int stageId) {
		SetInfo (dungeonController.GetDungeonHeroUIData (stageId));
		HeroUpgradeComplete popup = Create("Prefab/ScenePrefab/WorldMap/UIHeroUpgradeCompletePopUp", UnityEngine.Object.FindObjectOfType<UIRoot>().transform, () => {
            UpgradeDone(detailDungeonNum);
        }) as HeroUpgradeComplete;
        popup.SetDestroyCallback(Refresh);
		popup.SetInfo (dungeonController.GetStageSelectHeroUIData (stageId));
	}


	public void Hide() {
		base.Hide();
	}
}
