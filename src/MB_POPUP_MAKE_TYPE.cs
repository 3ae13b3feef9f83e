/// <summary>
/// COPY is 0 and NON_COPY 1; NULL is -1, MAX 2.
/// </summary>
public enum MB_POPUP_MAKE_TYPE : int
{
	NULL = -1,
	COPY = 0,
	NON_COPY,
	MAX,
}
