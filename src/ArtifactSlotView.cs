/*
 * Panel for one artifact slot on the character screen. The slot state, looked up by slotNum, picks
 * the controls: a closed slot offers unlocking, an equipped slot offers level-up, removal and the
 * inventory, and an empty slot offers equipping. Buttons open the inventory, the slot-open popup
 * or the level-up popups. Each receives RefreshUI and a stored callback so the panel and the
 * character screen redraw afterwards. Before the inventory or the slot-open popup opens, the
 * static ArtifactController.SelectedSlot is set to tell it which slot to act on.
 */
using RENLAVO.Language;
using System;
using UnityEngine;

public class ArtifactSlotView : MonoBehaviour
{
    //slot buttons
    public UIButton lvUpButton;
    public UIButton lvUpMaxButton;
    public UIButton equipArtifactButton;
    public UIButton openSlotButton;
    public UIButton removeArtifactButton;
    public UIButton inventoryButton;

    public UISprite artifactBgSprite;
    public UISprite artifactSprite;
    public UILabel levelLabel;

    public UILabel itemNameLabel;
    public UILabel itemEffectLabel;
    public UILabel itemScriptLabel;

    public UILabel lvupGoldLabel;
    public UILabel openScriptLabel;
    public UILabel equipScriptLabel;

    public UISlider countSlider;
    public GameObject DesBgSprite;
    public GameObject NameLevelSprite;

    public UILabel lvUpCountLabel;
    public GameObject lvUpArrowSprite;


    ArtifactController artifactController;
    ShopController shopController;
    ArtifactSlotType slotType;
    /// <summary>
    /// Slot index taken from SetInfo. Every lookup reads the slot again from the controller by this
    /// number.
    /// </summary>
    int slotNum;

    /// <summary>
    /// Supplied by SetInfo. The background callback goes to the slot-open popup; the item callback
    /// runs after an equip, a level-up or an unequip.
    /// </summary>
    Action OnCharInfoArtiSlotBg = () => { };
    Action OnCharInfoArtSlotItem = () => { };

    protected void Awake()
    {
        artifactController = new ArtifactController();
        shopController = new ShopController();
        lvUpButton.onClick.Add(new EventDelegate(OnLevelUp));
        equipArtifactButton.onClick.Add(new EventDelegate(OnEquipArtifact));
        openSlotButton.onClick.Add(new EventDelegate(OnOpenSlot));
        removeArtifactButton.onClick.Add(new EventDelegate(OnUnEquipArtifact));
        inventoryButton.onClick.Add(new EventDelegate(OnOpenInven));
    }

    public void Start()
    {
   
        SetArtifactUI();
    }

    /// <summary>
    /// Only the slot number is kept from data; everything shown is read back from the controller in
    /// RefreshUI.
    /// </summary>
    public void SetInfo(ArtifactData uiData, ArtifactSlotData data, Action bgChange, Action itemChange)
    {
        OnCharInfoArtiSlotBg = bgChange;
        OnCharInfoArtSlotItem = itemChange;
        slotNum = data.SlotNum;
        RefreshUI();
    }

 
   void RefreshUI()
    {
        // The buttons and background are chosen by slot state, then SetArtifactUI fills in the
        // artifact details or a blank sprite.
        switch (artifactController.GetSlotData(slotNum).SlotType)
        {
            case ArtifactSlotType.CLOSESLOT:
                equipArtifactButton.gameObject.SetActive(false);
                lvUpButton.gameObject.SetActive(false);
                removeArtifactButton.gameObject.SetActive(false);
                openSlotButton.gameObject.SetActive(true);
                NameLevelSprite.gameObject.SetActive(false);
                DesBgSprite.gameObject.SetActive(false);
                lvupGoldLabel.gameObject.SetActive(false);
                inventoryButton.gameObject.SetActive(false);
                artifactBgSprite.spriteName = "Af_ItemBg_locked";
                openScriptLabel.text = TextLoader.GetText("ARTIFACT_SLOTOPEN");
                break;
            case ArtifactSlotType.EQUIP:
                equipArtifactButton.gameObject.SetActive(false);
                lvUpButton.gameObject.SetActive(true);
                removeArtifactButton.gameObject.SetActive(true);
                openSlotButton.gameObject.SetActive(false);
                NameLevelSprite.gameObject.SetActive(true);
                DesBgSprite.gameObject.SetActive(true);
                lvupGoldLabel.gameObject.SetActive(true);
                inventoryButton.gameObject.SetActive(true);
                artifactBgSprite.spriteName = "Af_ItemBg";
                break;
            case ArtifactSlotType.NOTEQUIP:
                equipArtifactButton.gameObject.SetActive(true);
                lvUpButton.gameObject.SetActive(false);
                removeArtifactButton.gameObject.SetActive(false);
                openSlotButton.gameObject.SetActive(false);
                NameLevelSprite.gameObject.SetActive(false);
                DesBgSprite.gameObject.SetActive(false);
                lvupGoldLabel.gameObject.SetActive(false);
                inventoryButton.gameObject.SetActive(true);
                artifactBgSprite.spriteName = "Af_ItemBg";
                equipScriptLabel.text = TextLoader.GetText("ARTIFACT_EMPTY");
                break;
        }

        SetArtifactUI();
    }

    void OnLevelUp()
    {
        // Only reached from the level-up button, which RefreshUI shows only for an equipped slot,
        // so Data is present here.
        var data = artifactController.GetSlotData(slotNum);

        int idNum = data.Data.IdNum;

        int lvUpGold = artifactController.GetArtifactLvUpGold(idNum);
        int curPlayerGold = DataManager<InventoryManager>.Instance.Gold.Count;

        // Zero cost means max level, so the click does nothing. A cost above the player's gold
        // shows an alert instead of the confirm popup.
        if (lvUpGold == 0)
        {

            return;
        }
        if (lvUpGold > curPlayerGold)
        {

            var info = CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", TextLoader.GetText("COM_00005"), TextLoader.GetText("CHAR_LVUP_NEEDGOLD_HEADER"), null, "COM_OK");
            return;
        }
        var popUp = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Artifact/UIArtifactLevelUpPopUp", GameObject.FindObjectOfType<UIRoot>().transform) as ArtifactLevelUpPopUp;
        popUp.SetInfo(artifactController.GetLvUpUIData(idNum), ArtifactLvUpComplete, idNum);
    }

    void ArtifactLvUpComplete()
    {

        // The slot's artifact id is read again when the player confirms, not captured at click
        // time.
        var data = artifactController.GetSlotData(slotNum);

        int idNum = data.Data.IdNum;
        artifactController.ArtifactLevelUp(idNum, ArtifactLvUpCompletePopUp);
    }

    void ArtifactLvUpCompletePopUp()
    {
        var data = artifactController.GetSlotData(slotNum);
        int idNum = data.Data.IdNum;
        var popUp = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Artifact/UIArtifactLevelUpComplete", GameObject.FindObjectOfType<UIRoot>().transform) as ArtifactLevelUpCompletePopUp;
        popUp.SetInfo(artifactController.GetLvUpUIData(idNum), idNum);

        // The panel redraws after the completion popup opens, and the character screen is told to
        // update its item display.
        RefreshUI();
        OnCharInfoArtSlotItem.Invoke();
    }

    void OnEquipArtifact()
    {
        // Must be set before the inventory opens, because its Equip reads SelectedSlot to find the
        // target slot.
        ArtifactController.SelectedSlot = slotNum;
        var artifactView = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Artifact/UIArtifactInven", GameObject.FindObjectOfType<UIRoot>().transform) as ArtifactInventoryView;
        // The inventory calls back into RefreshUI and the item callback once it finishes equipping
        // or levelling up.
        artifactView.SetInfo(RefreshUI, OnCharInfoArtSlotItem);
    }


    void SetArtifactUI()
    {
        ArtifactSlotData data = artifactController.GetSlotData(slotNum);

        if (data.SlotType == ArtifactSlotType.EQUIP)
        {
            artifactSprite.spriteName = data.Data.ResName;
            levelLabel.text = TextLoader.GetText("GAME_CHAR_20001") + data.Data.Level.ToString();

            itemNameLabel.text = TextLoader.GetText(data.Data.Name);
            itemEffectLabel.text = TextLoader.GetText(data.Data.Effect);

            itemScriptLabel.text = string.Format(TextLoader.GetText(data.Data.EffectScript), data.Data.Stat);
            int lvUpGold = artifactController.GetArtifactLvUpGold(data.Data.IdNum);
            int curPlayerGold = DataManager<InventoryManager>.Instance.Gold.Count;
            lvupGoldLabel.text = lvUpGold.ToString();

            // For example, 2 of 5 copies shows "2/5" and a slider at 0.4.
            int lvUpCount = data.Data.LvUpCount;
            int lvUpNeedCount = artifactController.GetArtifactLvUpNeedCount(data.Data.IdNum);
            lvUpCountLabel.text = lvUpCount.ToString() + "/" + lvUpNeedCount.ToString();
            float lvUpGuageRatio = (float)lvUpCount / (float)lvUpNeedCount;
           
            countSlider.value = lvUpGuageRatio;
            lvUpButton.isEnabled = true;
            // Zero cost means max level: the max button and no arrow. Otherwise the button works
            // only once the count reaches the need, and gold is checked on click.
            if (artifactController.GetArtifactLvUpGold(artifactController.GetSlotData(slotNum).Data.IdNum) == 0)
            {
                lvUpButton.gameObject.SetActive(false);
                lvUpMaxButton.gameObject.SetActive(true);
                lvUpArrowSprite.gameObject.SetActive(false);
            }
            else
            {
                lvUpButton.gameObject.SetActive(true);
                lvUpMaxButton.gameObject.SetActive(false);
                if (lvUpCount >= lvUpNeedCount)
                {
                    lvUpArrowSprite.gameObject.SetActive(true);
                    lvUpButton.isEnabled = true;
                }
                else
                {
                    lvUpArrowSprite.gameObject.SetActive(false);
                    lvUpButton.isEnabled = false;
                }
 
            }

        }
        else
        {
            
            artifactSprite.spriteName = "item_blank";
        }

    }

    void OnOpenSlot()
    {
        // The check is on slot 0 only. While it is closed, slot 0 shows the CHAR_POPUP_SLOT2
        // message and any other slot shows CHAR_POPUP_SLOT3, each formatted with the stage from
        // ShopController.
        if(!artifactController.IsSlotOpen(0))
        {
            if(slotNum == 0)
            { 
                CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", string.Format(TextLoader.GetText("CHAR_POPUP_SLOT2"), shopController.GetArtifactOpenStage()), null, null, "COM_OK");
                return;
            }
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", string.Format(TextLoader.GetText("CHAR_POPUP_SLOT3"), shopController.GetArtifactOpenStage()), null, null, "COM_OK");
            return;
        }

        // Once that check passes, only a nonzero slot opens the gold unlock popup; slot 0 does
        // nothing here.
        if(slotNum != 0)
        {
            ArtifactController.SelectedSlot = slotNum;
            var artifactView = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Artifact/UIArtifactSlotOpen", GameObject.FindObjectOfType<UIRoot>().transform) as ArtifactSlotOpenPopup;
            artifactView.SetInfo(slotNum, RefreshUI, OnCharInfoArtiSlotBg);
        }
        
    }

    void OnUnEquipArtifact()
    {
        // Recorded so code that reads SelectedSlot sees this slot as the current one.
        ArtifactController.SelectedSlot = slotNum;

        // The controller calls OnUnEquipChange once the removal is done.
        artifactController.UnEquipArtifact(slotNum, OnUnEquipChange);
    }

    void OnUnEquipChange()
    {
        RefreshUI();
        OnCharInfoArtSlotItem.Invoke();
    }

    void OnOpenInven()
    {
        // Same flow as OnEquipArtifact: the inventory then equips into this slot, replacing any
        // current artifact.
        ArtifactController.SelectedSlot = slotNum;
        var artifactView = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Artifact/UIArtifactInven", GameObject.FindObjectOfType<UIRoot>().transform) as ArtifactInventoryView;
        artifactView.SetInfo(RefreshUI, OnCharInfoArtSlotItem);
    }


}
