public enum MB_NATION_GROUP : int
{
	/// <summary>
	/// ALL is 0, and the line groups number 1 to 4.
	/// </summary>
	ALL = 0,
	FIRST_LINE,
	SECOND_LINE,
	THIRD_LINE,
	FOURTH_LINE,
	NONE = -1,	// a nation in no group
	NULL = NONE,
}
