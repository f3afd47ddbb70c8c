/*
 * Describes one tomb-mode stage row and loads all rows from tb_tombinfo into the shared dictionary
 * keyed by idNum. Select returns every row for a given stage number. The load runs when
 * TableLoader's Instance first creates the loader.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Linq;

namespace RENLAVO.Table
{
	/// <summary>
	/// Tomb info table info.
	/// </summary>
	public class TombInfoTableInfo : TableInfo 
	{
		public int idNum;
		public int stageNum;
		public int floorNum;
		/// <summary>
		/// The string fields start as string.Empty rather than null, so the base parser recognises
		/// them as strings and fills them.
		/// </summary>
		public string sceneName = string.Empty;
		public int iTicket;
		public string dungeonName = string.Empty;
		public int iMonsterDmg;
		public float fMonsterSPDRate;
		public float fBossDelayTime;
		public float fBossSPD;
		public float fBossStopTime;
		public int iRewItemType;
		public int iRewItemAmt;
		public int iClrRwGold;
		public TombInfoTableInfo( string[] text):base(text)
		{

		}
		
	}
	
	/// <summary>
	/// Tomb info table loader.
	/// </summary>
	public class TombInfoTableLoader
		: TableLoader<TombInfoTableLoader, TombInfoTableInfo>
	{
		
		public override void LoadCSVTable()
		{
			DDDebug.Log("LoadTombInfoTable ------------------------------");
			var asset = DDResource.LoadTable ("Script/tb_tombinfo");
			var tempChat = new [] { '\n' };
			// Carriage returns are stripped before splitting, so the last column of each line
			// carries no trailing character into its parser.
			var loadData = asset.Replace ("\r", string.Empty).Split (tempChat);
			var tempChat2 = new [] { ',' };
			foreach (var item in loadData)
			{
				var dataTo = item.Split(tempChat2);
				var table = new TombInfoTableInfo(dataTo);
				dicInfo.Add (table.idNum, table);
			}
		}
		
		/// <summary>
		/// Select the specified stageNum.
		/// </summary>
		/// <param name="stageNum">Stage number.</param>
		public List<TombInfoTableInfo> Select(int stageNum)
		{
			var query = 
				from info in dicInfo.Values
					where  info.stageNum == stageNum
						select info;
			
			// Returns null rather than an empty list when no row has that stageNum.
			if ( query.Count() == 0 )
				return null;
			
			return query.ToList();
		}
		
	}
}
