/// <summary>
/// A player offered as a partner for a couple game (FuncCoupleRandomSearch), or the player's own
/// offer (FuncCoupleRandomAdd): uid, online state, gender, age group and the profile shown.
/// </summary>
public class FMRecommandCoupleInfo
{
	public string uid;

	public int online_type;

	public int gender;

	public int age_type;

	public int open_age;

	public string nickname;

	public string pic_url;

	public int pic_onoff;

	public int user_lv;

	public string pr_message;

	public string kakao_playerId;

	public double game_money;

	public bool ignore;
}
