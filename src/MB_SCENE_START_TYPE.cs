/// <summary>
/// NONE is 0, so a field that was never set means no start effect.
/// </summary>
public enum MB_SCENE_START_TYPE
{
	NONE = 0,
	FADEIN,
	BLACK,
}

public enum MB_STAT_TYPE
{
	DICE = 0,
	FRIENDS,
	PLAYER = DICE,	// the player's own (dice) stats
}
