/// <summary>
/// Field names are the JSON names on the wire, so renaming one changes the message.
/// </summary>
public class BuyStoreItemReqData
{
	public int	hcProductId;		//구매하려는 상품 ID(Hive상품아이디)
}

public class BuyStoreItemReqPacket : RequestPacket
{	
	public BuyStoreItemReqData	requestData;
	
	public BuyStoreItemReqPacket() : base()
	{
		// The name sent to the server for this call.
		apiName = "BuyStoreItem";
		requestData = new BuyStoreItemReqData();
	}
}

public class BuyStoreItemResData
{
	public int	hcProductId;		//구매하려는 상품 ID(Hive상품아이디)
	public UsedAssetNetData	addedAssetData;		//구매 보상 데이터
	public UsedAssetNetData	usedAssetData;		//구매한 상품 목록
}

public class BuyStoreItemResPacket : ResponsePacket
{
	public BuyStoreItemResData returnData;

	public BuyStoreItemResPacket() : base()
	{
	}
}
