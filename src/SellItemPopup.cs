using UnityEngine;

/// <summary>
/// Sells some of one owned item stack: shows the item, the amount to sell (1 up to the stack) and
/// the gold it gives at the item table's sell price, and sells through InventoryController. After
/// the sale it closes and calls back so the inventory view redraws.
/// </summary>
public class SellItemPopup : MonoPopupBehaviour
{
    public UISprite itemSprite;
    public UILabel nameLabel;
    public UILabel countLabel;
    public UILabel priceLabel;
    public UIButton minusButton;
    public UIButton plusButton;
    public UIButton sellButton;

    private InventoryController invenController;
    private ItemBaseUIData itemData;
    private int sellCount;
    private System.Action onSold = () => { };

    protected override void Awake()
    {
        base.Awake();
        invenController = new InventoryController();
        minusButton.onClick.Add(new EventDelegate(OnMinus));
        plusButton.onClick.Add(new EventDelegate(OnPlus));
        sellButton.onClick.Add(new EventDelegate(OnSell));
    }

    /// <summary>
    /// item is an owned stack (its Uid is the item's uid). Starts at one item.
    /// </summary>
    public void SetInfo(ItemBaseUIData item, System.Action sold)
    {
        itemData = item;
        onSold = sold;
        sellCount = 1;
        sellButton.isEnabled = true;

        itemSprite.spriteName = item.ResName;
        nameLabel.text = item.ItemName;
        SetCountUI();
    }

    private void SetCountUI()
    {
        countLabel.text = sellCount.ToString();
        // Unit price from the item table times the amount.
        priceLabel.text = (invenController.GetSellPrice(itemData.ItemID).Count * sellCount).ToString();
    }

    private void OnMinus()
    {
        if (sellCount > 1)
        {
            sellCount--;
            SetCountUI();
        }
    }

    private void OnPlus()
    {
        if (sellCount < itemData.Count)
        {
            sellCount++;
            SetCountUI();
        }
    }

    private void OnSell()
    {
        PlaySoundCloseButton();
        // Disabled until the answer, so one press sends one request.
        sellButton.isEnabled = false;
        invenController.OnSellItem(itemData.ItemID, sellCount, itemData.Uid, OnSellComplete);
    }

    private void OnSellComplete()
    {
        Hide();
        onSold();
    }
}
