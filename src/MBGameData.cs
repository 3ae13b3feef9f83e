/// <summary>
/// Game-wide constants. Times are in seconds, as TimeRecord.PassTime counts them.
/// </summary>
public static class MBGameData
{
	// A package offer shows for a day after it starts; the offer record resets after a week.
	public const long PACKAGE_SHOW_TIME = 24 * 60 * 60;
	public const long PACKAGE_RESET_TIME = 7 * 24 * 60 * 60;
}
