/*
 * Drives the shop screens. It reads the price-policy table to list products by category, checks
 * and takes currency through the inventory, and runs purchases and gacha draws. Online requests go
 * through NetTask, and their success callbacks apply the item changes the server reports before
 * firing a stored popup callback. Offline, only Purchase does anything: it swaps currency for the
 * item locally. Gacha results are recorded in shopManager for GetNewArtifact, and artifact counts
 * are added through ArtifactController.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


public class ShopController
{
    /// <summary>
    /// Table loaders and managers are singletons captured at construction. Only the
    /// ArtifactController is a fresh instance per ShopController.
    /// </summary>
    private RENLAVO.Table.ShopPricePolicyTableLoader shopPricePolicyTableLoader = RENLAVO.Table.TableLoader<RENLAVO.Table.ShopPricePolicyTableLoader, RENLAVO.Table.ShopPricePolicyTableInfo>.Instance;
    private ShopManager shopManager = DataManager<ShopManager>.Instance;
    private InventoryManager inventoryManager = DataManager<InventoryManager>.Instance;
    private ArtifactController artifactController = new ArtifactController();
    private RENLAVO.Table.StageInfoTableLoader stageTableLoader = RENLAVO.Table.TableLoader<RENLAVO.Table.StageInfoTableLoader, RENLAVO.Table.StageInfoTableInfo>.Instance;
    /// <summary>
    /// shopType에 해당하는 아이템의 수 
    /// </summary>
    public int GetItemCount(ShopType type)
    {
        // Uses the same category filter as GetShopSlotData, so the count equals the length of that
        // list.
        int count = 0;
        for (var i = 0; i < shopPricePolicyTableLoader.Count; ++i)
        {
            if (shopPricePolicyTableLoader[i].category == (int)type)
            {
                count++;
            }
        }
        return count;
    }

    internal void RemoveSpotShopInfo(string gamePid)
    {
        shopManager.RemoveSpotShopInfo(gamePid);
    }

    public List<ShopGemUIData> GetShopSlotData(ShopType type)
    {
        List<ShopGemUIData> shopData = new List<ShopGemUIData>();
        for (var i = 0; i < shopPricePolicyTableLoader.Count; ++i)
        {	
            if (shopPricePolicyTableLoader[i].category == (int)type)
            {
                shopData.Add(new ShopGemUIData(shopPricePolicyTableLoader[i]));
            }
        }
        return shopData;
    }

    public DDError IsEnoughCurrency(ShopGemUIData uiData)
	{
		// Builds an ItemData from the product's currency type and price, and asks the inventory
		// whether that much is held.
		ItemData item = ItemFactory.Create (uiData.CurrencyType, uiData.CurrencyCount);
		if(inventoryManager.IsEnough(item)==false)
		{
			return DDError.NotEnoughCurrency;
		}
		return DDError.Success;
	}

    public void RemoveCurrency(ShopGemUIData uiData)
    {
        ItemData item = ItemFactory.Create(uiData.CurrencyType, uiData.CurrencyCount);
        inventoryManager.Remove(item);
    }
    #region 아티펙트 가챠

    public void PurchaseArtifact(ShopGemUIData uiData, Action artifactPackPopUp)
    {
        // The popup callback is stored for OnGambleSuccess. Offline, nothing is sent and the
        // callback never fires.
        OnArtifactPackPopUp = artifactPackPopUp;
        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            TryGambleTask(uiData.ProductID);
        }
    }

    /// <summary>
    /// 화폐 구매만 가능하다 
    /// </summary>
    public void Purchase(ShopGemUIData uiData, Action purchasePopUp)
    {
        OnPurchasePopUp = purchasePopUp;
        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            BuyStoreItemTask(uiData.ProductID);
        }
        else
        {
            PuchaseItem(uiData);
        }
    }

    public void PuchaseItem(ShopGemUIData uiData)
    {
        // Does not check the balance itself. IsEnoughCurrency performs that check separately.
        ItemData item = ItemFactory.Create(uiData.CurrencyType, uiData.CurrencyCount);
        inventoryManager.Remove(item);
        inventoryManager.Add(uiData.ItemIDNum, uiData.ItemCount, 0);
    }

    public void BuyStoreItemTask(int hcProductId)
    {
        BuyStoreItemReqPacket req = new BuyStoreItemReqPacket();
        BuyStoreItemReqData data = req.requestData;
        data.hcProductId = hcProductId;
        NetTask<BuyStoreItemReqPacket, BuyStoreItemResPacket> task = new NetTask<BuyStoreItemReqPacket, BuyStoreItemResPacket>();
        task.Request(req, OnPurchaseSuccess, OnPurchaseFail);
    }

    void OnPurchaseSuccess(BuyStoreItemResPacket obj)
    {
		// Removes the currency the server reports as used rather than the price shown in the UI,
		// then adds the reported asset. The popup runs after the inventory is updated.
		ItemData currency = ItemFactory.Create (obj.returnData.usedAssetData.id,obj.returnData.usedAssetData.count);
		inventoryManager.Remove (currency);

		inventoryManager.Add (obj.returnData.addedAssetData.id, obj.returnData.addedAssetData.count, 0);

        OnPurchasePopUp();
        DDDebug.Log(obj);
    }

    void OnPurchaseFail(ResponseResult obj)
    {
        DDDebug.Log(obj);
        NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code, null);
    }

    /// <summary>
    /// No-op defaults. Each purchase call overwrites them, so only the most recent callback fires.
    /// </summary>
    Action OnPurchasePopUp = () => { };
    Action OnArtifactPackPopUp = () => { };
    public void TryFreeGambleTask(Action<int> OnFreeGamble)
    {
        OnFreeGamblePopUp = OnFreeGamble;
        TryFreeGambleReqPacket req = new TryFreeGambleReqPacket();
        // This overload always draws the artifact gacha. Gift boxes use the private
        // Action<ItemData> overload.
        req.requestData.productId = ProductID.ARTIFACT_GACHAPON;
        NetTask<TryFreeGambleReqPacket, TryFreeGambleResPacket> task = new NetTask<TryFreeGambleReqPacket, TryFreeGambleResPacket>();
        task.Request(req, OnFreeGambleSuccess, OnFreeGambleFail);
    }

    Action<int> OnFreeGamblePopUp = (int s) => { };
    private void OnFreeGambleSuccess(TryFreeGambleResPacket obj)
    {
		var artifactInfo = artifactController.GetArtifactDic ();
		FreeGambleResult result = obj.returnData.gambleResult;
		// IsAcquired is evaluated before AddArtifactCount, so the flag reflects ownership before
		// this draw.
		GambleResultData res = new GambleResultData(artifactInfo[result.itemId],result,artifactController.IsAcquired(result.itemId),result.itemCount);
		shopManager.AddData (res);
        DataManager<CharManager>.Instance.NextHumbleBoxRemainSeconds = obj.returnData.usedFreeGambleData.DesTimestamp;

        artifactController.AddArtifactCount(obj.returnData.gambleResult.itemId, obj.returnData.gambleResult.itemCount);
		OnFreeGamblePopUp(obj.returnData.usedFreeGambleData.DesTimestamp);

        // A local push is scheduled only when the server reports a positive time until the next
        // free draw.
        if(obj.returnData.usedFreeGambleData.remaining_timestamp > 0)
        {
            SuspendManager.Instance.PushNotification(RENLAVO.Language.TextLoader.GetText("PRODUCT_NAME"), 
                RENLAVO.Language.TextLoader.GetText("PUSH_FREEARTIFACT"), 
                obj.returnData.usedFreeGambleData.remaining_timestamp);
        }
    }

    private void OnFreeGambleFail(ResponseResult obj)
    {
        DDDebug.Log(obj);
        NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code, null);
    }

    public void TryGambleTask(int hcProductId)
    {
        TryGambleReqPacket req = new TryGambleReqPacket();
        TryGambleReqData data = req.requestData;
        data.productId = hcProductId;
        NetTask<TryGambleReqPacket, TryGambleResPacket> task = new NetTask<TryGambleReqPacket, TryGambleResPacket>();
        task.Request(req, OnGambleSuccess, OnGambleFail);
    }

    private void OnGambleSuccess(TryGambleResPacket obj)
	{
		var artifactInfo = artifactController.GetArtifactDic ();
		var gambleResult = new Dictionary<int,int> ();
		// Tracks a running total per itemId, and each record carries the total so far. For
		// example, draws A×1, B×1, A×2 produce records with counts 1, 1 and 3.
		for(int i = 0;i<obj.returnData.gambleResult.Length;++i)
		{
			GambleResult result = obj.returnData.gambleResult [i];
			if (gambleResult.ContainsKey (result.itemId)) 
			{
				gambleResult [result.itemId] += result.itemCount;
			} 
			else 
			{
				gambleResult.Add (result.itemId, result.itemCount);
			}
			// Ownership is checked here, before any counts are added in the next loop, so repeats
			// within one pack still see the state from before the pack.
			GambleResultData res = new GambleResultData (artifactInfo [result.itemId], result, artifactController.IsAcquired (result.itemId), gambleResult [result.itemId]);
			shopManager.AddData (res);
		}

        for (int i = 0; i < obj.returnData.gambleResult.Length; ++i)
        {
            artifactController.AddArtifactCount(obj.returnData.gambleResult[i].itemId, obj.returnData.gambleResult[i].itemCount);
        }
		OnArtifactPackPopUp ();

		// The currency the server reports as used is removed after the popup callback has already
		// run.
		ItemData currency = ItemFactory.Create (obj.returnData.usedCurrencyType,obj.returnData.usedCurrencyCount);
		inventoryManager.Remove (currency);
	}

    private void OnGambleFail(ResponseResult obj)
    {
        DDDebug.Log(obj);
        NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code, null);
    }

    public List<GambleResultData> GetNewArtifact()
    {
        return shopManager.GetNewArtifact();
    }

    public void ClearNewArtifact()
    {
        shopManager.ClearList();
    }

    public bool IsOpenArtifactShop()
    {
        return shopManager.IsArtifactShopOpen();
    }

    public void OPenArtifactShop()
    {
        shopManager.OpenArtifactShop();
    }

    public bool IsFreeTicket()
    {
        return shopManager.IsFreeTicket;
    }

    public void PurchaseHunbleBox(Action<int> onComplete)
    {
        // Forwards to the public Action<int> overload, which draws the artifact gacha.
        TryFreeGambleTask(onComplete);
    }

    public string GetArtifactOpenStage()
    {
        // Returns the first stage in table order that has iFirstArtifactSlotOn set, as its
        // localized dungeon name followed by the floor number. Returns null when no stage has it
        // set.
        foreach (var item in stageTableLoader.ToList())
        {
            if (item.iFirstArtifactSlotOn == 1)
            {
                return RENLAVO.Language.TextLoader.GetText(item.dungeonName) + " " + item.floorNum;
            }
        }

        return null;
    }

    public void PurchaseGiftBox(bool isFree,Action<ItemData> onComplete)
    {
        ItemData ticket = null;
        if(isFree)
        {
            // A free draw needs one GIFTBOX_FREE ticket. A paid draw needs the currency type and
            // amount set in the config options.
            ticket = ItemFactory.Create(GameItemType.GIFTBOX_FREE, 1);
        }
        else
        {
            ticket=ItemFactory.Create(ConfigManager.Instance.Option.giftBoxCurrencyType, ConfigManager.Instance.Option.giftBoxCurrencyAmount);
        }
        
        if (inventoryManager.IsEnough(ticket))
        {
            // With enough tickets but network mode off, no request is sent and onComplete is never
            // called.
            if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
            {
                if(isFree)
                {
                    TryFreeGambleTask(onComplete);
                }
                else
                {
                    // Passing an Action<ItemData> selects the private gift-box overload, not
                    // TryGambleTask(int).
                    TryGambleTask(onComplete);
                }
            }
        }
        else
        {
            onComplete(null);
        }
    }
    
    private void TryGambleTask(Action<ItemData> onComplete)
    {
        TryGambleReqPacket req = new TryGambleReqPacket();
        TryGambleReqData data = req.requestData;
        data.productId = ProductID.GIFT_BOX_GACHAPON;
        NetTask<TryGambleReqPacket, TryGambleResPacket> task = new NetTask<TryGambleReqPacket, TryGambleResPacket>();
        task.Request(req,
            (res) =>
            {
                // Only the first entry of gambleResult is granted and returned. On failure, the
                // callback gets null before the alert is shown.
                inventoryManager.Remove(res.returnData.usedCurrencyType, res.returnData.usedCurrencyCount);
                RewardData reward = new RewardData(res.returnData.gambleResult[0]);
                reward.RewardingItem();
                onComplete(ItemFactory.Create(res.returnData.gambleResult[0].itemId, res.returnData.gambleResult[0].itemCount));
            },
            (res) =>
            {
                onComplete(null);
                NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", res.msg, res.code, null);
            });
    }

    private void TryFreeGambleTask(Action<ItemData> onComplete)
    {
        TryFreeGambleReqPacket req = new TryFreeGambleReqPacket();
        req.requestData.productId = ProductID.GIFT_BOX_GACHAPON;
        NetTask<TryFreeGambleReqPacket, TryFreeGambleResPacket> task = new NetTask<TryFreeGambleReqPacket, TryFreeGambleResPacket>();
        task.Request(req,
            (res) =>
            {
                // Type 1 consumes a free gift-box ticket and records the next charge time. Type 2
                // consumes a free artifact item, schedules a push notification and records the
                // next humble-box time. Any other type removes nothing but still grants the
                // reward.
                if(res.returnData.usedFreeGambleData.type == 1)
                {
                    inventoryManager.Remove(GameItemType.GIFTBOX_FREE, 1);
                    DataManager<CharManager>.Instance.NextChargeGiftBoxTicketSeconds = res.returnData.usedFreeGambleData.DesTimestamp;
                }
                else if(res.returnData.usedFreeGambleData.type == 2)
                {
                    inventoryManager.Remove(GameItemType.FREE_ARTIFACT, 1);
                    if (res.returnData.usedFreeGambleData.remaining_timestamp > 0)
                    {
                        SuspendManager.Instance.PushNotification(RENLAVO.Language.TextLoader.GetText("PRODUCT_NAME"),
                        RENLAVO.Language.TextLoader.GetText("PUSH_FREEARTIFACT"),
                        res.returnData.usedFreeGambleData.remaining_timestamp);
                    }

                    DataManager<CharManager>.Instance.NextHumbleBoxRemainSeconds = res.returnData.usedFreeGambleData.DesTimestamp;
                }

                RewardData reward = new RewardData(res.returnData.gambleResult);
                reward.RewardingItem();
                onComplete(ItemFactory.Create(res.returnData.gambleResult.itemId, res.returnData.gambleResult.itemCount));
            },
            (res) =>
            {
                onComplete(null);
                NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", res.msg, res.code, null);
            });
    }

    /// <summary>
    /// Looks up the spot-shop product that the shop manager holds for the given package type.
    /// </summary>
    public hive.IAPProduct GetSpotShop(PackagePopupView.PackageType type)
    {
        return shopManager.GetSpotShopInfo(type);
    }
    #endregion
}
