using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inventory popup. It lists the owned items (currencies left out) with their counts, shows the used
/// and maximum slot count, and opens the upgrade and sell popups. A tap on an item opens its detail
/// popup (InventoryItem's own click) and selects it for selling.
/// </summary>
public class InventoryView : MonoPopupBehaviour
{
    public UIGrid gridView;
    public UIScrollView scrollView;
    public UILabel countLabel;
    public UIButton upgradeButton;
    public UIButton sellButton;

    private InventoryController invenController;
    private InventoryItem selectedItem;

    protected override void Awake()
    {
        base.Awake();
        invenController = new InventoryController();
        upgradeButton.onClick.Add(new EventDelegate(OnUpgrade));
        sellButton.onClick.Add(new EventDelegate(OnSell));
    }

    public override void Start()
    {
        Refresh();
    }

    /// <summary>
    /// Rebuilds the list and the count label, and clears the selection.
    /// </summary>
    public void Refresh()
    {
        selectedItem = null;
        sellButton.isEnabled = false;
        countLabel.text = string.Format("{0}/{1}", invenController.Count, invenController.MaxSlot);

        DDResource.DestroyChildren(gridView.transform);
        List<ItemBaseUIData> items = invenController.GetInventoryList();
        for (int i = 0; i < items.Count; i++)
        {
            GameObject obj = DDResource.Instantiate(gridView.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems");
            InventoryItem item = obj.GetComponent<InventoryItem>();
            item.SetItemSize(130);
            // Basic mode gives the detail popup on a tap; the count is shown here by hand.
            item.SetItem(items[i], InventoryItem.ItemType.basic);
            item.itemCount.gameObject.SetActive(true);
            item.itemCount.text = items[i].Count.ToString();
            obj.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
            {
                SelectItem(item);
            }));
        }
        gridView.Reposition();
        scrollView.ResetPosition();
    }

    private void SelectItem(InventoryItem item)
    {
        if (selectedItem != null)
        {
            selectedItem.selectedSprite.SetActive(false);
        }
        selectedItem = item;
        selectedItem.selectedSprite.SetActive(true);
        sellButton.isEnabled = true;
    }

    private void OnUpgrade()
    {
        PlaySoundCloseButton();
        InventoryUpgrade popup = Create<InventoryUpgrade>("Prefab/ScenePrefab/Inventory/UIInvenUpgradePopup", FindObjectOfType<UIRoot>().transform);
        popup.onUpgradedCallback = OnUpgraded;
    }

    private void OnUpgraded(int increase)
    {
        Refresh();
    }

    private void OnSell()
    {
        if (selectedItem == null)
        {
            return;
        }
        PlaySoundCloseButton();
        SellItemPopup popup = Create<SellItemPopup>("Prefab/ScenePrefab/Inventory/UISellItemPopup", FindObjectOfType<UIRoot>().transform);
        popup.SetInfo(selectedItem.itemTable, Refresh);
    }
}
