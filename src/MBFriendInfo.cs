using System.Collections.Generic;

/// <summary>
/// A player as the friend lists, rankings and profiles show them: game uid, nickname, level and
/// exp, social (Kakao) profile, scores and rankings, the friend timestamps, the character, dice
/// and best card in use. MBUserInfo (the signed-in player) derives from it.
/// </summary>
public class MBFriendInfo
{
	/// <summary>
	/// Win and loss counts of the profile's record page (FuncUserWinInfo).
	/// </summary>
	public class DetailInfo
	{
		public int total_win;

		public int total_defeat;

		public int total_top_win_point;

		public int total_sum_win_point;

		public int total_win_streak;

		public int first;

		public int second;

		public int third;

		public int week_person_win;

		public int week_person_defeat;

		public int week_team_win;

		public int week_team_defeat;

		public int week_top_win_point;

		public int week_sum_win_point;
	}

	/// <summary>
	/// A level and the total exp it was worked out from.
	/// </summary>
	public class MBUserLevInfo
	{
		public int m_lv;

		public int m_exp;
	}

	public SocialUser socialInfo;

	public string KakaoPlayerID;

	public string strUID;

	public string strNickname;

	public string strOriNickname;

	public string strProfileUrl;

	public MBInt nLevel = new MBInt(1);

	public MBInt nExp = new MBInt(0);

	public double dScore;

	public double dGlobalScore;

	public long nGlobalRanking;

	public long nGlobalRankingCurrent;

	public long nChallengeGlobalRankingCurrent;

	public int nGlobalGrade;

	public int nFriendRanking;

	public bool bPlayThisWeek;

	public bool isKakaoFriend;

	public bool bDormant;

	public int online_location;

	public long lSendEnergyTimeStamp;

	public long lSendHelpTimeStamp;

	public long lSendWakeTimeStamp;

	public long lFriendRequestTimeStamp;

	public long lLastLoginTimeStamp;

	public string strLastLoginTime;

	public MBInfoCharacterData usingCharacter;

	public MBInfoDiceData usingDice;

	public MBInfoCard bestCard;

	public DetailInfo m_detailInfo;

	public int nWinRate;

	public int nTopScore;

	public int nTotalWinPoint;

	public int nBuldingTotalPrice;

	public int nBuldingAverageGrade;

	public string strChallengeWin;

	public string strChallengeDefeat;

	/// <summary>
	/// The profile picture: the social profile's image when it has one, else the game server's
	/// url; empty (not null) once a social profile is set without either.
	/// </summary>
	public string ProfileURL
	{
		get
		{
			if (socialInfo != null && !string.IsNullOrEmpty(socialInfo.ImageURL))
			{
				return socialInfo.ImageURL;
			}
			if (!string.IsNullOrEmpty(strProfileUrl))
			{
				return strProfileUrl;
			}
			return (socialInfo != null) ? string.Empty : strProfileUrl;
		}
	}

	/// <summary>
	/// Sets (or with null, clears) the social profile; the Kakao player id follows it.
	/// </summary>
	public void SetSocialUser(SocialUser user)
	{
		socialInfo = user;
		KakaoPlayerID = (user != null) ? user.NzPlayerId : null;
	}

	public bool IsCurrentSocialLogin()
	{
		return socialInfo != null && !string.IsNullOrEmpty(socialInfo.UserID);
	}

	/// <summary>
	/// Whether a stored picture url is the one the social profile has now.
	/// </summary>
	public bool EqualsProfileUrlFromKakao(string url)
	{
		string current = ProfileURL;
		if (string.IsNullOrEmpty(current))
		{
			return string.IsNullOrEmpty(url);
		}
		return current.Equals(url);
	}

	public virtual MBInfoCard GetBestCard()
	{
		return bestCard;
	}

	/// <summary>
	/// The level that the player's exp plus addExp reaches on the user level table (never below
	/// the present level), with that total exp.
	/// </summary>
	public MBUserLevInfo GetLvInfo(int addExp)
	{
		MBUserLevInfo info = new MBUserLevInfo();
		info.m_exp = nExp.Val + addExp;
		info.m_lv = nLevel.Val;
		Dictionary<int, UserLevelData> table = MBUserLevelData.dicUserLevelData;
		int next = info.m_lv + 1;
		while (table.ContainsKey(next) && table[next].exp <= info.m_exp)
		{
			info.m_lv = next;
			next++;
		}
		return info;
	}
}
