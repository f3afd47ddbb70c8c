/*
 * Renders one item slot in NGUI. SetItem takes an item's UI data and a display mode, resets the
 * slot through SetObjectClear, then shows the sprite, counts, background and completion marks that
 * mode calls for. It also enables the sibling ItemToolTip with the same data. Counts come from the
 * InventoryController, which reports the owned amount to compare against the data's Count. Only
 * the basic and inventoryMakePossible modes make the slot clickable, opening a material popup
 * whose action hands off to the forge view for that item; RefreshItem later re-reads the entry by
 * Uid and rewrites the count label.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour
{
    public enum ItemType
    {
        basic = 0,
        inventory,
        upgrade,
        quest,
        reward,
        itemKey,           //아이템 UI 에 이름을 표시해야할경우
        inventoryMakePossible,  //제작 가능표시를 할 필요가 없을 경우
    }

    public UISprite itemSprite;
    public UILabel itemCount;
    public UILabel itemNeedCount;
    public GameObject selectedSprite;

    public GameObject completeBackground;
    public GameObject completeMark;
    public UISprite backgroundSprite;
    public ItemBaseUIData itemTable;

    /// <summary>
    /// Created in Awake and used both for owned counts in SetItem and for the Uid lookup in
    /// RefreshItem, so neither works before Awake has run.
    /// </summary>
    private InventoryController invenController;

    private void Awake()
    {
        invenController = new InventoryController();
        // Placeholder until SetItem assigns the data's ResName; SetObjectClear replaces it with
        // item_blank.
        itemSprite.spriteName = "item_c_question";
    }

    public void SetItem(ItemBaseUIData table, ItemType type, string extraText = null)
    {
        // Resetting first removes earlier click listeners and hides every optional widget, so
        // calling SetItem again on a reused slot neither stacks ShowItemDetail handlers nor leaves
        // the previous mode's labels visible.
        SetObjectClear();
        itemTable = table;
        itemSprite.spriteName = table.ResName;
        // Owned amount; the cases below compare it against table.Count, the amount the slot asks
        // for.
        int count = invenController.GetItemCount(table.ItemID);

        switch (type)
        {
            case ItemType.basic:
                {
                    GetComponent<UIButton>().onClick.Add(new EventDelegate(ShowItemDetail));
                    SetItemToolTip();
                    break;
                }
            case ItemType.inventoryMakePossible:
                {
                    GetComponent<UIButton>().onClick.Add(new EventDelegate(ShowItemDetail));
                    // Same as basic except that the background frame is hidden.
                    backgroundSprite.gameObject.SetActive(false);
                    SetItemToolTip();
                    break;
                }
            case ItemType.inventory:
                {
                    itemCount.gameObject.SetActive(true);
                    // Shows the data's own Count, not the owned amount looked up above.
                    itemCount.text = table.Count.ToString();
                    SetItemToolTip();
                    break;
                }
            case ItemType.quest:
                {
                    itemCount.gameObject.SetActive(true);

                    // NGUI color markup: with 3 owned and 5 needed the label reads [ff0000]3[-]/5,
                    // drawing only the 3 in red; with 5 or more owned it is plain, for example
                    // 5/5.
                    if (count < table.Count)
                    {
                        itemCount.text = string.Format("[ff0000]{0}[-]/{1}", count, table.Count);
                    }
                    else
                    {
                        itemCount.text = string.Format("{0}/{1}", count, table.Count);
                    }
                    backgroundSprite.gameObject.SetActive(false);
                    SetItemToolTip();
                    break;
                }
            case ItemType.reward:
                {
                    itemCount.gameObject.SetActive(true);
                    itemCount.text = table.Count.ToString();
                    backgroundSprite.spriteName = "wd_itemboxs";
                    SetItemToolTip();
                    break;
                }
            case ItemType.upgrade:
                {
                    itemNeedCount.gameObject.SetActive(true);
                    if (count < table.Count)
                    {
                        itemNeedCount.text = string.Format("[ff0000]{0}[-]/{1}", count, table.Count);
                    }
                    else
                    {
                        itemNeedCount.text = string.Format("{0}/{1}", count, table.Count);
                    }

                    // For this ItemID the owned/needed pair is replaced by the needed count alone,
                    // while the completion marks below still use the comparison.
                    if (table.ItemID == 101)
                    {
                        itemNeedCount.text = table.Count.ToString();
                    }

                    // Having enough shows the completion mark; otherwise the incomplete background
                    // stays visible.
                    if (count >= table.Count)
                    {
                        completeBackground.SetActive(false);
                        completeMark.SetActive(true);
                    }
                    else
                    {
                        completeBackground.SetActive(true);
                        completeMark.SetActive(false);
                    }
                    SetItemToolTip();
                    break;
                }
            case ItemType.itemKey:
                {
                    itemCount.gameObject.SetActive(true);
                    // Shows the caller's extraText in place of a number, on the same background
                    // sprite as the reward case.
                    itemCount.text = extraText;
                    backgroundSprite.spriteName = "wd_itemboxs";
                    SetItemToolTip();
                    break;
                }
        }
    }

    /// <summary>
    /// Resizes the slot's UIWidget to a square of the given side, then re-anchors the count label
    /// so it follows the new bounds.
    /// </summary>
    public void SetItemSize(int size)
    {
        GetComponent<UIWidget>().width = size;
        GetComponent<UIWidget>().height = size;

        itemCount.ResetAndUpdateAnchors();
    }

    /// <summary>
    /// Passes itemTable to the tooltip, so it must run after itemTable is assigned; SetObjectClear
    /// disables the tooltip again.
    /// </summary>
    void SetItemToolTip()
    {
        GetComponent<ItemToolTip>().enabled = true;
        GetComponent<ItemToolTip>().SetInfo(itemTable);
    }

    /// <summary>
    /// Default look: visible background with the itembox sprite and a blank item sprite. Selection,
    /// completion and both count widgets are hidden, click listeners are removed and the tooltip is
    /// off.
    /// </summary>
    public void SetObjectClear()
    {
        backgroundSprite.gameObject.SetActive(true);

        GetComponent<UIButton>().onClick.Clear();
        itemSprite.spriteName = "item_blank";
        backgroundSprite.spriteName = "itembox";
        itemSprite.gameObject.SetActive(true);
        selectedSprite.SetActive(false);
        completeBackground.SetActive(false);
        completeMark.SetActive(false);
        itemNeedCount.gameObject.SetActive(false);
        itemCount.gameObject.SetActive(false);
        GetComponent<ItemToolTip>().enabled = false;
    }

    /// <summary>
    /// Re-fetches the entry by the current Uid. When the entry is gone the label shows 0 but
    /// itemTable keeps the old data, so a later click still opens that data.
    /// </summary>
    public void RefreshItem()
    {
        var current = invenController.GetInventoryUIData(itemTable.Uid);
        if (current == null)
        {
            itemCount.text = "0";
            return;
        }
        itemTable = current;
        itemCount.text = itemTable.Count.ToString();
    }

    private void ShowItemDetail()
    {
        if (itemTable != null)
        {
            // Opens the material info popup under the scene's UIRoot. Its action closes that popup
            // with Pop, then opens the forge view and selects the craft entry for this item's
            // ItemID.
            var detailPopUp = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Forge/UIForgeItemInfoPopUp", UnityEngine.Object.FindObjectOfType<UIRoot>().transform, null);
            ItemDetailPopup popUp = detailPopUp as ItemDetailPopup;
            popUp.SetInfo(itemTable, ItemDetailPopup.PopupType.Material);
            popUp.SetAction(() =>
            {
                MonoPopupBehaviour.Pop();

                var forgePopUp = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Forge/UIForgeNew", UnityEngine.Object.FindObjectOfType<UIRoot>().transform, null);
                ForgeNewView forgeView = forgePopUp as ForgeNewView;
                forgeView.ItemListClick(new ForgeController().GetCraftItemUIData(itemTable.ItemID), null);
            });
        }
    }
}
