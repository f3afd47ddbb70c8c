/*
 * Two read-only views of a craft table row for the crafting UI. CraftItemUIData joins the craft
 * row with the item row it produces. It takes the name, resource and category from the item, and
 * the materials, gold fee and recipe id from the craft row. CraftUIData keeps only the craft row,
 * including its reward item type and reward minimum and maximum.
 */
using UnityEngine;
using RENLAVO.Table;
public class CraftItemUIData
{
	public CraftItemUIData(CraftTableInfo craftInfo, ItemTableInfo itemInfo)
	{
		ItemResName = itemInfo.strResName;

		ItemName = itemInfo.strItemNameKr;

		// RwdItemID is the produced item's id, while iDnum below is the craft recipe's id.
		RwdItemID = itemInfo.IDNum;
		
		this.ItemCategoryType = itemInfo.eCategory;

		Material = craftInfo.item;

		Gold = craftInfo.iGoldFee;

		iDnum = craftInfo.ID;
	}

	
	//StartVariable 
	#region [[ Property ]]
	public string ItemName { get; private set; }

	public string ItemResName { get; private set; }

	public ItemInfo[] Material { get; private set; }

	public int Gold { get; private set; }

	public int iDnum { get; private set; }

	public int RwdItemID { get; private set; }

	public ItemCategoryType ItemCategoryType { get; private set; }
	#endregion
	//EndVariable
}


/// <summary>
/// craftTable에서  만들수있는 아이템 UI
/// </summary>
public class CraftUIData
{
	public CraftUIData(CraftTableInfo info)
	{
		IDNum = info.ID;

		Material = info.item;

		GoldFee = info.iGoldFee;

		RewItemId = info.iRewItemType;

		RewItemStrMin = info.iRewStrMin;

		RewItemStrMax = info.iRewStrMax;
	}
	
	#region [Property]
	public int IDNum { get; private set; }

	public RENLAVO.Table.ItemInfo[] Material { get; private set; }

	public int GoldFee { get; private set; }

	public int RewItemId { get; private set; }

	public int RewItemStrMin { get; private set; }

	public int RewItemStrMax { get; private set; }

	#endregion
}
