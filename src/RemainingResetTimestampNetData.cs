/// <summary>
/// Seconds left until the server resets the tomb.
/// </summary>
public class RemainingResetTimestampNetData
{
    public int tomb_timestamp;
}
