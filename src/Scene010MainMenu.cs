/*
 * Drives the main menu scene: it builds the right-side column of event icons, shows event or VIP
 * markers on the start-button modes, runs a chain of entry popups and network refreshes, and
 * routes the start button into a mode selector, the wait room or the competition scene. Awake
 * caches the marker objects from fixed child paths, and Start hides them and then turns on those
 * whose conditions hold. Start then launches OnStart, which waits for isMainNoticeFlow before
 * running the restore, safe-money, refill and mission steps in order. Update consumes the
 * m_bTcpConnect flag set by the start handlers and advances the menu tutorial. Competition status
 * is recomputed in Start, OnEnable, on resume and every 300 seconds, and OnClickedGameStart uses
 * it to pick which selector panel to toggle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fabric.Runtime;

public class Scene010MainMenu : MBSceneUIState
{
	/// <summary>
	/// Server return codes for a rejected nickname change; the members take the consecutive values
	/// 1100 to 1103 in the order listed, and OpenNickChange maps each one to its own error text.
	/// </summary>
	enum MSG_RESULT { DUPLICATE_NICKNAME = 1100, BANNED_NICKNAME, NICKNAME_CHAR_FORMAT, NICKNAME_CHAR_LEN }	// nickname retcodes

	/// <summary>
	/// Vertical distance between right-side event icons; the icon in slot n sits at m_startIconPos
	/// minus n times this value.
	/// </summary>
	private const float ICON_GAP = 180f;

	private const float ICON_START_POS = -180f;

	/// <summary>
	/// Ranking view; CanFinishScene closes its user info view, and the VIP timer and a successful
	/// nickname change refresh it.
	/// </summary>
	[Header("[Scene010MainMenu]")]
	public MBRankViewTab m_viewRank;

	public GameObject m_objToolTip;

	/// <summary>
	/// Its top and bottom anchors are shifted down once in Start on aspect ratios above the
	/// threshold used throughout this class.
	/// </summary>
	[SerializeField]
	private UIWidget m_rankWidget;

	/// <summary>
	/// Set by GameStart and OnClickedLastGameStart; the next Update reads it, switches to the wait
	/// room and clears it.
	/// </summary>
	private bool m_bTcpConnect;

	/// <summary>
	/// Cover shown when a game start is accepted; Update hides it again once the top scene state is
	/// not a user info, shop or option popup.
	/// </summary>
	public GameObject mOnStartCover;

	public GameObject m_objTutorialEffect;

	/// <summary>
	/// Real time of the last accepted GameStart, used for a one-second guard against repeated
	/// clicks.
	/// </summary>
	private float m_fGameStartButtonClickedTime;

	/// <summary>
	/// Tutorial guide object loaded by BeginnerGuide, ShopTutorial or IngameResultTutorial; the
	/// layer, reparent and destroy helpers act only while it exists.
	/// </summary>
	private GameObject objEventGuide;

	/// <summary>
	/// Parent recorded by MenuTutorialCheck before a guide is shown; ChangeLayerTuto and
	/// ChangeLayerShopTuto pass it to ChangeParent when undoing the tutorial layering.
	/// </summary>
	private GameObject m_objTutoOriParent;

	/// <summary>
	/// OnStart blocks until other code sets this to true, and sets it back to false after its last
	/// step.
	/// </summary>
	public bool isMainNoticeFlow;

	private float m_fCheckMainFlow;

	public GameObject m_gameStartBT;

	public AESENC.AES m_aes = new AESENC.AES();

	/// <summary>
	/// Balloon guide for the FriendMission tutorial step, loaded on first use and reused
	/// afterwards.
	/// </summary>
	private FMEventGuide m_eventGuide;

	/// <summary>
	/// Big event marker on the start button; Start and OnClickedGameStart keep it and m_startVIP
	/// from being shown together.
	/// </summary>
	[SerializeField]
	private GameObject m_startEvent;

	public GameObject m_startVIP;
    
    /// <summary>
    /// Badge objects collected through AddBadgeObj; Start or ClearBadObj must create the list
    /// before AddBadgeObj is called.
    /// </summary>
    private List<GameObject> m_listObjBadge;

    private FMBGEffect m_seasonEff;

	/// <summary>
	/// Day events for the original mode, rebuilt in Start; any available entry lights the
	/// original-mode event markers and counts toward the big event marker.
	/// </summary>
	private List<FMDayEvent> m_listConExpEvent = new List<FMDayEvent>();

	/// <summary>
	/// Day events for the speed mode, rebuilt in Start; IsActiveEventBigBT counts them only from
	/// level 5.
	/// </summary>
	private List<FMDayEvent> m_listConExpEventSpeed = new List<FMDayEvent>();

	public GameObject m_selectMode;

	public GameObject m_goSpeedModeBtnOn;

	public GameObject m_goSpeedModeBtnOff;

	private GameObject m_startEventOriginal;

	private GameObject m_startEventSpeed;

	private GameObject m_startEventOriginal_com;

	private GameObject m_startEventSpeed_com;

	private GameObject m_startEventCompetition;

	private GameObject m_vipOriginal;

	private GameObject m_vipSpeed;
    
    [Header("[New SelectMode]")]
    public GameObject m_goCompetitionModeBtnOn;
    
    public GameObject m_goCompetitionModeBtnOff;
    
    public GameObject m_newSelectMode;
    
    public GameObject m_goNewSpeedModeBtnOn;
    
    public GameObject m_goNewSpeedModeBtnOff;
    
    public UILabel m_lbLimitLevel; //! 경쟁전 제한 레벨
    
    public UILabel m_lbCompetitionTime;
    
    public GameObject m_goCompetitionOn; //! 경쟁전 활성화
    
    /// <summary>
    /// Top of the right icon column, reset to 0 in Start before any icon is added.
    /// </summary>
    private float m_startIconPos;

    private MBInputNameChangePopup popup_nickChange;

    private bool m_bNickChangeFree;
    private int m_nNickChangePriceType;
    private int m_nNickChangePrice;
    
    /// <summary>
    /// Handle of the VIP countdown; GoVIPTimer and the resume handler start a new countdown only
    /// when this is null, and OnVIPTimer sets it to null after its expiry pass.
    /// </summary>
    private Coroutine m_coVIPTimer;

    /// <summary>
    /// Becomes true once the menu tutorial reaches Max, after which Update stops checking tutorial
    /// steps.
    /// </summary>
    private bool bTutoCheckEnd;

    /// <summary>
    /// True while CheckNickChangeInfo waits for the price request, so a second click cannot start
    /// another one.
    /// </summary>
    private bool isCheckingNickChange;

    /// <summary>
    /// Shared with the nickname request, which writes the server return code into it; any value
    /// other than 1 is shown as an error.
    /// </summary>
    private Container<int> nicknameRetCode = new Container<int>();

    private string strMaxTurn = "ShopGold";

    private string strBuyinPercent = "100";
    
	private void Awake()
	{
		// The saved tutorial data is loaded first and these entries are forced to true afterwards,
		// so the loaded values cannot leave them unfinished.
		MBMenuTutorialManager.LoadTutorialData();
		MBMenuTutorialManager.tutorialEndList[0] = true;
		MBMenuTutorialManager.tutorialEndList[1] = true;
		MBMenuTutorialManager.tutorialEndList[2] = true;
		MBMenuTutorialManager.tutorialEndList[8] = true;
		MBMenuTutorialManager.tutorialEndList[9] = true;
		MBMenuTutorialManager.tutorialEndList[10] = true;
		// The start cover begins hidden; GameStart shows it.
		mOnStartCover.SetActive(false);
		// Transform.Find returns null for a missing path and reading gameObject from it throws, so
		// the prefab must contain every one of these child paths.
		m_startEventOriginal_com = base.transform.Find("StartBT/mode_Competition/original/Animation/event").gameObject;
		m_startEventSpeed_com = base.transform.Find("StartBT/mode_Competition/speed/Animation/event").gameObject;
		m_startEventCompetition = base.transform.Find("StartBT/mode_Competition/competition/Animation/event").gameObject;
		m_startEventOriginal = base.transform.Find("StartBT/mode/original/Animation/event").gameObject;
		m_startEventSpeed = base.transform.Find("StartBT/mode/speed/Animation/event").gameObject;
		m_vipOriginal = base.transform.Find("StartBT/mode_Competition/original/Animation/vip").gameObject;
		m_vipSpeed = base.transform.Find("StartBT/mode_Competition/speed/Animation/vip").gameObject;
	}

	/// <summary>
	/// Destroys every icon object still alive and empties the shared icon dictionary, so the Set
	/// methods can add their keys again; Dictionary.Add throws when a key is already present, so
	/// each Set method may run only once between clears.
	/// </summary>
	private void InitRightEventIconList()
	{
		foreach (KeyValuePair<eRightIcon, GameObject> item in MBCommonUIManager.Instance.m_objEventIcon)
		{
			if (!(item.Value == null))
			{
				UnityEngine.Object.Destroy(item.Value);
			}
		}
		MBCommonUIManager.Instance.m_objEventIcon.Clear();
	}

	public void EventBtnSet()
	{
	}

	/// <summary>
	/// Computes the position for the icon added last: the slot number is the dictionary count, so
	/// the caller must add the icon before calling this. With m_startIconPos at 0, the first icon
	/// gets y = -180 and the second -360. On aspect ratios above the threshold with a nonzero
	/// camera gap, a further (int)(150 * Gap * count) is subtracted; with Gap 0.2 and two icons
	/// that is 60, giving -420.
	/// </summary>
	private Vector3 GetIconPos()
	{
		Vector3 result = new Vector3(45f, m_startIconPos - ICON_GAP * (float)MBCommonUIManager.Instance.m_objEventIcon.Count);
		if (MBCameraScale.AspectRatio > 0.5622189f && Mathf.Abs(MBCameraScale.Gap) > 0.001f)
		{
			result.y -= (int)(150f * MBCameraScale.Gap * (float)MBCommonUIManager.Instance.m_objEventIcon.Count);
		}
		return result;
	}

	/// <summary>
	/// Loads the event icon prefab under the shared icon parent, registers it under kEmoticon,
	/// places it in the next slot and wires its Button child to PlayEvent2Popup by method name.
	/// </summary>
	public void Event2BtnSet()
	{
		string empty = string.Empty;
		empty = "EventIcon8_1year";
		GameObject gameObject = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_COMMON_PATH + empty, MBCommonUIManager.Instance.m_objEventParent_new);
		MBCommonUIManager.Instance.m_objEventIcon.Add(eRightIcon.kEmoticon, gameObject);
		gameObject.transform.localPosition = GetIconPos();
		UIButton component = gameObject.transform.Find("Button").GetComponent<UIButton>();
		EventDelegate eventDelegate = new EventDelegate(this, "PlayEvent2Popup");
		EventDelegate.Add(component.onClick, eventDelegate);
	}

	/// <summary>
	/// Same pattern as Event2BtnSet for the return-user icon under key kNew; its button opens
	/// ReturnEvent2Popup.
	/// </summary>
	public void SetReturnEvent()
	{
		GameObject gameObject = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_COMMON_PATH + "ReturnEventIcon", MBCommonUIManager.Instance.m_objEventParent_new);
		MBCommonUIManager.Instance.m_objEventIcon.Add(eRightIcon.kNew, gameObject);
		gameObject.transform.localPosition = GetIconPos();
		UIButton component = gameObject.transform.Find("Button").GetComponent<UIButton>();
		EventDelegate eventDelegate = new EventDelegate(this, "ReturnEvent2Popup");
		EventDelegate.Add(component.onClick, eventDelegate);
	}
    
    public void SetStartPointEvent()
    {
        GameObject obj = MBUtil.LoadPrefabOrigTransform( MBResConst.UI_COMMON_PATH + "EventIcon6_starpoint", MBCommonUIManager.Instance.m_objEventParent_new); 
        MBCommonUIManager.Instance.m_objEventIcon.Add( eRightIcon.kStarPoint, obj);

        obj.transform.localPosition = GetIconPos();

        UIButton button = obj.transform.Find("Button" ).GetComponent<UIButton>();
        EventDelegate eventDelegate = new EventDelegate( this, "StarPointEvent2Popup" );

        // Existing click handlers are cleared first, so each click runs StarPointEvent2Popup once.
        button.onClick.Clear();
        EventDelegate.Add( button.onClick, eventDelegate );
    }

	/// <summary>
	/// Click target of the slot icon: pushes the slot popup and moves it and all its children to
	/// layer 10, as the other event popups here are.
	/// </summary>
	public void CreateSlot()
	{
		FMGiftSlot giftSlot;
	    giftSlot = MBUIStateManager.Instance.PushSlotEventPopup();
        MBUtil.SetLayerIncludeChild(giftSlot.gameObject, 10);
	}

    /// <summary>
    /// Registers the slot icon under kWorldCup and places it in the next slot; its button calls
    /// CreateSlot.
    /// </summary>
    public void SetSlotEventBtn()
	{
		GameObject gameObject = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_COMMON_PATH + "EventIcon5", MBCommonUIManager.Instance.m_objEventParent_new);
		MBCommonUIManager.Instance.m_objEventIcon.Add(eRightIcon.kWorldCup, gameObject);
		gameObject.transform.localPosition = GetIconPos();
		UIButton component = gameObject.transform.Find("Button").GetComponent<UIButton>();
		EventDelegate eventDelegate = new EventDelegate(this, "CreateSlot");
		EventDelegate.Add(component.onClick, eventDelegate);
	}

	/// <summary>
	/// Requests the comeback event data and opens the popup, filled from the response, only when
	/// the request succeeds; a failed request shows nothing.
	/// </summary>
	public void ReturnEvent2Popup()
	{
		NetResponse msgResponse = new NetResponse(delegate(NetResponse ret)
		{
			if (ret.isSuccess())
			{
				FMReturnPopup returnPopup = MBUIStateManager.Instance.PushReturnEventPopup();
				MBUtil.SetLayerIncludeChild(returnPopup.gameObject, 10);
				returnPopup.SetData(ret);
			}
		});
		// The request runs as a coroutine on the main frame, not on this scene object, so it keeps
		// running if this object is deactivated.
		MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncComebackEvent(true, msgResponse));
	}

	/// <summary>
	/// Opens the star point popup from a fresh info request. On success the popup opens only when
	/// Popup_StarPoint.IsStarPoint accepts the response, otherwise the icon is hidden and the
	/// column repacked. On failure, code 1063 opens the popup in its ended state, 1062 shows a
	/// notice whose OK button hides the icon, 1064 shows a notice only, and any other code does
	/// nothing.
	/// </summary>
	public void StarPointEvent2Popup()
    {
        NetResponse msgResponse = new NetResponse( ( NetResponse ret ) =>
        {
            if ( ret.isSuccess() )
            {
                if ( Popup_StarPoint.IsStarPoint( ret ) )
                {
                    Popup_StarPoint popup;
                    popup = MBUIStateManager.Instance.PushStarPointEventPopup();

                    MBUtil.SetLayerIncludeChild( popup.gameObject, 10 );
                    popup.SetData( ret );
                }
                else
                {
                    MBUtil.GetScene010MainMenu().OffAndRePositionRightMenu( eRightIcon.kStarPoint );
                }
            }
            else
            {
                //! 1063 시간만 지났을 경우, 1062 유저 데이터도 초기화 되었을 경우
                if ( ret.retcode == 1063 )
                {
                    Popup_StarPoint popup;
                    popup = MBUIStateManager.Instance.PushStarPointEventPopup();

                    MBUtil.SetLayerIncludeChild( popup.gameObject, 10 );
                    popup.PopupSetEnd();
                }
                else if ( ret.retcode == 1062 )
                {
                    MBBasicBtn1Popup basicNBtnPopup;
                    basicNBtnPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk( string.Empty, MBText.event_starpoint_date_over, 2, 34, false, false, false );

                    basicNBtnPopup.m_onBtn0 = delegate()
                    {
                        MBUtil.GetScene010MainMenu().OffAndRePositionRightMenu( eRightIcon.kStarPoint );
                    }; 
                }
                else if ( ret.retcode == 1064 )
                {
                    //! 이미 출석한 유저입니다.
                    MBBasicBtn1Popup popup;
                    popup = 
                        MBUIStateManager.Instance.PushPopupBasic1BtnOk( string.Empty, MBText.evnet_starpoint_already_get, 2, 34, false, false, false );
                }
            }
        } );

        MBGlobal.Instance().m_MainFrame.StartCoroutine( MBNetworkHTTP.Instance().RequestFuncStarPointInfo( msgResponse ) );
    }
    
	/// <summary>
	/// Adds the downloadable-image event icon. If the prefab has no Texture child, or there are no
	/// event parameters for main_Event_Btn, the icon is neither registered nor positioned;
	/// otherwise the image is fetched from the parameters' weburl on the main frame and the button
	/// opens PlayOptionKeyEventPopup.
	/// </summary>
	public void OptionKeyEventBtnSet()
	{
		GameObject gameObject = MBUtil.LoadPrefabOrigTransform(string.Format("{0}OptionKeyEventIcon", MBResConst.UI_COMMON_PATH), MBCommonUIManager.Instance.m_objEventParent_new);
		UIButton component = gameObject.transform.Find("Button").GetComponent<UIButton>();
		UITexture component2 = gameObject.transform.Find("Button/Animation/Texture").GetComponent<UITexture>();
		if (!(component2 != null))
		{
			return;
		}
		KakaoOptionParam kakaoParamsForEvent = MBUtil.GetKakaoParamsForEvent(eKaKaoEventType.main_Event_Btn);
		if (kakaoParamsForEvent != null)
		{
			MBGlobal.Instance().m_MainFrame.StartCoroutine(MBUtil.co_ImageDownLoad(component2, kakaoParamsForEvent.weburl));
			MBCommonUIManager.Instance.m_objEventIcon.Add(eRightIcon.kDownImage, gameObject);
			gameObject.transform.localPosition = GetIconPos();
			EventDelegate eventDelegate = new EventDelegate(this, "PlayOptionKeyEventPopup");
			EventDelegate.Add(component.onClick, eventDelegate);
		}
	}

	/// <summary>
	/// Hides the icon of the given type, then lays out every non-null icon again in dictionary
	/// enumeration order. Each icon takes the current slot, and the slot number advances only past
	/// icons active in the hierarchy, so a hidden icon shares its position with the next visible
	/// one. With icons A, B, C and B hidden, A gets slot 1 (y -180) while B and C both get slot 2
	/// (y -360).
	/// </summary>
	public void OffAndRePositionRightMenu(eRightIcon type)
	{
		int num = 1;
		if (MBCommonUIManager.Instance.m_objEventIcon.ContainsKey(type) && MBCommonUIManager.Instance.m_objEventIcon[type] != null)
		{
			MBCommonUIManager.Instance.m_objEventIcon[type].SetActive(false);
		}
		foreach (KeyValuePair<eRightIcon, GameObject> item in MBCommonUIManager.Instance.m_objEventIcon)
		{
			if (!(item.Value == null))
			{
				Vector3 localPosition = new Vector3(45f, m_startIconPos - ICON_GAP * (float)num);
				// Same aspect-ratio correction as GetIconPos, scaled by the slot number.
				if (MBCameraScale.AspectRatio > 0.5622189f && Mathf.Abs(MBCameraScale.Gap) > 0.001f)
				{
					localPosition.y -= (int)(150f * MBCameraScale.Gap * (float)num);
				}
				item.Value.transform.localPosition = localPosition;
				if (item.Value.activeInHierarchy)
				{
					num++;
				}
			}
		}
	}
    /// <summary>
    /// Creates the badge list on first use, otherwise empties it.
    /// </summary>
    public void ClearBadObj()
        {
            if(m_listObjBadge == null)
            {
                m_listObjBadge = new List<GameObject>();
                return;
            }
            m_listObjBadge.Clear();
        }
        public void AddBadgeObj(GameObject _obj)
        {
            if(_obj != null)
            {
                m_listObjBadge.Add(_obj);
            }
        }
        /// <summary>
        /// Shows or hides each collected badge; does nothing before the list exists.
        /// </summary>
        public void ShowBadges(bool bVisible)
        {
            if(m_listObjBadge != null)
            {
                for(int i = 0; i < m_listObjBadge.Count; ++i)
                {
                    m_listObjBadge[i].SetActive(bVisible);
                }
            }
        } 

	protected override void Start()
	{
		if (m_listObjBadge == null)
		{
			m_listObjBadge = new List<GameObject>();
		}
		else
		{
			m_listObjBadge.Clear();
		}
		base.Start();
		MBNetworkTCP.m_bTcpChangeScene = false;
		m_objTutorialEffect.SetActive(false);
		m_bTcpConnect = false;
		MBEventQueueIngameInvite.invitePlayerUID = string.Empty;
		if (MBGlobal.Instance().m_objCharacterUi != null)
		{
			MBGlobal.Instance().m_objCharacterUi.SetCharacter(MBUserInfo.Instance.usingCharacter.GetCharacterData());
			MBGlobal.Instance().m_objCharacterUi.SetDice(MBUserInfo.Instance.usingDice.GetDiceData().m_strAniFileReady);
		}
		// The menu music is started only when another track is playing, so returning to the menu
		// does not restart it.
		if (MBSoundManager.Instance().CurPlayBGMSoundName != "BGM_main_menu")
		{
			MBSoundManager.Instance().PlayBGMInitailSound("BGM_main_menu");
		}
		InApp.Init();
		// Icon slots are counted from 0 before InitRightEventIconList and the Set methods below
		// fill the column.
		m_startIconPos = 0f;
		// On aspect ratios above 0.5622189 the ranking widget moves down by (int)(180 * Gap); with
		// Gap 0.5 both anchors drop by 90.
		if (MBCameraScale.AspectRatio > 0.5622189f)
		{
			m_rankWidget.topAnchor.absolute -= (int)(180f * MBCameraScale.Gap);
			m_rankWidget.bottomAnchor.absolute -= (int)(180f * MBCameraScale.Gap);
		}
		// Every start-button marker is hidden here, then the blocks below turn on only those whose
		// conditions hold.
		m_startEvent.SetActive(false);
		if (m_startVIP != null)
		{
			m_startVIP.SetActive(false);
		}
		if (m_startEventSpeed != null)
		{
			m_startEventSpeed.SetActive(false);
		}
		if (m_startEventOriginal != null)
		{
			m_startEventOriginal.SetActive(false);
		}
		if (m_startEventSpeed_com != null)
		{
			m_startEventSpeed_com.SetActive(false);
		}
		if (m_startEventOriginal_com != null)
		{
			m_startEventOriginal_com.SetActive(false);
		}
		if (m_startEventCompetition != null)
		{
			m_startEventCompetition.SetActive(false);
		}
		if (m_vipOriginal != null)
		{
			m_vipOriginal.SetActive(false);
		}
		if (m_vipSpeed != null)
		{
			m_vipSpeed.SetActive(false);
		}
		// StartCoroutine runs OnStart at once up to its first yield, so PopWaiting and any
		// promotion popups happen before the markers below are set.
		StartCoroutine(OnStart());
		// Both day event lists are rebuilt; event types without an FMDayEvent are skipped by the
		// Add helpers, so the lists may be shorter or empty.
		m_listConExpEvent.Clear();
		AddConExpEvent(FMDayEvent.DAY_EVENT_TYPE.EVENT_KON);
		AddConExpEvent(FMDayEvent.DAY_EVENT_TYPE.EVENT_KON_SOLOPLAY_2);
		AddConExpEvent(FMDayEvent.DAY_EVENT_TYPE.EVENT_KON_SOLOPLAY_3);
		AddConExpEvent(FMDayEvent.DAY_EVENT_TYPE.EVENT_KON_TEAMPLAY_4);
		AddConExpEvent(FMDayEvent.DAY_EVENT_TYPE.EVENT_KON_TEAMPLAY_COUPLE);
		AddConExpEvent(FMDayEvent.DAY_EVENT_TYPE.EVENT_EXP);
		AddConExpEvent(FMDayEvent.DAY_EVENT_TYPE.EVENT_EXP_SOLOPLAY_2);
		AddConExpEvent(FMDayEvent.DAY_EVENT_TYPE.EVENT_EXP_SOLOPLAY_3);
		AddConExpEvent(FMDayEvent.DAY_EVENT_TYPE.EVENT_EXP_TEAMPLAY_4);
		AddConExpEvent(FMDayEvent.DAY_EVENT_TYPE.EVENT_EXP_TEAMPLAY_COUPLE);
		m_listConExpEventSpeed.Clear();
		AddConExpEventSpeed(FMDayEvent.DAY_EVENT_TYPE.EVENT_KON_SPEED_SOLOPLAY_2);
		AddConExpEventSpeed(FMDayEvent.DAY_EVENT_TYPE.EVENT_KON_SPEED_SOLOPLAY_3);
		AddConExpEventSpeed(FMDayEvent.DAY_EVENT_TYPE.EVENT_KON_SPEED_TEAMPLAY_4);
		AddConExpEventSpeed(FMDayEvent.DAY_EVENT_TYPE.EVENT_KON_SPEED_TEAMPLAY_COUPLE);
		AddConExpEventSpeed(FMDayEvent.DAY_EVENT_TYPE.EVENT_EXP_SPEED_SOLOPLAY_2);
		AddConExpEventSpeed(FMDayEvent.DAY_EVENT_TYPE.EVENT_EXP_SPEED_SOLOPLAY_3);
		AddConExpEventSpeed(FMDayEvent.DAY_EVENT_TYPE.EVENT_EXP_SPEED_TEAMPLAY_4);
		AddConExpEventSpeed(FMDayEvent.DAY_EVENT_TYPE.EVENT_EXP_SPEED_TEAMPLAY_COUPLE);
		bool flag = false;
		for (int i = 0; i < m_listConExpEvent.Count; i++)
		{
			if (m_listConExpEvent[i].IsAvaible())
			{
				flag = true;
				break;
			}
		}
		// When any original-mode day event is available, both original event markers show;
		// otherwise the original VIP marker shows only when VIP is open and the user is VIP.
		if (flag)
		{
			if (m_startEventOriginal != null)
			{
				m_startEventOriginal.SetActive(flag);
			}
			if (m_startEventOriginal_com != null)
			{
				m_startEventOriginal_com.SetActive(flag);
			}
		}
		else if (m_vipOriginal != null)
		{
			m_vipOriginal.SetActive(MBGlobal.Instance().IsOpenVIP && MBGlobal.Instance().IsVIP);
		}
		bool flag2 = false;
		for (int j = 0; j < m_listConExpEventSpeed.Count; j++)
		{
			if (m_listConExpEventSpeed[j].IsAvaible())
			{
				flag2 = true;
				break;
			}
		}
		// Same rule for the speed markers; unlike IsActiveEventBigBT, this check has no level 5
		// condition.
		if (flag2)
		{
			if (m_startEventSpeed != null)
			{
				m_startEventSpeed.SetActive(flag2);
			}
			if (m_startEventSpeed_com != null)
			{
				m_startEventSpeed_com.SetActive(flag2);
			}
		}
		else if (m_vipSpeed != null)
		{
			m_vipSpeed.SetActive(MBGlobal.Instance().IsOpenVIP && MBGlobal.Instance().IsVIP);
		}
		// The icons are added in this fixed order, and each takes the slot after those already
		// added, so the order sets their top-to-bottom positions.
		InitRightEventIconList();
		if (MBUtil.IsKaKaoEventTime(eKaKaoEventType.open_Limited2))
		{
			Event2BtnSet();
		}
		if (MBUtil.IsKaKaoEventLocalTime(eKaKaoEventType.main_slot_Btn))
		{
			SetSlotEventBtn();
		}
        if ( Popup_StarPoint.IsStarPoint() )
        {
            SetStartPointEvent();
        }
		if (MBUtil.IsKaKaoEventTimeForEvent(eKaKaoEventType.main_Event_Btn))
		{
			OptionKeyEventBtnSet();
		}
		if (MBUserInfo.Instance.IsComeBackUser)
		{
			SetReturnEvent();
		}
		// An active gameplay event option forces the event markers on and the VIP marker off,
		// overriding the day-event result above.
		if (MBUtil.IsKaKaoEventTimeForEvent(eKaKaoEventType.gamePlay_Event_Icon))
		{
			if (m_startEventOriginal != null)
			{
				m_startEventOriginal.SetActive(true);
			}
			if (m_startEventOriginal_com != null)
			{
				m_startEventOriginal_com.SetActive(true);
			}
			if (m_vipOriginal != null)
			{
				m_vipOriginal.SetActive(false);
			}
		}
		if (MBUtil.IsKaKaoEventTimeForEvent(eKaKaoEventType.gamePlay_Event_Icon_speed))
		{
			if (m_startEventSpeed != null)
			{
				m_startEventSpeed.SetActive(true);
			}
			if (m_startEventSpeed_com != null)
			{
				m_startEventSpeed_com.SetActive(true);
			}
			if (m_vipSpeed != null)
			{
				m_vipSpeed.SetActive(false);
			}
		}
		// The competition marker shows when any of three conditions holds: the competition event
		// option, the design free-play window, or the competition button event time.
		if (m_startEventCompetition != null)
		{
			if (MBUtil.IsKaKaoEventTimeForEvent(eKaKaoEventType.gameplay_event_icon_competition))
			{
				m_startEventCompetition.SetActive(true);
			}
			else if (MBUtil.IsEventTimeCheck(MBDesignData.m_CompetitionDesign.free_start_time, MBDesignData.m_CompetitionDesign.free_end_time))
			{
                m_startEventCompetition.SetActive(true);
			}
            else if ( MBUtil.IsKaKaoEventTime( eKaKaoEventType.mode_competition_btn_event ) )
            {
                m_startEventCompetition.SetActive( true );
            }
		}
		// The big event marker and the VIP marker never show together; the VIP marker shows only
		// when no big event is active.
		if (IsActiveEventBigBT())
		{
			m_startEvent.SetActive(true);
			if (m_startVIP != null)
			{
				m_startVIP.SetActive(false);
			}
		}
		else if (m_startVIP != null)
		{
			m_startVIP.SetActive(MBGlobal.Instance().IsOpenVIP && MBGlobal.Instance().IsVIP);
		}
		// Status 2 makes OnClickedGameStart use the old selector without competition, and status 1
		// the new selector; the same rule is reapplied on enable, on resume and every 300 seconds.
		if (MBUtil.IsKaKaoEventOnOff(eKaKaoEventType.delete_main_competition_btn))
		{
			MBDesignData.m_CompetitionDesign.status = 2;
		}
		else
		{
			MBDesignData.m_CompetitionDesign.status = 1;
		}
		m_seasonEff = gameObject.GetComponent<FMBGEffect>();
		if (m_seasonEff != null)
		{
			m_seasonEff.AddinMainMenu();
		}
		// The static flag is set before Initialize, so Fabric is initialized at most once per
		// process even when Initialize throws; the exception is only logged.
		if (!MBMainFrame.s_bFabricInitialized)
		{
			MBMainFrame.s_bFabricInitialized = true;
			try
			{
				Fabric.Runtime.Fabric.Initialize();
			}
			catch (Exception ex)
			{
				Debug.LogWarning("Fabric Initialize Exception:" + ex);
			}
		}
		Kakao3.RegisterOnlinePushListener();
		if (MBGlobal.Instance().m_MainFrame != null)
		{
			MBGlobal.Instance().m_MainFrame.SetBackTouch(false);
		}
		// Both mode selector panels start hidden; OnClickedGameStart toggles them.
		if (m_selectMode != null)
		{
			m_selectMode.SetActive(false);
		}
        if (m_newSelectMode != null)
        {
            m_newSelectMode.SetActive(false);
        }
		// The handle is stored so that GoVIPTimer and OnApplicationPause do not start a second
		// countdown.
		m_coVIPTimer = StartCoroutine(OnVIPTimer());
	}
    
    //! 개발용 (임시 딥링크 연결 함수)
	public void TempDeepLink(int nId)
	{
		// Maps a numeric link id to a shop page, popup or scene. Ids 12, 14 and 15 queue a mission
		// link and open the character scene, and Dictionary.Add requires that link key not to be
		// pending already. Id 20 changes the scene when at most one scene is on the stack and
		// otherwise replaces the top scene. Any id not listed, 0 included, opens the special
		// present popup.
		switch (nId)
		{
		case 1:
			MBTopInfomation.Instance.OnClickedBtnBuildingPack(true);
			break;
		case 2:
			MBTopInfomation.Instance.OnClickedBtnCharacterPack(true);
			break;
		case 3:
			MBTopInfomation.Instance.OnClickedBtnGold(true);
			break;
		case 4:
			MBTopInfomation.Instance.OnClickedBtnDiamond(true);
			break;
		case 5:
			MBTopInfomation.Instance.OnClickedBtnPackage(true);
			break;
		case 6:
			MBUIStateManager.Instance.PushGiftPopup(true);
			break;
		case 7:
            MBUIStateManager.Instance.PushPopupTodayMission(false, 0, null, true, true);
			break;
		case 8:
            MBUIStateManager.Instance.PushPopupTodayMission(false, 1, null, true, true);
			break;
		case 9:
            MBUIStateManager.Instance.PushPopupTodayMission(false, 2, null, true, true);
			break;
		case 10:
            MBUIStateManager.Instance.PushPopupTodayMission(false, 3, null, true, true);
			break;
		case 11:
		{
			MBSceneUIState currentSceneState = MBSceneManager.Instance().GetCurrentSceneState();
			if (currentSceneState != null)
			{
				Scene010MainMenu scene010MainMenu = currentSceneState as Scene010MainMenu;
				scene010MainMenu.OnClickedGameStart();
			}
			break;
		}
		case 12:
            MBGlobal.Instance().m_dicMissionLink.Add(MissionSceneLink.Frineds, true);
			MBSceneManager.Instance().AddScene(MB_SCENE._100_CHARACTER_MANAGE);
			break;
		case 13:
			if (null != MBCommonUIManager.Instance && !MBCommonUIManager.Instance.m_friendsMissionBtn_MainMenu.isOpen())
			{
				MBCommonUIManager.Instance.m_friendsMissionBtn_MainMenu.onClickedFriendsMissionIcon();
			}
			break;
		case 14:
			MBGlobal.Instance().m_dicMissionLink.Add(MissionSceneLink.FrinedsEnhancement, true);
			MBSceneManager.Instance().AddScene(MB_SCENE._100_CHARACTER_MANAGE);
			break;
		case 15:
			MBGlobal.Instance().m_dicMissionLink.Add(MissionSceneLink.FrinedsSynthesis, true);
			MBSceneManager.Instance().AddScene(MB_SCENE._100_CHARACTER_MANAGE);
			break;
		case 16:
			MBSceneManager.Instance().AddScene(MB_SCENE._200_DICE_MANAGE);
			break;
		case 17:
			MBSceneManager.Instance().AddScene(MB_SCENE._021_CARD_DECK);
			break;
		case 18:
			MBGlobal.Instance().m_objBottomMenuUi.OnpenPopupInviteFriends(0, null, true);
			break;
		case 19:
			MBGlobal.Instance().m_objBottomMenuUi.OnpenPopupInviteFriends(1, null, true);
			break;
		case 20:
			if (MBSceneManager.Instance().m_lScene.Count <= 1)
			{
				MBSceneManager.Instance().ChangeScene(MB_SCENE._300_NATION_SKILL_MANAGE);
			}
			else
			{
				MBSceneManager.Instance().TopChangeScene(MB_SCENE._300_NATION_SKILL_MANAGE);
			}
			break;
		default:
            Popup_SpecialPresent popup_SpecialPresent;
			popup_SpecialPresent = MBUIStateManager.Instance.PushPopupSpecialPresent();
			break;
		}
	}

	/// <summary>
	/// Appends the day event of the given type when one exists; null results are dropped, so the
	/// availability loops never meet a null entry.
	/// </summary>
	private void AddConExpEvent(FMDayEvent.DAY_EVENT_TYPE type)
	{
		FMDayEvent dayEvent = FMDayEvent.GetDayEvent(type);
		if (dayEvent != null)
		{
			m_listConExpEvent.Add(dayEvent);
		}
	}

	/// <summary>
	/// Speed-mode twin of AddConExpEvent, filling m_listConExpEventSpeed.
	/// </summary>
	private void AddConExpEventSpeed(FMDayEvent.DAY_EVENT_TYPE type)
	{
		FMDayEvent dayEvent = FMDayEvent.GetDayEvent(type);
		if (dayEvent != null)
		{
			m_listConExpEventSpeed.Add(dayEvent);
		}
	}
	
    /// <summary>
    /// Starts the VIP countdown unless a handle is already stored.
    /// </summary>
    public void GoVIPTimer()
    {
        if (m_coVIPTimer == null)
        {
            m_coVIPTimer = StartCoroutine(OnVIPTimer());
        }
    }
	/// <summary>
	/// Polls the VIP remaining time until it reaches zero, then refreshes user info and the views
	/// that show VIP state, and returns at once when no time remains at the start. Polling uses
	/// real time: every 60 seconds while more than an hour remains, every 5 seconds after that.
	/// With 7200 seconds left, it checks 60 times at the long interval and then switches to the
	/// short one.
	/// </summary>
	private IEnumerator OnVIPTimer()
	{
		if (GetVIPCooltime() == 0)
		{
			yield break;
		}
		while (GetVIPCooltime() > 0)
		{
			Debug.Log(string.Format("# VIP CoolTime: {0}", GetVIPCooltime()));
			if (GetVIPCooltime() <= 3600)
			{
				yield return new WaitForSecondsRealtime(5f);
			}
			else
			{
				yield return new WaitForSecondsRealtime(60f);
			}
		}
		if (GetVIPCooltime() <= 0)
		{
			// After expiry it waits one scaled second, fetches user info, and then refreshes the
			// ranking grid.
			yield return new WaitForSeconds(1f);
			yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo());
			if (m_viewRank != null)
			{
				m_viewRank.m_gridRanking.RefreshScrollElement();
			}
			// Markers are re-evaluated only while shown, so an expired VIP hides them and this
			// pass never turns a hidden marker on.
			if (m_vipOriginal != null && m_vipOriginal.activeSelf)
			{
				m_vipOriginal.SetActive(MBGlobal.Instance().IsOpenVIP && MBGlobal.Instance().IsVIP);
			}
			if (m_vipSpeed != null && m_vipSpeed.activeSelf)
			{
				m_vipSpeed.SetActive(MBGlobal.Instance().IsOpenVIP && MBGlobal.Instance().IsVIP);
			}
			if (m_startVIP != null && m_startVIP.activeSelf)
			{
				m_startVIP.SetActive(MBGlobal.Instance().IsOpenVIP && MBGlobal.Instance().IsVIP);
			}
			// The gem store VIP info is refreshed only when the shop popup is loaded and active in
			// the hierarchy.
			MBShopPopup shopPopup = MBUIStateManager.Instance.GetLoadedPopup(MBShopPopup.StateName) as MBShopPopup;
			if (shopPopup != null)
			{
				if (shopPopup.gameObject.activeInHierarchy)
				{
					MBUIStoreGem gemStore = shopPopup.GetGemStore();
					if (gemStore != null)
					{
						gemStore.RefreshVIPInfo();
					}
				}
			}
		}
		m_coVIPTimer = null;
	}

	/// <summary>
	/// Returns whole seconds until VIP expiry, never negative. Missing VIP info or a non-positive
	/// expire_time gives 0. The epoch time is cut to whole seconds and the difference to now is
	/// clamped at 0 and truncated: an expiry 90.7 seconds ahead gives 90, and a past expiry gives
	/// 0.
	/// </summary>
	private int GetVIPCooltime()
	{
		if (MBUserInfo.Instance.m_VIPinfo == null)
		{
			return 0;
		}
		if (MBUserInfo.Instance.m_VIPinfo.expire_time <= 0.0)
		{
			return 0;
		}
		DateTime dateTime = MBUtil.ToDateTimeFromEpoch((long)MBUserInfo.Instance.m_VIPinfo.expire_time);
		TimeSpan timeSpan = dateTime - MBUtil.ToDateTimeFromNow();
		return (int)Mathf.Max(0f, (float)timeSpan.TotalSeconds);
	}

    /// <summary>
    /// Fetches user info on the main frame and then redraws the money display, skipping the redraw
    /// when either UI manager is gone.
    /// </summary>
    private IEnumerator BannedRefreshUserInfo()
    {
        yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo());
        if (null != MBCommonUIManager.Instance && null != MBTopInfomation.Instance)
        {
            MBTopInfomation.Instance.RefreshMoney();
        }
    }
    
    /// <summary>
    /// Runs the menu entry sequence: promotion popups first, then, once isMainNoticeFlow is set,
    /// the bankruptcy restore offer, the safe-money notice, the refill offer, mission sync and a
    /// batch of refresh requests. Each popup step waits until its popup closes before the next step
    /// begins.
    /// </summary>
    private IEnumerator OnStart()
	{
		MBGlobal.Instance().m_MainFrame.PopWaiting();
		// Starting promotion popups show only after the menu tutorial is done or at
		// FreeCardResult, and clearing the static flag limits them to one showing until something
		// sets the flag again.
		if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Max || FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.FreeCardResult)
		{
			if (MBMainFrame.s_bShowStartingPromotionPopup)
			{
				MBMainFrame.s_bShowStartingPromotionPopup = false;
				Kakao3.ShowStartingPromotionPopups();
			}
		}
		while (!isMainNoticeFlow)
		{
			yield return null;
		}

        bool isPurchase = false;
        // Refill threshold: the total charge, or the basic charge quantity when the total is 0.
        double nBasicCharge = MBDesignData.refillMoneyResetData.game_money_charge_total;
        
        if ( nBasicCharge == 0 )
            nBasicCharge = MBDesignData.refillMoneyResetData.game_money_basic_charge_quantity;

        // The restore offer is checked only while bViewRestorePopup is false; once it is set, this
        // whole block is skipped and isPurchase stays false.
        if (!MBGlobal.Instance().bViewRestorePopup)
        {   Popup_ChannelRestore popup_restore = null;
            Popup_ChannelRestore_2 popup_restore_2 = null;
            MBBasicBtn1Popup popup_none_purchase = null;
            
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncAllInCareItemCheck(new NetResponse(delegate(NetResponse result)
            {
                if (result.isSuccess())
                {
                    // Only the first available item key counts; with no list or an empty list the
                    // key stays 0 and no popup opens.
                    int nItemKey = 0;
                    if ( MBUserInfo.Instance.m_infoAllInCareItem.available_item_list != null &&
                        MBUserInfo.Instance.m_infoAllInCareItem.available_item_list.Count > 0 )
                        nItemKey = MBUserInfo.Instance.m_infoAllInCareItem.available_item_list[0];

                    double nTepmEndTime = MBUserInfo.Instance.m_allInCareTimeStamp;
                
                    // The last offer shown is kept per user as "itemKey/endTime", so the same
                    // offer is not shown twice.
                    string keyValue = PlayerPrefs.GetString(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "FuncAllInCareItemCheck"), string.Empty);
                    Debug.Log(string.Format("# FuncAllInCareCheck Load: {0}", keyValue));
                    bool isNew = true;
                    if (!string.IsNullOrEmpty(keyValue))
                    {
                        string[] splitKeyValue = keyValue.Split(new[] {'/'});
                        if (splitKeyValue.Length == 2)
                        {
                            int nSaveItemKey = Convert.ToInt32( splitKeyValue[0] );
                            double nSaveTime = Convert.ToDouble( splitKeyValue[1] );

                            // A saved offer suppresses a new one when it names the same item and
                            // the current end time is earlier than the saved one. For a saved
                            // "12/1700" with current item 12 ending at 1600, no popup shows and
                            // the entry becomes "12/1600".
                            if (nSaveItemKey > 0 && nSaveTime != 0 && nItemKey == nSaveItemKey &&
                                nTepmEndTime < nSaveTime)
                            {
                                isNew = false;
                                MBGlobal.Instance().bViewRestorePopup = true;
                                PlayerPrefs.SetString( MBUtil.GetLocalKey( MBUserInfo.Instance.strUID, "FuncAllInCareItemCheck" ),
                                    string.Format("{0}/{1}", nItemKey, nTepmEndTime));
                                Debug.Log(string.Format("# FuncAllInCareCheck Save1: {0}", 
                                    string.Format("{0}/{1}", nItemKey, nTepmEndTime)));
                            }
                        }
                    }
                    // A new offer needs a positive item key and a nonzero end time; exactly two
                    // shop items open the two-item popup, and any other count uses the first item.
                    if (isNew && nItemKey > 0 && nTepmEndTime != 0)
                    {
                        if (MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item.Count == 2)
                        {
                            List<MBShopItem> picupList = MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item;
                            popup_restore_2 =
                                MBUIStateManager.Instance.PushPopupChannelRestore_2(
                                    picupList,
                                    MBUserInfo.Instance.m_infoAllInCareItem.lasted_bankrup_channel, delegate(bool purchase) {
                                        // The choice callback refreshes user info and records the
                                        // choice; a declined offer pushes a notice popup that
                                        // OnStart also waits for.
                                        StartCoroutine(BannedRefreshUserInfo());
                                        isPurchase = purchase;

                                        if (!isPurchase)
                                        {
                                            popup_none_purchase = MBUIStateManager.Instance.PushPopupBasic1BtnOk( string.Empty,
                                                string.Format( MBText.popup_recovery_time_buy, popup_restore_2.GetTitle() ),
                                                true );
                                        }
                                    });
                        }
                        else
                        {
                            MBShopItem item = MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item[0];

                            popup_restore =
                                MBUIStateManager.Instance.PushPopupChannelRestore(
                                    item,
                                    MBUserInfo.Instance.m_infoAllInCareItem.lasted_bankrup_channel, delegate(bool purchase) {
                                        StartCoroutine(BannedRefreshUserInfo());
                                        isPurchase = purchase;

                                        if (!isPurchase)
                                        {
                                            popup_none_purchase =
                                                MBUIStateManager.Instance.PushPopupBasic1BtnOk(
                                                    string.Empty, string.Format( MBText.popup_recovery_time_buy, item.sName ), true);
                                        }
                                    });
                        }


                        if (popup_restore != null)
                        {
                            popup_restore.GetComponent<UIPanel>().depth = 220;
                        }

                        if (popup_restore_2 != null)
                        {
                            popup_restore_2.GetComponent<UIPanel>().depth = 220;
                        }
                        // The offer is recorded as shown, in both the session flag and the saved
                        // key, while the popup is still open.
                        MBGlobal.Instance().bViewRestorePopup = true;
                        PlayerPrefs.SetString( MBUtil.GetLocalKey( MBUserInfo.Instance.strUID, "FuncAllInCareItemCheck" ),
                            string.Format("{0}/{1}", nItemKey, nTepmEndTime));
                        Debug.Log(string.Format("# FuncAllInCareCheck Save2: {0}", 
                            string.Format("{0}/{1}", nItemKey, nTepmEndTime)));
                    }
                }
                else
                {
                    Debug.LogRed("# RequestFuncAllInCareItemCheck 실패.");
                }
            })));
            // The popups are awaited in order; popup_none_purchase is set only once a choice
            // callback has run, so it is checked last.
            if (popup_restore != null)
            {
                while (popup_restore != null && popup_restore.gameObject.activeInHierarchy)
                {
                    yield return null;
                }
            }
            if (popup_restore_2 != null)
            {
                while (popup_restore_2 != null && popup_restore_2.gameObject.activeInHierarchy)
                {
                    yield return null;
                }
            }
            if (popup_none_purchase != null)
            {
                while (popup_none_purchase != null && popup_none_purchase.gameObject.activeInHierarchy)
                {
                    yield return null;
                }
            }
        }

        // A purchase clears the bankruptcy timestamps, the channel change flag and the saved offer
        // key, so a later offer is treated as new.
        if (isPurchase)
        {
            MBSceneManager.Instance().m_bChannelChange = false;
            
            MBUserInfo.Instance.m_allInCareTimeStamp = 0;
            MBUserInfo.Instance.m_allInCareReceiveTime = DateTime.MinValue;
            
            PlayerPrefs.SetString( MBUtil.GetLocalKey( MBUserInfo.Instance.strUID, "FuncAllInCareItemCheck" ),
                string.Empty );
            Debug.Log(string.Format("# FuncAllInCareCheck Save3: {0}", 
                "Empty"));
        }
        
        Popup_ChannelSafeMoney popup_safeMoney = null;
        yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncGameSafeMoneyCheck(new NetResponse(delegate(NetResponse result)
        {
            Debug.LogRed("# SafeMoneyCheck: " + result.isSuccess());

            if (!result.isSuccess())
            {
                Debug.LogRed("# RequestFuncGameSafeMoneyCheck 실패.");
            }
            else
            {
                // The server moved money into or out of the safe: the player is shown how, and the
                // top bar gets the new money.
                GameSafeMoney safe = MBUserInfo.Instance.m_infoGameSafeMoney;
                if (safe.last_game_safe_money != safe.update_game_safe_money)
                {
                    popup_safeMoney = MBUIStateManager.Instance.PushPopupChannelSafeMoney(safe.update_game_safe_money > safe.last_game_safe_money, safe.current_ingame_channel,
                        safe.last_game_money, safe.update_game_money, safe.last_game_safe_money, safe.update_game_safe_money, null);
                    StartCoroutine(BannedRefreshUserInfo());
                }
            }
        })));

        // Waits for the safe-money popup, if one was opened, to close.
        if (popup_safeMoney != null)
        {
            while (popup_safeMoney != null && popup_safeMoney.gameObject.activeInHierarchy)
            {
                yield return null;
            }
        }
        
        // The refill offer opens only when money plus safe money is below the threshold, the
        // tutorial is at Max and bViewRefillPopup is false. With a threshold of 1000, money 300
        // and safe money 500, the total of 800 falls short and the offer opens.
        if (nBasicCharge > MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money)
        {   
            if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Max)
            {
                if (!MBGlobal.Instance().bViewRefillPopup)
                {
                    MBTopInfomation.Instance.onClickedRefillMoney();
                    // This waits while the refill popup opens and until it is closed, so the steps
                    // below never run while it is open (bViewRefillPopup stays set until a game's end).
                    while (MBTopInfomation.Instance.isOpenRefillPopup())
                    {
                        yield return null;
                    }
                }
            }
        }

        // Mission sync clears both static flags, waits for SyncMissions to call onDone, and only
        // then re-enables ticker missions.
        if (MBMainFrame.s_bSyncMissions)
        {
            MBMainFrame.s_bSyncMissions = false;
            MBMainFrame.s_bAddTickerMission = false;
            bool bSyncMissions = true;
            Action onDone = delegate
            {
                bSyncMissions = false;
            };
            MBUtil.SyncMissions(onDone);
            while (bSyncMissions)
            {
                yield return null;
            }

            MBMainFrame.s_bAddTickerMission = true;
        }

        // The achievement popup flag is cleared before the popup is pushed, so it shows once per
        // setting.
        if (MBMissionTickerManager.s_ShowGoAchievementPopup_MainMenu)
        {
            MBMissionTickerManager.s_ShowGoAchievementPopup_MainMenu = false;
            MBCommonUIManager.m_curPopUp = MBUIStateManager.Instance.PushPopupTodayMission(false, 0, delegate
            {
            }, false, false);
        }

        if (MBMissionTickerManager.s_ShowGoAchievement_MainMenu)
        {
            MBMissionTickerManager.Instance.ShowGoAchievement();
        }

        // The dice mission request is not awaited; the friend list and mail count requests are,
        // and the mail count is pushed to the left menu whatever the result.
        MBNetworkHTTP.Instance().RequestFuncDiceMission();
        yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSNSFriend(SocialExtension.Instance.IngameSocialFriends, SocialExtension.Instance.InvitableFriends));
        yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncTotalMailCount(new NetResponse(delegate (NetResponse result)
        {
            MBCommonUIManager.Instance.m_leftMenu.RefreshMailCount(MBUserInfo.Instance.iMailCount.Val);
        })));
        // Resetting the flag makes the next OnStart wait again for a new main notice flow.
        isMainNoticeFlow = false;
    }

	/// <summary>
	/// On resume, recomputes the competition status and restarts the VIP countdown if no handle is
	/// stored; pausing does nothing.
	/// </summary>
	public void OnApplicationPause(bool bPause)
	{
		if (!bPause)
		{
			if (MBUtil.IsKaKaoEventOnOff(eKaKaoEventType.delete_main_competition_btn))
			{
				MBDesignData.m_CompetitionDesign.status = 2;
			}
			else
			{
				MBDesignData.m_CompetitionDesign.status = 1;
			}
            
            if ( m_coVIPTimer == null )
                m_coVIPTimer = StartCoroutine( OnVIPTimer() );
		}
	}

	/// <summary>
	/// Every 300 scaled seconds it recomputes the competition status and then starts a fresh copy
	/// of itself. The chain runs until this GameObject is deactivated or destroyed, and OnEnable
	/// starts a new one.
	/// </summary>
	private IEnumerator CheckOptionKeys()
	{
		yield return new WaitForSeconds(300f);
		if (MBUtil.IsKaKaoEventOnOff(eKaKaoEventType.delete_main_competition_btn))
		{
			MBDesignData.m_CompetitionDesign.status = 2;
		}
		else
		{
			MBDesignData.m_CompetitionDesign.status = 1;
		}
		StartCoroutine(CheckOptionKeys());
	}

	/// <summary>
	/// True when any listed channel reports 1 from GetOpenGameMoneyChannel; every channel is
	/// checked, and an empty list gives false.
	/// </summary>
	private bool CheckPossibleChannel()
	{
		bool result = false;
		foreach (ChannelInfo channel in MBDesignData.m_ChannelInfoManager.ChannelList)
		{
			if (MBGamePlayManager.Instance().GetOpenGameMoneyChannel((int)channel.ID) == 1)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Advances the saved menu tutorial step and starts the guide for the step it lands on. The
	/// whole body runs on the iterator's first step, before its single yield, and nothing happens
	/// once the step is Max.
	/// </summary>
	public IEnumerator MenuTutorialCheck(bool bShop = false)
	{
		if (FMMenuTutorialData.Instance().GetTutorialStep() != FM_Main_Tuto_Step.Max)
		{
			if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.None)
			{
				FMMenuTutorialData.Instance().SaveToTuto(FM_Main_Tuto_Step.Ready, false);
			}
			// A level 1 user whose step value is below 3 and who can open no money channel is
			// moved to the Shop step.
			if ((int)FMMenuTutorialData.Instance().GetTutorialStep() < 3 && MBUserInfo.Instance.nLevel.Val == 1 && !CheckPossibleChannel())
			{
				FMMenuTutorialData.Instance().SaveToTuto(FM_Main_Tuto_Step.Shop, false);
			}
			// At IngameResult or Shop, the shop tutorial continues only while a free building card
			// pack priced in diamonds still has a positive userCount; otherwise the tutorial ends
			// at Max.
			if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.IngameResult || FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Shop)
			{
				bool flag = false;
				for (int i = 0; i < MBGlobal.Instance().mListFreePackInfo.Count; i++)
				{
					MBFreePackInfo freePackInfo = MBGlobal.Instance().mListFreePackInfo[i];
					if (freePackInfo.shopType == MB_SHOP_TYPE_ITEM.FREE_BUILDING_CARD_PACK && freePackInfo.eTypePrice == MB_SHOP_TYPE_PRICE.DIAMOND && freePackInfo.userCount > 0)
					{
						flag = true;
					}
				}
				if (flag)
				{
					FMMenuTutorialData.Instance().SaveToTuto(FM_Main_Tuto_Step.Shop, false);
				}
				else
				{
					FMMenuTutorialData.Instance().SaveToTuto(FM_Main_Tuto_Step.Max, false);
				}
			}
			// The original parent is stored before the guide is shown, so the layer helpers can
			// hand it back later.
			if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Ready)
			{
				m_objTutoOriParent = m_gameStartBT.transform.parent.gameObject;
				BeginnerGuide();
			}
			else if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Shop)
			{
				m_objTutoOriParent = MBGlobal.Instance().m_objBottomMenuUi.m_objShopBtn.transform.parent.gameObject;
				MBGlobal.Instance().DelayFunc(0.1f, delegate
				{
					ShopTutorial();
				});
			}
			else if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.FriendMission)
			{
				if (m_eventGuide == null)
				{
					m_eventGuide = MBUIBuildingTabLand.LoadGuide(base.gameObject);
				}
				m_eventGuide.StartBalloon(EventTutoBalloonType.RightUp, MBCommonUIManager.Instance.m_friendsMissionBtn_MainMenu.m_goFriendsMissionButton.gameObject, new Vector3(0f, -140f), MBText.tutorial_main_character_mission_new2);
			}
			else if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.MainProccess && !bShop)
			{
				// MainProccess ends the tutorial here unless the check was made with bShop set.
				FMMenuTutorialData.Instance().SaveToTuto(FM_Main_Tuto_Step.Max, false);
			}
		}
		yield return null;
	}

	/// <summary>
	/// Saves the Shop step, then loads the guide on layer 10 and points it at the shop button;
	/// ShopTutorial shows the same balloon without saving the step.
	/// </summary>
	public void IngameResultTutorial()
	{
		FMMenuTutorialData.Instance().SaveToTuto(FM_Main_Tuto_Step.Shop, false);
		objEventGuide = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_COMMON_PATH + "FMMenuTutoGuide_new", base.gameObject);
		MBUtil.SetLayerIncludeChild(objEventGuide, 10);
		FMMenuTutorial component = objEventGuide.GetComponent<FMMenuTutorial>();
		component.StartBalloon(FM_MENU_TUTOBALLOON.shop_0, EventTutoBalloonType.RightDown, MBCommonUIManager.Instance.m_objShopBtnNew, new Vector3(260f, 188f), MBText.tutorial_menu_main_store_btn_new2, true, false, 3f, UIBasicSprite.Flip.Nothing);
	}

	public void ShopTutorial()
	{
		objEventGuide = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_COMMON_PATH + "FMMenuTutoGuide_new", base.gameObject);
		MBUtil.SetLayerIncludeChild(objEventGuide, 10);
		FMMenuTutorial component = objEventGuide.GetComponent<FMMenuTutorial>();
		component.StartBalloon(FM_MENU_TUTOBALLOON.shop_0, EventTutoBalloonType.RightDown, MBCommonUIManager.Instance.m_objShopBtnNew, new Vector3(239f, 228f), MBText.tutorial_menu_main_store_btn_new2, true, true, 3f, UIBasicSprite.Flip.Nothing, 0.5f, new Vector3(-70f, -205f));
	}
    
	/// <summary>
	/// Reactivates the mission ticker if it was inactive and starts the main-menu event queue on
	/// the main frame.
	/// </summary>
	public void EventQueue()
	{
		if (MBMissionTickerManager.Instance != null && !MBMissionTickerManager.Instance.gameObject.activeSelf)
		{
			MBMissionTickerManager.Instance.gameObject.SetActive(true);
		}
		MBEventQueue.isPlayMenuEventQueue = false;
		// With a pending ingame tutorial card, the queue starts without applyMailIssue; the card
		// is cleared only after the queue has been started.
		if (MBGlobal.Instance().ingameTutorialCard != null)
		{
			MBGlobal.Instance().m_MainFrame.StartCoroutine(MBEventQueue.EventQueueSceneMainMenu(MBGlobal.Instance().m_MainFrame));
			MBGlobal.Instance().ingameTutorialCard = null;
		}
		else
		{
			MBGlobal.Instance().m_MainFrame.StartCoroutine(MBEventQueue.EventQueueSceneMainMenu(MBGlobal.Instance().m_MainFrame, MBEventQueue.applyMailIssue));
		}
	}

	/// <summary>
	/// Closes the ranking user info view and always allows the scene to finish.
	/// </summary>
	public override bool CanFinishScene()
	{
		m_viewRank.CloseUserInfoView();
		return true;
	}

	/// <summary>
	/// Starts the channel tutorial game, advances the menu tutorial or runs the event queue, in
	/// that priority, and returns the base result unchanged.
	/// </summary>
	public override bool IsSkipFadeInOnSceneEnable()
	{
		if (MBTutorialManager.Instance().IsChannelTutorial)
		{
			OnClickedGameStart();
		}
		else if (MBTutorialManager.Instance().IsMenuTutorial)
		{
			MBTutorialManager.Instance().ProcessCurrentTutorial();
		}
		else
		{
			EventQueue();
		}
		return base.IsSkipFadeInOnSceneEnable();
	}

	protected override void Update()
	{
		// Nothing runs, not even base.Update, until the main frame exists.
		if (MBGlobal.Instance().m_MainFrame == null)
		{
			return;
		}
		base.Update();
		// A start request becomes the wait room scene change on the next Update after it was set.
		if (m_bTcpConnect)
		{
			ChangeMakeRoom();
			m_bTcpConnect = false;
		}
		// The start cover stays up only while a user info, shop or option popup is on top; in that
		// case the tutorial check below is also skipped for this frame.
		if (mOnStartCover.activeInHierarchy && MBUIStateManager.Instance.m_sSceneState.Count > 0)
		{
			MBUIState topState = MBUIStateManager.Instance.m_sSceneState.Peek();
			if (topState is Popup_UserInfo || topState is MBShopPopup || topState is PopUpOption)
			{
				return;
			}
			mOnStartCover.SetActive(false);
		}
		// The tutorial check stops for good once Max is seen. At MainProccess with no pack-opening
		// popup loaded, back touch is turned off; when no current popup is active and the tab info
		// popup is closed, the step is saved as Max and the event queue runs.
		if (!bTutoCheckEnd)
		{
			if (FMMenuTutorialData.Instance() != null && FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Max)
			{
				bTutoCheckEnd = true;
			}
			if (FMMenuTutorialData.Instance() != null && FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.MainProccess && !MBUIStateManager.Instance.IsLoadedPopup(MBOpenPackPopup.StateName) && !MBUIStateManager.Instance.IsLoadedPopup(MBOpenPackCharacterPopup.StateName))
			{
				MBGlobal.Instance().m_MainFrame.SetBackTouch(false);
				if ((MBCommonUIManager.m_curPopUp == null || !MBCommonUIManager.m_curPopUp.isActiveAndEnabled) && MBTopInfomation.Instance != null && !MBTopInfomation.Instance.isOpenTapInfoPopup())
				{
					MBGlobal.Instance().m_MainFrame.SetBackTouch(false);
					FMMenuTutorialData.Instance().SaveToTuto(FM_Main_Tuto_Step.Max, false);
					EventQueue();
				}
			}
		}
	}

	/// <summary>
	/// Each time the menu is shown again, this refreshes the character UI and the friend mission
	/// button. A pending Channel mission link opens the mode selector, and that link is then
	/// removed whether or not it was set.
	/// </summary>
	public void OnEnable()
	{
		if (!(MBGlobal.Instance().m_MainFrame == null))
		{
			if (MBGlobal.Instance().m_objCharacterUi != null)
			{
				MBGlobal.Instance().m_objCharacterUi.OnDiceLight();
			}
			MBGlobal.Instance().m_MainFrame.PopWaiting();
			if (MBGlobal.Instance().m_objCharacterUi != null)
			{
				MBGlobal.Instance().m_objCharacterUi.UpdateBestCard(false);
			}
			if (null != MBCommonUIManager.Instance)
			{
				MBCommonUIManager.Instance.m_friendsMissionBtn_MainMenu.InitUI(true);
			}
			Dictionary<MissionSceneLink, bool>.Enumerator enumerator = MBGlobal.Instance().m_dicMissionLink.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if (enumerator.Current.Key == MissionSceneLink.Channel && enumerator.Current.Value)
				{
					OnClickedGameStart();
                }
			}
			MBGlobal.Instance().m_dicMissionLink.Remove(MissionSceneLink.Channel);
			if (MBUtil.IsKaKaoEventOnOff(eKaKaoEventType.delete_main_competition_btn))
			{
				MBDesignData.m_CompetitionDesign.status = 2;
			}
			else
			{
				MBDesignData.m_CompetitionDesign.status = 1;
			}
			// Starts the 300-second competition status refresh chain.
			StartCoroutine(CheckOptionKeys());
		}
	}

	/// <summary>
	/// Resets the friend mission button's UI while the menu is hidden.
	/// </summary>
	public void OnDisable()
	{
		if (!(null == MBCommonUIManager.Instance))
		{
			MBCommonUIManager.Instance.m_friendsMissionBtn_MainMenu.InitUI(false);
		}
	}

	public void OnClickedShowCardNotice()
	{
		m_viewRank.gameObject.SetActive(false);
	}

	public void OnClickedShowRanking()
	{
		m_viewRank.gameObject.SetActive(true);
	}

	public void OpenRankList()
	{
	}

	/// <summary>
	/// Called from Update after a start request; the wait room open state is set before ChangeScene
	/// runs.
	/// </summary>
	public void ChangeMakeRoom()
	{
		Scene012WaitRoom.OpenState = WAIT_ROOM_MODE.eChannel;
		MBSceneManager.Instance().ChangeScene(MB_SCENE._012_WAIT_ROOM);
	}

	public void ChangeCompetition()
	{
		MBSceneManager.Instance().ChangeScene(MB_SCENE._030_COMPETITION);
	}

	/// <summary>
	/// Requests the wait room for the next Update. When TCP is not connected, it stores the
	/// nickname cut to NETWORK_UERNAME_LENGTH UTF-8 bytes and opens the connection.
	/// </summary>
	public void OnClickedLastGameStart()
	{
		m_bTcpConnect = true;
		if (!MBNetworkTcpManager.Instance().IsConnected())
		{
			MBGamePlayManager.Instance().str_UserName = MBUserInfo.Instance.strNickname;
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(MBGamePlayManager.Instance().str_UserName);
			// The buffer holds one byte more than the copy limit and stays zero past the name, so
			// the decoded string keeps trailing '\0' characters; a 5-byte name comes back as the
			// name followed by NUL characters up to the buffer length.
			byte[] array = new byte[MBConst.NETWORK_UERNAME_LENGTH + 1];
			for (int i = 0; i < MBConst.NETWORK_UERNAME_LENGTH; i++)
			{
				array[i] = 0;
			}
			int num = Math.Min(bytes.Length, (int)MBConst.NETWORK_UERNAME_LENGTH);
			for (int j = 0; j < num; j++)
			{
				array[j] = bytes[j];
			}
			MBGamePlayManager.Instance().str_UserName = System.Text.Encoding.UTF8.GetString(array);
			MBNetworkTcpManager.Instance().Connection(20002);
		}
	}

	/// <summary>
	/// Opens the mode selector only when it is hidden, because OnClickedGameStart toggles it; the
	/// new panel is checked when present, otherwise the old one.
	/// </summary>
	public void OnClickedGameStartByAchieve()
	{
        if (m_newSelectMode != null)
        {
            if (!m_newSelectMode.activeInHierarchy)
                OnClickedGameStart();
        }
		else if ( m_selectMode != null )
        {
            if (!m_selectMode.activeInHierarchy)
                OnClickedGameStart();
        }
	}

	/// <summary>
	/// During the Ready tutorial step, this starts an original-mode game at once. Otherwise,
	/// competition status 0 or 1 toggles the new selector, status 2 toggles the old one, and any
	/// other status does nothing.
	/// </summary>
	public void OnClickedGameStart()
	{
		if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Ready)
		{
			MBGlobal.Instance().IsSpeed = false;
			GameStart();
		}
        else if (MBDesignData.m_CompetitionDesign.status == 0 || MBDesignData.m_CompetitionDesign.status == 1)
        {
            // Below the entry level, the competition button shows as locked with the required
            // level on the label; otherwise it is unlocked and the active marker follows is_open.
            if (MBUserInfo.Instance.nLevel.Val < MBDesignData.m_CompetitionDesign.enter_level)
            {
                if (m_goCompetitionModeBtnOn != null)
                    m_goCompetitionModeBtnOn.SetActive(false);
                if (m_goCompetitionModeBtnOff != null)
                    m_goCompetitionModeBtnOff.SetActive(true);

                m_lbLimitLevel.text = string.Format( "Lv.{0}", MBDesignData.m_CompetitionDesign.enter_level );
            }
            else
            {
                if (m_goCompetitionModeBtnOn != null)
                    m_goCompetitionModeBtnOn.SetActive(true);
                if (m_goCompetitionModeBtnOff != null)
                    m_goCompetitionModeBtnOff.SetActive(false);

                m_goCompetitionOn.SetActive( false );
                
                if ( !MBDesignData.m_CompetitionDesign.is_open )
                {
                    m_goCompetitionOn.SetActive( false );
                }
                else
                {
                    m_goCompetitionOn.SetActive( true );
                }
            }

            if ( m_newSelectMode != null )
            {
                m_newSelectMode.SetActive( !m_newSelectMode.activeInHierarchy );
                // Speed mode unlocks at level 5, so a level 4 user sees the off button.
                if (MBUserInfo.Instance.nLevel.Val < 5)
                {
                    m_goNewSpeedModeBtnOn.SetActive(false);
                    m_goNewSpeedModeBtnOff.SetActive(true);
                }
                else
                {
                    m_goNewSpeedModeBtnOn.SetActive(true);
                    m_goNewSpeedModeBtnOff.SetActive(false);
                }

                // After the toggle, a hidden panel brings back the big event or VIP marker by the
                // same rule as Start, and a shown panel hides both.
                if (!m_newSelectMode.activeInHierarchy)
                {
                    if (IsActiveEventBigBT())
                    {
                        m_startEvent.SetActive(true);
                        if (m_startVIP != null)
                        {
                            m_startVIP.SetActive(false);
                        }
                    }
                    else
                    {
                        m_startEvent.SetActive(false);
                        if (m_startVIP != null)
                        {
                            m_startVIP.SetActive(MBGlobal.Instance().IsOpenVIP && MBGlobal.Instance().IsVIP);
                        }
                    }
                }
                else
                {
                    m_startEvent.SetActive(false);
                    if (m_startVIP != null)
                    {
                        m_startVIP.SetActive(false);
                    }
                }
            }
        }
		else if (MBDesignData.m_CompetitionDesign.status == 2)
		{
			// Status 2 hides both competition buttons and uses the old selector with the same
			// level 5 speed rule and marker handling.
			if (m_goCompetitionModeBtnOn != null)
			{
				m_goCompetitionModeBtnOn.SetActive(false);
			}
			if (m_goCompetitionModeBtnOff != null)
			{
				m_goCompetitionModeBtnOff.SetActive(false);
			}
		    if (m_selectMode != null)
		    {
		        m_selectMode.SetActive(!m_selectMode.activeInHierarchy);
		        if (MBUserInfo.Instance.nLevel.Val < 5)
		        {
		            m_goSpeedModeBtnOn.SetActive(false);
		            m_goSpeedModeBtnOff.SetActive(true);
		        }
		        else
		        {
		            m_goSpeedModeBtnOn.SetActive(true);
		            m_goSpeedModeBtnOff.SetActive(false);
                }

		        if (!m_selectMode.activeInHierarchy)
		        {
		            if (IsActiveEventBigBT())
		            {
		                m_startEvent.SetActive(true);
		                if (m_startVIP != null)
		                {
		                    m_startVIP.SetActive(false);
		                }
		            }
		            else
		            {
		                m_startEvent.SetActive(false);
		                if (m_startVIP != null)
		                {
		                    m_startVIP.SetActive(MBGlobal.Instance().IsOpenVIP && MBGlobal.Instance().IsVIP);
		                }
		            }
		        }
		        else
		        {
		            m_startEvent.SetActive(false);
		            if (m_startVIP != null)
		            {
		                m_startVIP.SetActive(false);
		            }
                }
		    }
		}
	}

    //! 경쟁전도 포함
	private bool IsActiveEventBigBT()
	{
		// True when a gameplay event option applies (original always, speed from level 5,
		// competition from its entry level), when any original-mode day event is available, or
		// when a speed-mode day event is available and the user is at least level 5. Empty day
		// event lists add nothing.
		if (MBUtil.IsKaKaoEventTimeForEvent(eKaKaoEventType.gamePlay_Event_Icon) || IsSpeedModeEvent() || IsCompetitionModeEvent())
		{
			return true;
		}
		bool flag = false;
		for (int i = 0; i < m_listConExpEvent.Count; i++)
		{
			if (m_listConExpEvent[i].IsAvaible())
			{
				flag = true;
				break;
			}
		}
		if (flag)
		{
			return true;
		}
		bool flag2 = false;
		for (int j = 0; j < m_listConExpEventSpeed.Count; j++)
		{
			if (m_listConExpEventSpeed[j].IsAvaible())
			{
				flag2 = true;
				break;
			}
		}
		if (flag2 && MBUserInfo.Instance.nLevel.Val >= 5)
		{
			return true;
		}
		return false;
	}

	private bool IsSpeedModeEvent()
	{
		if (MBUtil.IsKaKaoEventTimeForEvent(eKaKaoEventType.gamePlay_Event_Icon_speed) && MBUserInfo.Instance.nLevel.Val >= 5)
		{
			return true;
		}
		return false;
	}

	private bool IsCompetitionModeEvent()
	{
		if (MBUtil.IsKaKaoEventTimeForEvent(eKaKaoEventType.gameplay_event_icon_competition) && MBUserInfo.Instance.nLevel.Val >= MBDesignData.m_CompetitionDesign.enter_level)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Starts a game behind a one-second real-time guard: with the last accepted click at 10.0 s, a
	/// click at 10.6 s is ignored, while one at 11.2 s is accepted and becomes the new reference.
	/// With tcpConnect true, the wait room change is left to the next Update; with false, the scene
	/// changes to competition at once. The nickname is stored padded as in OnClickedLastGameStart,
	/// but no connection is opened here.
	/// </summary>
	private void GameStart(bool tcpConnect = true)
	{
	    if (m_fGameStartButtonClickedTime + 1f > Time.realtimeSinceStartup)
	    {
	        return;
	    }
		mOnStartCover.SetActive(true);
		m_fGameStartButtonClickedTime = Time.realtimeSinceStartup;
		if (tcpConnect)
		{
			m_bTcpConnect = true;
		}
		else
		{
			ChangeCompetition();
		}
		if (!MBNetworkTcpManager.Instance().IsConnected())
		{
			MBGamePlayManager.Instance().str_UserName = MBUserInfo.Instance.strNickname;
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(MBGamePlayManager.Instance().str_UserName);
			byte[] array = new byte[MBConst.NETWORK_UERNAME_LENGTH + 1];
			for (int i = 0; i < MBConst.NETWORK_UERNAME_LENGTH; i++)
			{
				array[i] = 0;
			}
			int num = Math.Min(bytes.Length, (int)MBConst.NETWORK_UERNAME_LENGTH);
			for (int j = 0; j < num; j++)
			{
				array[j] = bytes[j];
			}
			MBGamePlayManager.Instance().str_UserName = System.Text.Encoding.UTF8.GetString(array);
		}
		if (objEventGuide != null)
		{
			ChangeLayerTuto(false);
		}
	}

	public void OnToggleRanking()
	{
	}

	public void OnClickedButton_RankingListDown()
	{
		Action action = delegate
		{
		};
		MBGlobal.Instance().DelayFunc(0.3f, action);
	}

	public void OnClickedButton_RankingList()
	{
	}

	/// <summary>
	/// Opens the rank guide page in the in-app web view.
	/// </summary>
	public void OnClickedToolTip(GameObject target)
	{
		Kakao3.ShowInAppWebView(Kakao3.RankGuideUrl);
	}

	/// <summary>
	/// With true, parents the tutorial guide under the start button; with false, calls ChangeParent
	/// with the stored original parent instead. Nothing happens when no guide exists.
	/// </summary>
	public void ChangeLayerTuto(bool bChange)
	{
		if (objEventGuide != null)
		{
			if (bChange)
			{
				MBUtil.ChangeParent(objEventGuide, m_gameStartBT);
			}
			else if (m_objTutoOriParent != null)
			{
				MBUtil.ChangeParent(m_objTutoOriParent, m_gameStartBT);
			}
		}
	}

	/// <summary>
	/// Destroys the guide if present and saves FreeCardResult in either case.
	/// </summary>
	public void DestroyTutoObj()
	{
		if (objEventGuide != null)
		{
			UnityEngine.Object.Destroy(objEventGuide);
		}
		FMMenuTutorialData.Instance().SaveToTuto(FM_Main_Tuto_Step.FreeCardResult, false);
	}

	/// <summary>
	/// Needs the guide loaded by ShopTutorial or IngameResultTutorial; it undoes the shop layering
	/// and moves on to the second shop balloon at the given target.
	/// </summary>
	public void ShopNextTuto(GameObject Target)
	{
		ChangeLayerShopTuto(false);
		FMMenuTutorial component = objEventGuide.GetComponent<FMMenuTutorial>();
		component.StartBalloon(FM_MENU_TUTOBALLOON.shop_1, EventTutoBalloonType.RightDown, Target, new Vector3(160f, 140f), MBText.tutorial_menu_landmark3_new2, true, true, 3f, UIBasicSprite.Flip.Nothing, 0.5f, new Vector3(66f, -131f));
	}

	/// <summary>
	/// With true, moves the guide under the shop button and turns on its Tutorial_Effect child;
	/// with false, passes the stored parent to ChangeParent when one exists and turns that effect
	/// off. Requires the guide to exist.
	/// </summary>
	public void ChangeLayerShopTuto(bool bChange)
	{
		if (!(objEventGuide != null))
		{
			return;
		}
		if (bChange)
		{
			MBUtil.ChangeParent(objEventGuide, MBGlobal.Instance().m_objBottomMenuUi.m_objShopBtn);
			MBGlobal.Instance().m_objBottomMenuUi.m_objShopBtn.transform.Find("Animation/Tutorial_Effect").gameObject.SetActive(true);
			return;
		}
		if (m_objTutoOriParent != null)
		{
			MBUtil.ChangeParent(m_objTutoOriParent, MBGlobal.Instance().m_objBottomMenuUi.m_objShopBtn);
		}
		MBGlobal.Instance().m_objBottomMenuUi.m_objShopBtn.transform.Find("Animation/Tutorial_Effect").gameObject.SetActive(false);
	}

	public void PlayEventPopup()
	{
	}

	public void PlayEvent2Popup()
	{
		FMPopupEvent2 eventPopup = MBUIStateManager.Instance.PushEvent2Popup();
		MBUtil.SetLayerIncludeChild(eventPopup.gameObject, 10);
	}

	/// <summary>
	/// Opens the LINK entry of the main_Event_Btn parameters in the web view; does nothing when the
	/// parameters or the key are missing.
	/// </summary>
	public void PlayOptionKeyEventPopup()
	{
		KakaoOptionParam kakaoParamsForEvent = MBUtil.GetKakaoParamsForEvent(eKaKaoEventType.main_Event_Btn);
		if (kakaoParamsForEvent != null && kakaoParamsForEvent.keyUrl.ContainsKey("LINK"))
		{
			Kakao3.ShowInAppWebView(kakaoParamsForEvent.keyUrl["LINK"]);
		}
	}

	/// <summary>
	/// Shows the title balloon first, then arms an automatic next step that points at the start
	/// button.
	/// </summary>
	public void BeginnerGuide()
	{
		objEventGuide = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_COMMON_PATH + "FMMenuTutoGuide_new", base.gameObject);
		MBUtil.SetLayerIncludeChild(objEventGuide, 10);
		FMMenuTutorial component = objEventGuide.GetComponent<FMMenuTutorial>();
		component.StartTitleBalloon(FM_MENU_TUTOBALLOON.Scene010_0, 1f, null, new Vector3(0f, 0f), MBText.tutorial_menu_main_center_new2);
		component.SetAutoNextStep(FM_MENU_TUTOBALLOON.Scene010_1, EventTutoBalloonType.RightDown, m_gameStartBT, new Vector3(86f, 161f), MBText.tutorial_menu_main_start_btn_new2, true, true, 1f, UIBasicSprite.Flip.Horizontally, 0.5f, true, null, new Vector3(221f, -123f), new Vector3(-352f, 16f));
	}

	public void CloseToolTip()
	{
		m_objToolTip.SetActive(false);
	}
    #region New_Mode_Select
	/// <summary>
	/// The mode flags are set before GameStart: original mode clears both, and speed mode sets
	/// IsSpeed only.
	/// </summary>
	public void OnClickedOriginalMode()
	{
		MBGlobal.Instance().IsSpeed = false;
        MBGlobal.Instance().IsCompetition = false;
		GameStart();
	}

	public void OnClickedSpeedMode()
	{
        MBGlobal.Instance().IsSpeed = true;
        MBGlobal.Instance().IsCompetition = false;
		GameStart();
	}  
    
	/// <summary>
	/// Below the entry level, only an auto-closing notice shows; otherwise GameStart(false) goes
	/// straight to the competition scene, subject to the same one-second guard.
	/// </summary>
	public void OnClickedCompetitionMode()
	{
		if ( MBUserInfo.Instance.nLevel.Val < MBDesignData.m_CompetitionDesign.enter_level ) //! 레벨이 낮을때
		{
            MBUIStateManager.Instance.PushPopupBasic0BtnAutoClose(string.Empty, string.Format("(c)계정레벨 {0} 부터 이용가능합니다.", MBDesignData.m_CompetitionDesign.enter_level), 3f, true);
        }
		else
		{
		    GameStart( false );
        }
    }
    
	/// <summary>
	/// Shows an auto-closing notice and starts nothing.
	/// </summary>
	public void OnClickedCompetitionModeTimeOff()
	{
        MBUIStateManager.Instance.PushPopupBasic0BtnAutoClose(string.Empty, "[텍스트없음]이용 시간이 아닙니다.", 3f, true);
	}
    
	public void OnClickedSpeedModeOffBtn()
    {
        MBUIStateManager.Instance.PushPopupBasic0BtnAutoClose(string.Empty, MBText.start_button_popup_speed_under_level, 3f, true);
    }
    #endregion

    /// <summary>
    /// Ignores the click while price info is being fetched or while the nickname popup is visible.
    /// </summary>
    public void OnClickedNickChange()
    {
        if (isCheckingNickChange) return;
        if ((popup_nickChange != null && popup_nickChange.gameObject.activeSelf)) return;
        
        StartCoroutine(CheckNickChangeInfo());
    }

    /// <summary>
    /// Fetches the nickname change price, then opens the popup. On a failed request the free flag
    /// and prices keep their previous values, which are false and 0 on first use.
    /// </summary>
    private IEnumerator CheckNickChangeInfo()
    {
        isCheckingNickChange = true;
        yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncChangeNicknameByItem(new NetResponse(delegate (NetResponse result)
                    {
                        if (result.isSuccess())
                        {
                            int is_free = result.retdata["is_free"].AsInt;
                            m_bNickChangeFree = is_free == 1 ? true : false;
                            m_nNickChangePriceType = result.retdata["price_type"].AsInt;
                            m_nNickChangePrice = result.retdata["price"].AsInt;
                        }
                    })));
        
        // Resets the shared return code before the popup can submit a name.
        nicknameRetCode.contents = 0;
        // The item type maps to a price type: GOLD gives the gold price, and anything else,
        // DIAMOND included, gives the diamond price.
        MB_SHOP_TYPE_ITEM itemType = (MB_SHOP_TYPE_ITEM) m_nNickChangePriceType;
        MB_SHOP_TYPE_PRICE priceType = MB_SHOP_TYPE_PRICE.DIAMOND;
        if (itemType == MB_SHOP_TYPE_ITEM.GOLD)
            priceType = MB_SHOP_TYPE_PRICE.GOLD;
        else if (itemType == MB_SHOP_TYPE_ITEM.DIAMOND)
            priceType = MB_SHOP_TYPE_PRICE.DIAMOND;
        OpenNickChange(m_bNickChangeFree, priceType, m_nNickChangePriceType, m_nNickChangePrice);
        isCheckingNickChange = false;
    }

    /// <summary>
    /// Builds the nickname popup and wires its confirm button. A confirm first goes through
    /// CheckForBuy_OnlyNtf, with a cost of 0 when free. Its callback reads the typed name and
    /// checks length, characters and slang locally; a failure shows an error and leaves the popup
    /// open. A name that passes is sent to the server, whose reply chooses between an error message
    /// and a completed change.
    /// </summary>
    public void OpenNickChange(bool is_free, MB_SHOP_TYPE_PRICE priceType, int price_type, int price)
    {
        string nickName = string.Empty;
        popup_nickChange = MBUtil.PushNickNameChangePopup(price);
        popup_nickChange.m_onBtn0 = delegate()
        {
            MBUtil.CheckForBuy_OnlyNtf(priceType, is_free ? 0 : price, delegate ()
            {
                nickName = popup_nickChange.m_msgResponse.GetData(6, string.Empty);
                if (!MBUtil.CheckNameLength(nickName))
                {
                    MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_input_text_error_title, MBText.popup_input_text_error_message_novalue, 2, 34, false, true);
                }
                else if (!MBUtil.CheckAvailablecharacters(nickName))
                {
                    MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_input_text_error_title, MBText.popup_input_text_error_message_banned, 2, 34, false, true);
                }
                else if (!MBUtil.CheckSlang(nickName))
                {
                    MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_input_text_error_title, MBText.popup_input_text_error_message_banned, 2, 34, false, true);
                }
                else
                {
                    StartCoroutine(MBNetworkHTTP.Instance().RequestFuncChangeNicknameByItem(nickName, nicknameRetCode, new NetResponse(delegate (NetResponse result)
                    {
                        // Any return code other than 1 shows an error; the four MSG_RESULT codes
                        // get their own text, and any other code shows the title with empty
                        // contents.
                        if (nicknameRetCode.contents != 1)
                        {
                            string title = MBText.popup_input_text_error_title;
                            string contents = string.Empty;
                            switch(nicknameRetCode.contents)
                            {
                                case (int)MSG_RESULT.NICKNAME_CHAR_LEN:
                                    contents = MBText.popup_input_text_error_message_length;
                                    break;
                                case (int)MSG_RESULT.NICKNAME_CHAR_FORMAT:
                                    contents = MBText.popup_input_text_error_message_specialSymbol;
                                    break;
                                case (int)MSG_RESULT.DUPLICATE_NICKNAME:
                                    contents = string.Format(MBText.popup_input_text_error_message_exist, nickName);
                                    break;
                                case (int)MSG_RESULT.BANNED_NICKNAME:
                                    contents = MBText.popup_input_text_error_message_banned;
                                    break;
                            }
                            MBUIStateManager.Instance.PushPopupBasic1BtnOk(title, contents, 2, 34, false, true);
                        }
                        else if (result.isSuccess())
                        {
                            // On success the remaining currency is read back from the reply:
                            // current_item_cnt becomes the new gold or diamond count depending on
                            // price_type, and then the nickname and ranking view are updated.
                            int resultPriceType = result.retdata["price_type"].AsInt;
                            int current_item_cnt = result.retdata["current_item_cnt"].AsInt;

                            MB_SHOP_TYPE_ITEM itemType = (MB_SHOP_TYPE_ITEM)resultPriceType;

                            if (itemType == MB_SHOP_TYPE_ITEM.GOLD)
                            {
                                MBUserInfo.Instance.nGold.Val = current_item_cnt;
                                MBTopInfomation.Instance.RefreshGold(current_item_cnt);
                            }
                            else if (itemType == MB_SHOP_TYPE_ITEM.DIAMOND)
                            {
                                MBUserInfo.Instance.nDiamond.Val = current_item_cnt;
                                MBTopInfomation.Instance.RefreshDiamond(current_item_cnt);
                            }

                            MBUserInfo.Instance.strNickname = nickName;

                            MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, string.Format(MBText.popup_input_change_name_success, MBUserInfo.Instance.strNickname), true);

                            if (m_viewRank != null)
                            {
                                m_viewRank.RefreshRankView();
                            }
                        }

                        // The popup closes after every server reply, error or success.
                        if (popup_nickChange != null && popup_nickChange.gameObject.activeInHierarchy)
                        {
                            popup_nickChange.CloseStart();
                        }
                    })));
                }
            });
        };
        popup_nickChange.SetHttpData(is_free, price_type, price);
    }

    /// <summary>
    /// Sets the IMGUI content colour to black on each GUI event.
    /// </summary>
    void OnGUI()
    {
        Rect btnRect = new Rect(0, (float)(MBConst.GAME_HEIGHT) - 100f, 200, 100);
        btnRect.y += 200;

        GUI.contentColor = Color.black;
    }
}
