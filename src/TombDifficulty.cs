/// <summary>
/// Tomb difficulty codes 101, 102 and 103, so zero is not a named member.
/// </summary>
public enum TombDifficulty
{
    TOMB_DIFFICULTY_EASY = 101,
    TOMB_DIFFICULTY_NORMAL,
    TOMB_DIFFICULTY_HARD
}
