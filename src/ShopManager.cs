/*
 * Keeps shop state that persists between sessions: whether the artifact shop is open, a
 * free-ticket flag, a list of new artifact results, and one hive IAP product per spot shop.
 * GetShopInfo requests both spot shops asynchronously, and onIAPShopInfoCB stores the first
 * product of each by location code. Until the matching callback arrives, GetSpotShopInfo returns
 * null. RemoveSpotShopInfo clears a slot and SetShopInfo replaces one.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class ShopManager : DataManager<ShopManager>
{
	private bool isArtifactShopOpen;
	private bool isFreeTicket;

	private List<GambleResultData> newArtifactData;
	private hive.IAPProduct shop1;
	private hive.IAPProduct shop2;

	public ShopManager()
	{
	}

	//===================================================================================
	// Initialize (when first login)
	//===================================================================================
	public override void Initialize()
	{
		newArtifactData = new List<GambleResultData>();
		isArtifactShopOpen = false;
		isFreeTicket = false;
		shop1 = null;
		shop2 = null;

		Serialize();
	}

	public void GetShopInfo()
	{
		// Both requests share one callback, which tells the two shops apart by locationCode.
		hive.IAP.getShopInfo("spot1", onIAPShopInfoCB);
		hive.IAP.getShopInfo("spot2", onIAPShopInfoCB);
	}

	private void onIAPShopInfoCB(hive.ResultAPI result, hive.IAPShop iapShop, int balance)
	{
		hive.Logger.log("ShopManager.onIAPShopInfoCB() Callback\nresult = " + result.toString() + "\n");
		hive.Logger.log("iapShop = " + (iapShop == null ? "null\n" : iapShop.toString()));
		hive.Logger.log("balance = " + balance + "\n");
		// A nonzero error code leaves the stored products unchanged.
		if ((int)result.errorCode != 0)
		{
			return;
		}

		// Location codes are compared after ToUpper, so "spot1" and "SPOT1" both match. Only
		// productList[0] is kept, so each shop must return at least one product.
		if("SPOT1".Equals(iapShop.locationCode.ToUpper()))
		{
			this.shop1 = iapShop.productList[0];
		}
		else if("SPOT2".Equals(iapShop.locationCode.ToUpper()))
		{
			this.shop2 = iapShop.productList[0];
		}
	}

	public bool IsArtifactShopOpen()
	{
		return isArtifactShopOpen;
	}

	internal void RemoveSpotShopInfo(string gamePid)
	{
		// Checks shop1 first; a gamePid that matches shop1 never clears shop2.
		if(this.shop1 != null && this.shop1.gamePid.Equals(gamePid))
		{
			this.shop1 = null;
		}
		else if(this.shop2 != null && this.shop2.gamePid.Equals(gamePid))
		{
			this.shop2 = null;
		}
	}

	public void OpenArtifactShop()
	{
		isArtifactShopOpen = true;
		Serialize();
	}

	/// <summary>
	/// Unlike OpenArtifactShop, changing this flag does not call Serialize.
	/// </summary>
	public bool IsFreeTicket
	{
		get { return isFreeTicket; }
		set { isFreeTicket = value; }
	}

	//===================================================================================
	// GetNewArtifact
	//===================================================================================
	public List<GambleResultData> GetNewArtifact()
	{
		// Returns the live list, not a copy; changes made through it are saved only when AddData
		// or ClearList next serializes.
		return newArtifactData;
	}

	public void AddData(GambleResultData data)
	{
		newArtifactData.Add(data);
		Serialize();
	}

	public void ClearList()
	{
		newArtifactData.Clear();
		Serialize();
	}

	public hive.IAPProduct GetSpotShopInfo(PackagePopupView.PackageType type)
	{
		switch(type)
		{
			case PackagePopupView.PackageType.Default :
			{
				return shop1;
			}
			case PackagePopupView.PackageType.Senior :
			{
				return shop2;
			}
			
			// Package types other than Default and Senior have no spot shop, and SetShopInfo
			// ignores them too.
			default:
				return null;
		}
	}

	public void SetShopInfo(PackagePopupView.PackageType type, hive.IAPProduct info)
	{
		switch(type)
		{
			case PackagePopupView.PackageType.Default :
			{
				shop1 = info;
				break;
			}
			case PackagePopupView.PackageType.Senior :
			{
				shop2 = info;
				break;
			}
		}
	}
}
