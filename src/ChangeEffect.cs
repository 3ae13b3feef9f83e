/// <summary>
/// Effect played on a change: none, fading out, or fading in.
/// </summary>
public enum ChangeEffect
{
	None = 0,
	Fade_Out,
	Fade_In,
}
