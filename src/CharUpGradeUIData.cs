/*
 * Builds the data for one level-up option in the upgrade UI from the current and next level table
 * rows. The level-up type decides which stat pair is copied. The gold cost always comes from the
 * current level's row.
 */
using UnityEngine;
using RENLAVO.Table;


/// <summary>
/// 한레벨업의 한 UI DATA 
/// </summary>
public class CharUpGradeUIData
{

	public CharUpGradeUIData(CharLevelTableInfo curCharInfo, CharLevelTableInfo nextCharInfo, CharLevelUpType lvUpType)
	{
		NextLevel = nextCharInfo.level;
		CurLevel = curCharInfo.level;

		// A type outside these four cases leaves NextValue, CurValue and LvUpGold at 0 and Type at
		// the enum's default.
		switch (lvUpType)
		{
			case CharLevelUpType.HP:
				NextValue = nextCharInfo.hp;
				CurValue = curCharInfo.hp;
				Type = lvUpType;
				LvUpGold = curCharInfo.hpLvUpAmt;
				break;

			case CharLevelUpType.SPEED:
				NextValue = nextCharInfo.spd;
				CurValue = curCharInfo.spd;
				Type = lvUpType;
				LvUpGold = curCharInfo.spdLvUpAmt;
				break;

			case CharLevelUpType.SALEBONUS:
				NextValue = nextCharInfo.saleBonus;
				CurValue = curCharInfo.saleBonus;
				Type = lvUpType;
				LvUpGold = curCharInfo.saleBonusLvUpAmt;
				break;

			case CharLevelUpType.POTIONMAX:
				NextValue = nextCharInfo.potion;
				CurValue = curCharInfo.potion;
				Type = lvUpType;
				LvUpGold = curCharInfo.potionLvUpAmt;
				break;
		}

	}

	#region [Property]
	#region Int
	public int NextLevel { get; private set; }
	public int CurLevel { get; private set; }
	#endregion
	#region Float
	public float NextValue { get; private set; }
	public float CurValue { get; private set; }
	#endregion
	#region Etc
	public CharLevelUpType Type { get; private set; }
	public int LvUpGold { get; private set; }
	#endregion
	#endregion
	
}
