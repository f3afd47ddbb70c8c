/// <summary>
/// None is 0, then hero classes 1 to 3; Count is 4, including None.
/// </summary>
public enum HeroClassType
{
	None = 0,
	Warrior,
	Wizard,
	Archer,
	
	Count
}
