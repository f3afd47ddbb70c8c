/*
 * Runs the town screen. Awake wires the buttons to handlers, builds the controllers and sets the
 * first state of the name, profile image, post, artifact ticket, gift box and tomb indicators.
 * Start, which Unity calls after Awake, reopens the popups named by the static return type and
 * starts the gift box timer. Most buttons open a prefab popup under the scene's UIRoot, while the
 * tomb button first asks the server for tomb data. Gift box sprites are refreshed both by the
 * inventory change callback and by a coroutine that runs once a second, and the hive callbacks
 * near the end handle news, exit and purchase results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TownMainView : MonoPopupBehaviour
{

    public UIButton btnForge;
    public UIButton btnShop;
    public UIButton btnPlyerInfo;
    public UIButton btnDungeon;
    public UIButton btnInventory;
    public UIButton btnOption;
    public UIButton btnDungeonHero;
    public UIButton btnTomb;

    public UIButton btnGiftBox;
    public UIButton btnPost;

    public UITexture profileSprite;
    public UILabel userNameLabel;

    public UISprite spriteGiftBoxOn;
    public UISprite spriteGiftBoxOff;

    public UISprite spriteNewPost;

    public GameObject panelBlack;

    public UIButton btnPackage1;
    public UIButton btnPackage2;

    public UIButton btnNews;

    public UISprite postNewSprite;

    public UISprite artifactTicketSprite;

    public UIButton btnTestLoop;

    /// <summary>
    /// These controllers are created in Awake, and Start and every handler use them, so nothing
    /// here may run before Awake.
    /// </summary>
    private CharController charController;
    private DungeonController dungeonController;
    private InventoryController inventoryController;
    private ShopController shopController;
    private PostController  postController;
    /// <summary>
    /// Copied once from dungeonController in Awake and never written again. A change after Awake is
    /// not seen by OnChangeCurrency or OnButtonGiftBox.
    /// </summary>
    bool isGiftBoxOn = false;

    bool isPaused = true;


    public override void Start()
    {



        // The if has no braces, so it guards only the switch. When the quest summary reports a
        // notification, no popup is reopened and townType keeps its value, but the timers below
        // still start.
        if(!QuestNotifyCheck())
        switch (IngameDungeonContoller.townType)
        {
            // Returning with Worldmap stacks two popups: the world map, then the stage select
            // filled with the stage info for SelectedDungeonID.
            case IngameDungeonContoller.ReturnTownType.Worldmap:

                MonoPopupBehaviour.Create("Prefab/ScenePrefab/WorldMap/UIWorldMap", FindObjectOfType<UIRoot>().transform, null);

                // Resetting the static to Default means a later Start skips the switch unless
                // something sets a new return type.
                IngameDungeonContoller.townType = IngameDungeonContoller.ReturnTownType.Default;

                WorldMapStep2 d = MonoPopupBehaviour.Create("Prefab/ScenePrefab/WorldMap/UIStageSelect", FindObjectOfType<UIRoot>().transform, null) as WorldMapStep2;
                d.SetInfo(dungeonController.GetStageInfo(IngameDungeonContoller.SelectedDungeonID));
                break;

            case IngameDungeonContoller.ReturnTownType.Forge:
                // Opens two popups in order: the world map, then the forge.
                MonoPopupBehaviour.Create("Prefab/ScenePrefab/WorldMap/UIWorldMap", FindObjectOfType<UIRoot>().transform, null); MonoPopupBehaviour.Create("Prefab/ScenePrefab/Forge/UIForgeNew", FindObjectOfType<UIRoot>().transform, null);
                
                IngameDungeonContoller.townType = IngameDungeonContoller.ReturnTownType.Default;
                break;

            case IngameDungeonContoller.ReturnTownType.Tombmap:

                IngameDungeonContoller.townType = IngameDungeonContoller.ReturnTownType.Default;
              MonoPopupBehaviour.Create<TombMapview>("Prefab/ScenePrefab/TombRob/UITombScroll", FindObjectOfType<UIRoot>().transform);
        
                break;
        }

        // NextChargeGiftBoxTicketSeconds is read once here and becomes the fixed target that
        // GifBoxTimer compares with Time.realtimeSinceStartup.
        StartCoroutine(GifBoxTimer(charController.NextChargeGiftBoxTicketSeconds));
        // The black panel turned on in Awake is hidden one frame after Start.
        StartCoroutine(RemovePanelBlack());

        // The test button is shown only when the config switch is ON, and the automatic loop
        // starts with it.
        if (ConfigManager.Instance.m_eTestLoop == ConfigManager.SWITCH.ON)
        {
            btnTestLoop.gameObject.SetActive(true);
            StartCoroutine(InGameTestLoop());
        }
    }
    /// <summary>
    /// Waits 3 seconds, sets the static dungeon selection and the Default game type, then changes
    /// to the Dungeon scene. It runs once and does not repeat.
    /// </summary>
    IEnumerator InGameTestLoop()
    {
        yield return new WaitForSeconds(3.0f);
        IngameDungeonContoller.SelectedDungeonID = 20001;
        IngameDungeonContoller.gameType = IngameDungeonContoller.InGameType.Default;
        DDSceneManager.Instance.ChangeScene("Dungeon");
    }
    protected override void Awake()
    {
        base.Awake();
        // The language is set first so every text lookup in Awake and in the handlers uses the
        // player's language option.
        RENLAVO.Language.TextLoader.Language = PlayerOption.GetOption(PlayerOption.Option.Lang);

        // Each button gets one handler here. The tomb button's handler can be replaced further
        // down.
        btnForge.onClick.Add(new EventDelegate(OnButtonForge));
        btnShop.onClick.Add(new EventDelegate(OnButtonShop));
        btnPlyerInfo.onClick.Add(new EventDelegate(OnButtonMyInfo));
        btnDungeon.onClick.Add(new EventDelegate(OnButtonDungeon));
        btnInventory.onClick.Add(new EventDelegate(OnButtonInventory));
        btnOption.onClick.Add(new EventDelegate(OnButtonOption));

        btnDungeonHero.onClick.Add(new EventDelegate(OnButtonDungeonHero));
        btnTomb.onClick.Add(new EventDelegate(OnButtonTomb));
        btnGiftBox.onClick.Add(new EventDelegate(OnButtonGiftBox));

        btnPost.onClick.Add(new EventDelegate(OnButtonPost));

        //Add VIP, Package
        btnPackage1.onClick.Add(new EventDelegate(OnButtonPackage1));
        btnPackage2.onClick.Add(new EventDelegate(OnButtonPackage2));
        btnNews.onClick.Add(new EventDelegate(OnButtonNews));
        dungeonController = new DungeonController();
        charController = new CharController();
        shopController = new ShopController();
        postController = new PostController();
        // The black panel covers the screen while Awake builds the UI, and RemovePanelBlack turns
        // it off later.
        panelBlack.SetActive(true);
        // The indicator is hidden again at the end of Awake. Everything between runs in the same
        // frame except the profile image coroutine.
        NetTaskManager.instance.ShowLoadingIndicator(true);
        inventoryController = new InventoryController();
        Time.timeScale = 1.0f;

        userNameLabel.text = charController.Nickname;
        // The image loads in a coroutine, so it can arrive after Awake has returned and the
        // indicator is gone.
        StartCoroutine(DDResource.LoadHiveProfileImage(CharController.ProfileImage, profileSprite));

        FindObjectOfType<LobbyView>().SetUI();

        isGiftBoxOn = dungeonController.isGiftBoxOn;
        // The first call sets the gift box sprites from the current ticket. Subscribing afterwards
        // keeps them in step with later inventory changes until OnDisable removes the handler.
        OnChangeCurrency(inventoryController.GiftBoxTicket.IdNum, inventoryController.GiftBoxTicket.Count);
        inventoryController.SetOnChange(OnChangeCurrency);


        // A separate PostController gives the count here. It drives spriteNewPost, which is a
        // different sprite from the postNewSprite that OnPostNew and OnHideNewSprite toggle.
        PostController PC = new PostController();
        if (PC.GetPostCount() > 0)
            spriteNewPost.gameObject.SetActive(true);
        else
            spriteNewPost.gameObject.SetActive(false);


        // When artifact slot 0 is closed, the ticket sprite is not touched and keeps its prefab
        // state. When the slot is open, the sprite shows if any ticket is held or a free ticket is
        // available.
        if(DataManager<ArtifactManager>.Instance.IsSlotOpen(0))
        {
            if(inventoryController.ArtifactTicket.Count > 0 || shopController.IsFreeTicket())
            {
                artifactTicketSprite.gameObject.SetActive(true);
            }
            else
            {
                artifactTicketSprite.gameObject.SetActive(false);
            }
        }

        // IsTombOpen returns an int. With 0, Clear removes the OnButtonTomb handler added above
        // and puts the locked-message handler in its place. With 1, only the sprite changes. Any
        // other value leaves both the sprite and OnButtonTomb as they are.
        if(dungeonController.IsTombOpen()== 0)
        {
            btnTomb.gameObject.GetComponent<UISprite>().spriteName = "icon_gotombLocked";
            btnTomb.onClick.Clear();
            btnTomb.onClick.Add(new EventDelegate(OnButtonTombNotOpen));
            
        }
        
        if(dungeonController.IsTombOpen() == 1)
        {
            btnTomb.gameObject.GetComponent<UISprite>().spriteName = "icon_gotomb";
            
        }         


        NetTaskManager.instance.ShowLoadingIndicator(false);
    }


    /// <summary>
    /// Yielding null delays the hide by one frame after the coroutine starts.
    /// </summary>
    IEnumerator RemovePanelBlack()
    {
        yield return null;
        panelBlack.SetActive(false);
        
    }

    void OnButtonNews()
    {
        StartCoroutine(ShowNews());
    }


    /// <summary>
    /// On Android and iPhone it first requests a check page. Any other platform, or a request
    /// error, shows the network error alert instead of the news.
    /// </summary>
    IEnumerator ShowNews()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            WWW www = new WWW("https://hub.qpyou.cn/check.php");
            yield return www;

            // An empty error counts as reachable. The loading indicator shown here is hidden by
            // onPromotionViewCB when the news view reports back.
            if (string.IsNullOrEmpty(www.error))
            {
                NetTaskManager.instance.ShowLoadingIndicator(true);
                hive.Promotion.showPromotion(hive.PromotionType.NEWS, true, onPromotionViewCB);
            }
            else
            {
                CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", RENLAVO.Language.TextLoader.GetText("ERROR_NETWORK_CONNECT_HEADER") , "", null, "COM_OK");
            }
        }
        else
        {
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", RENLAVO.Language.TextLoader.GetText("ERROR_NETWORK_CONNECT_HEADER"), "" , null, "COM_OK");
        }
    }

    /// <summary>
    /// The callback only logs the result and hides the indicator, whatever the result or event
    /// type.
    /// </summary>
    public void onPromotionViewCB(hive.ResultAPI result, hive.PromotionEventType promotionEventType)
    {
        hive.Logger.log("TownMainView.onPromotionViewCB() Callback\n" + "result = " + result.toString() + "\n");
        NetTaskManager.instance.ShowLoadingIndicator(false);
    }


    /// <summary>
    /// Both package buttons open the same prefab and differ only in PackageType. OnNewSprite lets
    /// the popup turn on postNewSprite.
    /// </summary>
    void OnButtonPackage2()
    {
        PackagePopupView PPP = MonoPopupBehaviour.Create<PackagePopupView>("Prefab/ScenePrefab/Common/UIPackagePopUp", FindObjectOfType<UIRoot>().transform);
        PPP.Set(PackagePopupView.PackageType.Senior);
        PPP.OnNewSprite = OnPostNew;
    }
    void OnButtonPackage1()
    {
        PackagePopupView PPP = MonoPopupBehaviour.Create<PackagePopupView>("Prefab/ScenePrefab/Common/UIPackagePopUp", FindObjectOfType<UIRoot>().transform);
        PPP.Set(PackagePopupView.PackageType.Default);
        PPP.OnNewSprite = OnPostNew;

    }

    

    /// <summary>
    /// Each package button is shown only when its spot shop exists. With quest info, Default also
    /// needs Order above 1 and Senior needs Order above 14. For example, Order 10 with both shops
    /// present shows btnPackage1 and hides btnPackage2. With no quest info, only the shop check
    /// applies.
    /// </summary>
    public void CheckPackageIcon()
    {
        QuestController QC = new QuestController();
        MainQuestUIData MainQuestInfo = QC.GetMainQuestInfo();
        ShopController SC = new ShopController();    
        
        if(MainQuestInfo != null)
        {
            if (MainQuestInfo.Order > 1 && SC.GetSpotShop(PackagePopupView.PackageType.Default) != null)
            {
                btnPackage1.gameObject.SetActive(true);
            }
            else
            {
                btnPackage1.gameObject.SetActive(false);
            }

            if (MainQuestInfo.Order > 14 && SC.GetSpotShop(PackagePopupView.PackageType.Senior) != null)
            {
                btnPackage2.gameObject.SetActive(true);
            }
            else
            {
                btnPackage2.gameObject.SetActive(false);
            }
        }
        else
        {
            if (SC.GetSpotShop(PackagePopupView.PackageType.Default) != null)
            {
                btnPackage1.gameObject.SetActive(true);
            }
            else
            {
                btnPackage1.gameObject.SetActive(false);
            }

            if (SC.GetSpotShop(PackagePopupView.PackageType.Senior) != null)
            {
                btnPackage2.gameObject.SetActive(true);
            }
            else
            {
                btnPackage2.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Removes the handler that Awake subscribed, so the inventory controller no longer calls into
    /// a disabled view.
    /// </summary>
    void OnDisable()
    {
        inventoryController.RemoveOnChange(OnChangeCurrency);
    }


    /// <summary>
    /// With the gift box on, only the currency with id 301 changes the sprites. Count 2 shows the
    /// on sprite, and count 0 or below shows the off sprite. Other ids are ignored. With the gift
    /// box off, the off sprite is forced whatever the id.
    /// </summary>
    private void OnChangeCurrency(int idNum, int count)
    {
        if (isGiftBoxOn)
        {
            if (idNum == 301)
            {
                spriteGiftBoxOn.gameObject.SetActive(count > 0);
                spriteGiftBoxOff.gameObject.SetActive(count <= 0);
            }
        }
        else
        {
            spriteGiftBoxOn.gameObject.SetActive(false);
            spriteGiftBoxOff.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Empty close callback handed to the forge popup.
    /// </summary>
    void ForgeCloseCallback()
    {
    }

    void OnButtonForge()
    {
        PlaySoundCloseButton();

        MonoPopupBehaviour.Create("Prefab/ScenePrefab/Forge/UIForgeNew", FindObjectOfType<UIRoot>().transform, new Action(ForgeCloseCallback));
       
    }
    void OnButtonShop()
    {
        
        PlaySoundCloseButton();

        // The shop opens on the artifact tab, and its OnNewSprite can turn on postNewSprite.
        ShopView SV = MonoPopupBehaviour.Create<ShopView>("Prefab/ScenePrefab/Shop/UIPanelShopView", FindObjectOfType<UIRoot>().transform);
        SV.StartWith = ShopView.TAB.ARTIFACT;
        SV.OnNewSprite = OnPostNew;
    }
    void OnButtonInventory()
    {

        PlaySoundCloseButton();

        MonoPopupBehaviour.Create("Prefab/ScenePrefab/Inventory/UIInventoryPopup", FindObjectOfType<UIRoot>().transform, null);
    }
    void OnButtonMyInfo()
    {
        PlaySoundCloseButton();

        MonoPopupBehaviour.Create("Prefab/ScenePrefab/CharInfo/UICharInfo", FindObjectOfType<UIRoot>().transform, null);
    }
    void OnButtonDungeon()
    {
        PlaySoundCloseButton();
        MonoPopupBehaviour.Create<WorldMapView>("Prefab/ScenePrefab/WorldMap/UIWorldMap", FindObjectOfType<UIRoot>().transform, null);
    }
    void OnButtonPost()
    {
        PlaySoundCloseButton();
        PostView pv = MonoPopupBehaviour.Create<PostView>("Prefab/ScenePrefab/Post/UIPostBox", FindObjectOfType<UIRoot>().transform, null);
        // The post box can hide postNewSprite through OnHideNewSprite.
        pv.OnNewHide = OnHideNewSprite;
    }

    void OnHideNewSprite()
    {
        postNewSprite.gameObject.SetActive(false);
    }

    void OnPostNew()
    {
        postNewSprite.gameObject.SetActive(true);
    }

    /// <summary>
    /// A count of 0 means "read the inventory", so the sprite follows the held artifact tickets.
    /// Any other count is trusted as passed. For example, 3 shows the sprite, while -1 shows it
    /// only if a free ticket is available. Nothing happens while slot 0 is closed.
    /// </summary>
    public void ArtifactNewSprite(int count = 0)
    {
        if(DataManager<ArtifactManager>.Instance.IsSlotOpen(0))
        {
            if(count == 0)
            {
                if (shopController.IsFreeTicket() || inventoryController.ArtifactTicket.Count > 0)
                {
                    artifactTicketSprite.gameObject.SetActive(true);
                }
                else
                {
                    artifactTicketSprite.gameObject.SetActive(false);
                }
            }
            else
            {
                if(shopController.IsFreeTicket() || count > 0)
                {
                    artifactTicketSprite.gameObject.SetActive(true);
                }
                else
                {
                    artifactTicketSprite.gameObject.SetActive(false);
                }
            }
        }
    }

    void OnButtonTomb()
    {
        PlaySoundCloseButton();
        
        EnterTombReqPacket packet = new EnterTombReqPacket();
        NetTask<EnterTombReqPacket, EnterTombResPacket> task = new NetTask<EnterTombReqPacket, EnterTombResPacket>();
        // The request packet carries no fields. The reply goes to OnEnterSuccess or OnEnterFail.
        task.Request(packet, OnEnterSuccess, OnEnterFail);
    }

    /// <summary>
    /// Stores the returned tomb data in both the DungeonManager and the controller, plus the static
    /// reset timestamp, before opening any tomb popup that may read them.
    /// </summary>
    void OnEnterSuccess(EnterTombResPacket obj)
    {
        DataManager<DungeonManager>.Instance.TombData = obj.returnData.currentTombData;
        DungeonController.GetTombInitTimestamp = obj.returnData.remainingTombResetTimestamp;
        dungeonController.SetTombData(obj.returnData.currentTombData);
        // A current_level above 0 means a run is in progress, so the map opens. Otherwise the
        // difficulty selection opens first.
        if (obj.returnData.currentTombData.current_level > 0)
        {
            MonoPopupBehaviour.Create<TombMapview>("Prefab/ScenePrefab/TombRob/UITombScroll", FindObjectOfType<UIRoot>().transform);
        }
        else
            MonoPopupBehaviour.Create<TombDifficultySelect>("Prefab/ScenePrefab/TombRob/UITombDifficultySelectPoPUP", FindObjectOfType<UIRoot>().transform);
    }

    /// <summary>
    /// Logs the failure and shows the server's message and code in the network alert.
    /// </summary>
    void OnEnterFail(ResponseResult obj)
    {
        DDDebug.Log(obj);

        NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code, null);
    }

    void OnButtonGiftBox()
    {
        PlaySoundCloseButton();

        // With the gift box off, no purchase is tried, and an alert shows the controller's
        // message.
        if (isGiftBoxOn)
        {
            // A fresh ShopController is created for the purchase. This local variable hides the
            // field of the same name.
            var shopController = new ShopController();
            shopController.PurchaseGiftBox(true, item =>
            {
                if (item == null)   // 시간이 안됐음.
                {
                    var popup = MonoPopupBehaviour.Create<GiftBoxPopup>("Prefab/ScenePrefab/Common/UIRetentionBox_PopUp", FindObjectOfType<UIRoot>().transform);
                    var temp = ItemFactory.Create(ConfigManager.Instance.Option.giftBoxCurrencyType, ConfigManager.Instance.Option.giftBoxCurrencyAmount);
                    // The countdown and the config reward are shown. OnChangeCurrency is passed so
                    // the popup can update the gift box sprites.
                    popup.SetUI(temp, charController.NextChargeGiftBoxTicketSeconds, OnChangeCurrency);
                }
                else
				{
                    var popup = MonoPopupBehaviour.Create<GiftBoxPopup>("Prefab/ScenePrefab/Common/UIRetentionBox_PopUp", FindObjectOfType<UIRoot>().transform);
                    popup.SetUI(item);
                    // StopAllCoroutines stops every coroutine on this behaviour, including the
                    // test loop and a pending RemovePanelBlack. It clears the old timer so only
                    // the new one, with the fresh NextChargeGiftBoxTicketSeconds, keeps running.
                    StopAllCoroutines();
                    StartCoroutine(GifBoxTimer(charController.NextChargeGiftBoxTicketSeconds));
                }
            });
        }
		else
        {
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", dungeonController.GetGiftBoxOnMessage(), RENLAVO.Language.TextLoader.GetText("GIFTBOX_NOTYET_HEADER"), null, "COM_OK");        
        }
    }

    /// <summary>
    /// Returns false when no QuestSummaryView exists among the children, so Start then goes ahead
    /// with the return popups.
    /// </summary>
    bool QuestNotifyCheck()
    {
        var dlgQuest = GetComponentInChildren<QuestSummaryView>();

        if (dlgQuest != null)
            return dlgQuest.QuestNotifyCheck();

        return false;
    }

    /// <summary>
    /// Deletes the saved files, re-initializes the managers, saves the player options and cleans up
    /// resources, in that order, so the options saved are the freshly initialized ones.
    /// </summary>
    void OnButtonReset()
    {
        PlaySoundCloseButton();

        RemoveSaveFile();

        InitializeManagers();

        PlayerOption.Save();

        DDResource.GabageClean();
    }

    /// <summary>
    /// Deletes each manager's save file and the player options file.
    /// </summary>
    public static void RemoveSaveFile()
    {
        DataManager<ArtifactManager>.RemoveFile();
        DataManager<CharManager>.RemoveFile();
        DataManager<DungeonManager>.RemoveFile();
        DataManager<ForgeManager>.RemoveFile();
        DataManager<InventoryManager>.RemoveFile();
        PlayerOption.RemoveFile();
        DataManager<QuestManager>.RemoveFile();
        DataManager<ShopManager>.RemoveFile();
    }

    /// <summary>
    /// PostManager is initialized here as well, although RemoveSaveFile has no PostManager line.
    /// </summary>
    public static void InitializeManagers()
    {
        DataManager<ArtifactManager>.Instance.Initialize();
        DataManager<CharManager>.Instance.Initialize();
        DataManager<DungeonManager>.Instance.Initialize();
        DataManager<ForgeManager>.Instance.Initialize();
        DataManager<InventoryManager>.Instance.Initialize();
        PlayerOption.Initialize();
        DataManager<PostManager>.Instance.Initialize();
        DataManager<QuestManager>.Instance.Initialize();
        DataManager<ShopManager>.Instance.Initialize();
    }

    /// <summary>
    /// Shows the exit promotion and returns false at once. Quitting happens only inside the
    /// callback.
    /// </summary>
    public override bool OnBackPressed()
    {

        PlaySoundCloseButton();

        hive.Promotion.showExit(
            (hive.ResultAPI result, hive.PromotionEventType promotionEventType) =>
            {
                // On an error result, a confirm popup appears whose OK action calls Exit. On
                // success, the app quits only if the event is EXIT, and any other event type
                // leaves it running.
                if (result.errorCode != hive.ResultAPI.ErrorCode.SUCCESS)
                {
                    CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp",
                                         RENLAVO.Language.TextLoader.GetText("COM_EXIT"),
                                         RENLAVO.Language.TextLoader.GetText("COM_NOTI"),
                                         null,
                                         () => { Exit(); },
                                         "COM_CANCEL", "COM_OK");
                }
                else
                {
                    if (promotionEventType == hive.PromotionEventType.EXIT)
                    {
                        Exit();
                    }
                }
            });
        return false;
    }

    public static void Exit()
    {
        Application.Quit();
    }

    void OnButtonOption()
    {
        PlaySoundCloseButton();
        var popup = MonoPopupBehaviour.Create<OptionPopupView>("Prefab/ScenePrefab/Town/UIOptionPopUp", FindObjectOfType<UIRoot>().transform);
        popup.SetUI(profileSprite, ConfigManager.Instance.hiveID);
    }

    void OnButtonDungeonHero()
    {
        PlaySoundCloseButton();

        MonoPopupBehaviour.Create("Prefab/ScenePrefab/WorldMap/UIDungeonEnterPopUp", FindObjectOfType<UIRoot>().transform, null);
    }

    /// <summary>
    /// Fills the TOMB_OPEN_DES format with the localized dungeon name as {0} and the stage number
    /// as {1}.
    /// </summary>
    void OnButtonTombNotOpen()
    {
        string dungeonName = RENLAVO.Language.TextLoader.GetText(dungeonController.GetTombOpenDungeon());
        string stageNum = dungeonController.GetTombOpenStageNum().ToString();
        CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", string.Format(RENLAVO.Language.TextLoader.GetText("TOMB_OPEN_DES"), dungeonName, stageNum), RENLAVO.Language.TextLoader.GetText("TOMB_OPEN_HEADER") , null, "COM_OK");
    }


    /// <summary>
    /// destTime is a fixed number of seconds measured against Time.realtimeSinceStartup. For
    /// example, with destTime 600 at 601 seconds, time is -1, so a ticket is added, but only while
    /// none is held. The sprites are then refreshed every pass.
    /// </summary>
    IEnumerator GifBoxTimer(int destTime)
    {
        while (true)
        {
            var time = destTime - Time.realtimeSinceStartup;
            if (time < 0 && inventoryController.GiftBoxTicket.Count == 0)
            {
                charController.IncreaseGiftboxTicket();
            }

            OnChangeCurrency(inventoryController.GiftBoxTicket.IdNum, inventoryController.GiftBoxTicket.Count);
            // WaitForSecondsRealtime ignores Time.timeScale, so the check runs every real second
            // even if the game is slowed.
            yield return new WaitForSecondsRealtime(1f);
        }
    }


    /// <summary>
    /// On success the purchase starts, and onIAPPurchaseCB later hides the indicator. On failure
    /// the indicator is hidden here.
    /// </summary>
    public void onIAPCheckPromotePurchaseCB(hive.ResultAPI result, string gamePid)
    {
        DDDebug.Log("onIAPCheckPromotePurchaseCB() CallbackResult = " + result.toString() + "\n");

        // 검증 성공

        if (result.isSuccess() == true)
        {
            hive.IAP.purchase(gamePid, onIAPPurchaseCB);
        }
        else
        {
            NetTaskManager.instance.ShowLoadingIndicator(false);
            return;
        }
    }


    /// <summary>
    /// Only the failure branch acts: it hides the indicator and shows the not-qualified popup.
    /// </summary>
    public void onIAPShopInfo(hive.ResultAPI result, hive.IAPShop iapShop, int balance)
    {
        if (result.errorCode == hive.ResultAPI.ErrorCode.SUCCESS)
        {


        }
        else
        {
            DDDebug.Log("HIVELOG shopInfo ShowLoadingIndicator false");
            NetTaskManager.instance.ShowLoadingIndicator(false);
            //팝업띄우기
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp"
                                  , RENLAVO.Language.TextLoader.GetText("ERROR_NOT_QUALIFIED_DES")
                                  , RENLAVO.Language.TextLoader.GetText("ERROR_NOT_QUALIFIED_HEADER"), null, "COM_OK");

            return;
        }


    }



    /// <summary>
    /// The indicator is hidden first, so every result path below, including the restore, runs
    /// without it.
    /// </summary>
    public void onIAPPurchaseCB(hive.ResultAPI result, hive.IAPProduct iapProduct, string iapTransactionId)
    {
        NetTaskManager.instance.ShowLoadingIndicator(false);
        DDDebug.Log("ShopGemBox.onIAPPurchaseCB() Callback\n" + "result = " + result.toString() + "\n");

        // 성공시
        if (result.errorCode == hive.ResultAPI.ErrorCode.SUCCESS)
        {


            //감사합니다.
            //우편함 확인해주세요.
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp"
                                  , RENLAVO.Language.TextLoader.GetText("SYSTEM_POSTBOX_GUIDE"), "", null, "COM_OK");

            postController.RefreshPostTask();

            return;
        }
        //실패시

        if (result.errorCode != hive.ResultAPI.ErrorCode.CANCELED)
        {
            // NEED_RESTORE triggers a restore. Its success shows the post box guide and refreshes
            // posts, the same as a normal success.
            if (result.errorCode == hive.ResultAPI.ErrorCode.NEED_RESTORE)
            {

                //비정상 종료 복구 시도
                hive.IAP.restore((hive.ResultAPI res, List<hive.IAPProduct> productList, List<string> transactionIdList) =>
                {
                    if (res.errorCode == hive.ResultAPI.ErrorCode.SUCCESS)
                    {
                        //확인 메세지 , 우편으로 보냈어요.


                        CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp"
                                             , RENLAVO.Language.TextLoader.GetText("SYSTEM_POSTBOX_GUIDE"), "", null, "COM_OK");

                        postController.RefreshPostTask();
                    }
                    else
                    {
                        //HIVE オルガナイズツールの不具合のため、しばらく后にやり直してください
                        CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp"
                                            , RENLAVO.Language.TextLoader.GetText("ERROR_TEMPORARY")

                                            , "", null, "COM_OK");

                    }


                });

                return;

            }

            //HIVE オルガナイズツールの不具合のため、しばらく后にやり直してください
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp"
                                      , RENLAVO.Language.TextLoader.GetText("ERROR_TEMPORARY")
                                      , "", null, "COM_OK");
            return;
        }
    }

    /// <summary>
    /// isPaused becomes true on pause and false on the first resume after it. Nothing else in the
    /// class reads it.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            isPaused = true;
        }
        else
        {
            if (isPaused)
            {
                isPaused = false;
            }    
        }
    }
}
