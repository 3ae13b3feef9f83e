/// <summary>
/// The app-review prompt option: on/off, the player-level range it is shown to, its text and the
/// store link it opens.
/// </summary>
public class KakaoOptionParamReview
{
	public bool		bActive;
	public int		nLvMin;
	public int		nLvMax;
	public string	desc = string.Empty;
	public string	url = string.Empty;
}
