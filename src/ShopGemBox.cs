/*
 * Drives one shop entry, and SetUI picks its layout by category. A gem entry is an in-app product
 * whose title, price and image come from the hive product; other entries are items paid with gems
 * or gold. The purchase button routes by category: gold and potion go through a confirmation popup
 * and a currency check to ShopController.Purchase, and gems go to hive.IAP.purchase. Artifacts
 * open a confirmation popup, or for boxes with tickets held, the opening effect directly.
 * ArtifactPackPopUp then steps through the new artifacts one result popup at a time, with
 * artifactPackCount as the shared position.
 */
using UnityEngine;
using RENLAVO.Language;

public class ShopGemBox : MonoBehaviour
{
	public UILabel labelTitle;
	public UISprite spriteIcon;
	public UIButton btnPurchase;
    public UILabel gemPriceLabel;
    public UILabel ticketLabel;
	public UILabel labelPrice;
    public GameObject gemPriceObj;
	public UILabel labelAmount;
	public UILabel freeScriptLabel;
	public UILabel boundScriptLabel;
	public UITexture textureIcon;

    public UISprite gemSprite;
    public UISprite goldSprite;

	string imageUrl = string.Empty;

	/// <summary>
	/// Both callbacks default to no-ops, and SetUI keeps OnNewSprite a no-op when the
	/// argument is omitted, since the IAP success path invokes it.
	/// </summary>
	System.Action OnGemTap = () => { return; };
	System.Action OnNewSprite = () => { return; };

	/// <summary>
	/// Set by SetGemUI and read by OnButtonPurchase for its gamePid, so the gem purchase path
	/// depends on SetUI having run first.
	/// </summary>
	public hive.IAPProduct product;
	ShopController shopController;
	ArtifactController artifactController;
	PostController postController;
	/// <summary>
	/// Index of the next result that ArtifactPackPopUp shows. It is reset to zero on every artifact
	/// purchase tap.
	/// </summary>
	int artifactPackCount;
	ShopGemUIData uiData;


	void Awake()
	{
		postController = new PostController();
		shopController = new ShopController();
        artifactController = new ArtifactController();
		btnPurchase.onClick.Add(new EventDelegate(OnButtonPurchase));
	}

	public void SetUI(ShopGemUIData uiData, System.Action onGem, System.Action onNewSprite = null)
	{
		spriteIcon.spriteName = uiData.ResName;
		OnGemTap = onGem;
		this.uiData = uiData;
		OnNewSprite = onNewSprite ?? (() => { return; });
        
		// Gem products show a real-money price in labelPrice and a downloaded texture. Every other
		// category shows a currency price in gemPriceObj and an atlas sprite.
		if (uiData.Category == (int)ShopType.GEM)
		{
			labelPrice.gameObject.SetActive(true);
            gemPriceObj.gameObject.SetActive(false);
			spriteIcon.gameObject.SetActive(false);
			textureIcon.gameObject.SetActive(true);
			SetGemUI(this.uiData.IAPProduct);
		}
		else
		{
			labelTitle.text = RENLAVO.Language.TextLoader.GetText(uiData.ProductName);

			labelPrice.gameObject.SetActive(false);
            gemPriceObj.gameObject.SetActive(true);
			spriteIcon.gameObject.SetActive(true);
			textureIcon.gameObject.SetActive(false);

            if (uiData.Category == (int)ShopType.ARTIFACT)
            {
				gemPriceLabel.gameObject.SetActive(true);
				labelAmount.text = "x" + uiData.ItemCount.ToString();
				// Packs show the gem price. Boxes show a ticket count instead when tickets are
				// held. Gold artifacts show a gold price.
				if (uiData.ArtifactType == ArtifactBoxType.ARTIFACTPACK)
				{
					gemPriceLabel.text = uiData.CurrencyCount.ToString();
					freeScriptLabel.text = TextLoader.GetText("SHOP_ARTIFACT_SET_DES_TOP_BOT");
					boundScriptLabel.text = TextLoader.GetText("SHOP_ARTIFACT_SET_DES_TOP");
					
					gemSprite.gameObject.SetActive(true);
                    goldSprite.gameObject.SetActive(false);
				}
				else if (uiData.ArtifactType == ArtifactBoxType.ARTIFACTBOX)
				{
					RefreshArtifactUI();

					gemSprite.gameObject.SetActive(true);
                    goldSprite.gameObject.SetActive(false);
				}
                else if (uiData.ArtifactType == ArtifactBoxType.ARTIFACTGOLD)
                {
					// The ticket label belongs only to the box layout, so gold artifacts hide it
					// and force the price object visible.
					gemPriceObj.gameObject.SetActive(true);
					ticketLabel.gameObject.SetActive(false);
                    gemPriceLabel.text = uiData.CurrencyCount.ToString();
                    freeScriptLabel.text = TextLoader.GetText("SHOP_ARTIFACT_BOX_DES_TOP_BOT");
                    boundScriptLabel.text = TextLoader.GetText("SHOP_ARTIFACT_BOX_DES_TOP");

                    gemSprite.gameObject.SetActive(false);
                    goldSprite.gameObject.SetActive(true);
                }
            }
			else
			{
				// Other categories write the price to the first UILabel found under gemPriceObj.
				// Their amount has no x prefix, unlike artifacts.
				gemPriceObj.GetComponentInChildren<UILabel>().text = uiData.CurrencyCount.ToString();
				labelAmount.text = uiData.ItemCount.ToString();
			}
		}
	}

	/// <summary>
	/// With tickets held, shows the localized prefix plus the count (three tickets read as prefix
	/// x3) and hides the gem price. With no tickets, it shows the gem price instead. It runs again
	/// after each opened box so the count stays current.
	/// </summary>
	void RefreshArtifactUI()
	{
		if (DataManager<InventoryManager>.Instance.ArtifactTicket.Count > 0)
		{
			ticketLabel.gameObject.SetActive(true);
			gemPriceObj.gameObject.SetActive(false);
			ticketLabel.text = TextLoader.GetText("SHOP_ARTIFACT_B_NOWBOX") + " x" + DataManager<InventoryManager>.Instance.ArtifactTicket.Count.ToString();
		}
		else
		{
			gemPriceObj.gameObject.SetActive(true);
            ticketLabel.gameObject.SetActive(false);
			gemPriceLabel.text = uiData.CurrencyCount.ToString();
		}
		freeScriptLabel.text = TextLoader.GetText("SHOP_ARTIFACT_BOX_DES_TOP_BOT");
		boundScriptLabel.text = TextLoader.GetText("SHOP_ARTIFACT_BOX_DES_TOP");
	}

	public void SetGemUI(hive.IAPProduct _product)
	{
		product = _product;

		labelTitle.text = product.title;
		labelPrice.text = product.displayPrice;
		labelAmount.text = product.productDescription;

		// Reduces the product image URL to its path. Backslashes and the scheme are removed, then
		// the first segment (the host) is dropped and the rest rejoined, so host/a/b.png becomes
		// a/b.png.
		imageUrl = product.productImageUrl.Replace("\\", string.Empty).Replace("http://", string.Empty).Replace("https://", string.Empty);

		string[] arr = imageUrl.Split('/');
		imageUrl = arr[1];
		for (int i=2; i<arr.Length; i++)
		{
			imageUrl += "/";
			imageUrl += arr[i];
		}

		// The path is escaped as one string and appended to a live or sandbox image host, chosen
		// by the hive zone. The texture then loads in a coroutine on this object.
		string encodedURL = WWW.EscapeURL(imageUrl);
		string targetFilePath = string.Empty;

		if (hive.ZoneType.REAL.Equals(hive.Configuration.getZone()))
		{
			targetFilePath = "https://image-glb.qpyou.cn/" + encodedURL;
		}
		else
		{
			targetFilePath = "https://sandbox-image-glb.qpyou.cn/" + encodedURL;
		}

		StartCoroutine(DDResource.LoadHiveProfileImage(targetFilePath, textureIcon));
	}

	void OnButtonPurchase()
	{
		// Category is stored as an int and cast to ShopType. Categories without a case do nothing.
		ShopType type = (ShopType)uiData.Category;

		switch (type)
		{
			case ShopType.ARTIFACT:
				artifactPackCount = 0;
				// With a ticket held, boxes skip the confirmation popup and the currency check and
				// open the effect directly. Packs, gold artifacts and boxes without tickets
				// confirm first.
				if (DataManager<InventoryManager>.Instance.ArtifactTicket.Count > 0 && uiData.ArtifactType == ArtifactBoxType.ARTIFACTBOX)
				{
					OpenArtifactTicket();
				}
				else
				{
					var artifactOpen = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Shop/UIArtifactOpenPopUp", GameObject.FindObjectOfType<UIRoot>().transform, null) as ArtifactOpenPopUp;
					artifactOpen.SetInfo(uiData, OnPurchaseArtifact);
				}
			break;
			case ShopType.GOLD:
				var itemOpen = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Shop/UIShopPropertyOpenPopUp", GameObject.FindObjectOfType<UIRoot>().transform, null) as ShopItemOpenPopUp;
				itemOpen.SetInfo(uiData, OnPurchaseItem);
			break;
			case ShopType.POTION:
				var potionOpen = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Shop/UIShopPropertyOpenPopUp", GameObject.FindObjectOfType<UIRoot>().transform, null) as ShopItemOpenPopUp;
				potionOpen.SetInfo(uiData, OnPurchaseItem);
			break;
			case ShopType.GEM:
				// The loading indicator turned on here is turned off in onIAPPurchaseCB.
				NetTaskManager.instance.ShowLoadingIndicator(true);
				hive.IAP.purchase(product.gamePid, onIAPPurchaseCB);
			break;
		}
	}

	void OpenArtifactTicket()
	{
		var artifactOpen = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Artifact/UIArtifactBox_effect", GameObject.FindObjectOfType<UIRoot>().transform, null) as ArtifactBoxEffect;
		artifactOpen.SetInfo(uiData, ArtifactPackPopUp);
	}

	void OnPurchaseArtifact()
	{
		// With too little currency, gold artifacts get a plain notice. Gem-priced ones get an
		// alert that also carries OnGemTap along with the cancel and OK keys. Neither case opens
		// anything.
		if (shopController.IsEnoughCurrency(uiData) == DDError.NotEnoughCurrency)
		{
			if (uiData.ArtifactType == ArtifactBoxType.ARTIFACTGOLD)
            {
                CommonAlertPopUp.Create(
                "Prefab/ScenePrefab/Common/UIBasicPopUp",
                TextLoader.GetText("CHAR_LVUP_NEEDGOLD_DES"),
                TextLoader.GetText("CHAR_LVUP_NEEDGOLD_HEADER"),
                null,
                TextLoader.GetText("COM_OK"));
            }
            else
            {
                CommonAlertPopUp.Create(
                    "Prefab/ScenePrefab/Common/UIBasicPopUp",
                    TextLoader.GetText("CHAR_LVUP_NEEDCRYSTAL_DES"),
                    TextLoader.GetText("CHAR_LVUP_NEEDCRYSTAL_HEADER"),
                    null,
                    OnGemTap,
                    "COM_CANCEL",
                    "COM_OK");
            }
			return;
		}
		
		var artifactOpen = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Artifact/UIArtifactBox_effect", GameObject.FindObjectOfType<UIRoot>().transform, null) as ArtifactBoxEffect;
		artifactOpen.SetInfo(uiData, ArtifactPackPopUp);
	}

	/// <summary>
	/// Each call shows the new artifact at index artifactPackCount and passes this method to the
	/// result popup, so repeated calls step through the results. With an ItemCount of 3, calls show
	/// indexes 0, 1 and 2, and the fourth call clears the new artifacts instead. Boxes refresh the
	/// ticket display after every step.
	/// </summary>
	void ArtifactPackPopUp()
	{
		if (artifactPackCount < uiData.ItemCount)
		{
			GambleResultData resultData = shopController.GetNewArtifact()[artifactPackCount];
			var resultPopUp = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Shop/UIArtifactOpenResultPopUp",
										  GameObject.FindObjectOfType<UIRoot>().transform,
										  ArtifactPackPopUp) as ArtifactOpenResultPopUp;

			resultPopUp.SetInfo(resultData, artifactController.GetArtifactLvUpNeedCount(resultData.IdNum));

			artifactPackCount++;
			if (uiData.ArtifactType == ArtifactBoxType.ARTIFACTBOX)
			{
				RefreshArtifactUI();
			}
		}
		else
		{
			shopController.ClearNewArtifact();
			if (uiData.ArtifactType == ArtifactBoxType.ARTIFACTBOX)
			{
				RefreshArtifactUI();
			}
		}
	}

	void OnPurchaseItem()
	{
		if (shopController.IsEnoughCurrency(uiData) == DDError.NotEnoughCurrency)
		{
			CommonAlertPopUp.Create(
				"Prefab/ScenePrefab/Common/UIBasicPopUp",
				TextLoader.GetText("CHAR_LVUP_NEEDCRYSTAL_DES"),
				TextLoader.GetText("CHAR_LVUP_NEEDCRYSTAL_HEADER"),
				null,
				OnGemTap,
				"COM_CANCEL",
				"COM_OK");

			return;
		}
		// PurchaseCompletePopUp is passed as the completion callback, and it also turns off the
		// loading indicator.
		shopController.Purchase(uiData, PurchaseCompletePopUp);
	}


	public void PurchaseCompletePopUp()
	{
		NetTaskManager.instance.ShowLoadingIndicator(false);
		CommonAlertPopUp.Create(
				"Prefab/ScenePrefab/Common/UICommonAlertPopUp",
					TextLoader.GetText("SHOP_PURCHASE_COMPLETE"),
					string.Empty,
					null,
					"COM_OK");
	}

	/// <summary>
	/// Handles the hive purchase result. Success shows the postbox notice, runs OnNewSprite and
	/// refreshes the post list, while cancel does nothing. NEED_RESTORE runs hive.IAP.restore and
	/// treats its result the same way, and any other code shows a temporary error.
	/// </summary>
	public void onIAPPurchaseCB (hive.ResultAPI result, hive.IAPProduct iapProduct, string iapTransactionId)
	{
		NetTaskManager.instance.ShowLoadingIndicator(false);

		DDDebug.Log("ShopGemBox.onIAPPurchaseCB() Callback\n"
			+ "result = " + result.toString() + "\n");

		if (result.errorCode == hive.ResultAPI.ErrorCode.SUCCESS) {
			CommonAlertPopUp.Create(
				"Prefab/ScenePrefab/Common/UIBasicPopUp",
					TextLoader.GetText("SYSTEM_POSTBOX_GUIDE"),
					string.Empty,
					null,
					"COM_OK");

			OnNewSprite();
			postController.RefreshPostTask();
		} else if (result.errorCode == hive.ResultAPI.ErrorCode.CANCELED) {
		} else if (result.errorCode == hive.ResultAPI.ErrorCode.NEED_RESTORE) {
			hive.IAP.restore((hive.ResultAPI res, System.Collections.Generic.List<hive.IAPProduct> productList, System.Collections.Generic.List<string> transactionIdList) => {
				if (res.errorCode == hive.ResultAPI.ErrorCode.SUCCESS) {
					CommonAlertPopUp.Create(
						"Prefab/ScenePrefab/Common/UIBasicPopUp",
							TextLoader.GetText("SYSTEM_POSTBOX_GUIDE"),
							string.Empty,
							null,
							"COM_OK");

					OnNewSprite();
					postController.RefreshPostTask();
				} else {
					CommonAlertPopUp.Create(
						"Prefab/ScenePrefab/Common/UIBasicPopUp",
						TextLoader.GetText("ERROR_TEMPORARY"),
							string.Empty,
							null,
							"COM_OK");
				}
			});
		} else {
			CommonAlertPopUp.Create(
				"Prefab/ScenePrefab/Common/UIBasicPopUp",
				TextLoader.GetText("ERROR_TEMPORARY"),
					string.Empty,
					null,
					"COM_OK");
		}
	}
}
