/// <summary>
/// Holds a character summary: level, TP gained, current TP and gold gained, all set once by the
/// constructor.
/// </summary>
public class SummaryCharUIData
{
    public int level { get; private set; }
	public float getTP { get; private set; }
	public float currTP { get; private set; }
	public int getGold { get; private set; }

	public SummaryCharUIData(int charlevel, float getTp, float currTp, int gold)
    {
		this.level = charlevel;
		this.getTP = getTp;
		this.currTP = currTp;
		this.getGold = gold;
    }
}
