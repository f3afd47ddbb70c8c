/// <summary>
/// GetSubQuest request type: 0 replaces the quest given by its uid, 1 fills an empty slot.
/// </summary>
public enum SubQuestGetType
{
    ClearQuest = 0,
    NotExistQuest = 1,
}
