/// <summary>
/// Chessman camera kinds; only INGAME_MY_CAM, value 0, is defined.
/// </summary>
public enum MB_CHESSMAN_CAM
{
	INGAME_MY_CAM = 0,
}
