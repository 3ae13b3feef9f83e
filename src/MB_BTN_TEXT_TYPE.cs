/// <summary>
/// Button text kinds; only OK, value 0, is defined.
/// </summary>
public enum MB_BTN_TEXT_TYPE
{
	OK = 0,
}
