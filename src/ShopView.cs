/*
 * Runs a shop popup with four tabs (artifact, gold, gem, potion) that share one UIGrid. Each tab
 * handler sets the grid cell width, swaps the tab buttons through SetButtonUI and rebuilds the
 * grid with SetUI from a list of ShopGemUIData. Artifact, gold and potion data come from
 * ShopController, and gem data comes from the static productList filled by the IAP shop query. On
 * Android and iPhone, Start sends that query and clears isShopInfo, and the GemUI coroutine waits
 * until onIAPShopInfoCB sets the flag again. A successful query chains into IAP.restore, whose
 * callback reports restored purchases and refreshes posts.
 */
using UnityEngine;
using System.Collections;
using RENLAVO.Language;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine.SceneManagement;
using System.IO;
using hive;


/// <summary>
/// 샵 창
/// </summary>
public class ShopView : MonoPopupBehaviour
{
   
    /// <summary>
    /// Selects the starting tab through StartWith. It is a separate enum from ShopType, which
    /// SetButtonUI and ShopController use.
    /// </summary>
    public enum TAB
    {
        ARTIFACT,
        GOLD,
        GEM,
        POTION,
    }

    public UIButton artifactButton;
    public UIButton goldButton;
    public UIButton gemButton;
    public UIButton potionButton;

    public UIButton artifactButtonOn;
    public UIButton goldButtonOn;
    public UIButton gemButtonOn;
    public UIButton potionButtonOn;

    public UIButton RefundButton;

    public UIGrid gridGem;
    public UIScrollView scrollView;
    public GameObject reFundGuide;

    private ShopController shopController = null;
    private ArtifactController artifactController = null;
    private CharController charController = null;

    /// <summary>
    /// Being static, the list persists across popup instances. It stays null until a shop query
    /// succeeds, and while it is null GemUI builds an empty grid.
    /// </summary>
    public static List<IAPProduct> productList = null;
    /// <summary>
    /// Starts true, so on other platforms, where no query is sent, GemUI does not wait.
    /// </summary>
    private bool isShopInfo = true;

    /// <summary>
    /// Passed to each shop slot and also called after a successful restore. The empty default keeps
    /// both calls valid without a subscriber.
    /// </summary>
    public Action OnNewSprite = () => { };

    /// <summary>
    /// Only Start reads this value. Its default is ARTIFACT, the first enum member, so a caller
    /// that never sets it lands on the artifact tab, or on gold if slot 0 is closed.
    /// </summary>
    public TAB StartWith
    {
        private get;
        set;
    }

    /// <summary>
    /// The controllers are created in Awake so they exist before Start picks the first tab.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        artifactButton.onClick.Add(new EventDelegate(OnArtifact));
        goldButton.onClick.Add(new EventDelegate(OnGold));
        gemButton.onClick.Add(new EventDelegate(OnGem));
        potionButton.onClick.Add(new EventDelegate(OnPotion));
        RefundButton.onClick.Add(new EventDelegate(OnRefund));

        shopController = new ShopController();
        artifactController = new ArtifactController();
        charController = new CharController();
    }

    public override void Start()
    {
        if(Application.platform == RuntimePlatform.Android||Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Cleared until onIAPShopInfoCB answers; GemUI waits on this flag, and a failed shop
            // query sets it too so the gem tab still builds.
            isShopInfo = false;
            NetTaskManager.instance.ShowLoadingIndicator(true);

            Debug.Log("HIVELOG start ShowLoadingIndicator true");
            IAP.getShopInfo("main", onIAPShopInfoCB);

        }
        // ARTIFACT falls back to gold when artifact slot 0 is not open, so the popup does not open
        // on the slot-locked alert that OnArtifact would show.
        switch (StartWith)
        {
            case TAB.ARTIFACT:
                if (artifactController.IsSlotOpen(0))
                {
                    OnArtifact();
                }
                else
                {
                    OnGold();
                }
                break;

            case TAB.GEM:
                OnGem();
                break;

            case TAB.GOLD:
                OnGold();
                break;
            case TAB.POTION:
                OnPotion();
                break;
        }
    }

    // gold gem artifact
    public void SetUI(int length , List<ShopGemUIData> shopSlotData)
    {
        // Clears the grid and builds length slots from shopSlotData, so length must not exceed the
        // list count; length 0 with null data gives an empty grid. Category 1 entries use the
        // artifact box prefab, and when the first entry is category 1 an extra humble box is
        // placed ahead of it. For example, 3 artifact entries give 4 grid children. All other
        // entries use the plain box prefab.
        DDResource.DestroyChildren(gridGem.transform);
        for (int i = 0; i < length; i++)
        {
            GameObject slot;
            if (shopSlotData[i].Category == 1)
            {
                if (i == 0)
                {
                    slot = DDResource.Instantiate(gridGem.gameObject, "Prefab/ScenePrefab/Shop/UISpriteShopHumbleBox");
                    ShopHumbleBox humbleBox = slot.GetComponent<ShopHumbleBox>();
                    ShopGemUIData data = new ShopGemUIData(ShopType.ARTIFACT, ArtifactBoxType.HUMBLE);
                    humbleBox.SetUI(data, charController.NextHumbleBoxRemainSec);
                }
                slot = DDResource.Instantiate(gridGem.gameObject, "Prefab/ScenePrefab/Shop/UISpriteShopArtifacBox");
            }
            else
            {
                slot = DDResource.Instantiate(gridGem.gameObject, "Prefab/ScenePrefab/Shop/UISpriteShopBox");

            }

            ShopGemBox shopSlot = slot.GetComponent<ShopGemBox>();

            shopSlot.SetUI(shopSlotData[i], OnGem , OnNewSprite);
        }
        // Reposition runs after all children are added, so the grid lays them out with the
        // cellWidth set by the tab handler; the scroll view then returns to its start.
        gridGem.Reposition();
        scrollView.ResetPosition();
    }


    public void OnArtifact()
    {
        if (artifactController.IsSlotOpen(0))
        {
            // Artifact cells are 380 wide, against 268 on the other tabs. Only this tab sets
            // gridGem.enabled.
            gridGem.cellWidth = 380;
            gridGem.enabled = true;
        SetButtonUI(ShopType.ARTIFACT);
        int length = shopController.GetItemCount(ShopType.ARTIFACT);
        List<ShopGemUIData> data = shopController.GetShopSlotData(ShopType.ARTIFACT);

        SetUI(length, data);
        }
        else
        {
            // A locked tab keeps the current tab and grid and only shows the stage at which the
            // slot opens.
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", 
                    string.Format(TextLoader.GetText("SHOP_ARTIFACT_SLOT1"), shopController.GetArtifactOpenStage()), null, null,"COM_OK");
            
        }
    }

    public void OnGold()
    {
        gridGem.cellWidth = 268;
        SetButtonUI(ShopType.GOLD);
        int length = shopController.GetItemCount(ShopType.GOLD);
        List<ShopGemUIData> data = shopController.GetShopSlotData(ShopType.GOLD);

        SetUI(length, data);
    }

    public void OnGem()
    {
        gridGem.cellWidth = 268;
        // Runs as a coroutine because the gem product list may still be loading.
        StartCoroutine(GemUI());
    }


    IEnumerator GemUI()
    {
        // The indicator is shown here and hidden after the wait, so every show is paired with a
        // hide even when the query has already finished.
        NetTaskManager.instance.ShowLoadingIndicator(true);
        // Polls once per frame until onIAPShopInfoCB sets isShopInfo, which it does on both
        // success and failure.
        while(!isShopInfo)
        {
            yield return null;
        }
        NetTaskManager.instance.ShowLoadingIndicator(false);

        SetButtonUI(ShopType.GEM);
        List<ShopGemUIData> slotData = new List<ShopGemUIData>();
        // The list is null when the query failed or never ran, and the tab still opens, with no
        // slots.
        if (productList == null)
        {
            SetUI(0, null);
        }
        else
        {
            int length = productList.Count;

            for (int i = 0; i < length; i++)
            {
                ShopGemUIData data = new ShopGemUIData(productList[i], ShopType.GEM);
                slotData.Add(data);
            }
             SetUI(length, slotData);
        }

        // The refund guide is shown only when the language option is "ko".
        if(PlayerOption.GetOption(PlayerOption.Option.Lang) == "ko")
        {
            reFundGuide.SetActive(true);
        }
        else{
            reFundGuide.SetActive(false);
        }

    }

    public void OnPotion()
    {
        gridGem.cellWidth = 268;
        SetButtonUI(ShopType.POTION);
        int length = shopController.GetItemCount(ShopType.POTION);
        List<ShopGemUIData> data = shopController.GetShopSlotData(ShopType.POTION);

        SetUI(length, data);
    }

    /// <summary>
    /// Shows every plain tab button and hides every highlighted one, then swaps the chosen tab's
    /// pair, so exactly one tab appears selected.
    /// </summary>
    private void SetButtonUI(ShopType type)
    {
        artifactButton.gameObject.SetActive(true);
        goldButton.gameObject.SetActive(true);
        gemButton.gameObject.SetActive(true);
        potionButton.gameObject.SetActive(true);

        artifactButtonOn.gameObject.SetActive(false);
        goldButtonOn.gameObject.SetActive(false);
        gemButtonOn.gameObject.SetActive(false);
        potionButtonOn.gameObject.SetActive(false);

        switch (type)
        {
            case ShopType.ARTIFACT:
                artifactButton.gameObject.SetActive(false);
                artifactButtonOn.gameObject.SetActive(true);
                break;
            case ShopType.GOLD:
                goldButton.gameObject.SetActive(false);
                goldButtonOn.gameObject.SetActive(true);
                break;
            case ShopType.GEM:
                gemButton.gameObject.SetActive(false);
                gemButtonOn.gameObject.SetActive(true);
                break;
            case ShopType.POTION:
                potionButton.gameObject.SetActive(false);
                potionButtonOn.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Runs after the IAP.restore started in onIAPShopInfoCB and hides the loading indicator that
    /// Start left on. NONE shows the postbox guide, fires OnNewSprite and refreshes posts;
    /// NOT_OWNED shows nothing; every other code shows the not-qualified error.
    /// </summary>
    public void onIAPRestoreCB(hive.ResultAPI result, List<IAPProduct> productList, List<string> iapTransactionIdList)
    {

		 DDDebug.Log (
                     "IAPTestView.onIAPRestoreCB() Callback\n" +
                     "result = " + result.toString () + "\n"
             );
        NetTaskManager.instance.ShowLoadingIndicator(false);
        if(result.errorCode == ResultAPI.ErrorCode.NONE)
        {
             CommonAlertPopUp.Create(
                        "Prefab/ScenePrefab/Common/UIBasicPopUp", 
                        TextLoader.GetText("SYSTEM_POSTBOX_GUIDE"), 
                        string.Empty,
                            null,
                            "COM_OK");
            
            OnNewSprite();
            new PostController().RefreshPostTask();
            Debug.Log("dev log restore true");
        }
        else if(result.errorCode == ResultAPI.ErrorCode.NOT_OWNED)
        {

        }
        else
        {
            CommonAlertPopUp.Create(
                    "Prefab/ScenePrefab/Common/UIBasicPopUp", 
                    TextLoader.GetText("ERROR_NOT_QUALIFIED_DES"), 
                    TextLoader.GetText("ERROR_NOT_QUALIFIED_HEADER"),
                        null,
                        "COM_OK");
        }

    }


    public void onIAPShopInfoCB( ResultAPI result, IAPShop iapShop, int balance ) {
         DDDebug.Log (
                     "IAPTestView.onIAPShopInfoCB() Callback\n" +
                     "result = " + result.toString () + "\n"
             );

        DDDebug.Log (
                     "iapShop = " + (iapShop == null ? "null\n" : iapShop.toString ())
             );

        // NEED_RESTORE is handled like NONE, so productList is stored and restore runs in both
        // cases, and the loading indicator stays on until onIAPRestoreCB.
        if(result.errorCode == hive.ResultAPI.ErrorCode.NONE || result.errorCode == hive.ResultAPI.ErrorCode.NEED_RESTORE)
        {
             productList = iapShop.productList;
            isShopInfo = true;
            IAP.restore (onIAPRestoreCB);
        }
        else
        {
            // Failure still sets the flag, so GemUI stops waiting and shows an empty gem tab
            // behind the error popup.
            isShopInfo = true;
            DDDebug.Log("HIVELOG shopInfo ShowLoadingIndicator false");
            NetTaskManager.instance.ShowLoadingIndicator(false);
             CommonAlertPopUp.Create(
                    "Prefab/ScenePrefab/Common/UIBasicPopUp", 
                    TextLoader.GetText("ERROR_NOT_QUALIFIED_DES"), 
                    TextLoader.GetText("ERROR_NOT_QUALIFIED_HEADER"),
                        null,
                        "COM_OK");
        }
    }

    /// <summary>
    /// Opens VIEW-type custom promotion content with the fixed id "300001"; onPromotionViewCB only
    /// logs the result.
    /// </summary>
    public void OnRefund()
    {
        PromotionCustomType type = PromotionCustomType.VIEW;
		string customType		= "300001";

        Promotion.showCustomContents (type, customType, onPromotionViewCB);
    }

    public void onPromotionViewCB( ResultAPI result, PromotionEventType promotionEventType )
    {
		hive.Logger.log (
					"PromotionTestView.onPromotionViewCB() Callback\n" +
					"result = " + result.toString () + "\n"
			);
    }
}
