/// <summary>
/// Achievement kinds with explicit codes 0 to 6, with None as zero.
/// </summary>
public enum AchievementType
{
	None				    = 0,
	StageClear				= 1,
	GetItem					= 2,
	LevelUpWorker			= 3,
	LevelUpHP			    = 4,
	LevelUpSpeed			= 5,
	TombStageClear			= 6
}
