/*
 * Shows a detail popup for one item: its sprite, its name and the items it can be crafted into,
 * plus dungeon and make buttons whose visibility depends on PopupType. MakeCraftItems resets the
 * layout through UIClear on each call, records the item for the dungeon shortcut, and repositions
 * the button row afterward.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDetailPopup : MonoPopupBehaviour {

	private ForgeController forgeController;
	private InventoryController invenController;
	#region UI_VAL
	public UISprite materialSprite;

	public UILabel materialName;

	public UIGrid craftItemGrid;

	public UIGrid buttonGrid;

	public UILabel noCraftItemLabel;

	public UISprite backgroundSprite;

	public UIButton makeButton;

	public UIButton dungeonButton;
	#endregion

	private int curItemID;
	public enum PopupType
	{
		Material,
		Craft
	}

	/// <summary>
	/// Defaults to a no-op, so the make button does nothing until SetAction supplies a handler.
	/// </summary>
	private System.Action onMake = () => { };

	protected override void Awake()
	{
		base.Awake();
		makeButton.onClick.Add(new EventDelegate(MakeButtonClick));
		dungeonButton.onClick.Add(new EventDelegate(DungeonButtonClick));
		UIClear();
	}

	public void SetAction(System.Action action)
	{
		onMake = action;
	}

	public void SetInfo(ItemBaseUIData itemInfo, PopupType type)
	{
		materialSprite.spriteName = itemInfo.ResName;
		materialName.text = itemInfo.ItemName;
		MakeCraftItems(itemInfo.ItemID, type);
	}
	
	public void MakeCraftItems(int materialID, PopupType type)
	{
		UIClear();
		// Kept for DungeonButtonClick, which opens the shortcut popup for this item.
		curItemID = materialID;
		forgeController = new ForgeController();
		DDResource.DestroyChildren(craftItemGrid.transform);
		
		List<ItemBaseUIData> items = new List<ItemBaseUIData>();
		items = forgeController.GetPossibleCraftItem(materialID);
		
		for (int i=0; i<items.Count; i++) 
		{
			GameObject newItem = DDResource.Instantiate(craftItemGrid.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems", null, false);
			InventoryItem iv = newItem.GetComponent<InventoryItem>();
			iv.SetItemSize(80);
			iv.SetItem(items[i], InventoryItem.ItemType.basic);
			// Removes the icon's onClick delegates, so clicks on these listed items run nothing
			// from that list.
			iv.GetComponent<UIButton>().onClick.Clear();
		}
		
		if(items.Count == 0) 
		{
			noCraftItemLabel.gameObject.SetActive(true);
		}
		
		craftItemGrid.GetComponent<UIGrid>().Reposition();
		craftItemGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

		switch(type)
		{
		// Material shows the dungeon button only for stage reward items and the make button only
		// for items found in the craft table.
		case PopupType.Material:
			if(new DungeonController().IsStageRewardItem(materialID))
			{
				dungeonButton.gameObject.SetActive(true);
			}
			if(new ForgeController().IsItemInCraftTable(materialID))
			{
				makeButton.gameObject.SetActive(true);
			}
			break;
		case PopupType.Craft:
			// Craft shrinks the background from the 504 that UIClear restores.
			backgroundSprite.height = 400;
			break;
		}

		// Repositioned after the toggles above so the button row reflects which buttons are shown.
		buttonGrid.Reposition();
	}

	private void UIClear()
	{
		dungeonButton.gameObject.SetActive(false);
		makeButton.gameObject.SetActive(false);
		noCraftItemLabel.gameObject.SetActive(false);
		backgroundSprite.height = 504;
	}

	private void MakeButtonClick()
	{
		// Hides this popup before running the make action.
		this.Hide();
		onMake();
	}

	private void DungeonButtonClick()
	{
		PlaySoundCloseButton();
		DungeonShortcutPopup popup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Quest/UIDungeonShortcutPopUp", GameObject.FindObjectOfType<UIRoot>().transform) as DungeonShortcutPopup;
		popup.SetInfo(curItemID);
	}
}
