/*
 * Coroutines that each build a JSON request for one named server function, send it through NetCall
 * and wait for the reply, then copy the returned data into the shared MBUserInfo and MBGlobal
 * singletons and into the caller's response object. Every request is written as an outer object
 * holding the header from WriteRequestHeder, followed by an inner payload object. Reply data is
 * read only when isSuccess() is true. Mail rewards also hand newly granted building cards,
 * characters and nation skills back through optional Container arguments. Most methods end by
 * calling OnDone on the response so that waiting callers are released.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public partial class MBNetworkHTTP : MonoBehaviour
{
	/* [시나리오] 획득한 메일 보상
	 * 특정 메일의 내용을 보고, 버튼을 눌러 보상을 받는다.
	 */
	public IEnumerator RequestFuncMailReward(List<MBMailInfo> mails, Container<List<MBInfoCard>> bdCards, Container<List<MBInfoCharacterData>> chaCards, Container<List<FMNationSkillServerData>> skills,
		bool applyEventQueue = false, MailResponse result = null, FM_MailType mailType = FM_MailType.None)
	{
		// The first WriteObjectStart opens the request and the second opens the payload after the
		// header; the two WriteObjectEnd calls below must close them in that order.
		var writer = new JsonWriterWrapper();
		writer.WriteObjectStart();
		WriteRequestHeder(writer, "FuncMailReward");
		writer.WriteObjectStart();

		// Mail ids are written in the same order as the mails list, because the reply's is_reward
		// array is matched back to mails by index.
		writer.WritePropertyName("mail_id");
		writer.WriteArrayStart();
		foreach (var mail in mails)
		{
			writer.Write(mail.mailID);
		}
		writer.WriteArrayEnd();

		writer.WriteObjectEnd();
		writer.WriteObjectEnd();

		// When the caller passes no response, a private MailResponse is created, so the counts and
		// lists gathered below are only seen by a caller that supplied its own.
		if (result == null) result = new MailResponse();
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

		// Cleared before the reply is checked, so after this call m_starPointInfo is non-null only
		// when a successful reply carried star_reward.
		MBGlobal.m_starPointInfo = null;

		if (result.isSuccess())
		{
			//보상 결과.
			var reward_list = result.retdata["is_reward"].AsArray;
			if (reward_list != null)
			{
				// Entry i of is_reward belongs to mails[i]. For example, with two mails and a
				// reply of [true, false], the success and fail counts each become 1,
				// mails[0].RewardResult is true and mails[1].RewardResult is false, and both mails
				// are copied into m_listMailInfo.
				int count = reward_list.Count;
				for (int i = 0; i < count; i++)
				{
					var is_reward = reward_list[i].AsBool;
					if (is_reward == true)
						result.m_iSuccessCount++;
					else
						result.m_iFailCount++;
					result.m_listRewarded.Add(is_reward);
					mails[i].RewardResult = is_reward;
					result.m_listMailInfo.Add(mails[i]);
				}
			}

			//유저에게 없는 메일 리스트 서버에서 자동 삭제
			var not_user_mail = result.retdata["not_user_mail"].AsArray;
			// Only the number of listed mails is kept; the entries themselves are not read.
			result.m_not_user_mail_cnt = not_user_mail.Count;

			var max_gamemoney_mail = result.retdata["max_gamemoney_mail"].AsArray;
			// The flag is true when the server listed at least one mail under max_gamemoney_mail.
			result.m_max_gamemoney_mail = max_gamemoney_mail.Count > 0 ? true : false;

			// The caller's container gets a fresh list, so it holds only building cards from this
			// reply and none from an earlier call.
			if (bdCards != null)
				bdCards.contents = new List<MBInfoCard>();

			//조각포인트 지급으로 완성된 건물수 얻기
			var new_m_bd_card_list = result.retdata["new_m_bd_card_list"].AsArray;
			if (new_m_bd_card_list != null)
			{
				for (int i = 0; i < new_m_bd_card_list.Count; i++)
				{
					// A card completed from parts is tagged new and for arrangement, and for the
					// event queue only when applyEventQueue is set. Each card goes to the caller's
					// container, to the user's building cards through AddBDCard, and to
					// m_listBuilding.
					var infoCard = new MBInfoCard(new_m_bd_card_list[i]);
					infoCard.isNewTag = true;
					infoCard.tagEventQueueArrangement = true;
					if (applyEventQueue)
						infoCard.tagEventQueueNew = true;
					if (bdCards != null)
						bdCards.contents.Add(infoCard);
					MBUserInfo.Instance.AddBDCard(infoCard);
					result.m_listBuilding.Add(infoCard);
				}
			}

			var new_bd_card_list = result.retdata["new_bd_card_list"].AsArray;
			if (new_bd_card_list != null)
			{
				for (int i = 0; i < new_bd_card_list.Count; i++) // 새 카드 세팅
				{
					// Cards in this list are not given isNewTag. With applyEventQueue set, a card
					// whose m_nMailId matches a mail in this batch for which IsBuildingByParts()
					// is true gets the parts-complete event tag instead of the plain new tag.
					var infoCard = new MBInfoCard(new_bd_card_list[i]);
					infoCard.tagEventQueueArrangement = true;
					if (applyEventQueue)
					{
						infoCard.tagEventQueueNew = true;
						foreach (var mail in mails)
						{
							if (mail.MailIdToInt() == infoCard.m_nMailId && mail.IsBuildingByParts())
							{
								infoCard.tagEventQueueNew = false;
								infoCard.tagEventQueueNewPartsComplete = true;
								break;
							}
						}
					}
					if (bdCards != null)
						bdCards.contents.Add(infoCard);
					MBUserInfo.Instance.AddBDCard(infoCard);
					result.m_listBuilding.Add(infoCard);
				}
				// The collection count is rechecked once, after all cards are added, and only when
				// new_bd_card_list was present.
				MBUserInfo.Instance.CheckCollectionCount();
			}

			var new_bd_parts_list = result.retdata["new_bd_parts_list"].AsArray;
			if (new_bd_parts_list != null)
			{
				for (int i = 0; i < new_bd_parts_list.Count; i++) // 새 카드 세팅
				{
					// Each entry adds one part to the building identified by id, with max_cnt as
					// the ceiling, through AddBuildingParts, and the card it returns is tagged.
					// tagEventQueueNewParts is incremented for each entry rather than set.
					int partsId = new_bd_parts_list[i]["id"].AsInt;
					var partsMaxCount = new_bd_parts_list[i]["max_cnt"].AsInt;
					var infoCard = MBUserInfo.Instance.AddBuildingParts(partsId, 1, partsMaxCount);
					infoCard.isNewTag = true;
					infoCard.tagEventQueueArrangement = true;
					if (applyEventQueue)
					{
						infoCard.tagEventQueueNewParts++;
					}
					result.m_listBuilding.Add(infoCard);
				}
			}

			var new_character_list = result.retdata["new_character_list"].AsArray;
			// New characters are handled only when the caller passed chaCards. With a null
			// container, listed characters are not added to listCharacter by this method.
			if (new_character_list != null && chaCards != null)
			{
				if (chaCards != null)
					chaCards.contents = new List<MBInfoCharacterData>();

				for (int i = 0; i < new_character_list.Count; i++)
				{
					var infoCard = new MBInfoCharacterData(new_character_list[i]);
					// An entry with no character definition is dropped from both the caller's
					// container and listCharacter.
					if (infoCard.GetCharacterData() == null)
						continue;
					infoCard.isNewTag = true;
					if (chaCards != null)
						chaCards.contents.Add(infoCard);
					MBUserInfo.Instance.listCharacter.Add(infoCard);
				}
			}

			var new_nation_item_list = result.retdata["new_nation_item_list"].AsArray;
			// As with characters, skills are processed only when a container is supplied.
			if (new_nation_item_list != null && skills != null)
			{
				if (skills != null)
					skills.contents = new List<FMNationSkillServerData>();

				// The whole array goes to the user's skill data first. The loop then builds
				// separate FMNationSkillServerData objects, marked isNew, only for the caller's
				// container.
				MBUserInfo.Instance.SetNationSkillServerData_Update(new_nation_item_list, true);
				for (int i = 0; i < new_nation_item_list.Count; i++)
				{
					var data = new FMNationSkillServerData(new_nation_item_list[i]);
					data.isNew = true;

					if (skills != null)
						skills.contents.Add(data);
				}
			}

			//무료 카드팩 정보.
			if (result.retdata["freecardpack_info"] != null)
			{
				// The free-pack list is emptied whenever the key is present, even if it is not an
				// array, so stale packs are dropped and not merged.
				MBGlobal.Instance().mListFreePackInfo.Clear();	// 단순 갱신이 아니라 할당.
				var tagFreePackInfo = result.retdata["freecardpack_info"].AsArray;

				if (tagFreePackInfo != null)
				{
					for (int i = 0; i < tagFreePackInfo.Count; i++)
					{
						var freePackInfo = new MBFreePackInfo();
						freePackInfo.id = tagFreePackInfo[i]["id"].AsInt;
						freePackInfo.userCount = tagFreePackInfo[i]["user_cnt"].AsInt;
						freePackInfo.maxCount = tagFreePackInfo[i]["max_cnt"].AsInt;
						// next_addtime comes back as a string; Convert.ToInt64 throws if it is not
						// numeric.
						freePackInfo.nextAddtime = Convert.ToInt64((string)tagFreePackInfo[i]["next_addtime"]);
						freePackInfo.shopType = (MB_SHOP_TYPE_ITEM)tagFreePackInfo[i]["type"].AsInt;
						freePackInfo.eTypePrice = (MB_SHOP_TYPE_PRICE)tagFreePackInfo[i]["price_type"].AsInt;
						freePackInfo.nPrice = tagFreePackInfo[i]["price"].AsInt;
						Debug.Log("freePackInfo - 3");
						Debug.Log("freePackInfo.id : " + freePackInfo.id);
						Debug.Log("freePackInfo.maxCount : " + freePackInfo.maxCount);
						Debug.Log("freePackInfo.nextAddtime : " + freePackInfo.nextAddtime);
						Debug.Log("freePackInfo.shopType : " + freePackInfo.shopType);
						Debug.Log("freePackInfo.eTypePrice : " + freePackInfo.eTypePrice);
						Debug.Log("freePackInfo.nPrice : " + freePackInfo.nPrice);
						Debug.Log("freePackInfo.userCount : " + freePackInfo.userCount);

						// Only packs with a positive user count are kept. UpdateStoreFreePackCount
						// runs once, after every entry is parsed.
						if (freePackInfo.userCount > 0)
						{
							MBGlobal.Instance().mListFreePackInfo.Add(freePackInfo);
						}
					}

					MBGlobal.Instance().UpdateStoreFreePackCount();
				}
			}

			// 정예 요원 동기화.
			if (result.retdata["deck_update"] != null)
			{
				var jCharacters = result.retdata["deck_update"].AsArray;
				Debug.Log(string.Format("카드 장착 정보 갱신: {0}장", jCharacters.Count));

				// Each local card is compared with every deck_update entry by m_nId against
				// card_id, and each match overwrites the card through SetData. The cost grows with
				// the number of cards times the number of entries.
				for (int i = 0; i < MBUserInfo.Instance.listCard.Count; ++i)
				{
					MBInfoCard myCard = MBUserInfo.Instance.listCard[i];
					for (int j = 0; j < jCharacters.Count; ++j)
					{
						if (myCard.m_nId == jCharacters[j]["card_id"].AsInt)
						{
							MBUserInfo.Instance.listCard[i].SetData(jCharacters[j]);
						}
					}
				}
			}

			// 이벤트 관련 결과 받아서 처리해라.
			if (result.retdata["star_reward"] != null)
			{
				// Replaces the value cleared before the request, so callers can read event star
				// rewards after this coroutine finishes.
				MBGlobal.m_starPointInfo = new StarPointInfo(result.retdata["star_reward"]);
			}

			// 정상 처리된 메일만
			for (int i = 0; i < mails.Count; ++i)
			{
				// m_listRewarded is indexed in step with mails. A rewarded mail is removed only
				// from the list chosen by mailType, and only its first entry with the same mailID.
				// With FM_MailType.None, neither list changes.
				if (result.m_listRewarded[i] == true)
				{
					if (mailType == FM_MailType.Normal)
					{
						for (int j = 0; j < MBUserInfo.Instance.nowMailList.Count; j++)
						{
							if (mails[i].mailID == MBUserInfo.Instance.nowMailList[j].mailID)
							{
								MBUserInfo.Instance.nowMailList.RemoveAt(j);
								break;
							}
						}
					}
					else if (mailType == FM_MailType.Social)
					{
						for (int j = 0; j < MBUserInfo.Instance.socialList.Count; j++)
						{
							if (mails[i].mailID == MBUserInfo.Instance.socialList[j].mailID)
							{
								MBUserInfo.Instance.socialList.RemoveAt(j);
								break;
							}
						}
					}
				}
			}

			// Counters are recomputed from the list sizes after removal. For example, 3 social
			// mails, 2 normal mails and 1 message give iMailCount 6.
			MBUserInfo.Instance.iSocialCnt = MBUserInfo.Instance.socialList.Count;
			MBUserInfo.Instance.iNorMailCnt = MBUserInfo.Instance.nowMailList.Count;
			MBUserInfo.Instance.iMailCount.Val = MBUserInfo.Instance.iSocialCnt + MBUserInfo.Instance.iNorMailCnt;
			MBUserInfo.Instance.iMailCount.Val += MBUserInfo.Instance.iMessageCnt;
		}
		else if (result.retcode == 1306) // 초대장 우편 보유 최대 수량 초과
		{
			// The mailbox popup is refreshed only when it is already loaded and carries a
			// PopUpMailBox component; otherwise the error has no visible effect here.
			MBPopupLayer popup = MBUIStateManager.Instance.GetLoadedPopup(PopUpMailBox.StateName) as MBPopupLayer;
			if (popup != null && popup.GetComponent<PopUpMailBox>() != null)
			{
				popup.GetComponent<PopUpMailBox>().RefreshMaxTicketError();
			}
		}

		// Reached on success, on 1306 and on any other failure, so waiting callers are always
		// released.
		result.OnDone();
	}

	// 앱 버전 체크
	public IEnumerator RequestFuncAppVersionCheck(VersionResponse result = null)
	{
		JsonWriterWrapper writer = new JsonWriterWrapper();
		MBUserInfo myInfo = MBUserInfo.Instance;

		writer.WriteObjectStart();
		WriteRequestHeder(writer, "FuncAppVersionCheck");
		writer.WriteObjectStart();
		// Reports the build version and the device platform, OS, app id, country and language
		// stored in MBUserInfo.
		writer.WritePair("version", MBBuildSetting.GAME_VERSION);
		writer.WritePair("os", myInfo.strPlatform);
		writer.WritePair("osversion", myInfo.strOS);
		writer.WritePair("appid", myInfo.strAppID);
		writer.WritePair("country", myInfo.strCountry);
		writer.WritePair("language", myInfo.strDeviceLanguage);
		writer.WriteObjectEnd();
		writer.WriteObjectEnd();

		if (result == null) result = new VersionResponse();
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

		if (result.isSuccess())
		{
			// The status number is cast straight to MB_NOTICE_TYPE, so values the enum does not
			// name pass through unchecked.
			result.m_eNoticeType = (MB_NOTICE_TYPE)result.retdata["status"].AsInt;
			result.m_downloadLink = result.retdata["downland_link"];
			result.m_latest_version = result.retdata["latest_version"];
			result.m_strAssetBundleURL = result.retdata["asset_url"];
			// asset_version comes back as a string and must parse as an Int32, or Convert throws
			// before the server time and notices are handled.
			result.m_nAssetBundleVersion = Convert.ToInt32((string)result.retdata["asset_version"]);

			// 기준 시간
			MBUtil.setBasisTime(Convert.ToDouble((string)result.retdata["current_server_time"]));

			// Emergency notices are collected only into the response, not into MBGlobal.
			var emergencyList = result.retdata["emergency_list"].AsArray;
			if (emergencyList != null)
			{
				foreach (JSONNode emergency in emergencyList)
				{
					MBEmergencyInfo info = new MBEmergencyInfo();
					info.type = (MB_NOTICE_TYPE)emergency["notice_type"].AsInt;
					info.title = emergency["title"];
					info.message = emergency["message"];
					info.link_url = emergency["link_url"];

					result.m_emergencies.Add(info);
				}
			}

			// Cleared on every successful reply, even one without notice_list, so only notices
			// from the latest check remain.
			MBGlobal.Instance().mListNoticeInfo.Clear(); // 단순 갱신이 아니라 할당.

			var ObserveArray = result.retdata["notice_list"].AsArray;
			if (ObserveArray != null)
			{
				foreach (JSONNode array in ObserveArray)
				{
					MBNoticeInfo info = new MBNoticeInfo();
					info.id = array["notice_id"];
					info.url = array["notice_url"];
					info.imageUrl = array["image_link"];
					// Optional fields are set only when their key is present; otherwise the
					// MBNoticeInfo keeps its default values.
					if (array["expire_time"] != null)
					{
						info.timelimit = Convert.ToInt64((string)array["expire_time"]);
					}
					info.type = (MB_NOTICE_SHOW_TYPE)array["notice_show_type"].AsInt;
					if (array["show_scene"] != null)
					{
						info.showScene = (MB_SCENE_SERVER)array["show_scene"].AsInt;
					}
					if (array["link_action"] != null)
					{
						info.linkAction = array["link_action"].AsInt;
					}
					if (array["scene_link"] != null)
					{
						info.sceneLink = (MB_SCENE_SERVER)array["scene_link"].AsInt;
					}
					if (array["open_type"] != null)
					{
						info.openType = array["open_type"].AsInt;
					}

					result.m_notices.Add(info);
					MBGlobal.Instance().mListNoticeInfo.Add(info);
				}
			}

			// The loading-tip list reads its own keys from the full reply data.
			MBLoadingTipDataList.serverLoadingTips.LoadData(result.retdata);
		}

		result.OnDone();

	}

	// 카카오 감정표현
	public IEnumerator RequestFuncKaKaoBadge(string strPlayerId, NetResponse result = null)
	{
		JsonWriterWrapper writer = new JsonWriterWrapper();

		writer.WriteObjectStart();
		// Sends the same function name and payload as RequestFuncKaKaoEmotion.
		WriteRequestHeder(writer, "FuncReqKakaoEmotion");
		writer.WriteObjectStart();
		writer.WritePair("playerId", strPlayerId);
		writer.WriteObjectEnd();
		writer.WriteObjectEnd();

		if (result == null) result = new NetResponse();
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

		if (result.isSuccess())
		{
			string status = (string)result.retdata["status"];
		}
		else
		{
			string status = (string)result.retdata["status"];
		}
		result.OnDone();

	}

	public IEnumerator RequestFuncKaKaoEmotion_V3(string strPlayerId, NetResponse result = null, Action openCB = null, Action closeCB = null)
	{
		// Three checks return before any request: no SNS connection, an empty player id, or a
		// positive stored reward status. Each calls OnDone only when the caller supplied a
		// response, since none exists yet.
		if (!Kakao3.IS_SNS_CONNECT)
		{
			if (result != null)
				result.OnDone();
			yield break;
		}

		if (string.IsNullOrEmpty(strPlayerId))
		{
			if (result != null)
				result.OnDone();
			yield break;
		}

		// The status is stored per user id in PlayerPrefs, and -1 is returned when it was never
		// saved. Any positive stored value means the server was already asked, so no request is
		// sent.
		MBUserInfo.Instance.emoticon_reward_status = PlayerPrefs.GetInt(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, FMPopupEvent2.EventKeyV4), -1);
		if (MBUserInfo.Instance.emoticon_reward_status > 0)
		{
			if (result != null)
				result.OnDone();
			yield break;
		}

		JsonWriterWrapper writer = new JsonWriterWrapper();
		writer.WriteObjectStart();
		WriteRequestHeder(writer, "FuncReqKakaoEmotion_v3");
		writer.WriteObjectStart();
		writer.WritePair("playerId", strPlayerId);
		writer.WriteObjectEnd();
		writer.WriteObjectEnd();

		if (result == null) result = new NetResponse();
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

		if (result.isSuccess())
		{
			// 22: 이벤트 대상자 이벤트 보상
			int nEmoticon_reward_status = result.retdata["emoticon_reward_status"].AsInt;
			Debug.Log1("nEmoticon_reward_status : " + nEmoticon_reward_status);
			if (nEmoticon_reward_status == 22)
			{
				// openCB runs before the success popup is pushed, and closeCB becomes the popup's
				// OK button handler only when given.
				if (openCB != null)
					openCB();
				var popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.event_201803_event1_success_popup);
				if (closeCB != null)
					popup.m_onBtn0 = closeCB;
			}

			// The server's status is saved in memory and in PlayerPrefs whatever its value. A
			// positive value stops later calls early; zero or a negative value lets them ask
			// again.
			MBUserInfo.Instance.emoticon_reward_status = nEmoticon_reward_status;
			PlayerPrefs.SetInt(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, FMPopupEvent2.EventKeyV4), MBUserInfo.Instance.emoticon_reward_status);
		}

		result.OnDone();
	}

	//업적 보상
	public IEnumerator RequestFuncBadge(NetResponse result = null)
	{
		// 업적 미션 갱신시 변수 없음.
		JsonWriterWrapper writer = new JsonWriterWrapper();

		// The payload object is empty, and the reply is not parsed here beyond NetCall's own
		// handling.
		writer.WriteObjectStart();
		WriteRequestHeder(writer, "FuncBadgeReward");
		writer.WriteObjectStart();
		writer.WriteObjectEnd();
		writer.WriteObjectEnd();

		if (result == null) result = new NetResponse();
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

		result.OnDone();
	}

	// 설문 조사 완료
	public IEnumerator RequestFuncKaKaoEmotion(string strPlayerId, NetResponse result = null)
	{
		JsonWriterWrapper writer = new JsonWriterWrapper();

		writer.WriteObjectStart();
		WriteRequestHeder(writer, "FuncReqKakaoEmotion");
		writer.WriteObjectStart();
		writer.WritePair("playerId", strPlayerId);
		writer.WriteObjectEnd();
		writer.WriteObjectEnd();

		if (result == null) result = new NetResponse();
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

		if (result.isSuccess())
		{
			string status = (string)result.retdata["status"];
		}
		else
		{
			string status = (string)result.retdata["status"];
		}
		result.OnDone();
	}

	// [캐릭터 정예 재료 잠금]
	public IEnumerator RequestFuncCharacterIsMaterialLock(long nCharacterIdx, int isLock, Action successCB, NetResponse result = null)
	{
		JsonWriterWrapper writer = new JsonWriterWrapper();

		writer.WriteObjectStart();
		WriteRequestHeder(writer, "FuncCharacterIsMaterialLock");
		writer.WriteObjectStart();
		writer.WritePair("character_idx", nCharacterIdx);
		writer.WritePair("is_lock", isLock);
		writer.WriteObjectEnd();
		writer.WriteObjectEnd();

		if (result == null) result = new NetResponse();
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

		if (result.isSuccess())
		{
			MBUserInfo myInfo = MBUserInfo.Instance;
			MBInfoCharacterData infoData = myInfo.GetCharInfoByInvenId(nCharacterIdx);
			// successCB runs only on a successful reply, before OnDone.
			if (successCB != null)
				successCB();
			if (infoData.GetCharacterData() != null)
			{
			}
		}
		result.OnDone();
	}

	// 캐릭터 목록.
	public IEnumerator RequestFuncCharacterInven(NetResponse result = null, int deck = 0)
	{
		Debug.Log5("### Request CharacterInven.");

		MBUserInfo myInfo = MBUserInfo.Instance;

		JsonWriterWrapper writer = new JsonWriterWrapper();

		writer.WriteObjectStart();
		WriteRequestHeder(writer, "FuncCharacterInven");
		writer.WriteObjectStart();
		// Any positive deck value is sent as 1, and zero or a negative value as 0.
		writer.WritePair("deck", (deck > 0 ? 1 : 0));
		writer.WriteObjectEnd();
		writer.WriteObjectEnd();

		if (result == null) result = new NetResponse();
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

		if (result.isSuccess())
		{
			var characters = result.retdata["character_list"].AsArray;
			// With deck 0 the whole character list is rebuilt from the reply. Otherwise, when a
			// character is in use, only that character is refreshed.
			if (deck == 0)
			{
				// 단순 갱신이 아니라 할당.
				myInfo.listCharacter.Clear();
				for (int i = 0; i < characters.Count; i++) //inven 리스트에 character_id : mycharacter_id를 연결하는 작업
				{
					long number = Convert.ToInt64((string)characters[i]["mycharacter_id"]);
					MBInfoCharacterData infoData = myInfo.GetCharInfoByInvenId(number);

					// When the reply lists the character in use, the existing usingCharacter
					// object is kept rather than replaced, so other references to it stay valid.
					// All other entries are built fresh from JSON.
					if (myInfo.usingCharacter != null && (myInfo.usingCharacter.m_i64InvenId == number)) //this is Usingcharacter
					{
						infoData = myInfo.usingCharacter; //session duplicated data problem
					}
					else
					{
						infoData = new MBInfoCharacterData(characters[i]);
					}

					infoData.CheckTagsTime();
					if (infoData.GetCharacterData() == null) // 존재하지 않는 캐릭터. 방어적으로 추가.
						continue;

					myInfo.listCharacter.Add(infoData);
					// Any entry with m_nDeck equal to 1 becomes usingCharacter; if several do, the
					// last one wins.
					if (infoData.m_nDeck == 1)
						myInfo.usingCharacter = infoData;
				}
			}
			else if(myInfo.usingCharacter != null)
			{
				// Only the entry whose inventory id matches usingCharacter is applied, and the
				// loop stops there. Entries without a character definition are skipped first.
				for (int i = 0; i < characters.Count; i++) //inven 리스트에 character_id : mycharacter_id를 연결하는 작업
				{
					long number = Convert.ToInt64((string)characters[i]["mycharacter_id"]);
					MBInfoCharacterData infoData = new MBInfoCharacterData(characters[i]);

					infoData.CheckTagsTime();
					if (infoData.GetCharacterData() == null) // 존재하지 않는 캐릭터. 방어적으로 추가.
						continue;

					if (myInfo.usingCharacter.m_i64InvenId == infoData.m_i64InvenId)
					{
						bool isLevelUp = false;
						if (myInfo.usingCharacter.m_nLevel < infoData.m_nLevel)
						{
							isLevelUp = true;
						}						
						// The old state is copied into MBEventQueue before usingCharacter is
						// overwritten, so the event queue can show before and after. Going from
						// level 5 to 6 sets the level-up tag; staying at 5 leaves it false. The
						// exp tag is always set.
						MBEventQueue.usingCharacterBefore.SetData(myInfo.usingCharacter);
						myInfo.usingCharacter.SetData(infoData);
						myInfo.usingCharacter.tagEventQueueLevelUp = isLevelUp;
						myInfo.usingCharacter.tagEventQueueGetExp = true;
						break;
					}
				}
			}

			// Sorting runs after either branch. An index that names no handled sort type falls
			// back to sorting by grade.
			switch ((MB_DECK_SORT_TYPE)MBGlobal.Instance().SettingData.m_nCharacterDeckSortingIdx)
			{
			case MB_DECK_SORT_TYPE.LEVEL:
				myInfo.listCharacter.Sort(MBSort.SortByLevel);
				break;
			case MB_DECK_SORT_TYPE.GRADE:
				myInfo.listCharacter.Sort(MBSort.SortByGrade);
				break;
			case MB_DECK_SORT_TYPE.PASSAGE_PRICE:
				myInfo.listCharacter.Sort(MBSort.SortByStat);
				break;
			default:
				myInfo.listCharacter.Sort(MBSort.SortByGrade);
				break;
			}

			myInfo.m_nCharacterSlotNumber = result.retdata["character_inven_size"].AsInt;
			Debug.Log5("#### Character Inven Size. " + myInfo.m_nCharacterSlotNumber.ToString());
		}

		result.OnDone();
	}

	//캐릭터 조각 레벨업.
	public IEnumerator RequestFuncCharacterLevelUp(MBInfoCharacterData infoCardMain, List<MBInfoCharacterData> listInfoCardSub,
		MB_SHOP_TYPE_PRICE priceType, int price,
		List<MBFriendInfo> listFriend, NetResponse result = null)
	{
		JsonWriterWrapper writer = new JsonWriterWrapper();

		writer.WriteObjectStart();
		WriteRequestHeder(writer, "FuncCharacterLevelUp");
		writer.WriteObjectStart();

		// 61 is sent as the character type, as the existing comment notes.
		writer.WritePair("type", 61);// 캐릭터 type
		writer.WritePair("mycharacter_id", infoCardMain.m_i64InvenId.ToString());
		writer.WritePair("price_type", (int)priceType);

		// Invite list
		if (priceType == MB_SHOP_TYPE_PRICE.SNS_INVITE && listFriend != null)
		{
			writer.WritePropertyName("invite_list");
			writer.WriteArrayStart();

			foreach (var friend in listFriend)
			{
				if (friend.socialInfo == null)
					continue;
				writer.WriteObjectStart();
				writer.WritePair("sns_uid", friend.socialInfo.UserID);
				writer.WritePair("sns_name", friend.socialInfo.NickName);
				writer.WriteObjectEnd();
			}

			writer.WriteArrayEnd();
		}

		// Material characters are sent by inventory id as strings.
		writer.WritePropertyName("material");
		writer.WriteArrayStart();

		foreach(MBInfoCharacterData sub in listInfoCardSub)
		{
			writer.Write(sub.m_i64InvenId.ToString());
		}

		writer.WriteArrayEnd();

		writer.WriteObjectEnd();
		writer.WriteObjectEnd();

		if (result == null) result = new NetResponse();
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

		if (result.isSuccess())
		{
			// The cost deducted is the server's sell_price, not the price argument.
			double sell_price = result.retdata["sell_price"].AsDouble;
			MBUserInfo.Instance.PayCost(priceType, sell_price);

			// The main character is updated from the reply, and the material characters are
			// removed from the local list by reference.
			infoCardMain.SetData(result.retdata);

			foreach (MBInfoCharacterData sub in listInfoCardSub)
			{
				MBUserInfo.Instance.listCharacter.Remove(sub);
			}

			if (priceType == MB_SHOP_TYPE_PRICE.SNS_INVITE && listFriend != null)
			{
				// 히스토리 남기기.
				foreach (var friend in listFriend)
				{
					if (friend.socialInfo == null)
						continue;
					SocialExtension.Instance.m_SocialLogInfo.AddExpireInfo(friend.socialInfo.UserID, friend.socialInfo.NickName);
				}
			}
		}

		result.OnDone();
	}

	//캐릭터 등급업 합성
	public IEnumerator RequestFuncCharacterGradeUp(
		List<MBInfoCharacterData> listInfoCardSub,
		MB_SHOP_TYPE_PRICE priceType, int price, List<MBFriendInfo> listFriend, MBCharacterInfoNetworkResult result = null)
	{
		JsonWriterWrapper writer = new JsonWriterWrapper();

		writer.WriteObjectStart();
		WriteRequestHeder(writer, "FuncCharacterGradeUp");
		writer.WriteObjectStart();

		// Every selected character is sent as material; no main character is named, and the server
		// returns a new one.
		writer.WritePair("type", 61);// 캐릭터 type
		writer.WritePair("price_type", (int)priceType);

		// Invite list
		if (priceType == MB_SHOP_TYPE_PRICE.SNS_INVITE && listFriend != null)
		{
			writer.WritePropertyName("invite_list");
			writer.WriteArrayStart();

			foreach (var friend in listFriend)
			{
				if (friend.socialInfo == null)
					continue;
				writer.WriteObjectStart();
				writer.WritePair("sns_uid", friend.socialInfo.UserID);
				writer.WritePair("sns_name", friend.socialInfo.NickName);
				writer.WriteObjectEnd();
			}

			writer.WriteArrayEnd();
		}

		writer.WritePropertyName("material");
		writer.WriteArrayStart();

		foreach (MBInfoCharacterData sub in listInfoCardSub)
		{
			writer.Write(sub.m_i64InvenId.ToString());
		}

		writer.WriteArrayEnd();

		writer.WriteObjectEnd();
		writer.WriteObjectEnd();

		// 합성 넘어가는 json 
		Debug.Log5(writer.ToString());

		if (result == null) result = new MBCharacterInfoNetworkResult();
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

		if (result.isSuccess())
		{
			// The cost deducted here is the caller's price argument, not a value from the reply.
			MBUserInfo.Instance.PayCost(priceType, Convert.ToDouble(price));

			// The new character is tagged new and replaces the consumed materials in
			// listCharacter.
			result.m_infoCard = new MBInfoCharacterData(result.retdata);
			result.m_infoCard.isNewTag = true;

			foreach (MBInfoCharacterData sub in listInfoCardSub)
			{
				MBUserInfo.Instance.listCharacter.Remove(sub);
			}

			MBUserInfo.Instance.listCharacter.Add(result.m_infoCard);

			if (priceType == MB_SHOP_TYPE_PRICE.SNS_INVITE && listFriend != null)
			{
				// 히스토리 남기기.
				foreach (var friend in listFriend)
				{
					if (friend.socialInfo == null)
						continue;
					SocialExtension.Instance.m_SocialLogInfo.AddExpireInfo(friend.socialInfo.UserID, friend.socialInfo.NickName);
				}
			}
		}

		result.OnDone();
	}

	// 캐릭터 덱 저장.
	public IEnumerator RequestFuncSaveCharacterDeck(NetResponse result = null)
	{
		JsonWriterWrapper writer = new JsonWriterWrapper();
		MBUserInfo myInfo = MBUserInfo.Instance;

		writer.WriteObjectStart();
		WriteRequestHeder(writer, "FuncSaveCharacterDeck");
		writer.WriteObjectStart();

		writer.WritePair("type", 61);// 캐릭터 type

		writer.WritePropertyName("deck_character");
		writer.WriteArrayStart();
		// Exactly one id is sent, that of usingCharacter, so usingCharacter must be set before
		// calling.
		writer.Write(myInfo.usingCharacter.m_i64InvenId.ToString());
		writer.WriteArrayEnd();

		writer.WriteObjectEnd();
		writer.WriteObjectEnd();

		if (result == null) result = new NetResponse();
		yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

		if (result.isSuccess())
		{
			// The first deck entry becomes usingCharacter, taken from listCharacter when present.
			// Otherwise it is built from the JSON and appended. An empty deck array leaves
			// usingCharacter unchanged.
			JSONArray jarrDeck = result.retdata["character_deck"].AsArray;
			if (jarrDeck.Count > 0)
			{
				long deckCharacterId = Convert.ToInt64((string)jarrDeck[0]["mycharacter_id"]);
				myInfo.usingCharacter = myInfo.GetCharInfoByInvenId(deckCharacterId);
				if (myInfo.usingCharacter == null)
				{
					myInfo.usingCharacter = new MBInfoCharacterData(jarrDeck[0]);
					if (myInfo.listCharacter.Contains(myInfo.usingCharacter) == false)
						myInfo.listCharacter.Add(myInfo.usingCharacter);
				}
			}
		}

		result.OnDone();
	}


	public IEnumerator RequestDiceMission(Action noneMissionFunc)
	{
		// With an empty dice list, the dice inventory request runs with true and the callback.
		// Otherwise the mission list is requested directly. Both run on MBGlobal's main frame
		// rather than on this component, and no response object or OnDone is involved.
		if (MBUserInfo.Instance.listDice.Count <= 0)
		{
			yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(Instance().RequestFuncDiceInven(true, noneMissionFunc));
		}
		else
		{
			yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(Instance().RequestFuncDiceMisssionList(noneMissionFunc));
		}
	}

}
