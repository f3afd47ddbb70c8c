/// <summary>
/// Snapshot of one quest request: its type, target ID and amount, plus the clear flag and current
/// state, read from QuestData once at construction.
/// </summary>
public class QuestUIData
{
    public long Uid { get; private set; }
    public QuestType Type { get; private set; }
    public int RequestID { get; private set; }
    public int RequestValue { get; private set; }
    public bool IsClear { get; private set; }
	public int CurState { get; private set; }

	public QuestUIData(QuestData data)
	{
		this.Type = data.Type;
		this.RequestID = data.RequestID;
		this.RequestValue = data.RequestValue;
		this.IsClear = data.IsClear();
		this.CurState = data.GetCurrentState();
	}
}
