using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Game-wide state shared by the scenes: the main frame, the play-mode flags, the shop lists that
/// FuncShopInfo fills, and a few helpers (delayed calls, icon names).
/// </summary>
public class MBGlobal
{
	private static MBGlobal _instance;

	public static MBGlobal Instance()
	{
		if (_instance == null)
		{
			_instance = new MBGlobal();
		}

		return _instance;
	}

	/// <summary>
	/// The "no waiting popup" value of MBMainFrame.m_curPopupState.
	/// </summary>
	public static class WAITING_STATE
	{
		public const FMINGAME_PACKET_ERROR NONE = FMINGAME_PACKET_ERROR.NULL;
	}

	// -------------------------------------------------
	// Main frame and scene objects
	// -------------------------------------------------
	public MBMainFrame				m_MainFrame;
	public MBMainCharacterUi		m_objCharacterUi;
	public MBBottomMenu				m_objBottomMenuUi;

	public bool IsMainFrameLoaded()
	{
		return m_MainFrame != null;
	}

	// The saved user settings live on the main frame (created in its Awake).
	public MBSettingData SettingData
	{
		get { return m_MainFrame != null ? m_MainFrame.m_settingData : null; }
	}

	public MBConfig config
	{
		get { return m_MainFrame != null ? m_MainFrame.Config : null; }
	}

	// Scale of the main frame's UI root.
	public Vector3 v_MainRootScale
	{
		get
		{
			if (m_MainFrame != null)
			{
				Transform root = m_MainFrame.transform.Find("UIRoot");
				if (root != null)
					return root.localScale;
			}
			return Vector3.one;
		}
	}

	// -------------------------------------------------
	// Play mode and room flags
	// -------------------------------------------------
	public bool		IsCompetition;
	public bool		IsCompetitionJoinRoom;
	public int		CompetitonConnectCnt;
	public int		CompetitionCardBuffCnt;
	public bool		IsSpeed;
	public bool		isTeamRankingMatch;
	public bool		ReGameStart;
	public bool		ISNewRule;
	public bool		IsForceBuyTuto;
	public bool		IsRepeatIteminfoView;
	public bool		bSkipDelayPopup;
	public bool		bReelDataReset;
	public bool		m_IngameResetProcess;
	public bool		m_bReConnecting;
	public bool		m_bReconnectingImg;
	public float	fCharMoveSpeed;
	public int		MaxMultyOlympic;
	public int		MaxMultyRevisit;
	public byte[]	cheatbyte_data;
	public bool		m_bCheat;
	public MBInfoCard ingameTutorialCard;
	public WaitRoomFriendInfo m_lastSelectedRoomFriendInfo;
	public MBAiChatData m_aiChatData = new MBAiChatData();

	private bool m_bDirectLogin;
	private bool m_bReconnect;
	private DirectConnectState m_eDirectConnectState;

	// Direct login: the login reply said a game of this user is still running, and the client goes
	// straight back into it.
	public bool IsDirectLogin
	{
		get { return m_bDirectLogin; }
	}

	public void SetDirectLogin(bool bDirectLogin)
	{
		m_bDirectLogin = bDirectLogin;
	}

	public void SetDirectConnectState(DirectConnectState eState)
	{
		m_eDirectConnectState = eState;
	}

	public void SetReconnect(bool bReconnect)
	{
		m_bReconnect = bReconnect;
	}

	// -------------------------------------------------
	// VIP, popups shown once, friend counts
	// -------------------------------------------------
	public bool		IsVIP;
	public bool		IsOpenVIP;
	public bool		bViewRestorePopup;
	public bool		bViewRefillPopup;
	public bool		m_isCharAniCached;
	public int		m_nGameserver_fri_req;
	public int		m_nGameserver_fri_gift;
	public int		m_nGameserver_fri_accept;
	public long		rankResetTime;
	public Dictionary<MissionSceneLink, bool> m_dicMissionLink = new Dictionary<MissionSceneLink, bool>();
	public static StarPointInfo m_starPointInfo;

	// -------------------------------------------------
	// Shop data (FuncShopInfo)
	// -------------------------------------------------
	public Dictionary<int, FMItemTypeInfo>				mDicItemTypeInfo			= new Dictionary<int, FMItemTypeInfo>();
	public Dictionary<string, FMInAppProductInfo>		mDicInAppProductInfo		= new Dictionary<string, FMInAppProductInfo>();
	public List<MBFreePackInfo>							mListFreePackInfo			= new List<MBFreePackInfo>();
	public List<MBNoticeInfo>							mListNoticeInfo				= new List<MBNoticeInfo>();
	public List<MBPackageInfo>							mListPackageInfo			= new List<MBPackageInfo>();

	public List<MBShopItem>		mListShopGold					= new List<MBShopItem>();
	public List<MBShopItem>		mListShopDiamond				= new List<MBShopItem>();
	public List<MBShopItem>		mListShopEnergy					= new List<MBShopItem>();
	public List<MBShopItem>		mListShopTicket					= new List<MBShopItem>();
	public List<MBShopItem>		mListInvenItem					= new List<MBShopItem>();
	public List<MBShopItem>		mListShopCharacterPack			= new List<MBShopItem>();
	public List<MBShopItem>		mListShopBuildingPack			= new List<MBShopItem>();
	public List<MBShopItem>		mListShopFreeCharacterPack		= new List<MBShopItem>();
	public List<MBShopItem>		mListShopFreeBuildingPack		= new List<MBShopItem>();
	public List<MBShopItem>		mListShopDice					= new List<MBShopItem>();
	public List<MBShopItem>		mListShopItem					= new List<MBShopItem>();
	public List<MBShopItem>		mListPackageItem				= new List<MBShopItem>();
	public List<MBShopItem>		mListShopMonthlyItem			= new List<MBShopItem>();
	public List<MBShopItem>		mListShopNewPackageItem			= new List<MBShopItem>();
	public List<MBShopItem>		mListShopStoneItem				= new List<MBShopItem>();
	public List<MBShopItem>		mListShopChallengeTicket		= new List<MBShopItem>();
	public List<MBShopItem>		mListShopTrophy					= new List<MBShopItem>();
	private List<MBShopItem>	m_listShopOther					= new List<MBShopItem>();

	public List<FMMonthlyItemHistory>	mListMonthlyItemHistory		= new List<FMMonthlyItemHistory>();
	public List<FMPackageItemHistory>	mListNewPackageItemHistory	= new List<FMPackageItemHistory>();
	public List<FMStoneItemHistory>		mListStoneItemHistory		= new List<FMStoneItemHistory>();
	public List<FMPackageItemHistory>	mListChallengeTicketHistory	= new List<FMPackageItemHistory>();
	public List<FMPackageItemHistory>	mListShopTrophyHistory		= new List<FMPackageItemHistory>();

	public bool m_isShopDataOnMainMenu;
	public bool m_isShopDataOnCharacterPack;
	public bool m_isShopDataOnBuildingPack;
	public bool m_isShopDataOnFreeCharacterPack;
	public bool m_isShopDataOnFreeBuildingPack;
	public bool m_isShopDataOnDice;
	public bool m_isShopDataOnInGameItem;
	public bool m_isShopDataOnPackageItem;
	public bool m_isShopDataOnMonthlyItem;
	public bool m_isShopDataOnNewPackageItem;
	public bool m_isShopDataOnStone;
	public bool m_isShopDataOnChallengeTicket;
	public bool m_isShopDataOnTrophyShop;

	public double	m_dTrophyShopRefreshTime;
	public DateTime	m_dTrophyShopRecvTime;
	public string	m_strTrophyShopRefreshUi = string.Empty;

	// Free card packs that can be opened now (user count above zero).
	public int m_nStoreFreePackCount;

	/// <summary>
	/// The list that holds shop items of the given item type.
	/// </summary>
	public List<MBShopItem> GetShopItemList(MB_SHOP_TYPE_ITEM eType)
	{
		switch (eType)
		{
			case MB_SHOP_TYPE_ITEM.GOLD:								return mListShopGold;
			case MB_SHOP_TYPE_ITEM.DIAMOND:								return mListShopDiamond;
			case MB_SHOP_TYPE_ITEM.ENERGY:								return mListShopEnergy;
			case MB_SHOP_TYPE_ITEM.TICKET:								return mListShopTicket;
			case MB_SHOP_TYPE_ITEM.INVEN_ITEM:							return mListInvenItem;
			case MB_SHOP_TYPE_ITEM.DICE:								return mListShopDice;
			case MB_SHOP_TYPE_ITEM.INGAME_ITEM:							return mListShopItem;
			case MB_SHOP_TYPE_ITEM.PACKAGE:								return mListPackageItem;
			case MB_SHOP_TYPE_ITEM.MONTHLY_AMOUNT_SHOP:					return mListShopMonthlyItem;
			case MB_SHOP_TYPE_ITEM.PACKAGE_ITEM_AT_SHOP:				return mListShopNewPackageItem;
			case MB_SHOP_TYPE_ITEM.TROPHY:								return mListShopTrophy;
			case MB_SHOP_TYPE_ITEM.CHALLENGE_TICKET:					return mListShopChallengeTicket;

			case MB_SHOP_TYPE_ITEM.FREE_CHARACTER_CARD_PACK:
			case MB_SHOP_TYPE_ITEM.FREE_CHARACTER_PRIMIUM_CARD_PACK:	return mListShopFreeCharacterPack;

			case MB_SHOP_TYPE_ITEM.FREE_BUILDING_CARD_PACK:
			case MB_SHOP_TYPE_ITEM.FREE_BUILDING_PRIMIUM_CARD_PACK:		return mListShopFreeBuildingPack;

			case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK:
			case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_PREMIUM:
			case MB_SHOP_TYPE_ITEM.CHARACTER_CARD:
			case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_KPOP:
			case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_RION:
			case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_TUBE_AP:
			case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_APLUS:
			case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_RION_AP:
			case MB_SHOP_TYPE_ITEM.CHARACTER_CARD_PACK_LEGEND:
			case MB_SHOP_TYPE_ITEM.CHARACTER:							return mListShopCharacterPack;

			case MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK:
			case MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_PREMIUM:
			case MB_SHOP_TYPE_ITEM.BUILDING_CARD:
			case MB_SHOP_TYPE_ITEM.M_BUILDING_CARD_PACK_1:
			case MB_SHOP_TYPE_ITEM.M_BUILDING_CARD_PACK_2:
			case MB_SHOP_TYPE_ITEM.M_BUILDING_CARD_PACK_3:
			case MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_LEGEND:
			case MB_SHOP_TYPE_ITEM.BUILDING_CARD_BY_PARTS:
			case MB_SHOP_TYPE_ITEM.BUILDING_PARTS:
			case MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP1_CARD_PACK:
			case MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP2_CARD_PACK:
			case MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP3_CARD_PACK:
			case MB_SHOP_TYPE_ITEM.BUILDING_NATION_GROUP4_CARD_PACK:
			case MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_HIGHEST_1:
			case MB_SHOP_TYPE_ITEM.BUILDING_CARD_PACK_HIGHEST_2:		return mListShopBuildingPack;
		}

		if (eType >= MB_SHOP_TYPE_ITEM.NATION_SKILL_0 && eType <= MB_SHOP_TYPE_ITEM.NATION_SKILL_MAX)
			return mListShopStoneItem;

		if (eType >= MB_SHOP_TYPE_ITEM.NATION_BUILDING_CARD_PACK_0 && eType <= MB_SHOP_TYPE_ITEM.NATION_BUILDING_CARD_PACK_MAX)
			return mListShopBuildingPack;

		return m_listShopOther;
	}

	// Inventory-slot items: the INVEN_ITEM shop items whose nBuyType names the card kind they add
	// slots for (CHARACTER_CARD or BUILDING_CARD), in the order the shop lists them (one step per
	// five slots). A shop that does not mark the kind sells the same items for both.
	public MBShopItem CharInvenItem(int idx)
	{
		return GetInvenItem(MB_SHOP_TYPE_ITEM.CHARACTER_CARD, idx);
	}

	public MBShopItem BuildingInvenItem(int idx)
	{
		return GetInvenItem(MB_SHOP_TYPE_ITEM.BUILDING_CARD, idx);
	}

	private MBShopItem GetInvenItem(MB_SHOP_TYPE_ITEM eCardType, int idx)
	{
		List<MBShopItem> list = mListInvenItem.FindAll(item => item.nBuyType == (int)eCardType);

		if (list.Count == 0)
			list = mListInvenItem;

		if (list.Count == 0)
			return null;

		// A step beyond the last item keeps the last (largest) one.
		return list[Mathf.Clamp(idx, 0, list.Count - 1)];
	}

	public void UpdateStoreFreePackCount()
	{
		int count = 0;

		for (int i = 0; i < mListFreePackInfo.Count; ++i)
		{
			if (mListFreePackInfo[i].userCount > 0)
				++count;
		}

		m_nStoreFreePackCount = count;
	}

	/// <summary>
	/// Called every frame by the bottom menu: a free pack whose next-add time (server time, unix
	/// seconds) has passed gains one use, up to its maximum.
	/// </summary>
	public void UpdateFreePackTime()
	{
		if (mListFreePackInfo.Count == 0)
			return;

		long now = MBUtil.UnixTimeNow();
		bool bChanged = false;

		for (int i = 0; i < mListFreePackInfo.Count; ++i)
		{
			MBFreePackInfo info = mListFreePackInfo[i];

			if (info.nextAddtime > 0 && info.nextAddtime <= now && info.userCount < info.maxCount)
			{
				info.userCount++;
				info.nextAddtime = 0;
				bChanged = true;
			}
		}

		if (bChanged)
			UpdateStoreFreePackCount();
	}

	/// <summary>
	/// Keeps the dice missions and compares them with the player's dice: each mission done (and
	/// not rewarded) whose dice the player has not got yet is shown (the mission's id is its
	/// dice's id); noneMission runs when there is none to show.
	/// </summary>
	public void CompareDiceMissionList(JSONArray userMissionList, Action noneMission)
	{
		MBUserInfo.Instance.SetDiceMissionList(userMissionList);

		bool bShown = false;
		foreach (MBDiceMission mission in MBUserInfo.Instance.DiceMissionList.Values)
		{
			MBInfoDiceData dice = MBUserInfo.Instance.FindDiceInfoByDataId(mission.m_nId);
			MBDiceData data = MBDiceData.GetDiceById(mission.m_nId);
			if (mission.m_nCount < mission.m_nMaxCount || mission.m_isRewarded || (dice != null && dice.IsRetain) || data == null)
				continue;
			MBUIStateManager.Instance.PushPopupDiceMissionPopup(data, null);
			bShown = true;
		}

		if (!bShown && noneMission != null)
			noneMission();
	}

	// -------------------------------------------------
	// Delayed calls
	// -------------------------------------------------

	/// <summary>
	/// Runs the action after fDelay seconds, through a coroutine on the main frame. The returned
	/// coroutine can be stopped on the main frame.
	/// </summary>
	public Coroutine DelayFunc(float delay, Action cbFunc)
	{
		if (m_MainFrame == null)
		{
			Debug.LogError("MBGlobal.DelayFunc: no main frame");
			return null;
		}

		return m_MainFrame.StartCoroutine(CoDelayFunc(delay, cbFunc));
	}

	// The same with the action first (callers name the arguments: delay, func).
	public Coroutine DelayFunc(Action func, float delay)
	{
		return DelayFunc(delay, func);
	}

	// Runs the given routine on the main frame.
	public Coroutine DelayFunc(IEnumerator routine)
	{
		if (m_MainFrame == null)
		{
			Debug.LogError("MBGlobal.DelayFunc: no main frame");
			return null;
		}

		return m_MainFrame.StartCoroutine(routine);
	}

	private IEnumerator CoDelayFunc(float fDelay, Action action)
	{
		if (fDelay > 0f)
			yield return new WaitForSeconds(fDelay);
		else
			yield return null;

		if (action != null)
			action();
	}

	/// <summary>
	/// Runs, on the main thread after the frame, the work queued for it. Nothing in this build
	/// queues any.
	/// </summary>
	public void ExcuteQueueImpements()
	{
	}

	// -------------------------------------------------
	// Screen, fade and logs
	// -------------------------------------------------
	public string strErrorWebPacketName = string.Empty;
	public string m_strTextLog = string.Empty;

	public void SetScreenMessage(string strMessage)
	{
		if (m_MainFrame != null)
			m_MainFrame.SetScreenMessage(strMessage);
	}

	public void StartFadeIn()
	{
		if (m_MainFrame != null)
			m_MainFrame.StartFadeIn();
	}

	// Adds a line to the on-screen log that the main frame shows.
	public void AddScreenlog(string strLog)
	{
		Debug.Log(strLog);
		m_strTextLog += strLog + "\n";
	}

	// Scale of an in-game UI element for this screen's aspect.
	public float GetScale(float fScale)
	{
		return fScale / MBCameraScale.GetSize(1f);
	}

	// -------------------------------------------------
	// Saved flags: notices shown, tooltips, tutorials
	// -------------------------------------------------
	private HashSet<string> m_setNoticeLog = new HashSet<string>();

	private static string NoticeLogPath
	{
		get { return Path.Combine(Application.persistentDataPath, "NoticeLog.txt"); }
	}

	// Reads the ids of the notices already shown (one a line).
	public void LoadNoticeLogFromFile()
	{
		m_setNoticeLog.Clear();

		if (!File.Exists(NoticeLogPath))
			return;

		foreach (string line in File.ReadAllLines(NoticeLogPath))
		{
			if (!string.IsNullOrEmpty(line))
				m_setNoticeLog.Add(line);
		}
	}

	// The line a shown notice leaves by its show rule: its id (once), with the day or the week's Monday (once a
	// day, once a week); a notice without a rule shows every time and leaves none.
	private static string GetNoticeLogLine(MBNoticeInfo notice)
	{
		string id = notice.id;
		DateTime today = MBUtil.ToDateTimeFromNow().Date;
		switch (notice.type)
		{
			case MB_NOTICE_SHOW_TYPE.ONCE:
			case MB_NOTICE_SHOW_TYPE.ONCE_OPTION:	return id;
			case MB_NOTICE_SHOW_TYPE.ONE_A_DAY:		return id + " " + today.ToString("yyyyMMdd");
			case MB_NOTICE_SHOW_TYPE.ONE_A_WEEK:	return id + " " + today.AddDays(-((int)today.DayOfWeek + 6) % 7).ToString("yyyyMMdd");
		}
		return null;
	}

	// False when the notice's rule is already met; else the notice is recorded in the log as shown.
	public bool AddNoticeLog(MBNoticeInfo notice)
	{
		string line = GetNoticeLogLine(notice);
		if (line == null)
			return true;
		if (!m_setNoticeLog.Add(line))
			return false;

		File.AppendAllLines(NoticeLogPath, new[] { line });
		return true;
	}

	// The "already seen" flags are kept in PlayerPrefs under MBUtil.GetTutorialKey.
	public void SetToolTipReset()
	{
		foreach (FM_TOOL_TIP eTip in Enum.GetValues(typeof(FM_TOOL_TIP)))
		{
			PlayerPrefs.DeleteKey(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, eTip));
		}
	}

	public void SetEventTutorialReset()
	{
		foreach (FM_EVENT_TUTORIAL eTuto in Enum.GetValues(typeof(FM_EVENT_TUTORIAL)))
		{
			PlayerPrefs.DeleteKey(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, eTuto));
		}
	}

	public void SetEventGuideReset()
	{
		foreach (EVENT_TUTORIAL_TYPE eGuide in Enum.GetValues(typeof(EVENT_TUTORIAL_TYPE)))
		{
			PlayerPrefs.DeleteKey(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "EventGuide_" + eGuide));
		}
	}

	// -------------------------------------------------
	// Icons and colours
	// -------------------------------------------------
	public static string GetRewardIconSpriteName(MB_SHOP_TYPE_ITEM eType)
	{
		switch (eType)
		{
			case MB_SHOP_TYPE_ITEM.GOLD:				return "icon_gold";
			case MB_SHOP_TYPE_ITEM.DIAMOND:				return "icon_dia";
			case MB_SHOP_TYPE_ITEM.FRIENDPOINT:			return "icon_friendpoint";
			case MB_SHOP_TYPE_ITEM.TICKET:				return "icon_ticket";
			case MB_SHOP_TYPE_ITEM.ENERGY:				return "icon_energy";
			case MB_SHOP_TYPE_ITEM.INGAME_MONEY:		return "icon_money";
			case MB_SHOP_TYPE_ITEM.EVENT_MONEY:			return "icon_event_money";
			case MB_SHOP_TYPE_ITEM.TROPHY:				return "icon_trophy";
			case MB_SHOP_TYPE_ITEM.CHALLENGE_TICKET:	return "icon_challenge_ticket";
			case MB_SHOP_TYPE_ITEM.DICE:				return "icon_dice";
			case MB_SHOP_TYPE_ITEM.USER_EXP_POINT:		return "icon_exp";
		}

		List<MBShopItem> list = Instance().GetShopItemList(eType);
		if (list == Instance().mListShopCharacterPack || list == Instance().mListShopFreeCharacterPack)
			return "icon_character_pack";
		if (list == Instance().mListShopBuildingPack || list == Instance().mListShopFreeBuildingPack)
			return "icon_building_pack";
		if (list == Instance().mListShopStoneItem)
			return "icon_nation_skill";

		return "icon_item";
	}

	public static string GetPriceIconSpriteName(MB_SHOP_TYPE_PRICE eType)
	{
		switch (eType)
		{
			case MB_SHOP_TYPE_PRICE.GOLD:				return "icon_gold";
			case MB_SHOP_TYPE_PRICE.DIAMOND:			return "icon_dia";
			case MB_SHOP_TYPE_PRICE.FRIENDPOINT_GIFTBOX:
			case MB_SHOP_TYPE_PRICE.FP_BOX:				return "icon_friendpoint";
			case MB_SHOP_TYPE_PRICE.GAME_MONEY:			return "icon_money";
			case MB_SHOP_TYPE_PRICE.EVENT_MONEY:		return "icon_event_money";
			case MB_SHOP_TYPE_PRICE.STAR_POINT:			return "icon_star";
			case MB_SHOP_TYPE_PRICE.TROPHY:				return "icon_trophy";
			case MB_SHOP_TYPE_PRICE.SNS_INVITE:			return "icon_invite";
		}

		return string.Empty;
	}

	// The newer store buttons use the "_new" variants of the price icons.
	public static string GetPriceIconSpriteNameNew(MB_SHOP_TYPE_PRICE eType)
	{
		string name = GetPriceIconSpriteName(eType);
		return string.IsNullOrEmpty(name) ? name : name + "_new";
	}

	// Background colour of a character profile by character grade (1 to 10).
	public static Color GetProfileBgColor(int nGrade)
	{
		switch (nGrade)
		{
			case 1:		return new Color32(0x9A, 0x9A, 0x9A, 0xFF);
			case 2:		return new Color32(0x5D, 0xB8, 0x4C, 0xFF);
			case 3:		return new Color32(0x3F, 0x8E, 0xE0, 0xFF);
			case 4:		return new Color32(0x9B, 0x5C, 0xE0, 0xFF);
			case 5:		return new Color32(0xE0, 0x8A, 0x2E, 0xFF);
			case 6:		return new Color32(0xE0, 0x4B, 0x3F, 0xFF);
			case 7:		return new Color32(0xE0, 0x3F, 0x9B, 0xFF);
			case 8:		return new Color32(0x2E, 0xC4, 0xC4, 0xFF);
			case 9:		return new Color32(0xF2, 0xC9, 0x2E, 0xFF);
			case 10:	return new Color32(0xFF, 0xE8, 0x6B, 0xFF);
		}

		return Color.white;
	}

	/// <summary>
	/// Fills a character profile: the background takes the grade colour and its first child
	/// sprite shows the character's thumbnail.
	/// </summary>
	public static void SetCharacter(GameObject objProfileBg, int nGrade, string strThumbFile)
	{
		if (objProfileBg == null)
			return;

		MBWidgetUtil.SetColor(objProfileBg, GetProfileBgColor(nGrade));

		if (objProfileBg.transform.childCount > 0)
		{
			UISprite sprite = objProfileBg.transform.GetChild(0).GetComponent<UISprite>();
			if (sprite != null)
				sprite.spriteName = strThumbFile;
		}
	}
}
