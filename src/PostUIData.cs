/*
 * Copies one post entry from PostData into read-only properties for the UI, with no table lookup
 * or conversion.
 */
using RENLAVO.Language;
using RENLAVO.Table;


public class PostUIData
{
	public long Uid { get; private set; }
	public int ItemIdNum { get; private set; }
	public string ResName { get; private set; }
	public string ProductName { get; private set; }
	public int ItemCount { get; private set; }
	public int Category { get; private set; }
	public long TimeStamp { get; private set; }
	public int MessageType { get; private set; }

	public PostUIData(PostData data)
	{
		this.Uid = data.Uid;
		this.ItemIdNum = data.ItemId;
		this.ResName = data.ResName;
		this.ProductName = data.ProductName;
		this.ItemCount = data.ItemCount;
		this.TimeStamp = data.TimeStamp;
		this.MessageType = data.MessageType;
	}
}
