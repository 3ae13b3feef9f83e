/// <summary>
/// Tooltip kinds, numbered from Money at zero.
/// </summary>
public enum FM_TOOL_TIP
{
	Money = 0,
	MainLandMark,
	LandMarkUpgrade,
	FriendsLock,
}
