using RENLAVO.Table;

/// <summary>
/// Holds the id, names and amount copied from an item table entry.
/// </summary>
public class SimpleItemInfo 
{
	// simple item class which use, in get item list 
	public int id;
	public string itemName;
	public string resName;
	public int amount;
	
	public SimpleItemInfo(ItemTableInfo item, int amount)
	{
		this.id = item.IDNum;
		this.itemName = item.strItemNameKr;
		this.resName = item.strResName;
		this.amount = amount;
	}
}
