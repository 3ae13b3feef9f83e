using System;
using System.Collections.Generic;
using UnityEngine;
using Kakaogame.SDK;

/// <summary>
/// The game's wrapper around the Kakao game SDK: sign-in and the local user, friends and
/// invitations, KakaoTalk game messages, push options, the web views, and the game-server url
/// (SERVER_URL, from MBBuildSetting). Every SDK answer is handed to the caller's callbacks; SDK
/// failures come back as (code, message) strings, as SocialExtension's error popups read them.
/// </summary>
public static class Kakao3
{
	/// <summary>
	/// KakaoTalk game messages the game sends to a friend (the SDK template of each is its name).
	/// </summary>
	public enum eGameMsg
	{
		GameMsg_Ticket,
		GameMsg_Boast,
		GameMsg_ComeBack,
		GameMsg_SpecialPresent,
	}

	// The one web server every HTTP api call is posted to.
	public static string SERVER_URL
	{
		get { return MBBuildSetting.c_WebServerUrl; }
	}

	// While set, an HTTP error does not open the error popup (during start-up).
	public static bool m_isInitErrorPopup = false;

	// Signed in with a Kakao account (not a guest).
	public static bool IS_SNS_CONNECT
	{
		get { return KGSession.isLoggedIn; }
	}

	public static bool s_bOnceRegisterOnlinePushListerner = false;

	// Channel table versions: a difference makes the room-making screen restart the game.
	public static int nChannelVersion_local = 0;
	public static int nChannelVersion_server = 0;

	// Invitation event (LoadInvitationEvents / LoadInvitationJoiners).
	public const int LOCAL_INVITATION_EVENT_ID = 1;
	public static int m_nInvitationEventID = 0;
	public static int m_nMaxHostRewardCount = 0;
	public static int m_nTotalJoinerCount = 0;
	public static int m_nInvitedFriend = 0;

	// Invitable friends are handed over in pages of m_invitableLimit; m_invitablepage is the
	// last page loaded (1 = first).
	public static int m_invitablepage = 0;
	public static int m_invitableLimit = 100;

	// Web pages opened in the in-app web view (set from the Kakao option data; empty: none).
	public static string GameGuideUrl = string.Empty;
	public static string CommunityUrl = string.Empty;
	public static string RankGuideUrl = string.Empty;
	public static string LandmarkGuideUrl = string.Empty;
	public static string CompetitionRuleUrl = string.Empty;

	// Premium shop event windows (local time), refreshed from the Kakao option events.
	public static DateTime shop_event_premium_landmark_start = DateTime.MinValue;
	public static DateTime shop_event_premium_landmark_end = DateTime.MinValue;
	public static DateTime shop_event_premium_friends_start = DateTime.MinValue;
	public static DateTime shop_event_premium_friends_end = DateTime.MinValue;

	private static string Code(KGResult result)
	{
		return result.code.ToString();
	}

	#region sign-in

	public static bool IsLoggedIn()
	{
		return KGSession.isLoggedIn;
	}

	/// <summary>
	/// At start: onSuccess when a Kakao session is already open, onNotMember when nobody is
	/// signed in yet (onFail is for an SDK that cannot start).
	/// </summary>
	public static void CheckLogin(Action onSuccess, Action onNotMember, Action onFail)
	{
		if (KGSession.isLoggedIn)
		{
			KakaoLocalUser.Instance.Set(KGSession.currentPlayer);
			if (onSuccess != null)
				onSuccess();
		}
		else if (onNotMember != null)
		{
			onNotMember();
		}
	}

	/// <summary>
	/// Signs in with the Kakao account (isConnectSNS) and fills KakaoLocalUser; a guest
	/// (isConnectSNS false) stays signed out and goes on at once.
	/// </summary>
	public static void Login(bool isConnectSNS, Action onSuccess, Action<string, string> onFail)
	{
		if (!isConnectSNS)
		{
			if (onSuccess != null)
				onSuccess();
			return;
		}

		KGSession.Login((result) =>
		{
			if (result.isSuccess)
			{
				KakaoLocalUser.Instance.Set(KGSession.currentPlayer);
				if (onSuccess != null)
					onSuccess();
			}
			else if (onFail != null)
			{
				onFail(Code(result), result.description);
			}
		});
	}

	/// <summary>
	/// Reads the signed-in player's Kakao profile into KakaoLocalUser.
	/// </summary>
	public static void LocalUser(Action onSuccess, Action<string, string> onFail)
	{
		if (!KGSession.isLoggedIn)
		{
			if (onFail != null)
				onFail(KGSession.NotLoggedIn.ToString(), "not logged in");
			return;
		}

		KakaoLocalUser.Instance.Set(KGSession.currentPlayer);
		if (onSuccess != null)
			onSuccess();
	}

	public static void Logout(Action onSuccess, Action<string, string> onFail)
	{
		KGSession.Logout((result) =>
		{
			if (result.isSuccess)
			{
				MBUserInfo.Instance.SetSocialUser(null);
				if (onSuccess != null)
					onSuccess();
			}
			else if (onFail != null)
			{
				onFail(Code(result), result.description);
			}
		});
	}

	public static void Unregister(Action onSuccess, Action onFail)
	{
		KGSession.Unregister((result) =>
		{
			if (result.isSuccess)
			{
				if (onSuccess != null)
					onSuccess();
			}
			else if (onFail != null)
			{
				onFail();
			}
		});
	}

	/// <summary>
	/// A guest connects a Kakao account; onDone runs once the sign-in has answered.
	/// </summary>
	public static void SwitchAccountKakao(Action onDone)
	{
		KGSession.Login((result) =>
		{
			if (result.isSuccess)
				KakaoLocalUser.Instance.Set(KGSession.currentPlayer);
			if (onDone != null)
				onDone();
		});
	}

	/// <summary>
	/// Puts the Kakao profile on MBUserInfo (so ProfileURL is set: the Kakao picture, or empty);
	/// a guest keeps the game server's picture url, empty when it has none.
	/// </summary>
	public static void GetKakaoTalkProfile()
	{
		if (KGSession.isLoggedIn)
		{
			KakaoLocalUser.Instance.Set(KGSession.currentPlayer);
			MBUserInfo.Instance.SetSocialUser(SocialUser.CreateKakaoUser(KakaoLocalUser.Instance));
		}
		else if (MBUserInfo.Instance.strProfileUrl == null)
		{
			MBUserInfo.Instance.strProfileUrl = string.Empty;
		}
	}

	public static bool isAllowedMessage()
	{
		return KGSession.isLoggedIn && !KakaoLocalUser.Instance.messageBlocked;
	}

	/// <summary>
	/// The SDK's message-permission dialog; it is not shown here, so the setting stays and
	/// onResult gets it.
	/// </summary>
	public static void ShowMessageBlockDialog(Action<bool> onResult)
	{
		if (onResult != null)
			onResult(isAllowedMessage());
	}

	public static void OnAppPaused()
	{
		Debug.Log("### Kakao3.OnAppPaused");
	}

	public static void OnAppResumed()
	{
		Debug.Log("### Kakao3.OnAppResumed");
	}

	public static void RegisterOnlinePushListener()
	{
		if (s_bOnceRegisterOnlinePushListerner)
			return;
		s_bOnceRegisterOnlinePushListerner = true;
	}

	#endregion

	#region friends and invitations

	/// <summary>
	/// Loads the Kakao friends who play the game into KakaoFriends.appFriends.
	/// </summary>
	public static void Friends(Action onSuccess, Action<string, string> onFail)
	{
		KGPlayer.LoadFriendPlayers((result) =>
		{
			if (result.isSuccess)
			{
				KakaoFriends.Instance.SetAppFriends(result.content);
				if (onSuccess != null)
					onSuccess();
			}
			else if (onFail != null)
			{
				onFail(Code(result), result.description);
			}
		});
	}

	/// <summary>
	/// Loads the Kakao friends who can be invited into KakaoFriends.friends. bInit starts from the
	/// first page. The SDK gives the whole list at once, so it always ends with onComplete.
	/// </summary>
	public static void InvitableFriends(bool bInit, Action onComplete, Action onPage, Action<string, string> onFail)
	{
		KGKakaoProfile.LoadInvitableFriendProfiles((result) =>
		{
			if (!result.isSuccess)
			{
				if (onFail != null)
					onFail(Code(result), result.description);
				return;
			}

			KakaoFriends.Instance.SetInvitableFriends(result.content);
			m_invitablepage = bInit ? 1 : m_invitablepage + 1;
			if (onComplete != null)
				onComplete();
		});
	}

	/// <summary>
	/// The invitation event of the game (the one this build runs).
	/// </summary>
	public static void LoadInvitationEvents(Action onSuccess)
	{
		if (!KGSession.isLoggedIn)
			return;

		m_nInvitationEventID = LOCAL_INVITATION_EVENT_ID;
		if (onSuccess != null)
			onSuccess();
	}

	/// <summary>
	/// Friends who joined through my invitations: the SDK keeps no such list here, so none.
	/// </summary>
	public static void LoadInvitationJoiners(Action onSuccess, Action<int> onFail)
	{
		if (!KGSession.isLoggedIn)
		{
			KakaoFriends.Instance.AcceptListFail = true;
			if (onFail != null)
				onFail(401);
			return;
		}

		KakaoFriends.Instance.AcceptListFail = false;
		m_nTotalJoinerCount = 0;
		if (onSuccess != null)
			onSuccess();
	}

	/// <summary>
	/// Marks the invitation reward button: no new reward without joiners.
	/// </summary>
	public static void InvitationLoadBadgeInfo(GameObject objNewTag, Action<bool> onResult)
	{
		bool bNew = false;
		if (objNewTag != null)
			objNewTag.SetActive(bNew);
		if (onResult != null)
			onResult(bNew);
	}

	public static void InvitationShowRewardView()
	{
		Debug.Log("### Kakao3.InvitationShowRewardView: no SDK view");
	}

	public static void InvitationShowShareView()
	{
		Debug.Log("### Kakao3.InvitationShowShareView: no SDK view");
	}

	/// <summary>
	/// Sends a KakaoTalk invitation to one invitable friend and records the outcome in
	/// SocialExtension's send lists (success, failure; 4 = cannot receive messages), then calls
	/// onDone.
	/// </summary>
	public static void SendInviteMessage(SocialUser receiver, Action onDone)
	{
		KGKakaoProfile profile = KakaoFriends.Instance.GetInvitableFriend(receiver);
		if (profile == null || !profile.isAllowedMessage)
		{
			SocialExtension.m_sendFailList4.Add(receiver);
			if (onDone != null)
				onDone();
			return;
		}

		Dictionary<string, string> args = new Dictionary<string, string>();
		args["sender"] = KakaoLocalUser.Instance.nickName;
		KGKakaoTalkMessage.SendInviteMessage(profile, "invite", args, (result) =>
		{
			if (result.isSuccess)
				SocialExtension.m_sendSuccessList.Add(receiver);
			else
				SocialExtension.m_sendFailList1.Add(receiver);
			if (onDone != null)
				onDone();
		});
	}

	public static void SendInvite(SocialUser receiver, Action onDone)
	{
		SendInviteMessage(receiver, onDone);
	}

	/// <summary>
	/// Sends a KakaoTalk game message to a friend who plays (found among the SDK's friend players by
	/// Kakao player id). A friend who is not found or blocks messages gets nothing.
	/// </summary>
	public static void SendGameMessage(eGameMsg eMsg, SocialUser receiver, Action onDone = null)
	{
		if (receiver == null || !KGSession.isLoggedIn)
		{
			if (onDone != null)
				onDone();
			return;
		}

		KGPlayer.LoadFriendPlayers((friends) =>
		{
			KGKakaoProfile profile = null;
			if (friends.isSuccess)
			{
				KGPlayer player = friends.content.Find(p => p.playerId == receiver.NzPlayerId ||
					(p.idpProfile != null && p.idpProfile.idpUserId == receiver.UserID));
				if (player != null)
					profile = player.idpProfile as KGKakaoProfile;
			}

			if (profile == null || !profile.isAllowedMessage)
			{
				if (onDone != null)
					onDone();
				return;
			}

			Dictionary<string, string> args = new Dictionary<string, string>();
			args["sender"] = KakaoLocalUser.Instance.nickName;
			KGKakaoTalkMessage.SendGameMessage(profile, eMsg.ToString(), args, (result) =>
			{
				if (onDone != null)
					onDone();
			});
		});
	}

	/// <summary>
	/// Puts the weekly Kakao ranks of the given players on the game-server friend list, then calls
	/// onDone.
	/// </summary>
	public static void RequestFriendsRankings(List<string> playerIds, Action onDone)
	{
		if (!KGSession.isLoggedIn || playerIds == null)
		{
			if (onDone != null)
				onDone();
			return;
		}

		KGLeaderboard.LoadScores(LeaderBoardForKakao.kakao_leaderboard_id, playerIds, (result) =>
		{
			if (result.isSuccess && LeaderBoardForKakao.FriendRanksGameServer != null)
			{
				foreach (KGLeaderboard.KGScore score in result.content)
				{
					MBFriendInfo info;
					if (LeaderBoardForKakao.FriendRanksGameServer.TryGetValue(score.playerId, out info))
					{
						info.nFriendRanking = score.rank;
						info.bPlayThisWeek = true;
					}
				}
			}
			if (onDone != null)
				onDone();
		});
	}

	#endregion

	#region push options

	public static bool PushEnableState(KGPushOptionWrapper pushOption)
	{
		return KGPush.GetEnableState(pushOption.pushType);
	}

	public static void SetPushEnableState(KGPushOptionWrapper pushOption, bool bEnable, Action onSuccess, Action onFail)
	{
		KGPush.SetEnableState(pushOption.pushType, bEnable, (result) =>
		{
			if (result.isSuccess)
			{
				if (onSuccess != null)
					onSuccess();
			}
			else if (onFail != null)
			{
				onFail();
			}
		});
	}

	#endregion

	#region web views and notices

	public static void ShowInAppWebView(string strUrl)
	{
		if (string.IsNullOrEmpty(strUrl))
		{
			Debug.Log("### Kakao3.ShowInAppWebView: no url");
			return;
		}
		Application.OpenURL(strUrl);
	}

	/// <summary>
	/// The SDK's notice view: there are no notices here, so it closes at once.
	/// </summary>
	public static void ShowNoticeView(Action onClose = null)
	{
		if (onClose != null)
			onClose();
	}

	public static void ShowStartingPromotionPopups()
	{
		Debug.Log("### Kakao3.ShowStartingPromotionPopups: no promotions");
	}

	public static void ShowCS()
	{
		Debug.Log("### Kakao3.ShowCS: no SDK view");
	}

	public static void ShowAgreement()
	{
		Debug.Log("### Kakao3.ShowAgreement: no SDK view");
	}

	public static void ShowPrivacy()
	{
		Debug.Log("### Kakao3.ShowPrivacy: no SDK view");
	}

	#endregion

	#region option events

	/// <summary>
	/// Fills the option events (MBUtil.s_dicKakaoEventOption) from the SDK's app options of the
	/// signed-in player: one option per event, named as eKaKaoEventType, as JSON {on, start, end
	/// (unix seconds), param {key: text}, url {key: url}, weburl, review {active, lv_min, lv_max,
	/// desc, url}}. An event without an option stays off.
	/// </summary>
	public static void LoadEventOptions()
	{
		MBUtil.s_dicKakaoEventOption.Clear();
		foreach (eKaKaoEventType eType in Enum.GetValues(typeof(eKaKaoEventType)))
		{
			string strValue = KGAppOption.GetValue(eType.ToString());
			if (string.IsNullOrEmpty(strValue))
				continue;

			SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(strValue);
			MBUtil.KakaoEventOption option = new MBUtil.KakaoEventOption();
			option.bOn = node["on"].AsInt == 1;
			if (node["start"] != null)
				option.lStartTime = node["start"].AsLong;
			if (node["end"] != null)
				option.lEndTime = node["end"].AsLong;
			if (node["param"] != null || node["url"] != null || node["weburl"] != null)
			{
				option.param = new KakaoOptionParam();
				foreach (KeyValuePair<string, SimpleJSON.JSONNode> pair in node["param"].AsObject.GetDictinary())
					option.param.mapData[pair.Key] = pair.Value.Value;
				foreach (KeyValuePair<string, SimpleJSON.JSONNode> pair in node["url"].AsObject.GetDictinary())
					option.param.keyUrl[pair.Key] = pair.Value.Value;
				option.param.weburl = node["weburl"].Value;
			}
			if (node["review"] != null)
			{
				option.review = new KakaoOptionParamReview();
				option.review.bActive = node["review"]["active"].AsInt == 1;
				option.review.nLvMin = node["review"]["lv_min"].AsInt;
				option.review.nLvMax = node["review"]["lv_max"].AsInt;
				option.review.desc = node["review"]["desc"].Value;
				option.review.url = node["review"]["url"].Value;
			}
			MBUtil.s_dicKakaoEventOption[eType] = option;
		}
	}

	#endregion

	#region shop events

	/// <summary>
	/// Takes the premium landmark and friends shop event windows from the Kakao option events.
	/// </summary>
	public static void RefreshShopEventLandmarkFriends()
	{
		GetEventWindow(eKaKaoEventType.open_Shop_Landmark_Primium_EventUI, out shop_event_premium_landmark_start, out shop_event_premium_landmark_end);
		GetEventWindow(eKaKaoEventType.open_Shop_Friends_Primium_EventUI, out shop_event_premium_friends_start, out shop_event_premium_friends_end);
	}

	public static bool IsKaKaoEventTimeForSkillShop(DateTime curTime)
	{
		DateTime start, end;
		GetEventWindow(eKaKaoEventType.open_Shop_Skill_Primium_EventUI, out start, out end);
		return curTime > start && curTime < end;
	}

	private static void GetEventWindow(eKaKaoEventType eType, out DateTime start, out DateTime end)
	{
		start = DateTime.MinValue;
		end = DateTime.MinValue;

		MBUtil.KakaoEventOption option;
		if (!MBUtil.s_dicKakaoEventOption.TryGetValue(eType, out option) || option == null || !option.bOn)
			return;

		start = FromUnixTime(option.lStartTime);
		end = FromUnixTime(option.lEndTime);
	}

	private static DateTime FromUnixTime(long lSeconds)
	{
		const long MAX_SECONDS = 253402300799L;		// 9999-12-31
		if (lSeconds <= 0)
			return DateTime.MinValue;
		if (lSeconds >= MAX_SECONDS)
			return DateTime.MaxValue;
		return DateTimeOffset.FromUnixTimeSeconds(lSeconds).LocalDateTime;
	}

	#endregion
}
