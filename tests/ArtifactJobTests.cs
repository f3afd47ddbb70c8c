/*
 * Plays the artifact side of the character panel through a scripted player against a test server.
 * Each test first edits server.Record (open slots, owned artifacts, gold) and only then reaches
 * the town, taps by screen path, and checks both the screen text and the record. Every tap goes
 * through Tap or Pick, and both end in Settle. Settle runs frames until no HttpController is left,
 * so each assert sees the record after the game's packets were answered.
 */
using System.Linq;
using GameServer;
using RENLAVO.Language;
using UnityEngine;
using Xunit;

// Open an extra artifact slot, equip or swap, unequip, level up, switch the active set; all
// from the character panel (UICharInfo) that the town's player-info button opens.
// The first slot opens only by clearing stage 20001, so each test opens it in the record instead.
public class ArtifactJobTests : GameTest
{
    /// <summary>
    /// Asset id under which the record keeps gold, read back through Record.Asset.
    /// </summary>
    const int Gold = 101;
    const string Info = "UI Root/UICharInfo/";
    /// <summary>
    /// Unlike Info and Inven this prefix has no trailing slash: callers add the row index in
    /// brackets, as in Slots + "[1]/equipArtifactButton".
    /// </summary>
    const string Slots = "UI Root/UIPanelArtifactView/artifactSlotList";
    const string Inven = "UI Root/UIArtifactInven/";

    // The first slot (both sets) open, with the artifacts the player owns: id, copies, level.
    void FirstSlotOpen(params int[][] owned)
    {
        // Record slot i + 3 is the tomb set's slot i, so 0 and 3 are the first slot of both sets;
        // opening slot 1 in OpenExtraSlotWithGold likewise unlocks 1 and 4.
        server.Record.Slots[0].Locked = false;
        server.Record.Slots[3].Locked = false;
        // Each entry is {id, copies, level} as Owned builds it; the record is keyed by id, so an
        // id given twice keeps its last entry.
        foreach (int[] a in owned)
            server.Record.Artifacts[a[0]] = new ArtifactRecord { Id = a[0], Count = a[1], Level = a[2] };
    }

    /// <summary>
    /// Level defaults to 1, so Owned(30001, 3) is three copies at level 1.
    /// </summary>
    static int[] Owned(int id, int count, int level = 1) { return new[] { id, count, level }; }

    void OpenCharInfo()
    {
        // The record must be set before this call; after it the tests change the record only
        // through taps.
        ReachTown();
        Tap("UITown/btnPlyerInfo");
    }

    // A tap, then frames until the answer of any packet it sent is in.
    void Tap(string name)
    {
        // A hit answers with text starting with clicked, and a button that can't be used adds
        // (disabled); both misses fail the step, with the screen text in the message to show what
        // was there instead.
        string answer = player.Click(name);
        Assert.True(answer.StartsWith("clicked") && !answer.Contains("(disabled)"), answer + "\n" + player.ScreenText());
        Settle();
    }

    // No game packet on its way (the game's loading popup is down).
    static bool Idle()
    {
        return Object.FindObjectOfType<HttpController>() == null;
    }

    void Settle()
    {
        // Fails the test if a packet stays unanswered for 30 s; the 0.2 s after lets the frames
        // that follow the answer run before the next assert.
        Assert.True(player.RunUntil(Idle, 30f), "a packet got no answer");
        player.RunFor(0.2f);
    }

    // Taps the n-th artifact of the inventory list (the list's slots share one name).
    void Pick(int n)
    {
        // Clicks the grid child directly, without player.Click's hit and enabled checks; n counts
        // from 0, so owning 30001 and 30003, Pick(1) shows 30003.
        UICamera.Click(Object.FindObjectOfType<ArtifactInventoryView>().gridView.transform.GetChild(n).gameObject);
        Settle();
    }

    static string Text(string key) { return TextLoader.GetText(key); }

    /// <summary>
    /// i is the panel's slot in the set now shown, not the record slot: after the tomb toggle,
    /// SlotSprite(0) shows record slot 3.
    /// </summary>
    static string SlotSprite(int i) { return Object.FindObjectOfType<CharInfoView>().artifactSprite[i].spriteName; }

    static string SlotBackground(int i) { return Object.FindObjectOfType<CharInfoView>().artifactButton[i].normalSprite; }

    [Fact]
    public void OpenExtraSlotWithGold()
    {
        FirstSlotOpen();
        // Exactly the second slot's price of 1000, so the purchase leaves 0 gold.
        server.Record.Assets[Gold] = 1000;
        OpenCharInfo();
        Assert.Equal("Af_ItemBg_locked", SlotBackground(1));

        Tap(Info + "artifactButton[1]");
        Assert.Contains("UIArtifactSlotOpen/priceLabel: 1000", player.ScreenText());
        Assert.Contains("UIArtifactSlotOpen/scriptLabel: " + Text("CHAR_POPUP_SLOTOPEN"), player.ScreenText());
        Tap("UIArtifactSlotOpen/goldOpenButton");
        Assert.Contains("UIBasicPopUp/labelBody: " + string.Format(Text("CHAR_POPUP_OPENGOLD"), 1000), player.ScreenText());
        Tap("UIBasicPopUp/closeButton");

        // Opening the normal set's slot 1 also unlocks the tomb set's slot 4.
        Assert.False(server.Record.Slots[1].Locked);
        Assert.False(server.Record.Slots[4].Locked);
        Assert.Equal(0, server.Record.Asset(Gold));
        Assert.Equal("Af_ItemBg", SlotBackground(1));
        Tap(Info + "artifactPopUpButton");
        Assert.Contains(Slots + "[1]/equipArtifactButton/equipScriptLabel: " + Text("ARTIFACT_EMPTY"), player.ScreenText());
        // The next row, slot 2, is still locked and now offers to open.
        Assert.Contains(Slots + "[2]/openSlotButton/openScriptLabel: " + Text("ARTIFACT_SLOTOPEN"), player.ScreenText());

        // The new slot takes an artifact, but with none owned the list has nothing to equip.
        Tap(Slots + "[1]/equipArtifactButton");
        Assert.Contains(Inven + "closeButton [button]", player.ScreenText());
        Assert.DoesNotContain("equipBtn", player.ScreenText());
    }

    [Fact]
    public void SlotsWaitForTheFirstSlot()
    {
        // Without FirstSlotOpen every record slot stays locked, so neither the third slot nor the
        // list's open button reaches the gold popup; both only name floor 1 of DUNGEON_NAME_1.
        OpenCharInfo();
        string stage = Text("DUNGEON_NAME_1") + " 1";

        Tap(Info + "artifactButton[2]");
        Assert.Contains("UICommonAlertPopUp/labelBody: " + string.Format(Text("CHAR_POPUP_SLOT3"), stage), player.ScreenText());
        Assert.DoesNotContain("UIArtifactSlotOpen", player.ScreenText());
        Tap("UICommonAlertPopUp/closeButton");

        Tap(Info + "artifactPopUpButton");
        Tap(Slots + "[0]/openSlotButton");
        Assert.Contains("UICommonAlertPopUp/labelBody: " + string.Format(Text("CHAR_POPUP_SLOT2"), stage), player.ScreenText());
        Assert.True(server.Record.Slots.All(s => s.Locked));
    }

    [Fact]
    public void NotEnoughGoldForTheThirdSlot()
    {
        FirstSlotOpen();
        server.Record.Assets[Gold] = 5500;
        OpenCharInfo();

        // The second slot costs 1000; the 4500 left are short of the third slot's 5000.
        Tap(Info + "artifactButton[1]");
        Tap("UIArtifactSlotOpen/goldOpenButton");
        Tap("UIBasicPopUp/closeButton");
        Assert.Equal(4500, server.Record.Asset(Gold));
        Tap(Info + "artifactButton[2]");
        Tap("UIArtifactSlotOpen/goldOpenButton");
        // The gold check happens in the game: the alert replaces the confirmation popup, and slot
        // 2 stays locked in the record and on screen.
        Assert.Contains("UIBasicAlertPopup/labelBody: " + Text("CHAR_LVUP_NEEDGOLD_DES"), player.ScreenText());
        Assert.DoesNotContain("UIBasicPopUp", player.ScreenText());
        Tap("UIBasicAlertPopup/closeButton");
        Assert.True(server.Record.Slots[2].Locked);
        Assert.Equal("Af_ItemBg_locked", SlotBackground(2));
    }

    [Fact]
    public void EquipIntoEmptySlot()
    {
        // One copy at level 1; the description's value 10 and the hp bonus of 10 both belong to
        // that level.
        FirstSlotOpen(Owned(30001, 1));
        OpenCharInfo();
        Assert.Equal("item_blank", SlotSprite(0));

        // An open, empty slot goes straight to the inventory, with the first artifact in the
        // detail view.
        Tap(Info + "artifactButton[0]");
        Assert.Contains(Inven + "ItemDetail/itemNameLabel: " + Text("ARTIFACT_NAME_30001"), player.ScreenText());
        Assert.Contains(Inven + "ItemDetail/effectScriptLabel: " + string.Format(Text("ARTIFACT_DES_30001"), 10), player.ScreenText());
        Tap(Inven + "ItemDetail/equipBtn");

        Assert.Equal(30001, server.Record.Slots[0].ArtifactId);
        Assert.DoesNotContain("UIArtifactInven", player.ScreenText());
        Assert.Equal("artifact_30001", SlotSprite(0));
        // Base hp 100 plus the artifact's 10, the bonus wrapped in colour markup.
        Assert.Contains(Info + "hpLabel: 100 + [00DFFFFF]10[-]", player.ScreenText());
    }

    [Fact]
    public void SwapAndTombSetChecks()
    {
        FirstSlotOpen(Owned(30001, 1), Owned(30003, 1));
        server.Record.Slots[0].ArtifactId = 30001;
        OpenCharInfo();

        // The one equipped in this set can't be equipped again; another one takes its place.
        Tap(Info + "artifactPopUpButton");
        Tap(Slots + "[0]/inventoryButton");
        Assert.Contains(Inven + "ItemDetail/equipBtn [button, disabled]", player.ScreenText());
        Pick(1);
        Tap(Inven + "ItemDetail/equipBtn");
        Assert.Equal(30003, server.Record.Slots[0].ArtifactId);
        Assert.Contains(Slots + "[0]/NameLevelSprite/itemNameLabel: " + Text("ARTIFACT_NAME_30003"), player.ScreenText());
        // 30003 gives speed 0.3 and no hp, so the swap also dropped 30001's hp 10.
        Assert.Contains(Info + "spdLabel: 3 + [00DFFFFF]0.3[-]", player.ScreenText());
        Assert.Contains(Info + "hpLabel: 100 + [00DFFFFF]0[-]", player.ScreenText());
        Tap("UI Root/UIPanelArtifactView/closeButton");

        // In the tomb set an artifact that does nothing there asks first; Cancel sends nothing.
        Tap(Info + "ToggleTombButton");
        Tap(Info + "artifactButton[0]");
        Pick(1);
        Tap(Inven + "ItemDetail/equipBtn");
        Assert.Contains("UIBasicPopUp/labelBody: " + Text("ARTIFACT_TOMB_NOACT"), player.ScreenText());
        // Here anotherButton is the cancel choice and closeButton the confirm, as the record shows
        // after each.
        Tap("UIBasicPopUp/anotherButton");
        Assert.Equal(0, server.Record.Slots[3].ArtifactId);
        Tap(Inven + "ItemDetail/equipBtn");
        Tap("UIBasicPopUp/closeButton");
        Assert.Equal(30003, server.Record.Slots[3].ArtifactId);
        // The same artifact now sits in both sets, normal slot 0 and tomb slot 3.
        Assert.Equal(30003, server.Record.Slots[0].ArtifactId);
    }

    [Fact]
    public void UnequipFromSlotPanel()
    {
        FirstSlotOpen(Owned(30001, 1));
        server.Record.Slots[0].ArtifactId = 30001;
        OpenCharInfo();
        Assert.Contains(Info + "hpLabel: 100 + [00DFFFFF]10[-]", player.ScreenText());

        Tap(Info + "artifactPopUpButton");
        Assert.Contains(Slots + "[0]/NameLevelSprite/itemNameLabel: " + Text("ARTIFACT_NAME_30001"), player.ScreenText());
        // Only a filled slot offers removal; slot 1 holds nothing.
        Assert.DoesNotContain(Slots + "[1]/removeArtifactButton", player.ScreenText());
        Tap(Slots + "[0]/removeArtifactButton");

        // One tap unequips without a confirmation: the record, the slot row, the panel sprite and
        // the hp bonus all drop back.
        Assert.Equal(0, server.Record.Slots[0].ArtifactId);
        Assert.Contains(Slots + "[0]/equipArtifactButton/equipScriptLabel: " + Text("ARTIFACT_EMPTY"), player.ScreenText());
        Assert.DoesNotContain(Slots + "[0]/removeArtifactButton", player.ScreenText());
        Assert.DoesNotContain(Text("ARTIFACT_NAME_30001"), player.ScreenText());
        Assert.Equal("item_blank", SlotSprite(0));
        Assert.Contains(Info + "hpLabel: 100 + [00DFFFFF]0[-]", player.ScreenText());
    }

    [Fact]
    public void LevelUpFromInventory()
    {
        // Three copies at level 1 and 1000 gold: the label reads 3/2, copies held over copies
        // needed.
        FirstSlotOpen(Owned(30001, 3));
        server.Record.Assets[Gold] = 1000;
        OpenCharInfo();

        Tap(Info + "artifactButton[0]");
        Assert.Contains(Inven + "ItemDetail/lvUpCountLabel: 3/2", player.ScreenText());
        Tap(Inven + "ItemDetail/levelUpBtn");
        string popup = "UI Root/UIArtifactLevelUpPopUp/";
        Assert.Contains(popup + "curLevelLabel: Lv.1", player.ScreenText());
        Assert.Contains(popup + "nextLevelLabel: Lv.2", player.ScreenText());
        Assert.Contains(popup + "curValueLabel: 10", player.ScreenText());
        Assert.Contains(popup + "nextValueLabel: 20", player.ScreenText());
        Assert.Contains(popup + "lvUpGoldLabel: 500", player.ScreenText());
        Tap(popup + "LvUpButton");

        // Level 2 took 2 of the 3 copies and 500 of the 1000 gold, and the value went from 10 to
        // 20; the next level needs 3 copies, so the label reads 1/3 and the button is disabled.
        ArtifactRecord a = server.Record.Artifact(30001);
        Assert.Equal(2, a.Level);
        Assert.Equal(1, a.Count);
        Assert.Equal(500, server.Record.Asset(Gold));
        string done = "UI Root/UIArtifactLevelUpComplete/";
        Assert.Contains(done + "levelLabel: Lv.2", player.ScreenText());
        Assert.Contains(done + "itemScriptLabel: " + string.Format(Text("ARTIFACT_DES_30001"), 20), player.ScreenText());
        Assert.Contains(done + "lvUpLabel: 1/3", player.ScreenText());
        Assert.Contains(Inven + "ItemDetail/levelUpBtn [button, disabled]", player.ScreenText());
    }

    [Fact]
    public void LevelUpChecks()
    {
        // At the last level, with enough copies but too little gold, and with too few copies.
        FirstSlotOpen(Owned(30001, 5, 3), Owned(30002, 2), Owned(30003, 1));
        server.Record.Assets[Gold] = 100;
        OpenCharInfo();
        Tap(Info + "artifactButton[0]");

        // 30001 at level 3 is at the last level: maxLevelBtn shows in place of levelUpBtn.
        Assert.Contains(Inven + "ItemDetail/maxLevelBtn [button]", player.ScreenText());
        Assert.DoesNotContain(Inven + "ItemDetail/levelUpBtn", player.ScreenText());

        // 30002 has the 2 copies level 2 needs, but 100 gold is below the 500 price, so the alert
        // comes up and no level-up popup opens.
        Pick(1);
        Tap(Inven + "ItemDetail/levelUpBtn");
        Assert.Contains("UIBasicAlertPopup/labelBody: " + Text("COM_00005"), player.ScreenText());
        Assert.Contains("UIBasicAlertPopup/labelTitle: " + Text("CHAR_LVUP_NEEDGOLD_HEADER"), player.ScreenText());
        Assert.DoesNotContain("UIArtifactLevelUpPopUp", player.ScreenText());
        Tap("UIBasicAlertPopup/closeButton");

        // 30003 has one copy, short of two, so its button is disabled, and nothing was spent along
        // the way.
        Pick(2);
        Assert.Contains(Inven + "ItemDetail/levelUpBtn [button, disabled]", player.ScreenText());
        Assert.Equal(1, server.Record.Artifact(30002).Level);
        Assert.Equal(100, server.Record.Asset(Gold));
    }

    [Fact]
    public void SwitchBetweenNormalAndTombSet()
    {
        FirstSlotOpen(Owned(30001, 1), Owned(30003, 1));
        server.Record.Slots[0].ArtifactId = 30001;
        server.Record.Slots[3].ArtifactId = 30003;
        OpenCharInfo();
        Assert.Contains(Info + "ToggleTombButton [button]", player.ScreenText());
        Assert.Equal("artifact_30001", SlotSprite(0));

        // The toggle swaps which toggle button shows and which record slots the panel displays;
        // 30003 brings hp 0 and speed 0.3.
        Tap(Info + "ToggleTombButton");
        Assert.Contains(Info + "ToggleNormalButton [button]", player.ScreenText());
        Assert.DoesNotContain(Info + "ToggleTombButton", player.ScreenText());
        Assert.Equal("artifact_30003", SlotSprite(0));
        Assert.Contains(Info + "hpLabel: 100 + [00DFFFFF]0[-]", player.ScreenText());
        Assert.Contains(Info + "spdLabel: 3 + [00DFFFFF]0.3[-]", player.ScreenText());

        // The tomb set's slot is the server's slot 3; the normal set keeps its own.
        Tap(Info + "artifactPopUpButton");
        Tap(Slots + "[0]/removeArtifactButton");
        Assert.Equal(0, server.Record.Slots[3].ArtifactId);
        Assert.Equal(30001, server.Record.Slots[0].ArtifactId);
        Tap("UI Root/UIPanelArtifactView/closeButton");

        // Back on the normal set, 30001 and its hp 10 are as before.
        Tap(Info + "ToggleNormalButton");
        Assert.Equal("artifact_30001", SlotSprite(0));
        Assert.Contains(Info + "hpLabel: 100 + [00DFFFFF]10[-]", player.ScreenText());
    }
}
