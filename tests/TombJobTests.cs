using System.Linq;
using GameServer;
using Player;
using RENLAVO.Language;
using UnityEngine;
using Xunit;

// Stage hero level-up, entering the tomb, choosing its difficulty, a tomb floor.
public class TombJobTests : GameTest
{
    const int Star = 102, LevelUpItem = 1101;

    // Stages cleared in the server's record before the login reads it.
    void Cleared(params int[] stageIds)
    {
        foreach (int id in stageIds)
        {
            StageRecord stage = server.Record.Stage(id);
            if (stage == null) server.Record.Stages.Add(stage = new StageRecord { Id = id });
            stage.ClearCount = 1;
        }
    }

    void Hold(int itemId, int count)
    {
        server.Record.Inventory.Add(new ItemStack { Uid = server.Record.NewUid(), ItemId = itemId, Count = count });
    }

    // The tomb opens with stage 20003 cleared; the first main quest (clear 20001) is claimed, so
    // the town opens on no quest notice.
    void ReachTownWithTombOpen()
    {
        Cleared(20001, 20002, 20003);
        server.Record.MainQuestId = 2;
        ReachTown();
    }

    static string Text(string key) { return TextLoader.GetText(key); }

    // The scene object (active or not) whose path, as `show` prints it, ends with path; null if none.
    static GameObject Find(string path)
    {
        foreach (GameObject root in StandInHost.RootObjects)
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                string full = StandInPlayer.PathOf(t.gameObject);
                if (full == path || full.EndsWith("/" + path)) return t.gameObject;
            }
        return null;
    }

    static GameObject Object(string path)
    {
        GameObject found = Find(path);
        Assert.True(found != null, "no object " + path);
        return found;
    }

    static bool Active(string path) { return Object(path).activeInHierarchy; }

    [Fact]
    public void LevelUpStageHero()
    {
        Cleared(20001);
        server.Record.Assets[Star] = 9;
        Hold(LevelUpItem, 2);
        ReachTown();

        player.Click("UITown/btnDungeonHero");
        Until("UIHeroUpgrade/labelLevel: 1/3");
        Assert.Contains("UIHeroUpgrade/lvUpStar/lvUpStarLabel: 3", player.ScreenText());
        player.Click("UIHeroUpgrade/buttonLevelUp");
        Until("UIHeroUpgradeCompletePopUp/labelDungeonLv: Lv.2");
        Assert.Contains("UIHeroUpgradeCompletePopUp/labelScript: " + Text("HERO_LEVELUP_11"), player.ScreenText());
        Assert.Contains("UIHeroUpgrade/labelLevel: 2/3", player.ScreenText());
        player.Click("UIHeroUpgradeCompletePopUp/closeButton");

        Until("UIHeroUpgrade/lvUpStar/lvUpStarLabel: 6");
        player.Click("UIHeroUpgrade/buttonLevelUp");
        Until("UIHeroUpgradeCompletePopUp/labelDungeonLv: Lv.3");
        player.Click("UIHeroUpgradeCompletePopUp/closeButton");
        Until("UIDungeonHeroSlot/DungeonLevel: Lv.3");

        string screen = player.ScreenText();
        Assert.Contains("UIHeroUpgrade/labelLevel: 3/3", screen);
        Assert.Contains("UIHeroUpgrade/buttonLevelUp [button, disabled]", screen);
        Assert.Contains("UIHeroUpgrade/buttonLevelUp/LabelLvUp: " + Text("HERO_BTN_MAX"), screen);
        Assert.Equal(3, server.Record.Stage(20001).Level);
        Assert.Equal(0, server.Record.Asset(Star));
        Assert.Equal(0, server.Record.ItemCount(LevelUpItem));
    }

    // Stars or the level-up item short: the button is disabled with "Not enough" and its marker;
    // a tap sends nothing.
    [Theory]
    [InlineData(2, 1, "notEnoughStarObj", "notEnoughItemObj")]
    [InlineData(3, 0, "notEnoughItemObj", "notEnoughStarObj")]
    public void LevelUpShortOfStarsOrItem(int stars, int items, string shownMarker, string hiddenMarker)
    {
        Cleared(20001);
        server.Record.Assets[Star] = stars;
        if (items > 0) Hold(LevelUpItem, items);
        ReachTown();

        player.Click("UITown/btnDungeonHero");
        Until("UIHeroUpgrade/labelLevel: 1/3");
        Assert.Contains("UIHeroUpgrade/buttonLevelUp [button, disabled]", player.ScreenText());
        Assert.Contains("UIHeroUpgrade/buttonLevelUp/LabelLvUp: " + Text("HERO_BTN_LACK"), player.ScreenText());
        Assert.True(Active("UIHeroUpgrade/" + shownMarker));
        Assert.False(Active("UIHeroUpgrade/" + hiddenMarker));

        player.Click("UIHeroUpgrade/buttonLevelUp");
        player.RunFor(1f);
        Assert.DoesNotContain("UIHeroUpgradeCompletePopUp", player.ScreenText());
        Assert.Equal(1, server.Record.Stage(20001).Level);
        Assert.Equal(stars, server.Record.Asset(Star));
    }

    [Fact]
    public void EnterTomb()
    {
        ReachTownWithTombOpen();

        player.Click("UITown/btnTomb");
        Until("UITombDifficultySelectPoPUP/BtnArray[0] [button]");
        Assert.Equal("icon_gotomb", Object("UITown/btnTomb").GetComponent<UISprite>().spriteName);

        // A run already chosen today: the tomb opens on its floor map.
        server.Record.Tomb.CurrentLevel = 101;
        server.Record.Tomb.TombId = 40101;
        player.Click("UITombDifficultySelectPoPUP/closeButton");
        player.RunFor(0.5f);
        player.Click("UITown/btnTomb");
        Until("UITombScroll/timerLabel: " + Text("TOMB_RESET"));
        Assert.Contains("UITombListSlot/tombSlot[0]/labelDungeonName: " + Text("TOMB_NAME_1"), player.ScreenText());
        Assert.DoesNotContain("UITombDifficultySelectPoPUP", player.ScreenText());
    }

    // Before stage 20003 is cleared the tomb icon is locked: it tells where the tomb opens and
    // sends nothing.
    [Fact]
    public void LockedTombTellsWhereItOpens()
    {
        Cleared(20001);
        ReachTown();
        Assert.Equal("icon_gotombLocked", Object("UITown/btnTomb").GetComponent<UISprite>().spriteName);

        player.Click("UITown/btnTomb");
        Until("UIBasicAlertPopup/labelBody");
        Assert.Contains("UIBasicAlertPopup/labelBody: " + string.Format(Text("TOMB_OPEN_DES"), Text("DUNGEON_NAME_1"), 3), player.ScreenText());
        Assert.Contains("UIBasicAlertPopup/labelTitle: " + Text("TOMB_OPEN_HEADER"), player.ScreenText());
        Assert.DoesNotContain("UITombDifficultySelectPoPUP", player.ScreenText());
        Assert.DoesNotContain("UITombScroll", player.ScreenText());
    }

    [Fact]
    public void ChooseTombDifficulty()
    {
        ReachTownWithTombOpen();
        player.Click("UITown/btnTomb");
        Until("UITombDifficultySelectPoPUP/BtnArray[0] [button]");

        player.Click("UITombDifficultySelectPoPUP/BtnArray[0]");
        Until("UIDifficultyNoticePopUp/enterBtn [button]");
        Assert.Equal(101, server.Record.Tomb.CurrentLevel);
        Assert.Equal(40101, server.Record.Tomb.TombId);
        Assert.DoesNotContain("UITombDifficultySelectPoPUP", player.ScreenText());

        player.Click("UIDifficultyNoticePopUp/enterBtn");
        Until("UITombListSlot/tombSlot[0]/startButton [button]");
        Assert.Contains("UITombListSlot/tombSlot[0]/labelDungeonName: " + Text("TOMB_NAME_1"), player.ScreenText());
        Assert.DoesNotContain("UIDifficultyNoticePopUp", player.ScreenText());
    }

    // Only the difficulties up to the highest open one have doors that open: a locked door does
    // nothing; the pressed door is disabled while its choice is sent.
    [Fact]
    public void LockedDoorDoesNothing()
    {
        ReachTownWithTombOpen();
        player.Click("UITown/btnTomb");
        Until("UITombDifficultySelectPoPUP/BtnArray[0] [button]");
        Assert.False(Active("UITombDifficultySelectPoPUP/BtnInactiveArray[0]"));
        Assert.True(Active("UITombDifficultySelectPoPUP/BtnInactiveArray[1]"));
        Assert.True(Active("UITombDifficultySelectPoPUP/DoorSpriteArray[2]"));

        player.Click("UITombDifficultySelectPoPUP/BtnArray[1]");
        player.Click("UITombDifficultySelectPoPUP/BtnArray[2]");
        player.RunFor(1f);
        Assert.Contains("UITombDifficultySelectPoPUP/BtnArray[1] [button]", player.ScreenText());
        Assert.DoesNotContain("UIDifficultyNoticePopUp", player.ScreenText());
        Assert.Equal(0, server.Record.Tomb.CurrentLevel);

        player.Click("UITombDifficultySelectPoPUP/BtnArray[0]");
        Assert.Contains("UITombDifficultySelectPoPUP/BtnArray[0] [button, disabled]", player.ScreenText());
        Until("UIDifficultyNoticePopUp/enterBtn [button]");
        Assert.Equal(101, server.Record.Tomb.CurrentLevel);
    }

    const int Gold = 101, Ticket = 105, Crystal = 201, TombReward = 1001, FirstFloor = 40101;

    // Entering the tomb and choosing its difficulty: the tomb, its first door, the notice and the floor map.
    void ReachTombMap()
    {
        ReachTownWithTombOpen();
        player.Click("UITown/btnTomb");
        Until("UITombDifficultySelectPoPUP/BtnArray[0] [button]");
        player.Click("UITombDifficultySelectPoPUP/BtnArray[0]");
        Until("UIDifficultyNoticePopUp/enterBtn [button]");
        player.Click("UIDifficultyNoticePopUp/enterBtn");
        Until("UITombListSlot/tombSlot[0]/startButton [button]");
    }

    // The first floor's enter popup, its start, and OK on the no-tomb-artifact question.
    void StartFirstFloor()
    {
        player.Click("UITombListSlot/tombSlot[0]/startButton");
        Until("UITombStageEnterPopUp/gameStartBtn [button]");
        player.Click("UITombStageEnterPopUp/gameStartBtn");
        Until("UIBasicPopUp/labelBody: " + Text("TOMB_ARTIFACT_EMPTY"));
        player.Click("UIBasicPopUp/closeButton");
    }

    // The Dungeon scene in tomb mode, loaded: the cart set off under the monster warning.
    bool InTomb()
    {
        GameObject warn = Find("UI Root/UITombWarn");
        return player.SceneName == "Dungeon" && StageManager.Instance.m_GameMode == StageManager.GameMode.Tomb && warn != null && warn.activeSelf;
    }

    [Fact]
    public void PlayTombFloorWithTicket()
    {
        ReachTombMap();
        int gold = server.Record.Asset(Gold), tickets = server.Record.Asset(Ticket);
        player.Click("UITombListSlot/tombSlot[0]/startButton");
        Until("UITombStageEnterPopUp/gameStartBtn [button]");
        string screen = player.ScreenText();
        Assert.Contains("UITombStageEnterPopUp/labelStageName: " + Text("TOMB_NAME_1"), screen);
        Assert.Contains("UITombStageEnterPopUp/labelEnergy: 1", screen);
        Assert.Contains("UITombStageEnterPopUp/labelRewardCount: 3", screen);
        player.Click("UITombStageEnterPopUp/gameStartBtn");
        Until("UIBasicPopUp/labelBody: " + Text("TOMB_ARTIFACT_EMPTY"));
        player.Click("UIBasicPopUp/closeButton");

        // The cart sets off by itself under the monster warning; held, it passes the stop point
        // and reaches the end before the boss.
        Assert.True(player.RunUntil(InTomb, 30f), player.ScreenText());
        Assert.Contains("inGameUIControl/buttonPause [button]", player.ScreenText());
        Assert.Equal(tickets - 1, server.Record.Asset(Ticket));
        player.Touch(true);
        Until("UITombResultPopUp/DungeonName: " + Text("TOMB_NAME_1"), 30f);
        player.Touch(false);
        screen = player.ScreenText();
        Assert.Contains("UITombResultPopUp/rewardGoldLabel: 100", screen);
        Assert.Contains("UITombResultPopUp/RewardCountLabel: 3", screen);
        Assert.True(Active("UITombResultPopUp/ClearObj"));
        Assert.False(Active("UITombResultPopUp/FailedObj"));
        Assert.False(Active("UITombResultPopUp/NotFirstClearObj"));
        Assert.True(server.Record.Tomb.Cleared);
        Assert.Equal(FirstFloor, server.Record.Tomb.TombId);
        Assert.Equal(gold + 100, server.Record.Asset(Gold));
        Assert.Equal(3, server.Record.ItemCount(TombReward));

        // Back in the town on the tomb map, the floor cleared.
        player.Click("UITombResultPopUp/oKBtn");
        Assert.True(player.RunUntil(() => player.SceneName == "TownScene" && Shows("UITombListSlot/tombSlot[0]/startButton [button]"), 30f), player.ScreenText());
        Assert.True(Active("UITombListSlot/tombSlot[0]/ClearObj"));
        Assert.Equal(1f, Time.timeScale);
    }

    // Left standing at the stop point, the cart is caught by the tomb's boss: a lost run, nothing
    // cleared, the ticket spent; the back key leaves for the tomb map.
    [Fact]
    public void CaughtByTheBossLoses()
    {
        ReachTombMap();
        int gold = server.Record.Asset(Gold), tickets = server.Record.Asset(Ticket);
        StartFirstFloor();
        Assert.True(player.RunUntil(InTomb, 30f), player.ScreenText());
        Until("UITombResultPopUp/DungeonName: " + Text("TOMB_NAME_1"), 40f);
        Assert.True(Active("UITombResultPopUp/FailedObj"));
        Assert.False(Active("UITombResultPopUp/ClearObj"));
        Assert.DoesNotContain("UITombResultPopUp/rewardGoldLabel", player.ScreenText());
        Assert.True(UnityEngine.Object.FindObjectOfType<Cart>().m_IsDie);
        Assert.False(server.Record.Tomb.Cleared);
        Assert.Empty(server.Record.FirstClearedTombs);
        Assert.Equal(gold, server.Record.Asset(Gold));
        Assert.Equal(tickets - 1, server.Record.Asset(Ticket));

        player.Back();
        Assert.True(player.RunUntil(() => player.SceneName == "TownScene" && Shows("UITombListSlot/tombSlot[0]/startButton [button]"), 30f), player.ScreenText());
        Assert.False(Active("UITombListSlot/tombSlot[0]/ClearObj"));
        Assert.Equal(1f, Time.timeScale);
    }

    // The pause menu's exit leaves the tomb floor for the town, as it leaves a stage.
    [Fact]
    public void LeaveFloorFromPause()
    {
        ReachTombMap();
        StartFirstFloor();
        Assert.True(player.RunUntil(InTomb, 30f), player.ScreenText());
        player.Click("inGameUIControl/buttonPause");
        Until("UIPanelPausePopup/exitButton [button]");
        player.Click("UIPanelPausePopup/exitButton");
        Assert.True(InTown(), player.ScreenText());
        Assert.False(server.Record.Tomb.Cleared);
    }

    // No tickets left: the deficit popup offers a crystal start, which the server charges in
    // crystals. With a tomb artifact equipped there is no question first, and the cart takes it.
    [Fact]
    public void CrystalStartWhenNoTickets()
    {
        server.Record.Assets[Ticket] = 0;
        server.Record.Artifacts[30001] = new ArtifactRecord { Id = 30001, Count = 1 };
        server.Record.Slots[0].Locked = server.Record.Slots[3].Locked = false;
        server.Record.Slots[3].ArtifactId = 30001;
        ReachTombMap();
        int crystals = server.Record.Asset(Crystal), price = server.Gateway.Tables.SysCommon.CrystalForThombMode;

        player.Click("UITombListSlot/tombSlot[0]/startButton");
        Until("UITombStageEnterPopUp/gameStartBtn [button]");
        player.Click("UITombStageEnterPopUp/gameStartBtn");
        Until("UITombDeficitPopUp/crystalLabel: " + price);
        Assert.DoesNotContain("UIBasicPopUp", player.ScreenText());
        Assert.Equal("TownScene", player.SceneName);
        player.Click("UITombDeficitPopUp/buyButton");
        Assert.True(player.RunUntil(InTomb, 30f), player.ScreenText());
        Assert.Equal(crystals - price, server.Record.Asset(Crystal));
        Assert.Equal(0, server.Record.Asset(Ticket));
        Assert.NotEqual(0f, UnityEngine.Object.FindObjectOfType<Cart>().m_function1);
    }

    // Too few crystals for a start without tickets: asked about the missing tomb artifact, Cancel
    // stays on the map; OK and the crystal start then say crystals are short, and nothing is sent.
    [Fact]
    public void CancelAndTooFewCrystals()
    {
        server.Record.Assets[Ticket] = 0;
        server.Record.Assets[Crystal] = 5;
        ReachTombMap();
        player.Click("UITombListSlot/tombSlot[0]/startButton");
        Until("UITombStageEnterPopUp/gameStartBtn [button]");
        player.Click("UITombStageEnterPopUp/gameStartBtn");
        Until("UIBasicPopUp/anotherButton [button]");
        player.Click("UIBasicPopUp/anotherButton");
        player.RunFor(0.5f);
        Assert.DoesNotContain("UIBasicPopUp", player.ScreenText());
        Assert.DoesNotContain("UITombDeficitPopUp", player.ScreenText());

        player.Click("UITombStageEnterPopUp/gameStartBtn");
        Until("UIBasicPopUp/labelBody: " + Text("TOMB_ARTIFACT_EMPTY"));
        player.Click("UIBasicPopUp/closeButton");
        Until("UITombDeficitPopUp/buyButton [button]");
        player.Click("UITombDeficitPopUp/buyButton");
        Until("UIBasicAlertPopup/labelBody: " + Text("SYSTEM_NEEDCRYSTAL"));
        Assert.Contains("UIBasicAlertPopup/labelTitle: " + Text("CHAR_LVUP_NEEDCRYSTAL_HEADER"), player.ScreenText());
        player.RunFor(1f);
        Assert.Equal("TownScene", player.SceneName);
        Assert.Equal(5, server.Record.Asset(Crystal));
    }

    // The tomb reset after the map was opened: the start is refused, the game says so and goes
    // back to the town; no ticket is spent.
    [Fact]
    public void TombResetBeforeStart()
    {
        ReachTombMap();
        int tickets = server.Record.Asset(Ticket);
        server.Record.Tomb.ResetAt = System.DateTime.UtcNow.AddSeconds(-1);
        StartFirstFloor();
        Until("UICommonAlertPopUp/labelBody: " + Text("UI_SYSTEM_TOMB_RESET"), 30f);
        Assert.Equal("Dungeon", player.SceneName);
        player.Click("UICommonAlertPopUp/closeButton");
        Assert.True(InTown(), player.ScreenText());
        Assert.Equal(tickets, server.Record.Asset(Ticket));
        Assert.Equal(0, server.Record.Tomb.CurrentLevel);
    }
}

