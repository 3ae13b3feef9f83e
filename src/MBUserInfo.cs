/*
 * Holds the local player's account state as a single lazily created object that extends the friend
 * profile type: currencies, energy, cards, building parts, characters, dice, mail, friends,
 * missions and nation-skill data. Server JSON arrays are loaded into these lists by the Set…
 * methods, and lookups scan the lists linearly. Several MBInt counters are wired through change
 * delegates, so writing any mission reward count recomputes the combined totals, and the friend
 * counters feed a menu badge count. A package offer is driven by two records: a queue of recent
 * win/loss marks and a "startShow" entry. AllClear and ResetInstance tear the state down; AllClear
 * has to re-subscribe the delegates on the MBInt objects it replaces.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class MBUserInfo : MBFriendInfo
{
	public FM_CHAT_TYPE m_eUserChatType;

	public bool m_needToSync;

	public bool m_needToSyncUserInfo;

	/// <summary>
	/// Only reachable through NeedToSynRankingFriend, whose setter will not let a pending non-zero
	/// value be overwritten by 1.
	/// </summary>
	private int m_needToSyncRankingFriend;

	public bool m_needToSyncBuildingDeck;

	public bool m_needToSyncBuildingMission;

	public int m_nCardSlotNumber;

	public int m_nBuildingPartsSlotNumber;

	public int m_nCharacterSlotNumber;

	public long loginTime;

	public int nEventMoney;

	public double dGame_Money;

	public int nGame_Money_Charge_Cnt;

	public long lGame_Money_Charge_Update_Time;

	public long lGame_Money_Charge_Reset_Time;

	public double dGame_Safe_Money;

	public int nOpen_Best_Channel;

	public int nOpen_Best_Channel_Speed;

	public int nGenderType;

	public int nBornedYear;

	public double dGameReault_Money;

	public double m_allInCareTimeStamp;

	public DateTime m_allInCareReceiveTime;

	public bool m_bSendFeveraction;

	public int m_nSelectBuyInOption;

	public bool m_bWaitRoomBuyIn;

	public bool m_bChangeGameMoney;

	public int friendCnt;

	public bool m_is7202;

	public long lEnergyRemineTime;

	public bool alreadyMissionCheck;

	public bool isGetDailyMission;

	public bool isGetAchievement;

	public bool isGetWeeklyMission;

	public bool isGetFriendMission;

	public bool reviewReward;

	public MBFriendInfo missionFriend;

	public FMfortuneCookie fortuneCookie;

	public FMfortuneReward fortuneCookieReward;

	public string strUserName;

	public string strDeviceModel;

	public string strMarket;

	public string strPlatform;

	public string strOS;

	public string strSessionKey;

	public string strCountry;

	public string strDeviceLanguage;

	public string strAppID;

	public int iNorMailCnt;

	public int iSocialCnt;

	public int iMessageCnt;

	public FM_MailType mailType;

	public bool bBlockMessage;

	public int iAttendSet;

	public int iAttendDay;

	public int iAttend2Day;

	public bool dailyBonusChecked;

	public bool missionChecked;

	public int dormantRewardType;

	public int nGamePlayCnt;

	public int nOpenInviteFriendsCnt;

	public bool IsComeBackUser;

	public int m_MessageCnt;

	public int m_eventSlotCnt;

	public DateTime m_eventSlotDate;

	public int m_nationskill_deck_size;

	public bool _isPurchasedPackageItem;

	public List<MBInt> m_listBuffCount = new List<MBInt>();

	public MBInt nGold = new MBInt(-1);

	public MBInt nDiamond = new MBInt(-1);

	public MBInt nFriendPoint = new MBInt(-1);

	public MBInt nBuildingGrade = new MBInt(-1);

	public MBInt nBuildingGradeExp = new MBInt(0);

	public GameSafeMoney m_infoGameSafeMoney = new GameSafeMoney();

	public AllInCareItem m_infoAllInCareItem = new AllInCareItem();

	public int m_nKnowBuyIn = 1;

	public int m_nBuyInOpenChannel = -1;

	public VIPInfo m_VIPinfo = new VIPInfo();

	public MBInt nEnergy = new MBInt(-1);

	public List<MBInGameOtherUserCardInfo> listInGameUserCard = new List<MBInGameOtherUserCardInfo>();

	public List<MBInfoItem> listItem = new List<MBInfoItem>();

	public List<MBInfoCard> listCard = new List<MBInfoCard>();

	public List<int> m_NewCardList = new List<int>();

	public List<int> m_BuffList = new List<int>();

	public List<int> m_BuffList_INGAME = new List<int>();

	public bool isNeedToRefreshBuildingParts = true;

	public List<MBInfoCard> listBuildingParts = new List<MBInfoCard>();

	/// <summary>
	/// Distinct non-material card definitions the player has owned. AddBDCard grows it,
	/// CheckCollectionCount reads it, and its size is compared against listCardBookReward progress
	/// thresholds.
	/// </summary>
	public HashSet<MBCard> setCardBook = new HashSet<MBCard>();

	public List<MBInfoCharacterData> listCharacter = new List<MBInfoCharacterData>();

	public List<MBInfoDiceData> listDice = new List<MBInfoDiceData>();

	/// <summary>
	/// Keyed by each entry's JSON "id". Dictionary.Add throws if the same id appears twice in one
	/// load.
	/// </summary>
	public Dictionary<int, MBDiceMission> DiceMissionList = new Dictionary<int, MBDiceMission>();

	public List<MBInfoCardCollection> listCollections = new List<MBInfoCardCollection>();

	public List<MBMailInfo> listMail = new List<MBMailInfo>();

	public List<MBMailInfo> nowMailList = new List<MBMailInfo>();

	public List<MBMailInfo> socialList = new List<MBMailInfo>();

	public List<MessageInfo> messageList = new List<MessageInfo>();

	public List<MBMailInfo> listMailForEventQueue = new List<MBMailInfo>();

	public List<MBFriendInfo> listGameFriends = new List<MBFriendInfo>();

	public List<InviteFriendUID> listInviteFriendUids = new List<InviteFriendUID>();

	public List<MBFriendInfo> listRecommendFriends = new List<MBFriendInfo>();

	public List<MBFriendInfo> listPendingFriends = new List<MBFriendInfo>();

	public List<MBInfoDailyMission> listDailyMission = new List<MBInfoDailyMission>();

	public List<MBInfoAchievement> listAchievement = new List<MBInfoAchievement>();

	public List<int> AchievementOnPopup = new List<int>();

	public List<MBInfoWeeklyMission> listWeeklyMission = new List<MBInfoWeeklyMission>();

	public List<MBInfoFriendMission> listFriendMission = new List<MBInfoFriendMission>();

	/// <summary>
	/// The first four reward counters call updateRewardCount on every change.
	/// iRewardCountCollection also triggers that recompute, although its own value is not part of
	/// the sum.
	/// </summary>
	public MBInt iRewardCountAchievement = new MBInt(0);

	public MBInt iRewardCountDaily = new MBInt(0);

	public MBInt iRewardCountWeeklyMission = new MBInt(0);

	public MBInt iRewardCountCollection = new MBInt(0);

	/// <summary>
	/// updateRewardCount writes the same sum into both iRewardCountAll and iMissionCount.
	/// </summary>
	public MBInt iRewardCountAll = new MBInt(0);

	public MBInt iMissionCount = new MBInt(0);

	public MBInt iRewardCountFriend = new MBInt(0);

	public MBInt iCountInvite = new MBInt(0);

	public MBInt iMailCount = new MBInt(0);

	public MBInt iFriendCount = new MBInt(0);

	public MBInt iFriendMissionNewCount = new MBInt(0);

	/// <summary>
	/// Always recomputed as iFriendCount plus iFriendMissionNewCount by UpdateFriendMenuCount.
	/// </summary>
	public MBInt iFriendMenuCount = new MBInt(0);

	public List<MBCardBookReward> listCardBookReward = new List<MBCardBookReward>();

	/// <summary>
	/// Set back to true by AddBDCard when a card book reward tier is crossed, and by AllClear.
	/// </summary>
	public bool isNeedToRefreshCardbook = true;

	public TimeRecord attendRecord = new TimeRecord("attendRecord.dat", 172800L);

	public TimeRecord GiftGuideRecord = new TimeRecord("GiftRecord.dat", 86400L);

	public TimeRecord friendRequestTimeRecord = new TimeRecord("friendRequestTimeRecord,dat", long.MaxValue);

	public List<string> consumeCouponList = new List<string>();

	public int emoticon_reward_status = -1;

	private bool m_bMyChattingOnOff = true;

	public List<FMNationSkillServerData> m_listNationSkillSeverData = new List<FMNationSkillServerData>();

	public List<FMNationSkillSlotSeverData> m_listNationSkillSlotData = new List<FMNationSkillSlotSeverData>();

	public List<MB_NATION> m_listNationSkillNations = new List<MB_NATION>();

	/// <summary>
	/// Holds the "startShow" entry for the package offer. CheckPackageShow overwrites its
	/// remainTime with MBGameData.PACKAGE_RESET_TIME before each check.
	/// </summary>
	public TimeRecord packageShowRecord = new TimeRecord("PackageShowRecord.dat", 604800L);

	/// <summary>
	/// Queue of "w" and "l" marks written by RecordGameResult and scanned by CheckPackageShow. It
	/// is constructed with the value 10.
	/// </summary>
	public QueueRecord packageGameRecord = new QueueRecord("PackageGameRecord.dat", 10);

	/// <summary>
	/// Private constructor, so instances come only from Instance and ResetInstance. It subscribes
	/// the counter delegates, then fills device fields from Unity's SystemInfo and sets fixed
	/// defaults for market, country, language and session key.
	/// </summary>
	private MBUserInfo()
	{
		iRewardCountAchievement.m_onChangeDelegate += updateRewardCount;
		iRewardCountDaily.m_onChangeDelegate += updateRewardCount;
		iRewardCountWeeklyMission.m_onChangeDelegate += updateRewardCount;
		iRewardCountCollection.m_onChangeDelegate += updateRewardCount;
		iFriendCount.m_onChangeDelegate += UpdateFriendMenuCount;
		iFriendMissionNewCount.m_onChangeDelegate += UpdateFriendMenuCount;
		strUserName = SystemInfo.deviceName;
		// When Unity reports "<unknown>" as the device name, the device model is used as the user
		// name instead.
		if (string.Compare("<unknown>", strUserName) == 0)
		{
			strUserName = SystemInfo.deviceModel;
		}
		strDeviceModel = SystemInfo.deviceModel;
		strMarket = "Free Market";
		strPlatform = "UNKNOWN";
		// OSX editor, OSX player and iPhone builds report "iOS". Every other runtime, including a
		// Windows editor, falls into default and reports "android".
		switch (Application.platform)
		{
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.IPhonePlayer:
			strPlatform = "iOS";
			break;
		default:
			strPlatform = "android";
			break;
		}
		strOS = SystemInfo.operatingSystem;
		strAppID = string.Empty;
		strSessionKey = "NONE";
		strCountry = "KOR";
		strDeviceLanguage = "KO";
		iNorMailCnt = 0;
		iSocialCnt = 0;
		mailType = FM_MailType.None;
	}

	public FM_CHAT_TYPE userChatType
	{
		get
		{
			return m_eUserChatType;
		}
		set
		{
			m_eUserChatType = value;
		}
	}

	/// <summary>
	/// Writing 1 takes effect only when the current value is 0; any other value is always stored.
	/// For example, with 2 pending, setting 1 leaves 2, while setting 0 stores 0.
	/// </summary>
	public int NeedToSynRankingFriend
	{
		get
		{
			return m_needToSyncRankingFriend;
		}
		set
		{
			if (value != 1 || m_needToSyncRankingFriend == 0)
			{
				m_needToSyncRankingFriend = value;
			}
		}
	}

	/// <summary>
	/// Integer division, so partial boxes are dropped. For example, 250 friend points with a max of
	/// 100 gives 2.
	/// </summary>
	public int nGiftBox => nFriendPoint.Val / MBDesignData.friendPointMax;

	/// <summary>
	/// This getter has a side effect: it writes the count into iRewardCountDaily, which fires
	/// updateRewardCount. It counts missions that are complete but not yet rewarded.
	/// </summary>
	public int CanRewardCountDailyMission
	{
		get
		{
			int num = 0;
			using (List<MBInfoDailyMission>.Enumerator enumerator = listDailyMission.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					MBInfoDailyMission current = enumerator.Current;
					if (current.IsComplete && !current.m_isRewarded)
					{
						num++;
					}
				}
			}
			iRewardCountDaily.Val = num;
			return num;
		}
	}

	/// <summary>
	/// Works on Instance rather than this, so a reference kept from before ResetInstance still
	/// changes the current instance's missions.
	/// </summary>
	public void SetFriendMissionEndTime(long endMissionTime)
	{
		for (int i = 0; i < Instance.listFriendMission.Count; i++)
		{
			MBInfoFriendMission mBInfoFriendMission = Instance.listFriendMission[i];
			mBInfoFriendMission.endtime = endMissionTime;
		}
	}

	/// <summary>
	/// True only when a mission friend is set and that friend is someone other than the player.
	/// isMisstionFriendB covers the self case, and both are false when missionFriend is null.
	/// </summary>
	public bool isMisstionFriendA
	{
		get
		{
			if (Instance.missionFriend != null && !Instance.strUID.Equals(Instance.missionFriend.strUID))
			{
				return true;
			}
			return false;
		}
	}

	public bool isMisstionFriendB
	{
		get
		{
			if (Instance.missionFriend != null && Instance.strUID.Equals(Instance.missionFriend.strUID))
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Increments through Val, so any change delegate on iMailCount fires.
	/// </summary>
	public void MailAdd()
	{
		Instance.iMailCount.Val++;
	}

	/// <summary>
	/// The getter reloads from a per-user PlayerPrefs key on every read; a missing key defaults to
	/// 1 (on), and any positive stored value means on. The setter writes only when the value
	/// differs from the cached field, which is initialised to true and refreshed by the getter.
	/// </summary>
	public bool IsMyChattingOnOff
	{
		get
		{
			int @int = PlayerPrefs.GetInt(MBUtil.GetLocalKey(strUID, "Chatting_OnOff"), 1);
			m_bMyChattingOnOff = (@int > 0);
			Debug.Log((object)$"## Get MyChatOn,Off: Load:{@int} Value:{m_bMyChattingOnOff}");
			return m_bMyChattingOnOff;
		}
		set
		{
			Debug.Log((object)$"## Set MyChatOn,Off: {m_bMyChattingOnOff} => {value}");
			if (m_bMyChattingOnOff != value)
			{
				m_bMyChattingOnOff = value;
				PlayerPrefs.SetInt(MBUtil.GetLocalKey(strUID, "Chatting_OnOff"), m_bMyChattingOnOff ? 1 : 0);
			}
		}
	}

	/// <summary>
	/// Created on the first access. ResetInstance replaces it later, so callers should read
	/// Instance again rather than keep the object.
	/// </summary>
	public static MBUserInfo Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MBUserInfo();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Setting true wipes both package records, so no offer history survives a purchase. Setting
	/// false leaves the records alone.
	/// </summary>
	public bool isPurchasedPackageItem
	{
		get
		{
			return _isPurchasedPackageItem;
		}
		set
		{
			if (value)
			{
				packageShowRecord.Clear();
				packageGameRecord.Clear();
			}
			_isPurchasedPackageItem = value;
		}
	}

	/// <summary>
	/// Returns -1 when a package was bought or PassTime reports a negative value; otherwise it
	/// returns the show time minus the time passed. For example, a show time of 3600 with 600
	/// passed gives 3000. The result goes negative once the time passed exceeds the show time.
	/// </summary>
	public long GetPackageStartShowTime()
	{
		if (isPurchasedPackageItem)
		{
			return -1L;
		}
		long num = packageShowRecord.PassTime("startShow");
		if (num < 0)
		{
			return -1L;
		}
		return MBGameData.PACKAGE_SHOW_TIME - num;
	}

	/// <summary>
	/// While a package is owned or an offer is already being shown, the history is discarded
	/// instead of extended, so counting starts fresh for the next offer.
	/// </summary>
	public void RecordGameResult(bool win)
	{
		if (isPurchasedPackageItem || packageShowRecord.HasRecord("startShow"))
		{
			packageGameRecord.Clear();
		}
		else if (win)
		{
			packageGameRecord.Record("w");
		}
		else
		{
			packageGameRecord.Record("l");
		}
	}

	public bool CheckBuffList(int nId)
	{
		for (int i = 0; i < m_BuffList.Count; i++)
		{
			if (m_BuffList[i] == nId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// List.Remove drops only the first matching id.
	/// </summary>
	public void RemoveBuffList(int nId)
	{
		m_BuffList.Remove(nId);
	}

	/// <summary>
	/// Forces the "startShow" record regardless of purchase state or game history.
	/// </summary>
	public bool CheckPackageShowForDebug()
	{
		packageShowRecord.Record("startShow");
		return true;
	}

	/// <summary>
	/// Decides whether to start showing the package offer from the recorded game marks. Once the
	/// offer starts, the history is cleared and "startShow" is recorded, so it returns true only
	/// once per show period.
	/// </summary>
	public bool CheckPackageShow()
	{
		if (isPurchasedPackageItem)
		{
			return false;
		}
		// Must come before HasRecord so that the existing "startShow" entry is judged against the
		// current reset time.
		packageShowRecord.remainTime = MBGameData.PACKAGE_RESET_TIME;
		if (packageShowRecord.HasRecord("startShow"))
		{
			return false;
		}
		// The loop below walks from the last element backwards. num counts all wins; num2 counts
		// wins seen before any loss; num3 counts losses seen before any win. For [w,l,l], scanning
		// back gives two losses first, so num3 is 2. For [l,w,l,w], num2 is 1 and num is 2, so no
		// offer is shown.
		string[] array = packageGameRecord.m_queueRecord.ToArray();
		int num = 0;
		bool flag = false;
		bool flag2 = false;
		int num2 = 0;
		int num3 = 0;
		for (int num4 = array.Length - 1; num4 >= 0; num4--)
		{
			if (array[num4].Equals("w"))
			{
				num++;
				flag2 = true;
				if (!flag)
				{
					num2++;
				}
			}
			else
			{
				flag = true;
				if (!flag2)
				{
					num3++;
				}
			}
		}
		// The offer triggers on two trailing losses, two trailing wins, or three wins anywhere in
		// the queue.
		if (num3 >= 2 || num2 >= 2 || num >= 3)
		{
			packageGameRecord.Clear();
			packageShowRecord.Record("startShow");
			return true;
		}
		return false;
	}

	/// <summary>
	/// Resets per-account state on this object. The MBInt counters are replaced rather than zeroed,
	/// so code still holding the old objects sees no further changes, and the delegates must be
	/// attached again. Currencies, game money, iFriendMissionNewCount, iFriendMenuCount and the
	/// package records are not touched here.
	/// </summary>
	public void AllClear()
	{
		SetSocialUser(null);
		strUID = "-1";
		strProfileUrl = null;
		bestCard = null;
		usingCharacter = null;
		usingDice = null;
		strNickname = null;
		nEnergy = new MBInt(-1);
		lEnergyRemineTime = 0L;
		listItem.Clear();
		listCard.Clear();
		listBuildingParts.Clear();
		setCardBook.Clear();
		listCharacter.Clear();
		listDice.Clear();
		listCollections.Clear();
		listMail.Clear();
		listGameFriends.Clear();
		listInviteFriendUids.Clear();
		listRecommendFriends.Clear();
		listPendingFriends.Clear();
		isGetDailyMission = false;
		listDailyMission.Clear();
		isGetAchievement = false;
		listAchievement.Clear();
		isGetWeeklyMission = false;
		listWeeklyMission.Clear();
		isGetFriendMission = false;
		listFriendMission.Clear();
		// These must be re-subscribed after replacement, or the aggregate counts would stop
		// updating.
		iRewardCountAchievement = new MBInt(0);
		iRewardCountDaily = new MBInt(0);
		iRewardCountWeeklyMission = new MBInt(0);
		iRewardCountCollection = new MBInt(0);
		iRewardCountAchievement.m_onChangeDelegate += updateRewardCount;
		iRewardCountDaily.m_onChangeDelegate += updateRewardCount;
		iRewardCountWeeklyMission.m_onChangeDelegate += updateRewardCount;
		iRewardCountCollection.m_onChangeDelegate += updateRewardCount;
		iRewardCountAll = new MBInt(0);
		iRewardCountFriend = new MBInt(0);
		missionFriend = null;
		iCountInvite = new MBInt(0);
		iMailCount = new MBInt(0);
		iFriendCount = new MBInt(0);
		iFriendCount.m_onChangeDelegate += UpdateFriendMenuCount;
		bBlockMessage = false;
		iAttendSet = 0;
		iAttendDay = 0;
		iAttend2Day = 0;
		listCardBookReward.Clear();
		isNeedToRefreshCardbook = true;
		consumeCouponList.Clear();
		m_listNationSkillSeverData.Clear();
	}

	/// <summary>
	/// Clears the records that AllClear leaves alone: the package, friend-request, attendance and
	/// gift records, plus the static records on the card and character types.
	/// </summary>
	public void AllRecordClear()
	{
		packageShowRecord.Clear();
		packageGameRecord.Clear();
		friendRequestTimeRecord.Clear();
		MBInfoCard.RecordClear();
		MBInfoCharacterData.RecordClear();
		attendRecord.Clear();
		GiftGuideRecord.Clear();
	}

	/// <summary>
	/// Carries over only the social user; every other field returns to its constructor default.
	/// References to the old object keep the old state.
	/// </summary>
	public static void ResetInstance()
	{
		SocialUser socialInfo = (_instance != null) ? _instance.socialInfo : null;
		_instance = new MBUserInfo();
		_instance.SetSocialUser(socialInfo);
	}

	/// <summary>
	/// Ignores its argument and sums three counters. For example, 2 achievements plus 1 daily plus
	/// 0 weekly writes 3 to both totals.
	/// </summary>
	private void updateRewardCount(int val)
	{
		iMissionCount.Val = (iRewardCountAll.Val = iRewardCountAchievement.Val + iRewardCountDaily.Val + iRewardCountWeeklyMission.Val);
	}

	private void UpdateFriendMenuCount(int val)
	{
		iFriendMenuCount.Val = iFriendCount.Val + iFriendMissionNewCount.Val;
	}

	/// <summary>
	/// Considers only non-material cards that are placed in a deck nation. It sorts them with
	/// CardSortByGradeIngoreReverse and returns the first, or null when none qualify.
	/// </summary>
	public override MBInfoCard GetBestCard()
	{
		MBInfoCard result = null;
		List<MBInfoCard> list = new List<MBInfoCard>();
		foreach (MBInfoCard item in listCard)
		{
			if (!item.GetCard().m_isMaterial && item.m_deckNation > 0)
			{
				list.Add(item);
			}
		}
		list.Sort(MBSort.CardSortByGradeIngoreReverse);
		if (list.Count > 0)
		{
			result = list[0];
		}
		list.Clear();
		return result;
	}

	/// <summary>
	/// Fills the result only when there are at least four non-material candidates. With three or
	/// fewer, the returned list is empty.
	/// </summary>
	public List<MBInfoCard> GetBest3Card()
	{
		List<MBInfoCard> list = new List<MBInfoCard>();
		List<MBInfoCard> list2 = new List<MBInfoCard>();
		foreach (MBInfoCard item in listCard)
		{
			if (!item.GetCard().m_isMaterial)
			{
				list2.Add(item);
			}
		}
		list2.Sort(MBSort.CardSortByGradeIngoreReverse);
		if (list2.Count > 3)
		{
			list.Add(list2[0]);
			list.Add(list2[1]);
			list.Add(list2[2]);
		}
		list2.Clear();
		return list;
	}

	/// <summary>
	/// Replaces the first card with the same definition id and moves it to the end of the list;
	/// otherwise it appends. Cards added only through this path therefore keep one entry per m_nId.
	/// </summary>
	private void _CheckAndAdd(MBInfoCard infoCard)
	{
		for (int i = 0; i < listCard.Count; i++)
		{
			if (listCard[i].m_nId == infoCard.m_nId)
			{
				listCard.RemoveAt(i);
				listCard.Add(infoCard);
				return;
			}
		}
		listCard.Add(infoCard);
	}

	/// <summary>
	/// Rejects cards whose definition is missing. It then adds the card, records non-material
	/// definitions in the card book, and flags a card book refresh when the reward tier reached
	/// changes.
	/// </summary>
	public void AddBDCard(MBInfoCard infocard)
	{
		if (infocard.GetCard() == null)
		{
			Debug.LogError((object)("CardData is not exist! invenID:" + infocard.m_i64InvenId + " cardid:" + infocard.m_nId));
			return;
		}
		int count = setCardBook.Count;
		_CheckAndAdd(infocard);
		if (!infocard.GetCard().m_isMaterial && !setCardBook.Contains(infocard.GetCard()))
		{
			setCardBook.Add(infocard.GetCard());
		}
		// Skipped while a refresh is already pending or no reward tiers are loaded. For thresholds
		// [10,20,30], a book growing from 19 to 20 moves the last passed tier from 1 to 2, which
		// sets the flag.
		if (!isNeedToRefreshCardbook && listCardBookReward.Count > 0)
		{
			int count2 = setCardBook.Count;
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < listCardBookReward.Count; i++)
			{
				if (count >= listCardBookReward[i].progress)
				{
					num = i + 1;
				}
				if (count2 >= listCardBookReward[i].progress)
				{
					num2 = i + 1;
				}
			}
			if (num != num2)
			{
				isNeedToRefreshCardbook = true;
			}
		}
	}

	/// <summary>
	/// Counts cards whose m_deckNation is 0.
	/// </summary>
	public int GetUnUsingBuildingCardCount()
	{
		int num = 0;
		for (int i = 0; i < Instance.listCard.Count; i++)
		{
			if (Instance.listCard[i].m_deckNation == 0)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Logs a missing card definition but still adds the card to the list.
	/// </summary>
	public void AddBuildingParts(MBInfoCard infocard)
	{
		if (infocard.GetCard() == null)
		{
			Debug.LogError((object)("CardData is not exist! invenID:" + infocard.m_i64InvenId + " cardid:" + infocard.m_nId));
		}
		listBuildingParts.Add(infocard);
	}

	/// <summary>
	/// Finds a parts entry by card id or creates one with zero parts and the given max. On an
	/// existing entry the max is left unchanged. The count is then increased, for example from 3
	/// with partsCount 2 to 5.
	/// </summary>
	public MBInfoCard AddBuildingParts(int cardId, int partsCount, int partsMaxCount)
	{
		MBInfoCard mBInfoCard = null;
		for (int i = 0; i < listBuildingParts.Count; i++)
		{
			if (listBuildingParts[i].m_nId == cardId)
			{
				mBInfoCard = listBuildingParts[i];
				break;
			}
		}
		if (mBInfoCard == null)
		{
			mBInfoCard = new MBInfoCard(cardId);
			mBInfoCard.partsCount = 0;
			mBInfoCard.partsMaxCount = partsMaxCount;
			listBuildingParts.Add(mBInfoCard);
		}
		mBInfoCard.partsCount += partsCount;
		return mBInfoCard;
	}

	public int GetBuildingPartsTotalCount()
	{
		int num = 0;
		for (int i = 0; i < listBuildingParts.Count; i++)
		{
			num += listBuildingParts[i].partsCount;
		}
		return num;
	}

	/// <summary>
	/// Sums the price of cards placed in a deck nation, counting each definition id once even if
	/// several inventory copies are placed.
	/// </summary>
	public double GetBuildingTotalPrice()
	{
		double num = 0.0;
		List<int> list = new List<int>();
		for (int i = 0; i < Instance.listCard.Count; i++)
		{
			if (Instance.listCard[i].m_deckNation != 0)
			{
				MBInfoCard mBInfoCard = Instance.listCard[i];
				if (!list.Contains(mBInfoCard.m_nId))
				{
					list.Add(mBInfoCard.m_nId);
					num += mBInfoCard.GetPriceValue();
				}
			}
		}
		return num;
	}

	public string GetBuildingTotalPriceString()
	{
		// Scales the total by 0.0001 and truncates it. For example, 1,234,567 becomes 123. The
		// float conversion keeps only about seven significant digits.
		float num = (float)GetBuildingTotalPrice() * 0.0001f;
		return MBUtil.NumberFormat((int)num);
	}

	/// <summary>
	/// Re-evaluates every collection against the card book and stores the number collected but not
	/// yet rewarded. Writing that count fires updateRewardCount.
	/// </summary>
	public void CheckCollectionCount()
	{
		int val = 0;
		foreach (MBInfoCardCollection listCollection in listCollections)
		{
			listCollection.CheckCollectionList(Instance.setCardBook);
			if (listCollection.IsCollected() && !listCollection.isRewarded)
			{
				val++;
			}
		}
		iRewardCountCollection.Val = val;
	}

	/// <summary>
	/// Subtracts with no balance check. Convert.ToInt32 rounds half to even, so 2.5 costs 2 and 3.5
	/// costs 4. Game money is subtracted as a double, and trophies are taken from the competition
	/// design data. Price types not listed still trigger the UI refresh.
	/// </summary>
	public void PayCost(MB_SHOP_TYPE_PRICE priceType, double val)
	{
		switch (priceType)
		{
		case MB_SHOP_TYPE_PRICE.DIAMOND:
			nDiamond.Val -= Convert.ToInt32(val);
			break;
		case MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX:
			nFriendPoint.Val -= Convert.ToInt32(val);
			break;
		case MB_SHOP_TYPE_PRICE.GOLD:
			nGold.Val -= Convert.ToInt32(val);
			break;
		case MB_SHOP_TYPE_PRICE.GAME_MONEY:
			dGame_Money -= val;
			break;
		case MB_SHOP_TYPE_PRICE.TROPHY:
			MBDesignData.m_CompetitionDesign.trophy -= Convert.ToInt32(val);
			break;
		}
		MBTopInfomation.Instance.UpdateUI();
	}

	/// <summary>
	/// Handles only diamonds, friend points and gold; other price types just refresh the UI.
	/// </summary>
	public void AddCost(MB_SHOP_TYPE_PRICE priceType, int val)
	{
		switch (priceType)
		{
		case MB_SHOP_TYPE_PRICE.DIAMOND:
			nDiamond.Val += val;
			break;
		case MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX:
			nFriendPoint.Val += val;
			break;
		case MB_SHOP_TYPE_PRICE.GOLD:
			nGold.Val += val;
			break;
		}
		MBTopInfomation.Instance.UpdateUI();
	}

	/// <summary>
	/// The int is treated as an MB_SHOP_TYPE_ITEM, and only diamonds and gold are credited.
	/// </summary>
	public void AddCost(int itemType, int val)
	{
		switch ((MB_SHOP_TYPE_ITEM)itemType)
		{
		case MB_SHOP_TYPE_ITEM.DIAMOND:
			nDiamond.Val += val;
			break;
		case MB_SHOP_TYPE_ITEM.GOLD:
			nGold.Val += val;
			break;
		}
		MBTopInfomation.Instance.UpdateUI();
	}

	/// <summary>
	/// When energy is at or above the refresh cap before the change, the regen deadline restarts
	/// from now, so spending from full begins a fresh countdown. The gain is clamped so the total
	/// does not exceed energyMax, and any result at or below zero stores 0. For example, 4 plus 3
	/// with a max of 5 gives 5.
	/// </summary>
	public void EnergyAdd(int num)
	{
		if (nEnergy.Val >= MBDesignData.energyRefreshMax)
		{
			lEnergyRemineTime = MBUtil.UnixTimeNow() + MBDesignData.energyRefreshDelaySec;
		}
		if (nEnergy.Val + num > MBDesignData.energyMax)
		{
			num = MBDesignData.energyMax - nEnergy.Val;
		}
		if (nEnergy.Val + num <= 0)
		{
			nEnergy.Val = 0;
		}
		else
		{
			nEnergy.Val += num;
		}
	}

	/// <summary>
	/// Returns the time left on the regen countdown, or -1 when energy is at or above the refresh
	/// cap. Missed intervals are caught up one by one. For example, with the deadline 100 behind, a
	/// delay of 300, energy 2 and a cap of 5, one energy is added and 200 is returned.
	/// </summary>
	public int EnergyTime()
	{
		int num = (int)(lEnergyRemineTime - MBUtil.UnixTimeNow());
		while (num < 0 && nEnergy.Val < MBDesignData.energyRefreshMax)
		{
			lEnergyRemineTime += MBDesignData.energyRefreshDelaySec;
			num += MBDesignData.energyRefreshDelaySec;
			EnergyAdd(1);
		}
		if (nEnergy.Val >= MBDesignData.energyRefreshMax)
		{
			return -1;
		}
		return num;
	}

	public MBInfoCard GetCardInfoByInvenId(long nId)
	{
		for (int i = 0; i < listCard.Count; i++)
		{
			if (listCard[i].m_i64InvenId == nId)
			{
				return listCard[i];
			}
		}
		return null;
	}

	public MBInfoCard GetCardInfoById(int nId)
	{
		for (int i = 0; i < listCard.Count; i++)
		{
			if (listCard[i].m_nId == nId)
			{
				return listCard[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Compares cards that are both using and in a deck nation against the smaller of the V2 slot
	/// constant and the card count.
	/// </summary>
	public bool IsLackBuildingCard()
	{
		int num = Math.Min(MBConst.CARD_DECK_INVEN_USING_MAX_V2, Instance.listCard.Count);
		int num2 = 0;
		foreach (MBInfoCard item in Instance.listCard)
		{
			if (item.m_bUsing && item.m_deckNation > 0)
			{
				num2++;
			}
		}
		return num2 < num;
	}

	/// <summary>
	/// Uses CARD_DECK_INVEN_USING_MAX, not the V2 constant that IsLackBuildingCard uses. In
	/// absolute mode it clears the new tag on the top priced cards up to the target. Otherwise it
	/// does so only when fewer cards are using than the target, clearing tags on non-using cards
	/// until the count reaches it. The only card field changed here is isNewTag.
	/// </summary>
	public bool OrganizedUsingCard(bool isAbsolute = false)
	{
		bool result = false;
		int num = Math.Min(MBConst.CARD_DECK_INVEN_USING_MAX, listCard.Count);
		int num2 = 0;
		List<MBInfoCard> list = new List<MBInfoCard>();
		foreach (MBInfoCard item in listCard)
		{
			list.Add(item);
			if (item.m_bUsing)
			{
				num2++;
			}
		}
		if (isAbsolute)
		{
			result = true;
			list.Sort(MBSort.CardSortByPriceIgnoreReverse);
			for (int i = 0; i < list.Count; i++)
			{
				MBInfoCard mBInfoCard = list[i];
				if (i < num)
				{
					mBInfoCard.isNewTag = false;
				}
			}
		}
		else if (num2 < num)
		{
			result = true;
			list.Sort(MBSort.CardSortByPriceIgnoreReverse);
			for (int j = 0; j < list.Count; j++)
			{
				MBInfoCard mBInfoCard2 = list[j];
				if (!mBInfoCard2.m_bUsing && num2 < num)
				{
					mBInfoCard2.isNewTag = false;
					num2++;
				}
			}
		}
		list.Clear();
		return result;
	}

	/// <summary>
	/// string.CompareTo is culture-sensitive, so matching model names follows the current culture.
	/// </summary>
	public bool IsGotCharacter(string model)
	{
		for (int i = 0; i < listCharacter.Count; i++)
		{
			if (listCharacter[i].GetCharacterData().m_strModel.CompareTo(model) == 0)
			{
				return true;
			}
		}
		return false;
	}

	public MBInfoCharacterData GetCharInfoByInvenId(long i64Id)
	{
		for (int i = 0; i < listCharacter.Count; i++)
		{
			if (listCharacter[i].m_i64InvenId == i64Id)
			{
				return listCharacter[i];
			}
		}
		return null;
	}

	public MBInfoCharacterData GetCharInfoById(int id)
	{
		for (int i = 0; i < listCharacter.Count; i++)
		{
			if (listCharacter[i].m_nId == id)
			{
				return listCharacter[i];
			}
		}
		return null;
	}

	public MBInfoDiceData FindDiceInfoByInvenId(long i64Id)
	{
		foreach (MBInfoDiceData dice in listDice)
		{
			if (dice.m_i64InvenId == i64Id)
			{
				return dice;
			}
		}
		return null;
	}

	public MBInfoDiceData FindDiceInfoByDataId(int nId)
	{
		foreach (MBInfoDiceData dice in listDice)
		{
			if (dice.GetDiceData().m_nId == nId)
			{
				return dice;
			}
		}
		return null;
	}

	/// <summary>
	/// Picks the first dice with m_nDeck equal to 1. The fallback to data id 91020 runs only when
	/// usingDice is still null, and it keeps the last match found.
	/// </summary>
	public void SetUserDice()
	{
		foreach (MBInfoDiceData dice in listDice)
		{
			if (dice.m_nDeck == 1)
			{
				Instance.usingDice = dice;
				break;
			}
		}
		if (Instance.usingDice == null)
		{
			foreach (MBInfoDiceData dice2 in listDice)
			{
				if (dice2.m_dataId == 91020)
				{
					Instance.usingDice = dice2;
				}
			}
		}
	}

	/// <summary>
	/// A null array leaves everything unchanged. Otherwise listDice is rebuilt with one entry per
	/// open dice definition, in s_listDice order, with m_index set to that position. The existing
	/// usingDice object is reused so outside references stay valid.
	/// </summary>
	public void SetDiceList(JSONArray userDiceList)
	{
		if (userDiceList == null)
		{
			return;
		}
		listDice.Clear();
		for (int i = 0; i < MBDiceData.s_listDice.Count; i++)
		{
			MBDiceData mBDiceData = MBDiceData.s_listDice[i];
			if (mBDiceData != null && mBDiceData.m_isOpen)
			{
				if (usingDice != null && usingDice.GetDiceData() == mBDiceData)
				{
					usingDice.m_index = i;
					listDice.Add(usingDice);
				}
				else
				{
					MBInfoDiceData mBInfoDiceData = new MBInfoDiceData(mBDiceData.m_nId);
					mBInfoDiceData.m_index = i;
					listDice.Add(mBInfoDiceData);
				}
			}
		}
		// Server entries update the prebuilt entry for their "dice_id". Unmatched entries are
		// added only when their definition exists and is open.
		for (int j = 0; j < userDiceList.Count; j++)
		{
			int asInt = userDiceList[j]["dice_id"].AsInt;
			MBInfoDiceData mBInfoDiceData2 = FindDiceInfoByDataId(asInt);
			if (mBInfoDiceData2 != null)
			{
				mBInfoDiceData2.SetData(userDiceList[j]);
				continue;
			}
			MBInfoDiceData mBInfoDiceData3 = new MBInfoDiceData(userDiceList[j]);
			if (mBInfoDiceData3 != null && mBInfoDiceData3.GetDiceData() != null && mBInfoDiceData3.GetDiceData().m_isOpen)
			{
				listDice.Add(mBInfoDiceData3);
			}
		}
		SetUserDice();
	}

	/// <summary>
	/// The loop is bounded by the number of dice definitions rather than the array length, and null
	/// nodes are skipped.
	/// </summary>
	public void SetDiceMissionList(JSONArray userDiceList)
	{
		if (userDiceList != null)
		{
			alreadyMissionCheck = true;
			DiceMissionList.Clear();
			for (int i = 0; i < MBDiceData.s_listDice.Count; i++)
			{
				JSONNode jSONNode = userDiceList[i];
				if (!(jSONNode == null))
				{
					MBDiceMission mBDiceMission = new MBDiceMission();
					mBDiceMission.SetData(jSONNode);
					DiceMissionList.Add(jSONNode["id"].AsInt, mBDiceMission);
				}
			}
		}
	}

	/// <summary>
	/// Passes the list by ref, so the sort may replace Instance.listCard. Types other than LEVEL
	/// and PASSAGE_PRICE sort by grade, but the setting saves the requested type as given.
	/// </summary>
	public void SortBuildingCardList(MB_DECK_SORT_TYPE eSortingType)
	{
		switch (eSortingType)
		{
		case MB_DECK_SORT_TYPE.LEVEL:
			MBSort.SortCard(MB_DECK_SORT_TYPE.LEVEL, ref Instance.listCard, true);
			break;
		case MB_DECK_SORT_TYPE.PASSAGE_PRICE:
			MBSort.SortCard(MB_DECK_SORT_TYPE.PASSAGE_PRICE, ref Instance.listCard, true);
			break;
		default:
			MBSort.SortCard(MB_DECK_SORT_TYPE.GRADE, ref Instance.listCard, true);
			break;
		}
		MBGlobal.Instance().SettingData.m_nCardDeckSortingIdx = (int)eSortingType;
		MBGlobal.Instance().SettingData.SaveUserSetting();
	}

	/// <summary>
	/// Valid only for grades from 1 up to one below the table length; otherwise it returns 0. For
	/// thresholds [0,1000,3000], grade 2 and a total of 1800, it returns 800.
	/// </summary>
	public int GetBuldingGradeExp()
	{
		if (0 < nBuildingGrade.Val && nBuildingGrade.Val < MBDesignData.buildingTotalPriceLevelList.Count)
		{
			int num = (int)GetBuildingTotalPrice();
			int num2 = num - MBDesignData.buildingTotalPriceLevelList[nBuildingGrade.Val - 1];
			return num2;
		}
		return 0;
	}

	/// <summary>
	/// With the same example table and grade 2, it returns 3000 minus 1000, which is 2000.
	/// </summary>
	public int GetBuldingGradeMaxExp()
	{
		if (0 < nBuildingGrade.Val && nBuildingGrade.Val < MBDesignData.buildingTotalPriceLevelList.Count)
		{
			int num = MBDesignData.buildingTotalPriceLevelList[nBuildingGrade.Val] - MBDesignData.buildingTotalPriceLevelList[nBuildingGrade.Val - 1];
			return num;
		}
		return 0;
	}

	public void UpdateBuildingGradeExp()
	{
		nBuildingGradeExp.Val = GetBuldingGradeExp();
	}

	/// <summary>
	/// Matches by reference and returns the list position, which can differ from the dice's
	/// m_index.
	/// </summary>
	public int GetDiceIndex(MBInfoDiceData diceInfo)
	{
		for (int i = 0; i < listDice.Count; i++)
		{
			if (listDice[i] == diceInfo)
			{
				return i;
			}
		}
		return -1;
	}

	public MBMailInfo GetEventQueueMailInfo(int mailId)
	{
		for (int i = 0; i < Instance.listMailForEventQueue.Count; i++)
		{
			if (Instance.listMailForEventQueue[i].MailIdToInt() == mailId)
			{
				return Instance.listMailForEventQueue[i];
			}
		}
		return null;
	}

	public bool HasFriend(string uid)
	{
		foreach (MBFriendInfo listGameFriend in listGameFriends)
		{
			if (listGameFriend.strUID.Equals(uid))
			{
				return true;
			}
		}
		return false;
	}

	public bool isUsingCharacter(MBInfoCharacterData data)
	{
		if (usingCharacter == null)
		{
			return false;
		}
		if (usingCharacter.m_i64InvenId == data.m_i64InvenId)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Matches on uid or Kakao id. Unlike the friend overload, it does not check for a null Kakao
	/// id, so two null ids count as a match.
	/// </summary>
	public bool isMe(MBUserInfo info)
	{
		return info.strUID == Instance.strUID || info.KakaoPlayerID == Instance.KakaoPlayerID;
	}

	public bool isMe(MBFriendInfo info)
	{
		return info.strUID == Instance.strUID || (info.KakaoPlayerID != null && info.KakaoPlayerID == Instance.KakaoPlayerID);
	}

	public bool isMe(string strUID)
	{
		return strUID == Instance.strUID;
	}

	/// <summary>
	/// Replaces the whole list but keeps isNew on items whose my_nation_item_idx was new before.
	/// The Contains check relies on the equality defined by FMNationSkillServerData.
	/// </summary>
	public void SetNationSkillServerData(JSONArray array)
	{
		List<int> list = new List<int>();
		if (m_listNationSkillSeverData.Count > 0)
		{
			for (int i = 0; i < m_listNationSkillSeverData.Count; i++)
			{
				if (m_listNationSkillSeverData[i].isNew)
				{
					list.Add(m_listNationSkillSeverData[i].my_nation_item_idx);
				}
			}
		}
		m_listNationSkillSeverData.Clear();
		for (int j = 0; j < array.Count; j++)
		{
			FMNationSkillServerData fMNationSkillServerData = new FMNationSkillServerData();
			fMNationSkillServerData.my_nation_item_idx = array[j]["my_nation_item_idx"].AsInt;
			fMNationSkillServerData.id = array[j]["id"].AsInt;
			fMNationSkillServerData.level = array[j]["level"].AsInt;
			fMNationSkillServerData.exp = array[j]["exp"].AsInt;
			fMNationSkillServerData.grade = array[j]["grade"].AsInt;
			fMNationSkillServerData.deck_nation_code = array[j]["deck_nation_code"].AsInt;
			fMNationSkillServerData.skill_active_pct = array[j]["skill_active_pct"].AsInt;
			fMNationSkillServerData.deck_order_seq = array[j]["deck_order_seq"].AsInt;
			if (list.Count > 0 && list.Contains(fMNationSkillServerData.my_nation_item_idx))
			{
				fMNationSkillServerData.isNew = true;
			}
			if (!m_listNationSkillSeverData.Contains(fMNationSkillServerData))
			{
				m_listNationSkillSeverData.Add(fMNationSkillServerData);
			}
		}
		Debug.Log((object)$"### 국가스킬 총 보유개수: {m_listNationSkillSeverData.Count}");
	}

	/// <summary>
	/// Existing items are overwritten field by field, and new ones are inserted at the front. isNew
	/// is set from the argument in both cases.
	/// </summary>
	public void SetNationSkillServerData_Update(JSONArray array, bool isNew = false)
	{
		bool flag = false;
		for (int i = 0; i < array.Count; i++)
		{
			int asInt = array[i]["my_nation_item_idx"].AsInt;
			FMNationSkillServerData fMNationSkillServerData = GetNationSkillData(asInt);
			if (fMNationSkillServerData == null)
			{
				fMNationSkillServerData = new FMNationSkillServerData(array[i]);
				fMNationSkillServerData.isNew = isNew;
				if (!m_listNationSkillSeverData.Contains(fMNationSkillServerData))
				{
					m_listNationSkillSeverData.Insert(0, fMNationSkillServerData);
					flag = true;
				}
				continue;
			}
			fMNationSkillServerData.id = array[i]["id"].AsInt;
			fMNationSkillServerData.level = array[i]["level"].AsInt;
			fMNationSkillServerData.exp = array[i]["exp"].AsInt;
			fMNationSkillServerData.grade = array[i]["grade"].AsInt;
			fMNationSkillServerData.deck_nation_code = array[i]["deck_nation_code"].AsInt;
			fMNationSkillServerData.skill_active_pct = array[i]["skill_active_pct"].AsInt;
			fMNationSkillServerData.deck_order_seq = array[i]["deck_order_seq"].AsInt;
			fMNationSkillServerData.isNew = isNew;
		}
		// If the skill manage scene is open it re-sorts at once; otherwise ADD_NEW_SKILLS is left
		// set for that scene.
		if (flag)
		{
			MB_SCENE currentScene = MBSceneManager.Instance().GetCurrentScene();
			if (currentScene == MB_SCENE._300_NATION_SKILL_MANAGE)
			{
				Scene300SkillManage.ADD_NEW_SKILLS = false;
				Scene300SkillManage scene300SkillManage = MBSceneManager.Instance().GetCurrentSceneState() as Scene300SkillManage;
				if ((UnityEngine.Object)scene300SkillManage != (UnityEngine.Object)null)
				{
					scene300SkillManage.OnNeutralSortingGrade();
				}
			}
			else
			{
				Scene300SkillManage.ADD_NEW_SKILLS = true;
			}
		}
	}

	/// <summary>
	/// Leaves isNew untouched. skill_active_pct is updated only when present, while the other
	/// fields are always overwritten.
	/// </summary>
	public void SetNationSkillServerData_Update(JSONNode node)
	{
		int asInt = node["my_nation_item_idx"].AsInt;
		FMNationSkillServerData fMNationSkillServerData = GetNationSkillData(asInt);
		if (fMNationSkillServerData == null)
		{
			fMNationSkillServerData = new FMNationSkillServerData(node);
			if (!m_listNationSkillSeverData.Contains(fMNationSkillServerData))
			{
				m_listNationSkillSeverData.Insert(0, fMNationSkillServerData);
				MB_SCENE currentScene = MBSceneManager.Instance().GetCurrentScene();
				if (currentScene == MB_SCENE._300_NATION_SKILL_MANAGE)
				{
					Scene300SkillManage.ADD_NEW_SKILLS = false;
					Scene300SkillManage scene300SkillManage = MBSceneManager.Instance().GetCurrentSceneState() as Scene300SkillManage;
					if ((UnityEngine.Object)scene300SkillManage != (UnityEngine.Object)null)
					{
						scene300SkillManage.OnNeutralSortingGrade();
					}
				}
				else
				{
					Scene300SkillManage.ADD_NEW_SKILLS = true;
				}
			}
		}
		else
		{
			fMNationSkillServerData.id = node["id"].AsInt;
			fMNationSkillServerData.level = node["level"].AsInt;
			fMNationSkillServerData.exp = node["exp"].AsInt;
			fMNationSkillServerData.grade = node["grade"].AsInt;
			fMNationSkillServerData.deck_nation_code = node["deck_nation_code"].AsInt;
			if (node["skill_active_pct"] != null)
			{
				fMNationSkillServerData.skill_active_pct = node["skill_active_pct"].AsInt;
			}
			fMNationSkillServerData.deck_order_seq = node["deck_order_seq"].AsInt;
		}
	}

	/// <summary>
	/// Each array element is a plain item index; unknown indices are ignored.
	/// </summary>
	public void SetNationSkillServerData_Remove(JSONArray array)
	{
		for (int i = 0; i < array.Count; i++)
		{
			int asInt = array[i].AsInt;
			FMNationSkillServerData nationSkillData = GetNationSkillData(asInt);
			if (nationSkillData != null)
			{
				m_listNationSkillSeverData.Remove(nationSkillData);
			}
		}
	}

	/// <summary>
	/// Returns the live list, so callers' changes affect this object.
	/// </summary>
	public List<FMNationSkillServerData> GetNationSkillServerData()
	{
		return m_listNationSkillSeverData;
	}

	/// <summary>
	/// Replaces the slot list. m_listNationSkillNations is appended to and never cleared here, so
	/// nations accumulate across calls in the order first seen.
	/// </summary>
	public void SetNationSkillSlotData(JSONArray array)
	{
		m_listNationSkillSlotData.Clear();
		MB_NATION mB_NATION = MB_NATION.NULL;
		for (int i = 0; i < array.Count; i++)
		{
			FMNationSkillSlotSeverData fMNationSkillSlotSeverData = new FMNationSkillSlotSeverData();
			fMNationSkillSlotSeverData.nation_code = array[i]["nation_code"].AsInt;
			fMNationSkillSlotSeverData.mission_id = array[i]["mission_id"].AsInt;
			fMNationSkillSlotSeverData.is_open = array[i]["is_open"].AsInt;
			fMNationSkillSlotSeverData.name = array[i]["name"];
			fMNationSkillSlotSeverData.max_count = array[i]["max_count"].AsInt;
			fMNationSkillSlotSeverData.user_cnt = array[i]["user_cnt"].AsInt;
			fMNationSkillSlotSeverData.my_nation_item_idx = array[i]["my_nation_item_idx"].AsInt;
			fMNationSkillSlotSeverData.order_seq = array[i]["order_seq"].AsInt;
			fMNationSkillSlotSeverData.is_active = array[i]["is_active"].AsInt;
			m_listNationSkillSlotData.Add(fMNationSkillSlotSeverData);
			mB_NATION = (MB_NATION)fMNationSkillSlotSeverData.nation_code;
			if (!m_listNationSkillNations.Contains(mB_NATION))
			{
				m_listNationSkillNations.Add(mB_NATION);
			}
		}
	}

	/// <summary>
	/// Slots are matched by nation code and order. A slot that is not found is only logged, never
	/// added.
	/// </summary>
	public void SetNationSkillSlotData_Update(JSONArray array)
	{
		for (int i = 0; i < array.Count; i++)
		{
			int asInt = array[i]["nation_code"].AsInt;
			int asInt2 = array[i]["order_seq"].AsInt;
			FMNationSkillSlotSeverData nationSkillSlotDataFromOrder = GetNationSkillSlotDataFromOrder(asInt, asInt2);
			if (nationSkillSlotDataFromOrder != null)
			{
				nationSkillSlotDataFromOrder.mission_id = array[i]["mission_id"].AsInt;
				nationSkillSlotDataFromOrder.is_open = array[i]["is_open"].AsInt;
				nationSkillSlotDataFromOrder.name = array[i]["name"];
				nationSkillSlotDataFromOrder.max_count = array[i]["max_count"].AsInt;
				nationSkillSlotDataFromOrder.user_cnt = array[i]["user_cnt"].AsInt;
				nationSkillSlotDataFromOrder.my_nation_item_idx = array[i]["my_nation_item_idx"].AsInt;
				nationSkillSlotDataFromOrder.order_seq = array[i]["order_seq"].AsInt;
				nationSkillSlotDataFromOrder.is_active = array[i]["is_active"].AsInt;
			}
			else
			{
				Debug.Log((object)string.Format("## 데이터누락, 슬롯정보갱신중, 이름:{0} 나라:{1} 공개:{2} 아이템:{3}", array[i]["name"], asInt, array[i]["is_active"].AsInt, array[i]["my_nation_item_idx"].AsInt));
			}
		}
	}

	public List<FMNationSkillSlotSeverData> GetNationSkillSlotDataList(int nationCode)
	{
		List<FMNationSkillSlotSeverData> list = new List<FMNationSkillSlotSeverData>();
		for (int i = 0; i < m_listNationSkillSlotData.Count; i++)
		{
			if (m_listNationSkillSlotData[i].nation_code == nationCode)
			{
				list.Add(m_listNationSkillSlotData[i]);
			}
		}
		return list;
	}

	public FMNationSkillSlotSeverData GetNationSkillSlotData(int nationCode, int order)
	{
		for (int i = 0; i < m_listNationSkillSlotData.Count; i++)
		{
			if (m_listNationSkillSlotData[i].nation_code == nationCode && m_listNationSkillSlotData[i].order_seq == order)
			{
				return m_listNationSkillSlotData[i];
			}
		}
		return null;
	}

	public MB_NATION_GROUP GetMapLine(int nationCode)
	{
		MBNationData nationData = MBNationData.GetNationData((MB_NATION)nationCode);
		if (nationData != null)
		{
			return nationData.m_eGroup;
		}
		return MB_NATION_GROUP.ALL;
	}

	/// <summary>
	/// Counts slots whose equipped item resolves to a skill with definition id itemId.
	/// </summary>
	public int GetNationSkillEquipCount(int itemId)
	{
		int num = 0;
		for (int i = 0; i < m_listNationSkillSlotData.Count; i++)
		{
			FMNationSkillServerData nationSkillData = GetNationSkillData(m_listNationSkillSlotData[i].my_nation_item_idx);
			if (nationSkillData != null && nationSkillData.id == itemId)
			{
				num++;
			}
		}
		return num;
	}

	public MB_NATION GetNationSkillNation(int index)
	{
		if (m_listNationSkillNations.Count > index)
		{
			return m_listNationSkillNations[index];
		}
		return MB_NATION.NULL;
	}

	public List<MB_NATION> GetNationSkillNation()
	{
		return m_listNationSkillNations;
	}

	public FMNationSkillServerData GetNationSkillData(int itemIdx)
	{
		for (int i = 0; i < m_listNationSkillSeverData.Count; i++)
		{
			if (m_listNationSkillSeverData[i].my_nation_item_idx == itemIdx)
			{
				return m_listNationSkillSeverData[i];
			}
		}
		return null;
	}

	public void DisableNewTag(int itemIdx)
	{
		for (int i = 0; i < m_listNationSkillSeverData.Count; i++)
		{
			if (m_listNationSkillSeverData[i].my_nation_item_idx == itemIdx)
			{
				m_listNationSkillSeverData[i].isNew = false;
				break;
			}
		}
	}

	public bool IsNewNationSkill(int itemIdx)
	{
		FMNationSkillServerData nationSkillData = GetNationSkillData(itemIdx);
		if (nationSkillData != null)
		{
			return nationSkillData.isNew;
		}
		return false;
	}

	public FMNationSkillSlotSeverData GetNationSkillSlotData(int itemIdx)
	{
		for (int i = 0; i < m_listNationSkillSlotData.Count; i++)
		{
			if (m_listNationSkillSlotData[i].my_nation_item_idx == itemIdx)
			{
				return m_listNationSkillSlotData[i];
			}
		}
		return null;
	}

	public FMNationSkillSlotSeverData GetNationSkillSlotDataFromOrder(int nationCode, int order)
	{
		for (int i = 0; i < m_listNationSkillSlotData.Count; i++)
		{
			if (m_listNationSkillSlotData[i].nation_code == nationCode && m_listNationSkillSlotData[i].order_seq == order)
			{
				return m_listNationSkillSlotData[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Adds the amount rather than replacing the balance. The int casts truncate toward zero, so
	/// 2.9 adds 2. Challenge tickets and trophies change without a UI refresh.
	/// </summary>
	public void SetAmount(MB_SHOP_TYPE_ITEM type, double amount)
	{
		switch (type)
		{
		case MB_SHOP_TYPE_ITEM.DIAMOND:
			nDiamond.Val += (int)amount;
			MBTopInfomation.Instance.UpdateUI();
			break;
		case MB_SHOP_TYPE_ITEM.INGAME_MONEY:
			dGame_Money += amount;
			MBTopInfomation.Instance.UpdateUI();
			break;
		case MB_SHOP_TYPE_ITEM.GOLD:
			nGold.Val += (int)amount;
			MBTopInfomation.Instance.UpdateUI();
			break;
		case MB_SHOP_TYPE_ITEM.FRIENDPOINT:
			nFriendPoint.Val += (int)amount;
			MBTopInfomation.Instance.UpdateUI();
			break;
		case MB_SHOP_TYPE_ITEM.CHALLENGE_TICKET:
			MBDesignData.m_CompetitionDesign.challenge_ticket += (int)amount;
			break;
		case MB_SHOP_TYPE_ITEM.TROPHY:
			MBDesignData.m_CompetitionDesign.trophy += (int)amount;
			break;
		}
	}

	private static MBUserInfo _instance = null;
}
