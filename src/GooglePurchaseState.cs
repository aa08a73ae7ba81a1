/// <summary>
/// Google purchase outcome codes: purchased, canceled or refunded.
/// </summary>
public enum GooglePurchaseState
{
	PURCHASED = 0,
	CANCELED = 1,
	REFUNDED = 2
}
