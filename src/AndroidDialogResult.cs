/// <summary>
/// Result codes an Android native dialog reports, including rating-prompt answers and closing.
/// </summary>
public enum AndroidDialogResult
{
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4,
	CLOSED = 5
}
