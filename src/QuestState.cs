/// <summary>
/// Sub-quest state as the server sends it: Done (1) is a quest whose data is set and in play;
/// QuestController renews the others once their renewal time has passed.
/// </summary>
public enum QuestState
{
    Done = 1,
}
