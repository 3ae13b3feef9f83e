/// <summary>
/// Animator parameter names of the lobby character. MENU is a bool, the idles are triggers.
/// </summary>
public static class MBCharAniConst
{
	public const string MENU	= "menu";
	public const string IDLE02	= "idle02";
	public const string IDLE03	= "idle03";
}
