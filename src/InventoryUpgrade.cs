/*
 * Shows the materials and slot gain for the next inventory level, and on confirmation asks
 * InventoryController to upgrade. On success it closes and reports the number of slots gained to
 * onUpgradedCallback; known failures show an alert instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RENLAVO.Language;

public partial class InventoryUpgrade : MonoPopupBehaviour
{
    /// <summary>
    /// The getter is private, so only this popup can invoke the callback; it must be set before an
    /// upgrade succeeds.
    /// </summary>
    public System.Action<int> onUpgradedCallback { private get; set; }

    private int increaseAmt;

    public UIGrid gridView;
    public UILabel upgradeInfo;
    public UIButton upgradeBtn;

    private InventoryController invenController;

    protected override void Awake()
    {
        base.Awake();
        invenController = new InventoryController();
        upgradeBtn.onClick.Add(new EventDelegate(InvenUpgrade));
    }

    public override void Start()
    {
        MakePrefabs();
        // Computed before the upgrade, because MaxSlot changes afterwards: going from 40 to 50
        // slots stores 10.
        increaseAmt = invenController.NextLevelMaxSlot - invenController.MaxSlot;
        upgradeInfo.text = invenController.MaxSlot + " > [00FF00]" + invenController.NextLevelMaxSlot + "[-]";
    }

    private void MakePrefabs()
    {
        DDResource.DestroyChildren(gridView.transform);
        List<ItemBaseUIData> materials = new List<ItemBaseUIData>();
        materials = invenController.GetUpgradeMaterialList();
        for (int i = 0; i < materials.Count; i++)
        {
            GameObject item = DDResource.Instantiate(gridView.gameObject, 
                "Prefab/ScenePrefab/Inventory/UIPanelItems");
            InventoryItem itemScrt = item.GetComponent<InventoryItem>();
            itemScrt.SetItemSize(110);
            itemScrt.SetItem(materials[i], InventoryItem.ItemType.upgrade);
        }

        // ResetPosition expects the grid's parent to carry a UIScrollView.
        gridView.GetComponent<UIGrid>().Reposition();
        gridView.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    public void InvenUpgrade()
    {
        invenController.UpgradeLevel((result) =>
        {
            DDDebug.Log("upgradeError : " + result);
            // Results other than the four handled here produce only the log line. Each alert gets
            // Hide as its close action, so dismissing it also closes this popup.
            if (result == DDError.Success)
            {
                Hide();
                // Hide runs first, so the callback fires after the popup is closed.
                onUpgradedCallback(increaseAmt);
            }
            else if (result == DDError.MaxLevel)
            {
                CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", TextLoader.GetText("CHAR_MAX_BTN"),
                    string.Empty, Hide, "COM_OK");
            }
            else if (result == DDError.NotEnoughItem)
            {
                CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", 
                    TextLoader.GetText("CHAR_LVUP_NEEDGOLD_DES"), string.Empty, Hide, "COM_OK");
            }
            else if (result == DDError.Fail)
            {
                CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", TextLoader.GetText("fail"), 
                    string.Empty, Hide, "COM_OK");
            }
        });
    }
}
