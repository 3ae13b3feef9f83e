/// <summary>
/// Chat channel: everyone, or team only.
/// </summary>
public enum FM_CHAT_TYPE
{
	All = 0,
	Team,
}
