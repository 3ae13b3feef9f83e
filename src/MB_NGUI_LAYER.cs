/// <summary>
/// A Unity layer number.
/// </summary>
public enum MB_NGUI_LAYER
{
	TOP_UI_LAYER = 10,
}
