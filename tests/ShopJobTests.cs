/*
 * Drives the shop, the gift box, the package offer and the mailbox through a scripted player
 * against a test server. Checks read the server's record, the game's own inventory (Held) and
 * RequestPacket.staticSeq (Sent). A test proving that nothing went out reads Sent once the screen
 * has settled and compares it at the end. Settle runs frames and then waits for no HttpController,
 * so a tap's packet is back before any check. hive.IAP answers CANCELED unless a test wraps the
 * tap in Paying, and paying tests first put the reward in the mail with server.Gateway.SendMail.
 */
using System;
using System.Linq;
using GameServer;
using RENLAVO.Language;
using UnityEngine;
using Xunit;

// Buy gold or potions with crystals, open a paid artifact box or pack, the free artifact box, buy
// crystals with real money, buy a package, open the gift box, receive mail.
public class ShopJobTests : GameTest
{
    /// <summary>
    /// Asset and item ids as the record and the tables use them; gold, crystals and both tickets
    /// are counted in Record.Assets.
    /// </summary>
    const int Gold = 101, Crystal = 201, GiftBoxTicket = 301, ArtifactTicket = 302, IronOre = 1001;

    static string Text(string key) { return TextLoader.GetText(key); }

    // What the game holds of an item.
    static int Held(int id) { return DataManager<InventoryManager>.Instance.Select(id).Sum(i => i.Count); }

    // Packets the game has sent so far.
    static int Sent { get { return RequestPacket.staticSeq; } }

    // The town as guest login leaves it, once its own packets are back.
    void Town()
    {
        // Settling after ReachTown waits out the packets sent on arrival, so Sent read afterwards
        // starts from a quiet game.
        ReachTown();
        Settle();
    }

    // Until the text shows, and its packet is back.
    void See(string text)
    {
        // Until waits for the text on screen; Settle then waits for any packet the new screen
        // sent.
        Until(text);
        Settle();
    }

    // A moment for what a tap started, and for its packet to come back.
    void Settle()
    {
        // Runs 0.2 s before waiting, the reverse of the artifact tests' order, so what a
        // player.Click starts over the next frames is under way before the check for no
        // HttpController, which fails the test after 30 s.
        player.RunFor(0.2f);
        Assert.True(player.RunUntil(() => UnityEngine.Object.FindObjectOfType<HttpController>() == null, 30f), "a packet never came back");
    }

    // Taps the buy button of the shop slot with this title (the slots' paths are all alike).
    void BuySlot(string title)
    {
        // Titles are looked up on both slot kinds; Single throws, failing the test, when no slot
        // or more than one has the title.
        GameObject button = UnityEngine.Object.FindObjectsOfType<ShopGemBox>().Where(s => s.labelTitle.text == title).Select(s => s.btnPurchase.gameObject)
            .Concat(UnityEngine.Object.FindObjectsOfType<ShopHumbleBox>().Where(s => s.labelTitle.text == title).Select(s => s.btnPurchase.gameObject))
            .Single();
        UICamera.Click(button);
        Settle();
    }

    // The first stages up to the one that turns the gift box on, cleared before the login.
    void GiftBoxOn()
    {
        // The first stage in table order with iGiftBoxOn set; First throws if no stage has it.
        int on = server.Gateway.Tables.Stages.First(s => s.iGiftBoxOn == 1).idNum;
        // TakeWhile stops at the first stage with a higher id, so it clears every stage from the
        // table's start up to the gift box stage as long as the table lists them in ascending id
        // order.
        foreach (var info in server.Gateway.Tables.Stages.TakeWhile(s => s.idNum <= on))
        {
            StageRecord stage = server.Record.Stage(info.idNum);
            // A stage missing from the record is added; one already there keeps its entry and only
            // gets ClearCount 1.
            if (stage == null) server.Record.Stages.Add(stage = new StageRecord { Id = info.idNum });
            stage.ClearCount = 1;
        }
    }

    void OpenArtifactSlot()
    {
        // The first artifact slot of both sets; with it open, the shop starts on the artifact tab
        // (OpenArtifactPack) instead of the gold tab.
        server.Record.Slots[0].Locked = false;
        server.Record.Slots[3].Locked = false;
    }

    static void Paying(hive.ResultAPI.ErrorCode answer, Action run)
    {
        // The answer hive.IAP gives to purchases; finally restores CANCELED even when run throws,
        // so no later test starts with purchases paid.
        hive.IAP.purchaseAnswer = answer;
        try { run(); }
        finally { hive.IAP.purchaseAnswer = hive.ResultAPI.ErrorCode.CANCELED; }
    }

    /// <summary>
    /// Whether the town's new-mail badge (spriteNewPost) is showing.
    /// </summary>
    bool PostBadge { get { return UnityEngine.Object.FindObjectOfType<TownMainView>().spriteNewPost.gameObject.activeSelf; } }

    [Fact]
    public void BuyGoldWithCrystals()
    {
        Town();
        int gold = server.Record.Asset(Gold), crystals = server.Record.Asset(Crystal);

        // Artifact slot 1 is still closed: the shop opens on the gold tab.
        player.Click("UITown/btnShop");
        See("UIPanelShopView/goldButtonOn [button]");
        Assert.Contains("UISpriteShopBox/labelTitle: " + Text("SHOP_NAME_2001"), player.ScreenText());
        Assert.Contains("UISpriteShopBox/gemPriceObj/gemPriceLabel: 10", player.ScreenText());

        BuySlot(Text("SHOP_NAME_2001"));
        // Slot 2001 costs 10 crystals for 1000 gold, as the confirmation shows before anything is
        // sent.
        Assert.Contains("UIShopPropertyOpenPopUp/scriptLabel: " + string.Format(Text("SHOP_PURCHASE_CONFIRM"), 10), player.ScreenText());
        Assert.Contains("UIShopPropertyOpenPopUp/itemAmountLabel: 1000", player.ScreenText());
        player.Click("UIShopPropertyOpenPopUp/puchaseButton");
        See("UICommonAlertPopUp/labelBody: " + Text("SHOP_PURCHASE_COMPLETE"));

        // Gold rises by 1000 and crystals fall by 10 in the record, and the game's inventory shows
        // the same crystal count.
        Assert.Equal(gold + 1000, server.Record.Asset(Gold));
        Assert.Equal(crystals - 10, server.Record.Asset(Crystal));
        Assert.Equal(crystals - 10, Held(Crystal));
    }

    [Fact]
    public void TooFewCrystalsAsksToGoToTheCrystalTab()
    {
        // 5 crystals, below the 10 the gold slot costs; the game refuses on its own, so the server
        // never hears of either attempt.
        server.Record.Assets[Crystal] = 5;
        Town();
        player.Click("UITown/btnShop");
        See("UIPanelShopView/goldButtonOn [button]");
        // Read after the shop screen settled, so only the two attempts below could change it.
        int sent = Sent;

        // Cancel: the notice closes, nothing is sent.
        BuySlot(Text("SHOP_NAME_2001"));
        player.Click("UIShopPropertyOpenPopUp/puchaseButton");
        See("UIBasicPopUp/labelBody: " + Text("CHAR_LVUP_NEEDCRYSTAL_DES"));
        Assert.DoesNotContain("UIShopPropertyOpenPopUp", player.ScreenText());
        // On this notice anotherButton cancels and closeButton is the OK that leads to the crystal
        // tab.
        player.Click("UIBasicPopUp/anotherButton");
        player.RunFor(0.5f);
        Assert.DoesNotContain("UIBasicPopUp", player.ScreenText());
        Assert.Contains("UIPanelShopView/goldButtonOn [button]", player.ScreenText());

        // OK: on to the crystal tab.
        BuySlot(Text("SHOP_NAME_2001"));
        player.Click("UIShopPropertyOpenPopUp/puchaseButton");
        See("UIBasicPopUp/labelBody: " + Text("CHAR_LVUP_NEEDCRYSTAL_DES"));
        player.Click("UIBasicPopUp/closeButton");
        See("UIPanelShopView/gemButtonOn [button]");

        Assert.Equal(sent, Sent);
        Assert.Equal(5, server.Record.Asset(Crystal));
    }

    [Fact]
    public void OpenArtifactPack()
    {
        OpenArtifactSlot();
        // 200 crystals against pack 1012's price of 120 leaves 80.
        server.Record.Assets[Crystal] = 200;
        Town();
        player.Click("UITown/btnShop");
        See("UIPanelShopView/artifactButtonOn [button]");

        BuySlot(Text("SHOP_NAME_1012"));
        Assert.Contains("UIArtifactOpenPopUp/scriptLabel: " + Text("SHOP_ARTIFACT_C_OPEN_DES"), player.ScreenText());
        Assert.Contains("UIArtifactOpenPopUp/priceLabel: 120", player.ScreenText());
        Assert.Contains("UIArtifactOpenPopUp/amountLabel: x5", player.ScreenText());
        player.Click("UIArtifactOpenPopUp/artifactOpenButton");
        // The opening effect waits for a tap before the results show.
        See("UIArtifactBox_effect/backgroundButton [button]");
        player.Click("UIArtifactBox_effect/backgroundButton");

        // One result a draw, each shown when the last one closes.
        for (int i = 0; i < 5; i++)
        {
            See("UIArtifactOpenResultPopUp/artifactAmountLabel: x1");
            // Each result popup names exactly one artifact.
            Assert.Single(player.Show(), l => l.Contains("UIArtifactOpenResultPopUp/artifactNameLabel"));
            player.Click("UIArtifactOpenResultPopUp/closeButton");
            player.RunFor(0.2f);
        }
        Assert.DoesNotContain("UIArtifactOpenResultPopUp", player.ScreenText());

        Assert.Equal(80, server.Record.Asset(Crystal));
        Assert.Equal(5, server.Record.Artifacts.Values.Sum(a => a.Count));
        // The game's LvUpCount for each artifact matches the copies the server gave, so the game
        // took in all five draws.
        foreach (ArtifactRecord a in server.Record.Artifacts.Values)
            Assert.Equal(a.Count, DataManager<ArtifactManager>.Instance.GetArtifact(a.Id).LvUpCount);
    }

    [Fact]
    public void ArtifactTicketOpensTheBoxWithoutItsPrice()
    {
        OpenArtifactSlot();
        // Two tickets: the label shows x2, and one opening brings it to x1 without touching
        // crystals.
        server.Record.Assets[ArtifactTicket] = 2;
        Town();
        int crystals = server.Record.Asset(Crystal);
        player.Click("UITown/btnShop");
        See("UISpriteShopArtifacBox/ticketLabel: " + Text("SHOP_ARTIFACT_B_NOWBOX") + " x2");

        BuySlot(Text("SHOP_NAME_1011"));
        // With a ticket the box opens at once, without the price popup.
        Assert.DoesNotContain("UIArtifactOpenPopUp", player.ScreenText());
        player.Click("UIArtifactBox_effect/backgroundButton");
        See("UIArtifactOpenResultPopUp/artifactAmountLabel: x1");
        player.Click("UIArtifactOpenResultPopUp/closeButton");
        See("UISpriteShopArtifacBox/ticketLabel: " + Text("SHOP_ARTIFACT_B_NOWBOX") + " x1");

        Assert.Equal(1, server.Record.Asset(ArtifactTicket));
        Assert.Equal(crystals, server.Record.Asset(Crystal));
        Assert.Equal(1, server.Record.Artifacts.Values.Sum(a => a.Count));
    }

    [Fact]
    public void ClosedArtifactSlotTellsWhereItOpens()
    {
        Town();
        player.Click("UITown/btnShop");
        See("UIPanelShopView/goldButtonOn [button]");
        player.Click("UIPanelShopView/artifactButton");
        // The first stage with iFirstArtifactSlotOn set; the message names it as the dungeon name,
        // a space and the floor number.
        var stage = server.Gateway.Tables.Stages.First(s => s.iFirstArtifactSlotOn == 1);
        See("UICommonAlertPopUp/labelBody: " + string.Format(Text("SHOP_ARTIFACT_SLOT1"), Text(stage.dungeonName) + " " + stage.floorNum));
        // After the refusal the shop stays on the gold tab.
        Assert.Contains("UIPanelShopView/goldButtonOn [button]", player.ScreenText());
    }

    [Fact]
    public void TooLittleGoldOrCrystalsSendsNothing()
    {
        OpenArtifactSlot();
        // 100 gold is short for box 1013 and 20 crystals short for box 1011.
        server.Record.Assets[Gold] = 100;
        server.Record.Assets[Crystal] = 20;
        Town();
        player.Click("UITown/btnShop");
        See("UIPanelShopView/artifactButtonOn [button]");
        int sent = Sent;

        BuySlot(Text("SHOP_NAME_1013"));
        player.Click("UIArtifactOpenPopUp/artifactOpenButton");
        See("UIBasicPopUp/labelBody: " + Text("CHAR_LVUP_NEEDGOLD_DES"));
        // The gold notice has only a close button; the crystal notice also offers anotherButton,
        // which here just closes it.
        Assert.DoesNotContain("UIBasicPopUp/anotherButton", player.ScreenText());
        player.Click("UIBasicPopUp/closeButton");

        BuySlot(Text("SHOP_NAME_1011"));
        player.Click("UIArtifactOpenPopUp/artifactOpenButton");
        See("UIBasicPopUp/labelBody: " + Text("CHAR_LVUP_NEEDCRYSTAL_DES"));
        player.Click("UIBasicPopUp/anotherButton");
        player.RunFor(0.5f);

        // Neither notice sent a packet or changed the record.
        Assert.DoesNotContain("UIArtifactBox_effect", player.ScreenText());
        Assert.Equal(sent, Sent);
        Assert.Empty(server.Record.Artifacts);
        Assert.Equal(100, server.Record.Asset(Gold));
        Assert.Equal(20, server.Record.Asset(Crystal));
    }

    [Fact]
    public void ClaimFreeArtifactBox()
    {
        OpenArtifactSlot();
        Town();
        player.Click("UITown/btnShop");
        // The free box can be claimed at once; only the artifact slot had to be opened.
        See("UISpriteShopHumbleBox/labelScript: " + Text("SHOP_ARTIFACT_NOWON"));

        BuySlot(Text("SHOP_IAP_ITEM_BOX00"));
        See("UIArtifactOpenResultPopUp/artifactCountLaebl: 1/2");
        ArtifactRecord drawn = server.Record.Artifacts.Values.Single();
        Assert.Equal(1, drawn.Count);
        Assert.Contains("UIArtifactOpenResultPopUp/artifactNameLabel: " + Text("ARTIFACT_NAME_" + drawn.Id), player.ScreenText());
        // After the claim the record has no free draws left.
        Assert.Equal(0, server.Record.FreeArtifactDraws);

        // The next draw waits a day: the claim button gives way to the waiting one. (A full day
        // left shows as 00:00:00 until the countdown's next second.)
        Until("UISpriteShopHumbleBox/labelScript: " + string.Format(Text("SHOP_ARTIFACT_REMAINTIME"), "23:5"));
        Assert.DoesNotContain("UISpriteShopHumbleBox/btnPurchase", player.ScreenText());
        Assert.Contains("UISpriteShopHumbleBox/btnWait [button]", player.ScreenText());
    }

    [Fact]
    public void WaitingButtonSendsNothing()
    {
        OpenArtifactSlot();
        // No free draws and the next one two hours away, so the label reads 01:5x and only btnWait
        // is offered.
        server.Record.FreeArtifactDraws = 0;
        server.Record.FreeArtifactNextAt = DateTime.UtcNow.AddHours(2);
        Town();
        player.Click("UITown/btnShop");
        See("UISpriteShopHumbleBox/labelScript: " + string.Format(Text("SHOP_ARTIFACT_REMAINTIME"), "01:5"));
        Assert.DoesNotContain("UISpriteShopHumbleBox/btnPurchase", player.ScreenText());
        int sent = Sent;

        // btnWait takes the click but neither sends a packet nor draws.
        player.Click("UISpriteShopHumbleBox/btnWait");
        player.RunFor(0.5f);
        Assert.Equal(sent, Sent);
        Assert.DoesNotContain("UIArtifactOpenResultPopUp", player.ScreenText());
        Assert.Empty(server.Record.Artifacts);
    }

    [Fact]
    public void BuyCrystalsWithRealMoney()
    {
        Town();
        player.Click("UITown/btnShop");
        See("UIPanelShopView/goldButtonOn [button]");
        // gemButton switches to the crystal tab, where slots are priced in real money.
        player.Click("UIPanelShopView/gemButton");
        See("UISpriteShopBox/labelTitle: 100 Crystals");
        Assert.Contains("UISpriteShopBox/labelPrice: $0.99", player.ScreenText());
        int sent = Sent, crystals = server.Record.Asset(Crystal);

        // The store stand-in is not paid: nothing happens and nothing is granted.
        BuySlot("100 Crystals");
        Assert.DoesNotContain("UIBasicPopUp", player.ScreenText());
        Assert.Equal(sent, Sent);
        Assert.Equal(crystals, server.Record.Asset(Crystal));

        // Paid, the store's server mails the crystals; the game tells where and fetches the mail.
        server.Gateway.SendMail(Crystal, 100, (int)PostType.CRYSTAL_1);
        Paying(hive.ResultAPI.ErrorCode.SUCCESS, () => BuySlot("100 Crystals"));
        See("UIBasicPopUp/labelBody: " + Text("SYSTEM_POSTBOX_GUIDE"));
        // The record marks the mail Delivered, yet the balance is unchanged at the end: the
        // crystals wait in the mailbox until received.
        Assert.True(server.Record.Mail.Single(m => m.MessageType == (int)PostType.CRYSTAL_1).Delivered);
        player.Click("UIBasicPopUp/closeButton");
        player.Click("UIPanelShopView/closeButton");
        player.Click("UITown/btnPost");
        See("/nameLabel: " + Text("ITEM_NAME_201"));
        Assert.Contains("/countLabel: 100", player.ScreenText());
        Assert.Equal(crystals, server.Record.Asset(Crystal));
    }

    [Fact]
    public void StoreErrorShowsTemporaryError()
    {
        Town();
        player.Click("UITown/btnShop");
        See("UIPanelShopView/goldButtonOn [button]");
        player.Click("UIPanelShopView/gemButton");
        See("UISpriteShopBox/labelTitle: 100 Crystals");
        int sent = Sent;

        // An unfinished purchase to restore, but nothing is owned.
        Paying(hive.ResultAPI.ErrorCode.NEED_RESTORE, () => BuySlot("100 Crystals"));
        See("UIBasicPopUp/labelBody: " + Text("ERROR_TEMPORARY"));
        // A restore answer only shows the temporary error; no packet reaches the game server.
        Assert.Equal(sent, Sent);
    }

    [Fact]
    public void BuyStarterPackage()
    {
        // The offer shows from the second main quest on.
        server.Record.MainQuestId = 2;
        Town();
        Assert.Contains("UITown/btnPackage1 [button]", player.ScreenText());
        player.Click("UITown/btnPackage1");
        See("UIPackagePopUp/labelBuy: $2.99");
        int sent = Sent;

        // Not paid: the offer stays and nothing is sent.
        player.Click("UIPackagePopUp/buttonBuy");
        player.RunFor(0.5f);
        Assert.Contains("UIPackagePopUp/buttonBuy [button]", player.ScreenText());
        Assert.DoesNotContain("UIBasicPopUp", player.ScreenText());
        Assert.Equal(sent, Sent);

        // Queued before paying, as in BuyCrystalsWithRealMoney, so the paid purchase finds its
        // reward in the mail.
        server.Gateway.SendMail(Crystal, 300, (int)PostType.STARTERPACK);
        Paying(hive.ResultAPI.ErrorCode.SUCCESS, () => player.Click("UIPackagePopUp/buttonBuy"));
        See("UIBasicPopUp/labelBody: " + Text("SYSTEM_POSTBOX_GUIDE"));
        // Paid, the popup closes and the town's package button goes away.
        Assert.DoesNotContain("UIPackagePopUp", player.ScreenText());
        Assert.DoesNotContain("btnPackage1", player.ScreenText());
        Assert.True(server.Record.Mail.Single(m => m.MessageType == (int)PostType.STARTERPACK).Delivered);
    }

    [Fact]
    public void NoOfferOnTheFirstQuest()
    {
        // The default record is below the second main quest, so no package button shows.
        Town();
        Assert.DoesNotContain("btnPackage", player.ScreenText());
    }

    [Fact]
    public void StoreErrorKeepsTheOffer()
    {
        server.Record.MainQuestId = 2;
        Town();
        player.Click("UITown/btnPackage1");
        See("UIPackagePopUp/labelBuy: $2.99");
        int sent = Sent;

        // IN_PROGRESS is handled like NEED_RESTORE: the temporary error, with the offer and its
        // town button left in place.
        Paying(hive.ResultAPI.ErrorCode.IN_PROGRESS, () => player.Click("UIPackagePopUp/buttonBuy"));
        See("UIBasicPopUp/labelBody: " + Text("ERROR_TEMPORARY"));
        Assert.Contains("UIPackagePopUp/buttonBuy [button]", player.ScreenText());
        Assert.Contains("UITown/btnPackage1 [button]", player.ScreenText());
        Assert.Equal(sent, Sent);
    }

    [Fact]
    public void OpenGiftBoxFreeThenPaid()
    {
        GiftBoxOn();
        Town();
        // Clearing up to the gift box stage leaves exactly one ticket after login.
        Assert.Equal(1, server.Record.Asset(GiftBoxTicket));

        // The free ticket.
        player.Click("UITown/btnGiftBox");
        See("UIRetentionBox_PopUp/objReward/buttonConfirm [button]");
        // Opening uses the ticket before the reward is confirmed.
        Assert.Equal(0, server.Record.Asset(GiftBoxTicket));
        player.Click("UIRetentionBox_PopUp/objReward/buttonConfirm");
        player.RunFor(0.5f);

        // Then the cooldown, with the price of opening now.
        int crystals = server.Record.Asset(Crystal);
        player.Click("UITown/btnGiftBox");
        // A cooldown under an hour (00:5x) and a price of 10 crystals to open now.
        See("UIRetentionBox_PopUp/objCoolTime/labelTime: 00:5");
        Assert.Contains("UIRetentionBox_PopUp/objCoolTime/labelCost: 10", player.ScreenText());
        player.Click("UIRetentionBox_PopUp/objCoolTime/buttonOpen");
        See("UIRetentionBox_PopUp#2/objReward/buttonConfirm [button]");
        // 10 spent; the box itself may draw 5 crystals back (tb_shopgamble).
        Assert.Contains(crystals - server.Record.Asset(Crystal), new[] { 10, 5 });
    }

    [Fact]
    public void LockedGiftBoxTellsWhereItOpens()
    {
        Town();
        int sent = Sent;
        player.Click("UITown/btnGiftBox");
        // Without GiftBoxOn the box is locked; this message takes the dungeon name and the floor
        // as two arguments, unlike the artifact slot one.
        var stage = server.Gateway.Tables.Stages.First(s => s.iGiftBoxOn == 1);
        See("UIBasicAlertPopup/labelBody: " + string.Format(Text("GIFTBOX_NOTYET_MSG"), Text(stage.dungeonName), stage.floorNum));
        // The refusal happens in the game, so no packet goes out.
        Assert.Equal(sent, Sent);
    }

    [Fact]
    public void TooFewCrystalsToOpenNowSendsNothing()
    {
        GiftBoxOn();
        // No ticket, an hour of cooldown and 3 crystals, below the 10 the box costs to open now.
        server.Record.Assets[GiftBoxTicket] = 0;
        server.Record.GiftBoxNextAt = DateTime.UtcNow.AddHours(1);
        server.Record.Assets[Crystal] = 3;
        Town();
        player.Click("UITown/btnGiftBox");
        See("UIRetentionBox_PopUp/objCoolTime/buttonOpen [button]");
        int sent = Sent;

        player.Click("UIRetentionBox_PopUp/objCoolTime/buttonOpen");
        // The shortage shows in a second popup while the cooldown popup stays; nothing is sent and
        // the crystals are unchanged.
        See("UIRetentionBox_PopUp#2/objMessage/labelMessage: " + string.Format(Text("GIFTBOX_NEED_MSG"), 10));
        Assert.Contains("UIRetentionBox_PopUp/objCoolTime/buttonOpen [button]", player.ScreenText());
        Assert.Equal(sent, Sent);
        Assert.Equal(3, server.Record.Asset(Crystal));
    }

    [Fact]
    public void ReceiveMailOneThenAll()
    {
        Town();
        // The attendance gold is in the mailbox; ore comes while the player is in town.
        Assert.True(PostBadge);
        server.Gateway.SendMail(IronOre, 2, (int)PostType.EVENT);
        int gold = server.Record.Asset(Gold);

        player.Click("UITown/btnPost");
        See("/nameLabel: " + Text("ITEM_NAME_1001"));
        Assert.Contains("/nameLabel: " + Text("ITEM_NAME_101"), player.ScreenText());
        // Two mails and two receive buttons: the attendance gold and the ore.
        Assert.Equal(2, player.Show().Count(l => l.Contains("UIPostSlot") && l.EndsWith("/receiveButton [button]")));

        // The ore alone (the second slot).
        UICamera.Click(UnityEngine.Object.FindObjectsOfType<PostSlot>().Single(s => s.nameLabel.text == Text("ITEM_NAME_1001")).receiveButton.gameObject);
        Settle();
        Assert.DoesNotContain(Text("ITEM_NAME_1001"), player.ScreenText());
        // Received alone, the ore is in both the record and the game's inventory, and its slot is
        // gone.
        Assert.Equal(2, server.Record.ItemCount(IronOre));
        Assert.Equal(2, Held(IronOre));

        // Receive all takes what is left, the attendance gold of 500: the list empties, the button
        // turns disabled and the badge goes off.
        player.Click("UIPostBox/receiveAllButton");
        See("UIPostBox/receiveAllButton [button, disabled]");
        Assert.DoesNotContain("UIPostSlot", player.ScreenText());
        Assert.Empty(server.Record.Mail);
        Assert.Equal(gold + 500, server.Record.Asset(Gold));
        Assert.False(PostBadge);

        // An empty mailbox sends nothing.
        int sent = Sent;
        player.Click("UIPostBox/receiveAllButton");
        player.RunFor(0.5f);
        Assert.Equal(sent, Sent);
    }
}
