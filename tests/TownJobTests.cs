/*
 * Exercises the town screens end to end against the test server: the forge, character stat
 * upgrades, inventory upgrades, selling and item details. Each test first shapes server.Record,
 * then calls ReachTown so the client loads that state, then drives the UI by path through Tap and
 * by item id through TapIcon. Assertions read both the screen text and the record, so a refused
 * action must leave the record untouched. The expected numbers imply a start of 1000 gold, HP and
 * inventory at level 1, and a limit of 30.
 */
using System.Linq;
using GameServer;
using RENLAVO.Language;
using UnityEngine;
using Xunit;

// Craft at the forge, upgrade a character stat, upgrade the inventory, sell an item, browse the
// inventory and look at an item.
public class TownJobTests : GameTest
{
    /// <summary>
    /// Gold is read through Asset and Assets rather than the inventory; the forge turns Ore into
    /// Ingot.
    /// </summary>
    const int Gold = 101, Ore = 1001, Ingot = 1101;

    // Items the player holds when the game reads the record (before ReachTown).
    void Give(int itemId, int count)
    {
        // Each call adds a new stack with a fresh uid, so two calls for one item make two stacks.
        server.Record.Inventory.Add(new ItemStack { Uid = server.Record.NewUid(), ItemId = itemId, Count = count });
    }

    void Tap(string button)
    {
        // Any Click result not starting with "clicked" fails the test at the tap itself. The half
        // second lets the UI react before the next step reads the screen.
        Assert.StartsWith("clicked", player.Click(button));
        player.RunFor(0.5f);
    }

    // The inventory's icon of an item: its count label shows beside it.
    GameObject InventoryIcon(int itemId)
    {
        // Only active icons whose grandparent is the inventory popup count; First throws if the
        // item has no such icon.
        return Object.FindObjectsOfType<InventoryItem>()
            .First(i => i.gameObject.activeInHierarchy && i.transform.parent.parent.name.EndsWith("UIInventoryPopup") && i.itemTable.ItemID == itemId).gameObject;
    }

    void TapIcon(int itemId)
    {
        // Clicks the object directly, since icons are picked by item id rather than by a screen
        // path.
        UICamera.Click(InventoryIcon(itemId));
        player.RunFor(0.5f);
    }

    [Fact]
    public void CraftAtTheForge()
    {
        Give(Ore, 5);
        ReachTown();
        Tap("UITown/btnForge");
        Tap("UIForgeNew/gridView/UIPanelItems");
        Assert.Contains("UIForgeNew/craftItemLabel: " + TextLoader.GetText("ITEM_NAME_1101"), player.ScreenText());
        Assert.Contains("UIForgeNew/goldLabel: 50", player.ScreenText());
        // The label reads held/needed; this colour tag marks enough material, and the other tag in
        // ForgeChecksGoldAndMaterials marks a shortfall.
        Assert.Contains("UIForgeNew/materialList[0]/countLabel: [00ff00]5/2[-]", player.ScreenText());

        // The Ingot recipe takes 2 Ore and 50 gold, so 5 ore and 1000 gold become 3 ore, 1 ingot
        // and 950 gold.
        Tap("UIForgeNew/craftButton");
        Until("UIForgeCraftSuccessPopUp/itemNameLabel: " + TextLoader.GetText("ITEM_NAME_1101"));
        Assert.Equal(3, server.Record.ItemCount(Ore));
        Assert.Equal(1, server.Record.ItemCount(Ingot));
        Assert.Equal(950, server.Record.Asset(Gold));

        Tap("UIForgeCraftSuccessPopUp/closeButton");
        // After the popup closes, the forge shows the new stock: 3 ore still cover the 2 needed,
        // so the craft button stays enabled.
        Assert.Contains("UIForgeNew/materialList[0]/countLabel: [00ff00]3/2[-]", player.ScreenText());
        Assert.Contains("UIForgeNew/craftButton [button]", player.ScreenText());
    }

    [Fact]
    public void ForgeChecksGoldAndMaterials()
    {
        // Materials but too little gold: the button stays, the press gives the gold alert and
        // sends nothing.
        Give(Ore, 5);
        // 10 gold is under the recipe's 50, while 5 ore cover its 2.
        server.Record.Assets[Gold] = 10;
        ReachTown();
        Tap("UITown/btnForge");
        Tap("UIForgeNew/gridView/UIPanelItems");
        Tap("UIForgeNew/craftButton");
        Assert.Contains("UIBasicAlertPopup/labelBody: " + TextLoader.GetText("COM_00005"), player.ScreenText());
        Assert.Equal(5, server.Record.ItemCount(Ore));
        Assert.Equal(10, server.Record.Asset(Gold));
        Assert.DoesNotContain("UIForgeCraftSuccessPopUp", player.ScreenText());
        Tap("UIBasicAlertPopup/closeButton");

        // A recipe whose materials are missing: the craft button gives way to the disabled one.
        Tap("UIForgeNew/weaponButton");
        Tap("UIForgeNew/gridView/UIPanelItems");
        string screen = player.ScreenText();
        Assert.Contains("UIForgeNew/craftItemLabel: " + TextLoader.GetText("ITEM_NAME_2001"), screen);
        Assert.Contains("UIForgeNew/materialList[0]/countLabel: [ff0000]0/1[-]", screen);
        Assert.Contains("UIForgeNew/craftDisableButton [button, disabled]", screen);
        Assert.Contains("UIForgeNew/craftDisableButton: " + TextLoader.GetText("FORGE_BTN_LACK"), screen);
        Assert.DoesNotContain("UIForgeNew/craftButton [button]", screen);
    }

    [Fact]
    public void UpgradeACharacterStat()
    {
        ReachTown();
        Tap("UITown/btnPlyerInfo");
        Tap("UICharInfo/hPLvUpButton");
        string screen = player.ScreenText();
        Assert.Contains("UILevelUpPopUp/curLvLabel: " + TextLoader.GetText("GAME_CHAR_20001") + "1", screen);
        Assert.Contains("UILevelUpPopUp/nextLvLabel: " + TextLoader.GetText("GAME_CHAR_20001") + "2", screen);
        // HP goes from level 1 to level 2 for 100 gold, so 1000 leaves 900.
        Assert.Contains("UILevelUpPopUp/nextValue: 120", screen);
        Assert.Contains("UILevelUpPopUp/lvupGoldLabel: 100", screen);

        Tap("UILevelUpPopUp/levelUpButton");
        Until("UIUpgradeComplete/levelLabel: " + TextLoader.GetText("GAME_CHAR_20001") + "2");
        Assert.Contains("UIUpgradeComplete/valueLabel: 120", player.ScreenText());
        Assert.Contains("UICharInfo/hpLvLabel: " + TextLoader.GetText("GAME_CHAR_20001") + "2", player.ScreenText());
        // Only the start of the label is pinned; whatever follows the plus is not checked.
        Assert.Contains("UICharInfo/hpLabel: 120 + ", player.ScreenText());
        Assert.Equal(2, server.Record.HpLevel);
        Assert.Equal(900, server.Record.Asset(Gold));
    }

    [Fact]
    public void StatChecksMaxLevelAndGold()
    {
        // Level 5 is the last speed level, so the max button replaces the upgrade button; 50 gold
        // is under the 100 that an HP upgrade costs.
        server.Record.SpeedLevel = 5;
        server.Record.Assets[Gold] = 50;
        ReachTown();
        Tap("UITown/btnPlyerInfo");

        // At the last level the max button stands in for the upgrade button.
        Assert.DoesNotContain("UICharInfo/spdLvUpButton", player.ScreenText());
        Tap("UICharInfo/spdMaxLvButton");
        Assert.Contains("UIBasicAlertPopup/labelBody: " + TextLoader.GetText("COM_00004"), player.ScreenText());
        Assert.Contains("UIBasicAlertPopup/labelTitle: " + TextLoader.GetText("CHAR_LVUP_HEADER_2"), player.ScreenText());
        Tap("UIBasicAlertPopup/closeButton");

        // Too little gold: the confirm gives the gold alert and nothing is sent.
        Tap("UICharInfo/hPLvUpButton");
        // The gold check happens on confirm, not when the popup opens.
        Tap("UILevelUpPopUp/levelUpButton");
        Assert.Contains("UIBasicAlertPopup/labelBody: " + TextLoader.GetText("COM_00005"), player.ScreenText());
        Assert.Contains("UIBasicAlertPopup/labelTitle: " + TextLoader.GetText("CHAR_LVUP_NEEDGOLD_HEADER"), player.ScreenText());
        Assert.DoesNotContain("UIUpgradeComplete", player.ScreenText());
        Assert.Equal(1, server.Record.HpLevel);
        Assert.Equal(50, server.Record.Asset(Gold));
    }

    [Fact]
    public void UpgradeTheInventory()
    {
        ReachTown();
        Tap("UITown/btnInventory");
        // The limit is 30 at level 1, 40 at level 2 and 50 at level 3, the top; the first upgrade
        // costs 500 of the 1000 gold.
        Assert.Contains("UIInventoryPopup/countLabel: 0/30", player.ScreenText());
        Tap("UIInventoryPopup/upgradeButton");
        Assert.Contains("UIInvenUpgradePopup/upgradeInfo: 30 > [00FF00]40[-]", player.ScreenText());
        Assert.Contains("UIInvenUpgradePopup/scrollView/gridView/UIPanelItems/itemNeedCount: 500", player.ScreenText());

        Tap("UIInvenUpgradePopup/upgradeBtn");
        Until("UIInventoryPopup/countLabel: 0/40");
        Assert.DoesNotContain("UIInvenUpgradePopup", player.ScreenText());
        Assert.Equal(2, server.Record.InventoryLevel);
        Assert.Equal(500, server.Record.Asset(Gold));
    }

    [Fact]
    public void UpgradeShortOfGold()
    {
        server.Record.Assets[Gold] = 100;
        ReachTown();
        Tap("UITown/btnInventory");
        Tap("UIInventoryPopup/upgradeButton");
        Tap("UIInvenUpgradePopup/upgradeBtn");
        Assert.Contains("UICommonAlertPopUp/labelBody: " + TextLoader.GetText("CHAR_LVUP_NEEDGOLD_DES"), player.ScreenText());
        // Its OK closes the upgrade popup too; nothing was sent.
        Tap("UICommonAlertPopUp/closeButton");
        Assert.DoesNotContain("UIInvenUpgradePopup", player.ScreenText());
        Assert.Contains("UIInventoryPopup/countLabel: 0/30", player.ScreenText());
        Assert.Equal(1, server.Record.InventoryLevel);
        Assert.Equal(100, server.Record.Asset(Gold));
    }

    [Fact]
    public void UpgradeRefusedByTheServer()
    {
        ReachTown();
        // The gold went elsewhere after the client read it.
        server.Record.Assets[Gold] = 0;
        Tap("UITown/btnInventory");
        Tap("UIInventoryPopup/upgradeButton");
        Tap("UIInvenUpgradePopup/upgradeBtn");
        // The client read 1000 gold at ReachTown, so its own check passes and the request goes
        // out. The refusal comes back as a network alert with the fail text, and the level is
        // unchanged.
        Until("UINetworkAlertPopup");
        Assert.Contains("UICommonAlertPopUp/labelBody: " + TextLoader.GetText("fail"), player.ScreenText());
        Assert.Equal(1, server.Record.InventoryLevel);
    }

    [Fact]
    public void UpgradeAtMaxLevel()
    {
        // At level 3 the popup offers 50 > 50, and the press gives the max alert without any
        // change.
        server.Record.InventoryLevel = 3;
        ReachTown();
        Tap("UITown/btnInventory");
        Assert.Contains("UIInventoryPopup/countLabel: 0/50", player.ScreenText());
        Tap("UIInventoryPopup/upgradeButton");
        Assert.Contains("UIInvenUpgradePopup/upgradeInfo: 50 > [00FF00]50[-]", player.ScreenText());
        Tap("UIInvenUpgradePopup/upgradeBtn");
        Assert.Contains("UICommonAlertPopUp/labelBody: " + TextLoader.GetText("CHAR_MAX_BTN"), player.ScreenText());
        Assert.Equal(3, server.Record.InventoryLevel);
    }

    [Fact]
    public void SellAnItem()
    {
        Give(Ore, 5);
        ReachTown();
        Tap("UITown/btnInventory");
        // Sell stays disabled until an item is selected. Tapping an icon selects it but also opens
        // the info popup, which has to be closed before selling.
        Assert.Contains("UIInventoryPopup/sellButton [button, disabled]", player.ScreenText());
        TapIcon(Ore);
        Tap("UIForgeItemInfoPopUp/closeButton");
        Tap("UIInventoryPopup/sellButton");
        Assert.Contains("UISellItemPopup/nameLabel: " + TextLoader.GetText("ITEM_NAME_1001"), player.ScreenText());
        // The price is count times unit price: one ore sells for 5, and two plus taps make 3 for
        // 15. Afterwards 1000 + 15 = 1015 gold and 5 − 3 = 2 ore remain.
        Assert.Contains("UISellItemPopup/priceLabel: 5", player.ScreenText());
        Tap("UISellItemPopup/plusButton");
        Tap("UISellItemPopup/plusButton");
        Assert.Contains("UISellItemPopup/countLabel: 3", player.ScreenText());
        Assert.Contains("UISellItemPopup/priceLabel: 15", player.ScreenText());

        Tap("UISellItemPopup/sellButton");
        // The count label sums item quantities, not stacks, so it falls from 5 to 2.
        Until("UIInventoryPopup/countLabel: 2/30");
        Assert.DoesNotContain("UISellItemPopup", player.ScreenText());
        Assert.Contains("UIInventoryPopup/gridView/UIPanelItems/itemCount: 2", player.ScreenText());
        Assert.Equal(2, server.Record.ItemCount(Ore));
        Assert.Equal(1015, server.Record.Asset(Gold));
    }

    [Fact]
    public void SellAmountBoundsAndWholeStack()
    {
        Give(Ore, 2);
        ReachTown();
        Tap("UITown/btnInventory");
        TapIcon(Ore);
        Tap("UIForgeItemInfoPopUp/closeButton");
        Tap("UIInventoryPopup/sellButton");

        // Not below one, not above the stack.
        Tap("UISellItemPopup/minusButton");
        Assert.Contains("UISellItemPopup/countLabel: 1", player.ScreenText());
        Tap("UISellItemPopup/plusButton");
        Tap("UISellItemPopup/plusButton");
        Assert.Contains("UISellItemPopup/countLabel: 2", player.ScreenText());
        Assert.Contains("UISellItemPopup/priceLabel: 10", player.ScreenText());

        // The whole stack: the icon goes and nothing is selected any more.
        Tap("UISellItemPopup/sellButton");
        Until("UIInventoryPopup/countLabel: 0/30");
        Assert.DoesNotContain("UIInventoryPopup/gridView/UIPanelItems", player.ScreenText());
        Assert.Contains("UIInventoryPopup/sellButton [button, disabled]", player.ScreenText());
        Assert.Equal(0, server.Record.ItemCount(Ore));
        Assert.Equal(1010, server.Record.Asset(Gold));
    }

    [Fact]
    public void BrowseTheInventoryAndLookAtAnItem()
    {
        Give(Ore, 5);
        Give(Ingot, 1);
        ReachTown();
        Tap("UITown/btnInventory");
        string screen = player.ScreenText();
        // 5 ore + 1 ingot make 6 against the limit of 30; the second cell's path carries a #2
        // suffix.
        Assert.Contains("UIInventoryPopup/countLabel: 6/30", screen);
        Assert.Contains("UIInventoryPopup/gridView/UIPanelItems/itemCount: 5", screen);
        Assert.Contains("UIInventoryPopup/gridView/UIPanelItems#2/itemCount: 1", screen);

        // Ore: what it makes (two recipes) and where it drops; no recipe of its own.
        TapIcon(Ore);
        screen = player.ScreenText();
        Assert.Contains("UIForgeItemInfoPopUp/materialName: " + TextLoader.GetText("ITEM_NAME_1001"), screen);
        // Ore feeds exactly two recipes: a second craft cell exists and a third does not.
        Assert.Contains("UIForgeItemInfoPopUp/scrollView/craftItemGrid/UIPanelItems#2 [button]", screen);
        Assert.DoesNotContain("UIForgeItemInfoPopUp/scrollView/craftItemGrid/UIPanelItems#3", screen);
        Assert.Contains("UIForgeItemInfoPopUp/dungeonButton [button]", screen);
        Assert.DoesNotContain("UIForgeItemInfoPopUp/makeButton", screen);
        Tap("UIForgeItemInfoPopUp/closeButton");

        // Ingot: its make button opens the forge on its recipe.
        TapIcon(Ingot);
        // Make closes the info popup and opens the forge on the Ingot recipe, where the 5 ore held
        // cover its 2.
        Tap("UIForgeItemInfoPopUp/makeButton");
        screen = player.ScreenText();
        Assert.Contains("UIForgeNew/craftItemLabel: " + TextLoader.GetText("ITEM_NAME_1101"), screen);
        Assert.Contains("UIForgeNew/materialList[0]/countLabel: [00ff00]5/2[-]", screen);
        Assert.DoesNotContain("UIForgeItemInfoPopUp", screen);
    }

    [Fact]
    public void ItemTooltipAndDropStages()
    {
        Give(Ore, 5);
        ReachTown();
        Tap("UITown/btnInventory");

        // Held: the name above the icon; released: gone.
        UICamera.Press(InventoryIcon(Ore), true);
        player.RunFor(0.2f);
        Assert.Contains("UIToolTipBox/descLabel: " + TextLoader.GetText("ITEM_NAME_1001"), player.ScreenText());
        UICamera.Press(InventoryIcon(Ore), false);
        player.RunFor(0.2f);
        Assert.DoesNotContain("UIToolTipBox", player.ScreenText());

        TapIcon(Ore);
        Tap("UIForgeItemInfoPopUp/dungeonButton");
        Assert.Contains("UIDungeonShortcutPopUp/gridView/UISpriteDungeonBox/moveButton [button]", player.ScreenText());
    }
}
