/*
 * Shows a popup for one item with two grids: the materials its recipe needs and the items it can
 * be crafted into. SetInfo keeps a stack of visited items so the back button can return to the
 * previous one, and OnDisable empties that stack when the popup is disabled. Each new icon gets a
 * short rotation tween when it is spawned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreateItemView : MonoPopupBehaviour {

	private ForgeController forgeController;

	private InventoryController invenController;

	#region UI_VAL
	public UISprite itemSprite;

	public UISprite itemPreviewSprite;

	public GameObject craftItemArrow;

	public GameObject metarialItemArrow;

	public UILabel itemName;

	public UILabel materialInfo;

	public UIGrid craftItemGrid;

	public UIGrid materialGrid;

	public GameObject backButton;
	#endregion

	/// <summary>
	/// The top entry is the item on screen; entries below it are the items visited before it.
	/// </summary>
	private Stack<ItemBaseUIData> itemPopupList = new Stack<ItemBaseUIData>();
	
	protected override void Awake()
	{
		base.Awake();
		backButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnBackButtonClick));
	}

	public void SetInfo(int itemID)
	{
		forgeController = new ForgeController();
		invenController = new InventoryController();
		var itemData = invenController.GetItemUIData(itemID, 0);
		itemSprite.spriteName = itemData.ResName;
		itemName.text = itemData.ItemName;

		backButton.SetActive(false);
		metarialItemArrow.SetActive(true);
		craftItemArrow.SetActive(true);

		// A nonempty stack means this view was reached from another item, so back is offered and
		// the preview shows that previous item.
		if(itemPopupList.Count > 0)
		{
			backButton.SetActive(true);
			itemPreviewSprite.spriteName = itemPopupList.Peek().ResName;
		}

		itemPopupList.Push(itemData);

		MakeCraftItems(itemData.ItemID);
		MakeMaterialItems(itemData.ItemID);
	}

	public void MakeMaterialItems(int itemID)
	{
		// Recipe materials go into craftItemGrid, while MakeCraftItems fills materialGrid with
		// craftable results.
		DDResource.DestroyChildren(craftItemGrid.transform);
		CraftItemUIData craftData = forgeController.GetCraftItemUIData(itemID);
		if (craftData == null)
		{
			metarialItemArrow.SetActive(false);
			return;
		}

		for(int i=0; i<craftData.Material.Length; ++i) 
		{
			// Entries with idNum 0 are skipped, so no icon is made for them.
			if(craftData.Material[i].idNum != 0)
			{
				GameObject newItem = DDResource.Instantiate(craftItemGrid.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems", null, false);
				InventoryItem iv = newItem.GetComponent<InventoryItem>();
				iv.SetItemSize(90);
				iv.SetItem(forgeController.GetItemBaseData(craftData.Material[i].idNum, craftData.Material[i].count), InventoryItem.ItemType.quest);
				PlayItemIconAnimation(newItem);
			}
		}

		craftItemGrid.GetComponent<UIGrid>().Reposition();
		craftItemGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	public void MakeCraftItems(int materialID)
	{
		DDResource.DestroyChildren(materialGrid.transform);

		List<ItemBaseUIData> items = new List<ItemBaseUIData>();
		items = forgeController.GetPossibleCraftItem(materialID);
		if(items == null || items.Count == 0)
		{
			craftItemArrow.SetActive(false);
		}
		for(int i=0; i<items.Count;i++) 
		{
			GameObject newItem = DDResource.Instantiate(materialGrid.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems", null, false);
			InventoryItem iv = newItem.GetComponent<InventoryItem>();
			iv.SetItemSize(90);
			iv.SetItem(items[i], InventoryItem.ItemType.basic);
			PlayItemIconAnimation(newItem);
		}

		materialGrid.GetComponent<UIGrid>().Reposition();
		materialGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}

	private void OnBackButtonClick()
	{
		PlaySoundCloseButton();
		// Example: stack [A, B] with B shown. The first Pop removes B; the second removes A, and
		// SetInfo(A) finds the stack empty, hides back and pushes A again, leaving [A].
		itemPopupList.Pop();
		if(itemPopupList.Count > 0)
		{
			var data = itemPopupList.Pop();  
			SetInfo(data.ItemID);
		}
	}

	private void OnDisable()
	{
		itemPopupList.Clear();
	}

	private void PlayItemIconAnimation(GameObject obj)
	{
		// The tween is added once per icon; later calls only rewind and replay it.
		if(obj.GetComponent<TweenRotation>() == null)
		{
			obj.AddComponent<TweenRotation>().from = new Vector3(0,90,0);
			obj.GetComponent<TweenRotation>().duration = 0.1f;
			obj.GetComponent<TweenRotation>().ignoreTimeScale = true;
		}

		obj.GetComponent<TweenRotation>().ResetToBeginning();
		obj.GetComponent<TweenRotation>().Play(true);
	}
}
