/// <summary>
/// Who an in-game chat line is shown to.
/// </summary>
public enum FM_INGAME_CHAT_TARGET
{
	Other = 0,
	MeAndOther,
}
