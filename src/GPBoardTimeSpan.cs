/// <summary>
/// Google Play leaderboard time windows: daily, weekly or all time.
/// </summary>
public enum GPBoardTimeSpan
{
	TIME_SPAN_DAILY = 0,
	TIME_SPAN_WEEKLY = 1,
	TIME_SPAN_ALL_TIME = 2
}
