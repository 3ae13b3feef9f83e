/// <summary>
/// The six saved chat phrases, 0-based; each name is the phrase's PlayerPrefs key.
/// </summary>
public enum FM_EMOTICONTEXT
{
	ChatText0 = 0,
	ChatText1,
	ChatText2,
	ChatText3,
	ChatText4,
	ChatText5,
}
