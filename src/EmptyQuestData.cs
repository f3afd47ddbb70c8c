/*
 * Data-less quest requirement for QuestType.None; the base IsClear keeps it uncleared.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class EmptyQuestData : QuestData
{
    public EmptyQuestData() { }
}
