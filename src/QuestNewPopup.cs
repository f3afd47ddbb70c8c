/*
 * Shows the current main quest or one sub quest, with its request list, its reward slots and, for
 * sub quests, a step bar, and handles the complete and give-up buttons. SetMainQuestUI or
 * SetSubQuestUI records the shown kind in questType. Refresh is registered with the
 * QuestController in Awake and removed in OnDestroy, and it redraws that kind on each change. A
 * main-quest clear runs through ClearMainQuest, a result popup, optional key and package popups,
 * then CompleteMainQuest and a redraw. Sub-quest completion or give-up is reported through the
 * SetFinishCallback action.
 */
using hive;
using UnityEngine;
using System.Collections.Generic;
using RENLAVO.Language;

public class QuestNewPopup : MonoPopupBehaviour
{
    public enum QuestType { MAIN, SUB}

    protected QuestController questController;
    protected InventoryController invenController;

    public UITexture textureQuest;
    public UILabel description;
    public UILabel heroNameLabel;
    public GameObject questScrollView;
    public UIWidget buttomBoxWidget;
    public UISprite contentBackground;
    public UIGrid rewardGrid;
    public UIButton buttonComplete;

    public UILabel listTitle;
    public UILabel buttonLabel;

    public UILabel stepLabel;
    public UILabel finalRewardCountLabel;
    public UIButton buttonGiveup;

    public GameObject[] progressStep = new GameObject[5];
    public GameObject stepObject;
    public GameObject spriteShadow;
    /// <summary>
    /// Starts as a no-op, so reports made before SetFinishCallback do nothing.
    /// </summary>
    private System.Action<DDError> finshCallback = (t) => { };

    protected override void Awake()
    {
        base.Awake();
        questController = new QuestController();
        invenController = new InventoryController();

        buttonComplete.onClick.Add(new EventDelegate(QuestClear));
        buttonGiveup.onClick.Add(new EventDelegate(GiveUpThisQuest));

        questController.SetOnChange(Refresh);

        // The give-up button and step bar stay hidden until SetSubQuestUI shows them;
        // SetMainQuestUI hides them again.
        buttonGiveup.gameObject.SetActive(false);
        stepObject.SetActive(false);
    }

    public override void Start()
    {
        // Every tweener under the complete button is rewound and enabled, so its animation plays
        // from the start when the popup opens.
        UITweener[] cp = buttonComplete.GetComponentsInChildren<UITweener>();
        foreach (UITweener c in cp)
        {
            c.ResetToBeginning();
            c.enabled = true;
        }
    }

    private void Refresh()
    {
        // Change notifications that arrive while the popup is inactive are dropped; nothing
        // redraws until a Set method is called again.
        if (!gameObject.activeSelf)
        {
            return;
        }

        switch (questType)
        {
            case QuestType.MAIN:
                SetMainQuestUI();
            break;
            case QuestType.SUB:
                // The sub case reuses the uiData stored by the last SetSubQuestUI call, so that
                // call must have happened first.
                SetSubQuestUI(uiData);
                break;
        }
    }
    void OnDestroy()
    {
        questController.RemoveOnChange(Refresh);
    }

    public void SetFinishCallback(System.Action<DDError> action)
    {
        finshCallback = action;
    }

    /// <summary>
    /// uiData and questType hold what Refresh needs to redraw the same view.
    /// </summary>
    private QuestSummarySubUIData uiData;
    private QuestType questType;

    public void SetMainQuestUI()
    {
        questType = QuestType.MAIN;
        buttonGiveup.gameObject.SetActive(false);
        stepObject.SetActive(false);

        listTitle.text = TextLoader.GetText("MAINQUEST_FRAME_LIST");
        buttonLabel.text = TextLoader.GetText("BTN_004");

        MainQuestUIData data = questController.GetMainQuestInfo();
        // With no current main quest, only the title and button texts change; the hero, lists and
        // button keep their earlier state.
        if (data == null) { return; }

        textureQuest.mainTexture = DDResource.LoadHeroTexture(data.HeroNum.ToString());
        heroNameLabel.text = questController.GetHeroName(data.HeroNum);
        description.text = TextLoader.GetText(data.DialogueSuggest);

        CreateRequestUI(data.RequestList);
        CreateRewardUI(data.RewardList);

        // The complete button is usable only when IsMainQuestAllClear reports true.
        if (!questController.IsMainQuestAllClear())
        {
            buttonComplete.isEnabled = false;
        }
        else
        {
            buttonComplete.isEnabled = true;
        }
        spriteShadow.SetActive(false);
    }

    public void SetSubQuestUI(QuestSummarySubUIData data)
    {
        uiData = data;
        questType = QuestType.SUB;
        buttonGiveup.gameObject.SetActive(true);
        stepObject.SetActive(true);

        listTitle.text = TextLoader.GetText("SUBQUEST_FRAME_LIST");
        buttonLabel.text = TextLoader.GetText("BTN_002");

        SubQuestUIData subQuestdata = questController.GetSubQuestInfo(uiData.UID);
        SubQuestMemberUIData memberdata = subQuestdata.QuestMember;

        textureQuest.mainTexture = DDResource.LoadHeroTexture(subQuestdata.HeroNum.ToString());
        heroNameLabel.text = questController.GetHeroName(subQuestdata.HeroNum);

        description.text = TextLoader.GetText(memberdata.DialogueSuggest);

        CreateRequestUI(memberdata.RequestItems);
        CreateRewardUI(memberdata.RewardItems);

        foreach (GameObject go in progressStep)
        {
            go.SetActive(false);
        }
        // The controller's step is shown minus one: currStep 3 with maxStep 5 gives "2/5" and
        // turns on progressStep[0] and [1].
        int currStep = questController.GetSubQuestStep(uiData.UID);
        int maxStep = questController.GetSubQuestStepMax(subQuestdata.IdNum);
        stepLabel.text = string.Format("{0}/{1}", currStep-1, maxStep);

        for (int idx = 0; idx < currStep-1; ++idx)
        {
            progressStep[idx].gameObject.SetActive(true);

            // Each filled segment gets an equal integer share of the parent sprite width: a
            // 500-wide bar with maxStep 5 gives 100 per segment.
            int objWidth = progressStep[idx].transform.parent.GetComponent<UISprite>().width / maxStep;
            progressStep[idx].GetComponent<UISprite>().width = objWidth;

            if (idx > 0)
            {
                // Each segment after the first is placed from the previous one, stepping by width
                // minus 8 so that neighbours overlap by 8. With width 100 and the first segment at
                // x 0, the second sits at 92.
                progressStep[idx].transform.localPosition = new Vector3(progressStep[idx - 1].transform.localPosition.x + objWidth - 8, 0, 0);
            }
        }

        finalRewardCountLabel.text = subQuestdata.SuccessPoint.ToString();

        if (questController.IsSubQuestAllClear(subQuestdata))
        {
            buttonComplete.isEnabled = true;
        }
        else
        {
            buttonComplete.isEnabled = false;
        }

        spriteShadow.SetActive(true);
    }

    private void CreateRequestUI(QuestUIData[] questArray)
    {
        DDResource.DestroyChildren(questScrollView.transform);

        // The prefab is loaded here only to read its widget height, which is used as the spacing
        // between request boxes.
        GameObject prefab = Resources.Load("Prefab/ScenePrefab/Quest/UISpriteQuestSlotBox") as GameObject;

        int y = 0; // 기준 좌표

        int boxWidth = prefab.GetComponent<UIWidget>().height;
        y -= boxWidth * questArray.Length; // 제일 밑에꺼 y좌표

        // The background height covers all boxes, the bottom widget and 10 extra per entry. With
        // box height 100, 3 entries and a bottom height of 200, it is 300 + 200 + 30 = 530.
        int scrollSpace = -y + buttomBoxWidget.height + (10 * questArray.Length);
        contentBackground.height = (scrollSpace);

        // Boxes are centred on y 0. With height 100 and 3 entries the start is 50 * 2 = 100, so
        // boxes land at 100, 0 and -100. boxWidth / 2 is integer division, so an odd height rounds
        // down.
        int createBoxPos = boxWidth / 2 * (questArray.Length - 1);
        for ( int i = 0; i < questArray.Length; ++i)
        {
            GameObject cloneObj = DDResource.Instantiate(questScrollView, "Prefab/ScenePrefab/Quest/UISpriteQuestSlotBox");
            cloneObj.transform.localPosition = new Vector3(0, createBoxPos, 0);
            cloneObj.GetComponent<QuestSlotBox>().SetInfo(questArray[i]);

            createBoxPos -= boxWidth;
        }
    }

    private void CreateRewardUI(RewardData[] rewardArray)
    {
        DDResource.DestroyChildren(rewardGrid.transform);

        foreach (RewardData data in rewardArray)
        {
            // Every reward gets a size-90 slot before its type is checked, so a reward of any
            // other type gets a slot that SetItem is never called on.
            GameObject cloneObj = DDResource.Instantiate(rewardGrid.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems");
            cloneObj.GetComponent<InventoryItem>().SetItemSize(90);
            if (data.Type == RewardData.RewardType.Item)
            {
                ItemBaseUIData item = invenController.GetItemUIData(data.IDNum, data.Count);
                cloneObj.GetComponent<InventoryItem>().SetItem(item, InventoryItem.ItemType.reward);
            }
            else if (data.Type == RewardData.RewardType.StageKey)
            {
                ItemBaseUIData item = invenController.GetItemUIData(104);
                DungeonController dungeonController = new DungeonController();
                DungeonUIData dungeonData = dungeonController.GetStageInfo(data.IDNum);
                string floorInfo = string.Format("{0}-{1}", dungeonData.DungeonNum, dungeonData.FloorNum);
                cloneObj.GetComponent<InventoryItem>().SetItem(item, InventoryItem.ItemType.itemKey, floorInfo);
            }
            else if (data.Type == RewardData.RewardType.Artifact)
            {
                ItemBaseUIData data_ = new ArtifactController().GetArtifactItemUI(data.IDNum, data.Count);
                cloneObj.GetComponent<InventoryItem>().SetItem(data_, InventoryItem.ItemType.reward);
            }
            rewardGrid.Reposition();

        }
    }

    private void QuestClear()
    {
        PlaySoundCloseButton();

        switch (questType)
        {
            case QuestType.MAIN:
                // ClearMainQuest is given ShowCompletePopup as its callback. The button is
                // disabled at once so that a second press cannot start another clear.
                questController.ClearMainQuest(ShowCompletePopup);
                buttonComplete.isEnabled = false;
                break;
            case QuestType.SUB:
                SubQuestUIData data = questController.GetSubQuestInfo(uiData.UID);
                // If the sub quest is not fully cleared, the press only plays the sound.
                if (questController.IsSubQuestAllClear(data))
                {
                    DDDebug.Log("ALL CLEAR");
                    if (questController.IsLastSubQuest(uiData.UID))
                    {
                        // For the last sub quest, the result popup's callback opens the final
                        // reward popup with the same data, the finish callback gets SubQuestDone,
                        // and this popup hides.
                        QuestCompletePopup successPopup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Quest/UIQuestReward_CompletePopUp", FindObjectOfType<UIRoot>().transform, () => OpenFinalResultPopup(data)) as QuestCompletePopup;
                        successPopup.SetInfo(data);
                        finshCallback(DDError.SubQuestDone);
                        Hide();
                    }
                    else
                    {
                        // Otherwise the result popup's callback is Refresh, so this view redraws
                        // from the controller's state, and the finish callback gets Success.
                        QuestCompletePopup successPopup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Quest/UIQuestReward_CompletePopUp", FindObjectOfType<UIRoot>().transform, Refresh) as QuestCompletePopup;
                        successPopup.SetInfo(data);
                        finshCallback(DDError.Success);
                    }
                }
                break;
        }
   }

    /// <summary>
    /// Shows a popup for the last key in keyList and removes that key; the popup's callback is
    /// ClearDone. An empty list goes straight to ClearDone.
    /// </summary>
    private void ShowKeyRewardPopup(List<int> keyList)
    {
        if(keyList.Count > 0)
        {
            KeyRewardEffect popup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Common/UIKeyRewardPopup", FindObjectOfType<UIRoot>().transform, () => ClearDone()) as KeyRewardEffect;
            popup.SetInfo(keyList[keyList.Count - 1]);
            keyList.RemoveAt(keyList.Count - 1);
        }
        else
        {
            ClearDone();
        }
        
    }


    void ShowCompletePopup(bool isLastQuest)
    {
        System.Action popCallback;

        // Collects the IDNum of each stage-key reward of the current main quest, in reward order.
        List<int> keyList = new List<int>();

        foreach(RewardData reward in questController.GetMainQuestInfo().RewardList)
        {
            if(reward.Type == RewardData.RewardType.StageKey)
            {
                keyList.Add(reward.IDNum);
            }
        }

        if(keyList.Count > 0)
        {
            popCallback = () => ShowKeyRewardPopup(keyList);
        }
        else
        {
            popCallback = () => ClearDone();
        }

        // For the last quest, Hide is appended to the same delegate, so it runs after the
        // key-popup or ClearDone step whenever the callback is invoked.
        if(isLastQuest)
        {
            popCallback += () => {Hide();};
        }
        QuestCompletePopup successPopup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Quest/UIQuestReward_CompletePopUp", FindObjectOfType<UIRoot>().transform, popCallback) as QuestCompletePopup;
        successPopup.SetInfo(questController.GetMainQuestInfo());
    }

    void ClearDone()
    {
        ShopController shopController = new ShopController();
        // The order is read before CompleteMainQuest runs. Order 10 asks for a review, and orders
        // 2 and 14 open a package popup only when GetSpotShop returns a shop for that package
        // type.
        int idx = questController.GetCurrentQuestOrder();
        
        if (idx == 10)
        {
            Promotion.showReview((result, tpe) =>
            {
            });
        }
        else if (idx == 2 && shopController.GetSpotShop(PackagePopupView.PackageType.Default) != null)
        {
            PackagePopupView popView = MonoPopupBehaviour.Create<PackagePopupView>("Prefab/ScenePrefab/Common/UIPackagePopUp", FindObjectOfType<UIRoot>().transform);
            popView.Set(PackagePopupView.PackageType.Default);
        }
        else if (idx == 14 && shopController.GetSpotShop(PackagePopupView.PackageType.Senior) != null)
        {
            PackagePopupView popView = MonoPopupBehaviour.Create<PackagePopupView>("Prefab/ScenePrefab/Common/UIPackagePopUp", FindObjectOfType<UIRoot>().transform);
            popView.Set(PackagePopupView.PackageType.Senior);
        }

        // Quest completion and the redraw follow whichever offer was opened, and they also run
        // when none was.
        questController.CompleteMainQuest();
        Refresh(); 
    }

    void OpenFinalResultPopup(SubQuestUIData data)
    {
        DDDebug.Log("FINISH!!!!");
        SubQuestRewardFinalPopup successPopup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Quest/UISubQuest_RewardFinalPopUp", FindObjectOfType<UIRoot>().transform) as SubQuestRewardFinalPopup;
        successPopup.SetInfo(data);
    }

    void GiveUpThisQuest()
    {
        PlaySoundCloseButton();

        // Only the action passed after null hides this popup and reports SubQuestGiveup through
        // the finish callback.
        CommonAlertPopUp popup = CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp"
            , TextLoader.GetText("QUESTGIVEUP_02"), TextLoader.GetText("QUESTGIVEUP_01"), null, () =>
            {
                Hide();
                finshCallback(DDError.SubQuestGiveup);
            }, "COM_CANCEL", "COM_OK");
    }
}
