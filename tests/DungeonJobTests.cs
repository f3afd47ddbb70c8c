using System;
using GameServer;
using RENLAVO.Language;
using UnityEngine;
using Xunit;

// Pick, play and finish a stage (win and lose), leave a stage from the pause menu, the boss raid
// scene.
public class DungeonJobTests : GameTest
{
    const int FirstStage = 20001, SecondStage = 20002, Gold = 101, Potion = 103;

    // The world map, then the first dungeon's stage at that index: its select popup.
    void OpenStageSelect()
    {
        player.Click("UITown/btnDungeon");
        Until("stageList[0]/openUI/gameEnterBtn [button]");
        player.Click("stageList[0]/openUI/gameEnterBtn");
        Until("UIStageSelect/gameStartBtn [button]");
    }

    // Start on the select popup: the Dungeon scene with its HUD; the first time, the tutorial is
    // read to its last page and closed.
    void StartStage()
    {
        player.Click("UIStageSelect/gameStartBtn");
        Assert.True(player.RunUntil(() => player.SceneName == "Dungeon" && Shows("UITutorial/buttonNext [button]"), 30f), player.ScreenText());
        Assert.Contains("inGameUIControl/m_LabelTimer: 00 : 00 : 0", player.ScreenText());
        while (Shows("UITutorial/buttonNext [button]")) player.Click("UITutorial/buttonNext");
        Assert.Contains("UITutorial/showObject[3]/labelLastDesc: " + TextLoader.GetText("GAMEGUIDE_04"), player.ScreenText());
        player.Click("UITutorial/closeButton");
        player.RunFor(0.2f);
    }

    static string Text(string key) { return TextLoader.GetText(key); }

    bool StageOpen(int id) { return server.Record.Stage(id) != null && !server.Record.Stage(id).Locked; }

    [Fact]
    public void PlayStageToTheEndAndWin()
    {
        ReachTown();
        int gold = server.Record.Asset(Gold), potions = server.Record.Asset(Potion);
        OpenStageSelect();
        Assert.Contains("UIStageSelect/labelStageName: 1.Aldo" + Text("ENTRANCE_DNAME_1"), player.ScreenText());
        Assert.Contains("UIStageSelect/labelScript: " + Text("ENTRANCE_DES_11"), player.ScreenText());
        Assert.Contains("UIStageSelect/labelEnergy: 1", player.ScreenText());
        StartStage();
        Assert.Equal(potions - 1, server.Record.Asset(Potion));

        // Held all the way: through the stop point and the slime crossing it, to the last point.
        player.Touch(true);
        Until("UISummaryPopUp/labelSuccess: 1.Aldo" + Text("ENTRANCE_DNAME_1"), 30f);
        player.Touch(false);
        Assert.Contains("UISummaryPopUp/labelScript: " + Text("RESULT_WIN_11"), player.ScreenText());
        Assert.Contains("UISummaryPopUp/m_LableMessage: 100", player.ScreenText());
        Assert.Contains("UISummaryPopUp/rewardGrid/UISummaryResultRewardSlot/rewardItemCount: 1", player.ScreenText());
        Assert.Equal(90, (int)UnityEngine.Object.FindObjectOfType<Cart>().m_nHp);
        Assert.Equal(1, server.Record.Stage(FirstStage).ClearCount);
        Assert.True(StageOpen(SecondStage));
        Assert.Equal(gold + 100, server.Record.Asset(Gold));
        Assert.Equal(1, server.Record.ItemCount(1001));

        player.Click("UISummaryPopUp/buttonGoLobby");
        Assert.True(InTown(), player.ScreenText());
        Assert.Equal(1f, Time.timeScale);
    }

    // Released before the stop point, the cart waits there while the slime goes back and forth
    // over it, and breaks: EndGame with result 0, nothing cleared; Retry reopens the stage select.
    [Fact]
    public void WaitInTheSlimesWayAndLose()
    {
        ReachTown();
        int gold = server.Record.Asset(Gold);
        OpenStageSelect();
        StartStage();
        player.Touch(true);
        player.RunFor(1f);
        player.Touch(false);
        Until("UISummaryPopUp/labelFailed: 1.Aldo" + Text("ENTRANCE_DNAME_1"), 40f);
        Assert.Contains("UISummaryPopUp/loseScript: " + Text("RESULT_LOSE_11"), player.ScreenText());
        Assert.Contains("UISummaryPopUp/m_LableMessage: 0", player.ScreenText());
        Assert.DoesNotContain("UISummaryResultRewardSlot", player.ScreenText());
        Cart cart = UnityEngine.Object.FindObjectOfType<Cart>();
        Assert.True(cart.m_IsDie);
        Assert.Equal(3, cart.m_WayIndex);
        Assert.Equal(0, server.Record.Stage(FirstStage).ClearCount);
        Assert.False(StageOpen(SecondStage));
        Assert.Equal(gold, server.Record.Asset(Gold));

        player.Click("UISummaryPopUp/buttonRetry");
        Assert.True(player.RunUntil(() => player.SceneName == "TownScene" && Shows("UIStageSelect/gameStartBtn [button]"), 30f), player.ScreenText());
    }

    // In a stage, a fast monster (a step longer than the arrival distance) still reaches each point
    // and turns; a monster that draws its path and does not loop still starts.
    [Fact]
    public void MonsterPaths()
    {
        ReachTown();
        OpenStageSelect();
        StartStage();
        Monster slime = new GameObject("Slime").AddComponent<Monster>();
        slime.m_aMoveElementArray = new[] { new MoveElement(0f, 0f, 27f, "null"), new MoveElement(2f, 0f, 27f, "0") };
        Assert.True(player.RunUntil(() => slime.transform.localPosition == new Vector3(2f, 0f, 0f), 1f));
        Assert.True(player.RunUntil(() => slime.transform.localPosition == Vector3.zero, 1f));

        GameObject bat = new GameObject("Bat", typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D));
        MonsterMove move = bat.AddComponent<MonsterMove>();
        move.MonsterWayPrefab = new GameObject("Way");
        move.SetDrawLine(true);
        move.m_aMoveElementArray = new[] { new MoveElement(0f, 0f, 2f, "null"), new MoveElement(2f, 0f, 2f, "null") };
        move.MonsterStart();
        Assert.True(player.RunUntil(() => bat.transform.localPosition == new Vector3(2f, 0f, 0f), 3f), move.m_eMonsterState.ToString());
    }

    // A locked stage and too few potions: notices, and nothing is sent.
    [Fact]
    public void LockedStageAndTooFewPotions()
    {
        server.Record.Assets[Potion] = 0;
        ReachTown();
        player.Click("UITown/btnDungeon");
        Until("stageList[1]/closeUI [button]");
        Assert.DoesNotContain("stageList[1]/openUI", player.ScreenText());
        player.Click("stageList[1]/closeUI");
        Until("UICommonAlertPopUp/labelBody: " + Text("WMAP_LOCKED"));
        player.Click("UICommonAlertPopUp/closeButton");

        player.Click("stageList[0]/openUI/gameEnterBtn");
        Until("UIStageSelect/gameStartBtn [button]");
        player.Click("UIStageSelect/gameStartBtn");
        Until("UIBasicPopUp/labelBody: " + Text("WMAP_004"));
        player.RunFor(1f);
        Assert.Equal("TownScene", player.SceneName);
        Assert.Equal(0, server.Record.Asset(Potion));
    }

    // A full bag: the stage select asks first; "start anyway" enters the stage.
    [Fact]
    public void FullInventoryAsksBeforeStart()
    {
        server.Record.Inventory.Add(new ItemStack { Uid = server.Record.NewUid(), ItemId = 1001, Count = 30 });
        ReachTown();
        int potions = server.Record.Asset(Potion);
        OpenStageSelect();
        player.Click("UIStageSelect/gameStartBtn");
        Until("UIInventoryMaxPopup/buttonStart [button]");
        Assert.Equal("TownScene", player.SceneName);
        Assert.Equal(potions, server.Record.Asset(Potion));
        player.Click("UIInventoryMaxPopup/buttonStart");
        Assert.True(player.RunUntil(() => player.SceneName == "Dungeon" && Shows("UITutorial/buttonNext [button]"), 30f), player.ScreenText());
        Assert.Equal(potions - 1, server.Record.Asset(Potion));
    }

    // Pause stops the clock; closing it goes on; the back key opens it again and exit leaves.
    [Fact]
    public void LeaveStageFromPause()
    {
        ReachTown();
        OpenStageSelect();
        StartStage();
        player.Click("inGameUIControl/buttonPause");
        Until("UIPanelPausePopup/exitButton [button]");
        Assert.Equal(0f, Time.timeScale);
        player.Click("UIPanelPausePopup/closeButton");
        player.RunFor(0.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("UIPanelPausePopup", player.ScreenText());

        player.Back();
        Until("UIPanelPausePopup/exitButton [button]");
        player.Click("UIPanelPausePopup/exitButton");
        Assert.True(InTown(), player.ScreenText());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, server.Record.Stage(FirstStage).ClearCount);
    }

    // The boss raid scene script (nothing loads it by name): the boss from Resources in its place
    // with its gauge, the cart in raid mode, and frames run, held or not, without a fault. Waypoints,
    // the boss's moves and attacks, heroes and the fever values are the scene's authored content.
    [Fact]
    public void BossRaidSceneRuns()
    {
        System.IO.TextWriter console = Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        Console.SetOut(log);
        try
        {
            player.Open("BossRaidScene");
            player.RunFor(1f);
            player.Touch(true);
            player.RunFor(2f);
            player.Touch(false);
            player.RunFor(1f);
        }
        finally { Console.SetOut(console); }
        Assert.DoesNotContain("Exception:", log.ToString());
        Assert.Equal("BossRaidScene", player.SceneName);
        Assert.Contains("BossRaidScene/itemCountLabel: ItemCount : 0", player.ScreenText());
        Assert.Contains("World_Root/Monsters/BossMonster(Clone)/m_HpBar/m_GuageLabel: 1000/1000", player.ScreenText());
        Assert.Equal(new Vector3(12f, 7.48f, 0f), GameObject.FindGameObjectWithTag("BossMonster").transform.position);
        Assert.Equal(StageManager.GameMode.Raid, StageManager.Instance.m_GameMode);
        Assert.NotNull(BossRaidScene.Instance);
    }
}
