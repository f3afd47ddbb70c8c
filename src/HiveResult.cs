/// <summary>
/// Result codes as integer constants: zero is success, 10 is restore-not-owned, negatives are
/// failures, and -99 is unknown. Being static readonly rather than const, they can't be used as
/// switch case labels.
/// </summary>
public static class HiveResult {
	public static readonly int SUCCESS = 0;
	public static readonly int RESTORE_NOT_OWNED = 10;
	public static readonly int INVALID_PARAM = -1;
	public static readonly int NOT_SUPPORTED = -2;
	public static readonly int IN_PROGRESS = -3;
	public static readonly int TIMEOUT = -4;
	public static readonly int NETWORK = -5;
	public static readonly int CANCELED = -6;
	public static readonly int NEED_INITIALIZE = -7;
	public static readonly int RESPONSE_FAIL = -8;
	public static readonly int INVALID_SESSION = -9;
	public static readonly int NEED_RESTORE = -10;
	public static readonly int UNKNOWN = -99;
}
