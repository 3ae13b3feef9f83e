/// <summary>
/// A friend who may be invited to a game (FuncInGameInviteCheck "inviteable_user_list"): uid,
/// where he is, money, level, gender and whether he can be or refuses to be invited.
/// </summary>
public class InviteFriendUID
{
	/// <summary>
	/// Where the friend is (the server's location).
	/// </summary>
	public enum eOnlineInfo
	{
		kOFFLINE = 0,
		kONLINE = 1,
		kGAME_PLAY = 2,
		kGAME_REWARD = 3,
	}

	public string uid;

	public eOnlineInfo location;

	public double game_money;

	public double game_safe_money;

	public bool reject_invite;

	public bool is_inviteable;

	public int min_enter_ch;

	public float time;

	public int gender_type;

	public int gender_category;

	public int level;

	public bool isSameRoom;
}
