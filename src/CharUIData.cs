/*
 * Holds the hp and speed a character UI shows, copied once from a level table row. currentEnergy
 * is never set here and stays 0.
 */
using UnityEngine;
using RENLAVO.Table;

public class CharUIData
{
	public CharUIData(CharLevelTableInfo currentInfo)
	{		
		currentHp		= currentInfo.hp;
		currentSpeed	= currentInfo.spd;
	}

	#region [Porperty]
	public int	 currentHp		{ get; private set; }
	public float currentSpeed	{ get; private set; }
	public int	 currentEnergy	{ get; private set; }
	#endregion
}
