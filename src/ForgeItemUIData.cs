/*
 * Describes a forge recipe's result: the base item comes from the item table entry for the
 * recipe's reward item, with count 1, and the recipe adds its strength range and forge level.
 */
using RENLAVO.Table;

public class ForgeItemUIData : ItemBaseUIData
{
	public int MinStrength { get; private set; }
	public int MaxStrength { get; private set; }
	public int ForgeLevel { get; private set; }
	
	public ForgeItemUIData(CraftTableInfo info)
		:base(TableLoader<ItemTableLoader, ItemTableInfo>.Instance.GetInfo(info.iRewItemType), 1)
	{
		this.MinStrength = info.iRewStrMin;
		this.MaxStrength = info.iRewStrMax;
		this.ForgeLevel = info.iForgeLevel;
	}
}
