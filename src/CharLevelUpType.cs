/// <summary>
/// DEFAULT is 0, and HP, SPEED, SALEBONUS and POTIONMAX take 1 to 4.
/// </summary>
public enum CharLevelUpType
{
	DEFAULT = 0,
	HP,
	SPEED,
    SALEBONUS,
    POTIONMAX,
}
