/// <summary>
/// A Unity layer number.
/// </summary>
public enum MBACTIVE_LAYER
{
	ACTIVE_SCRIPT_POPUP = 11,
}
