using System;
using System.Collections.Generic;
using Kakaogame.SDK;

/// <summary>
/// The Kakao leaderboards as the ranking screens read them: my rank and score, the ranks of my
/// Kakao friends who play (FriendRanks), the top players (TopRankers), and the game server's friend
/// list keyed by Kakao player id (FriendRanksGameServer, filled by FuncFriendsListWorld). Requests
/// go to the Kakao SDK; a caller waits while the state it polls is "in progress" or the list it
/// polls is null.
/// </summary>
public static class LeaderBoardForKakao
{
	/// <summary>
	/// State of the last my-rank request. READY: asked, no answer yet.
	/// </summary>
	public enum EInfoState
	{
		NONE = 0,
		READY,
		SUCCESS,
		FAIL,
	}

	// Other names the callers use for the in-progress state of the same request.
	public static class LoadRankState
	{
		public const EInfoState CProcess = EInfoState.READY;
	}

	public static class GetMyRankState
	{
		public const EInfoState Attempting = EInfoState.READY;
	}

	public const string kakao_leaderboard_id				= "weekly";
	public const string kakao_leaderboard_id_challenge		= "challenge";

	private const int TOP_RANK_COUNT = 100;

	public static EInfoState LoadMyRankState = EInfoState.NONE;

	// Number of ranked players on each board (the percentile base).
	public static int rankTotalCnt = 0;
	public static int rankTotalCnt_Challenge = 0;

	// Me and my Kakao friends who play, best score first (null while loading).
	public static List<MBFriendInfo> FriendRanks = null;

	// Top players of each board (null while loading).
	public static List<MBFriendInfo> TopRankers = null;
	public static List<MBFriendInfo> TopRankers_Challenge = null;

	// Game-server friends keyed by Kakao player id.
	public static Dictionary<string, MBFriendInfo> FriendRanksGameServer = new Dictionary<string, MBFriendInfo>();

	/// <summary>
	/// The game-server friends and me, best score first (the scores as loaded before this game).
	/// </summary>
	public static List<MBFriendInfo> FriendRanksGameServerBuffer
	{
		get
		{
			List<MBFriendInfo> list = new List<MBFriendInfo>();
			if (FriendRanksGameServer != null)
				list.AddRange(FriendRanksGameServer.Values);
			if (!list.Contains(MBUserInfo.Instance))
				list.Add(MBUserInfo.Instance);
			list.Sort((a, b) => b.dScore.CompareTo(a.dScore));
			return list;
		}
	}

	// Player data for the leaderboard profile (last login, profile option ...): nothing reads it back.
	public static void SetInfo(string strKey, string strValue)
	{
	}

	/// <summary>
	/// Reads my rank and score on the board (weekly by default) into user.
	/// </summary>
	public static void GetMyRanking(MBUserInfo user, string strLeaderboardId = kakao_leaderboard_id)
	{
		if (!KGSession.isLoggedIn || user == null)
		{
			LoadMyRankState = EInfoState.FAIL;
			return;
		}

		LoadMyRankState = EInfoState.READY;
		string myPlayerId = KGSession.currentPlayer.playerId;

		KGLeaderboard.LoadScores(strLeaderboardId, null, (result) =>
		{
			if (!result.isSuccess)
			{
				LoadMyRankState = EInfoState.FAIL;
				return;
			}

			bool bChallenge = strLeaderboardId == kakao_leaderboard_id_challenge;
			if (bChallenge)
				rankTotalCnt_Challenge = result.content.Count;
			else
				rankTotalCnt = result.content.Count;

			KGLeaderboard.KGScore mine = result.content.Find(s => s.playerId == myPlayerId);
			long rank = (mine != null) ? mine.rank : 0;

			if (bChallenge)
			{
				user.nChallengeGlobalRankingCurrent = rank;
			}
			else
			{
				user.nGlobalRanking = rank;
				user.nGlobalRankingCurrent = rank;
				if (mine != null)
					user.dScore = mine.score;
			}
			LoadMyRankState = EInfoState.SUCCESS;
		});
	}

	/// <summary>
	/// Builds FriendRanks: me and my Kakao friends who play, with their weekly scores.
	/// </summary>
	public static void GetFriendsRank()
	{
		FriendRanks = null;

		if (!KGSession.isLoggedIn)
		{
			FriendRanks = new List<MBFriendInfo>();
			return;
		}

		KGPlayer me = KGSession.currentPlayer;
		KGPlayer.LoadFriendPlayers((friendsResult) =>
		{
			List<KGPlayer> players = new List<KGPlayer>();
			players.Add(me);
			if (friendsResult.isSuccess)
				players.AddRange(friendsResult.content);

			List<string> playerIds = players.ConvertAll(p => p.playerId);
			KGLeaderboard.LoadScores(kakao_leaderboard_id, playerIds, (scoresResult) =>
			{
				List<MBFriendInfo> list = new List<MBFriendInfo>();
				foreach (KGPlayer player in players)
				{
					MBFriendInfo info = (player == me) ? MBUserInfo.Instance : new MBFriendInfo();
					if (player != me)
					{
						info.SetSocialUser(new SocialUser(player));
						info.isKakaoFriend = true;
					}
					else if (info.socialInfo == null)
					{
						info.SetSocialUser(new SocialUser(player));
					}

					KGLeaderboard.KGScore score = scoresResult.isSuccess ? scoresResult.content.Find(s => s.playerId == player.playerId) : null;
					info.dScore = (score != null) ? score.score : 0;
					info.bPlayThisWeek = score != null;
					list.Add(info);
				}

				list.Sort((a, b) => b.dScore.CompareTo(a.dScore));
				for (int i = 0; i < list.Count; i++)
					list[i].nFriendRanking = list[i].bPlayThisWeek ? i + 1 : 0;

				FriendRanks = list;
			});
		});
	}

	/// <summary>
	/// Loads the top players of a board into TopRankers (or TopRankers_Challenge).
	/// </summary>
	public static void GetTopRank(string strLeaderboardId = kakao_leaderboard_id)
	{
		bool bChallenge = strLeaderboardId == kakao_leaderboard_id_challenge;
		if (bChallenge)
			TopRankers_Challenge = null;
		else
			TopRankers = null;

		List<MBFriendInfo> list = new List<MBFriendInfo>();
		if (!KGSession.isLoggedIn)
		{
			SetTopRankers(bChallenge, list);
			return;
		}

		KGLeaderboard.LoadScores(strLeaderboardId, null, (result) =>
		{
			if (result.isSuccess)
			{
				for (int i = 0; i < result.content.Count && i < TOP_RANK_COUNT; i++)
				{
					KGLeaderboard.KGScore score = result.content[i];
					MBFriendInfo known = FindByPlayerId(score.playerId);
					MBFriendInfo info = new MBFriendInfo();
					info.KakaoPlayerID = score.playerId;
					if (known != null)
					{
						info.socialInfo = known.socialInfo;
						info.strUID = known.strUID;
						info.strNickname = known.strNickname;
						info.strProfileUrl = known.strProfileUrl;
					}
					info.dGlobalScore = score.score;
					info.nGlobalRankingCurrent = score.rank;
					list.Add(info);
				}
			}
			SetTopRankers(bChallenge, list);
		});
	}

	private static void SetTopRankers(bool bChallenge, List<MBFriendInfo> list)
	{
		if (bChallenge)
			TopRankers_Challenge = list;
		else
			TopRankers = list;
	}

	private static MBFriendInfo FindByPlayerId(string strPlayerId)
	{
		if (string.IsNullOrEmpty(strPlayerId))
			return null;
		if (FriendRanks != null)
		{
			MBFriendInfo info = FriendRanks.Find(f => f.KakaoPlayerID == strPlayerId);
			if (info != null)
				return info;
		}
		MBFriendInfo gameFriend;
		if (FriendRanksGameServer != null && FriendRanksGameServer.TryGetValue(strPlayerId, out gameFriend))
			return gameFriend;
		return null;
	}

	/// <summary>
	/// My Kakao friend entry (with its social profile and friend rank) for a player, by Kakao
	/// player id or Kakao user id; null when the player is not a Kakao friend.
	/// </summary>
	public static MBFriendInfo GetKakaoFriend(MBFriendInfo info)
	{
		if (info == null || FriendRanks == null)
			return null;

		return FriendRanks.Find(f => f.socialInfo != null &&
			((!string.IsNullOrEmpty(info.KakaoPlayerID) && f.KakaoPlayerID == info.KakaoPlayerID) ||
			 (info.socialInfo != null && !string.IsNullOrEmpty(info.socialInfo.UserID) && f.socialInfo.UserID == info.socialInfo.UserID)));
	}

	/// <summary>
	/// A game-server friend who is also a Kakao friend, by game uid.
	/// </summary>
	public static MBFriendInfo GetKakaoFriendBystrUID(string strUID)
	{
		if (string.IsNullOrEmpty(strUID) || FriendRanksGameServer == null)
			return null;

		foreach (MBFriendInfo info in FriendRanksGameServer.Values)
		{
			if (info.strUID == strUID && info.socialInfo != null)
				return info;
		}
		return null;
	}

	/// <summary>
	/// A friend by game uid, from the game-server list or else from the Kakao friend ranks.
	/// </summary>
	public static MBFriendInfo GetRankInfoKakaoAndGameFriend(string strUID)
	{
		if (string.IsNullOrEmpty(strUID))
			return null;

		if (FriendRanksGameServer != null)
		{
			foreach (MBFriendInfo info in FriendRanksGameServer.Values)
			{
				if (info.strUID == strUID)
					return info;
			}
		}
		if (FriendRanks != null)
			return FriendRanks.Find(f => f.strUID == strUID);
		return null;
	}

	/// <summary>
	/// The profile picture url of a friend by Kakao player id (empty when unknown).
	/// </summary>
	public static string GetFriendInProfileURL(string strPlayerId)
	{
		MBFriendInfo info = FindByPlayerId(strPlayerId);
		if (info == null)
			return string.Empty;
		string url = info.ProfileURL;
		return url ?? string.Empty;
	}

	/// <summary>
	/// Records where a friend is now (MB_USER_LOCATION value) on every entry with that game uid.
	/// </summary>
	public static void UpdateUserOnlineLocation(string strUID, int nLocation)
	{
		if (string.IsNullOrEmpty(strUID))
			return;

		if (FriendRanksGameServer != null)
		{
			foreach (MBFriendInfo info in FriendRanksGameServer.Values)
			{
				if (info.strUID == strUID)
					info.online_location = nLocation;
			}
		}
		if (FriendRanks != null)
		{
			foreach (MBFriendInfo info in FriendRanks)
			{
				if (info.strUID == strUID)
					info.online_location = nLocation;
			}
		}
	}
}
