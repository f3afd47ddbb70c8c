/*
 * Snapshots the current dungeon number and each dungeon's open flag, so DungeonOpen[i] mirrors
 * data[i].IsOpen at construction time.
 */
using UnityEngine;

public class DungeonNaviUIData {

	public DungeonNaviUIData(int currentNum, DungeonData[] data)
	{
		this.DungeonOpen = new bool[data.Length];

		this.CurrentDungeonNum = currentNum;
		for(int i=0; i<data.Length; ++i)
		{
			this.DungeonOpen[i] = data[i].IsOpen;
		}
	}

	public int CurrentDungeonNum;
	public bool[] DungeonOpen;

}
