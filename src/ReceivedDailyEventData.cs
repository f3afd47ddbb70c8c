/// <summary>
/// Today's attendance: the day number reached and the seconds left until the next day's reward.
/// </summary>
public class ReceivedDailyEventData
{
    public int day_number;
    public int remainingTimestamp;
}
