#if UNITY_ANDROID
#define UNITY_NATIVE
#elif UNITY_IPHONE
#define UNITY_NATIVE
#endif

using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public partial class MBNetworkHTTP : MonoBehaviour
{
	/// <summary>
	/// 로그인후 친구등록 반응속도빠를때 서버 통신시 생기는 버그 방지 대응
	/// </summary>
	/// <returns></returns>
	public IEnumerator RequestFuncFriendMissionLastRegister(SocialUser friend,Action<int> onFailType ,NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncFriendMissionLastRegister");
		encode.WriteObjectStart();
		encode.WritePair("friend_sns_uid", friend.UserID);
		encode.WritePair("friend_name", friend.NickName);
		encode.WritePair("friend_pic", friend.ImageURL);
		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{
			int orderNo = result.retdata["fail_type"].AsInt;
			onFailType(orderNo);
		}

		result.OnDone();
	}

	/// <summary>
	/// 미션 리셋
	/// </summary>
	/// <returns></returns>
	public IEnumerator RequestFuncFriendMissionReset(NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncFriendMissionReset");
		encode.WriteObjectStart();
		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{
			MBUserInfo.Instance.missionFriend = null;
		}

		result.OnDone();
	}

	/// <summary>
	/// 선물상자보상 요청
	/// </summary>
	/// <param name="result"></param>
	/// <returns></returns>
	public IEnumerator RequestFuncGiftBoxReward(MB_GIFTBOX_TYPE type, Container<MBRewardInfo> reward, NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncGiftBoxReward");
		encode.WriteObjectStart();
		// [0:무료선물 , 1: 선물상자(선물포인트), 2:선물상자(다이아)]
		switch (type)
		{
		case MB_GIFTBOX_TYPE.DEFAULT:
			{
				encode.WritePair("box_type", 1);
				encode.WritePair("material", 1);
			}
			break;
		case MB_GIFTBOX_TYPE.BOX_HIGHER:
			{
				encode.WritePair("box_type", 2);
				encode.WritePair("material", 1);
			}
			break;
		case MB_GIFTBOX_TYPE.DIA_HIGHER:
			{
				encode.WritePair("box_type", 2);
				encode.WritePair("material", 2);		// [0: 무료 , 1: 선물포인트 , 2: 다이아]
			}
			break;
		}

		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{
			switch (type)
			{
			case MB_GIFTBOX_TYPE.DEFAULT:
				{
					MBUserInfo.Instance.PayCost(MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX, Convert.ToDouble(MBDesignData.friendPointMax));
				}
				break;
			case MB_GIFTBOX_TYPE.BOX_HIGHER:
				{
					MBUserInfo.Instance.PayCost(MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX, Convert.ToDouble(5 * MBDesignData.friendPointMax));
				}
				break;
			case MB_GIFTBOX_TYPE.DIA_HIGHER:
				{
					MBUserInfo.Instance.PayCost(MB_SHOP_TYPE_PRICE.DIAMOND, 10);
				}
				break;
			}
			int orderNo = result.retdata["reward"]["select_group"].AsInt;
			MB_SHOP_TYPE_ITEM type2 = (MB_SHOP_TYPE_ITEM)result.retdata["reward"]["reward_type"].AsInt;
			int itemAmount = result.retdata["reward"]["reward_amount"].AsInt;
			int iSendRewardMail = result.retdata["send_reward_mail"].AsInt;
			reward.contents = new MBRewardInfo();
			reward.contents.itemType = type2;
			reward.contents.amount = itemAmount;
			reward.contents.send_reward_mail = iSendRewardMail;
		}

		result.OnDone();
	}

	/// <summary>
	/// 개인 환경설정 변경
	/// </summary>
	/// <param name="result"></param>
	/// <returns></returns>
	public IEnumerator RequestFuncUserGameSetting(bool pic_onoff_val, bool allow_search_val, Action successCB, NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncUserGameSetting");
		encode.WriteObjectStart();

		int iBackMusic = allow_search_val ? 1 : 0;
		encode.WritePair("back_music", iBackMusic);

		int iEffectMusic = MBGlobal.Instance().SettingData.m_bSoundEffect ? 1 : 0;
		encode.WritePair("effect_music", iEffectMusic);

		int iNotification = MBGlobal.Instance().SettingData.m_bNotification ? 1 : 0;
		encode.WritePair("push_onoff", iNotification);

		int iPictureOnOff = pic_onoff_val ? 1 : 0;
		encode.WritePair("pic_onoff", iPictureOnOff);

		encode.WritePair("language", (int)MBGlobal.Instance().SettingData.m_eLanguage);

		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{
			if (successCB != null)
			{
				successCB();
			}
		}

		result.OnDone();
	}

	/// <summary>
	/// 메일 갯수 불러오기
	/// </summary>
	/// <param name="result"></param>
	/// <returns></returns>
	public IEnumerator RequestFuncTotalMailCount(NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncTotalMailCount");
		encode.WriteObjectStart();
		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{
			MBUserInfo.Instance.iMailCount.Val = result.retdata["mail_count"].AsInt;
			if (result.retdata["unread_message_count"] != null)
			{
				MBUserInfo.Instance.iMessageCnt = result.retdata["unread_message_count"].AsInt;
			}
			MBUserInfo.Instance.iMailCount.Val = MBUserInfo.Instance.iMailCount.Val + MBUserInfo.Instance.iMessageCnt;
		}

		result.OnDone();
	}

	/// <summary>
	/// 구글 업적에 대한 보상 획득
	/// </summary>
	/// <returns></returns>
	public IEnumerator RequestFuncGoogleAchiveReward(List<int> indexs, NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncGoogleAchiveReward");
		encode.WriteObjectStart();
		encode.WritePropertyName("google_achive_id");
		encode.WriteArrayStart();
		if (indexs != null)
		{
			foreach (int index in indexs)
			{
				encode.Write(index);
			}
		}
		encode.WriteArrayEnd();

		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{
			SimpleJSON.JSONNode arr = result.retdata["reward_list"].AsArray;
			if (arr != null && arr.Count > 0)
			{
				// 메일 갯수 갱신
				yield return StartCoroutine(RequestFuncTotalMailCount());
			}
		}

		result.OnDone();
	}

	/// <summary>
	/// 구글 퀘스트에 대한 보상 획득
	/// </summary>
	/// <param name="indexs"></param>
	/// <param name="result"></param>
	/// <returns></returns>
	public IEnumerator RequestFuncGoogleQuestReward(List<int> indexs, NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncGoogleQuestReward");
		encode.WriteObjectStart();
		encode.WritePropertyName("google_achive_id");
		encode.WriteArrayStart();
		if (indexs != null)
		{
			foreach (int index in indexs)
			{
				encode.Write(index);
			}
		}
		encode.WriteArrayEnd();

		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{
			SimpleJSON.JSONNode arr = result.retdata["reward_list"].AsArray;
			if (arr != null && arr.Count > 0)
			{
				// 메일 갯수 갱신
				yield return StartCoroutine(RequestFuncTotalMailCount());
			}
		}

		result.OnDone();
	}
	/// <summary>
	/// 인게임 튜토리얼 완료 보상
	/// </summary>
	/// <param name="result"></param>
	/// <returns></returns>
	public IEnumerator RequestFuncInGameTutorialReward(NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncInGameTutorialReward");
		encode.WriteObjectStart();
		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess() && result.retdata["reward_card_id"] != null)
		{
			int rewardCardID = result.retdata["reward_card_id"].AsInt;
			MBGlobal.Instance().ingameTutorialCard = new MBInfoCard(rewardCardID);
			MBGlobal.Instance().ingameTutorialCard.SetMinPrice();
		}

		result.OnDone();
	}

	/// <summary>
	/// 미니게임 자동 덱변경..
	/// </summary>
	/// <param name="result"></param>
	/// <returns></returns>
	public IEnumerator RequestFuncBDAutoDeck(NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncBDAutoDeck");
		encode.WriteObjectStart();
		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{

		}

		result.OnDone();
	}

	/*
	 * 쿠폰코드
	 * */
	public IEnumerator RequestFuncCoupon(string couponCode, CouponResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncCoupon");
		encode.WriteObjectStart();
		encode.WritePair("coupon", couponCode);
		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new CouponResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{
			result.isReward = result.retdata["is_reward"].AsInt == 1;

			SimpleJSON.JSONArray reward_info = result.retdata["reward_info"].AsArray;
			if (reward_info != null)
			{
				for (int index = 0; index < reward_info.Count; index++)
				{
					SimpleJSON.JSONNode reward = reward_info[index];
					MBRewardInfo rewardInfo = new MBRewardInfo();
					rewardInfo.itemType = (MB_SHOP_TYPE_ITEM)reward["type"].AsInt;
					rewardInfo.detail = reward["detail"];
					rewardInfo.amount = reward["amount"].AsInt;
					result.listRewardInfo.Add(rewardInfo);
				}
			}

			if (!MBUserInfo.Instance.consumeCouponList.Contains(couponCode))
			{
				MBUserInfo.Instance.consumeCouponList.Add(couponCode);
			}

			if (result.isReward)
			{
				MBUserInfo.Instance.iMailCount.Val += result.listRewardInfo.Count;
			}
		}

		result.OnDone();
	}

	// 요일 이벤트정보 불러오기
	public IEnumerator RequestFuncDayEvent(NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncDayEvent");
		encode.WriteObjectStart();
		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{
			SimpleJSON.JSONArray eventInfoList = result.retdata["event"].AsArray;
			{
				for (int count = 0; count < eventInfoList.Count; count++)
				{
					SimpleJSON.JSONNode eventInfo = eventInfoList[count];
					FMDayEvent fmDayEvent = new FMDayEvent(eventInfo["id"].AsInt, eventInfo["unit_type"].AsInt, eventInfo["value"].AsInt,
																			eventInfo["is_avaible"].AsInt == 1, eventInfo["start_date"].AsDouble, eventInfo["end_date"].AsDouble);
					FMDayEvent.AddDayEvent(fmDayEvent);
				}
			}
		}

		result.OnDone();
	}

	// 게임내에서 요청 (인게임 초대)
	public IEnumerator RequestFuncInGameInviteCheck(List<SocialUser> appFriends, List<SocialUser> SocialUsers, NetResponse result = null, bool isAsync = false)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncInGameInviteCheck");
		encode.WriteObjectStart();
		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result, isAsync, true));
		if (result.isSuccess())
		{
			MBEventQueueIngameInvite.ClearData();
			MBEventQueueIngameInvite.SetData(result.retdata);
			SimpleJSON.JSONArray arr = result.retdata["friend_info"].AsArray;
			for (int i = 0; i < arr.Count; i++)
			{
				if (arr[i] == null || arr[i].Value == null || arr[i] == "null" || arr[i]["uid"] == null || arr[i]["uid"].Value.Length == 0)
				{
					continue;
				}
				MBFriendInfo userInfo = new MBFriendInfo();
				string sns_uid = (string)arr[i]["sns_uid"];
				foreach (SocialUser appFriend in appFriends)
				{
					if (appFriend.UserID.Equals(sns_uid))
					{
						userInfo.SetSocialUser(appFriend);
						break;
					}
				}
				userInfo.strUID = (string)arr[i]["uid"];
				MBUserInfo.Instance.friendRequestTimeRecord.Remove(userInfo.strUID);

				if (string.IsNullOrEmpty(userInfo.strUID))
				{
					continue;
				}

				// 불필요한 처리하지 않기
				MBFriendInfo presentFriend = MBUserInfo.Instance.listGameFriends.Find(obj => obj.strUID.Equals(userInfo.strUID));
				if (presentFriend != null)
				{
					continue;
				}

				userInfo.strNickname = (string)arr[i]["nickname"];
				userInfo.dScore = arr[i]["score"].AsDouble;
				userInfo.strProfileUrl = (string)arr[i]["profile_url"];
				userInfo.nLevel.Val = arr[i]["level"].AsInt;
				long.TryParse((string)arr[i]["energy_send_time"], out userInfo.lSendEnergyTimeStamp);
				long.TryParse((string)arr[i]["help_send_time"], out userInfo.lSendHelpTimeStamp);
				long.TryParse((string)arr[i]["wake_send_time"], out userInfo.lSendWakeTimeStamp);
				userInfo.bDormant = arr[i]["dormant"].AsBool;
				if (!MBUserInfo.Instance.HasFriend(userInfo.strUID))
				{
					MBUserInfo.Instance.listGameFriends.Add(userInfo);
				}
			}

			MBUserInfo.Instance.iFriendMenuCount.Val = result.retdata["friend_req_cnt"].AsInt;
			int prevFriendCount = result.retdata["friend_cnt"].AsInt;
			if (MBUserInfo.Instance.friendCnt != prevFriendCount)
			{
				MBUserInfo.Instance.friendCnt = prevFriendCount;
				MBUserInfo.Instance.NeedToSynRankingFriend = 1;
			}
		}

		result.OnDone();
	}





	// 로딩씬 진입할때 요청 (친구 초대성공)
	public IEnumerator RequestFuncSNSFriendAtWaitRoom(Action sucessCB, NetResponse result = null)
	{
		List<string> listCurUid = new List<string>();
		foreach (MBFriendInfo info in MBUserInfo.Instance.listGameFriends)
		{
			listCurUid.Add(info.strUID);
		}

		List<SocialUser> appFriends = SocialExtension.Instance.IngameSocialFriends;

		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncSNSFriendAtWaitRoom");
		encode.WriteObjectStart();
		encode.WritePropertyName("uid_list");
		encode.WriteArrayStart();
		for (int i = 0; i < listCurUid.Count; i++)
		{
			encode.Write(listCurUid[i]);
		}
		encode.WriteArrayEnd();
		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result, false, false));

		MBUserInfo.Instance.listInviteFriendUids.Clear();

		if (result.isSuccess())
		{
			SimpleJSON.JSONArray arr = result.retdata["friendlist"].AsArray;
			for (int i = 0; i < arr.Count; i++)
			{
				if (arr[i] == null || arr[i].Value == null || arr[i] == "null" || arr[i]["uid"] == null || arr[i]["uid"].Value.Length == 0)
				{
					continue;
				}
				MBFriendInfo userInfo = new MBFriendInfo();
				string sns_uid = (string)arr[i]["sns_uid"];
				foreach (SocialUser appFriend in appFriends)
				{
					if (appFriend.UserID != null && appFriend.UserID.Equals(sns_uid))
					{
						userInfo.SetSocialUser(appFriend);
						break;
					}
				}
				userInfo.strUID = (string)arr[i]["uid"];
				MBUserInfo.Instance.friendRequestTimeRecord.Remove(userInfo.strUID);
				if (string.IsNullOrEmpty(userInfo.strUID))
				{
					continue;
				}

				// 불필요한 처리하지 않기
				MBFriendInfo presentFriend = MBUserInfo.Instance.listGameFriends.Find(obj => obj.strUID.Equals(userInfo.strUID));
				if (presentFriend != null)
				{
					continue;
				}

				userInfo.strNickname = (string)arr[i]["nickname"];
				userInfo.dScore = arr[i]["score"].AsDouble;
				userInfo.strProfileUrl = (string)arr[i]["profile_url"];
				userInfo.nLevel.Val = arr[i]["level"].AsInt;
				long.TryParse((string)arr[i]["energy_send_time"], out userInfo.lSendEnergyTimeStamp);
				long.TryParse((string)arr[i]["help_send_time"], out userInfo.lSendHelpTimeStamp);
				long.TryParse((string)arr[i]["wake_send_time"], out userInfo.lSendWakeTimeStamp);
				userInfo.bDormant = arr[i]["dormant"].AsBool;
				MBUserInfo.Instance.listGameFriends.Add(userInfo);
			}

			SimpleJSON.JSONArray arr_friends = result.retdata["inviteable_user_list"].AsArray;
			for (int i = 0; i < arr_friends.Count; i++)
			{
				InviteFriendUID info = new InviteFriendUID();
				info.uid = (string)arr_friends[i]["uid"];
				info.location = (global::InviteFriendUID.eOnlineInfo)arr_friends[i]["location"].AsInt;
				info.game_money = arr_friends[i]["game_money"].AsDouble;
				info.game_safe_money = arr_friends[i]["game_safe_money"].AsDouble;
				info.reject_invite = arr_friends[i]["reject_invite"].AsBool;
				info.is_inviteable = arr_friends[i]["is_inviteable"].AsBool;
				info.min_enter_ch = arr_friends[i]["min_enter_ch_speed"].AsInt;
				info.time = arr_friends[i]["time"].AsFloat;
				info.gender_type = arr_friends[i]["gender_type"].AsInt;
				info.gender_category = arr_friends[i]["gender_category"].AsInt;

				if (null != arr_friends[i]["lv"])
				{
					info.level = arr_friends[i]["lv"].AsInt;
				}

				info.isSameRoom = false;

				MBUserInfo.Instance.listInviteFriendUids.Add(info);

				LeaderBoardForKakao.UpdateUserOnlineLocation(info.uid, (int)info.location);
			}

			if (sucessCB != null)
			{
				sucessCB();
			}
		}

		result.OnDone();
	}

	// SNS ID 기준으로 회원 정보 검색
	public IEnumerator RequestFuncKakaoUserInfo(List<MBFriendInfo> userIds, NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncKakaoUserInfo");
		encode.WriteObjectStart();
		encode.WritePropertyName("search_list");
		encode.WriteArrayStart();
		foreach (MBFriendInfo info in userIds)
		{
			if(info.socialInfo == null)
			{
				continue;
			}

			Debug.Log("SendFriendID: " + info.socialInfo.NzPlayerId);
			encode.Write(info.socialInfo.NzPlayerId);
		}
		encode.WriteArrayEnd();
		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{
			SimpleJSON.JSONArray arr = result.retdata["search_info"].AsArray;
			if(arr != null)
			{
				for (int i = 0; i < arr.Count; i++)
				{
					SimpleJSON.JSONNode info = arr[i];
	            
					string kakao_nz_player_id = (string)info["kakao_nz_player_id"];
					string nickname = (string)info["nickname"];
					string profile_url = (string)info["profile_url"];
					int character_id = info["character_id"].AsInt;
					string uid = (string)info["uid"];
				}
			}
		}

		result.OnDone();
	}

	/// <summary>
	/// 인게임 초대 거절(초대 취소도 사용)
	/// </summary>
	/// <returns></returns>
	public IEnumerator RequestFuncRejectInvite(string id, int rejectType, NetResponse result = null)
	{
		if (id == MBEventQueueIngameInvite.invitePlayerUID)
		{
			MBEventQueueIngameInvite.invitePlayerUID = string.Empty;
		}

		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncRejectInvite");
		encode.WriteObjectStart();

		encode.WritePair("invite_uid", id);
		encode.WritePair("reject_type", rejectType);

		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{

		}

		result.OnDone();
	}

	// 새 친구목록에 친구가 있는지 체크(친구 새로고침 UI 갱신)
	public void RemoveFriendRankerData(List<MBFriendInfo> userIds, string id)
	{
		MBFriendInfo temp = null;
		for (int i = 0; i < userIds.Count; i++)
		{
			if (userIds[i].KakaoPlayerID == id)
			{
				temp = userIds[i];
				break;
			}
		}

		if (temp != null)
		{
			userIds.Remove(temp);
		}
	}

	// 옵저버 3시간만에 하트가 발송 될 경우(새로고침 UI 갱신)
	public IEnumerator RequestFuncClientOnlineCheck(int status, NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncClientOnlineCheck");
		encode.WriteObjectStart();
		encode.WritePair("status", status);
		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result, false, true));
		if (result.isSuccess())
		{
			MBGlobal.Instance().m_nGameserver_fri_accept = result.retdata["gameserver_fri_accept"].AsInt;
			MBGlobal.Instance().m_nGameserver_fri_req = result.retdata["gameserver_fri_req"].AsInt;
			MBGlobal.Instance().m_nGameserver_fri_gift = result.retdata["gameserver_fri_gift"].AsInt;
		}

		result.OnDone();
	}

	// 카카오 친구의 PC방/ 단말 구분하여 특별한 선물 추가
	public IEnumerator RequestFuncKakaoUserSpecialGift(int nType, List<string> friendUIDs, NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncKakaoUserSpecialGift");
		encode.WriteObjectStart();

		encode.WritePair("chk_type", nType);
		if (nType == 1)
		{
			encode.WritePropertyName("friend_uids");
			encode.WriteArrayStart();

			foreach (string uid in friendUIDs)
			{
				encode.Write(uid);
			}
			encode.WriteArrayEnd();
		}

		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{

		}

		result.OnDone();
	}

	/// <summary>
	/// 친구랭킹 역전 성공 로그
	/// </summary>
	/// <returns></returns>
	public IEnumerator RequestFuncOverTake(MBFriendInfo infoMe, MBFriendInfo infoFriend, NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncOverTake");
		encode.WriteObjectStart();

		encode.WritePair("me_rank", infoMe.nFriendRanking);
		encode.WritePair("me_score", infoMe.dScore);
		encode.WritePair("receive_uid", infoFriend.strUID);
		encode.WritePair("receive_score", infoFriend.dScore);
		encode.WritePair("receive_rank", infoFriend.nFriendRanking);

		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{
		}

		result.OnDone();
	}

	/// <summary>
	/// 임시 착용 요청(ex. 의상 5종)
	/// </summary>
	/// <returns></returns>
	public IEnumerator RequestFuncInAppTry(int itemID, string strUid, NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncInAppTry");
		encode.WriteObjectStart();

		encode.WritePair("item_id", itemID);
		if (strUid != string.Empty)
		{
			encode.WritePair("friend_uid", strUid);
		}

		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result, true, false));
		if (result.isSuccess())
		{
		}

		result.OnDone();
	}

	/// <summary>
	/// 커플 랜덤 등록
	/// </summary>
	public IEnumerator RequestFuncCoupleRandomAdd(FMRecommandCoupleInfo info, NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncCoupleRandomAdd");
		encode.WriteObjectStart();

        encode.WritePair("online_type", info.online_type);
		encode.WritePair("gender", info.gender);
		encode.WritePair("age_type", info.age_type);

		encode.WritePropertyName("etc_info");
		encode.WriteObjectStart();

		encode.WritePair("nickname", info.nickname);
		encode.WritePair("pic_url", info.pic_url);
		encode.WritePair("user_lv", info.user_lv);
		encode.WritePair("pr_message", info.pr_message);
        encode.WritePair("open_age", info.open_age);
        encode.WritePair("kakako_playerId", info.kakao_playerId);
        encode.WritePair("pic_onoff", info.pic_onoff);
		encode.WritePair("game_money", info.game_money);
		encode.WriteObjectEnd();
        
		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{
		}

		result.OnDone();
	}

	//------------------------------
	/// <summary>
	/// 커플 랜덤 요청
	/// </summary>
	public IEnumerator RequestFuncCoupleRandomSearch(FMRecommandCoupleInfo info, NetResponse result = null)
	{
		JsonWriterWrapper encode = new JsonWriterWrapper();
		encode.WriteObjectStart();
		WriteRequestHeder(encode, "FuncCoupleRandomSearch");
		encode.WriteObjectStart();

		int gender = (info.gender == 1) ? 2 : 1;
		encode.WritePair("gender", gender);
		encode.WritePair("age_type", info.age_type);

		encode.WriteObjectEnd();
		encode.WriteObjectEnd();

		if (result == null)
		{
			result = new NetResponse();
		}
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(encode.ToString()), result));
		if (result.isSuccess())
		{
			SimpleJSON.JSONArray arr = result.retdata["list"].AsArray;
			if (arr != null)
			{
				FMRecommandCouple.s_listRecommandCouple.Clear();
				for (int index = 0; index < arr.Count; index ++)
				{
					FMRecommandCouple.AddRecommandCoupleInfo(arr[index]);
				}
			}

			FMRecommandCouple.nCoupleRandomSearchTime = result.retdata["refresh_time"].AsInt;
		}

		result.OnDone();
	}
}
