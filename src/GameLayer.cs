/// <summary>
/// A Unity layer number (5 is Unity's UI layer).
/// </summary>
public enum GameLayer
{
	UI = 5,
}
