/// <summary>
/// Match kinds in the server's scope list.
/// </summary>
public enum MB_UNIT_MATCH_TYPE
{
	_2P_4P = 1,
	ONE_ON_ONE,
	TEAM,
	COUPLE_TAG,
}
