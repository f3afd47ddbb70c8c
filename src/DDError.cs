/// <summary>
/// Result codes with fixed values 0 to 23. Success is 3, not 0, so a default or zeroed DDError
/// reads as InventoryOverflow rather than as success.
/// </summary>
public enum DDError
{
	InventoryOverflow = 0,
	NoSearchHero = 1,
	NotEnoughCurrency = 2,
	Success = 3,
	NotEnoughItem = 4,
	MaxLevel = 5,
	HeroGraduate = 6,
	FailToGoUpstairs = 7,
	GoUpstairs = 8,
	DungeonIsFull = 9,
	MaxCurrency = 10,
	DataError = 11,
	NotEquipped = 12,
	AlreadyEquipped = 13,
	NoSearchItem = 14,
	Locked = 15,
	Fail = 16,
	CannotHaggle = 17,
	SubQuestDone = 18,
	SubQuestGiveup = 19,
	NicknameNull = 20,
	NicknameLengthFault = 21,
	NicknameDuplicate = 22,
	NicknameBan = 23,
}
