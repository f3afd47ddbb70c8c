/*
 * Shows the player's acquired artifacts as a grid of slots and a detail panel for the selected
 * one. Selecting a slot records its id in selectedItemId, and RefreshUI redraws the level, the
 * gold cost, the progress count and the equip state from ArtifactController lookups keyed on that
 * id. Equipping targets the static ArtifactController.SelectedSlot. If that slot is occupied, it
 * chains unequip, then equip, then the two callbacks given to SetInfo, then Hide. Levelling up
 * checks gold, opens a confirm popup, and on confirmation levels up through the controller, shows
 * a completion popup and refreshes.
 */
using RENLAVO.Language;
using RENLAVO.Table;
using System;
using UnityEngine;

public class ArtifactInventoryView : MonoPopupBehaviour
{
    /// <summary>
    /// Awake overwrites any inspector value with a new controller.
    /// </summary>
    public ArtifactController artifactController;
    
    public UIButton equipBtn;
    public UIButton levelUpBtn;
    public UIButton maxLevelBtn;
    public UILabel levelLabel;
    public UILabel goldLabel;
    public UISprite artifactSprite;

    public UIScrollView scrollView;
    public UIGrid gridView;
    public UISlider slider;
    public UILabel lvUpCountLabel;
    public GameObject levelUpGuage;
    public UILabel itemNameLabel;
    public UILabel effectLabel;
    public UILabel effectScriptLabel;

    public GameObject ItemDetail;
    /// <summary>
    /// Key into GetArtifactDic for every detail, equip and level-up lookup. SetArtifactInfo sets it
    /// when a slot is clicked, and CreateItemSlot sets it for the first artifact.
    /// </summary>
    int selectedItemId = 0;

    /// <summary>
    /// Slot whose highlight sprite is on. SetArtifactInfo turns the previous one off, and the equip
    /// callbacks mark this one as equipped.
    /// </summary>
    GameObject LastSelectedObj; 	

    /// <summary>
    /// No-op defaults so the Invoke calls below work even if SetInfo was never called.
    /// </summary>
    Action OnSetSlotSprite = () => { };
    Action OnCharInfoSlotSprite = () => { };

    protected override void Awake()
    {
        base.Awake();
        // Created before Start and before any click, since both need it.
        artifactController = new ArtifactController();
        equipBtn.onClick.Add(new EventDelegate(OnEquipArtifact));
        levelUpBtn.onClick.Add(new EventDelegate(OnLvUpArtifact));
    }

	// Use this for initialization
    public override void Start()
    {
        DDDebug.Log("ArtifactInven View Start");
        // Slots must exist first: RefreshUI updates grid children by index, and CreateItemSlot
        // also preselects the first artifact that RefreshUI reads.
        CreateItemSlot();
        RefreshUI();
	}

    /// <summary>
    /// The opener passes its own redraw and character-info callbacks. They run after an equip or a
    /// level-up so the screen behind this popup updates.
    /// </summary>
    public void SetInfo(Action setSprite, Action charInfoSlot)
    {
        OnSetSlotSprite = setSprite;
        OnCharInfoSlotSprite = charInfoSlot;
    }

    void RefreshUI()
    { 
        // With no artifacts, the detail panel is hidden and the method returns before any lookup
        // keyed on selectedItemId.
        if(artifactController.GetAcquiredArtifactData().Count == 0)
        {
            ItemDetail.gameObject.SetActive(false);
            return;
        }
        ItemDetail.gameObject.SetActive(true);

        // A cost of zero also serves as the max-level marker, as the branch further down shows.
        int lvUpGold = artifactController.GetArtifactLvUpGold(selectedItemId);
        goldLabel.text = lvUpGold.ToString();
        int curPlayerGold = DataManager<InventoryManager>.Instance.Gold.Count;
        levelLabel.text = TextLoader.GetText("GAME_CHAR_20001") + artifactController.GetArtifactLevel(selectedItemId).ToString();

        var artifactList = artifactController.GetAcquiredArtifactData();
        // Updates the slots created by CreateItemSlot in place, pairing grid child i with list
        // entry i.
        for(int i = 0; i < artifactController.GetAcquiredArtifactData().Count; i++)
        {
            //Create 한 상태에서 정보를 업데이트 해준다.
            gridView.GetChild(i).GetComponent<ArtifactInvenSlot>().SetInfo(artifactList[i]);
        }

        int lvUpCount = artifactController.GetArtifactDic()[selectedItemId].LvUpCount;
        int lvUpNeedCount = artifactController.GetArtifactLvUpNeedCount(selectedItemId);
        lvUpCountLabel.text = lvUpCount.ToString() + "/" + lvUpNeedCount.ToString();
        // For example, 3 collected of 5 needed gives a slider value of 0.6.
        float lvUpGuageRatio = (float)lvUpCount / (float)lvUpNeedCount;
        slider.value = lvUpGuageRatio;

        // Zero gold means max level: the max-level button replaces the level-up button and the
        // gauge is hidden.
        if (artifactController.GetArtifactLvUpGold(selectedItemId) == 0)
        {
            levelUpBtn.gameObject.SetActive(false);
            maxLevelBtn.gameObject.SetActive(true);
            levelUpGuage.gameObject.SetActive(false);
        }
        else
        {
            levelUpBtn.gameObject.SetActive(true);
            maxLevelBtn.gameObject.SetActive(false);
            levelUpBtn.isEnabled = true;
            // The button is usable only once enough copies are collected: 5/5 enables it and 4/5
            // disables it. Gold is checked later, on click, in OnLvUpArtifact.
            if (lvUpCount >= lvUpNeedCount)
            {
                levelUpGuage.gameObject.SetActive(true);
                levelUpBtn.isEnabled = true;
            }
            else
            {
                levelUpGuage.gameObject.SetActive(false);
                levelUpBtn.isEnabled = false;
            }
        }

        itemNameLabel.text = TextLoader.GetText(artifactController.GetArtifactDic()[selectedItemId].Name);
        effectLabel.text = TextLoader.GetText(artifactController.GetArtifactDic()[selectedItemId].Effect);
        // EffectScript is a localized format string, and the artifact's Stat fills its
        // placeholder.
        effectScriptLabel.text = string.Format(TextLoader.GetText(artifactController.GetArtifactDic()[selectedItemId].EffectScript),artifactController.GetArtifactDic()[selectedItemId].Stat);

        // An artifact already equipped for the current equip type cannot be equipped again from
        // here.
        if (artifactController.GetArtifactDic()[selectedItemId].IsEquip(artifactController.GetArtifactEquipType()))
        {
            equipBtn.isEnabled = false;
        }
        else
        {
            equipBtn.isEnabled = true;
        }
    }

    void CreateItemSlot()
    {
        // Clearing first keeps repeated calls from stacking duplicate slots.
        DDResource.DestroyChildren(gridView.transform);

        var artifactList = artifactController.GetAcquiredArtifactData();

        for (int i = 0; i < artifactList.Count; i++)
        {
            // Copied to a per-iteration local so each click closure keeps its own entry; the
            // shared loop index would point past the end by click time.
            var data = artifactList[i];
            GameObject go = DDResource.Instantiate(gridView.gameObject, "Prefab/ScenePrefab/Artifact/UIPanelArtifact", null, false);
            go.GetComponent<ArtifactInvenSlot>().SetInfo(artifactList[i]);

            // Cleared so the prefab's button runs only the handler added below.
            go.GetComponent<UIButton>().onClick.Clear();
            
            go.GetComponent<UIButton>().onClick.Add(new EventDelegate( delegate
            {
                // Highlights the clicked slot and records its id, then shows its sprite and
                // redraws the panel for the new selection.
                SetArtifactInfo(data, go);
                artifactSprite.spriteName = data.ResName;
                RefreshUI();
            }
            ));
            
        }

        // Preselects the first artifact. RefreshUI, which Start calls next, rewrites levelLabel
        // with the localized prefix.
        if(artifactList.Count > 0)
        {
            SetArtifactInfo(artifactList[0], gridView.transform.GetChild(0).gameObject);
            artifactSprite.spriteName = artifactList[0].ResName;
            levelLabel.text = artifactList[0].Level.ToString();
        }

        // The grid is laid out again after the new children are added, and the scroll view goes
        // back to its start.
        gridView.Reposition();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Moves the highlight from the previous slot to obj and stores the id. It does not redraw;
    /// callers run RefreshUI afterwards.
    /// </summary>
    public void SetArtifactInfo(ArtifactData data, GameObject obj)
    {
        //이전 아티팩트 가제트 활성화
        if(LastSelectedObj != null)
        {
            LastSelectedObj.GetComponent<ArtifactInvenSlot>().selectedSprite.gameObject.SetActive(false);
        }
        
        LastSelectedObj = obj;

        obj.GetComponent<ArtifactInvenSlot>().selectedSprite.gameObject.SetActive(true);

        selectedItemId = data.IdNum;    
    }

    public void OnEquipArtifact()
    {
        // A non-tomb artifact equipped under the TOMB equip type first needs the player to answer
        // an alert. Equip is passed as the popup's callback, so equipping waits for that response.
        if(artifactController.GetArtifactDic()[selectedItemId].IsAvailableTomb == 0 && artifactController.GetArtifactEquipType() == ArtifactEquipType.TOMB)
        {
            var info = CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp", TextLoader.GetText("ARTIFACT_TOMB_NOACT"), string.Empty, null, Equip, "COM_CANCEL", "COM_OK");
        }
        else
        {
            Equip();
        }

    }

    private void Equip()
    {
        // Disabled at once so another click cannot start a second equip while this chain is
        // running.
        equipBtn.isEnabled = false;

        // SelectedSlot is set by ArtifactSlotView before this view opens. If that slot already
        // holds an artifact, it is unequipped first, and ChangeEquipOnChange then equips the
        // selection.
        if(artifactController.GetSlotData(ArtifactController.SelectedSlot).Data != null)
        {
            artifactController.UnEquipArtifact(ArtifactController.SelectedSlot, ChangeEquipOnChange);
        }
        else
        {
            artifactController.EquipArtifact(selectedItemId, ArtifactController.SelectedSlot, EquipOnChange);
        }

    }

    /// <summary>
    /// Runs after the unequip completes: the callers redraw, then the selected artifact is
    /// equipped, which ends in EquipOnChange.
    /// </summary>
    void ChangeEquipOnChange()
    {
        OnSetSlotSprite.Invoke();
        OnCharInfoSlotSprite.Invoke();
        LastSelectedObj.GetComponent<ArtifactInvenSlot>().EquipUI(true);

        artifactController.EquipArtifact(selectedItemId,ArtifactController.SelectedSlot, EquipOnChange);

    }

    /// <summary>
    /// Last step of the equip chain: the callers redraw, the slot shows as equipped, and the
    /// inventory closes.
    /// </summary>
    void EquipOnChange()
    {
        OnSetSlotSprite.Invoke();
        OnCharInfoSlotSprite.Invoke();
        LastSelectedObj.GetComponent<ArtifactInvenSlot>().EquipUI(true);

        Hide();
    }

    public void OnLvUpArtifact()
    {
        int lvUpGold = artifactController.GetArtifactLvUpGold(selectedItemId);
        int curPlayerGold = DataManager<InventoryManager>.Instance.Gold.Count;

        // Max level (zero cost): the click does nothing.
        if (lvUpGold == 0)
        {

            return;
        }
        if (lvUpGold > curPlayerGold)
        {

            var info = CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", RENLAVO.Language.TextLoader.GetText("COM_00005"), RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_NEEDGOLD_HEADER"), null, "COM_OK");
            return;
        }
        // The confirm popup is parented to the scene's UIRoot. Its button calls
        // ArtifactLvUpComplete.
        var popUp = Create("Prefab/ScenePrefab/Artifact/UIArtifactLevelUpPopUp", GameObject.FindObjectOfType<UIRoot>().transform) as ArtifactLevelUpPopUp;
        popUp.SetInfo(artifactController.GetLvUpUIData(selectedItemId), ArtifactLvUpComplete, selectedItemId);

    }

    void ArtifactLvUpComplete()
    {
        // The completion popup waits for the controller's callback, so it shows data taken after
        // the level-up.
        artifactController.ArtifactLevelUp(selectedItemId, ArtifactLvUpCompletePopUp);
    }

    void ArtifactLvUpCompletePopUp()
    {
        var popUp = Create("Prefab/ScenePrefab/Artifact/UIArtifactLevelUpComplete", GameObject.FindObjectOfType<UIRoot>().transform) as ArtifactLevelUpCompletePopUp;
        // Read again after the level-up, so the popup shows the new level and count.
        popUp.SetInfo(artifactController.GetLvUpUIData(selectedItemId), selectedItemId);

        // This view redraws first, then the callers behind it.
        RefreshUI();
        OnSetSlotSprite.Invoke();
        OnCharInfoSlotSprite.Invoke();
    }
}
