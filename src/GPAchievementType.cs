/// <summary>
/// Google Play achievement kinds: standard, or incremental with a progress count.
/// </summary>
public enum GPAchievementType
{
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1
}
