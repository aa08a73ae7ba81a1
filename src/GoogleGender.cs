/// <summary>
/// Google profile gender codes; the values run in reverse order, with Unknown as 2.
/// </summary>
public enum GoogleGender
{
	Unknown = 2,
	Male = 1,
	Female = 0
}
