/// <summary>
/// Card frame kinds: NULL is 0 and LAND_CARD follows as 1.
/// </summary>
public enum MB_CardFrame_Type
{
	NULL = 0,
	LAND_CARD,
}
