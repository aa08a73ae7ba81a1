/// <summary>
/// Result codes an iOS native dialog reports; unlike the Android set, there is no CLOSED.
/// </summary>
public enum IOSDialogResult
{
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4
}
