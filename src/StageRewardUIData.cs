/*
 * Holds one stage reward slot: its lock state, the level that unlocks it, its amount, its item ID
 * and the sprite from the item table entry for that ID.
 */
using RENLAVO.Language;
using RENLAVO.Table;
public class StageRewardUIData
{
	public bool IsLock { get; private set; }
	public int OpenLevel { get; private set; }
	public int ItemCount { get; private set; }
	public string ItemSpriteName { get; private set; }
	public int ItemId { get; private set; }
	public StageRewardUIData(bool isLock, int level, int count, int itemId)
	{
		IsLock = isLock;
		OpenLevel = level;
		ItemCount = count;
		ItemSpriteName = TableLoader<ItemTableLoader, ItemTableInfo>.Instance.GetInfo(itemId).strResName;
		ItemId = itemId;
	}
}
