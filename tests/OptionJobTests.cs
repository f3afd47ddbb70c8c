using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Player;
using RENLAVO.Language;
using UnityEngine;
using Xunit;

// Account login from the title, the town's options and news, exit with the back key, recovery
// from network errors and an expired session. Reset save data has no way in: its button is hidden
// and nothing calls its handlers.
public class OptionJobTests : GameTest
{
    // ---- helpers ----

    void OpenOptions()
    {
        player.Click("UITown/btnOption");
        Until("UIOptionPopUp/closeButton [button]");
    }

    // A guest's options open with the sign-in prompt; this closes it with "Later".
    void OpenOptionsAsGuest()
    {
        OpenOptions();
        Until("UIBasicPopUp/labelBody: " + TextLoader.GetText("HIVELOGIN_ALERT_POPUP02_TEXT01"));
        player.Click("UIBasicPopUp/anotherButton");
        player.RunFor(0.2f);
    }

    // After a restart to the title: the automatic login, then start, to the town.
    void StartAgain()
    {
        Assert.True(player.RunUntil(() => player.SceneName == "TitleScene" && Shows("TitleView/startBtn [button]"), 60f), player.ScreenText());
        player.Click("TitleView/startBtn");
        Assert.True(InTown(), player.ScreenText());
        player.RunFor(0.2f);
    }

    // Account login from the options as a whole: the guest Trader7 signs in to an account from the
    // options' prompt and is back in the town.
    void AccountInTown()
    {
        ReachTown();
        OpenOptions();
        Until("UIBasicPopUp/closeButton: " + TextLoader.GetText("HIVELOGIN_ALERT_BTN04"));
        player.Click("UIBasicPopUp/closeButton");
        StartAgain();
    }

    static PlayerOption.OptionSave SavedOptions(string folder)
    {
        return JsonFx.Json.JsonReader.Deserialize<PlayerOption.OptionSave>(File.ReadAllText(Path.Combine(folder, "PlayerOption")));
    }

    static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static AudioSource MainMusic()
    {
        return Find<BGMSoundControl>().GetComponents<AudioSource>()[0];
    }

    [Fact]
    public void AccountLoginFromTitle()
    {
        Download();
        player.Click("TitleView/hiveLoginBtn");
        Until("UINickName_Popup/input [input]");
        Assert.DoesNotContain("guestLoginBtn", player.ScreenText());
        EnterTown();
        Assert.Equal("Trader7", server.Record.Nickname);

        // Signed in: the options name the account and offer logout instead of the sign-in prompt.
        OpenOptions();
        player.RunFor(0.5f);
        Assert.Contains("UIOptionPopUp/labelHiveID: player" + hive.Auth.getAccount().uid, player.ScreenText());
        Assert.Contains("UIOptionPopUp/hiveLogoutButton [button]", player.ScreenText());
        Assert.DoesNotContain("hiveLoginButton", player.ScreenText());
        Assert.DoesNotContain("UIBasicPopUp", player.ScreenText());
    }

    [Fact]
    public void OfflineAndAccountChoice()
    {
        Download();

        // No connection: the alert, and the title keeps both ways in.
        Environment.SetEnvironmentVariable("STANDIN_HOSTS", "gateway.example=" + server.BaseUrl);
        player.Click("TitleView/hiveLoginBtn");
        Until("UIBasicAlertPopup/labelBody: " + TextLoader.GetText("ERROR_NETWORK_CONNECT_HEADER"));
        player.Click("UIBasicAlertPopup/closeButton");
        player.RunFor(0.5f);
        Assert.Contains("TitleView/guestLoginBtn [button]", player.ScreenText());
        Assert.Contains("TitleView/hiveLoginBtn [button]", player.ScreenText());
        MapHosts(server.BaseUrl);

        // An account played before with another vid: the choice closed without choosing keeps
        // the title as it was.
        hive.Auth.usedVid = "12345678";
        try
        {
            player.Click("TitleView/hiveLoginBtn");
            player.RunFor(1f);
            Assert.Contains("TitleView/guestLoginBtn [button]", player.ScreenText());
            Assert.Contains("TitleView/hiveLoginBtn [button]", player.ScreenText());
            Assert.DoesNotContain("UINickName_Popup", player.ScreenText());
        }
        finally
        {
            hive.Auth.usedVid = null;
        }

        // The guest panel's own account button signs in too.
        player.Click("TitleView/guestLoginBtn");
        player.Click("panelGuestLogin/buttonHive");
        Until("UINickName_Popup/input [input]");
        Assert.NotNull(hive.Auth.getAccount().uid);
    }

    [Fact]
    public void ChangeLanguage()
    {
        ReachTown();
        OpenOptionsAsGuest();
        player.Click("UIOptionPopUp/koreanButton");
        Until("UIBasicPopUp/labelBody: " + TextLoader.GetText("SYSTEM_NOTICE_RESET"));
        player.Click("UIBasicPopUp/closeButton");

        // The game starts again from the title, in Korean.
        StartAgain();
        Assert.Equal("ko", SavedOptions(data).Lang);
        OpenOptions();
        Until("UIBasicPopUp/labelBody: " + TextLoader.GetText("HIVELOGIN_ALERT_POPUP02_TEXT01"));
        Assert.Equal("ko", TextLoader.Language);
        Assert.Contains("UIBasicPopUp/closeButton: 로그인", player.ScreenText());
    }

    [Fact]
    public void CurrentLanguageAndCancel()
    {
        ReachTown();
        OpenOptionsAsGuest();

        // The language in use: nothing asked.
        player.Click("UIOptionPopUp/englishButton");
        player.RunFor(0.5f);
        Assert.DoesNotContain("UIBasicPopUp", player.ScreenText());

        // Another one, then Cancel: nothing changes.
        player.Click("UIOptionPopUp/koreanButton");
        Until("UIBasicPopUp/anotherButton [button]");
        player.Click("UIBasicPopUp/anotherButton");
        player.RunFor(1f);
        Assert.Equal("TownScene", player.SceneName);
        Assert.Contains("UIOptionPopUp/closeButton [button]", player.ScreenText());
        Assert.Equal("en", TextLoader.Language);
        Assert.Equal("en", PlayerOption.GetOption(PlayerOption.Option.Lang));
    }

    [Fact]
    public void SoundOffAndOn()
    {
        ReachTown();
        Assert.True(MainMusic().isPlaying);
        OpenOptionsAsGuest();
        Assert.True(Find<OptionPopupView>().uiSound.activeSelf);

        player.Click("UIOptionPopUp/soundButton");
        player.RunFor(0.2f);
        Assert.False(MainMusic().isPlaying);
        Assert.False(Find<OptionPopupView>().uiSound.activeSelf);
        player.Click("UIOptionPopUp/closeButton");
        player.RunFor(0.2f);
        Assert.Equal("off", SavedOptions(data).Sound);

        OpenOptionsAsGuest();
        Assert.False(Find<OptionPopupView>().uiSound.activeSelf);
        player.Click("UIOptionPopUp/soundButton");
        player.RunFor(0.2f);
        Assert.True(MainMusic().isPlaying);
        Assert.Equal("bgm_lobby", MainMusic().clip.name.ToLowerInvariant());
        player.Click("UIOptionPopUp/closeButton");
        player.RunFor(0.2f);
        Assert.Equal("on", SavedOptions(data).Sound);
    }

    [Fact]
    public void PushAlarmsOff()
    {
        ReachTown();
        OpenOptionsAsGuest();
        player.Click("UIOptionPopUp/alarmButton");
        Until("UIGameAlarmSetPopUp/closeButton [button]");
        AlarmSetPopupView alarms = Find<AlarmSetPopupView>();
        Assert.True(alarms.spriteAll.gameObject.activeSelf);
        Assert.True(alarms.spriteGame.gameObject.activeSelf);
        Assert.True(alarms.spriteNotice.gameObject.activeSelf);
        // The night row is for Korean only.
        Assert.DoesNotContain("buttonNight", player.ScreenText());

        player.Click("UIGameAlarmSetPopUp/buttonAll");
        player.RunFor(0.2f);
        Assert.False(alarms.spriteGame.gameObject.activeSelf);
        Assert.False(alarms.spriteNotice.gameObject.activeSelf);
        player.Click("UIGameAlarmSetPopUp/closeButton");
        player.RunFor(0.2f);
        player.Click("UIOptionPopUp/closeButton");
        player.RunFor(0.2f);

        PlayerOption.OptionSave saved = SavedOptions(data);
        Assert.Equal("off", saved.AlarmAll);
        Assert.Equal("off", saved.AlarmGame);
        bool notice = true;
        hive.Push.getRemotePush((result, push) => notice = push.isAgreeNotice);
        Assert.False(notice);

        // Shown again as left.
        OpenOptionsAsGuest();
        player.Click("UIOptionPopUp/alarmButton");
        Until("UIGameAlarmSetPopUp/closeButton [button]");
        alarms = Find<AlarmSetPopupView>();
        Assert.False(alarms.spriteAll.gameObject.activeSelf);
        Assert.False(alarms.spriteGame.gameObject.activeSelf);
        Assert.False(alarms.spriteNotice.gameObject.activeSelf);
    }

    [Fact]
    public void NightFollowsNotice()
    {
        // A phone set to Korean.
        Environment.SetEnvironmentVariable("STANDIN_LANGUAGE", "Korean");
        StandInPlayer.Reset();
        player.Open("TitleScene");
        ReachTown();
        OpenOptionsAsGuest();
        player.Click("UIOptionPopUp/alarmButton");
        Until("UIGameAlarmSetPopUp/objectNight/buttonNight [button]");
        AlarmSetPopupView alarms = Find<AlarmSetPopupView>();
        string today = DateTime.Now.Year + "." + DateTime.Now.Month + "." + DateTime.Now.Day;

        player.Click("objectNight/buttonNight");
        Until("UIGameAlarmSetPopUp/objectAlarmAgree: " + string.Format(TextLoader.GetText("TOAST_NIGHT_ON"), today));
        Assert.True(alarms.spriteNight.gameObject.activeSelf);

        // Notice off takes night with it, and night alone can't come back.
        player.Click("UIGameAlarmSetPopUp/buttonNotice");
        Until("UIGameAlarmSetPopUp/objectAlarmAgree: " + string.Format(TextLoader.GetText("TOAST_DAY_OFF"), today));
        Assert.False(alarms.spriteNight.gameObject.activeSelf);
        player.Click("objectNight/buttonNight");
        player.RunFor(0.2f);
        Assert.False(alarms.spriteNight.gameObject.activeSelf);
        Assert.False(alarms.spriteNotice.gameObject.activeSelf);

        // The toast hides after two seconds.
        player.RunFor(2.5f);
        Assert.DoesNotContain("objectAlarmAgree", player.ScreenText());

        // All on clears night again.
        player.Click("UIGameAlarmSetPopUp/buttonNotice");
        player.Click("objectNight/buttonNight");
        Assert.True(alarms.spriteNight.gameObject.activeSelf);
        player.Click("UIGameAlarmSetPopUp/buttonAll");
        player.Click("UIGameAlarmSetPopUp/buttonAll");
        Assert.True(alarms.spriteNotice.gameObject.activeSelf);
        Assert.False(alarms.spriteNight.gameObject.activeSelf);
    }

    [Fact]
    public void GameGuide()
    {
        ReachTown();
        OpenOptionsAsGuest();
        player.Click("UIOptionPopUp/guideButton");
        Until("UITutorial/labelDesc: " + TextLoader.GetText("GAMEGUIDE_01"));
        Assert.DoesNotContain("buttonPrev", player.ScreenText());
        Assert.Equal(0f, Time.timeScale);

        player.Click("UITutorial/buttonNext");
        Until("UITutorial/labelDesc: " + TextLoader.GetText("GAMEGUIDE_02"));
        Assert.Contains("UITutorial/buttonPrev [button]", player.ScreenText());
        player.Click("UITutorial/buttonNext");
        player.Click("UITutorial/buttonNext");
        Until("UITutorial/showObject[3]/labelLastDesc: " + TextLoader.GetText("GAMEGUIDE_04"));
        Assert.DoesNotContain("buttonNext", player.ScreenText());
        player.Click("UITutorial/buttonPrev");
        Until("UITutorial/labelDesc: " + TextLoader.GetText("GAMEGUIDE_03"));
        Assert.DoesNotContain("labelLastDesc", player.ScreenText());

        // The back key doesn't close it; its close button does, and time runs again.
        player.Back();
        Assert.Contains("UITutorial/closeButton [button]", player.ScreenText());
        player.Click("UITutorial/closeButton");
        player.RunFor(0.2f);
        Assert.DoesNotContain("UITutorial", player.ScreenText());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AccountLoginFromOptions()
    {
        ReachTown();
        OpenOptionsAsGuest();
        Assert.DoesNotContain("hiveLogoutButton", player.ScreenText());
        player.Click("UIOptionPopUp/hiveLoginButton");

        // The game starts again from the title with the account.
        StartAgain();
        Assert.NotNull(hive.Auth.getAccount().uid);
        Assert.Equal("Trader7", server.Record.Nickname);
        OpenOptions();
        player.RunFor(0.5f);
        Assert.Contains("UIOptionPopUp/labelHiveID: player" + hive.Auth.getAccount().uid, player.ScreenText());
        Assert.Contains("UIOptionPopUp/hiveLogoutButton [button]", player.ScreenText());
        Assert.Contains("UIOptionPopUp/hiveButton [button]", player.ScreenText());
        Assert.DoesNotContain("hiveLoginButton", player.ScreenText());
        Assert.DoesNotContain("UIBasicPopUp", player.ScreenText());
    }

    [Fact]
    public void AccountChoiceClosed()
    {
        ReachTown();
        OpenOptions();
        Until("UIBasicPopUp/closeButton [button]");

        // The account was played with another vid: the server is asked for that player, the
        // choice is shown and closed without choosing; the login button comes back.
        hive.Auth.usedVid = "12345678";
        try
        {
            player.Click("UIBasicPopUp/closeButton");
            player.RunFor(1f);
        }
        finally
        {
            hive.Auth.usedVid = null;
        }
        Assert.Equal("TownScene", player.SceneName);
        Assert.Contains("UIOptionPopUp/hiveLoginButton [button]", player.ScreenText());
        Assert.DoesNotContain("UINetworkAlertPopup", player.ScreenText());
        Assert.Null(hive.Auth.getAccount().uid);
    }

    [Fact]
    public void LogoutOnAndroid()
    {
        AccountInTown();
        OpenOptions();
        player.RunFor(0.5f);

        // On Android the logout is requested at once, and the game goes back to the title.
        player.Click("UIOptionPopUp/hiveLogoutButton");
        player.RunFor(1f);
        Assert.Equal("TitleScene", player.SceneName);
        Assert.Null(hive.Auth.getAccount());
    }

    [Fact]
    public void TermsInquiryAndProfile()
    {
        AccountInTown();
        OpenOptions();
        player.RunFor(0.5f);
        string vid = hive.Auth.getAccount().vid;
        string picture = Path.Combine(data, vid + ".png");
        File.Delete(picture);

        player.Click("UIOptionPopUp/hiveTermsButton");
        player.Click("UIOptionPopUp/hiveInquiryButton");
        player.Click("UIOptionPopUp/hiveButton");
        player.RunFor(1f);
        Assert.Contains("UIOptionPopUp/hiveTermsButton [button]", player.ScreenText());
        Assert.Contains("UIOptionPopUp/hiveInquiryButton [button]", player.ScreenText());
        Assert.Contains("UIOptionPopUp/hiveButton [button]", player.ScreenText());

        // A dialog's close fetches the profile picture again; its host does not answer here, so
        // no failed download is kept in the data folder.
        player.RunFor(3f);
        Assert.False(File.Exists(picture));
    }

    [Fact]
    public void News()
    {
        ReachTown();
        // The town's own requests answered (its visitor in), the cover is the news' alone.
        Until("UISpriteSubQuestSummaryBox/buttonBox [button]");
        player.Click("UITown/btnNews");
        Until("HiveNewsView/closeButton [button]");
        Assert.NotNull(Find<UILoadingPopup>());
        player.Click("HiveNewsView/closeButton");
        player.RunFor(0.2f);
        Assert.Null(Find<UILoadingPopup>());
        Assert.DoesNotContain("HiveNewsView", player.ScreenText());
        Assert.DoesNotContain("UIBasicAlertPopup", player.ScreenText());

        // A failed connectivity check gives the network alert and no news.
        server.Stop();
        player.Click("UITown/btnNews");
        Until("UIBasicAlertPopup/labelBody: " + TextLoader.GetText("ERROR_NETWORK_CONNECT_HEADER"));
        Assert.DoesNotContain("HiveNewsView", player.ScreenText());
        Assert.Equal("TownScene", player.SceneName);
    }

    [Fact]
    public void ExitWithBackKey()
    {
        ReachTown();

        // The back key closes the popup on top first (the town's intro, then the quest it opens).
        for (int i = 0; i < 4 && (Shows("UIPanelDialog") || Shows("UIPanelQuestPoPUpNew")); i++)
        {
            player.Back();
            player.RunFor(0.2f);
        }
        Assert.Equal("TownScene", player.SceneName);
        OpenOptionsAsGuest();
        player.Back();
        Assert.DoesNotContain("UIOptionPopUp", player.ScreenText());

        // In the town: the exit view, closed, keeps the game; chosen, quits it.
        player.Back();
        player.RunFor(0.2f);
        Assert.False(StandInHost.QuitRequested);
        Assert.Equal("TownScene", player.SceneName);
        hive.Promotion.exitAnswer = hive.PromotionEventType.EXIT;
        try
        {
            player.Back();
        }
        finally
        {
            hive.Promotion.exitAnswer = hive.PromotionEventType.CLOSE;
        }
        Assert.True(StandInHost.QuitRequested);
    }

    [Fact]
    public void SessionExpiry()
    {
        server.Gateway.SessionExpireSeconds = 20;
        ReachTown();
        string firstSession = server.Record.SessionKey;
        Assert.DoesNotContain("UINetworkAlertPopup", player.ScreenText());

        Until("UINetworkAlertPopup/labelBody: " + TextLoader.GetText("ERROR_SESSION_EXPIRED_DES"), 30f);
        player.Click("UINetworkAlertPopup/resetButton");
        StartAgain();
        Assert.NotEqual(firstSession, server.Record.SessionKey);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SessionExpireView>());
    }

    [Fact]
    public void NetworkErrors()
    {
        // The game server can't be reached: after its retries the packet waits for the player's
        // retry, and goes through once the server can be reached.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        MapHosts("http://127.0.0.1:" + closedPort);
        Until("UINetworkAlertPopup/labelBody: " + TextLoader.GetText("ERROR_NETWORK_CONNECT_DES"));
        // Its reset button is its only way on.
        Assert.Single(player.Show(), l => l.Contains("UINetworkAlertPopup/") && l.Contains("[button"));
        MapHosts(server.BaseUrl);
        player.Click("UINetworkAlertPopup/resetButton");
        Until("UpdateConfirm/confirmBtn [button]");
        Assert.DoesNotContain("UINetworkAlertPopup", player.ScreenText());

        // The server refuses a request (the mail is gone): its alert restarts the game.
        ReachTown();
        player.Click("UITown/btnPost");
        Until("UIPostSlot/receiveButton [button]");
        lock (server.Record) server.Record.Mail.Clear();
        player.Click("UIPostSlot/receiveButton");
        Until("UINetworkAlertPopup/labelBody: " + TextLoader.GetText("ERROR_DATA_DES"));
        player.Click("UINetworkAlertPopup/resetButton");
        StartAgain();
    }
}
