/*
 * Gives a thin layer over the InventoryManager singleton for UI use: slot capacity, currencies,
 * change events, sell prices, lists of item UI data and the inventory level upgrade. Selling and
 * upgrading either call the server through NetTask, when network mode is on, or change the
 * inventory locally. Success handlers apply the server's returned amounts and then call the
 * caller's callback. Prices and upgrade costs come from the item and inventory tables.
 */
using UnityEngine;
using RENLAVO.Table;
using RENLAVO.Util;
using System.Collections.Generic;

public class InventoryController {

	InventoryManager inventoryManager = InventoryManager.Instance;
	TableLoader<ItemTableLoader, ItemTableInfo> itemTableLoader = ItemTableLoader.Instance;

	/// <summary>
	/// Set by OnSellItem and called by OnSuccess; starts as a no-op.
	/// </summary>
	System.Action OnSellItemCallback = () =>{};

	#region Level
	public int MaxSlot { get { return inventoryManager.Max; } } 

	public int Level{ get { return inventoryManager.Level; } }

	public int NextLevelMaxSlot {
		get{
			// Reads the next level's row. Example: at Level 3 this reads row 4; with no such row
			// the current MaxSlot is returned.
			InventoryTableInfo info = InventoryTableLoader.Instance.GetInfo (Level + 1);
			if (info == null) {
				return MaxSlot;
			}

			return info.slotCount;
		}
	}

	public int Count { get { return inventoryManager.Count; } }

	#endregion

	#region Currency
	public CurrencyData Gold { get { return inventoryManager.Gold; } }
	public CurrencyData Star { get { return inventoryManager.Heart; } }
	public CurrencyData Energy { get { return inventoryManager.Potion; } }
	public CurrencyData Gem { get { return inventoryManager.Crystal; } }
	public CurrencyData Ticket { get { return inventoryManager.ThombTicket; } }
	public CurrencyData GiftBoxTicket { get { return inventoryManager.GiftBoxTicket; } }
	public CurrencyData ArtifactTicket { get { return inventoryManager.ArtifactTicket; } }

	#endregion

	#region IsFull
	public bool IsFull{
		// Count equal to Max already counts as full.
		get{ return inventoryManager.Count >= inventoryManager.Max; }
	}

	#endregion

	#region Item General
	public void SetOnChange(InventoryManager.InvenDelegate action){
		// Each SetOnChange should be paired with RemoveOnChange with the same delegate, or the
		// manager keeps the handler.
		inventoryManager.OnChange += action;
	}

	public void RemoveOnChange(InventoryManager.InvenDelegate action){
		inventoryManager.OnChange -= action;
	}

	#endregion

	#region Derived from slot level
	public int GetMaxLevel(){
		// The maximum level equals the number of rows in the inventory table.
		return InventoryTableLoader.Instance.Count;
	}

	//판매가격
	public ItemData GetSellPrice(int idNum){
		ItemTableInfo itemInfo = itemTableLoader.GetInfo (idNum);
		// Unit price for one item: an ItemData of item 101 with iSellPrice as its count.
		return ItemFactory.Create(101, itemInfo.iSellPrice);
	}

	public ItemData GetSellPrice(long uid){
		ItemData itemData = inventoryManager.GetItem (uid);
		return GetSellPrice (itemData.IdNum);
	}

	public int GetPrice(long uid){
		ItemData itemData = inventoryManager.GetItem (uid);
		ItemTableInfo itemInfo = itemTableLoader.GetInfo (itemData.IdNum);
		return itemInfo.iSellPrice;
	}

	public void SellItem(long uid, int count, System.Action<DDError> callback){
		// A zero uid or count returns without calling callback.
		if(uid == 0 || count == 0){
			return;
		}
		if(callback==null)
		{
			callback = (DDError res)=>{
			};
		}
		// The price is taken before removal, since after removal the uid may no longer resolve.
		ItemData sellPrice = GetSellPrice(inventoryManager.GetItem(uid).IdNum);
		DDDebug.Log ("IDNum : " +sellPrice.IdNum);
		
		if(inventoryManager.Remove(uid, count)){
			// Unit price times count; example: iSellPrice 30 selling 4 adds 120. uid 0 is passed
			// for the added currency.
			inventoryManager.Add(sellPrice.IdNum, sellPrice.Count * count, 0);
			callback(DDError.Success);
		}else{
			// Remove returned false, so nothing is added.
			callback(DDError.MaxCurrency);
		}
	}

	/// <summary>
	/// The default ORs five categories together and passes the combination to Select.
	/// </summary>
	public List<ItemBaseUIData> GetInventoryList(ItemCategoryType category = ItemCategoryType.Potion| ItemCategoryType.Material| ItemCategoryType.Weapon|ItemCategoryType.Armor|ItemCategoryType.Accessory){
		List<ItemBaseUIData> result = new List<ItemBaseUIData> ();

		List<ItemData> filteredList = inventoryManager.Select(category);
		
		foreach(ItemData item in filteredList){
			result.Add (new ItemBaseUIData(item));
		}
		return result;
	}

	public ItemBaseUIData GetInventoryUIData(long uid)
	{
		ItemData data= inventoryManager.GetItem(uid);
		// An unknown uid yields null rather than throwing.
		if(data != null)
		{
			return new ItemBaseUIData(data);				
		}

		return null;
	}

	public ItemBaseUIData GetItemUIData(int uid, int count = 0)
	{
		// uid is used as an item table key here, not an inventory uid; a missing row yields null.
		ItemTableInfo tableInfo = itemTableLoader.GetInfo(uid);

		if(tableInfo != null)
		{
			return new ItemBaseUIData(tableInfo, count);				
		}

		return null;
	}

	public int GetItemCount(int idNum){
		List<ItemData> selectedItemList = InventoryManager.Instance.Select (idNum);
		int total = 0;
		// Sums across every stack with this idNum; example: stacks of 5 and 3 give 8.
		selectedItemList.ForEach(item=>{total += item.Count;});

		return total;
	}

	#endregion

	#region UpgradeLevel
	public void UpgradeLevel(System.Action<DDError> onComplete){
		// Level is compared with the row count, so at the last row no upgrade is attempted.
		if(InventoryManager.Instance.Level >= InventoryTableLoader.Instance.Count){
			onComplete(DDError.MaxLevel);
			return;
		}

		// The cost row is the current level's, not Level+1, and is read before the level changes.
		InventoryTableInfo requestInventoryInfo = InventoryTableLoader.Instance.GetInfo (InventoryManager.Instance.Level);

		// Every cost is checked before anything is removed or requested, so a shortage changes
		// nothing.
		foreach(ItemInfo item in requestInventoryInfo.items)
		{
			if(item.idNum == 0)
				continue;
			
			ItemData cost = ItemFactory.Create(item.idNum, item.count);
			if (!inventoryManager.IsEnough(cost)){
				onComplete(DDError.NotEnoughItem);
				return;
			}
		}

        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            UpgradeInventoryTask(onComplete);
        }
        else
        {

            // Offline the level is raised first, then the costs captured above are removed.
            inventoryManager.UpgradeLevel();

            foreach (ItemInfo item in requestInventoryInfo.items)
            {
                if (item.idNum == 0)
                    continue;

                ItemData cost = ItemFactory.Create(item.idNum, item.count);
                inventoryManager.Remove(cost);
            }

            onComplete(DDError.Success);
        }
	}

	void UpgradeInventoryTask(System.Action<DDError> onComplete)
	{
		// The request carries no data; the server decides cost and new level.
		UpgradeInventoryReqPacket reqPacket = new UpgradeInventoryReqPacket ();

	
		NetTask<UpgradeInventoryReqPacket, UpgradeInventoryResPacket> task = new NetTask<UpgradeInventoryReqPacket, UpgradeInventoryResPacket>();
		task.Request (reqPacket, 
			(UpgradeInventoryResPacket res) => {
				ItemData cost = ItemFactory.Create(res.returnData.usedAssetData.id, res.returnData.usedAssetData.count);
				// The server-reported used asset is removed, and the level is set to the server's
				// value rather than incremented.
				inventoryManager.Remove(cost);
				inventoryManager.SetLevel(res.returnData.level);
				onComplete(DDError.Success);
			
			}, 
			(ResponseResult res) => {
				// onComplete runs before the alert is shown.
				onComplete(DDError.Fail);
				NetworkAlertPopUp.Create ("Prefab/ScenePrefab/Common/UINetworkAlertPopup", res.msg, res.code);
			}
		);
	}
		
	public List<ItemBaseUIData> GetUpgradeMaterialList()
	{
		InventoryTableInfo tableLoader = InventoryTableLoader.Instance.GetInfo (inventoryManager.Level);
		List<ItemBaseUIData> result = new List<ItemBaseUIData>();

		foreach(ItemInfo item in tableLoader.items){
			if(item.idNum == 0 )
				continue;
			ItemTableInfo iteminfo = itemTableLoader.GetInfo(item.idNum);
			result.Add(new ItemBaseUIData(iteminfo, item.count));
		}
		return result;
	}

	#endregion

	#region Currency Increase
	public void Increase(TypeCurrency type, int count){
		// The currency enum value is used directly as the item ID; uid 0.
		inventoryManager.Add ((int)type, count, 0);
	}

	#endregion
	public void CompareAssetData (AssetNetData[] assetData)
	{
		// Only logs each entry; the inventory is not changed.
		for(int i =0; i< assetData.Length; i++){
			DDDebug.Log ("AssetData : " + assetData [i]);

		}
	}


	public void OnSellItem(int itemId, int count, long itemUid,  System.Action sellItemCallback)
	{
		// Overwrites any pending callback; a second sell before the first answer shares the latest
		// one.
		OnSellItemCallback = sellItemCallback;
        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            SellItemTask(itemId, count, itemUid);
        }
        else
        {

            // Offline only the callback runs; SellItem is the path that changes the inventory
            // locally.
            OnSellItemCallback();
        
        }
	}

	public void SellItemTask(int itemId, int count, long itemUid)
	{
		SellItemReqPacket reqPacket = new SellItemReqPacket ();

		SellItemReqData data = reqPacket.requestData;

		data.itemId = itemId;
		data.itemCount = count;
		data.itemUid = itemUid;

		NetTask<SellItemReqPacket, SellItemResPacket> task = new NetTask<SellItemReqPacket, SellItemResPacket>();
		task.Request (reqPacket, OnSuccess, OnFail);
	}

	void OnSuccess (SellItemResPacket obj)
	{
		// The server's uid and count decide what is removed, and the asset it reports is added.
		inventoryManager.Remove (obj.returnData.sellItem.item_uid, obj.returnData.sellItem.item_count);
		inventoryManager.Add (obj.returnData.addedAssetData.id, obj.returnData.addedAssetData.count, 0);
		OnSellItemCallback();
		DDDebug.Log (obj);
	}

	/// <summary>
	/// Logs and alerts; OnSellItemCallback is not called on failure.
	/// </summary>
	void OnFail (ResponseResult obj)
	{
		DDDebug.Log (obj);
		NetworkAlertPopUp.Create ("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
	}
}
