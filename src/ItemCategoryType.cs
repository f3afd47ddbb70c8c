/*
 * Item categories as bit flags that can be combined with bitwise OR.
 */
using System;

[Flags]
public enum ItemCategoryType
{
	None		= 0,
	Currency	= 1,
	Potion		= 1 << 1,
	Material	= 1 << 2,
	Weapon		= 1 << 3,
	Armor		= 1 << 4,
	Accessory	= 1 << 5,
	
	/// <summary>
	/// All is 63, the six bits from 1 to 32.
	/// </summary>
	All			= Currency | Potion | Material | Weapon | Armor | Accessory,
}
