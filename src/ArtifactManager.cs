/*
 * Keeps the player's artifact catalogue and two sets of three equip slots, NORMAL and TOMB, as a
 * singleton reached through DataManager<ArtifactManager>.Instance. Initialize rebuilds both from
 * scratch. Every slot starts closed and empty, and each row of the artifact table becomes an
 * ArtifactData whose stat comes from the level-1 row of the level-up table. Server data is then
 * applied on top: SetArtifactData for levels and counts, then SetArtifactSlotData for which slots
 * are open and what they hold. Slot reads and UnEquip use whichever type ToggleArtifactType last
 * selected, so callers choose the type before reading slots.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ArtifactManager : DataManager<ArtifactManager>
{
	public ArtifactManager()
	{
		
	}
	
	/// <summary>
	/// Selects the slot array used by SlotCount, IsSlotOpen, IsSlotEquip, GetSlotData and UnEquip,
	/// and by SetEquip when it is passed DEFAULT.
	/// </summary>
	private ArtifactEquipType artifactEquipType;

	#region 딕셔너리
	
	/// <summary>
	/// 아티팩트 Index, ArtifactData
	/// </summary>
	Dictionary<int, ArtifactData> artifactDic = new Dictionary<int, ArtifactData>();
	
	/// <summary>
	/// Each type maps to a fixed array of three slots, indexed directly by slot numbers 0 to 2.
	/// </summary>
	Dictionary<ArtifactEquipType, ArtifactSlotData[]> artifactSlotDic = new Dictionary<ArtifactEquipType, ArtifactSlotData[]>();
	
	#endregion
	
	
	public override void Initialize ()
	{
		// Slots are rebuilt before artifacts, so every call here drops any equip references held
		// by the old slot arrays.
		ArtifactSlotInitialize ();
		ArtifactInitiailize ();

		Serialize ();
	}

	void ArtifactSlotInitialize ()
	{
		artifactSlotDic = new Dictionary<ArtifactEquipType, ArtifactSlotData[]>();
		artifactEquipType = ArtifactEquipType.NORMAL;
		artifactSlotDic.Add(ArtifactEquipType.NORMAL, new ArtifactSlotData[3]);
		artifactSlotDic.Add(ArtifactEquipType.TOMB, new ArtifactSlotData[3]);
		for (int i = 0; i < 3; i++)
		{
			artifactSlotDic[ArtifactEquipType.NORMAL][i] = new ArtifactSlotData();
			artifactSlotDic[ArtifactEquipType.NORMAL][i].SlotNum = i;
			artifactSlotDic[ArtifactEquipType.TOMB][i] = new ArtifactSlotData();
			artifactSlotDic[ArtifactEquipType.TOMB][i].SlotNum = i;
		}
	}
	
	void ArtifactInitiailize ()
	{
		artifactDic = new Dictionary<int, ArtifactData> ();

		// The artifact table is read by position through its indexer, which builds a fresh list of
		// the table's values on each access.
		for (int i = 0; i < RENLAVO.Table.TableLoader<RENLAVO.Table.ArtifactTableLoader, RENLAVO.Table.ArtifactTableInfo>.Instance.Count; i++)
		{			
			var data = new ArtifactData(RENLAVO.Table.TableLoader<RENLAVO.Table.ArtifactTableLoader, RENLAVO.Table.ArtifactTableInfo>.Instance[i]);
			
			// A repeated IdNum stops the load at that row, so any artifacts after it in the table
			// never enter the dictionary.
			if (artifactDic.ContainsKey(data.IdNum))
			{
				DDDebug.Log("same artifact");
				return;
			}

			// The stat array of level-up row 1 is indexed by IdNum minus 30001, so artifact 30003
			// takes stat[2]. An id below 30001 or past the array's end throws.
			data.SetStat(RENLAVO.Table.TableLoader<RENLAVO.Table.ArtifactLvUpTableLoader, RENLAVO.Table.ArtifactLvUpTableInfo>.Instance.GetInfo(1).stat[data.IdNum-30001]);
			artifactDic.Add(data.IdNum, data);
		}
	}

	public void SetArtifactData(ArtifactNetData[] netData)
	{
		// Calls Initialize first, so every artifact and slot is rebuilt and any equipment set
		// earlier is cleared before the server values are applied.
		Initialize ();
		
		// 네트워크에서 받은 유물 데이터 초기화
		if (netData.Length == 0)
		{
			// An empty server list leaves every artifact at its table defaults and level-1 stat.
			artifactDic.Clear ();
			ArtifactInitiailize();
			return;
		}
		// An artifact with no matching server entry keeps its level-1 stat. A matched one takes
		// its stat from the level-up row for the server level; for example, level 4 reads row 4's
		// stat[IdNum-30001].
		foreach (KeyValuePair<int, ArtifactData> item in artifactDic) 
		{
			for (int j = 0; j < netData.Length; j++)
			{
				
				if (item.Value.IdNum == netData[j].id)
				{
					item.Value.SetNetData(netData[j]);
					item.Value.SetStat(RENLAVO.Table.TableLoader<RENLAVO.Table.ArtifactLvUpTableLoader, RENLAVO.Table.ArtifactLvUpTableInfo>.Instance.GetInfo(netData[j].level).stat[item.Value.IdNum-30001]);
				}
			}
		}
	}
	
	
	public void SetArtifactSlotData(ArtifactSlotNetData[] netData)
	{
		// Expects at least six entries: 0 to 2 for NORMAL and 3 to 5 for TOMB. If the first entry
		// is locked, all slots are reset and the rest of the entries are ignored.
		if (netData[0].slot_locked == 1)
		{
			artifactSlotDic.Clear();
			ArtifactSlotInitialize();
			return;
		}
		artifactEquipType = ArtifactEquipType.NORMAL;
		// SlotOpen acts only for i up to 2 and opens that index in both types. An equip from
		// entries 3 to 5 therefore succeeds only if an unlocked entry among 0 to 2 already opened
		// that slot index.
		for (int i = 0; i < 6; i++) 
		{
			if (netData[i].slot_locked == 0) 
			{
				SlotOpen (i);

				if (netData [i].artifact_id != 0) 
				{
					// The entry's position, not its slot_index, decides the type. A slot_index of
					// 3 to 5 is folded onto 0 to 2 inside SetEquip.
					if(i > 2)
					{
						SetEquip (netData [i].artifact_id, netData [i].slot_index, ArtifactEquipType.TOMB);
					}
					else
					{
						SetEquip (netData [i].artifact_id, netData [i].slot_index, ArtifactEquipType.NORMAL);
					}
				}
			}
		}
	}
	
	public int SlotCount
	{
		get
		{
			return artifactSlotDic[artifactEquipType].Length;
		}
	}
	
	public bool IsSlotOpen (int num)
	{
		return artifactSlotDic[artifactEquipType][num].IsOpen;
	}
	
	public bool IsSlotEquip (int num)
	{
		return artifactSlotDic[artifactEquipType][num].IsEquip;
	}
	
	public void SlotOpen (int num)
	{
		// Numbers above 2 are ignored. An accepted index becomes open and empty in both NORMAL and
		// TOMB at once.
		if(num > 2)
		{
			return;
		}
		artifactSlotDic[ArtifactEquipType.NORMAL][num].IsOpen = true;
		artifactSlotDic[ArtifactEquipType.NORMAL][num].SlotType = ArtifactSlotType.NOTEQUIP;
		artifactSlotDic[ArtifactEquipType.TOMB][num].IsOpen = true;
		artifactSlotDic[ArtifactEquipType.TOMB][num].SlotType = ArtifactSlotType.NOTEQUIP;
		Serialize ();
	}
	
	public ArtifactData GetArtifact (int IdNum)
	{
		if (artifactDic.ContainsKey (IdNum))
		{
			return artifactDic[IdNum];
		}
		
		return null;
	}
	
	public Dictionary<int, ArtifactData> GetArtifactDic ()
	{
		return artifactDic;
	}
	
	/// <summary>
	/// Artifacts the level up.
	/// </summary>
	/// <returns>The level up.</returns>
	/// <param name="IdNum">Identifier number.</param>
	public DDError ArtifactLevelUp (int IdNum)
	{
		if (artifactDic.ContainsKey(IdNum))
		{
			artifactDic [IdNum].LevelUp ();
			return DDError.Success;
		}
		
		return DDError.NoSearchItem;
	}
	
	/// <summary>
	/// Slot numbers 3, 4 and 5 are folded onto 0, 1 and 2; any other value passes through unchanged
	/// and must already be 0 to 2. Returns NotEquipped if the slot is closed or the artifact is
	/// already equipped in that type, and NoSearchItem if the id is unknown. On success, both the
	/// artifact and the slot record the equip.
	/// </summary>
	public DDError SetEquip (int IdNum, int slotNum, ArtifactEquipType type = ArtifactEquipType.DEFAULT)
	{
		if(type == ArtifactEquipType.DEFAULT)
		{
			type = artifactEquipType;
		}
		if (slotNum > 2)
		{
			switch (slotNum)
			{
				case 3: 
					slotNum = 0;
					break;
				case 4: 
					slotNum = 1;
					break;
				case 5: 
					slotNum = 2;
					break;
			}
		}
		if (!artifactSlotDic[type] [slotNum].IsOpen)
		{
			DDDebug.Log("NotOpen");
			return DDError.NotEquipped;
		}
		if (artifactDic.ContainsKey (IdNum))
		{
			if (artifactDic [IdNum].IsEquip (type))
			{
				DDDebug.Log("NotEquipped");
				return DDError.NotEquipped;
			}
			artifactDic [IdNum].SetEquip (true, type);
			artifactSlotDic[type] [slotNum].Data = artifactDic [IdNum];
			artifactSlotDic[type] [slotNum].IsEquip = true;
			artifactSlotDic[type] [slotNum].SlotType = ArtifactSlotType.EQUIP;
			Serialize ();
			return DDError.Success;
		}
		
		DDDebug.Log("NoSearchItem");
		return DDError.NoSearchItem;
	}
	
	/// <summary>
	/// Works on the current type only and folds 3 to 5 onto 0 to 2 as SetEquip does. The slot must
	/// hold an artifact, because its Data.IdNum is read before the slot is cleared.
	/// </summary>
	public DDError UnEquip (int slotNum)
	{
		if (slotNum > 2)
		{
			switch (slotNum)
			{
				case 3: 
					slotNum = 0;
					break;
				case 4: 
					slotNum = 1;
					break;
				case 5: 
					slotNum = 2;
					break;
			}
		}

		artifactDic[artifactSlotDic[artifactEquipType] [slotNum].Data.IdNum].SetEquip (false, artifactEquipType);
		artifactSlotDic[artifactEquipType] [slotNum].Data = null;
		artifactSlotDic[artifactEquipType] [slotNum].IsEquip = false;
		artifactSlotDic[artifactEquipType] [slotNum].SlotType = ArtifactSlotType.NOTEQUIP;
		Serialize ();
		return DDError.Success;
	}
	
	public ArtifactSlotData GetSlotData (int slotNum)
	{
		return artifactSlotDic[artifactEquipType] [slotNum];
	}

	public Dictionary<ArtifactEquipType, ArtifactSlotData[]> GetSlotDic ()
	{
		return artifactSlotDic;
	}
	
	/// <summary>
	/// Unlike ArtifactLevelUp, this and the following per-id methods index the dictionary directly,
	/// so an unknown IdNum throws KeyNotFoundException instead of returning an error code.
	/// </summary>
	public void LevelUp (int IdNum)
	{
		artifactDic[IdNum].LevelUp ();

		Serialize ();
	}
	
	public void SetStat (int IdNum, float stat)
	{
		artifactDic[IdNum].SetStat( stat );
		
		Serialize ();
	}
	
	public void AddArtifactCount (int IdNum, int count)
	{	
		// Adding a count to an artifact not yet acquired also marks it as acquired.
		if( !artifactDic[IdNum].IsAcquired ) {
			artifactDic[IdNum].AcquireArtifact();
		}
		
		artifactDic [IdNum].AddLvUpCount (count);

		Serialize ();
	}

	/// <summary>
	/// Sets the artifact count.
	/// </summary>
	/// <param name="IdNum">Identifier number.</param>
	/// <param name="count">Count.</param>
	public void SetArtifactCount( int IdNum, int count )
	{
		artifactDic [IdNum].SetLvUpCount (count);
		
		Serialize ();
	}

	/// <summary>
	/// Returns every artifact in the dictionary, equipped or not, as a new list.
	/// </summary>
	public List<ArtifactData> GetAllEquipedArtifact()
	{
		List<ArtifactData> equipedList = new List<ArtifactData>();
		foreach(var info in artifactDic)
		{
			equipedList.Add(info.Value);
		}
		
		return equipedList;
	}

	public void ToggleArtifactType(ArtifactEquipType type)
	{
		artifactEquipType = type;
	}
	
	public ArtifactEquipType GetArtifactEquipType()
	{
		return artifactEquipType;
	}
}
