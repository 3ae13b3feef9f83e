/// <summary>
/// A building card id modulo 100: 0-3 are the plain buildings, anything else is a landmark.
/// </summary>
public enum BUILD_LAND
{
	basic = 0,
	villa,
	building,
	hotel,
}
