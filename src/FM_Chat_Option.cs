/// <summary>
/// Sent as one byte with an emoticon/chat; None is an all-player message.
/// </summary>
public enum FM_Chat_Option
{
	None = 0,
	TeamA,
	TeamB,
}
