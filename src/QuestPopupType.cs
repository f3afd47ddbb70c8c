/// <summary>
/// Quest popup kinds: Menu is 0, Stage is 1 and Ingame is 2.
/// </summary>
public enum QuestPopupType
{
	Menu = 0,
	Stage,
	Ingame
}
