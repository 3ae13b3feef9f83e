/*
 * Each method is a coroutine that talks to the game server for friend, mission, invite and
 * fortune-cookie features. A method builds a JSON request: an outer object holds the header from
 * WriteRequestHeder, followed by a nested object with the call's parameters. It then yields on
 * NetCall until the reply is in result. Only when result.isSuccess() does it copy reply fields
 * into shared state, mostly on MBUserInfo.Instance, plus LeaderBoardForKakao, PopUpInviteFriends
 * and MBFriendMissionManager. The mission list calls rebuild a list and count completed,
 * unrewarded entries. The matching reward calls mark one entry rewarded and decrement that count,
 * so a list call should come before its reward call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public partial class MBNetworkHTTP : MonoBehaviour
{
	/// <summary>
	/// Sends a friend action for friend_uid and, only for REQUEST or ACCEPT, acts on the server's
	/// "status" reply. nExeed is an optional output slot. On success it is first set to 0, then to
	/// 1, 2, 3 or 4 for status EXCEED, EXCEED_F, EXCEED_W or EXCEED_FRI. On failure it is left
	/// untouched. Example: actionType REQUEST with status EXCEED_W leaves contents at 3.
	/// </summary>
	public IEnumerator RequestFuncFriendAction(string friend_uid, MBNetworkHTTP.FRIEND_ACTION_TYPE actionType, Container<int> nExeed, NetResponse result = null)
	{
		// The start and end calls must stay paired in this order: outer object, header, inner
		// parameter object, then both closes. The same shape is used by every method in this
		// class.
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncFriendAction");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WritePair("friend_uid", friend_uid);
		jsonWriterWrapper.WritePair("action_type", actionType.strcode);
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		// A caller may pass its own NetResponse so it can inspect the outcome after the coroutine
		// finishes. Otherwise a local one is made, so the success check and OnDone below always
		// have an object.
		if (result == null)
		{
			result = new NetResponse();
		}
		// Yielding on the nested coroutine suspends this method until NetCall has filled result.
		// That is why retdata is only read after this line.
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		if (result.isSuccess())
		{
			if (nExeed != null)
			{
				nExeed.contents = 0;
			}
			// status is read on every successful call, but it is only compared inside the
			// REQUEST/ACCEPT branch. Other action types go straight to setting the sync flag.
			string status = (string)result.retdata["status"];
			MBNetworkHTTP.FRIEND_ACTION_TYPE statusType = MBNetworkHTTP.FRIEND_ACTION_TYPE.GetType(status);
			if (actionType == MBNetworkHTTP.FRIEND_ACTION_TYPE.REQUEST || actionType == MBNetworkHTTP.FRIEND_ACTION_TYPE.ACCEPT)
			{
				// An ACCEPT status makes the method build an MBFriendInfo from the "f_info" node
				// and merge it into the local friend caches.
				if (statusType == MBNetworkHTTP.FRIEND_ACTION_TYPE.ACCEPT)
				{
					JSONNode friendNode = result.retdata["f_info"];
					string uID = (string)friendNode["uid"];
					string kakaoUid = (string)friendNode["k_uid"];
					string kPlayerId = (string)friendNode["k_playerId"];
					List<string> playerIds = new List<string>();
					playerIds.Add(kPlayerId);
					MBFriendInfo mbfriendInfo = new MBFriendInfo();
					// Looks in the existing FriendRanks list for an entry with socialInfo and the
					// same KakaoPlayerID, so its name, image and message flags can be reused.
					// isKakaoFriend further down is true only when this lookup finds a match.
					MBFriendInfo rankedFriend = LeaderBoardForKakao.FriendRanks.Find((MBFriendInfo friend) => friend.socialInfo != null && friend.KakaoPlayerID == kPlayerId);
					if (rankedFriend != null)
					{
						mbfriendInfo.SetSocialUser(new SocialUser(SocialType.Kakao, rankedFriend.socialInfo.UserID, rankedFriend.socialInfo.NickName, rankedFriend.socialInfo.ImageURL, rankedFriend.socialInfo.isAllowedMessage, rankedFriend.socialInfo.isRecommendFriend, string.Empty, string.Empty, string.Empty, kPlayerId));
					}
					// Without a ranked match, a minimal SocialUser is made with empty name and
					// image and message permission set to true. With a match, the reused user's ID
					// and player IDs are overwritten with the values from f_info.
					if (mbfriendInfo.socialInfo == null)
					{
						mbfriendInfo.SetSocialUser(new SocialUser(SocialType.Kakao, kakaoUid, string.Empty, string.Empty, true, false, string.Empty, string.Empty, string.Empty, kPlayerId));
					}
					else
					{
						mbfriendInfo.socialInfo.UserID = kakaoUid;
						mbfriendInfo.KakaoPlayerID = (mbfriendInfo.socialInfo.NzPlayerId = kPlayerId);
						mbfriendInfo.strUID = uID;
					}
					mbfriendInfo.strNickname = (string)friendNode["nickname"];
					mbfriendInfo.strOriNickname = (string)friendNode["nickname"];
					mbfriendInfo.strProfileUrl = (string)friendNode["profile_url"];
					mbfriendInfo.isKakaoFriend = (rankedFriend != null);
					// TryParse leaves lSendEnergyTimeStamp at 0 when the field is missing or not
					// numeric, instead of throwing.
					long.TryParse((string)friendNode["energy_send_time"], out mbfriendInfo.lSendEnergyTimeStamp);
					mbfriendInfo.online_location = friendNode["online_location"].AsInt;
					// The entry is stored only when both a nickname and a player ID are present,
					// because FriendRanksGameServer is keyed by player ID. The add-or-replace
					// keeps one entry per key.
					if (!string.IsNullOrEmpty(mbfriendInfo.strNickname) && !string.IsNullOrEmpty(kPlayerId))
					{
						if (!LeaderBoardForKakao.FriendRanksGameServer.ContainsKey(kPlayerId))
						{
							LeaderBoardForKakao.FriendRanksGameServer.Add(kPlayerId, mbfriendInfo);
						}
						else
						{
							LeaderBoardForKakao.FriendRanksGameServer[kPlayerId] = mbfriendInfo;
						}
						mbfriendInfo.strUID = uID;
						mbfriendInfo.dScore = friendNode["score"].AsDouble;
						mbfriendInfo.dGlobalScore = friendNode["score"].AsDouble;
						// Unlike the energy timestamp, ranking goes through long.Parse, so a
						// missing or non-numeric value throws here.
						mbfriendInfo.nGlobalRanking = long.Parse((string)friendNode["ranking"]);
						mbfriendInfo.nFriendRanking = (int)mbfriendInfo.nGlobalRanking;
						mbfriendInfo.nGlobalRankingCurrent = mbfriendInfo.nGlobalRanking;
						mbfriendInfo.nGlobalGrade = friendNode["grade"].AsInt;
						// bPlayThisWeek follows the score: a score such as 1500.0 gives true, and
						// exactly 0.0 gives false.
						if (mbfriendInfo.dScore != 0.0)
						{
							mbfriendInfo.bPlayThisWeek = true;
						}
						else
						{
							mbfriendInfo.bPlayThisWeek = false;
						}
						// A second MBFriendInfo, holding a subset of fields, is appended to
						// listGameFriends. It is a different object from the one stored in
						// FriendRanksGameServer, so later field changes on one are not seen on the
						// other.
						MBFriendInfo gameFriend = new MBFriendInfo();
						gameFriend.strUID = mbfriendInfo.strUID;
						gameFriend.strNickname = mbfriendInfo.strNickname;
						gameFriend.dScore = mbfriendInfo.dScore;
						gameFriend.strProfileUrl = mbfriendInfo.ProfileURL;
						gameFriend.lSendEnergyTimeStamp = mbfriendInfo.lSendEnergyTimeStamp;
						gameFriend.lSendHelpTimeStamp = mbfriendInfo.lSendHelpTimeStamp;
						gameFriend.lSendWakeTimeStamp = mbfriendInfo.lSendWakeTimeStamp;
						gameFriend.bDormant = mbfriendInfo.bDormant;
						gameFriend.online_location = mbfriendInfo.online_location;
						gameFriend.SetSocialUser(mbfriendInfo.socialInfo);
						MBUserInfo.Instance.listGameFriends.Add(gameFriend);
						// The friend's UID is removed from friendRequestTimeRecord once the
						// accepted friend has been added to listGameFriends.
						MBUserInfo.Instance.friendRequestTimeRecord.Remove(mbfriendInfo.strUID);
						// Requests rankings for just this one player. The callback redraws the
						// rank view only when the main menu is the current scene and has a rank
						// view, keeping the tab that is currently selected.
						Kakao3.RequestFriendsRankings(playerIds, delegate
						{
							if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU)
							{
								Scene010MainMenu scene010MainMenu = MBSceneManager.Instance().GetCurrentSceneState() as Scene010MainMenu;
								if (scene010MainMenu != null && scene010MainMenu.m_viewRank != null)
								{
									scene010MainMenu.m_viewRank.SetRankView(scene010MainMenu.m_viewRank.m_uiTabRank.SelectIndex);
								}
							}
						});
					}
				}
				else if (statusType == MBNetworkHTTP.FRIEND_ACTION_TYPE.EXCEED)
				{
					if (nExeed != null)
					{
						nExeed.contents = 1;
					}
				}
				else if (statusType == MBNetworkHTTP.FRIEND_ACTION_TYPE.EXCEED_F)
				{
					if (nExeed != null)
					{
						nExeed.contents = 2;
					}
				}
				else if (statusType == MBNetworkHTTP.FRIEND_ACTION_TYPE.EXCEED_W)
				{
					if (nExeed != null)
					{
						nExeed.contents = 3;
					}
				}
				else if (statusType == MBNetworkHTTP.FRIEND_ACTION_TYPE.EXCEED_FRI)
				{
					if (nExeed != null)
					{
						nExeed.contents = 4;
					}
				}
			}
			// needToSync is raised after any successful call, whatever the action type or returned
			// status.
			MBFriendMissionManager.needToSync = true;
		}
		// OnDone runs on both success and failure, so anything waiting on result is released
		// either way.
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Fetches one page of incoming friend requests, using page and num as sent parameters.
	/// listPendingFriends is cleared before sending, so it stays empty if the call fails. On
	/// success it holds exactly this page, and iFriendCount is set to the page's size rather than
	/// to total_count.
	/// </summary>
	public IEnumerator RequestFuncFriendRequestList(int page, int num, NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		MBUserInfo.Instance.listPendingFriends.Clear();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncFriendRequestList");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WritePair("page", page);
		jsonWriterWrapper.WritePair("num", num);
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		if (result.isSuccess())
		{
			int totalCount = result.retdata["total_count"].AsInt;
			JSONArray asArray = result.retdata["request_list"].AsArray;
			for (int i = 0; i < asArray.Count; i++)
			{
				MBFriendInfo mbfriendInfo = new MBFriendInfo();
				mbfriendInfo.strUID = (string)asArray[i]["friend_uid"];
				mbfriendInfo.strNickname = (string)asArray[i]["nick_name"];
				mbfriendInfo.usingCharacter = new MBInfoCharacterData(asArray[i]["character_id"].AsInt);
				mbfriendInfo.strProfileUrl = (string)asArray[i]["profile_img"];
				// Convert.ToInt64 turns a null string into 0, but a non-numeric string throws.
				mbfriendInfo.lLastLoginTimeStamp = Convert.ToInt64((string)asArray[i]["last_login_time"]);
				mbfriendInfo.lFriendRequestTimeStamp = Convert.ToInt64((string)asArray[i]["request_time"]);
				MBUserInfo.Instance.listPendingFriends.Add(mbfriendInfo);
			}
			MBUserInfo.Instance.iFriendCount.Val = MBUserInfo.Instance.listPendingFriends.Count;
		}
		result.OnDone();
		yield return null;
	}

	/// <summary>
	/// Fetches invite reward tiers, the invite log and invite counters. m_inviteReward is emptied
	/// before the request and again on success, so after a success it holds only the entries from
	/// this reply.
	/// </summary>
	public IEnumerator RequestFuncSNSFriendInviteInfo(NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		PopUpInviteFriends.m_inviteReward.Clear();
		PopUpInviteFriends.m_inviteReward.Clear();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncSNSFriendInviteInfo");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		if (result.isSuccess())
		{
			PopUpInviteFriends.m_inviteReward.Clear();
			PopUpInviteFriends.m_inviteReward.Clear();
			// A missing reward_info array is skipped, leaving the reward list empty. Each element
			// is turned into an MBInviteReward from six integer fields.
			JSONArray asArray = result.retdata["reward_info"].AsArray;
			if (asArray != null)
			{
				for (int i = 0; i < asArray.Count; i++)
				{
					PopUpInviteFriends.MBInviteReward value = new PopUpInviteFriends.MBInviteReward(asArray[i]["id"].AsInt, asArray[i]["type"].AsInt, asArray[i]["friend_count"].AsInt, asArray[i]["reward_type"].AsInt, asArray[i]["reward_amount"].AsInt, asArray[i]["is_reward"].AsInt);
					PopUpInviteFriends.m_inviteReward.Add(value);
				}
			}
			// ResetExpire is called only when invite_log is present. Then every log entry whose
			// is_visible is 0 is passed to AddExpireInfo by its k_service_id, with an empty second
			// argument.
			JSONArray inviteLog = result.retdata["invite_log"].AsArray;
			if (inviteLog != null)
			{
				SocialExtension.Instance.m_SocialLogInfo.ResetExpire();
				for (int j = 0; j < inviteLog.Count; j++)
				{
					if (inviteLog[j]["is_visible"].AsInt == 0)
					{
						SocialExtension.Instance.m_SocialLogInfo.AddExpireInfo((string)inviteLog[j]["k_service_id"], string.Empty);
					}
				}
			}
			// Both counters are overwritten with the reply values, not accumulated.
			MBUserInfo.Instance.iCountInvite.Val = result.retdata["invite_cnt"].AsInt;
			PopUpInviteFriends.m_today_available_invite_cnt = result.retdata["today_available_invite_cnt"].AsInt;
		}
		result.OnDone();
		yield return null;
	}

	/// <summary>
	/// Fetches recommended friends. listRecommendFriends is cleared only on success, so a failed
	/// call keeps the previous list.
	/// </summary>
	public IEnumerator RequestFuncFriendRecommend(NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncFriendRecommend");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		if (result.isSuccess())
		{
			MBUserInfo.Instance.listRecommendFriends.Clear();
			JSONArray asArray = result.retdata["recommend_list"].AsArray;
			for (int i = 0; i < asArray.Count; i++)
			{
				MBFriendInfo mbfriendInfo = new MBFriendInfo();
				mbfriendInfo.strUID = (string)asArray[i]["friend_uid"];
				mbfriendInfo.strNickname = (string)asArray[i]["nick_name"];
				mbfriendInfo.usingCharacter = new MBInfoCharacterData(asArray[i]["character_id"].AsInt);
				mbfriendInfo.strProfileUrl = (string)asArray[i]["profile_img"];
				string lastLoginTime = (string)asArray[i]["last_login_time"];
				// The server can send the literal string "false" instead of a time. That case maps
				// to 0, because Convert.ToInt64 would throw on it.
				if (lastLoginTime == "false")
				{
					mbfriendInfo.lLastLoginTimeStamp = 0L;
				}
				else
				{
					mbfriendInfo.lLastLoginTimeStamp = Convert.ToInt64((string)asArray[i]["last_login_time"]);
				}
				// A recommendation is dropped when its UID already appears in listGameFriends. The
				// scan is linear, so the cost grows with the number of friends times the number of
				// recommendations.
				bool isGameFriend = false;
				foreach (MBFriendInfo gameFriend in MBUserInfo.Instance.listGameFriends)
				{
					if (gameFriend.strUID.Equals(mbfriendInfo.strUID))
					{
						isGameFriend = true;
						break;
					}
				}
				if (!isGameFriend)
				{
					MBUserInfo.Instance.listRecommendFriends.Add(mbfriendInfo);
				}
			}
		}
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Rebuilds the daily mission list; isAsync is handed to NetCall. The list is cleared before
	/// sending, so it stays empty on failure. Entries whose GetMissionData() is null are skipped.
	/// Example: three entries, with one unknown, one complete and unrewarded, and one already
	/// rewarded, give a list of 2 and iRewardCountDaily 1.
	/// </summary>
	public IEnumerator RequestFuncDailyMissionList(bool isAsync = false, NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncDailyMissionList");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		MBUserInfo.Instance.listDailyMission.Clear();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, isAsync, false, false));
		if (result.isSuccess())
		{
			int num = 0;
			JSONArray asArray = result.retdata["daily_mission_list"].AsArray;
			for (int i = 0; i < asArray.Count; i++)
			{
				MBInfoDailyMission mbinfoDailyMission = new MBInfoDailyMission(asArray[i]);
				if (mbinfoDailyMission.GetMissionData() != null)
				{
					MBUserInfo.Instance.listDailyMission.Add(mbinfoDailyMission);
					if (mbinfoDailyMission.IsComplete && !mbinfoDailyMission.m_isRewarded)
					{
						num++;
					}
				}
			}
			MBUserInfo.Instance.iRewardCountDaily.Val = num;
		}
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Claims one daily mission by m_dataId. On success the mission is marked rewarded and
	/// iRewardCountDaily drops by one, pairing with the count set by RequestFuncDailyMissionList.
	/// </summary>
	public IEnumerator RequestFuncDailyMissionReward(MBInfoDailyMission mission, NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncDailyMissionReward");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WritePair("id", mission.m_dataId);
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		if (result.isSuccess())
		{
			mission.m_isRewarded = true;
			MBUserInfo.Instance.iRewardCountDaily.Val--;
		}
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Loads missions for one character, sending its m_i64InvenId as character_idx.
	/// m_listFriendsMissionInfo is replaced only on success, and every array element is added
	/// without filtering.
	/// </summary>
	public IEnumerator RequestFuncCharacterMissionList(MBInfoCharacterData infoCharaterData, bool isAsync = false, NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncCharacterMissionList");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WritePair("character_idx", infoCharaterData.m_i64InvenId);
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, isAsync, false, false));
		if (result.isSuccess())
		{
			infoCharaterData.m_listFriendsMissionInfo.Clear();
			JSONArray asArray = result.retdata["mission_list"].AsArray;
			for (int i = 0; i < asArray.Count; i++)
			{
				infoCharaterData.m_listFriendsMissionInfo.Add(new FMFriendsMissionInfo(asArray[i]));
			}
		}
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Claims a character mission by id and inventory id. No local state is changed here, so the
	/// caller reads the outcome from result.
	/// </summary>
	public IEnumerator RequestFuncCharacterMissionReward(long i64InvenId, FMFriendsMissionInfo mission, NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncCharacterMissionReward");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WritePair("id", mission.m_nID);
		jsonWriterWrapper.WritePair("character_idx", i64InvenId);
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Requests a bonus for itemID. Nothing from the reply is parsed here.
	/// </summary>
	public IEnumerator RequestFuncMonthlyAmountBouns(int itemID, NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncMonthlyAmountBouns");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WritePair("itemid", itemID);
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		// These return codes are placed on result before NetCall runs, so they are in place when
		// the reply is handled.
		result.ignoreRetcodes = new int[]
		{
			1226,
			1227,
			1228
		};
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Same pattern as the daily list, for week_mission_list, filling listWeeklyMission and
	/// iRewardCountWeeklyMission. Both are cleared or reset only through this call.
	/// </summary>
	public IEnumerator RequestFuncWeekMissionList(bool isAsync = false, NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncWeekMissionList");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		MBUserInfo.Instance.listWeeklyMission.Clear();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, isAsync, false, false));
		if (result.isSuccess())
		{
			int num = 0;
			JSONArray asArray = result.retdata["week_mission_list"].AsArray;
			for (int i = 0; i < asArray.Count; i++)
			{
				MBInfoWeeklyMission mbinfoWeeklyMission = new MBInfoWeeklyMission(asArray[i]);
				if (mbinfoWeeklyMission.GetMissionData() != null)
				{
					MBUserInfo.Instance.listWeeklyMission.Add(mbinfoWeeklyMission);
					if (mbinfoWeeklyMission.IsComplete && !mbinfoWeeklyMission.m_isRewarded)
					{
						num++;
					}
				}
			}
			MBUserInfo.Instance.iRewardCountWeeklyMission.Val = num;
		}
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Claims a weekly mission. On success it is marked rewarded and iRewardCountWeeklyMission is
	/// decremented, matching the count made by RequestFuncWeekMissionList.
	/// </summary>
	public IEnumerator RequestFuncWeekMissionReward(MBInfoWeeklyMission achievement, NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncWeekMissionReward");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WritePair("id", achievement.m_dataId);
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		if (result.isSuccess())
		{
			achievement.m_isRewarded = true;
			MBUserInfo.Instance.iRewardCountWeeklyMission.Val--;
		}
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Same pattern for achievements: listAchievement is cleared first, entries with no mission
	/// data are skipped, and iRewardCountAchievement counts complete, unrewarded ones.
	/// </summary>
	public IEnumerator RequestFuncAchieveList(bool isAsync = false, NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncAchieveList");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		MBUserInfo.Instance.listAchievement.Clear();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, isAsync, false, false));
		if (result.isSuccess())
		{
			int num = 0;
			JSONArray asArray = result.retdata["achieve_mission_list"].AsArray;
			for (int i = 0; i < asArray.Count; i++)
			{
				MBInfoAchievement mbinfoAchievement = new MBInfoAchievement(asArray[i]);
				if (mbinfoAchievement.GetMissionData() != null)
				{
					MBUserInfo.Instance.listAchievement.Add(mbinfoAchievement);
					if (mbinfoAchievement.IsComplete && !mbinfoAchievement.m_isRewarded)
					{
						num++;
					}
				}
			}
			MBUserInfo.Instance.iRewardCountAchievement.Val = num;
		}
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Claims an achievement by m_dataId. On success it sets m_isRewarded and decrements
	/// iRewardCountAchievement.
	/// </summary>
	public IEnumerator RequestFuncAchieveReward(MBInfoAchievement achievement, NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncAchieveReward");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WritePair("id", achievement.m_dataId);
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		if (result.isSuccess())
		{
			achievement.m_isRewarded = true;
			MBUserInfo.Instance.iRewardCountAchievement.Val--;
		}
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Loads the current friend mission: the partner friend, the numbered steps and the end time.
	/// On success missionFriend is rebuilt and listFriendMission is replaced.
	/// </summary>
	public IEnumerator RequestFuncFriendMission(NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncFriendMission");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		if (result.isSuccess())
		{
			int num = 0;
			JSONClass asObject = result.retdata["friend_mission_list"].AsObject;
			string friendSnsUid = (string)asObject["friend_sns_uid"];
			string friendUid = (string)asObject["friend_uid"];
			string friendName = (string)asObject["friend_name"];
			string strProfileUrl = (string)asObject["friend_pic"];
			MBFriendInfo mbfriendInfo = null;
			// missionFriend ends up null when friend_sns_uid is empty. Otherwise the partner is
			// looked up in listGameFriends by friend_uid, or built from the reply's name and
			// picture when not found.
			if (!string.IsNullOrEmpty(friendSnsUid))
			{
				if (!string.IsNullOrEmpty(friendUid))
				{
					mbfriendInfo = MBUserInfo.Instance.listGameFriends.Find((MBFriendInfo friendInfo) => friendInfo.strUID == friendUid);
				}
				if (mbfriendInfo == null)
				{
					mbfriendInfo = new MBFriendInfo();
					mbfriendInfo.strUID = friendUid;
					mbfriendInfo.strNickname = friendName;
					mbfriendInfo.strProfileUrl = strProfileUrl;
					MBUserInfo.Instance.missionFriend = mbfriendInfo;
				}
			}
			MBUserInfo.Instance.missionFriend = mbfriendInfo;
			MBUserInfo.Instance.listFriendMission.Clear();
			// Steps are read as numbered keys step_1 and step_1_data, step_2 and step_2_data, and
			// so on. Reading stops at the first pair where either key is missing or empty.
			// Example: step_1=5, step_1_data=10, step_2=7 with no step_2_data yields one mission,
			// built with index 0.
			for (int i = 0; ; i++)
			{
				string stepKey = "step_" + (i + 1);
				string stepDataKey = "step_" + (i + 1) + "_data";
				if (string.IsNullOrEmpty((string)asObject[stepKey]))
				{
					break;
				}
				if (string.IsNullOrEmpty((string)asObject[stepDataKey]))
				{
					break;
				}
				int i_dataId = asObject[stepKey].AsInt;
				int i_dataValue = asObject[stepDataKey].AsInt;
				MBInfoFriendMission mbinfoFriendMission = new MBInfoFriendMission(i, i_dataId, i_dataValue);
				MBUserInfo.Instance.listFriendMission.Add(mbinfoFriendMission);
				if (mbinfoFriendMission.IsComplete && !mbinfoFriendMission.m_isRewarded)
				{
					num++;
				}
			}
			// iRewardCountFriend counts the steps that are complete but not yet rewarded, the same
			// way the other mission lists do.
			MBUserInfo.Instance.iRewardCountFriend.Val = num;
			// The end time goes through Convert.ToInt64, so a non-numeric "time" throws. Progress
			// is then loaded, and only after that is the new-count read from
			// MBFriendMissionManager.
			MBUserInfo.Instance.SetFriendMissionEndTime(Convert.ToInt64((string)asObject["time"]));
			MBFriendMissionManager.LoadProgressData();
			MBUserInfo.Instance.iFriendMissionNewCount.Val = MBFriendMissionManager.GetNewCount();
		}
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Claims a friend mission step, sending its m_dataId as mission_id. On success it marks the
	/// step rewarded and decrements iRewardCountFriend.
	/// </summary>
	public IEnumerator RequestFuncFriendMissionReward(MBInfoFriendMission mission, NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncFriendMissionReward");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WritePair("mission_id", mission.m_dataId);
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		if (result.isSuccess())
		{
			mission.m_isRewarded = true;
			MBUserInfo.Instance.iRewardCountFriend.Val--;
		}
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Refreshes fortune cookie state. The first success creates FMfortuneCookie through its
	/// constructor. Later successes update the same object's fields in place and also stamp
	/// m_receiveTime with the current time.
	/// </summary>
	public IEnumerator RequestFuncFortuneCookie(NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncFortuneCookie");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		if (result.isSuccess())
		{
			if (MBUserInfo.Instance.fortuneCookie == null)
			{
				MBUserInfo.Instance.fortuneCookie = new FMfortuneCookie(result.retdata["is_current_max"].AsInt, result.retdata["next_day_id"].AsInt, result.retdata["next_reward_amount"].AsDouble, result.retdata["limit_time"].AsDouble);
				// next_reward_info is applied only when the reply contains it; otherwise any
				// earlier next-reward data is left as it was.
				if (result.retdata["next_reward_info"] != null)
				{
					MBUserInfo.Instance.fortuneCookie.SetNextReward(result.retdata["next_reward_info"].AsArray);
				}
			}
			else
			{
				MBUserInfo.Instance.fortuneCookie.m_isCurrentMax = result.retdata["is_current_max"].AsInt;
				MBUserInfo.Instance.fortuneCookie.m_nextDayId = result.retdata["next_day_id"].AsInt;
				MBUserInfo.Instance.fortuneCookie.m_nextMaxReward = result.retdata["next_reward_amount"].AsDouble;
				MBUserInfo.Instance.fortuneCookie.m_timeStamp = result.retdata["limit_time"].AsDouble;
				MBUserInfo.Instance.fortuneCookie.m_receiveTime = MBUtil.ToDateTimeFromNow();
				if (result.retdata["next_reward_info"] != null)
				{
					MBUserInfo.Instance.fortuneCookie.SetNextReward(result.retdata["next_reward_info"].AsArray);
				}
			}
		}
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Claims the fortune cookie reward and advances the cookie to its next state.
	/// fortuneCookieReward is created on first use. fortuneCookie is written without a null check,
	/// so RequestFuncFortuneCookie must have succeeded earlier.
	/// </summary>
	public IEnumerator RequestFuncFortuneReward(NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncFortuneReward");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		if (result.isSuccess())
		{
			if (MBUserInfo.Instance.fortuneCookieReward == null)
			{
				MBUserInfo.Instance.fortuneCookieReward = new FMfortuneReward();
			}
			MBUserInfo.Instance.fortuneCookieReward.m_curRewardDayId = result.retdata["cur_reward_day_id"].AsInt;
			MBUserInfo.Instance.fortuneCookieReward.m_curRewardItemType = result.retdata["cur_reward_item_type"].AsInt;
			MBUserInfo.Instance.fortuneCookieReward.m_curRewardAmount = result.retdata["cur_reward_amount"].AsDouble;
			FMfortuneCookie fortuneCookie = MBUserInfo.Instance.fortuneCookie;
			// A next_reward_day_id of 0 sets m_isCurrentMax to 1, and any other id sets 0.
			// Example: next id 4 gives 0.
			int isCurrentMax = (result.retdata["next_reward_day_id"].AsInt != 0) ? 0 : 1;
			fortuneCookie.m_isCurrentMax = isCurrentMax;
			MBUserInfo.Instance.fortuneCookie.m_nextDayId = result.retdata["next_reward_day_id"].AsInt;
			MBUserInfo.Instance.fortuneCookie.m_nextMaxReward = result.retdata["next_reward_amount"].AsDouble;
			MBUserInfo.Instance.fortuneCookie.m_timeStamp = result.retdata["next_limit_time"].AsDouble;
			MBUserInfo.Instance.fortuneCookie.m_receiveTime = MBUtil.ToDateTimeFromNow();
			if (result.retdata["next_reward_info"] != null)
			{
				MBUserInfo.Instance.fortuneCookie.SetNextReward(result.retdata["next_reward_info"].AsArray);
			}
			// The balance added comes from real_reward_amount, not cur_reward_amount. It is a
			// double for in-game money and an int for diamonds and gold. TICKET and any type not
			// listed change no balance here.
			MB_SHOP_TYPE_ITEM itemType = (MB_SHOP_TYPE_ITEM)MBUserInfo.Instance.fortuneCookieReward.m_curRewardItemType;
			switch (itemType)
			{
			case MB_SHOP_TYPE_ITEM.INGAME_MONEY:
				MBUserInfo.Instance.dGame_Money += result.retdata["real_reward_amount"].AsDouble;
				break;
			case MB_SHOP_TYPE_ITEM.DIAMOND:
				MBUserInfo.Instance.nDiamond.Val += result.retdata["real_reward_amount"].AsInt;
				break;
			case MB_SHOP_TYPE_ITEM.GOLD:
				MBUserInfo.Instance.nGold.Val += result.retdata["real_reward_amount"].AsInt;
				break;
			case MB_SHOP_TYPE_ITEM.TICKET:
				break;
			}
			// The top bar and the fortune icon timer are refreshed after every successful claim,
			// whatever the item type.
			MBTopInfomation.Instance.UpdateUI();
			MBCommonUIManager.Instance.m_leftMenu.SetFortuneIconTime();
		}
		result.OnDone();
		yield break;
	}

	/// <summary>
	/// Registers a social user as the friend-mission partner, sending their UserID, NickName and
	/// ImageURL. On success the reply's fail_type is passed to onFailType, which is called without
	/// a null check and so must be set. On failure onFailType is not called.
	/// </summary>
	public IEnumerator RequestFuncFriendMissionRegister(SocialUser friend, Action<int> onFailType, NetResponse result = null)
	{
		JsonWriterWrapper jsonWriterWrapper = new JsonWriterWrapper();
		jsonWriterWrapper.WriteObjectStart();
		this.WriteRequestHeder(jsonWriterWrapper, "FuncFriendMissionRegister");
		jsonWriterWrapper.WriteObjectStart();
		jsonWriterWrapper.WritePair("friend_sns_uid", friend.UserID);
		jsonWriterWrapper.WritePair("friend_name", friend.NickName);
		jsonWriterWrapper.WritePair("friend_pic", friend.ImageURL);
		jsonWriterWrapper.WriteObjectEnd();
		jsonWriterWrapper.WriteObjectEnd();
		if (result == null)
		{
			result = new NetResponse();
		}
		yield return base.StartCoroutine(this.NetCall(MBUtil.StrToByteArray(jsonWriterWrapper.ToString()), result, false, false, false));
		if (result.isSuccess())
		{
			int failType = result.retdata["fail_type"].AsInt;
			onFailType(failType);
		}
		result.OnDone();
		yield break;
	}
}
