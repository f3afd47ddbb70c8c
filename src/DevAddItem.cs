/// <summary>
/// Request and response shapes for a development call that grants an item. The request names the
/// item and its count, and the response returns the resulting inventory entry.
/// </summary>
public class DevAddItemReqData
{
	public int	itemId;		//지급하려는 아이템ID
	public int	itemCount;		//지급할 아이템 개수
}

public class DevAddItemReqPacket : RequestPacket
{	
	public DevAddItemReqData	requestData;
	
	public DevAddItemReqPacket() : base()
	{
		apiName = "DevAddItem";
		requestData = new DevAddItemReqData();
	}
}

public class DevAddItemResData
{
	public InventoryNetData	AddedItem;
}

public class DevAddItemResPacket : ResponsePacket
{
	public DevAddItemResData returnData;

	public DevAddItemResPacket() : base()
	{
	}
}
