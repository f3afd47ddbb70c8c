/*
 * Common item view data built from an item table row, an item ID, a player-owned ItemData or an
 * artifact table row; the ID and ItemData constructors look the ID up in the item table first.
 */
using RENLAVO.Language;
using RENLAVO.Table;

public class ItemBaseUIData
{
	public long Uid { get; private set; }
	public int ItemID { get; private set; }
	public int Count { get; private set; }
	
	public string ResName { get; protected set; }
	public string ItemName { get; protected set; }
	public string ItemDesc { get; private set; }
	
	public ItemBaseUIData(ItemTableInfo info, int count)
	{
		// A null row leaves the IDs and names at their defaults but still sets Count.
		if (info != null)
		{
			// Table-built items use the table ID as Uid; the ItemData constructor then overwrites
			// it with the owned item's Uid.
			this.Uid = info.IDNum;
			this.ItemID = info.IDNum;
			this.ResName = info.strResName;
			this.ItemName = TextLoader.GetText(info.strItemNameKr);
		}
		
		this.Count = count;
	}
	
	public ItemBaseUIData(int idNum, int count)
		: this(TableLoader<ItemTableLoader, ItemTableInfo>.Instance.GetInfo(idNum), count) { }
	
	public ItemBaseUIData(ItemData data)
		: this(TableLoader<ItemTableLoader, ItemTableInfo>.Instance.GetInfo(data.IdNum), data.Count)
	{
		this.Uid = data.Uid;
	}

	public ItemBaseUIData(ArtifactTableInfo info, int count)
	{
		if (info != null)
		{
			this.Uid = info.IDNum;
			this.ItemID = info.IDNum;
			this.ResName = info.strResName;
			this.ItemName = TextLoader.GetText(info.strArtifactName);
			// Of the four constructors, only the artifact one fills ItemDesc.
			this.ItemDesc = TextLoader.GetText(info.strArtifactDes);
		}
		
		this.Count = count;
	}
}
