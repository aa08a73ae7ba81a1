/// <summary>
/// Profile picture sizes, named in lowercase like the size strings they mirror.
/// </summary>
public enum FacebookProfileImageSize
{
	large = 0,
	normal = 1,
	small = 2,
	square = 3
}
