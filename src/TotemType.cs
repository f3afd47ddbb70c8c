/// <summary>
/// Two totem kinds: Grid1 is 0 and Grid2 is 1.
/// </summary>
public enum TotemType
{
	Grid1 = 0,
	Grid2,
}
