/// <summary>
/// NULL is -1; CLOSE is 0, NO_OR_YES 1 and MAX 2.
/// </summary>
public enum MB_POPUP_BUTTON_TYPE : int
{
	NULL = -1,
	CLOSE = 0,
	NO_OR_YES,
	MAX,
}
