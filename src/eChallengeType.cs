/// <summary>
/// Mission types 1-9 as the server sends them: below 4 the nation types, 4/7/8/9 the single-reward
/// layout, and the titles ingame_popup_mission_title{n}.
/// </summary>
public enum eChallengeType
{
	NATION_BIRTHDAY = 1,
	NATION_SET,
	DIFFRENT_NATION,
	PAY_MONEY,
	LIVE_MONEY,
	REMOVE_LANDMARK,
	RECEIVE_TOLL,
	GRAB_LAND,
	REMOVE_BANK,
}
