/// <summary>
/// Popup states, passed where the popup calls take an int.
/// </summary>
public static class MB_STATE
{
	public const int NONE = 0;
}
