/// <summary>
/// Mail kinds; None is zero.
/// </summary>
public enum FM_MailType
{
	None = 0,
	Normal,
	Social,
	MESSAGE,
}
