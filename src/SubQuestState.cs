/// <summary>
/// Sub-quest state as the server sends it; New (1) is a quest in play, with its members.
/// </summary>
public enum SubQuestState
{
    New = 1,
}
