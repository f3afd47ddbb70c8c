using UnityEngine;
using System;
using System.Collections.Generic;

using System.Linq;

namespace RENLAVO.Table
{
	/// <summary>
	/// Every row of tb_stageinfo becomes one entry keyed by idNum; a duplicate idNum makes
	/// Dictionary.Add throw and stops the load.
	/// </summary>
	public class StageInfoTableLoader : TableLoader<StageInfoTableLoader, StageInfoTableInfo>
	{
		
		public override void LoadCSVTable()
		{
			DDDebug.Log("LoadStageInfoCSVTable ------------------------------");
			string asset = DDResource.LoadTable ("Script/tb_stageinfo");
			char[] tempChat = { '\n' };
			// Carriage returns are removed first so CRLF files split into the same rows as LF
			// files; a trailing newline still leaves one empty row.
			string[] loadData = asset.Replace ("\r", string.Empty).Split (tempChat);
			char[] tempChat2 = { ',' };
			foreach (var item in loadData)
			{
				var dataTo = item.Split(tempChat2);
				StageInfoTableInfo table = new StageInfoTableInfo(dataTo);
				dicInfo.Add (table.idNum, table);
			}
		}
		/// <summary>
		/// Gets the stage info table list.
		/// </summary>
		/// <returns>The stage info table list.</returns>
		[Obsolete("use Select method")]
		public List<StageInfoTableInfo> GetStageInfoTableList()
		{
			return new List<StageInfoTableInfo>(dicInfo.Values);
		}
		
		/// <summary>
		/// Select the stage of the specified dungeon and floor.
		/// </summary>
		/// <param name="iDungeonNum">Dungeon number.</param>
		/// <param name="iFloorNum">Floor number.</param>
		public StageInfoTableInfo Select(int iDungeonNum, int iFloorNum)
		{
			var query = 
				from info in dicInfo.Values
					where  info.dungeonNum == iDungeonNum && info.floorNum == iFloorNum
						select info;
			
			// Returns null rather than an empty result when no stage matches the dungeon and
			// floor.
			if ( query.Count() == 0 )
				return null;
			
			return query.First();
		}
		
		/// <summary>
		/// Select the specified dungeonNum.
		/// </summary>
		/// <param name="dungeonNum">Dungeon number.</param>
		public List<StageInfoTableInfo> Select(int dungeonNum)
		{
			var query = 
				from info in dicInfo.Values
					where  info.dungeonNum == dungeonNum
						select info;
			
			// Callers get null, not an empty list, when the dungeon has no stages.
			if ( query.Count() == 0 )
				return null;
			
			return query.ToList();
		}
		
		/// <summary>
		/// Select the specified floorNum.
		/// </summary>
		/// <param name="floorNum">Floor number.</param>
		public List<StageInfoTableInfo> SelectByFloor(int floorNum)
		{
			var query = 
				from info in dicInfo.Values
					where  info.floorNum == floorNum
						select info;
			
			// Same as the dungeon select: null, not an empty list, when no row has this floor.
			if ( query.Count() == 0 )
				return null;
			
			return query.ToList();
		}

		public StageInfoTableInfo SelectInfoByID(int dungeonID)
		{
			var query = 
				from info in dicInfo.Values
					where  info.idNum == dungeonID
						select info;
			
			if ( query.Count() == 0 )
				return null;
			
			return query.First();

		}

		/// <summary>
		/// Select the stages with the gift box on.
		/// </summary>
		public List<StageInfoTableInfo> SelectByGiftBoxOn()
		{
			var query = 
				from info in dicInfo.Values
					where  info.iGiftBoxOn == 1
						select info;
			
			// Unlike the other selects, this one returns an empty list when nothing matches.
			return query.ToList();
		}
		
		/// <summary>
		/// Select the first stage with the tomb mode on.
		/// </summary>
		public StageInfoTableInfo SelectByTombOn()
		{
			var query = 
				from info in dicInfo.Values
					where  info.iTombModeOn == 1
						select info;
			
			// First() throws when no stage has tomb mode on, so the table must contain at least
			// one such row.
			return query.ToList().First();
		}
	}
}
