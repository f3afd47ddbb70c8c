/*
 * Character info popup showing levels and values for four stats (HP, speed, sale bonus, potion),
 * three artifact slots and the normal/tomb equip toggle. A level-up button records the stat in
 * charLevelUpType and opens CharLevelPopUpView with CharLevelUp as its confirm callback. On
 * success charController.UpgradeMerchat calls back UpgradeCompletePopUp, which redraws everything.
 * Slot clicks store the index in the static ArtifactController.SelectedSlot, and the
 * sprite-refresh callbacks given to the artifact popups read it later. Pressing an equipped slot
 * shows the tooltip, and releasing hides it.
 */
using UnityEngine;

public class CharInfoView : MonoPopupBehaviour{
  
  public UILabel hpLvLabel;
  public UILabel hpLabel;
  public UILabel spdLvLabel;
  public UILabel spdLabel;

  public UILabel saleBonusLabel;
  public UILabel potionLabel;
  public UILabel saleBonusLvLabel;
  public UILabel potionLvLabel;

  public UIButton hPLvUpButton;
  public UIButton spdLvUpButton;
  public UIButton saleBonusLvUpButton;
  public UIButton potionLvUpButton;

  public UIButton hpMaxLvButton;
  public UIButton spdMaxLvButton;
  public UIButton saleBonusMaxLvButton;
  public UIButton potionMaxLvButton;

  public UIButton ToggleNormalButton;
  public UIButton ToggleTombButton;
  public GameObject ToggleNomalOnSprite;
  public GameObject ToggleTombOnSprite;

  /// <summary>
  /// Indices 0 to 2 match artifact slot indices. ArtifactSlotUI loops to
  /// artifactController.SlotCount, so that count must not exceed these array lengths.
  /// </summary>
  public UIButtonEx[] artifactButton = new UIButtonEx[3];
  public UISprite[] artifactSprite = new UISprite[3];
  public GameObject artifactToopTip;
  public UIButton artifactPopUpButton;

  private CharController charController;
  private ArtifactController artifactController;
  private ShopController shopController;
  /// <summary>
  /// Remembers which stat the open level-up popup is for, because CharLevelUp takes no argument and
  /// reads this when the popup confirms.
  /// </summary>
  private CharLevelUpType charLevelUpType;

  /// <summary>
  /// Quest data from SetQuestFootStep. It is cleared on each enable, so it only holds a step set
  /// since the panel was last enabled.
  /// </summary>
  private QuestUIData questFootStep;

  protected override void Awake() {
    base.Awake();
    // The controllers must exist before the toggle call at the end of Awake, which already redraws
    // the slots and stat labels through artifactController.
    charController = new CharController();
    artifactController = new ArtifactController();
    shopController = new ShopController();

    //CharUpgrade Button Click
    hPLvUpButton.onClick.Add(new EventDelegate(OnButtonHPLevelUp));
    spdLvUpButton.onClick.Add(new EventDelegate(OnButtonSpeedLevelUp));
    saleBonusLvUpButton.onClick.Add(new EventDelegate(OnButtonSaleBonusLevelUp));
    potionLvUpButton.onClick.Add(new EventDelegate(OnButtonPotionLevelUp));

    hpMaxLvButton.onClick.Add(new EventDelegate(OnHPMaxLevel));
    spdMaxLvButton.onClick.Add(new EventDelegate(OnSpdMaxLevel));
    saleBonusMaxLvButton.onClick.Add(new EventDelegate(OnSaleBonusMaxLevel));
    potionMaxLvButton.onClick.Add(new EventDelegate(OnPotionMaxLevel));

    //Toggle Click
    ToggleNormalButton.onClick.Add(new EventDelegate(OnToggleNormal));
    ToggleTombButton.onClick.Add(new EventDelegate(OnToggleTomb));

    artifactPopUpButton.onClick.Add(new EventDelegate(OnButtonArtifactPopUp));

    //Artifact Slot ButtonClick
    artifactButton[0].onClick.Add(new EventDelegate(OnButtOnArtifactA));
    artifactButton[1].onClick.Add(new EventDelegate(OnButtOnArtifactB));
    artifactButton[2].onClick.Add(new EventDelegate(OnButtOnArtifactC));

    artifactButton[0].onPressed.Add(new EventDelegate(OnToolTipA));
    artifactButton[1].onPressed.Add(new EventDelegate(OnToolTipB));
    artifactButton[2].onPressed.Add(new EventDelegate(OnToolTipC));

    artifactButton[0].onReleased.Add(new EventDelegate(OnReleaseToolTip));
    artifactButton[1].onReleased.Add(new EventDelegate(OnReleaseToolTip));
    artifactButton[2].onReleased.Add(new EventDelegate(OnReleaseToolTip));

    // Applies the saved equip type. Through ToggleOnChange this also sets the toggle sprites and
    // redraws the slots and the HP/speed bonuses.
    if (artifactController.GetArtifactEquipType() == ArtifactEquipType.NORMAL) {
      OnToggleNormal();
    }
    else {
      OnToggleTomb();
    }
  }


  public override void Start(){
    // Draws the full panel once. Awake has already applied the equip type by this point.
    SetCharInfoUI();
  }

  protected override void OnEnable() {
    base.OnEnable();
    questFootStep = null;
  }

  /// <summary>
  /// Stores the quest step for UpgradeDone. For ArtifactEquipCheck it opens the artifact popup
  /// straight away.
  /// </summary>
  public void SetQuestFootStep(QuestUIData questData, QuestType type = QuestType.None) {
    questFootStep = questData;

    if (type == QuestType.ArtifactEquipCheck) {
      OnButtonArtifactPopUp();
    }
  }

  /// <summary>
  /// Redraws the whole panel from charController. UpgradeCompletePopUp calls it again after a
  /// level-up so the new levels and costs appear.
  /// </summary>
  void SetCharInfoUI() {
    //default hide - ToolTip
    artifactToopTip.gameObject.SetActive(false);

    hpLvLabel.text = RENLAVO.Language.TextLoader.GetText("GAME_CHAR_20001") + charController.HPLevel;
    spdLvLabel.text = RENLAVO.Language.TextLoader.GetText("GAME_CHAR_20001") + charController.SpeedLevel;
    saleBonusLvLabel.text = RENLAVO.Language.TextLoader.GetText("GAME_CHAR_20001") + charController.SaleBonusLevel;
    potionLvLabel.text = RENLAVO.Language.TextLoader.GetText("GAME_CHAR_20001") + charController.PotionLevel;

    // Wraps the localized caption in NGUI color markup, then appends the value; for example, a
    // sale bonus of 15 ends in "+15%".
    saleBonusLabel.text = "[F4E1ADFF]" + RENLAVO.Language.TextLoader.GetText("CHAR_SALEBONUS") + "[-]       +" + charController.SaleBonus + "%";
    potionLabel.text = "[F4E1ADFF]" + RENLAVO.Language.TextLoader.GetText("CHAR_POTIONMAX") + "[-]     " + charController.Potion;

    //MaxLevel Check
    if (charController.hpLvUpGold == 0) {
      // A level-up cost of 0 marks max level. The max-level button then replaces the level-up
      // button, and pressing it shows an alert instead of the upgrade popup.
      hpMaxLvButton.gameObject.SetActive(true);
      hPLvUpButton.gameObject.SetActive(false);
    }
    if (charController.SpeedLvUpGold == 0) {
      spdMaxLvButton.gameObject.SetActive(true);
      spdLvUpButton.gameObject.SetActive(false);
    }
    if (charController.SaleBonusLvUpGold == 0) {
      saleBonusMaxLvButton.gameObject.SetActive(true);
      saleBonusLvUpButton.gameObject.SetActive(false);
    }
    if (charController.PotionLvUpGold == 0) {
      potionMaxLvButton.gameObject.SetActive(true);
      potionLvUpButton.gameObject.SetActive(false);
    }

    SetHpSpdUI();
    ArtifactSlotUI();
  }

  void SetHpSpdUI() {
    // Shows the base value plus the artifact bonus in color markup; for example, HP 100 with bonus
    // 20 reads "100 + 20" with the 20 colored.
    hpLabel.text = charController.HP + " + [00DFFFFF]" + artifactController.HPBonus() + "[-]";
    spdLabel.text = charController.Speed + " + [00DFFFFF]" + artifactController.SPDBonus() + "[-]";
  }

  /// <summary>
  /// Sets each slot's background by its open state, and its icon from the equipped artifact's
  /// ResName, or the blank icon when empty or locked.
  /// </summary>
  public void ArtifactSlotUI() {
    for (int i = 0; i < artifactController.SlotCount; i++) {
      if (artifactController.GetSlotData(i).IsOpen) {
        artifactButton[i].GetComponent<UIButton>().normalSprite = "Af_ItemBg";
        if (artifactController.GetSlotData(i).IsEquip) {
          artifactSprite[i].spriteName = artifactController.GetSlotData(i).Data.ResName;
        }
        else {
          artifactSprite[i].spriteName = "item_blank";
        }
      }
      else {
        artifactSprite[i].spriteName = "item_blank";
        artifactButton[i].GetComponent<UIButton>().normalSprite = "Af_ItemBg_locked";
      }
    }
  }

  /// <summary>
  /// Each max-level handler shows a basic alert whose title is that stat's header text.
  /// </summary>
  void OnHPMaxLevel() {
    CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", RENLAVO.Language.TextLoader.GetText("COM_00004"), RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_HEADER_1"), null, "COM_OK");
  }
  void OnSpdMaxLevel() {
    CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", RENLAVO.Language.TextLoader.GetText("COM_00004"), RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_HEADER_2"), null, "COM_OK");
  }
  void OnSaleBonusMaxLevel() {
    CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", RENLAVO.Language.TextLoader.GetText("COM_00004"), RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_HEADER_3"), null, "COM_OK");
  }
  void OnPotionMaxLevel() {
    CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", RENLAVO.Language.TextLoader.GetText("COM_00004"), RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_HEADER_4"), null, "COM_OK");
  }

  /// <summary>
  /// Each level-up handler sets charLevelUpType before opening the popup so that CharLevelUp
  /// upgrades the right stat. The popup gets that stat's upgrade data and CharLevelUp as its
  /// confirm action.
  /// </summary>
  void OnButtonHPLevelUp() {
    PlaySoundCloseButton();
    charLevelUpType = CharLevelUpType.HP;

    var charLevel = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Common/UILevelUpPopUp", FindObjectOfType<UIRoot>().transform, null) as CharLevelPopUpView;
    charLevel.GetComponent<CharLevelPopUpView>().SetInfo(charController.GetUpgradeUIData(charLevelUpType), CharLevelUp);
  }

  void OnButtonSpeedLevelUp() {
    PlaySoundCloseButton();
    charLevelUpType = CharLevelUpType.SPEED;

    var charLevel = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Common/UILevelUpPopUp", FindObjectOfType<UIRoot>().transform, null) as CharLevelPopUpView;
    charLevel.GetComponent<CharLevelPopUpView>().SetInfo(charController.GetUpgradeUIData(charLevelUpType), CharLevelUp);
  }

  void OnButtonSaleBonusLevelUp() {
    PlaySoundCloseButton();
    charLevelUpType = CharLevelUpType.SALEBONUS;

    var charLevel = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Common/UILevelUpPopUp", FindObjectOfType<UIRoot>().transform, null) as CharLevelPopUpView;
    charLevel.GetComponent<CharLevelPopUpView>().SetInfo(charController.GetUpgradeUIData(charLevelUpType), CharLevelUp);
  }

  void OnButtonPotionLevelUp() {
    PlaySoundCloseButton();
    charLevelUpType = CharLevelUpType.POTIONMAX;

    var charLevel = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Common/UILevelUpPopUp", FindObjectOfType<UIRoot>().transform, null) as CharLevelPopUpView;
    charLevel.GetComponent<CharLevelPopUpView>().SetInfo(charController.GetUpgradeUIData(charLevelUpType), CharLevelUp);
  }

  /// <summary>
  /// The artifact view receives both redraw callbacks, which read ArtifactController.SelectedSlot
  /// to pick the slot to refresh.
  /// </summary>
  public void OnButtonArtifactPopUp() {
    PlaySoundCloseButton();

    var artifactView = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Artifact/UIPanelArtifactView", FindObjectOfType<UIRoot>().transform, null) as ArtifactInfoView;
    artifactView.SetInfo(SlotSpriteBgChange, SlotSpriteItemChange);
  }

  /// <summary>
  /// A locked slot 0 only shows an alert with the artifact unlock stage from shopController,
  /// leaving SelectedSlot unchanged. Otherwise it selects slot 0 and routes by slot state.
  /// </summary>
  public void OnButtOnArtifactA() {
    if (!artifactController.IsSlotOpen(0)) {
      CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", string.Format(RENLAVO.Language.TextLoader.GetText("CHAR_POPUP_SLOT2"), shopController.GetArtifactOpenStage()), null, null, "COM_OK");
    }
    else {
      ArtifactController.SelectedSlot = 0;
      ArtifactSlotOpen(0);
    }
  }

  /// <summary>
  /// SelectedSlot is set before the open check, so the callbacks handed to any later popup act on
  /// slot 1.
  /// </summary>
  public void OnButtOnArtifactB() {
    ArtifactController.SelectedSlot = 1;
    if (artifactController.IsSlotOpen(0)) {
      ArtifactSlotOpen(1);
    }
    else {
      CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", string.Format(RENLAVO.Language.TextLoader.GetText("CHAR_POPUP_SLOT3"), shopController.GetArtifactOpenStage()), null, null, "COM_OK");
    }
  }

  /// <summary>
  /// Same flow as the slot 1 handler, for slot 2.
  /// </summary>
  public void OnButtOnArtifactC() {
    ArtifactController.SelectedSlot = 2;
    if (artifactController.IsSlotOpen(0)) {
      ArtifactSlotOpen(2);
    }
    else {
      CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", string.Format(RENLAVO.Language.TextLoader.GetText("CHAR_POPUP_SLOT3"), shopController.GetArtifactOpenStage()), null, null, "COM_OK");
    }
  }

  /// <summary>
  /// The tooltip appears only for slots of type EQUIP. Presses on other slot types leave it hidden.
  /// </summary>
  public void OnToolTipA() {
    var artifactSlotA = artifactController.GetSlotData(0);
    if (artifactSlotA.SlotType == ArtifactSlotType.EQUIP) {
      artifactToopTip.gameObject.SetActive(true);
      artifactToopTip.GetComponent<ArtifactToopTipView>().SetInfo(artifactSlotA.Data);
    }
  }

  public void OnToolTipB() {
    var artifactSlotB = artifactController.GetSlotData(1);
    if (artifactSlotB.SlotType == ArtifactSlotType.EQUIP) {
      artifactToopTip.gameObject.SetActive(true);
      artifactToopTip.GetComponent<ArtifactToopTipView>().SetInfo(artifactSlotB.Data);
    }
  }

  public void OnToolTipC() {
    var artifactSlotC = artifactController.GetSlotData(2);
    if (artifactSlotC.SlotType == ArtifactSlotType.EQUIP) {
      artifactToopTip.gameObject.SetActive(true);
      artifactToopTip.GetComponent<ArtifactToopTipView>().SetInfo(artifactSlotC.Data);
    }
  }

  /// <summary>
  /// Shared by the release events of all three slots.
  /// </summary>
  public void OnReleaseToolTip() {
    artifactToopTip.gameObject.SetActive(false);
  }

  public void OnToggleNormal() {
    // ArtifactController switches the type and reports the resulting type through ToggleOnChange.
    artifactController.ToggleArtifactType(ArtifactEquipType.NORMAL, ToggleOnChange);
  }
  public void OnToggleTomb() {
    artifactController.ToggleArtifactType(ArtifactEquipType.TOMB, ToggleOnChange);
  }

  /// <summary>
  /// Shows the "on" sprite of the active type and only the other type's button, which is the one
  /// that switches away. Slots and HP/speed labels are redrawn after the switch.
  /// </summary>
  void ToggleOnChange(ArtifactEquipType type) {
    switch (type) {
      case ArtifactEquipType.NORMAL: {
          ToggleNomalOnSprite.gameObject.SetActive(true);
          ToggleTombOnSprite.gameObject.SetActive(false);
          ToggleNormalButton.gameObject.SetActive(false);
          ToggleTombButton.gameObject.SetActive(true);
          ArtifactSlotUI();
          break;
        }
      case ArtifactEquipType.TOMB: {
          ToggleNomalOnSprite.gameObject.SetActive(false);
          ToggleTombOnSprite.gameObject.SetActive(true);
          ToggleNormalButton.gameObject.SetActive(true);
          ToggleTombButton.gameObject.SetActive(false);
          ArtifactSlotUI();
          break;
        }
    }

    SetHpSpdUI();
  }

  /// <summary>
  /// Routes a slot click by state: a closed slot other than 0 opens the unlock popup, and an
  /// unequipped slot opens the inventory. Any other state, including a closed slot 0, does nothing.
  /// </summary>
  void ArtifactSlotOpen(int slotIndex) {
    var state = artifactController.GetSlotData(slotIndex).SlotType;
    DDDebug.Log(state);
    switch (state) {
      case ArtifactSlotType.CLOSESLOT: {
          if (slotIndex != 0) {
            var artifactSlotOpenPopup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Artifact/UIArtifactSlotOpen", FindObjectOfType<UIRoot>().transform, null) as ArtifactSlotOpenPopup;
            // The same background-refresh callback is passed for both callback parameters.
            artifactSlotOpenPopup.SetInfo(slotIndex, SlotSpriteBgChange, SlotSpriteBgChange);
          }
          break;
        }
      case ArtifactSlotType.NOTEQUIP: {
          var artifactInven = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Artifact/UIArtifactInven", FindObjectOfType<UIRoot>().transform, null) as ArtifactInventoryView;
          artifactInven.SetInfo(SlotSpriteItemChange, SlotSpriteItemChange);
          break;
        }
    }
  }

  /// <summary>
  /// Takes the slot from SelectedSlot, so a click handler must set it before opening the popup that
  /// calls this. Null Data shows the blank icon, and the HP/speed labels are refreshed too.
  /// </summary>
  void SlotSpriteItemChange() {
    int i = ArtifactController.SelectedSlot;
    DDDebug.Log("charInfo slot Image Change");

    if (artifactController.GetSlotData(i).Data == null) {
      artifactSprite[i].spriteName = "item_blank";
    }
    else {
      artifactSprite[i].spriteName = artifactController.GetSlotData(i).Data.ResName;
    }
    SetHpSpdUI();
  }

  void SlotSpriteBgChange() {
    int slotIndex = ArtifactController.SelectedSlot;
    if (artifactController.GetSlotData(slotIndex).IsOpen) {
      artifactButton[slotIndex].GetComponent<UIButton>().normalSprite = "Af_ItemBg";
    }
    else {
      artifactButton[slotIndex].GetComponent<UIButton>().normalSprite = "Af_ItemBg_locked";
    }
  }

  /// <summary>
  /// Confirm action from CharLevelPopUpView. Success upgrades the stat in charLevelUpType and later
  /// calls UpgradeCompletePopUp. Not enough currency and max level each show an alert, and any
  /// other result does nothing.
  /// </summary>
  void CharLevelUp() {
    switch (charController.CharPossibleLevelUp(charLevelUpType)) {
      case DDError.Success: {
          charController.UpgradeMerchat(UpgradeCompletePopUp, charLevelUpType);
          break;
        }
      case DDError.NotEnoughCurrency: {
          CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", RENLAVO.Language.TextLoader.GetText("COM_00005"), RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_NEEDGOLD_HEADER"), null, "COM_OK");
          break;
        }
      case DDError.MaxLevel: {
          CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", RENLAVO.Language.TextLoader.GetText("COM_MAXLEVEL"), string.Empty, null, "COM_OK");
          break;
        }
    }
  }

  /// <summary>
  /// Redraws the panel first, then shows the completion popup with the new level and the stat value
  /// that charController.GetStat returns for it.
  /// </summary>
  public void UpgradeCompletePopUp(int level, CharLevelUpType type) {
    SetCharInfoUI();
    var charLevel = MonoPopupBehaviour.Create("Prefab/ScenePrefab/CharInfo/UIUpgradeComplete", FindObjectOfType<UIRoot>().transform, null) as CharLvUpCompletePopUp;
    charLevel.SetInfo(level, charController.GetStat(level, type), type);
  }

  public void UpgradeDone() {
    // Hides the panel only when a quest step was set and QuestController reports that step's
    // RequestID as clear.
    if (questFootStep != null && new QuestController().IsQuestDataClear(questFootStep.RequestID)) {
      Hide();
      return;
    }
  }

  /// <summary>
  /// Closes through the base class, then deactivates the tooltip.
  /// </summary>
  protected void Hide() {
    base.Hide();
    artifactToopTip.gameObject.SetActive(false);
  }
}
