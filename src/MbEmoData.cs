/// <summary>
/// One chat emoticon of a character: its index, balloon kind, animation name, text and whether it
/// is in use.
/// </summary>
public class MbEmoData
{
	public int m_EmoticonIdx;

	public int m_charIdx;

	public int m_balloonType;

	public string m_aniName = string.Empty;

	public string m_text = string.Empty;

	public bool m_bUse;
}
