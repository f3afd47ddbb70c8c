using System;
using System.Linq;
using GameServer;
using Player;
using RENLAVO.Language;
using RENLAVO.Table;
using Xunit;

// Daily attendance, main quests, the visitors' sub-quests, quest shortcuts.
public class QuestJobTests : GameTest
{
    const int Gold = 101, Star = 102, Crystal = 201, IronOre = 1001, Wood = 1002, IronBar = 1101;

    string Text(string key) { return TextLoader.GetText(key); }

    void Hold(int itemId, int count)
    {
        server.Record.Inventory.Add(new ItemStack { Uid = server.Record.NewUid(), ItemId = itemId, Count = count });
    }

    // A visitor already in the town with sub-quest group 1 (iron ore, then wood, two of each) or
    // another group; each step pays 100 gold.
    SubQuestRecord Visitor(int group = 1, int state = 1, long secondsAgo = 0)
    {
        SubQuestRecord quest = new SubQuestRecord { Uid = 777, QuestId = group, State = state, StateTimestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - secondsAgo };
        foreach (int member in server.Gateway.Tables.SubQuestGroups[group].subQuests.Where(id => id != 0))
            quest.Members.Add(new SubQuestMemberRecord { Id = member, Rewards = { new RewardRoll { Uid = server.Record.NewUid(), ItemId = Gold, Count = 100 } } });
        server.Record.SubQuests.Add(quest);
        return quest;
    }

    // The town of a new player: the first main quest's welcome, whose close opens that quest, closed too.
    void EnterTown()
    {
        ReachTown();
        Until("UIPanelDialog/closeButton [button]");
        player.Click("UIPanelDialog/closeButton");
        Until("UIPanelQuestPoPUpNew/closeButton [button]");
        player.Click("UIPanelQuestPoPUpNew/closeButton");
        Assert.True(player.RunUntil(() => !Shows("UIPanelQuestPoPUpNew"), 5f), player.ScreenText());
    }

    void TapVisitor()
    {
        player.Click("UISpriteSubQuestSummaryBox/buttonBox");
        Until("UIPanelQuestPoPUpNew/buttonGiveup [button]");
    }

    // The app closed and opened again: the title signs in by itself, then start.
    void Restart()
    {
        StandInPlayer.Reset();
        player.Open("TitleScene");
        Until("TitleView/startBtn [button]");
        player.Click("TitleView/startBtn");
    }

    [Fact]
    public void AttendanceRewardGoesToTheMailbox()
    {
        server.Gateway.Clock = () => new DateTime(2030, 5, 1, 19, 44, 30, DateTimeKind.Utc);
        GuestLogin();
        RegisterNickname("Trader7");
        player.Click("UINickName_ArletPopUp/closeButton");
        Until("TitleView/startBtn [button]");
        player.Click("TitleView/startBtn");

        // The first day of seven, each with its reward count; today's words; the time to the next day.
        Until("UIAttendancePopup/closeButton [button]");
        for (int day = 1; day <= 7; day++)
        {
            Assert.Contains("UIAttendancePopup/rewardDayLabel[" + (day - 1) + "]: " + string.Format(Text("DAILYREW_SLOT_HEADER"), day), player.ScreenText());
            Assert.Contains("UIAttendancePopup/rewardCountLabel[" + (day - 1) + "]: x " + server.Gateway.Tables.DailyRewards[day - 1].count, player.ScreenText());
        }
        Assert.Contains("UIAttendancePopup/mintScriptLabel: " + Text("DAILYREW_SCRIPT_1"), player.ScreenText());
        Assert.Contains("UIAttendancePopup/rewardTime: " + string.Format(Text("DAILYREW_REMAINTIME"), 4, 15), player.ScreenText());

        player.Click("UIAttendancePopup/closeButton");
        Assert.True(InTown(), player.ScreenText());
        // The reward (day 1: 500 gold) waits in the mailbox, not yet in the purse.
        player.Click("UITown/btnPost");
        Until("UIPostBox/gridView/UIPostSlot/countLabel: 500");
        MailRecord mail = Assert.Single(server.Record.Mail);
        Assert.Equal(new[] { Gold, 500, (int)PostType.ATTEND }, new[] { mail.ItemId, mail.Count, mail.MessageType });
        Assert.Equal(1000, server.Record.Asset(Gold));
    }

    [Fact]
    public void AttendanceOnceADay()
    {
        DateTime now = new DateTime(2030, 5, 1, 12, 0, 0, DateTimeKind.Utc);
        server.Gateway.Clock = () => now;
        ReachTown();
        Assert.True(player.RunUntil(() => server.Record.Mail.Count == 1, 10f));

        // Again the same day: start goes straight to the town, and no second reward is mailed.
        Restart();
        Assert.True(InTown(), player.ScreenText());
        Assert.DoesNotContain("UIAttendancePopup", player.ScreenText());
        Assert.Single(server.Record.Mail);

        // The next day: day 2's words and reward (potions).
        now = now.AddDays(1);
        Restart();
        Until("UIAttendancePopup/mintScriptLabel: " + Text("DAILYREW_SCRIPT_2"));
        player.Click("UIAttendancePopup/closeButton");
        Assert.True(InTown(), player.ScreenText());
        Assert.True(player.RunUntil(() => server.Record.Mail.Count == 2, 10f));
        Assert.Equal(new[] { Gold, 103 }, server.Record.Mail.Select(m => m.ItemId));
        Assert.Equal(server.Gateway.Tables.DailyRewards[1].count, server.Record.Mail[1].Count);
    }

    [Fact]
    public void ClaimMainQuest()
    {
        // The first quest asks for the first clear of floor 1.
        server.Record.Stage(20001).ClearCount = 1;
        ReachTown();

        // Its requests met, the quest opens by itself in the town.
        Until("UIPanelQuestPoPUpNew/buttonComplete [button]");
        Assert.Contains("UIPanelQuestPoPUpNew/description: " + Text("MAINQUEST_SUGGEST_1"), player.ScreenText());
        player.Click("UIPanelQuestPoPUpNew/buttonComplete");
        Until("UIQuestReward_CompletePopUp/description: " + Text("MAINQUEST_COMPLETE_1"));
        Assert.Contains("UIQuestReward_CompletePopUp/rewardGrid/UIPanelItems/itemCount: 500", player.ScreenText());
        Assert.Equal(2, server.Record.MainQuestId);
        Assert.Equal(1500, server.Record.Asset(Gold));

        // The next quest shows; its iron bar not held, it can't be completed yet.
        player.Click("UIQuestReward_CompletePopUp/closeButton");
        Until("UIPanelQuestPoPUpNew/description: " + Text("MAINQUEST_SUGGEST_2"));
        Assert.Contains("UIPanelQuestPoPUpNew/buttonComplete [button, disabled]", player.ScreenText());
    }

    [Fact]
    public void RequestedItemStageKeyAndTheLastQuest()
    {
        server.Record.Stage(20001).ClearCount = 1;
        server.Record.Stage(20001).Level = 2;
        Hold(IronBar, 1);
        ReachTown();
        Until("UIPanelQuestPoPUpNew/buttonComplete [button]");
        player.Click("UIPanelQuestPoPUpNew/buttonComplete");
        Until("UIQuestReward_CompletePopUp/closeButton [button]");
        player.Click("UIQuestReward_CompletePopUp/closeButton");

        // Quest 2 takes the iron bar and gives crystals and the key of floor 3, shown on its own.
        Until("UIPanelQuestPoPUpNew/description: " + Text("MAINQUEST_SUGGEST_2"));
        player.Click("UIPanelQuestPoPUpNew/buttonComplete");
        Until("UIQuestReward_CompletePopUp/rewardGrid/UIPanelItems#2/itemCount: 1-3");
        player.Click("UIQuestReward_CompletePopUp/closeButton");
        Until("UIKeyRewardPopup/heroNameLabel: 3.");
        Assert.Equal(0, server.Record.ItemCount(IronBar));
        Assert.Equal(120, server.Record.Asset(Crystal));
        Assert.Contains(20003, server.Record.UnlockedStages);
        player.Click("UIKeyRewardPopup/closeButton");
        Until("UIPackagePopUp/closeButton [button]");
        player.Click("UIPackagePopUp/closeButton");

        // Quest 3, the last: once claimed the popup closes and the marker tells the quests are done.
        Until("UIPanelQuestPoPUpNew/description: " + Text("MAINQUEST_SUGGEST_3"));
        player.Click("UIPanelQuestPoPUpNew/buttonComplete");
        Until("UIQuestReward_CompletePopUp/description: " + Text("MAINQUEST_COMPLETE_3"));
        Assert.True(server.Record.MainQuestCleared);
        // The artifact shown is the one the server granted.
        InventoryItem shown = UnityEngine.Object.FindObjectsOfType<InventoryItem>()
            .Single(i => i.gameObject.activeInHierarchy && StandInPlayer.PathOf(i.gameObject).Contains("UIQuestReward_CompletePopUp"));
        Assert.Equal(server.Record.Artifacts.Keys.Single(), shown.itemTable.ItemID);
        player.Click("UIQuestReward_CompletePopUp/closeButton");
        Assert.True(player.RunUntil(() => !Shows("UIPanelQuestPoPUpNew"), 5f), player.ScreenText());
        player.Click("QuestSummaryView/buttonMainQuest");
        Until("UIBasicPopUp/labelBody: " + Text("MAINQUEST_ENDTEXT"));
        Assert.DoesNotContain("UIPanelQuestPoPUpNew", player.ScreenText());
    }

    [Fact]
    public void DeliverVisitorRequests()
    {
        SubQuestRecord visitor = Visitor();
        Hold(IronOre, 2);
        Hold(Wood, 2);
        EnterTown();
        TapVisitor();
        Assert.Contains("UIPanelQuestPoPUpNew/description: " + Text("SUBQUEST_BEFORE_1"), player.ScreenText());
        Assert.Contains("UIPanelQuestPoPUpNew/stepObject/stepLabel: 0/2", player.ScreenText());

        // Step 1: the ore for 100 gold; the visitor then asks for wood.
        player.Click("UIPanelQuestPoPUpNew/buttonComplete");
        Until("UIQuestReward_CompletePopUp/description: " + Text("SUBQUEST_AFTER_1"));
        player.Click("UIQuestReward_CompletePopUp/closeButton");
        Until("UIPanelQuestPoPUpNew/stepObject/stepLabel: 1/2");
        Assert.Contains("UIPanelQuestPoPUpNew/description: " + Text("SUBQUEST_BEFORE_2"), player.ScreenText());
        Assert.True(visitor.Members[0].Cleared);
        Assert.Equal(0, server.Record.ItemCount(IronOre));
        Assert.Equal(1100, server.Record.Asset(Gold));

        // Step 2, the last: the final reward pays the group's success points in stars.
        player.Click("UIPanelQuestPoPUpNew/buttonComplete");
        Until("UIQuestReward_CompletePopUp/description: " + Text("SUBQUEST_AFTER_2"));
        player.Click("UIQuestReward_CompletePopUp/closeButton");
        Until("UISubQuest_RewardFinalPopUp/stepCountLabel: 2/2");
        Assert.Contains("UISubQuest_RewardFinalPopUp/pointLable: 3", player.ScreenText());
        Assert.Contains("UISubQuest_RewardFinalPopUp/description: " + Text("SUBQUEST_COMPLETE_1"), player.ScreenText());
        Assert.True(player.RunUntil(() => server.Record.Asset(Star) == 13, 10f), "no 3 stars paid");
        Assert.Equal(0, server.Record.ItemCount(Wood));
        Assert.Equal(1200, server.Record.Asset(Gold));
        player.Click("UISubQuest_RewardFinalPopUp/closeButton");

        // The visitor walks out and a new one is asked for in his place.
        Assert.True(player.RunUntil(() => server.Record.SubQuests.Count == 1 && server.Record.SubQuests[0].Uid != visitor.Uid, 10f));
    }

    [Fact]
    public void DeliverNeedsEveryRequestedItem()
    {
        SubQuestRecord visitor = Visitor();
        Hold(IronOre, 1);
        EnterTown();
        TapVisitor();
        // One ore of two: the request shows in red and Deliver stays off; a tap on it sends nothing.
        Assert.Contains("UISpriteQuestSlotBox/mainIconSprite/UIPanelItems/itemCount: [ff0000]1[-]/2", player.ScreenText());
        player.Click("UIPanelQuestPoPUpNew/buttonComplete");
        player.RunFor(1f);
        Assert.Contains("UIPanelQuestPoPUpNew/buttonComplete [button, disabled]", player.ScreenText());
        Assert.DoesNotContain("UIQuestReward_CompletePopUp", player.ScreenText());
        Assert.False(visitor.Members[0].Cleared);
        Assert.Equal(1, server.Record.ItemCount(IronOre));
    }

    [Fact]
    public void GiveUpVisitor()
    {
        SubQuestRecord visitor = Visitor();
        EnterTown();
        TapVisitor();
        player.Click("UIPanelQuestPoPUpNew/buttonGiveup");
        Until("UIBasicPopUp/labelBody: " + Text("QUESTGIVEUP_02"));
        Assert.Contains("UIBasicPopUp/labelTitle: " + Text("QUESTGIVEUP_01"), player.ScreenText());
        player.Click("UIBasicPopUp/closeButton");

        // Given up: the next visitor comes after the renewal time (tb_syscommon, 600 s).
        Until("UIQuestRenewNoticePopUp/remainTimeLabel: " + string.Format(Text("SUBQUEST_GIVEUP_TIME"), 10, 0));
        Assert.DoesNotContain("UIPanelQuestPoPUpNew", player.ScreenText());
        Assert.Equal(3, visitor.State);
        Assert.Single(server.Record.SubQuests);
    }

    [Fact]
    public void GiveUpCancelled()
    {
        SubQuestRecord visitor = Visitor();
        EnterTown();
        TapVisitor();
        player.Click("UIPanelQuestPoPUpNew/buttonGiveup");
        Until("UIBasicPopUp/anotherButton [button]");
        player.Click("UIBasicPopUp/anotherButton");
        player.RunFor(1f);
        Assert.DoesNotContain("UIBasicPopUp", player.ScreenText());
        Assert.DoesNotContain("UIQuestRenewNoticePopUp", player.ScreenText());
        Assert.Contains("UIPanelQuestPoPUpNew/buttonGiveup [button]", player.ScreenText());
        Assert.Equal(1, visitor.State);
    }

    [Fact]
    public void NewVisitorComesToTown()
    {
        EnterTown();
        Until("UISpriteSubQuestSummaryBox/buttonBox [button]");
        // One slot at floor 1: one new sub-quest in play.
        SubQuestRecord quest = Assert.Single(server.Record.SubQuests);
        Assert.Equal(1, quest.State);
        // Taps are ignored while the visitor walks in; once there, its first request opens.
        player.Click("UISpriteSubQuestSummaryBox/buttonBox");
        player.RunFor(0.3f);
        Assert.DoesNotContain("UIPanelQuestPoPUpNew", player.ScreenText());
        player.RunFor(2f);
        Assert.Single(player.Show(), l => l.EndsWith("UISpriteSubQuestSummaryBox/buttonBox [button]"));
        TapVisitor();
        SubQuestMemberInfo first = server.Gateway.Tables.SubQuestMembers[server.Gateway.Tables.SubQuestGroups[quest.QuestId].subQuests[0]];
        Assert.Contains("UIPanelQuestPoPUpNew/description: " + Text(first.iDialogueBefore), player.ScreenText());
        Assert.Contains("UIPanelQuestPoPUpNew/stepObject/stepLabel: 0/" + quest.Members.Count, player.ScreenText());
    }

    [Fact]
    public void GivenUpVisitorIsReplacedAfterTheRenewalTime()
    {
        // Given up a moment ago: it stays away, and nothing is asked for.
        SubQuestRecord visitor = Visitor(state: 3);
        ReachTown();
        player.RunFor(2f);
        Assert.Same(visitor, Assert.Single(server.Record.SubQuests));

        // Given up longer ago than the renewal time: on entering the town another comes instead.
        visitor.StateTimestamp -= 700;
        Restart();
        Assert.True(InTown(), player.ScreenText());
        Assert.True(player.RunUntil(() => server.Record.SubQuests.Count == 1 && server.Record.SubQuests[0].Uid != visitor.Uid, 10f));
        Assert.Equal(1, server.Record.SubQuests[0].State);
        Until("UISpriteSubQuestSummaryBox/buttonBox [button]");
    }

    [Fact]
    public void QuestShortcuts()
    {
        Visitor();
        ReachTown();
        // The first main quest's "go": the world map opened on floor 1.
        Until("UIPanelDialog/closeButton [button]");
        player.Click("UIPanelDialog/closeButton");
        Until("UISpriteQuestSlotBox/dungeonMoveButton [button]");
        player.Click("UISpriteQuestSlotBox/dungeonMoveButton");
        Until("UIStageSelect/labelStageName: 1.");
        Assert.Contains("UIWorldMap/closeButton [button]", player.ScreenText());
        Assert.DoesNotContain("UIPanelQuestPoPUpNew", player.ScreenText());
        player.Click("UIStageSelect/closeButton");
        player.Click("UIWorldMap/closeButton");
        Assert.True(player.RunUntil(() => !Shows("UIWorldMap"), 5f), player.ScreenText());

        // The visitor's iron ore: the floors that give it, and from there the world map on floor 1.
        TapVisitor();
        player.Click("UISpriteQuestSlotBox/dungeonButton");
        Until("UIDungeonShortcutPopUp/gridView/UISpriteDungeonBox/descriptionLabel: " + Text("DUNGEON_NAME_1") + " 1.");
        player.Click("UIDungeonShortcutPopUp/gridView/UISpriteDungeonBox/moveButton");
        Until("UIStageSelect/labelStageName: 1.");
        Assert.DoesNotContain("UIDungeonShortcutPopUp", player.ScreenText());
    }

    [Fact]
    public void ShortcutToALockedFloor()
    {
        // A visitor wants leather, which only floors 2 and 3 give; floor 3 is open but locked (it
        // needs its key), floor 2 not open.
        server.Record.Stages.Add(new StageRecord { Id = 20003, Locked = true });
        Visitor(group: 2);
        EnterTown();
        TapVisitor();
        player.Click("UISpriteQuestSlotBox/dungeonButton");
        Until("UIDungeonShortcutPopUp/closeButton [button]");
        string floor = Assert.Single(player.Show(), l => l.Contains("UISpriteDungeonBox/descriptionLabel: "));
        Assert.Contains(": " + Text("DUNGEON_NAME_1") + " 3. ", floor);

        // Its move button only tells that the floor is locked.
        player.Click("UISpriteDungeonBox/moveButton");
        Until("UICommonAlertPopUp/labelBody: " + Text("WMAP_LOCKED"));
        Assert.DoesNotContain("UIWorldMap", player.ScreenText());
        Assert.Contains("UIDungeonShortcutPopUp/closeButton [button]", player.ScreenText());
    }
}
