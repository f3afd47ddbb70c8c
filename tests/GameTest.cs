using System;
using System.IO;
using System.Linq;
using GameServer;
using Player;
using RENLAVO.Language;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Jobs played through the Player's scenes and prefabs against the game server stand-in, from a
// fresh data folder, as a new player would.
public abstract class GameTest : IDisposable
{
    protected readonly StandInGameServer server = new StandInGameServer { Log = false };
    protected readonly StandInPlayer player = new StandInPlayer();
    protected readonly string data = Path.Combine(Path.GetTempPath(), "standin-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        server.Start(0, StandInGameServer.FindDataDir());
        Directory.CreateDirectory(data);
        Environment.SetEnvironmentVariable("STANDIN_DATA", data);
        Environment.SetEnvironmentVariable("STANDIN_LANGUAGE", "English");
        MapHosts(server.BaseUrl);
        StandInPlayer.Register();
        StandInPlayer.Reset();
        player.Open("TitleScene");
    }

    // The hosts the code names, on this machine: the game's gateway at the given address, the
    // connectivity checks at the server stand-in.
    protected void MapHosts(string gateway)
    {
        Environment.SetEnvironmentVariable("STANDIN_HOSTS",
            "gateway.example=" + gateway + ",connectivity-check.example=" + server.BaseUrl +
            ",hub.qpyou.cn=" + server.BaseUrl);
    }

    public void Dispose()
    {
        StandInPlayer.Reset();
        server.Stop();
        try { Directory.Delete(data, true); } catch (IOException) { }
    }

    protected bool Shows(string text) { return player.ScreenText().Contains(text); }

    // Runs until the text shows, and a moment more as a player would before the next tap.
    protected void Until(string text, float seconds = 60f)
    {
        Assert.True(player.RunUntil(() => Shows(text), seconds), "never showed " + text + ":\n" + player.ScreenText());
        player.RunFor(0.2f);
    }

    // Launch up to the login buttons: the update prompt, confirmed.
    protected void Download()
    {
        Until("UpdateConfirm/confirmBtn [button]");
        player.Click("UpdateConfirm/confirmBtn");
        Until("guestLoginBtn [button]");
    }

    // Guest login up to the nickname popup.
    protected void GuestLogin()
    {
        Download();
        player.Click("guestLoginBtn");
        player.Click("panelGuestLogin/buttonGuest");
        Until("UINickName_Popup/input [input]");
    }

    protected void RegisterNickname(string name)
    {
        player.Type("UINickName_Popup/input", name);
        player.Click("UINickName_Popup/button");
        player.Click("UICommonPopUp/closeButton");
        Until("UINickName_ArletPopUp/labelBody: " + string.Format(TextLoader.GetText("NICKNAME_SUCCESS_DES"), name));
    }

    // Guest login as a whole: a new guest named Trader7 in the town.
    protected void ReachTown()
    {
        GuestLogin();
        EnterTown();
    }

    // From the nickname popup of a first login: Trader7 registered, start, the attendance closed.
    protected void EnterTown()
    {
        RegisterNickname("Trader7");
        player.Click("UINickName_ArletPopUp/closeButton");
        Until("TitleView/startBtn [button]");
        player.Click("TitleView/startBtn");
        Until("UIAttendancePopup/closeButton [button]");
        player.Click("UIAttendancePopup/closeButton");
        Assert.True(InTown(), player.ScreenText());
    }

    // Runs until the town shows Trader7's name.
    protected bool InTown()
    {
        return player.RunUntil(() => player.SceneName == "TownScene" && Shows("UITown/userNameLabel: Trader7"), 30f);
    }
}
