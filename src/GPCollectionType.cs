/// <summary>
/// Google Play leaderboard scopes: public scores or the player's social circle.
/// </summary>
public enum GPCollectionType
{
	COLLECTION_PUBLIC = 0,
	COLLECTION_SOCIAL = 1
}
