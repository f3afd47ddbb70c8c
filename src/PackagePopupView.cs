/*
 * Package sale popup. On Android and iPhone, Start asks hive.IAP for the shop matching the package
 * type, then runs a restore. Products the player already owns are treated as bought; otherwise the
 * first product's price and image are shown and cached in ShopManager. Buying goes through
 * hive.IAP.purchase. On success the spot shop entry is removed, the town package icon refreshed,
 * the postbox guide shown and the popup hidden. On other platforms no store is contacted: gamePid
 * comes from the local spot shop, and buying only removes that entry and hides the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PackagePopupView : MonoPopupBehaviour
{
    /// <summary>
    /// Default and Starter share the value 1 and so compare equal. Start requests shop spot1 for
    /// that value and spot2 for Senior.
    /// </summary>
    public enum PackageType
    {
        Default = 1,
        Starter = 1,
        Senior = 2,
    }

    public UIButton buttonBuy;
    public UILabel labelBuy;
    public UITexture texture;
    public GameObject refundGuide;
    public UIButton refundButton;
    private PostController postController;

    protected override void Awake()
    {
        base.Awake();
        buttonBuy.onClick.Add(new EventDelegate(OnButtonBuy));
        refundButton.onClick.Add(new EventDelegate(OnRefund));
        postController = new PostController();
    }

    /// <summary>
    /// The loading indicator stays up until the purchase callback. A cancellation shows nothing and
    /// leaves the popup open; other errors show a temporary error alert, also leaving it open.
    /// </summary>
    private void OnButtonBuy()
    {

        NetTaskManager.instance.ShowLoadingIndicator(true);
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            hive.IAP.purchase(gamePid, (hive.ResultAPI result, hive.IAPProduct iapProduct, string iapTransactionId) => {
                NetTaskManager.instance.ShowLoadingIndicator(false);
                hive.Logger.log("PackagePopupView.onIAPPurchaseCB() Callback\nresult = " + result.toString() + "\n");
                DDDebug.Log("gamePid = " + gamePid);
                
                if (result.errorCode == hive.ResultAPI.ErrorCode.NONE)
                {
                    OnPurchaseSuccess();
                    ShowPostGuideAndHide();
                }
                else if (result.errorCode != hive.ResultAPI.ErrorCode.CANCELED)
                {
                    CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp", RENLAVO.Language.TextLoader.GetText("ERROR_TEMPORARY"), string.Empty, null, "COM_OK");
                }
                
            });
        }
        else
        {
            // The entry is removed and the popup hides as if bought, without the postbox guide or
            // the post refresh.
            NetTaskManager.instance.ShowLoadingIndicator(false);
            ShopController shopController = new ShopController();
            shopController.RemoveSpotShopInfo(gamePid);
            UnityEngine.Object.FindObjectOfType<TownMainView>().CheckPackageIcon();
            Hide();
        }
    }

    private void OnPurchaseSuccess()
    {
        ShopController shopController = new ShopController();
        shopController.RemoveSpotShopInfo(gamePid);
        UnityEngine.Object.FindObjectOfType<TownMainView>().CheckPackageIcon();
    }

    /// <summary>
    /// Shows the postbox guide, asks PostController to refresh, fires OnNewSprite, then hides this
    /// popup.
    /// </summary>
    private void ShowPostGuideAndHide()
    {
        CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp", RENLAVO.Language.TextLoader.GetText("SYSTEM_POSTBOX_GUIDE"), string.Empty, null, "COM_OK");
        postController.RefreshPostTask();
        OnNewSprite();
        Hide();
    }

    /// <summary>
    /// Must be called before Start, which reads type to choose the shop to query.
    /// </summary>
    public void Set(PackageType type)
    {
        this.type = type;
    }

    /// <summary>
    /// Clears the price and image so the next display starts blank until the store answers.
    /// </summary>
    void OnDisable()
    {
        texture.enabled = false;
        labelBuy.text = string.Empty;
    }

    string imageUrl = string.Empty;
    string gamePid = string.Empty;
    /// <summary>
    /// Defaults to a no-op, so ShowPostGuideAndHide can invoke it when no handler was assigned.
    /// </summary>
    public Action OnNewSprite = () => { };
    PackageType type = PackageType.Default;

    /// <summary>
    /// Restore reply. Every product already owned goes through OnPurchaseSuccess with its own
    /// gamePid, then the guide shows and the popup hides. NOT_OWNED falls through to display the
    /// cached shop's first product. Any other error opens the alert, whose confirm hides the popup.
    /// </summary>
    void onIAPRestoreCB(hive.ResultAPI result, List<hive.IAPProduct> productList, List<string> iapTransactionIdList)
    {
        NetTaskManager.instance.ShowLoadingIndicator(false);
        hive.Logger.log("PackagePopupView.onIAPRestoreCB() Callback\nresult = " + result.toString() + "\n");
        
        if (result.errorCode == hive.ResultAPI.ErrorCode.NONE)
        {
            foreach (hive.IAPProduct iapProduct in productList)
            {
                gamePid = iapProduct.gamePid;
                OnPurchaseSuccess();
            }
            ShowPostGuideAndHide();
            return;
        }
        else if (result.errorCode == hive.ResultAPI.ErrorCode.NOT_OWNED)
        {
          
        }
        else
        {
            OpenAlertPopup();
            return;
        }

        // locationCode is compared upper-cased, so spot1 and SPOT1 both match. A code matching
        // neither leaves the popup without a price or image.
        if ("SPOT1".Equals(_iapShop.locationCode.ToUpper()))
        {
            SetUI(_iapShop.productList[0]);
            DataManager<ShopManager>.Instance.SetShopInfo(PackageType.Default, _iapShop.productList[0]);
        }
        else if ("SPOT2".Equals(_iapShop.locationCode.ToUpper()))
        {
            SetUI(_iapShop.productList[0]);
            DataManager<ShopManager>.Instance.SetShopInfo(PackageType.Senior, _iapShop.productList[0]);
        }
    }

    /// <summary>
    /// Shop info reply. NONE or NEED_RESTORE stores the shop in _iapShop for onIAPRestoreCB and
    /// requests a restore; any other code opens the alert.
    /// </summary>
    void onIAPShopInfoCB(hive.ResultAPI result, hive.IAPShop iapShop, int balance)
    {
        hive.Logger.log("PackagePopupView.onIAPShopInfoCB() Callback\nresult = " + result.toString() + "\n");
        hive.Logger.log("iapShop = " + (iapShop == null ? "null\n" : iapShop.toString()));
        hive.Logger.log("balance = " + balance + "\n");

        if (result.errorCode == hive.ResultAPI.ErrorCode.NEED_RESTORE || result.errorCode == hive.ResultAPI.ErrorCode.NONE)
        {
            _iapShop = iapShop;
            hive.IAP.restore(onIAPRestoreCB);
        }
        else if (result.errorCode != hive.ResultAPI.ErrorCode.NONE)
        {
            OpenAlertPopup();
            return;
        }
    }
    hive.IAPShop _iapShop;

    /// <summary>
    /// Raises the depth of every child UIPanel by 1000 and starts with an empty price label and a
    /// hidden texture. The refund guide is shown only when the language option is ko.
    /// </summary>
    public override void Start()
    {
        foreach (var panel in GetComponentsInChildren<UIPanel>())
        {
            panel.depth += 1000;
        }
        labelBuy.text = string.Empty;
        texture.enabled = false;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            NetTaskManager.instance.ShowLoadingIndicator(true);
            if (type == PackageType.Default)
            {
                hive.IAP.getShopInfo("spot1", onIAPShopInfoCB);
            }
            else if (type == PackageType.Senior)
            {
                hive.IAP.getShopInfo("spot2", onIAPShopInfoCB);
            }
        }
        else
        {
            ShopController shopController = new ShopController();
            gamePid = shopController.GetSpotShop(type).gamePid;
        }
        if (PlayerOption.GetOption(PlayerOption.Option.Lang) == "ko")
        {
            refundGuide.SetActive(true);
        }
        else
        {
            refundGuide.SetActive(false);
        }

    }

    private void SetUI(hive.IAPProduct product)
    {
        labelBuy.text = product.displayPrice;
        gamePid = product.gamePid;
        imageUrl = product.productImageUrl.Replace("\\", string.Empty).Replace("http://", string.Empty).Replace("https://", string.Empty);
        string[] urls = imageUrl.Split('/');

		imageUrl = urls[1];
        for (int i = 2; i < urls.Length; ++i)
        {
            imageUrl += '/';
            imageUrl += urls[i];
        }
        StartCoroutine(LoadProfileImage());
    }

    /// <summary>
    /// Escapes the path and prefixes the image host for the current hive zone, with REAL using one
    /// host and every other zone the sandbox host. The texture is shown and the loading indicator
    /// hidden only after the load coroutine finishes.
    /// </summary>
    IEnumerator LoadProfileImage()
    {
        string urlStr = WWW.EscapeURL(imageUrl);
        string url = string.Empty;
        if (hive.ZoneType.REAL.Equals(hive.Configuration.getZone()))
        {
            url = "https://image-glb.qpyou.cn/" + urlStr;
        }
        else
        {
            url = "https://sandbox-image-glb.qpyou.cn/" + urlStr;
        }
        yield return StartCoroutine(DDResource.LoadHiveProfileImage(url, texture));
        texture.enabled = true;
        NetTaskManager.instance.ShowLoadingIndicator(false);

    }

    /// <summary>
    /// Hides the loading indicator and shows the not-qualified alert; its confirm action hides this
    /// popup.
    /// </summary>
    private void OpenAlertPopup()
    {
        NetTaskManager.instance.ShowLoadingIndicator(false);
        CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp",
            RENLAVO.Language.TextLoader.GetText("ERROR_NOT_QUALIFIED_DES"),
            RENLAVO.Language.TextLoader.GetText("ERROR_NOT_QUALIFIED_HEADER"),
            () => { Hide(); }, "COM_OK");
    }

    public override bool OnBackPressed()
    {
        return false;
    }

    /// <summary>
    /// Opens hive promotion custom contents in VIEW mode with a fixed tag; the callback only logs
    /// the result.
    /// </summary>
    private void OnRefund()
    {
        var view = hive.PromotionCustomType.VIEW;
        string tag = "300001";
        hive.Promotion.showCustomContents(view, tag, onPromotionViewCB);
    }
    
    public void onPromotionViewCB(hive.ResultAPI result, hive.PromotionEventType promotionEventType)
    {
        hive.Logger.log("PromotionTestView.onPromotionViewCB() Callback\nresult = " + result.toString() + "\n");
    }
}
