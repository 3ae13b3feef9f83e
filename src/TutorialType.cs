/// <summary>
/// Tutorial kinds with gaps in their numbering: NULL is -2 and MAX is 12.
/// </summary>
public enum TutorialType
{
	NULL				= -2,
	INGAME				= 1,
	END					= 5,
	MENU_TUTORIAL		= 6,
	CHANNEL_TUTORIAL	= 7,
	READYROOM_TUTORIAL	= 8,
	RESULT_TUTORIAL		= 11,
	MAX					= 12,
}
