/// <summary>
/// AI chat kinds; only Normal exists.
/// </summary>
public enum FM_AI_CHATTINGTYPE
{
	Normal = 0,
}
