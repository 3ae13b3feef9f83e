/// <summary>
/// Panel sorting orders.
/// </summary>
public enum MB_SORTORDER
{
	DEFAULT = 0,
	ROULLETE_CARD = 10,
}
