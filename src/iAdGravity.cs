/// <summary>
/// Banner ad placement: top or bottom of the screen.
/// </summary>
public enum iAdGravity
{
	TOP = 0,
	BOTTOM = 1
}
