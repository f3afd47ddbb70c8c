/*
 * Runs the title screen's startup chain: splash screens, Hive setup, maintenance notice, CDN
 * lookup, DLC version check and download, Hive and game-server login, nickname and user info, and
 * finally the start button that loads the town scene. Each stage is a coroutine that clears a bool
 * flag, fires an asynchronous request whose callback sets that flag, polls it once per frame and
 * then starts the next stage, so a callback that never sets its flag halts the chain at that
 * stage. Most failures end in an alert whose OK quits the application. In the editor the Hive
 * steps reduce to a one-frame yield, and with test-loop mode on a shorter chain skips Hive and
 * login entirely.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using hive;
using Language = RENLAVO.Language;

public class TitleView : MonoPopupBehaviour
{
    public GameObject galrarexSplash;
    public GameObject titleObject;
    public GameObject UpdateConfirm;

    public UIButton startBtn;
    public UIButton guestLoginBtn;
    public UIButton hiveLoginBtn;

    public UIProgressBar downProgress;
    public UIProgressBar downProgressCount;

    public UILabel downLabel;
    public UILabel downCountLabel;
    public UILabel labelVersion;

    public GameObject panelBlack;
    public GameObject sessionExpire;
    public GameObject panelGuestLogin;

    public UILabel labelLoadDesc;

    /// <summary>
    /// Looked up on this same GameObject in Awake or GameLoop; supplies the version check, the
    /// download coroutine and the progress counters that Update reads.
    /// </summary>
    private DLCDownloader downloader;
    /// <summary>
    /// Set when a DLC download starts and never cleared in this class; while true, Update refreshes
    /// both progress bars and their labels every frame.
    /// </summary>
    private bool isDLCDownload = false;
    /// <summary>
    /// Byte count at the last one-second sample in Update; deltaTime sums unscaled time since that
    /// sample.
    /// </summary>
    int bytesReceived = 0;
    float deltaTime = 0f;

    /// <summary>
    /// This flag and the other is...Complete flags form the handshake between a stage coroutine and
    /// its callback: the coroutine clears the flag, the callback sets it, and the coroutine's wait
    /// loop ends.
    /// </summary>
    private bool isHiveInitialized = false;
    /// <summary>
    /// Kept from a successful Hive initialize; on device ShowLogin treats null as an initialization
    /// failure and offers only a quit alert.
    /// </summary>
    private AuthInitResult authInitResult = null;
    private bool isCdnInfoComplete = false;
    private bool isHiveLoginComplete = false;
    /// <summary>
    /// Base URL for DLC files, built in GetCdnOnSuccess; with network mode off it is never set and
    /// is passed to GetDLCVersion as it stands, null on a first run.
    /// </summary>
    private string cdnURL;

    private bool isGameServerLoginComplete = false;
    private bool isShownNotice = false;
    private bool isGetUserInfoComplete = false;

    private bool isNicknameComplete = false;
    /// <summary>
    /// Filled from the login response; false makes ShowNicknamePopup open the nickname popup.
    /// </summary>
    private bool isNicknameExist = false;
    
    private  bool isCompleteDownload =false;

    public GameObject HockeyAppAndroidOTA;
    public GameObject HockeyAppAndroidRelease;
    public GameObject HockeyAppiOSEnt;
    public GameObject hockeyAppiOSRelease;

    protected override void Awake()
    {
        // In test-loop mode Awake does nothing and Start runs GameLoop, the setup and the
        // shortened sequence, instead.
        if (ConfigManager.Instance.m_eTestLoop == ConfigManager.SWITCH.ON)
        {
            return;
        }

        base.Awake();

        // Options must be loaded here because HiveInitialize and GoLoginTask read the language
        // option from them.
        PlayerOption.Load();
        Screen.SetResolution(1280, 720, true);

        DDDebug.Log("TitleScene Awake()");
        downloader = base.gameObject.GetComponent<DLCDownloader>();
        downProgress.gameObject.SetActive(false);
        downProgressCount.gameObject.SetActive(false);
        UpdateConfirm.gameObject.SetActive(false);

        // Listeners are wired once here while all three buttons start hidden; ShowLogin,
        // onAuthLoginCB and GetUserInfoTask decide when each one becomes visible.
        startBtn.onClick.Add(new EventDelegate(StartBtn));
        guestLoginBtn.onClick.Add(new EventDelegate(OnButtonGuestLogin));
        hiveLoginBtn.onClick.Add(new EventDelegate(OnButtonHiveLogin));
        startBtn.gameObject.SetActive(false);
        guestLoginBtn.gameObject.SetActive(false);
        hiveLoginBtn.gameObject.SetActive(false);


        // Both plugins are initialized before any Hive call in HiveInitialize; NetCrypt.MakeKey is
        // also called in GameLoop, so both paths run it before the CDN request.
        HerculesPlugin.InitializeHercules();
        hive.HIVEUnityPlugin.InitPlugin();

        NetCrypt.MakeKey();
    }

    public override void Start()
    {
        if (ConfigManager.Instance.m_eTestLoop == ConfigManager.SWITCH.ON)
        {
            GameLoop();
            return;
        }

		// WaitForSeconds in the splash coroutines uses scaled time, so a time scale of 0 would
		// stall the chain there.
		Time.timeScale = 1;

        // The title UI stays hidden through both splash screens; ShowNotice turns it on.
        titleObject.SetActive(false);
        StartCoroutine(PlayGoogleSplash());
    }

    IEnumerator PlayGoogleSplash()
    {
        // Plays the bundled movie with no controls, scaled to fill the screen; one frame later the
        // second splash starts.
        Handheld.PlayFullScreenMovie("Google_Splash_Screen_horizontal.mp4", Color.white, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
        yield return new WaitForEndOfFrame();
        StartCoroutine(PlayGalrarexSplash());
    }

    IEnumerator PlayGalrarexSplash()
    {
        // Shown for 2.5 seconds of scaled time, after which Hive initialization begins.
        galrarexSplash.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        galrarexSplash.SetActive(false);
        StartCoroutine(HiveInitialize());
    }

    IEnumerator HiveInitialize()
    {
        isHiveInitialized = false;
        DDDebug.Log("TitleView.HiveInitialize() --------------------------------------------------------------");

        // In the editor Hive is not initialized at all: the coroutine waits one frame and moves
        // on, leaving authInitResult null.
        if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            yield return null;
        }
        else
        {
            // A plain HTTP request checks connectivity before Hive is configured; any non-empty
            // error string is treated as offline.
            WWW www = new WWW("https://connectivity-check.example/check.php");
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                Configuration.setAppId(ConfigManager.BundleID);
                Configuration.setServerId("GLOBAL");
                Configuration.setGameLanguage(PlayerOption.GetOption(PlayerOption.Option.Lang)); // default language
                Configuration.setUseLog(false); // default is false
                DDDebug.Log("Auth.initialize");
                Auth.initialize(onAuthInitializeCB);
            }
            else
            {
                // Offline: the alert's OK stops every coroutine on this behaviour and restarts
                // this one, so the check repeats until it passes; yield break ends the current run
                // meanwhile.
                CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", Language.TextLoader.GetText("ERROR_TEMPORARY"), string.Empty, 
                    () =>
                    {
                        StopAllCoroutines();
                        StartCoroutine(HiveInitialize());
                    }, "COM_OK");
                yield break;
            }

            // Only a successful onAuthInitializeCB sets this flag; on failure that callback shows
            // a quit alert and this loop keeps waiting.
            while (isHiveInitialized == false)
            {
                yield return null;
            }
        }
        StartCoroutine(ShowNotice());
    }

    IEnumerator ShowNotice()
    {
        isShownNotice = false;
        titleObject.SetActive(true);

        // labelLoadDesc names the current stage; each later stage overwrites it and
        // GetUserInfoTask finally clears it.
        labelLoadDesc.text = "Notice";
        DDDebug.Log("TitleView.ShowNotice() --------------------------------------------------------------------");

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            yield return null;
        }
        else
        {
            // The loading indicator stays up until onAuthMaintenanceCB hides it, whatever the
            // result.
            NetTaskManager.instance.ShowLoadingIndicator(true);

            bool isShow = true;
            // The callback sets isShownNotice on success or shows a quit alert on error, in which
            // case the wait below never ends.
            Auth.checkMaintenance(isShow, onAuthMaintenanceCB);

            while (isShownNotice == false)
            {
                yield return null;
            }

        }
        StartCoroutine(GetCdnInfoTask());
    }

    IEnumerator GetCdnInfoTask()
    {
        labelLoadDesc.text = "Patch version";

        // With network mode off no CDN request is made and the version check runs against whatever
        // cdnURL already holds.
        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            isCdnInfoComplete = false;

            GetCdnInfoReqPacket packet = new GetCdnInfoReqPacket();
            GetCdnInfoReqData data = packet.requestData;

            data.gameVersion = ConfigManager.GameVersion;

            NetTask<GetCdnInfoReqPacket, GetCdnInfoResPacket> getCdnInfoTask = new NetTask<GetCdnInfoReqPacket, GetCdnInfoResPacket>();

            // GetCdnOnSuccess fills cdnURL and sets the flag; GetCdnOnFail only shows a quit
            // alert, so the wait below keeps running until the app quits.
            getCdnInfoTask.Request(packet, GetCdnOnSuccess, GetCdnOnFail);
            Debug.Log("isCdnInfoComplete : " + isCdnInfoComplete);
            while (isCdnInfoComplete == false)
            {
                yield return null;
            }
        }

        // GetDLCVersion reports back through CompleteVersionFileDownload on success or
        // ExceptionDownload when it hits an exception.
        StartCoroutine(downloader.GetDLCVersion(new System.Action(CompleteVersionFileDownload), new System.Action<Exception>(ExceptionDownload), cdnURL));
    }


    void CompleteVersionFileDownload()
    {
        labelLoadDesc.text = "Check version";
        isCompleteDownload = true;
        // Both progress bars are shown before the comparison, even when versions match;
        // GoLoginTask hides them again.
        downProgress.gameObject.SetActive(true);
        downProgressCount.gameObject.SetActive(true);
        Debug.Log("issameVersion : " + downloader.IsSameVersion());
        // On a version mismatch DLCFileCount runs before AllFileSize is read for the popup;
        // confirming leads to ConfirmUpdatePopUp and the other choice to QuitOrStay.
        if (!downloader.IsSameVersion())
        {
            downloader.DLCFileCount();

            UpdateConfirm.gameObject.SetActive(true);
            UpdateConfirm.GetComponent<UpdatePopUpView>().SetInfo(downloader.AllFileSize, ConfirmUpdatePopUp, QuitOrStay);
        }
        else
        {
            GoLoginTask();
        }
    }

    public void ConfirmUpdatePopUp()
    {
        labelLoadDesc.text = "Download";
        // Setting isDLCDownload lets Update start driving the progress UI; GoLoginTask runs when
        // DLCDownload invokes its callback.
        isDLCDownload = true;
        StartCoroutine( downloader.DLCDownload(new System.Action(GoLoginTask)) );
        DDDebug.Log("ConfirmUpdatePopUp end");
    }    

    #region 게임 로그인 시퀀스
    void GoLoginTask()
    {
        labelLoadDesc.text = "Complete";
        RENLAVO.Language.TextLoader.Language = PlayerOption.GetOption(PlayerOption.Option.Lang); // 닉네임 바꾸기 전에 테이블을 변경
        RENLAVO.Language.TextLoader.LoadCSVTable();

        downProgress.gameObject.SetActive(false);
        downProgressCount.gameObject.SetActive(false);

        // Both sound channels are switched off, then ShowLogin starts the title BGM on the main
        // channel.
        SoundManager.Instance.BGMSoundOff();
        SoundManager.Instance.EffectSoundOff();
        // The handle is kept so onAuthLoginCB can stop this run before restarting ShowLogin after
        // an invalid session.
        showLoginRoutine = StartCoroutine(ShowLogin());
    }

    private Coroutine showLoginRoutine;

    IEnumerator ShowLogin()
    {
        labelLoadDesc.text = "Hive login";
        SoundManager.Instance.BGMSoundPlay("Sound/BGM/BGM_Title", true, BGMSoundControl.BGM_CHANNEL.MAIN);
        isHiveLoginComplete = false;
        DDDebug.Log("TitleView.ShowLogin() ------------------------------------------------------------");
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            yield return null;
        }
        else
        {
            // A null result means Hive initialization never succeeded, and the only way out is the
            // quit alert.
            if(authInitResult == null)
            {
                CommonAlertPopUp.Create(
                    "Prefab/ScenePrefab/Common/UICommonAlertPopUp",
                    Language.TextLoader.GetText("ERROR_HIVE_DES"), 
                    Language.TextLoader.GetText("ERROR_HIVE_HEADER"), 
                    new System.Action(Application.Quit), "COM_OK");
                yield break;
            }
            

            DDDebug.Log("hive : Auth.getLoginType() = " + Auth.getLoginType() );

            // AUTO logs in without input, GUEST shows both login buttons, ACCOUNT shows only the
            // Hive button, and SELECT shows nothing here; every branch then waits for
            // onAuthLoginCB.
            if(Auth.getLoginType() == LoginType.AUTO)
            {
                Auth.login(LoginType.AUTO, onAuthLoginCB); //hive auto-login            
            }
            else if(Auth.getLoginType() == LoginType.GUEST)
            {
                guestLoginBtn.gameObject.SetActive(true);
                hiveLoginBtn.gameObject.SetActive(true);
            }
            else if(Auth.getLoginType() == LoginType.ACCOUNT)
            {
                guestLoginBtn.gameObject.SetActive(false);
                hiveLoginBtn.gameObject.SetActive(true);
            }            
            else if(Auth.getLoginType() == LoginType.SELECT)
            {
            }

            // Set by onAuthLoginCB for AUTO, ACCOUNT and GUEST results; errors instead restart
            // this coroutine, return silently or show a quit alert.
            while (isHiveLoginComplete == false)
            {
                yield return null;
            }
        }

        // Shop info is requested after Hive login on every path, before the game-server login
        // starts.
        DataManager<ShopManager>.Instance.GetShopInfo();

        if (Auth.getAccount().uid == null)//게스트 로그인 시 할당 될 VID를 ConfigManager.Instance.hiveID에 할당한다.
        {
            Account datas = Auth.getAccount();
            ConfigManager.Instance.hiveID = datas.vid;
            HerculesPlugin.SetUserId("vid : " + datas.vid);
            StartCoroutine(LoginTask());
        }
        else
        {
            // Accounts with a uid go through GetHiveProfile first, which starts LoginTask itself
            // once a profile arrives.
            StartCoroutine(GetHiveProfile());
        }

    }

    IEnumerator GetHiveProfile()
    {
        // tryProfileCount also records the outcome: it counts failed attempts up to 3 and is set
        // to 10 on success, so after the loop a value under 10 means every try failed. Example:
        // fail, fail, fail leaves 3 and shows the alert; fail then success leaves 10.
        int tryProfileCount = 0;
        labelLoadDesc.text = "Hive profile";
        DDDebug.Log("TitleView.GetHiveProfile()");

        bool isComplete = false;

        while (tryProfileCount < 3)
        {
            // The editor skips the profile request, using the configured editor vid and country
            // KR, then starts LoginTask directly.
            if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)  
            {
                ConfigManager.Instance.HiveVid = ConfigManager.Instance.hiveVIDInEditor;
                ConfigManager.Instance.hiveID = ConfigManager.Instance.HiveVid.ToString();
                ConfigManager.Country = "KR";

                HerculesPlugin.SetUserId("vid : " + ConfigManager.Instance.HiveVid);
                StartCoroutine(LoginTask());

                tryProfileCount = 10;
            }
            else
            {
                isComplete = false;
                // The callback runs asynchronously; isComplete gates the per-frame wait below so
                // each attempt has one request outstanding.
                SocialHive.getMyProfile(delegate(ResultAPI result, List<ProfileHive> profileList)
                {


                    if (result.errorCode == ResultAPI.ErrorCode.NONE)
                    {
                        CharController charCtr = new CharController();
                        // Only the first profile is used. Backslashes are stripped from its image
                        // URL, so an escaped a\/b becomes a/b, before the image load starts.
                        CharController.ProfileImage = profileList[0].profileImageUrl.Replace("\\", string.Empty);
                        StartCoroutine(DDResource.LoadHiveProfileImage(CharController.ProfileImage));

                        // The profile's identifier, not its vid, becomes hiveID; the vid only
                        // appears in the HerculesPlugin user id string.
                        ConfigManager.Instance.hiveID = profileList[0].identifier;
                        ConfigManager.Country = profileList[0].country;

                        HerculesPlugin.SetUserId("vid : " + profileList[0].vid);

                        tryProfileCount = 10;
                        // LoginTask starts from inside the callback, so the game login runs
                        // alongside this coroutine's last wait and final check.
                        StartCoroutine(LoginTask());
                    }
                    else
                    {
                        tryProfileCount++;
                    }
                    isComplete = true;
                });
            }

            while (isComplete == false)
            {
                yield return null; //hive profile complete
            }
        }

        if (tryProfileCount < 10)
        {
            CommonAlertPopUp.Create(
                "Prefab/ScenePrefab/Common/UICommonAlertPopUp",
                Language.TextLoader.GetText("ERROR_DATA_DES"), Language.TextLoader.GetText("ERROR_DATA_HEADER"), 
                new System.Action(Application.Quit), "COM_OK");
        }
    }

    IEnumerator LoginTask()
    {
        labelLoadDesc.text = "Game login";
        isGameServerLoginComplete = false;

        LoginReqPacket packet = new LoginReqPacket();
        LoginReqData data = packet.requestData;

        // Login fields come from the current Hive account; Convert.ToInt32 turns a null field into
        // 0, which is what a guest account's null uid sends.
        Account account = Auth.getAccount();
        RequestPacket.staticVid = Convert.ToInt32(account.vid);
        data.hiveVid = Convert.ToInt32(account.vid);
        data.hiveUid = Convert.ToInt32(account.uid);
        data.hiveDid = Convert.ToInt32(account.did);
        data.hiveSessionKey = account.accessToken;

        data.appId = ConfigManager.AppID;
        data.appVer = ConfigManager.GameVersion;
        data.country = ConfigManager.Country;
        data.language = PlayerOption.GetOption(PlayerOption.Option.Lang);

        data.osVer = ConfigManager.OSVersion;
        data.deviceName = ConfigManager.DeviceModel;
        data.pushToken = ConfigManager.PushToken;
        // The REAL zone marks the bundle as dist; any other zone sends dev.
        if(Configuration.getZone().Equals(ZoneType.REAL))
        {
            data.bundleType = "dist";
        }
        else
        {
            data.bundleType = "dev";
        }
        
        // Overwrites HiveVid with the numeric vid just sent, replacing the editor value that
        // GetHiveProfile set.
        ConfigManager.Instance.HiveVid = data.hiveVid;


        NetTask<LoginReqPacket, LoginResPacket> loginTask = new NetTask<LoginReqPacket, LoginResPacket>();
        // LoginOnSuccess stores the session and nickname state and sets the flag; LoginOnFail
        // shows a quit alert.
        loginTask.Request(packet, LoginOnSuccess, LoginOnFail);


        // Only success sets this flag; on failure the alert popup quits the app and the wait
        // does not end.
        while (isGameServerLoginComplete == false)
        {
            yield return null;
        }

        StartCoroutine(ShowNicknamePopup());
    }

    IEnumerator ShowNicknamePopup()
    {
        labelLoadDesc.text = "Nickname";
        // An account whose login response says it already has a nickname skips the popup entirely.
        if (isNicknameExist == false)
        {
            isNicknameComplete = false;


            // The popup is parented under the scene's UIRoot, and its close callback is the only
            // thing that ends the wait below.
            MonoPopupBehaviour.Create<NicknamePopupView>
                ("Prefab/ScenePrefab/Common/UINickName_Popup", UnityEngine.Object.FindObjectOfType<UIRoot>().transform,
                () =>
                {
                    isNicknameComplete = true;
                });

            while (isNicknameComplete == false)
            {
                yield return null; // 팝업이 확인 버튼을 누를 때까지 대기
            }
        }

        StartCoroutine(GetUserInfoTask());
    }

    IEnumerator GetUserInfoTask()
    {
        labelLoadDesc.text = "User infomation";
        isGetUserInfoComplete = false;

        CharController charCtr = new CharController();
        // The callback's bool is ignored: success and failure both end the wait and reveal the
        // start button.
        charCtr.GetUserInfoTask((bool b) =>
        {
            isGetUserInfoComplete = true;
        });

        while (isGetUserInfoComplete == false)
        {
            yield return null;
        }
        labelLoadDesc.text = string.Empty;
        startBtn.gameObject.SetActive(true);
        PromotionType promotionType = PromotionType.BANNER;
        // With the start button visible a banner promotion is requested; onPromotionViewCB only
        // logs its result.
        hive.Promotion.showPromotion(promotionType, true, onPromotionViewCB);
    }
    #endregion

    protected override void Update()
    {       
        // Runs only after ConfirmUpdatePopUp or the test-loop path has started a download.
        if(isDLCDownload == true)
        {
            this.downProgress.value = downloader.fileDownloader.Progress;
            // Once more than a second of unscaled time has passed, the received-byte delta since
            // the last sample is taken, and a negative delta (the counter went down) falls back to
            // the full count; then the snapshot and timer reset.
            deltaTime += RealTime.deltaTime;
            if (deltaTime > 1)
            {
                int bytesReceived = downloader.fileDownloader.BytesReceived - this.bytesReceived;
                if (bytesReceived < 0)
                {
                    bytesReceived = downloader.fileDownloader.BytesReceived;
                }
                this.bytesReceived = downloader.fileDownloader.BytesReceived;
                deltaTime = 0;
            }

            // Sizes show in MB with two decimals: shifting by 10 gives whole KiB and dividing by
            // 1024 gives MiB. For 5,242,880 bytes, 5,242,880>>10 = 5120 and 5120/1024 = 5.00.
            downLabel.text = string.Format("{0:N2}MB / {1:N2}MB", (float)(downloader.fileDownloader.BytesReceived>>10) / 1024,
                                        (float)(downloader.fileDownloader.Length>>10) / 1024);

            // The second bar tracks files rather than bytes, labelled as received count over total
            // count.
            downProgressCount.value = downloader.FileProgress;
            downCountLabel.text = string.Format("{0} / {1}", downloader.FileReceived, downloader.FileCount);
        }  
    }
    void ExceptionDownload(Exception e)
    {
        // Any exception from the version check ends in a quit alert; the exception itself is only
        // logged.
        DDDebug.Log(e.ToString());
        CommonAlertPopUp.Create(
            "Prefab/ScenePrefab/Common/UICommonAlertPopUp",
            Language.TextLoader.GetText("ERROR_DATA_DES"),
            Language.TextLoader.GetText("ERROR_DATA_HEADER"), 
            new System.Action(Application.Quit), "COM_OK");
    }

    public void StartBtn()
    {
        SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Btn", 0.0f);
        CharController charCtr = new CharController();


        // With an attendance reward pending the attendance popup opens first and its close
        // callback moves to town; otherwise the move starts at once.
        if (charCtr.IsDailyReward)
        {
            MonoPopupBehaviour.Create
                ("Prefab/ScenePrefab/WorldMap/UIAttendancePopup", UnityEngine.Object.FindObjectOfType<UIRoot>().transform,
                () =>
                {
                    OnMoveTown();
                });
        }
        else
        {
            StartCoroutine(MoveTown());
        }
    }

    void OnMoveTown()
    {
        StartCoroutine(MoveTown());
    }

    IEnumerator MoveTown()
    {        
        panelBlack.SetActive(true);
        // One frame passes after the black panel is turned on so it is drawn before ChangeScene
        // loads the town.
        yield return null;
        DDSceneManager.Instance.ChangeScene("TownScene");
    }

    public void OnButtonGuestLogin()
    {
        panelGuestLogin.SetActive(true);
        GuestLoginVIew guestLogin = panelGuestLogin.GetComponent<GuestLoginVIew>();
        // GuestLoginVIew receives OnButtonHiveLogin and GuestLogin as its two actions and decides
        // which control triggers each.
        guestLogin.SetUI(OnButtonHiveLogin, GuestLogin); // 목업        
    }

    public void GuestLogin()
    {
        NetTaskManager.instance.ShowLoadingIndicator(true);
        // The indicator is hidden again at the top of onAuthLoginCB, whatever the result.
        Auth.login(LoginType.GUEST, this.onAuthLoginCB);
    }

    public void OnButtonHiveLogin() // 목업
    {       
        StartCoroutine(HiveLogin());
    }

    public IEnumerator HiveLogin()
    {
        // Repeats the connectivity check from HiveInitialize; offline only shows a basic alert
        // with no action, so the player can press login again.
        WWW www = new WWW("https://connectivity-check.example/check.php");
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            NetTaskManager.instance.ShowLoadingIndicator(true);
            Auth.login(LoginType.ACCOUNT, this.onAuthLoginCB);
        }
        else
        {
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", Language.TextLoader.GetText("ERROR_NETWORK_CONNECT_HEADER"), string.Empty, null, "COM_OK");
        }
    }    

    public void QuitOrStay()
    {
        // Given to the update popup as its second action. When the exit view fails, a local popup
        // offers cancel (no action) and OK (quit); on success the app quits only for an EXIT
        // event.
        Promotion.showExit(
            delegate(ResultAPI result, PromotionEventType promotionEventType)
            {
                if (result.errorCode != ResultAPI.ErrorCode.NONE)
                {
                    CommonAlertPopUp.Create(
                        "Prefab/ScenePrefab/Common/UIBasicPopUp",
                        Language.TextLoader.GetText("COM_EXIT"),
                        Language.TextLoader.GetText("COM_NOTI"),
                        null, 
                        new System.Action(Application.Quit), "COM_CANCEL", "COM_OK");
                }
                else
                {
                    if (promotionEventType == PromotionEventType.EXIT)
                    {
                        Application.Quit();
                    }
                }
            }
        );
    }

    private void LoginOnFail(ResponseResult obj)
    {
        DDDebug.Log(obj);

        NetworkAlertPopUp.Create(
        "Prefab/ScenePrefab/Common/UINetworkAlertPopup",
        Language.TextLoader.GetText("ERROR_DATA_DES"),
        Language.TextLoader.GetText("ERROR_DATA_HEADER"),
        new System.Action(Application.Quit));
        isGameServerLoginComplete = false;
    }

    private void LoginOnSuccess(LoginResPacket obj)
    {
        DDDebug.Log(obj);

        //static 변수들
        RequestPacket.staticUserUid = obj.userUid;
        RequestPacket.staticSessionKey = obj.sessionKey;
        RequestPacket.staticSessionExpire = obj.returnData.sessionExpire;
        // Any nonzero isExistingNickname counts as having a nickname: 0 gives false, 1 or 2 gives
        // true.
        isNicknameExist = obj.returnData.isExistingNickname == 0 ? false : true;

        // A copy of the sessionExpire prefab is created at each successful login, before the flag
        // releases LoginTask.
        Instantiate(sessionExpire);

        isGameServerLoginComplete = true;
    }

    private void GetCdnOnFail(ResponseResult obj)
    {
        DDDebug.Log(obj);

        NetworkAlertPopUp.Create(
        "Prefab/ScenePrefab/Common/UINetworkAlertPopup",
        Language.TextLoader.GetText("ERROR_DATA_DES"),
        Language.TextLoader.GetText("ERROR_DATA_HEADER"),
        new System.Action(Application.Quit));
    }

    private void GetCdnOnSuccess(GetCdnInfoResPacket obj)
    {
        // Path.Combine joins the CDN base URL and the patch version with the platform's directory
        // separator and adds none when the base already ends in one.
        cdnURL = Path.Combine(obj.returnData.url, obj.returnData.version);
        DDDebug.Log(cdnURL);
        isCdnInfoComplete = true;
        Debug.Log("hive log cdn Success");
        // The label shows the app version, then the CDN patch version, for example "v 1.0.3 12"
        // for app 1.0.3 and patch 12.
        labelVersion.text = string.Format("v {0} {1}",ConfigManager.GameVersion, obj.returnData.version);
        labelVersion.gameObject.SetActive(true);
    }


    public void onAuthInitializeCB(ResultAPI result, AuthInitResult authInitResult)
    {
        Logger.log("TitleView.onAuthInitializeCB() Callback\nresult = " +
            result.toString() + "\n");
        
        if (result.isSuccess())
        {
            // The result is kept for ShowLogin's null check and IAP setup is started before
            // HiveInitialize is released; a failure leaves the flag false and shows a quit alert.
            this.authInitResult = authInitResult;
            IAP.initialize(onIAPMarketInfoCB);
            isHiveInitialized = true;

        }
        else
        {
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp",
                Language.TextLoader.GetText("ERROR_HIVE_DES"),
                Language.TextLoader.GetText("ERROR_HIVE_HEADER"),
                new System.Action(Application.Quit), "COM_OK");
        }
    }

    public void onEngagementCB(ResultAPI result, EngagementEventType engagementEventType, JSONObject param)
    {
        DDDebug.Log("TitleView.onEngagementCB() result = " + result.toString() + "\n");
        if (param != null)
        {
        }

        if (engagementEventType == EngagementEventType.EVENT)
        {
            // You can show your own UI in result of getAddOns
        }
        else if (engagementEventType == EngagementEventType.COUPON)
        {
            // You can show your own UI in result of getAddOns
        }
        else if (engagementEventType == EngagementEventType.IAP_UPDATED)
        {
            // You can update your own IAP list
        }
    }

    public void onAuthLoginCB(ResultAPI result, LoginType loginType, Account currentAccount, Account usedAccount)
    {
        Logger.log("TitleView.onAuthLoginCB() Callback\nresult = " +
            result.toString() + "\n");

        NetTaskManager.instance.ShowLoadingIndicator(false);

        if (result.errorCode != ResultAPI.ErrorCode.NONE)
        {
            // An invalid session stops the running ShowLogin, if any, and starts a fresh one, so
            // only one instance waits on isHiveLoginComplete and goes on to the later stages.
            if (result.errorCode == ResultAPI.ErrorCode.INVALID_SESSION)
            {
                if (showLoginRoutine != null)
                {
                    StopCoroutine(showLoginRoutine);
                }
                showLoginRoutine = StartCoroutine(ShowLogin());
            }
            else if( result.errorCode == ResultAPI.ErrorCode.CANCELED
                    || result.errorCode == ResultAPI.ErrorCode.IN_PROGRESS )
            {
                // Cancel or in-progress leaves the login buttons as they are so the player can try
                // again.
                return;
            }
            else
            {
                CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp",
                    Language.TextLoader.GetText("ERROR_HIVE_DES"),
                    Language.TextLoader.GetText("ERROR_HIVE_HEADER"),
                    new System.Action(Application.Quit), "COM_OK");
            }
            return;
        }

        // AUTO, ACCOUNT and GUEST successes all release ShowLogin; the two non-auto paths also
        // hide the login buttons.
        if(loginType == LoginType.AUTO)
        {
            isHiveLoginComplete = true;
        }
        else if(loginType == LoginType.ACCOUNT)
        {
            guestLoginBtn.gameObject.SetActive(false);
            hiveLoginBtn.gameObject.SetActive(false);
            isHiveLoginComplete = true;
        }
        else if(loginType == LoginType.GUEST)
        {
            guestLoginBtn.gameObject.SetActive(false);
            hiveLoginBtn.gameObject.SetActive(false);
            isHiveLoginComplete = true;
        }
        else if(loginType == LoginType.SELECT)
        {
            // A SELECT result hands both accounts to selectLogin, whose selection view reports
            // back through this same callback.
            selectLogin(currentAccount, usedAccount);
        }
    }

    public void selectLogin(Account currentAccount, Account usedAccount)
    {
        // Builds one JSON object per account, each with its vid and a data object holding Name and
        // Level, and passes both to Auth.showLoginSelection with onAuthLoginCB as the callback.
        JSONObject currentData = new JSONObject();
        currentData.AddField("vid", currentAccount.vid);
        JSONObject currentOptionData = new JSONObject();
        currentOptionData.AddField("Name", "currentName");
        currentOptionData.AddField("Level", 10);
        currentData.AddField("data", currentOptionData);

        JSONObject usedData = new JSONObject();
        usedData.AddField("vid", usedAccount.vid);
        JSONObject usedOptionData = new JSONObject();
        usedOptionData.AddField("Name", "usedName");
        usedOptionData.AddField("Level", 11);
        usedData.AddField("data", usedOptionData);
        Auth.showLoginSelection(currentData, usedData, this.onAuthLoginCB);//show your own login slection.
    }


    public void onIAPMarketInfoCB(ResultAPI result, List<IAPType> iapTypeList)
    {
        Logger.log("TitleView.onIAPMarketInfoCB() Callback\nresult = " +
            result.toString() + "\n");

        // Only logs the market list; no stage waits on IAP setup.
        if (result.errorCode == ResultAPI.ErrorCode.NONE)
        {
            Logger.log("iapTypeList = \n");
            foreach (IAPType iapType in iapTypeList)
            {
                Logger.log(iapType.ToString() + "\n");
            }
        }
    }

    #region promotion
    public void onPromotionViewCB(ResultAPI result, PromotionEventType promotionEventType)
    {
        Logger.log("TitleView.onPromotionViewCB() Callback\nresult = " +
            result.toString() + "\n");
    }
    #endregion
    public void onAuthMaintenanceCB(ResultAPI result, AuthMaintenanceInfo authMaintenanceInfo)
    {
        Logger.log("TitleView.onAuthMaintenanceCB() Callback\nresult = " +
            result.toString() + "\n");

        // Hides the indicator that ShowNotice showed before acting on the result.
        NetTaskManager.instance.ShowLoadingIndicator(false);

        // Success releases ShowNotice; any error shows a quit alert and leaves the notice wait
        // running.
        if (result.errorCode == ResultAPI.ErrorCode.NONE)
        {
            isShownNotice = true;
        }
        else
        {
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp",
                Language.TextLoader.GetText("ERROR_HIVE_DES"),
                Language.TextLoader.GetText("ERROR_HIVE_HEADER"),
                new System.Action(Application.Quit), "COM_OK");
        }
    }

    public void GameLoop()
    {
        // Repeats Awake's component lookup, hides the same UI and makes the key, but registers no
        // button listeners, initializes no plugins and sets no resolution.
        PlayerOption.Load();
        downloader = base.gameObject.GetComponent<DLCDownloader>();
        downProgress.gameObject.SetActive(false);
        downProgressCount.gameObject.SetActive(false);
        UpdateConfirm.gameObject.SetActive(false);
        startBtn.gameObject.SetActive(false);
        guestLoginBtn.gameObject.SetActive(false);
        hiveLoginBtn.gameObject.SetActive(false);
        NetCrypt.MakeKey();

        Time.timeScale = 1;

        titleObject.SetActive(false);
        StartCoroutine(PlayGalrarexSplash_TestLoop());
    }

    public IEnumerator PlayGalrarexSplash_TestLoop()
    {
        galrarexSplash.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        galrarexSplash.SetActive(false);
        // Unlike the normal chain, the title object is shown right after the splash, and the
        // notice and Hive steps are skipped.
        titleObject.SetActive(true);
        StartCoroutine(GetCdnInfoTask_TestLoop());
    }

    public IEnumerator GetCdnInfoTask_TestLoop()
    {
        // Same CDN lookup as GetCdnInfoTask, but the version result goes to
        // CompleteVersionFileDownload_TestLoop.
        labelLoadDesc.text = "Patch version";
        Debug.Log("hive log : cdnDownload start");
        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            isCdnInfoComplete = false;

            GetCdnInfoReqPacket packet = new GetCdnInfoReqPacket();
            GetCdnInfoReqData data = packet.requestData;

            data.gameVersion = ConfigManager.GameVersion;

            NetTask<GetCdnInfoReqPacket, GetCdnInfoResPacket> getCdnInfoTask = new NetTask<GetCdnInfoReqPacket, GetCdnInfoResPacket>();

            getCdnInfoTask.Request(packet, GetCdnOnSuccess, GetCdnOnFail);

            while (isCdnInfoComplete == false)
            {
                yield return null;
            }
        }
        StartCoroutine(downloader.GetDLCVersion(new System.Action(CompleteVersionFileDownload_TestLoop), new System.Action<Exception>(ExceptionDownload), cdnURL));
    }

    void CompleteVersionFileDownload_TestLoop()
    {
        labelLoadDesc.text = "Check version";
        isCompleteDownload = true;
        downProgress.gameObject.SetActive(true);
        downProgressCount.gameObject.SetActive(true);
        // A mismatch downloads at once with no confirmation popup and then runs
        // GoTownScene_TestLoop; matching versions go straight to town. Both paths call
        // SetUserInfoTestLoop in place of the login stages before changing scene.
        if (!downloader.IsSameVersion())
        {
            downloader.DLCFileCount();            
            labelLoadDesc.text = "Download";
            isDLCDownload = true;
            StartCoroutine(downloader.DLCDownload(new System.Action(GoTownScene_TestLoop)));
        }
        else
        {

            CharController charCtr = new CharController();
            charCtr.SetUserInfoTestLoop();
            DDSceneManager.Instance.ChangeScene("TownScene");
        }
    }

    public void GoTownScene_TestLoop()
    {
        CharController charCtr = new CharController();
        charCtr.SetUserInfoTestLoop();
        DDSceneManager.Instance.ChangeScene("TownScene");
    }
}
