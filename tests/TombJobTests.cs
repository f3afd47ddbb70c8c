using System.Linq;
using GameServer;
using Player;
using RENLAVO.Language;
using UnityEngine;
using Xunit;

// J08 stage hero level-up, J28 entering the tomb, J29 choosing its difficulty, J30 a tomb floor.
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

    // The tomb opens with stage 20003 cleared.
    void ReachTownWithTombOpen()
    {
        Cleared(20001, 20002, 20003);
        ReachTown();
    }

    static string Text(string key) { return TextLoader.GetText(key); }

    // The scene object (active or not) whose path, as `show` prints it, ends with path.
    static GameObject Object(string path)
    {
        foreach (GameObject root in StandInHost.RootObjects)
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                string full = StandInPlayer.PathOf(t.gameObject);
                if (full == path || full.EndsWith("/" + path)) return t.gameObject;
            }
        Assert.Fail("no object " + path);
        return null;
    }

    static bool Active(string path) { return Object(path).activeInHierarchy; }

    [Fact]
    public void J08_LevelUpStageHero()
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
    public void J08_LevelUpShortOfStarsOrItem(int stars, int items, string shownMarker, string hiddenMarker)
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
    public void J28_EnterTomb()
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
    public void J28_LockedTombTellsWhereItOpens()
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
    public void J29_ChooseTombDifficulty()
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
    public void J29_LockedDoorDoesNothing()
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
}
