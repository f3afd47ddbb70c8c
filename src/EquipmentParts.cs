using UnityEngine;

/// <summary>
/// Count is not a part. It equals the number of parts, 3, for sizing arrays.
/// </summary>
public enum EquipmentParts
{
	Weapon,		// 무기
    Armor,		// 방어구
    Accessory,  // 악세사리
    Count
}
