/*
 * Shop product data built three ways: from an IAP product, from a shop price table row, or as a
 * generated artifact box. Only the price-row constructor fills the price and item fields; the
 * other two set the category and, for boxes, the name key, sprite and box type.
 */
using hive;
using RENLAVO.Language;
using RENLAVO.Table;

public class ShopGemUIData
{
	public int ProductID { get; private set; }
	public int Category { get; private set; }	
	public string ProductName { get; private set; }
	public int ItemIDNum { get; private set; }
	public int ItemCount { get; private set; }
	public int CurrencyType { get; private set; }
	public int CurrencyCount { get; private set; }
	public string ResName { get; private set; }
	public IAPProduct IAPProduct { get; private set; }
	public ArtifactBoxType ArtifactType { get; private set; }

	public ShopGemUIData(IAPProduct product, ShopType shopType)
	{
		this.IAPProduct = product;
		this.Category = (int)shopType;
	}
	
	public ShopGemUIData(ShopPricePolicyTableInfo info)
	{
		this.ProductID = info.hCProductID;
		this.Category = info.category;
		this.ProductName = info.productNameTextID;
		this.ItemIDNum = info.itemIDNum;
		this.ItemCount = info.itemCount;
		this.CurrencyType = info.currencyType;
		this.CurrencyCount = info.currencyCount;
		this.ResName = info.resName;

		// Artifact rows choose their box type by product ID: 1011 maps to a box, 1012 to a pack,
		// and any other ID to gold.
		if (Category == (int)ShopType.ARTIFACT)
		{
			if(ProductID == 1011)
				ArtifactType = ArtifactBoxType.ARTIFACTBOX;
			else if(ProductID == 1012)
				ArtifactType =  ArtifactBoxType.ARTIFACTPACK;
			else
				ArtifactType = ArtifactBoxType.ARTIFACTGOLD;
		}
	}

	/// <summary>
	/// Builds a box without a price row, so ProductID and the price fields stay 0.
	/// </summary>
	public ShopGemUIData(ShopType shopType, ArtifactBoxType boxType)
	{
		this.Category = (int)shopType;
		this.ProductName = "SHOP_IAP_ITEM_BOX00";
		this.ResName = "ShopArfac_0";
		this.ArtifactType = boxType;
	}
}
