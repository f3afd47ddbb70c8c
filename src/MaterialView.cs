/*
 * Fills a popup with an item's sprite and name, and a grid holding one item icon per entry in
 * dataList.
 */
using System.Collections.Generic;
using UnityEngine;
using RENLAVO.Table;
using JsonFx.Json;
using RENLAVO.Language;

public class MaterialView : MonoPopupBehaviour
{
	#region UI_VAL
	public UISprite materialSprite;
	
	public UILabel materialName;
	
	public UILabel materialInfo;

	public UIScrollView scrollView;
	
	public UIGrid gridView;

	public DescriptionTooltip descTooltip;
	#endregion

	private List<MaterialSlot> materialList = new List<MaterialSlot>();

	public void SetInfo(ItemBaseUIData itemData, List<ItemBaseUIData> dataList)
	{
		DDDebug.Log(dataList);
		DDDebug.Log(itemData.ResName);
		materialSprite.spriteName = itemData.ResName;
		materialName.text = itemData.ItemName;

		NGUITools.DestroyChildren(gridView.transform);
		// Detaching removes the old icons from the grid at once, so Reposition below lays out only
		// the new icons.
		gridView.transform.DetachChildren();
		materialList.Clear();

		for(int i=0; i<dataList.Count; ++i)
		{
			GameObject iconView = NGUITools.AddChild(gridView.gameObject, DDResource.Load("Prefab/ScenePrefab/Inventory/UIPanelItems") as GameObject);
			iconView.GetComponent<InventoryItem>().SetItemSize(80);
			iconView.GetComponent<InventoryItem>().SetItem(dataList[i], InventoryItem.ItemType.basic);
		}

		// Reposition orders the new icons, and ResetPosition returns the scroll view to its start.
		gridView.Reposition();
		scrollView.ResetPosition();
	}
}
