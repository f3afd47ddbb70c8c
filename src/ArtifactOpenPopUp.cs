/*
 * Confirmation popup for opening an artifact box or pack. SetInfo fills the price, texts, icon and
 * currency sprite from the shop data and stores a callback. The open button runs that callback and
 * then hides the popup.
 */
using UnityEngine;

public class ArtifactOpenPopUp : MonoPopupBehaviour
{
	public UILabel priceLabel;
	public UILabel scriptLabel;
	public UILabel titleLabel;
	public UILabel amountLabel;
	public UISprite itemSprite;
	public UIButton artifactOpenButton;

	public UISprite goldSprite;
	public UISprite gemSprite;


	/// <summary>
	/// Starts as a no-op, so pressing the button before SetInfo only hides the popup.
	/// </summary>
	System.Action artifactPopup = () => { return; };

	protected override void Awake()
	{
		base.Awake();
		artifactOpenButton.onClick.Add(new EventDelegate(OnArtifactOpen));
	}

	public void SetInfo(ShopGemUIData uiData, System.Action popUp)
	{
		artifactPopup = popUp;
		priceLabel.text = uiData.CurrencyCount.ToString();
		// Boxes and packs are paid in gems. Any other type shows the gold sprite with the box
		// texts.
		if (uiData.ArtifactType == ArtifactBoxType.ARTIFACTBOX)
		{
			scriptLabel.text = RENLAVO.Language.TextLoader.GetText("SHOP_ARTIFACT_B_OPEN_DES");
			titleLabel.text = RENLAVO.Language.TextLoader.GetText("SHOP_ARTIFACT_B_OPEN_HEADER");

			goldSprite.gameObject.SetActive(false);
			gemSprite.gameObject.SetActive(true);
		}
		else if (uiData.ArtifactType == ArtifactBoxType.ARTIFACTPACK)
		{
			scriptLabel.text = RENLAVO.Language.TextLoader.GetText("SHOP_ARTIFACT_C_OPEN_DES");
			titleLabel.text = RENLAVO.Language.TextLoader.GetText("SHOP_ARTIFACT_C_OPEN_HEADER");

			goldSprite.gameObject.SetActive(false);
			gemSprite.gameObject.SetActive(true);
		}
		else
		{
			scriptLabel.text = RENLAVO.Language.TextLoader.GetText("SHOP_ARTIFACT_B_OPEN_DES");
			titleLabel.text = RENLAVO.Language.TextLoader.GetText("SHOP_ARTIFACT_B_OPEN_HEADER");

			goldSprite.gameObject.SetActive(true);
			gemSprite.gameObject.SetActive(false);
		}
		// The amount gets an x prefix, so an ItemCount of 3 reads x3.
		amountLabel.text = "x" + uiData.ItemCount.ToString();
		itemSprite.spriteName = uiData.ResName;
	}

	public void OnArtifactOpen()
	{
		artifactPopup();
		Hide();
	}
}
