/*
 * Reward display data: RewardUIData wraps one item table row with a count, and RewardSlotUIData
 * groups such rewards under a level.
 */
using RENLAVO.Language;
using RENLAVO.Table;
using System.Collections.Generic;


public class RewardUIData
{
	public int IdNum;
	public string Name;	
	public int Count;
	public string SpriteName;
	
	public RewardUIData(ItemTableInfo info, int count = 1)
	{
		this.IdNum = info.IDNum;
		// Name keeps the table's name value as is, without the TextLoader lookup that
		// ItemBaseUIData applies to the same field.
		this.Name = info.strItemNameKr;
		this.Count = count;
		this.SpriteName = info.strResName;
	}
}
public class RewardSlotUIData
{
	public int Level;
	public List<RewardUIData> RewardList = new List<RewardUIData>();
	
	public RewardSlotUIData(int level, Dictionary<ItemTableInfo, int> dictionary)
	{
		this.Level = level;
		
		// Rewards follow the dictionary's enumeration order.
		foreach (KeyValuePair<ItemTableInfo, int> data in dictionary)
		{
			RewardList.Add(new RewardUIData(data.Key, data.Value));
		}
	}
}
