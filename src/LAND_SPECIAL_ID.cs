/// <summary>
/// Land ids of the corner tiles (start 0, jail 8, Olympic 16, travel 24).
/// </summary>
public enum LAND_SPECIAL_ID
{
	OLYMPIC = 16,
}
