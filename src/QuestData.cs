/*
 * Base for quest requirements: a type, a request ID and a request value. These are filled from a
 * main quest row or from an item requirement. Subclasses override the virtual IsClear,
 * GetCurrentState and Clear.
 */
using System;
using RENLAVO.Table;

/// <summary>
/// 퀘스트
/// </summary>
[Serializable]
public abstract class QuestData : ToStringBase
{
    private QuestType questType;
    private int requestID;
    private int requestValue;

    protected QuestData() { }

    protected QuestData(MainQuestInfo info)
    {
        questType = info.questType;
        requestID = info.requestID;
        requestValue = info.requestValue;
    }

    protected QuestData(ItemInfo info)
    {
        // An item requirement always becomes RequestItem, with the item ID and count as ID and
        // value.
        questType = QuestType.RequestItem;
        requestID = info.idNum;
        requestValue = info.count;
    }

    #region Public Properties
    /// <summary>
    /// 퀘스트 타입
    /// </summary>
    public QuestType Type
    {
        get { return questType; }
    }

    public int RequestID
    {
        get { return requestID; }
    }

    public int RequestValue
    {
        get { return requestValue; }
    }
    #endregion

    /// <summary>
    /// By default a requirement never clears, reports state 0 and releases nothing.
    /// </summary>
    public virtual bool IsClear()
    {
        return false;
    }

    public virtual int GetCurrentState()
    {
        return 0;
    }

    public virtual void Clear()
    {
    }
}
