/*
 * Fills a craft-complete popup. SetInfo shows the finished item's sprite and localized name and
 * plays the craft sound. Through MakeCraftItem it lists in a grid the items that can be crafted
 * from that finished item, showing a fallback label when there are none.
 */
using System.Collections.Generic;
using UnityEngine;
using RENLAVO.Language;

public class CompletePopUpView : MonoPopupBehaviour {

	public UISprite itemSprite;

	public UISprite classSprite;

	public UIGrid craftItemGrid;

	public UILabel itemNameLabel;

	public UILabel noCraftItemLabel;

	public ForgeController forgeController;

	public void SetInfo(CraftItemUIData itemUIData)
	{
		// Created before MakeCraftItem runs, since that method reads it.
		forgeController = new ForgeController();
		DDDebug.Log(itemUIData.iDnum);
		MakeCraftItem(itemUIData.RwdItemID);
		itemSprite.spriteName = itemUIData.ItemResName;
		itemNameLabel.text = TextLoader.GetText(itemUIData.ItemName);
		SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Craft");
	}

	public void MakeCraftItem(int materialID)
	{
		DDResource.DestroyChildren(craftItemGrid.transform);
		// Hidden first so a refill that finds items leaves no stale empty-state label.
		noCraftItemLabel.gameObject.SetActive(false);

		List<ItemBaseUIData> items = new List<ItemBaseUIData>();
		items = forgeController.GetPossibleCraftItem(materialID);

		for (int i=0; i<items.Count;i++) {
			GameObject newItem = DDResource.Instantiate(craftItemGrid.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems", null, false);
			InventoryItem iv = newItem.GetComponent<InventoryItem>();
			iv.SetItemSize(90);
			iv.SetItem(items[i], InventoryItem.ItemType.basic);
		}
		if(items.Count == 0) {
			noCraftItemLabel.gameObject.SetActive(true);

		}

		craftItemGrid.GetComponent<UIGrid>().Reposition();
		craftItemGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	

}
