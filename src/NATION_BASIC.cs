/// <summary>
/// The basic nation byte of a room seat.
/// </summary>
public enum NATION_BASIC
{
	DAY = 0,
}
