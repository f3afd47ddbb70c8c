/// <summary>
/// None is 0, Male is 1 and Female is 2; Count is 3, including None.
/// </summary>
public enum HeroGender
{
	None = 0,
	Male,
	Female,
	
	Count
}
