/*
 * Runs the options popup. It switches between an account page and an option page, changes the UI
 * language and sound, opens the guide and alarm popups, and wraps account login, logout, terms,
 * inquiry and user-dialog calls from the hive library. Awake wires every button and sets the
 * indicators from the stored PlayerOption values. Start syncs the language toggles, raises panel
 * depths, and shows either the login or the logout controls depending on whether the current
 * account has a uid. Each library call disables its button first, and the matching callback
 * re-enables it. Options are saved whenever the popup is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RENLAVO.Language;
using hive;

public class OptionPopupView : MonoPopupBehaviour {

	/// <summary>
	/// accountObj and optionObj are the two pages; OnToggleAccount and OnToggleOption keep exactly
	/// one of them active.
	/// </summary>
	public GameObject accountObj;
	public GameObject optionObj;

	public UIButton toggleAccountButton;
	public UIButton toggleOptionButton;

	public UIButton koreanButton;
	public UIButton englishButton;
	public UIButton resetButton;
	public UIButton soundButton;
	public UIButton guideButton;
	public UIButton alarmButton;

	public UIButton hiveLoginButton;
	public UIButton hiveLogoutButton;
	public UIButton hiveTermsButton;
	public UIButton hiveInquiryButton;
	public UIButton hiveButton;

	/// <summary>
	/// Awake activates one of these only when the stored language is "ko" or "en"; for any other
	/// value both keep their prefab state.
	/// </summary>
	public GameObject uiKorean;
	public GameObject uiEnglish;
	
	/// <summary>
	/// uiSound is active exactly when the Sound option is "on", both at Awake and after each
	/// OnSound toggle.
	/// </summary>
	public GameObject uiSound;
	public UILabel labelHiveID;
	public UILabel labelNickname;
	public UITexture profileSprite;
	public UITexture townProfileSprite;
	
	/// <summary>
	/// hiveRewardObject is always shown and hidden together with the login button.
	/// </summary>
	public GameObject hiveRewardObject;
	public GameObject alarmObject;
	public UILabel labelVersion;
	
	// Use this for initialization
	protected override void Awake() {
		base.Awake();

		// Unity calls Awake once per instance, so each button gets exactly one click delegate
		// here.
		toggleAccountButton.onClick.Add(new EventDelegate (new EventDelegate.Callback (OnToggleAccount)));
		toggleOptionButton.onClick.Add(new EventDelegate (new EventDelegate.Callback (OnToggleOption)));
		koreanButton.onClick.Add(new EventDelegate (new EventDelegate.Callback (OnButtonKorean)));
		englishButton.onClick.Add(new EventDelegate (new EventDelegate.Callback (OnButtonEnglish)));
		resetButton.gameObject.SetActive(false);
		soundButton.onClick.Add(new EventDelegate (new EventDelegate.Callback (OnSound)));
		guideButton.onClick.Add (new EventDelegate (new EventDelegate.Callback (OnGuide)));
		alarmButton.onClick.Add (new EventDelegate (new EventDelegate.Callback (OnAlarm)));
		hiveLoginButton.onClick.Add (new EventDelegate (new EventDelegate.Callback (OnHiveLogin)));
		hiveLogoutButton.onClick.Add (new EventDelegate (new EventDelegate.Callback (OnHiveLogout)));
		hiveTermsButton.onClick.Add (new EventDelegate (new EventDelegate.Callback (OnHiveTerm)));
		hiveInquiryButton.onClick.Add (new EventDelegate (new EventDelegate.Callback (OnHiveInquiry)));

		hiveButton.onClick.Add (new EventDelegate(new EventDelegate.Callback(OnHive)));

		

		// Precondition: GetOption must return a non-null string for Lang and Sound, because Equals
		// is called on the result directly.
		var lang = PlayerOption.GetOption(PlayerOption.Option.Lang);
		if (lang.Equals("ko")) {
			uiKorean.SetActive(true);
			uiEnglish.SetActive(false);
		} else if (lang.Equals("en")) {
			uiKorean.SetActive(false);
			uiEnglish.SetActive(true);
		}
		var sound = PlayerOption.GetOption (PlayerOption.Option.Sound);
		uiSound.SetActive (sound.Equals ("on"));

		resetButton.gameObject.SetActive(false);
		
		//iOS 일 경우 알람 설정 비활성화
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			alarmObject.SetActive(false);
		}

		//버전 표시
		var staging = string.Empty;

		staging = "p";
		
		// The fields are joined with no separator, so version 1.2.0 with build 45 shows as
		// "1.2.0p45".
		this.labelVersion.text = string.Format("{0}{1}{2}", ConfigManager.GameVersion, staging, ConfigManager.BuildNumber);
 	}

	private void OnHive() {
		// The button stays disabled until onShowHiveDialogCB re-enables it, so repeated taps
		// cannot open a second USER dialog while one is pending.
		hiveButton.isEnabled = false;
		hive.HiveDialogType type = hive.HiveDialogType.USER;
		string vid = ConfigManager.Instance.HiveVid.ToString();
		hive.SocialHive.showHiveDialog(type, vid, onShowHiveDialogCB);
	}

	private void OnAlarm() {
		// The alarm popup is created under the scene's UIRoot; one must exist, or the .transform
		// access throws.
		Create("Prefab/ScenePrefab/Town/UIGameAlarmSetPopUp", FindObjectOfType<UIRoot>().transform);
	}

	private void OnSound() {
		// The toggle reads the stored option rather than the indicator, then keeps the option,
		// both sound channels, the indicator and the lobby BGM in step.
		var sound = PlayerOption.GetOption (PlayerOption.Option.Sound);
		if (sound.Equals ("on")) { //사운드가 켜져있으면
			PlayerOption.SetOption (PlayerOption.Option.Sound, "off");
			SoundManager.Instance.BGMSoundOff ();
			SoundManager.Instance.EffectSoundOff ();
			uiSound.SetActive (false);
			// Turning sound off stops all BGM after muting; turning it on restarts the lobby track
			// on the MAIN channel whatever scene is current.
			SoundManager.Instance.BGMAllStop();

		} else { //사운드가 꺼져있으면
			PlayerOption.SetOption (PlayerOption.Option.Sound, "on");
			SoundManager.Instance.BGMSoundOn ();
			SoundManager.Instance.EffectSoundOn ();
			uiSound.SetActive (true);
			SoundManager.Instance.BGMSoundPlay ("Sound/BGM/BGM_Lobby", true, BGMSoundControl.BGM_CHANNEL.MAIN);
		}
	}

	private void OnToggleOption() {
		accountObj.SetActive(false);
		optionObj.SetActive(true);
	}

	private void OnToggleAccount() {
		optionObj.SetActive(false);
		accountObj.SetActive(true);
	}

	public override void Start ()
	{
		var lang = PlayerOption.GetOption(PlayerOption.Option.Lang);
		// Every child UIToggle must carry a ToggleLang. The toggle whose ToString equals the
		// stored language is switched on and the rest off; for example, a toggle set to en matches
		// "en".
		foreach (var toggle in GetComponentsInChildren<UIToggle>()) {
			if (toggle.GetComponent<ToggleLang>().ToString() == lang) {
				toggle.value = true;
			} else {
				toggle.value = false;
			}
		}
		foreach (UIPanel panel in GetComponentsInChildren<UIPanel>()) {
			// Raising every child panel by 1000 keeps the popup drawn above existing UI; for
			// example, depth 3 becomes 1003.
			panel.depth += 1000;
		}

		//하이브 로그인시 로그인 버튼 비활성화
		if (Auth.getAccount() != null && !string.IsNullOrEmpty(Auth.getAccount().uid)) {
			hiveLoginButton.gameObject.SetActive (false);
			hiveRewardObject.SetActive(false);
			hiveLogoutButton.gameObject.SetActive (true);
			hiveButton.gameObject.SetActive(true);
		} else {
			hiveLoginButton.gameObject.SetActive (true);
			hiveRewardObject.SetActive(true);
			hiveLogoutButton.gameObject.SetActive (false);
			hiveButton.gameObject.SetActive(false);
			// When no account uid is present, an alert appears at once and OnHiveLogin is passed
			// to it as a callback.
			CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp", TextLoader.GetText("HIVELOGIN_ALERT_POPUP02_TEXT01"), TextLoader.GetText("HIVELOGIN_ALERT_POPUP02_HEADER"), null, OnHiveLogin, "HIVELOGIN_ALERT_BTN03", "HIVELOGIN_ALERT_BTN04");
		}

		labelNickname.text = new CharController().Nickname;
	}

	private void OnDisable() {
		// Unity calls OnDisable both when the popup is hidden and when it is destroyed, so sound
		// and language changes persist either way.
		PlayerOption.Save();
	}

	private void OnHiveLogin() {
		// Every branch of onAuthLoginCB re-enables this button, whether the login succeeds, is
		// cancelled or fails.
		hiveLoginButton.isEnabled = false;
		Auth.login( LoginType.ACCOUNT, onAuthLoginCB);
	}

	private void OnHiveLogout() {
		// The button is re-enabled by onAuthLogoutCB, or by the network alert if the connection
		// check fails.
		hiveLogoutButton.isEnabled = false;

		// The connection check before logout is only made in the Windows editor and on iOS.
		if( Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.IPhonePlayer ) {
			StartCoroutine(HiveLogout());

		} else {
			Auth.logout( onAuthLogoutCB );
		}
	}

	private IEnumerator HiveLogout() {
		WWW www = new WWW( "https://hub.qpyou.cn/check.php" );
		// The logout goes ahead only when the request finished with an empty error. Otherwise a
		// network alert is shown, and its callback re-enables the logout button.
		yield return www;
		if( string.IsNullOrEmpty(www.error) ) {
			Auth.logout( onAuthLogoutCB );
		} else {
			CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", TextLoader.GetText("ERROR_NETWORK_CONNECT_HEADER"), string.Empty, () => hiveLogoutButton.isEnabled = true, "COM_OK");
		}
	}

	private void OnGuide() {
		Create("Prefab/ScenePrefab/InDungeon/UITutorial", FindObjectOfType<UIRoot>().transform);
	}

	private void OnHiveInquiry() {
		// Shares onShowHiveDialogCB with OnHive; that callback re-enables both buttons.
		hiveInquiryButton.isEnabled = false;
		hive.HiveDialogType type = hive.HiveDialogType.INQUIRY;
		string vid = ConfigManager.Instance.HiveVid.ToString();
		hive.SocialHive.showHiveDialog(type, vid , onShowHiveDialogCB);
	}

	/**
	 * 하이브 고객센터 및 유저 페이지 callback
	 */
	public void onShowHiveDialogCB(ResultAPI result) {
		// Runs after either dialog closes, whatever its result: it fetches the profile again and,
		// on success, loads the first entry's image into both profile textures.
		SocialHive.getMyProfile( ( ResultAPI profileresult, List<ProfileHive> profileList ) => {
			if( profileresult.errorCode == ResultAPI.ErrorCode.SUCCEEDED ) {
				//해당 정보 가지고 있기
				CharController charManager = new CharController();
				// Backslashes are stripped before caching, so "a\/b.png" becomes "a/b.png". A
				// successful result must contain at least one profile.
				CharController.ProfileImage = profileList[ 0 ].profileImageUrl.Replace( @"\", string.Empty );
				
				StartCoroutine(DDResource.LoadHiveProfileImage(CharController.ProfileImage, profileSprite));
				StartCoroutine(DDResource.LoadHiveProfileImage(CharController.ProfileImage, townProfileSprite));
			}
		} );

		hive.Logger.log("OptionPopupView.onShowHiveDialogCB() Callback\nresult = " + result.toString() + "\n" );
		// Both buttons are re-enabled immediately, before the profile request returns, because
		// this shared callback does not check which dialog called it.
		hiveInquiryButton.isEnabled = true;
		hiveButton.isEnabled = true;
	}

	/**
	 * 서비스약관 보기 버튼
	 */
	private void OnHiveTerm() {
		// The button stays disabled until onAuthShowTermsCB runs.
		hiveTermsButton.isEnabled = false;
		Auth.showTerms( onAuthShowTermsCB );
	}

	public void onAuthShowTermsCB(ResultAPI result) {
		hive.Logger.log("OptionPopupView.onAuthShowTermsCB() Callback\nresult = " + result.toString() + "\n" );
		hiveTermsButton.isEnabled = true;
	}
	
	/**
	 * 게임 UI 한국어
	 */
	private void OnButtonKorean() {
		// Choosing the current language does nothing. Otherwise a confirm popup is shown, and only
		// its lambda applies the change.
		if( PlayerOption.GetOption( PlayerOption.Option.Lang ).Equals( "ko" ) ) {
			return;
		}

		CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp", TextLoader.GetText("SYSTEM_NOTICE_RESET"), TextLoader.GetText("COM_NOTI"), null, ()=>{
			// The language is set and saved before the scene change; the popup is then hidden, BGM
			// stopped and TitleScene loaded.
			TextLoader.Language = "ko";
			PlayerOption.SetOption( PlayerOption.Option.Lang, "ko" );
			PlayerOption.Save();
			Hide();
			SoundManager.Instance.BGMAllStop();
			DDSceneManager.Instance.ChangeScene("TitleScene");
			// A SessionExpireView found anywhere in the scene is destroyed as well; if there is
			// none, nothing happens.
			SessionExpireView sessionExpireView = FindObjectOfType<SessionExpireView>();
			if(sessionExpireView != null)
			{
				Destroy(sessionExpireView.gameObject);
			}
		}, "COM_CANCEL", "COM_OK");
	}

	/**
	 * 게임 UI 영어
	 */
	private void OnButtonEnglish() {
		// Mirrors OnButtonKorean with "en", so the two lambdas must be kept in step.
		if( PlayerOption.GetOption( PlayerOption.Option.Lang ).Equals( "en" ) ) {
			return;
		}

		CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp", TextLoader.GetText("SYSTEM_NOTICE_RESET"), TextLoader.GetText("COM_NOTI"), null, ()=>{
			TextLoader.Language = "en";
			PlayerOption.SetOption( PlayerOption.Option.Lang, "en" );
			PlayerOption.Save();
			Hide();
			SoundManager.Instance.BGMAllStop();
			DDSceneManager.Instance.ChangeScene("TitleScene");
			SessionExpireView sessionExpireView = FindObjectOfType<SessionExpireView>();
			if(sessionExpireView != null)
			{
				Destroy(sessionExpireView.gameObject);
			}
		}, "COM_CANCEL", "COM_OK");
	}
	/**
	 * 저장 파일 삭제 팝업
	 */
	private void OnPopUp(){
		// Asks for confirmation first; OnReset runs only as that popup's action.
		CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp", TextLoader.GetText("SYSTEM_NOTICE_RESET"), string.Empty, null, OnReset, "COM_CANCEL", "COM_OK");
	}

	private void OnReset() {
		// Order matters: files are deleted, then the managers are reset in memory, then
		// PlayerOption.Save writes the option file again after RemoveFile deleted it.
		PlaySoundCloseButton();
		RemoveSaveFile();
		InitializeManagers();
		PlayerOption.Save();
		DDResource.GabageClean();
		Hide();
	}

	/**
	 * 저장 파일 삭제
	 */
	public void RemoveSaveFile()
	{
		// Deletes each manager's stored file and the player options; in-memory manager state stays
		// untouched until InitializeManagers runs.
		DataManager<CharManager>.RemoveFile();
		DataManager<ArtifactManager>.RemoveFile();
		DataManager<ShopManager>.RemoveFile();
		DataManager<DungeonManager>.RemoveFile();
		DataManager<ForgeManager>.RemoveFile();
		DataManager<InventoryManager>.RemoveFile();
		DataManager<ShopManager>.RemoveFile();
		DataManager<QuestManager>.RemoveFile();
		PlayerOption.RemoveFile();

	}

	/**
	 * 데이터 초기화
	 */
	public void InitializeManagers()
	{
		// Also called by OnChangeTitleScene, so every return to the title through login or logout
		// starts from fresh manager state.
		DataManager<CharManager>.Instance.Initialize();
		DataManager<ArtifactManager>.Instance.Initialize();
		DataManager<ShopManager>.Instance.Initialize();
		DataManager<DungeonManager>.Instance.Initialize();
		DataManager<ForgeManager>.Instance.Initialize();
		DataManager<InventoryManager>.Instance.Initialize();
		DataManager<ShopManager>.Instance.Initialize();
		DataManager<QuestManager>.Instance.Initialize();
	}

	/**
	 * 로그인 or 회원가입 callback
	 */
	public void onAuthLoginCB (ResultAPI result, LoginType loginType, Account currentAccount, Account usedAccount) {
		// Shared callback for Auth.login and Auth.showLoginSelection. On success it first restores
		// the login button and reward object, and then the login type decides the final layout;
		// AUTO keeps that restored state.
		if( result.errorCode == ResultAPI.ErrorCode.SUCCEEDED ) {
			hiveLoginButton.isEnabled = true;
			hiveRewardObject.SetActive(true);
			// 로그인 시도 시
			if (loginType == LoginType.AUTO) {
			} else if (loginType == LoginType.ACCOUNT) {
				// 하이브 로그인에 성공한 경우
				// 로그인 버튼을 비활성화 하고 로그아웃 버튼을 활성화한다.
				hiveLoginButton.gameObject.SetActive (false);
				hiveRewardObject.SetActive(false);
		hiveLogoutButton.gameObject.SetActive (true);
				hiveButton.gameObject.SetActive(true);
				// OnChangeTitleScene reinitialises the managers, so local data is reset after an
				// account login.
				OnChangeTitleScene ();
			} else if (loginType == LoginType.NORMAL) {
				// 이전에 사용했던 계정을 로그인하는 경우
				hiveLoginButton.gameObject.SetActive(true);
				hiveRewardObject.SetActive(true);
				hiveLogoutButton.gameObject.SetActive (false);
				hiveButton.gameObject.SetActive(false);
			} else if (loginType == LoginType.SELECT) {
				// 로그인 계정 선택 UI가 호출 되어 사용자가 선택한 계정을 로그인하는 경우 (loginType = SELECT 파라미터가 전달됨)
				selectLogin(currentAccount, usedAccount) ;
			}

		} else {
			// Every failure re-enables the login button; only non-cancel errors also show an
			// alert.
			if( result.errorCode == ResultAPI.ErrorCode.CANCELED ) {
				hiveLoginButton.isEnabled = true;
			} else {
				hiveLoginButton.isEnabled = true;
				CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", TextLoader.GetText("ERROR_HIVE_DES"), TextLoader.GetText("ERROR_HIVE_HEADER"), null, "COM_OK");
			}
		}
	}

	// 서버에 기존 유저 데이터 요청
	void GetExistingUserInfoTask( string vid, Action<GetExistingUserInfoResPacket> onSuccess, Action<ResponseResult> onFail ) {
		GetExistingUserInfoReqPacket request = new GetExistingUserInfoReqPacket( );
		// vid must be a decimal string that fits in a long, such as "12345"; otherwise long.Parse
		// throws before any request is sent.
		request.requestData.hiveVid = long.Parse( vid );

		NetTask<GetExistingUserInfoReqPacket, GetExistingUserInfoResPacket> netTask = new NetTask<GetExistingUserInfoReqPacket, GetExistingUserInfoResPacket>();
		netTask.Request( request, onSuccess, onFail);
	}

	public void SetUI(UITexture texture, string hiveID){
		// profileSprite keeps its own object and takes only the texture, while townProfileSprite
		// is replaced by the passed UITexture itself.
		profileSprite.mainTexture = texture.mainTexture;
		townProfileSprite = texture;
		labelHiveID.text = hiveID;
	}

	void OnFail(ResponseResult obj) {
		// Shows the server's message and code in a network alert.
		NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
	}

	public void selectLogin (Account currentAccount, Account usedAccount)
	{
		// Fetches the server data of the previously used account, then builds two profiles from
		// vid, Name, HP Level and Crystal. The current profile comes from local controllers and
		// the used one from the response. The selection UI then reports the choice back to
		// onAuthLoginCB.
		GetExistingUserInfoTask(usedAccount.vid, res => {

			var currentCharController = new CharController();
			var inventoryManager = new InventoryController();

			var currentProfile = new hive.JSONObject();
			currentProfile.AddField("vid", currentAccount.vid);
			
			var currentProfileData = new hive.JSONObject();
			currentProfileData.AddField("Name", currentCharController.Nickname);
			currentProfileData.AddField("HP Level", currentCharController.HPLevel);
			currentProfileData.AddField("Crystal", inventoryManager.Gem.Count);
			
			currentProfile.AddField("data", currentProfileData);
			
			var usedProfile = new hive.JSONObject();
			usedProfile.AddField("vid", usedAccount.vid);
			
			var usedProfileData = new hive.JSONObject();
			usedProfileData.AddField("Name", res.returnData.userData.nickname);
			usedProfileData.AddField("HP Level", res.returnData.userData.hp_level);
			// Crystal for the used account is the count of the first asset with the GEM id, or 0
			// if there is none; for example, assets of gold 50 and gem 12 give 12.
			var crystalCount = 0;
			foreach (AssetNetData item in res.returnData.assetDataGroup)
			{
				if (item.id == (int)eAssetType.GEM)
				{
					crystalCount = item.count;
					break;
				}
			}
			usedProfileData.AddField("Crystal", crystalCount);
			
			usedProfile.AddField("data", usedProfileData);
			
			Auth.showLoginSelection(currentProfile ,usedProfile, onAuthLoginCB);

		}, OnFail);
	}

	/**
	 * 로그아웃 callback
	 */
	public void onAuthLogoutCB (ResultAPI result) {
		hive.Logger.log ("OptionPopupView.onAuthLogoutCB() Callback\nresult = " + result.toString () + "\n");
		// The button is re-enabled before the result is checked. On failure only an alert is
		// shown, and the logged-in layout is left as it is.
		hiveLogoutButton.isEnabled = true;

		if (result.errorCode == ResultAPI.ErrorCode.SUCCEEDED) {
			OnChangeTitleScene();
			SessionExpireView sessionExpireView = FindObjectOfType<SessionExpireView>();
			if(sessionExpireView != null)
			{
				Destroy(sessionExpireView.gameObject);
			}
		} else {
			CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", TextLoader.GetText(""), "", null, "COM_OK");
		}
	}

	public void OnChangeTitleScene() {
		SoundManager.Instance.BGMAllStop();
		// Time.realtimeSinceStartup ignores timeScale; the stamp is written before
		// InitializeManagers and the scene change.
		DataManager<CharManager>.Instance.TimerSinceReset = Time.realtimeSinceStartup;
		InitializeManagers();
		DDSceneManager.Instance.ChangeScene("TitleScene");
	}

}
