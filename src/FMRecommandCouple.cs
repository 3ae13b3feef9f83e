using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The couple-game partner search: the partners the server offered, how long until it may be asked
/// again, and the player's own offer that is sent to it.
/// </summary>
public static class FMRecommandCouple
{
	public static List<FMRecommandCoupleInfo> s_listRecommandCouple = new List<FMRecommandCoupleInfo>();

	public static FMRecommandCoupleInfo s_MyData = new FMRecommandCoupleInfo();

	/// <summary>
	/// Seconds between two searches.
	/// </summary>
	public static float nCoupleRandomSearchTime;

	/// <summary>
	/// Adds a partner of the search reply: {uid, online_type, gender, age_type, etc_info:
	/// {nickname, pic_url, user_lv, pr_message, open_age, kakako_playerId, pic_onoff,
	/// game_money}}.
	/// </summary>
	public static void AddRecommandCoupleInfo(JSONNode node)
	{
		FMRecommandCoupleInfo info = new FMRecommandCoupleInfo();
		info.uid = node["uid"].Value;
		info.online_type = node["online_type"].AsInt;
		info.gender = node["gender"].AsInt;
		info.age_type = node["age_type"].AsInt;
		JSONNode etc = node["etc_info"];
		info.nickname = etc["nickname"].Value;
		info.pic_url = etc["pic_url"].Value;
		info.user_lv = etc["user_lv"].AsInt;
		info.pr_message = etc["pr_message"].Value;
		info.open_age = etc["open_age"].AsInt;
		info.kakao_playerId = etc["kakako_playerId"].Value;
		info.pic_onoff = etc["pic_onoff"].AsInt;
		info.game_money = etc["game_money"].AsDouble;
		s_listRecommandCouple.Add(info);
	}

	/// <summary>
	/// Fills the player's own offer from his profile with the online state (OnlineStatus) and
	/// registers it with the server.
	/// </summary>
	public static void MyDataSettingAndSend(MBUserInfo user, int onlineType)
	{
		s_MyData.uid = user.strUID;
		s_MyData.online_type = onlineType;
		s_MyData.gender = user.nGenderType;
		s_MyData.age_type = GetAgeType(user.nBornedYear);
		s_MyData.nickname = user.strNickname;
		s_MyData.pic_url = user.ProfileURL;
		s_MyData.user_lv = user.nLevel.Val;
		s_MyData.kakao_playerId = user.KakaoPlayerID;
		s_MyData.game_money = user.dGame_Money;
		MBNetworkHTTP http = MBNetworkHTTP.Instance();
		if (http != null)
		{
			http.StartCoroutine(http.RequestFuncCoupleRandomAdd(s_MyData));
		}
	}

	/// <summary>
	/// The age group by decades of age (0 when the birth year is unknown).
	/// </summary>
	private static int GetAgeType(int bornYear)
	{
		if (bornYear <= 0)
		{
			return 0;
		}
		return Math.Max(1, (DateTime.Now.Year - bornYear) / 10);
	}
}
