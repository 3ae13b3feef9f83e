/// <summary>
/// Gauge kinds; Null is none, then dice and speed.
/// </summary>
public enum FM_GAUGE_TYPE
{
	Null = 0,
	DICE,
	SPEED,
}
