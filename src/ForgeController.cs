/*
 * Looks up recipes in the craft table and their reward items in the item table to build UI data,
 * and checks whether a recipe can be crafted: materials, inventory room and the recipe's fee.
 * MakeItem stores a completion callback. With network mode on it sends a craft request, and
 * OnSuccess applies the server's result to the inventory before calling back. Otherwise CreateItem
 * changes the inventory locally. CreatePossible and CreateItem run the same three checks in the
 * same order. The forge upgrade section reads the cost row for the current forge level and spends
 * it through the inventory.
 */
using UnityEngine;
using System.Collections.Generic;
using RENLAVO.Table;
using RENLAVO.Util;

public class ForgeController {

	private CraftTableLoader craftTableLoader = CraftTableLoader.Instance;
	private TableLoader<ItemTableLoader, ItemTableInfo> itemTableLoader = ItemTableLoader.Instance;

	private InventoryManager inventoryManager = InventoryManager.Instance;
	/// <summary>
	/// Used for whole-inventory counts: total stack count and slot capacity.
	/// </summary>
	private InventoryController inventoryController = new InventoryController ();

	public int craftItemCount {
		get{
			return craftTableLoader.Count;
		}
	}

	public List<CraftUIData> GetCraftUIData(){
		List<CraftUIData> craftList = new List<CraftUIData> ();

		// Walks the recipes by position, not by ID, so the list follows the craft table's order.
		for(int i=0; i<craftTableLoader.Count; i++){
			craftList.Add(new CraftUIData(craftTableLoader[i]));
		}
		return craftList;
	}

	/// <summary>
	/// count is a position in the craft table, not a recipe ID; GetItemUIData below takes the ID
	/// instead.
	/// </summary>
	public CraftItemUIData GetItemUIDataFromCount(int count){
		return new CraftItemUIData (craftTableLoader[count], itemTableLoader.GetInfo(craftTableLoader[count].iRewItemType));
	}

	/// <summary>
	/// Returns the category of the reward item of the recipe at position count.
	/// </summary>
	public ItemCategoryType CraftType(int count) {
		return itemTableLoader.GetInfo (craftTableLoader [count].iRewItemType).eCategory;
	}


	public CraftItemUIData GetItemUIData(int iDnum){
		return new CraftItemUIData (craftTableLoader.GetInfo(iDnum), itemTableLoader.GetInfo(craftTableLoader.GetInfo(iDnum).iRewItemType));
	}


	public CraftItemUIData GetCraftItemUIData(int itemID){
		// Linear search by reward item; the first matching recipe wins, and null is returned when
		// no recipe produces itemID.
		for(int i =0; i <craftTableLoader.Count; i++){
			int craftItemID = craftTableLoader[i].iRewItemType;
			if(craftItemID == itemID)
			{
				return new CraftItemUIData (craftTableLoader.GetInfo(craftTableLoader[i].ID), itemTableLoader.GetInfo(craftTableLoader.GetInfo(craftTableLoader[i].ID).iRewItemType));
			}
		}
		return null;
	}

	/// <summary>
	/// Same search as GetCraftItemUIData, reporting only whether a match exists.
	/// </summary>
	public bool IsItemInCraftTable(int itemID){
		for(int i =0; i <craftTableLoader.Count; i++){
			int craftItemID = craftTableLoader[i].iRewItemType;
			if(craftItemID == itemID)
			{
				return true;
			}
		}
		return false;
	}

	public ItemBaseUIData GetItemBaseData(int iDnum, int count = 1){
		return new ItemBaseUIData(itemTableLoader.GetInfo(iDnum), count);
	}

	public void MakeItem(int craftId, System.Action craftCompltePopUp){
		// Stored in a field so OnSuccess can reach it when the server answers; a second MakeItem
		// before then replaces it.
		OnCraftCompleteCallback = craftCompltePopUp;
        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            MakeItemTask(craftId);
        }
        else
        {
			// uid 0 is passed because no server assigns one offline; the callback runs once
			// CreateItem returns, whatever DDError it gives.
			CreateItem(craftId,0 );
			OnCraftCompleteCallback();
        }
	}

	/// <summary>
	/// Starts as a no-op so it can be invoked before MakeItem has set it.
	/// </summary>
	System.Action OnCraftCompleteCallback = () =>{};

	public void MakeItemTask(int craftId){
		MakeItemReqPacket reqPacket = new MakeItemReqPacket ();
		MakeItemReqData data = reqPacket.requestData;
		data.craftId = craftId;
		// The reward item ID is taken from the local craft table and sent with the recipe ID.
		data.itemId = craftTableLoader.GetInfo (craftId).iRewItemType;

		NetTask<MakeItemReqPacket, MakeItemResPacket> task = new NetTask<MakeItemReqPacket, MakeItemResPacket>();
		task.Request (reqPacket, OnSuccess, OnFail);
	}

	/// <summary>
	/// Logs and shows the network alert; OnCraftCompleteCallback is not invoked on failure.
	/// </summary>
	void OnFail (ResponseResult obj)
	{
		DDDebug.Log (obj);
		NetworkAlertPopUp.Create ("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
	}


	void OnSuccess (MakeItemResPacket obj)
	{
		DDDebug.Log (obj);
		// The server decides the reward's ID, count and uid; the item is built from the item table
		// row for that ID.
		inventoryManager.Add(ItemFactory.Create(itemTableLoader.GetInfo (obj.returnData.rewardItem.item_id),obj.returnData.rewardItem.item_count, obj.returnData.rewardItem.item_uid));

		for(int i =0; i< obj.returnData.usedItemGroup.Length; i++){
			DDDebug.Log("material uid : " + obj.returnData.usedItemGroup [i].item_uid);
			// Each used material is removed by its server uid and count, not by table ID.
			inventoryManager.Remove(obj.returnData.usedItemGroup [i].item_uid, obj.returnData.usedItemGroup[i].item_count);
		}

		ItemData currencyData = ItemFactory.Create(obj.returnData.usedAssetData.id, obj.returnData.usedAssetData.count);
		// The spent asset reported by the server is removed as the craft fee.
		inventoryManager.Remove(currencyData);
		OnCraftCompleteCallback();
	}


	/// <summary>
	/// Checks in order and returns the first failure: NotEnoughItem, then InventoryOverflow, then
	/// NotEnoughCurrency. It changes nothing.
	/// </summary>
	public DDError CreatePossible(int idNum){
		CraftTableInfo craftTableInfo = craftTableLoader.GetInfo (idNum);

		int materialCount = AllMaterialCount (idNum);

		foreach(RENLAVO.Table.ItemInfo item in craftTableInfo.item){
			// Recipe slots with idNum 0 are empty and skipped.
			if (item.idNum == 0)
				continue;
			if (!inventoryManager.IsEnough (item.idNum, item.count)) {
				return DDError.NotEnoughItem;
			}
		}

		if (IsInventoryFull (materialCount) == DDError.InventoryOverflow) {
			return DDError.InventoryOverflow;
		}

		// The fee is an ItemData of item 101 whose count is the recipe's iGoldFee, checked like
		// any other item.
		ItemData cost = ItemFactory.Create (101, craftTableInfo.iGoldFee);
		if (!inventoryManager.IsEnough (cost)) {
			return DDError.NotEnoughCurrency;
		}

		return DDError.Success;
	}

	/// <summary>
	/// True as soon as any recipe passes every CreatePossible check; it runs the full checks for
	/// each recipe until one succeeds.
	/// </summary>
	public bool IsNewItem(){
		for(int i = 0; i<craftTableLoader.Count; i++){
			if (CreatePossible (craftTableLoader [i].ID) == DDError.Success)
				return true;
		}
		return false;

	}

	public string GetResName(int iDnum){
		return itemTableLoader.GetInfo (iDnum).strResName;
	}
	#region Upgrade
	public int Level {get{ return ForgeManager.Instance.Level;}}

	public ItemBaseUIData UpgradeCost {
		get{
			// The cost row is keyed by the current forge level; a missing row means there is no
			// further level.
			ForgeUpgradeCostTableInfo upgradeTableInfo = RENLAVO.Table.ForgeUpgradeCostTableLoader.Instance.GetInfo (Level);

			if (upgradeTableInfo == null)
				return null;
			
			return new ItemBaseUIData (ItemFactory.Create (upgradeTableInfo.ID, upgradeTableInfo.iUpgradeCost));
		}
	}

	public DDError UpgradeLevel(){
		ForgeUpgradeCostTableInfo upgradeTableInfo = RENLAVO.Table.ForgeUpgradeCostTableLoader.Instance.GetInfo (Level);
		if (upgradeTableInfo == null)
			return DDError.MaxLevel;
		ItemData upgradeCost = ItemFactory.Create (upgradeTableInfo.ID, upgradeTableInfo.iUpgradeCost);
		if (upgradeCost == null)
			return DDError.MaxLevel;
		// Remove returning true means the cost was taken; only then is the forge level raised, so
		// a failed payment leaves the level unchanged.
		if (DataManager<InventoryManager>.Instance.Remove (upgradeCost)) {
			ForgeManager.Instance.UpgradeLevel ();
			return DDError.Success;
		}

		return DDError.NotEnoughCurrency;
	}

	#endregion
	public List<ItemData> MaterialList{
		get { return inventoryManager.Select (ItemCategoryType.Material); }
	}

	public List<ForgeItemUIData> GetForgeList(ItemCategoryType category){
		List<ForgeItemUIData> result = new List<ForgeItemUIData>();

		for(int i=0;i<craftTableLoader.Count;i++){
			int uid = craftTableLoader [i].iRewItemType;
			// Category is compared with ==, so only recipes whose reward category equals category
			// exactly are listed.
			if (itemTableLoader.GetInfo (uid).eCategory == category) {
				result.Add(new ForgeItemUIData(craftTableLoader[i]));
			}
		}
		return result;
	}
	public List<ItemBaseUIData> GetMaterialList(int idNum){
		CraftTableInfo craftTableInfo = craftTableLoader.GetInfo (idNum);

		List<ItemBaseUIData> result = new List<ItemBaseUIData>();
		// Every recipe slot is returned, including idNum 0 slots; GetPossibleItemCount stops at
		// the first non-positive ID.
		foreach(RENLAVO.Table.ItemInfo itemNum in craftTableInfo.item){
			ItemTableInfo itemTableInfo = itemTableLoader.GetInfo (itemNum.idNum);
			result.Add(new ItemBaseUIData(itemTableInfo, itemNum.count));
		}
		return result;
	}

	/// <summary>
	/// Counts recipes in a category whose materials are all in the inventory; unlike CreatePossible
	/// it checks neither the fee nor inventory room.
	/// </summary>
	public int GetPossibleItemCount(ItemCategoryType category){
		List<ForgeItemUIData> forgeList = GetForgeList (category);

		int count = 0;

		foreach(ForgeItemUIData forge in forgeList){
			List<ItemBaseUIData> materialList = GetMaterialList (forge.ItemID);
			bool isPossible = true;
			foreach(ItemBaseUIData m in materialList){
				// A non-positive ID ends the check with isPossible unchanged, so later slots are
				// ignored.
				if(m.ItemID<= 0)
					break;
				isPossible = inventoryManager.IsEnough (m.ItemID, m.Count);
				if(!isPossible)
					break;
			}

			if(isPossible)
				count++;
		}
		return count;
	}

	public int Materialcount(int idNum){
		return inventoryController.GetItemCount (idNum);
	}

	/// <summary>
	/// Same checks as CreatePossible, then spends materials and fee and adds one reward item
	/// carrying uid.
	/// </summary>
	public DDError CreateItem(int idNum, long uid){
		DDDebug.Log ("craftId : " +idNum);
		CraftTableInfo craftTableInfo = craftTableLoader.GetInfo (idNum);

		int materialCount = AllMaterialCount (idNum);
		DDDebug.Log ("materialCount : " + materialCount);
		foreach(RENLAVO.Table.ItemInfo item in craftTableInfo.item){
			if (item.idNum == 0)
				continue;
			if (!inventoryManager.IsEnough (item.idNum, item.count)) {
				return DDError.NotEnoughItem;
			}
		}

		if (IsInventoryFull (materialCount) == DDError.InventoryOverflow) {
			return DDError.InventoryOverflow;
		}

		ItemData cost = ItemFactory.Create (101, craftTableInfo.iGoldFee);
		if (!inventoryManager.IsEnough (cost)) {
			return DDError.NotEnoughCurrency;
		}

		// Removal happens only after all checks pass, so a failed check leaves the inventory
		// untouched.
		foreach(RENLAVO.Table.ItemInfo item in craftTableInfo.item){
			DDDebug.Log ("idNum : " + item.idNum);
			if(item.idNum != 0)
				inventoryManager.Remove(item.idNum, item.count);
		}

		DDDebug.Log ("cost : " + cost);
		inventoryManager.Remove (cost);

		// The reward always has count 1.
		ItemData equipment = ItemFactory.Create (itemTableLoader.GetInfo(craftTableInfo.iRewItemType), 1, uid);

		// Materials and fee are already removed by this point, whatever Add returns.
		if (inventoryManager.Add (equipment)) {
			return DDError.Success;
		}
		return DDError.InventoryOverflow;
	}
		
	public List<ItemBaseUIData> GetPossibleCraftItem (int materialID)
	{
		// Select returns the recipes that use materialID; a null result gives an empty list.
		List<CraftTableInfo> craftInfoList = craftTableLoader.Select (materialID);
		List<ItemBaseUIData> result = new List<ItemBaseUIData> ();

		if (craftInfoList == null)
			return result;

		craftInfoList.ForEach (t => {
			result.Add (new ItemBaseUIData(itemTableLoader.GetInfo(t.iRewItemType), 1));
		});

		return result;
	}

	public DDError IsInventoryFull(int materialCount){
		// Assumes each material unit used frees a slot and the reward takes one. Example: 48 used,
		// 3 material units, so 48 − 3 + 1 = 46, which fits a MaxSlot of 50.
		int count = inventoryController.Count - materialCount+1;
		if( count > inventoryController.MaxSlot)
			return DDError.InventoryOverflow;

		return DDError.Success;
	}

	public int AllMaterialCount(int iDnum){
		CraftTableInfo craftTableInfo = craftTableLoader.GetInfo (iDnum);

		int count = 0;
		// Sums the count of every slot, including idNum 0 slots, unlike the checks that skip them.
		for (int i = 0; i < craftTableInfo.item.Length; i++) {
			count += craftTableInfo.item[i].count;
		}

		return count;
	}
}
