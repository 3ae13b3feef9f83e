/// <summary>
/// A Unity layer number (5 is Unity's UI layer).
/// </summary>
public enum MB_LAYER_TYPE
{
	UI = 5,
}
