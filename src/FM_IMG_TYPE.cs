/// <summary>
/// A card image kind; 0 (the unset value) is a colour image.
/// </summary>
public enum FM_IMG_TYPE
{
	colorNotUse = 1,
}
