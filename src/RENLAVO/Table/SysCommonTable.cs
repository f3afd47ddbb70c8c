/*
 * Defines the common system settings row and its loader. The loader reads tb_syscommon line by
 * line, splits each line on commas and keys each row by its option column.
 */
namespace RENLAVO.Table
{
	using UnityEngine;
	
	/// <summary>
	/// Columns fill these public fields in the order reflection returns them, so reordering the
	/// fields shifts which column each one reads.
	/// </summary>
	public class SysCommonTableInfo : TableInfo
	{
		public int option;
		public int initialUserGold;
		public int maxUserGold;
		public int initialUserHeart;
		public int maxUserHeart;
		public int maxUserPotion;
		public int potionRecoverySec;
		public int refreshQuestSec;
		public ItemInfo refreshQuestCost;
		public int refreshQuestCostAmount;
		public int slot2OpenGold;
		public int slot3OpenGold;
		public int artifactBoxFreeCount;
		public int giftBoxFreeCount;
		public int giftBoxCurrencyType;
		public int giftBoxCurrencyAmount;
		public int initialUserCrystal;
		public int maxUserCrystal;
		public int giftBoxRemainSec;
		public int maxTicket;
		public int CrystalForThombMode;
		public int artifactBoxRemainSec;
		public int ticketRecoverySec;

		public SysCommonTableInfo(string[] text)
			:base(text)
		{

		}
	}

	class SysCommonTableLoader : TableLoader<SysCommonTableLoader, SysCommonTableInfo>
	{
		public override void LoadCSVTable()
		{
			var asset = DDResource.LoadTable ("Script/tb_syscommon");
			var data = asset.Split ('\n');
			var tempChar = new [] {','};
			foreach(var lineInfo in data)
			{
				var info = lineInfo.Split (tempChar);
				
				var loadInfo = new SysCommonTableInfo(info);
				// Dictionary.Add throws on a repeated option value, so every line needs a distinct
				// option.
				dicInfo.Add( loadInfo.option, loadInfo );
			}
		}
	}
}
