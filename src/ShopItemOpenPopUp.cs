/*
 * Purchase confirmation popup. SetInfo shows the item and a localized confirmation text formatted
 * with the price. The button runs the stored callback, then hides the popup.
 */
using UnityEngine;
using RENLAVO.Language;

public class ShopItemOpenPopUp : MonoPopupBehaviour
{
	public UILabel titleLabel;
	public UILabel scriptLabel;
	public UISprite itemSprite;
	public UIButton puchaseButton;
	public UILabel itemAmountLabel;

	/// <summary>
	/// Stays a no-op until SetInfo stores the caller's callback.
	/// </summary>
	System.Action OnPurchase = () => { return; };

	protected override void Awake()
	{
		base.Awake();
		puchaseButton.onClick.Add(new EventDelegate(OnPurchaseItem));
	}

	public void SetInfo(ShopGemUIData uiData, System.Action purchase)
	{
		OnPurchase = purchase;
		titleLabel.text = TextLoader.GetText(uiData.ProductName);
		scriptLabel.text = string.Format(TextLoader.GetText("SHOP_PURCHASE_CONFIRM"), uiData.CurrencyCount.ToString());
		itemSprite.spriteName = uiData.ResName;
		itemAmountLabel.text = uiData.ItemCount.ToString();
	}

	void OnPurchaseItem()
	{
		OnPurchase();
		Hide();
	}
}
