/// <summary>
/// A Unity layer number (5 is Unity's UI layer).
/// </summary>
public enum MB_CAMERA_LAYER
{
	MB_UI = 5,
}
