/// <summary>
/// Popup depths, passed where the popup calls take an int.
/// </summary>
public static class MB_DEPTH
{
	public const int HIGHEST_BLOCK = 1000;
}
