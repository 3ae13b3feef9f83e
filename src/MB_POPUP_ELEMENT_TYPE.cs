/// <summary>
/// TEXT 0, SPRITE 1 and TEXTURE 2; NULL is -1, MAX 3.
/// </summary>
public enum MB_POPUP_ELEMENT_TYPE : int
{
	NULL = -1,
	TEXT = 0,
	SPRITE,
	TEXTURE,

	MAX,
}
