/*
 * Runs the channel selection screen and the path from picking a channel to joining a room. Each
 * channel the play manager does not mark DEATH becomes a scroll item, ordered by Seq, and is
 * enterable when game money plus safe money lies in its min–max range. The bottom buttons set
 * ePlayType and ePlayers, which are saved to PlayerPrefs and replayed by SetChannel; its OnStart
 * coroutine chains the restore-item, channel-up and buy-in popups. Make room and direct start pass
 * CheckEnterChannel, then ReceiveServerInfo fetches room server info and opens TCP. Update's
 * one-second timers lead into StartJoinRoom while ClickJoinRoom blocks other input.
 */
#region COMMENTS

#endregion //COMMENTS

#region USING
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#endregion

/// <summary>
/// Every Transform.Find path used below is relative to this component's GameObject, so the prefab
/// must keep the Bottom/bottom_scene_couple, Bottom/option and Bottom/modeInfo children under it.
/// The TCP flags and timers are reset on each OnEnable through TcpConnectInit. The cached lookups
/// and the channel item dictionary persist across disable and enable.
/// </summary>
public class Scene011MakeRoom : MonoBehaviour 
{
    /// <summary>
    /// Decides what StartJoinRoom sends: MAKE_ROOM sends the join packet with the make flag true
    /// and JOIN_ROOM with it false. NULL makes ReceiveServerInfo skip the TCP connection.
    /// OnClickedMakeRoom and OnClickedDirectStart set it, and ReceiveServerInfo sets it again from
    /// the play manager's m_bPrivateRoom flag, which those callers set just before.
    /// </summary>
    public enum FM_GAME_START_TYPE		    { NULL, MAKE_ROOM, JOIN_ROOM, };
    /// <summary>
    /// SetMatchBtn lights the select marker that matches this value. Null hides all four markers
    /// and lights none. Every value except Team also hides the team match submenu.
    /// </summary>
    public enum FM_MATCH_BTN_TYPE           { Null, Two, Three, Team, Couple, };

    #region CONSTANT
    #endregion

	#region PUBLIC_MEMBER_VARIABLE
    /// <summary>
    /// Written by the mode buttons and the single/team toggles. Read by nRoomType,
    /// WriteTextGameMode, SetPlayerCount and the room server request. It has no initialiser, so it
    /// holds the enum's zero value until SetChannel runs OnToggleSingleGame.
    /// </summary>
    private MB_TYPE_PLAY ePlayType;
    /// <summary>
    /// Starts at NONE. StartJoinRoom overwrites it just before joining, with either the centred
    /// channel or the play manager's channel, and OnTutorialMakeSelectChennel forces BEGINNER.
    /// </summary>
    public MB_TYPE_CHANNEL eChannel = MB_TYPE_CHANNEL.NONE;

    /// <summary>
    /// Each named value equals its seat count, so a cast gives the player number used by
    /// nRoomMaxPlayer, n_ChessManNumber and SaveRoomInfo; FOUR casts to 4. Null is 1 rather than 0,
    /// so a zero-initialised TYPE_PLAYER matches no named member.
    /// </summary>
    public enum TYPE_PLAYER { Null = 1, TWO = 2, THREE = 3, FOUR = 4 }
    /// <summary>
    /// Three players is the default. Outside the tutorial's Ready step, LoadRoomInfoAndBTSetting
    /// replaces it with the integer stored under the ePlayers key.
    /// </summary>
    private TYPE_PLAYER ePlayers = TYPE_PLAYER.THREE;

    public int nRoomLevel { get { return (int)eChannel; } }
    public MB_TYPE_PLAY SetPlayType { set { ePlayType = value; } }

    public int nRoomType { get { return (int)ePlayType; } }
    public TYPE_PLAYER SetPlayers { set { ePlayers = value; } }
    public int nRoomMaxPlayer { get { return (int)ePlayers; } }

	//select channel
	public UISprite m_makeRoomBtnoff, m_makeRoomBtnOn;
	public GameObject layerSelectChannel, layerMakeRoom;
	/// <summary>
	/// ShowMakeRoom resets tweenFactor to 0 before PlayForward so each tween restarts from its
	/// beginning. m_tweensSelectChannel is replayed only on its first-time path, and
	/// m_tweensMakeRoom on both paths.
	/// </summary>
	public UITweener[] m_tweensSelectChannel, m_tweensMakeRoom;
	/// <summary>
	/// Rebuilt by SortingChannelList: every design channel not marked DEATH, in ascending Seq.
	/// SetPossibleChannel, CreateChannelListItem, isThereAnOpenChannel and the channel info popup
	/// all read this list rather than the design data, so they agree on the same subset and order.
	/// </summary>
	private List<ChannelInfo> m_listChannelInfoBuff = new List<ChannelInfo>();
	/// <summary>
	/// Channel ID used as the preferred centre and as the refocus target after a failed entry. A
	/// value of -1 means no channel is enterable, which also keeps CheckEnterChannel from starting
	/// ResetOpenChannelCenter.
	/// </summary>
	private int m_nPossibleMaxChannel = -1;
	/// <summary>
	/// SetPlayerCount maps index 0 to TWO, 1 to THREE and 2 to FOUR, so the array needs at least
	/// three entries.
	/// </summary>
	public GameObject[] m_playerCountToggle = new GameObject[3];//인원 선택 토글버튼.
	/// <summary>
	/// WriteTextGameMode writes indices 0 and 1, so both slots must be assigned.
	/// </summary>
	public UILabel[] m_teamGameLabel = new UILabel[2];  //인원선별 선택라벨.
	public UILabel m_offLabel;
	public UILabel[] m_playerCntLabel;
	/// <summary>
	/// Keyed by channel ID, not by position in the grid. CreateChannelListItem fills it; SetCenter,
	/// OnSelectChannelID, OnSelectStepChannel and ResetOpenChannelCenter look items up by ID.
	/// </summary>
	private Dictionary<int, ChannelItem> m_channelList = new Dictionary<int, ChannelItem>(); //채널리스트.
	public UIScrollView m_uiScrollView;//스크롤뷰.
	public UIGrid m_uiGrid;//그리드.
	/// <summary>
	/// Update adds frame time here while m_bAlertOpenPop is set, and clears the flag once the total
	/// passes 1.5 seconds.
	/// </summary>
	private float m_fAlertTimeBuff;
	private bool m_bAlertOpenPop;
	private bool m_bMakeRoom;//방만들기.
	public GameObject m_objSingleToggle;//개인전용.
	public GameObject m_objTeamToggle;//단체전 용.
	public UICenterOnChild m_centerOnChild;
	/// <summary>
	/// The channel item SetCenter will centre on. CreateChannelListItem, UpdateChannelOpen and
	/// OnSelectChannel set it, and UpdateChannelOpen clears it before choosing again.
	/// </summary>
	private GameObject m_centerOBJ;
	public UILabel m_money;
	public UILabel m_safeMoney;
	public UILabel m_myBuildingCount;
	private Popup_BuildingCollection m_collection;
	/// <summary>
	/// Channel ID (ChannelItem.nIndex) of the item currently centred in the scroll view.
	/// FixedUpdate refreshes it only while no join is in progress, so the value read by
	/// CheckEnterChannel and StartJoinRoom stays fixed once ReceiveServerInfo starts.
	/// </summary>
	private int m_selectChannel;
	/// <summary>
	/// IDs of channels whose min–max money range contains game money plus safe money. Created
	/// lazily by SetChannel or UpdateChannelOpen, and read by CheckEnterChannel to decide entry.
	/// </summary>
	private List<int> m_listOpenPossible;

	/// <summary>
	/// Recorded in SetChannel before any tutorial reparenting. ChangeLayerTuto uses it for
	/// Scene011_8 with bChange false, to put the fast-start button back under this object.
	/// </summary>
	private GameObject m_objTutoOriParent; // 튜토리얼 처리를 위한 FMMenuTutorial.cs 부모를 백업
    /// <summary>
    /// Guide prefab instance, created only in the wait room's eWaitRoom state during the tutorial's
    /// Ready step. StartJoinRoom destroys it 0.1 seconds after restoring the layers.
    /// </summary>
    private GameObject objEventGuide;
    public GameObject m_objFastStart;

    [Header("튜토리얼 부모전용!!")]
    public GameObject m_objSettingBtn;
    public GameObject m_objThreeBtn;
    public GameObject m_objThreeBtnParent;

    [Header("[TCP 연결관련]")]
    public GameObject m_objConnectParent;
    public GameObject m_objConnect;
    public GameObject m_objMakeRoom;
    public GameObject m_objJoinRoom;
    /// <summary>
    /// Connect timer: ReceiveServerInfo starts it, Update accumulates it and stops it past
    /// fTcpDelayTime, and the join hand-over in Update resets it.
    /// </summary>
    float fConnectTime;
    bool bConnectTimeStart;
    /// <summary>
    /// Join timer: started by Update's hand-over, it calls StartJoinRoom once after another
    /// fTcpDelayTime.
    /// </summary>
    float fJoinTime;
    bool bJoinTimeStart;
    /// <summary>
    /// Both waits use this one-second delay, so the join request goes out at least about two
    /// seconds after MBNetworkTcpManager.Connection is called.
    /// </summary>
    const float fTcpDelayTime = 1.0f;

    /// <summary>
    /// TcpPopupSetting shows exactly one of m_objConnect, m_objMakeRoom and m_objJoinRoom for these
    /// values, so the enum and those three objects must stay in step.
    /// </summary>
    public enum TcpState
    {
        Connect = 0,
        MakeRoom,
        JoinRoom,
    }

    /// <summary>
    /// Each guide popup is kept so that OnStart and OnClickedSpeedModeGuide push it only while the
    /// field is still null. CloseGuidePopup closes the couple one.
    /// </summary>
    private FMCoupleGuide m_coupleGuidePopup = null;                                        // 커플 이벤트 배너팝업
    private SpeedModeGuide m_speedModeGuidePopup = null;                                    // 떴다방 이벤트 배너팝업
    public FM_GAME_START_TYPE m_eStartType;

    /// <summary>
    /// The Sel objects are the Animation/select markers found in CoupleObjSetting, and the Event
    /// transforms are the Animation/icon sprites found in SetGameModeEvent; each is looked up only
    /// while still null. SetMatchBtn changes the markers only when all four Sel objects were found.
    /// </summary>
    [Header("[게임모드별 이벤트 테그]")]
    private GameObject m_objBottomOption;
    private GameObject m_objCoupleParent;
    private GameObject m_objSelTwoBtn = null;                                               // 바텀에 개인전 선택
    private GameObject m_objSelThreeBtn = null;                                             // 바텀에 선패전 선택
    private GameObject m_objSelCoupleObj = null;                                            // 바텀에 커플전 선택
    private GameObject m_objSelTeamObj = null;                                              // 바텀에 단체전 선택
    private Transform m_objEventTwoBtn;                                                     // 바텀에 개인전 이벤트 팝업
    private Transform m_objEventThreeBtn;                                                   // 바텀에 선패전 이벤트 팝업
    private Transform m_objEventCoupleBtn;                                                  // 바텀에 커플전 이벤트 팝업
    private Transform m_objEventTeamBtn;                                                    // 바텀에 단체전 이벤트 팝업
    /// <summary>
    /// SetGameModeEvent shows a VIP marker only when VIP is open, the user is VIP, and the same
    /// button shows no event icon. There is no couple counterpart.
    /// </summary>
    public GameObject m_objVIPTwoBtn;                                                       // 바텀에 개인전 Special 표시
    public GameObject m_objVIPThreeBtn;                                                     // 바텀에 선패전 Special 표시
    public GameObject m_objVIPTeamBtn;                                                      // 바텀에 단체전 Special 표시
    /// <summary>
    /// Handle of the running ChannelEventIcon pass. Each mode button stops it before starting a new
    /// one, so two passes never write icons to the items at the same time.
    /// </summary>
    private Coroutine channelEventIcon = null;
    /// <summary>
    /// Both are found under bottom_scene_couple in CoupleObjSetting. They must be found, because
    /// UpdateCouplePlayerRegisterBtn and the start actions call SetActive on them directly.
    /// </summary>
    private GameObject m_registerCouplePlayerBtn = null;                                    // 방만들기/ 바로시작을 통칭하는 이름 -> 개인전만 노출/ 단체전의 경우 노출 안됨
    private GameObject m_RecommandCoupleMyProfileBtn = null;                                // 커플전 인원선택 버튼
    private FMCoupleRegist m_coupleRegistPop = null;                                        // 커플 이벤트 팝업을 표시
    private FMCoupleMyprofile m_coupleMyProfile = null;

    /// <summary>
    /// Combined with the user ID through MBSettingData.GetStringWithUID. IsVisibleCoupleRegisterBtn
    /// returns false while the stored value is 0.
    /// </summary>
    public const string SaveDataNameCoupleBtn = "coupleBtnFirst";                           // 총 시작 횟수를 계산하는 값이니 변경할 필요 없음

    /// <summary>
    /// OnStart shows m_allInCare24 with an item name when a restore item and its time values are
    /// present. It hides the button after a purchase or when any of those values is missing.
    /// </summary>
    [Header("[복구권 24시]")]
    public FMAllInCare24Button			m_allInCare24						= null;
    /// <summary>
    /// Found in CoupleObjSetting. SetChannel activates exactly one of the two according to
    /// MBGlobal.IsSpeed.
    /// </summary>
    private GameObject m_speedMode                                          = null;         // 퀵 모드 시작 오브젝트
    private GameObject m_originalMode                                       = null;         // 일반 모드 시작 오브젝트
    private UILabel speedText = null;


    /// <summary>
    /// RefreshInfoUI keeps m_objMoneySetting shown and m_objMoneyInfo hidden. When m_nKnowBuyIn is
    /// 1 it shows m_objDoNUse with m_lbDoNMsg; otherwise it shows m_objUse with the percent and
    /// game money labels, and picks the on/off pair from total money against the standard buy-in
    /// amount.
    /// </summary>
    [Header("[바이인]")]
    public GameObject m_objMoneyInfo = null;                // 자금 보기
    public GameObject m_objMoneySetting = null;             // 바이인 세팅 보기
    public GameObject m_objUse = null;                      // 바이인 사용보기
    public GameObject m_objDoNUse = null;                   // 바이인 미사용보기

    public UILabel m_lbDoNMsg = null;                       // 바이인 미사용시 메시지
    public UILabel m_lbUsePercent = null;                    // 바이인 사용 퍼센트
    public UILabel m_lbUseGameMoney = null;                 // 바이인 사용 시드머니

    /// <summary>
    /// Shown by the buy-in flows after a money change. OnEnable and OnClickedBuyInChangeMoneyNtf
    /// hide it.
    /// </summary>
    public GameObject m_objChangeNtf = null;                // 자금 보기의 배경(업데이트 될 경우 나옴)
    public GameObject m_btnOn = null;                       // On 버튼
    public GameObject m_btnOff = null;                      // Off 버튼
    /// <summary>
    /// Set only when the second go-buy-in popup's first button is pressed in the wait room, just
    /// before the room is exited. The next channel-side FlowSafeMoney run with enough total money
    /// consumes it and opens the buy-in popup.
    /// </summary>
    private bool m_bOpenBuyIn = false;                      // 바이인 전직후에 걸린 플래그
    #endregion //PUBLIC_MEMBER_VARIABLE

    /// <summary>
    /// m_objNewMatchParent is the team match submenu. OnClickedDirectStart toggles it in team mode
    /// without bForceStart. OnEnable, SetMatchBtn for non-team modes and both submenu buttons hide
    /// it.
    /// </summary>
    [Header("[빠른시작 신규매칭 시스템]")]
    public GameObject m_objNewMatchParent = null;
    public UIButton m_buttonMakeTeam = null;
    public UIButton m_buttonRandom = null;
    public GameObject m_objthreeBtnEffect = null;
    /// <summary>
    /// Tutorial component taken from objEventGuide. OnClickedThree advances it through OnClickedBg
    /// during the Ready step.
    /// </summary>
    private FMMenuTutorial m_eventScript = null;
    /// <summary>
    /// Kept so FlowSafeMoney can wait until each popup is gone and CloseFlowSafeMoneyPopups can
    /// close them.
    /// </summary>
    private MBBasicBtn1Popup m_popupGoBuyIn_1 = null;
    private MBBasicBtn2Popup m_popupGoBuyIn_2 = null;
    private Popup_BuyIn m_popupBuyIn = null;
    private GameObject objCoupleregistPopup = null;
    /// <summary>
    /// Balloon remembered at Scene011_5. Scene011_8 with bChange false puts the guide back under
    /// it.
    /// </summary>
    private GameObject m_objTempBalloon = null;
    public bool bSpeedPlay;

    /// <summary>
    /// Hides the team submenu, then OnClickdedTeamMatch(true) sets the team ranking flag and calls
    /// OnClickedMakeRoom with bNewMatching true.
    /// </summary>
    public void OnclickedTeamMakeBtn()
    {
        //### 일반 방만들기
        if (m_objNewMatchParent != null)
        {
            m_objNewMatchParent.SetActive(false);
        }
        OnClickdedTeamMatch(true);
    }

    /// <summary>
    /// Same as the make button, except OnClickedDirectStart runs with bForceStart true, which skips
    /// the submenu toggle that a plain team direct start performs.
    /// </summary>
    public void OnclickedTeamRandomMatchBtn()
    {
        //### 바로시작
        if (m_objNewMatchParent != null)
        {
            m_objNewMatchParent.SetActive(false);
        }
        OnClickdedTeamMatch(false);
    }

    /// <summary>
    /// Wires the bottom mode bar. The lookup and registration block runs only while
    /// m_objCoupleParent is null, so later calls neither register the button callbacks twice nor
    /// shift the anchors again. It hides the old Btn_2/Btn_3, shows their _new variants, caches the
    /// select markers, hooks Two, Three and Team to their handlers and hides the couple button. The
    /// option group, saved-mode replay and mode info lookups run on every call.
    /// </summary>
    public void CoupleObjSetting()
    {
        if (null == m_objCoupleParent)
        {
            Transform objCoupleButton = gameObject.transform.Find("Bottom/bottom_scene_couple");
            if (null != objCoupleButton)
            {
                m_objCoupleParent = objCoupleButton.gameObject;
                m_objCoupleParent.gameObject.SetActive(true);
                Transform objCoupleBtn2 = m_objCoupleParent.transform.Find("Btn_2");
                if (null != objCoupleBtn2) objCoupleBtn2.gameObject.SetActive(false);
                Transform objCoupleBtn3 = m_objCoupleParent.transform.Find("Btn_3");
                if (null != objCoupleBtn3) objCoupleBtn3.gameObject.SetActive(false);

                //인원선택(단체전 모드에서는 기존과 동일하게 개인전 선택 선패전 선택 단체전 선택이 된다)
                Transform objCoupleBtn2_new = m_objCoupleParent.transform.Find("Btn_2_new");
                if (null != objCoupleBtn2_new) objCoupleBtn2_new.gameObject.SetActive(true);
                Transform objCoupleBtn3_new = m_objCoupleParent.transform.Find("Btn_3_new");
                if (null != objCoupleBtn3_new) objCoupleBtn3_new.gameObject.SetActive(true);

                // Each marker is cached only when still null, and these Find paths must exist,
                // because .gameObject is read straight from the Find result.
                if (null == m_objSelTwoBtn)
                {
                    m_objSelTwoBtn = m_objCoupleParent.transform.Find("Btn_2_new/Animation/select").gameObject;
                }
                if (null == m_objSelThreeBtn)
                {
                    m_objSelThreeBtn = m_objCoupleParent.transform.Find("Btn_3_new/Animation/select").gameObject;
                }
                if (null == m_objSelCoupleObj)
                {
                    m_objSelCoupleObj = m_objCoupleParent.transform.Find("Btn_couple/Animation/select").gameObject;
                }
                if (null == m_objSelTeamObj)
                {
                    m_objSelTeamObj = m_objCoupleParent.transform.Find("Btn_team/Animation/select").gameObject;
                }
                if (null == m_registerCouplePlayerBtn)
                {
                    m_registerCouplePlayerBtn = m_objCoupleParent.transform.Find("register").gameObject;
                }
                if (null == m_RecommandCoupleMyProfileBtn)
                {
                    Transform couple_profile_btn = m_objCoupleParent.transform.Find("myprofile");
                    if (null != couple_profile_btn)
                    {
                        m_RecommandCoupleMyProfileBtn = couple_profile_btn.gameObject;
                        UIButton buttom = couple_profile_btn.GetComponent<UIButton>();
                        if (null != buttom)
                        {
                        }
                    }
                }
                
                // All four buttons must exist under these names, because GetComponent is called on
                // each Find result. The checks below only cover a missing UIButton component.
                UIButton twoBTN = m_objCoupleParent.transform.Find("Btn_2_new").GetComponent<UIButton>();
                UIButton threeBTN = m_objCoupleParent.transform.Find("Btn_3_new").GetComponent<UIButton>();
                UIButton coupleBTN = m_objCoupleParent.transform.Find("Btn_couple").GetComponent<UIButton>();
                UIButton teamBTN = m_objCoupleParent.transform.Find("Btn_team").GetComponent<UIButton>();

                if (null != twoBTN)
                {
                    // Reached once per instance because of the outer m_objCoupleParent check.
                    MBNGUIUtil.AddButtonCallback(twoBTN, new EventDelegate.Callback(OnClickedTwo));
                }

                if (null != threeBTN)
                {
                    MBNGUIUtil.AddButtonCallback(threeBTN, new EventDelegate.Callback(OnClickedThree));
                }

                if (null != coupleBTN)
                {
                    // Only the button is hidden. Its select marker is still cached above, so
                    // SetMatchBtn's all-four check still passes.
                    coupleBTN.gameObject.SetActive(false);
                }

                if (null != teamBTN)
                {
                    MBNGUIUtil.AddButtonCallback(teamBTN, new EventDelegate.Callback(OnClickedTeam));
                }

                //### 16:9 이하 환경일 경우
                if ((MBCameraScale.AspectRatio < 0.5622189f) && (Mathf.Abs(MBCameraScale.Gap) > 0.001f))
                {
                    float moveX = MBCameraScale.Gap * 300;
                    Vector3 tempOriPos__ = m_objSelTwoBtn.transform.localPosition;

                    UIAnchor temp_targetButton = twoBTN.GetComponent<UIAnchor>();
                    temp_targetButton.pixelOffset.x -= moveX;

                    temp_targetButton = threeBTN.GetComponent<UIAnchor>();
                    temp_targetButton.pixelOffset.x -= moveX;

                    temp_targetButton = teamBTN.GetComponent<UIAnchor>();
                    temp_targetButton.pixelOffset.x -= moveX;
                }
            }
        }

        
        // Hides the Bottom/option group whenever it exists and the field is still null.
        if (null == m_objBottomOption)
        {
            Transform objBottomOption = this.gameObject.transform.Find("Bottom/option");
            if (null != objBottomOption)
            {
                objBottomOption.gameObject.SetActive(false);
            }
        }

        // 게임모드 세팅이 되고 버튼이 세팅이 되도록 UI 셋팅의 위치가 아래로 감.
        LoadRoomInfoAndBTSetting();

        // Looked up on every call. Both paths must exist, because SetChannel calls SetActive on
        // the results.
        m_speedMode = transform.Find("Bottom/modeInfo/Speed").gameObject;
        m_originalMode = transform.Find("Bottom/modeInfo/Original").gameObject;
    }

    /// <summary>
    /// Updates the bottom bar for the chosen mode. For any type but Team the team submenu is hidden
    /// first, even when the marker update is skipped. Otherwise all four markers are hidden and the
    /// chosen one is shown. SetPlayerCount then refreshes the toggles and label. A channel version
    /// that differs between local and server opens a popup whose OK restarts the game.
    /// </summary>
    public void SetMatchBtn(FM_MATCH_BTN_TYPE eBtnType)
    {
        //### 하단 대기실 메뉴 처리함수
        if (eBtnType != FM_MATCH_BTN_TYPE.Team)
        {
            if (m_objNewMatchParent != null)
            {
                m_objNewMatchParent.gameObject.SetActive(false);
            }
        }

        // Returns before SetPlayerCount and the version check when any marker is missing, so all
        // three steps depend on CoupleObjSetting having found the markers.
        if (null == m_objSelTwoBtn || null == m_objSelThreeBtn || null == m_objSelCoupleObj || null == m_objSelTeamObj)
        {
            return;
        }

        m_objSelTwoBtn.SetActive(false);
        m_objSelThreeBtn.SetActive(false);
        m_objSelCoupleObj.SetActive(false);
        m_objSelTeamObj.SetActive(false);

        switch (eBtnType)
        {
        case FM_MATCH_BTN_TYPE.Two:
            m_objSelTwoBtn.SetActive(true);
            break;
        case FM_MATCH_BTN_TYPE.Three:
            m_objSelThreeBtn.SetActive(true);
            break;
        case FM_MATCH_BTN_TYPE.Team:
            m_objSelTeamObj.SetActive(true);
            break;
        case FM_MATCH_BTN_TYPE.Couple:
            m_objSelCoupleObj.SetActive(true);
            break;
        }

        SetPlayerCount();

        // Runs on every mode selection, including the replay from LoadRoomInfoAndBTSetting. A
        // version mismatch is therefore reported as soon as the screen restores its saved mode.
        if (Kakao3.nChannelVersion_local != Kakao3.nChannelVersion_server)
        {
            MBBasicBtn1Popup tempPop = MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.check_server_change_patch, true);
            tempPop.m_onBtn0 = () =>
            {
                MBUtil.RestartGame();
            };
        }
    }

	/// <summary>
	/// Ignored while a join is in progress. Selects single play for two and clears the couple flag.
	/// It refreshes the markers, restarts the per-item event icon pass for Single_2 and saves the
	/// choice so the next SetChannel replays it.
	/// </summary>
	public void OnClickedTwo()
    {
        if (ClickJoinRoom) return;

		ePlayType = MB_TYPE_PLAY.SINGLE;
		ePlayers = TYPE_PLAYER.TWO;
        MBGamePlayManager.Instance().IsClinetCouple = false;
		SetMatchBtn(FM_MATCH_BTN_TYPE.Two);

        // 이벤트정보 초기화.
        if (null != channelEventIcon)
        {
            StopCoroutine(channelEventIcon);
        }
        // The previous pass is stopped first, so items are only refreshed for the latest mode.
        channelEventIcon = StartCoroutine(ChannelEventIcon(ChannelItem.GameMode.Single_2));
        // 젤처음에 이벤트 뿌리도록 설정해 둠

        SaveRoomInfo();
    }

    public void OnClickedThree()
    {
        if (ClickJoinRoom) return;

        // During the tutorial's Ready step the tutorial is advanced before the mode changes, so
        // tapping the three-player button also moves the guide forward.
        if(FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Ready &&
           null != m_eventScript)
        {
            m_eventScript.OnClickedBg();
        }

        ePlayType = MB_TYPE_PLAY.SINGLE;
        ePlayers = TYPE_PLAYER.THREE;
        MBGamePlayManager.Instance().IsClinetCouple = false;
        SetMatchBtn(FM_MATCH_BTN_TYPE.Three);

        // 이벤트정보 초기화.
        if (null != channelEventIcon)
        {
            StopCoroutine(channelEventIcon);
        }
        channelEventIcon = StartCoroutine(ChannelEventIcon(ChannelItem.GameMode.Single_3));
        // 젤처음에 이벤트 뿌리도록 설정해 둠
        
        SaveRoomInfo();
    }

    /// <summary>
    /// Selects team play for four. WriteTextGameMode here runs while the previous couple flag is
    /// still set. SetMatchBtn then calls SetPlayerCount, which writes the label again after the
    /// flag is cleared, so the final text is the team label with the vs count.
    /// </summary>
    public void OnClickedTeam()
    {
        if (ClickJoinRoom) return;

        ePlayType = MB_TYPE_PLAY.TEAM;
		ePlayers = TYPE_PLAYER.FOUR;
        WriteTextGameMode();
        MBGamePlayManager.Instance().IsClinetCouple = false;
        SetMatchBtn(FM_MATCH_BTN_TYPE.Team);

        // 이벤트정보 초기화.
        if (null != channelEventIcon)
        {
            StopCoroutine(channelEventIcon);
        }
        channelEventIcon = StartCoroutine(ChannelEventIcon(ChannelItem.GameMode.Team));
        // 젤처음에 이벤트 뿌리도록 설정해 둠
        
        SaveRoomInfo();
    }

    public void OnClickedCouple()
    {
    }

    /// <summary>
    /// Calls SetEventIcon on one channel item per frame. With 8 items the pass spans 8 frames,
    /// which spreads the work over time. m_channelList must not be rebuilt while a pass runs,
    /// because a Dictionary enumerator throws on MoveNext after the collection changes.
    /// </summary>
    IEnumerator ChannelEventIcon(ChannelItem.GameMode mode)
    {
        //### 로딩도중 메모리 소멸 방어코드.무조건 null 체크 합시다.어차피 Dictionary인데.
        if (null != m_channelList)
        {
            //### 이벤트 표시처리 프레임 단위로 소모하도록 변경.
            Dictionary<int, ChannelItem>.Enumerator dicIter = m_channelList.GetEnumerator();
            while (dicIter.MoveNext())
            {
                dicIter.Current.Value.SetEventIcon(mode, m_kakaoParameters);
                yield return null;
            }
        }
        yield break;
    }

	// Use this for initialization
	protected void Start()
    {
        //옵션에 설정해주는 것 말고는 사용하지 않음 TCP에서 버튼 누른걸 알아보려고 사용했다가 SetMatchBtn으로 바뀌면서 사용하지 않으나 주석을 삭제하기가 막막함...
        if (null != m_makeRoomBtnoff)
        {
            // Start sets the make-room button sprites and snaps their sizes. It hides the
            // three-player effect and the money info panel, shows the buy-in setting panel, then
            // does the real setup in SetChannel. m_makeRoomBtnoff, m_makeRoomBtnOn,
            // m_objthreeBtnEffect and the money panels must be assigned in the Inspector.
            m_makeRoomBtnoff.spriteName = "txt_start_friends_02_off";
        }
        
        if (null != m_makeRoomBtnOn)
        {
            m_makeRoomBtnOn.spriteName = "txt_start_friends_02";
        }

        MBWidgetUtil.SetDimensionSizeSnap(m_makeRoomBtnoff.gameObject);
        MBWidgetUtil.SetDimensionSizeSnap(m_makeRoomBtnOn.gameObject);

        m_objthreeBtnEffect.SetActive(false);
        m_objMoneyInfo.SetActive(false);
        m_objMoneySetting.SetActive(true);

        SetChannel();
    }

    /// <summary>
    /// Recomputed on every SetChannel and passed to each ChannelItem.Init, so items created by
    /// CreateChannelListItem carry the event state of that call.
    /// </summary>
    bool m_bEventDate = false;
    /// <summary>
    /// Loaded once per instance on the first SetChannel, then passed to every ChannelItem.Init and
    /// ChannelEventIcon pass.
    /// </summary>
    KakaoOptionParam m_kakaoParameters = null;
    /// <summary>
    /// Builds the whole screen and returns early when the main frame is missing. The order matters:
    /// CoupleObjSetting finds m_objCoupleParent before SetGameModeEvent searches under it. The
    /// channel list is built before tutorial and popup handling, and OnToggleSingleGame resets the
    /// mode before LoadRoomInfoAndBTSetting restores the saved one at the end.
    /// </summary>
    public void SetChannel()
    {
        // 하단의 개인전/선패전/단체전 중 무엇인지를 기존의 람다 함수로 처리하지않고 버튼에 이벤트 정보를 붙여서 직접 처리
        if (null == MBGlobal.Instance().m_MainFrame)
        {
            return;
        }

        //### 20170922 변경됨 스페셜 이벤트 시간인지 확인 여부와 이벤트 데이터도 초기 한번만 수행.
        m_bEventDate = MBUtil.IsKaKaoEventTimeForEvent((eKaKaoEventType)(MBGlobal.Instance().IsSpeed == true ? eKaKaoEventType.FMSpeed_UI_General : eKaKaoEventType.FMNormal_UI_General));
        if(null == m_kakaoParameters)
        { 
            m_kakaoParameters = MBUtil.GetKakaoParamsForEvent((eKaKaoEventType)(MBGlobal.Instance().IsSpeed == true ? eKaKaoEventType.FMSpeed_UI_General : eKaKaoEventType.FMNormal_UI_General));
        }
        // Must come before SetGameModeEvent, which calls Find on m_objCoupleParent.
        CoupleObjSetting();

        SetGameModeEvent();

        int nChoice = PlayerPrefs.GetInt("choiceRoom", 1);

        if (MBTutorialManager.Instance().IsChannelTutorial)
		{
            //### ChannelTutorial Disable.무조건 Destroy 실행함.
			MBTutorialManager.Instance().ProcessCurrentTutorial();
		}

		if (MBGlobal.Instance().m_objCharacterUi != null)
		{
			MBGlobal.Instance().m_objCharacterUi.Idle();
		}

		// Only created when null and not cleared here, so entries from earlier runs stay unless
		// UpdateChannelOpen cleared them.
		if (m_listOpenPossible == null)
			m_listOpenPossible = new List<int>();

		MBChessManManager.Instance().InitRoomInfo();
        
        // SortingChannelList fills the buffer and SetPossibleChannel derives the open IDs and
        // m_nPossibleMaxChannel from it. CreateChannelListItem then needs both to set each item's
        // open state and pick the centre item.
        SortingChannelList();
        SetPossibleChannel();
        CreateChannelListItem();
        OnToggleSingleGame();

        //게이지 정보 로딩
        SetPlayerCount();

        // Captured here, before the tutorial steps below reparent the fast-start button, so
        // ChangeLayerTuto can restore it.
        m_objTutoOriParent = m_objFastStart.transform.parent.gameObject;

        if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
        {
            Scene012WaitRoom waitroomInstance = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;

            if (null != waitroomInstance)
            {
                if (WAIT_ROOM_MODE.eWaitRoom == waitroomInstance.m_eState)
                {
                    // The tutorial guide is created only during the Ready step, and only when the
                    // wait room is in its idle eWaitRoom state. The balloon chain below runs
                    // Scene011_0 to Scene011_8 in order, with a one-second delay per step.
                    if (FM_Main_Tuto_Step.Ready == FMMenuTutorialData.Instance().GetTutorialStep())
                    {
                        objEventGuide = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_COMMON_PATH + "FMMenuTutoGuide_new", gameObject, true, 1);
                        MBUtil.SetLayerIncludeChild(objEventGuide, (int)GameLayer.UI);
                        m_eventScript = objEventGuide.GetComponent<FMMenuTutorial>();

						float delayTime = 1f;

                        m_eventScript.StartTitleBalloon(FM_MENU_TUTOBALLOON.Scene011_0,
                                                        0.8f, null, new Vector3(0, 0, 0), MBText.tutorial_menu_channel_center_new2, true, false, 3.0f,
                                                        UIBasicSprite.Flip.Nothing);
                        m_eventScript.SetAutoNextStep(FM_MENU_TUTOBALLOON.Scene011_1, EventTutoBalloonType.RightDown, null, new Vector3(458, 134, 0), MBText.tutorial_menu_channel_left1_new2, false, false, delayTime, UIBasicSprite.Flip.Horizontally, 0.5f, true, null, new Vector3(-9f, -179f, 0f));
                        m_eventScript.SetTouchNextStep(FM_MENU_TUTOBALLOON.Scene011_2, EventTutoBalloonType.RightDown, null, new Vector3(458, 134, 0), MBText.tutorial_menu_channel_left2_new2, false, false, delayTime, UIBasicSprite.Flip.Horizontally, 0.5f, null, new Vector3(-9f, -179f, 0), Vector3.zero, false);
                        m_eventScript.SetTouchNextStep(FM_MENU_TUTOBALLOON.Scene011_3, EventTutoBalloonType.RightDown, null, new Vector3(157, 171.0f, 0), MBText.tutorial_menu_channel_right1_new2, false, false, delayTime, UIBasicSprite.Flip.Vertically, 0.5f, null, Vector3.zero, new Vector3(-248f, 10f, 9f), false);
                        m_eventScript.SetTouchNextStep(FM_MENU_TUTOBALLOON.Scene011_4, EventTutoBalloonType.RightDown, null, new Vector3(157, 171.0f, 0), MBText.tutorial_menu_channel_right2_new2, true, true, delayTime, UIBasicSprite.Flip.Vertically, 0.5f, null, Vector3.zero, new Vector3(-248f, 10f, 9f), false);
                        m_eventScript.SetTouchNextStep(FM_MENU_TUTOBALLOON.Scene011_5, EventTutoBalloonType.RightDown, null, new Vector3(458, 134, 0), MBText.tutorial_menu_channel_btn_new2, false, false, delayTime, UIBasicSprite.Flip.Horizontally, 0.5f, null, Vector3.zero, new Vector3(-268f, 16f, 0f), true);
                        m_eventScript.SetTouchNextStep(FM_MENU_TUTOBALLOON.Scene011_6, EventTutoBalloonType.RightDown, waitroomInstance.m_objTutorialEffectForChannel, new Vector3(-100, 170, 0), MBText.tutorial_menu_channel_friend_new2, false, false, delayTime, UIBasicSprite.Flip.Horizontally, 0.5f, null, Vector3.zero, Vector3.zero, false);
                        m_eventScript.SetTouchNextStep(FM_MENU_TUTOBALLOON.Scene011_7, EventTutoBalloonType.RightDown, waitroomInstance.m_objTutorialEffectForChannel, new Vector3(200, 170, 0), MBText.tutorial_menu_channel_fast_new2, false, false, delayTime, UIBasicSprite.Flip.Horizontally, 0.5f, null, Vector3.zero, Vector3.zero, false);
                        // The last step's callback switches on the wait room's channel tutorial
                        // effect when that balloon is reached.
                        m_eventScript.SetTouchNextStep(FM_MENU_TUTOBALLOON.Scene011_8, EventTutoBalloonType.RightDown, waitroomInstance.m_objTutorialEffectForChannel, new Vector3(200, 170, 0), MBText.tutorial_menu_channel_fast_btn_new2, true, true, delayTime, UIBasicSprite.Flip.Horizontally, 0.5f, () =>
                        {waitroomInstance.m_objTutorialEffectForChannel.SetActive(true);}
                        , new Vector3(-9f, -179f, 0), Vector3.zero, false);
                    }
                }
            }
        }

        //### 최초접속이 아닐경우 팝업 컨트롤.
        StartCoroutine(OnStart());

        m_bLockBackkey = false;

        // 게임모드별 선택이 남도록 만들어줌(튜토리얼 진행 이후에 해야 평야 계산이 맞게 됨)
        LoadRoomInfoAndBTSetting();
        // Both objects were found in CoupleObjSetting earlier in this call.
        m_speedMode.SetActive(MBGlobal.Instance().IsSpeed);
        m_originalMode.SetActive(!MBGlobal.Instance().IsSpeed);
    }

	// Check BuyInSetting
	IEnumerator OnStart()
	{
        // OnStart runs the entry popup chain in strict order, waiting for each popup to close:
        // restore item check, channel-change or channel-up popups, FlowSafeMoney, refill,
        // achievement, then the mode guide banner. RefreshInfoUI runs between stages because
        // purchases and buy-in can change the money labels.
        RefreshInfoUI();

        bool isPurchase = false;

        // The total charge falls back to the basic charge quantity when it is 0. Near the end, the
        // refill popup compares game money against this value.
        double nBasicCharge = MBDesignData.refillMoneyResetData.game_money_charge_total;
        if (0 == nBasicCharge) nBasicCharge = MBDesignData.refillMoneyResetData.game_money_basic_charge_quantity;
        // The restore check runs only until bViewRestorePopup is set. Both the suppressed case and
        // the shown case set that global flag, so the HTTP check is skipped on later entries.
        if (false == MBGlobal.Instance().bViewRestorePopup)
        {
            Popup_ChannelRestore popup_restore = null;
			Popup_ChannelRestore_2 popup_restore_2 = null;
            MBBasicBtn1Popup popup_none_purchase = null;

            // The popup references are assigned inside this callback. The wait loops below only
            // see popups that the callback created before this request coroutine finished.
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncAllInCareItemCheck(
                new NetResponse((NetResponse result) =>
                {
                    if (result.isSuccess())
                    {
                        // Uses the first available item ID, or 0 when the list is empty or null.
                        // With 0 no popup is shown.
                        int nItemID = 0;
                        if (null != MBUserInfo.Instance.m_infoAllInCareItem.available_item_list && MBUserInfo.Instance.m_infoAllInCareItem.available_item_list.Count > 0)
                        {
                            nItemID = MBUserInfo.Instance.m_infoAllInCareItem.available_item_list[0];
                        }

                        double flowerTime = MBUserInfo.Instance.m_allInCareTimeStamp;
                        // Per-user record of the last popup, stored as "itemID/timestamp".
                        string strPopCode = PlayerPrefs.GetString(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "FuncAllInCareItemCheck"));

                        Debug.Log(string.Format("# FuncAllInCareCheck Load: {0}", strPopCode));

                        // The popup is suppressed only when the saved item is positive, its saved
                        // timestamp is non-zero, it matches the current item, and the server
                        // timestamp is strictly lower. Example: saved "5/200", server item 5 at
                        // time 150 suppresses the popup and saves "5/150". Server time 200 or 250,
                        // or a different item, leaves bNewPopup true.
                        bool bNewPopup = true;
                        if (false == string.IsNullOrEmpty(strPopCode))
                        {
                            string[] sData1 = strPopCode.Split(new char[] { '/' });
                            if (2 == sData1.Length)
                            {
                                int localItem = System.Convert.ToInt32(sData1[0]);
                                double localTimeStamp = System.Convert.ToDouble(sData1[1]);
                                if (localItem > 0 && 0 != localTimeStamp && nItemID == localItem && flowerTime < localTimeStamp)
                                {
                                    bNewPopup = false;
                                    MBGlobal.Instance().bViewRestorePopup = true;
                                    PlayerPrefs.SetString(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "FuncAllInCareItemCheck"), string.Format("{0}/{1}", nItemID, flowerTime));
                                    Debug.Log(string.Format("# FuncAllInCareCheck Save1: {0}", (string.Format("{0}/{1}", nItemID, flowerTime))));
                                }
                            }
                        }

                        if (true == bNewPopup)
                        {
                            if (0 < nItemID && 0 != flowerTime)
                            {
								// Exactly two shop items use the two-item restore popup. Any other
								// count uses the first item with the single-item popup, so
								// list_shop_item must hold at least one entry there.
								if(MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item.Count == 2)
								{
									List<MBShopItem> temp_List = MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item;

									// The callback refreshes user info with a channel update and
									// records whether the player bought the item. If not, it opens
									// an info popup that names the item.
									popup_restore_2 = MBUIStateManager.Instance.PushPopupChannelRestore_2(temp_List, MBUserInfo.Instance.m_infoAllInCareItem.lasted_bankrup_channel, (bool purchase) =>
									   {
										   StartCoroutine(BannedRefreshUserInfo(true));
										   isPurchase = purchase;

										   if (!isPurchase)
										   {
											   popup_none_purchase = MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, string.Format(MBText.popup_recovery_time_buy, popup_restore_2.GetTitle()), true);
										   }
									   });
								}
								else
								{
									MBShopItem item = MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item[0];

									popup_restore = MBUIStateManager.Instance.PushPopupChannelRestore(item, MBUserInfo.Instance.m_infoAllInCareItem.lasted_bankrup_channel, (bool purchase) =>
									{
										StartCoroutine(BannedRefreshUserInfo(true));
										isPurchase = purchase;

										if (!isPurchase)
										{
											popup_none_purchase = MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, string.Format(MBText.popup_recovery_time_buy, item.sName), true);
										}
									});
								}

                                if (null != popup_restore)
                                {
                                    // Raising the panel to depth 220 makes NGUI draw the restore
                                    // popup above panels with a lower depth.
                                    popup_restore.GetComponent<UIPanel>().depth = 220;
                                }
								if (null != popup_restore_2)
								{
									popup_restore_2.GetComponent<UIPanel>().depth = 220;
								}

                                // Marks the popup as seen for this session and saves the current
                                // "itemID/timestamp", which the suppression check above compares
                                // against next time.
                                MBGlobal.Instance().bViewRestorePopup = true;
                                PlayerPrefs.SetString(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "FuncAllInCareItemCheck"), string.Format("{0}/{1}", nItemID, flowerTime));
                                Debug.Log(string.Format("# FuncAllInCareCheck Save2: {0}", (string.Format("{0}/{1}", nItemID, flowerTime))));
                            }
                        }
                    }
                })));

            // Each wait loop ends when the popup is inactive or destroyed. Unity's overloaded
            // equality treats a destroyed component as null.
            if (null != popup_restore)
            {
                while (null != popup_restore && popup_restore.gameObject.activeInHierarchy)
                {
                    yield return null;
                }
            }
			if(null != popup_restore_2)
			{
				while(null != popup_restore_2 && popup_restore_2.gameObject.activeInHierarchy)
				{
					yield return null;
				}
			}
            if (null != popup_none_purchase)
            {
                while (null != popup_none_purchase && popup_none_purchase.gameObject.activeInHierarchy)
                {
                    yield return null;
                }
            }
        }

        // Starts true and is cleared by a purchase, by a channel-change popup, or by the
        // mode-specific exclusions below. Only when it is still true does the local channel-up
        // check further down run.
        bool bCheckChannelUp = true;
        // After a purchase the scene's channel-change flag is cleared, the restore button hidden,
        // the stored time values reset, and the saved record emptied. The next check then starts
        // from nothing.
        if (true == isPurchase)
        {
            MBSceneManager.Instance().m_bChannelChange = false;
            bCheckChannelUp = false;
            m_allInCare24.ShowAllInCareButton(false, string.Empty);

            MBUserInfo.Instance.m_allInCareTimeStamp = 0;
            MBUserInfo.Instance.m_allInCareReceiveTime = System.DateTime.MinValue;
            PlayerPrefs.SetString(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "FuncAllInCareItemCheck"), string.Empty);
            Debug.Log(string.Format("# FuncAllInCareCheck Save3: 0/0"));
        }
        else if (null != m_allInCare24)
        {
            // The restore button is shown only when all of these hold: the first available item ID
            // is positive, the timestamp is non-zero and the receive time has been set.
            if (MBUserInfo.Instance.m_infoAllInCareItem != null && 
                null != MBUserInfo.Instance.m_infoAllInCareItem.available_item_list && 
                MBUserInfo.Instance.m_infoAllInCareItem.available_item_list.Count > 0 && 
                MBUserInfo.Instance.m_infoAllInCareItem.available_item_list[0] > 0 && 
                0 != MBUserInfo.Instance.m_allInCareTimeStamp &&
                MBUserInfo.Instance.m_allInCareReceiveTime != System.DateTime.MinValue)
            {
                if(null != MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item && MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item.Count > 0)
                {
                    MBShopItem sItem = MBUserInfo.Instance.m_infoAllInCareItem.list_shop_item[0];
                    string sName = string.Empty;
                    // The fifteen listed item IDs use their own MBText entries. Any other ID falls
                    // back to the shop item's own name.
                    switch(sItem.nID)
                    {
                        //### Local Text My Need 마요
                        case 13801: sName = MBText.popup_recovery_channel_13801; break;
                        case 13802: sName = MBText.popup_recovery_channel_13802; break;
                        case 13803: sName = MBText.popup_recovery_channel_13803; break;
                        case 13804: sName = MBText.popup_recovery_channel_13804; break;
                        case 13805: sName = MBText.popup_recovery_channel_13805; break;
                        case 13806: sName = MBText.popup_recovery_channel_13806; break;
                        case 13807: sName = MBText.popup_recovery_channel_13807; break;
                        case 13808: sName = MBText.popup_recovery_channel_13808; break;
                        case 13809: sName = MBText.popup_recovery_channel_13809; break;
                        case 13810: sName = MBText.popup_recovery_channel_13810; break;
                        case 13811: sName = MBText.popup_recovery_channel_13811; break;
                        case 13812: sName = MBText.popup_recovery_channel_13812; break;
                        case 13813: sName = MBText.popup_recovery_channel_13813; break;
                        case 13814: sName = MBText.popup_recovery_channel_13814; break;
                        case 13815: sName = MBText.popup_recovery_channel_13815; break;
                        default: sName = sItem.sName; break;
                    }

                    m_allInCare24.ShowAllInCareButton(true, sName);
                }
                else
                {
                    m_allInCare24.ShowAllInCareButton(false, string.Empty);
                }
            }
            else
            {
                m_allInCare24.ShowAllInCareButton(false, string.Empty);
            }
        }

        // 도전권 갱신
        RefreshInfoUI();

        // The top open channel, the server's best and the locally saved best are all read for the
        // current mode. Speed and normal mode keep separate PlayerPrefs keys.
        int TopOpenChannel = 0;
        int nOpenBestChannelFromServer = 0;
        int nOpenBestChannelLocal = 0;

        if (MBGlobal.Instance().IsSpeed)
        {
            TopOpenChannel = MBGamePlayManager.Instance().GetTopOpenChannel_Speed();
            nOpenBestChannelFromServer = MBUserInfo.Instance.nOpen_Best_Channel_Speed;
            nOpenBestChannelLocal = PlayerPrefs.GetInt("OpenBestChannelLocal_Speed", 0);
        }
        else
        {
            TopOpenChannel = MBGamePlayManager.Instance().GetTopOpenChannel();
            nOpenBestChannelFromServer = MBUserInfo.Instance.nOpen_Best_Channel;
            nOpenBestChannelLocal = PlayerPrefs.GetInt("OpenBestChannelLocal", 0);
        }

        // This path runs only when the scene manager flagged a channel change and a top channel
        // exists. It compares against the shared OpenBestChannel key, not the per-mode keys read
        // above.
        if (MBSceneManager.Instance().m_bChannelChange)
        {
            Popup_ChannelChange popup_change = null;

            if(0 != TopOpenChannel)
            {
                MBSceneManager.Instance().m_bChannelChange = false;

                //### 로그인 시점에서 채널 UP되었을땐 로컬 최대 갱신을 여기서로 옮김.
                //### 원인: 게임중이라도 금액이 올라간 상황이라면 OPEN되기 때문에, 튜토리얼 이전에는 결국 로컬이 갱신되지 않는 문제 발생
                int nLocalOpenBestChannel = PlayerPrefs.GetInt("OpenBestChannel", 0);
                // Example: saved 3 and server 5 stores 5, opens the change popup for
                // TopOpenChannel and skips the second check. When the server value is not higher,
                // no popup opens and the second check may still run.
                if (nOpenBestChannelFromServer > nLocalOpenBestChannel)
                {
                    PlayerPrefs.SetInt("OpenBestChannel", nOpenBestChannelFromServer);
                    popup_change = MBUIStateManager.Instance.PushPopupChannelChange(true, TopOpenChannel);
                    bCheckChannelUp = false;
                }
            }
            
            if (null != popup_change)
            {
                while (null != popup_change && popup_change.gameObject.activeInHierarchy)
                {
                    yield return null;
                }
            }
        }

        // The popup is also skipped while the wait room is not idle or while the mode's guide
        // banner would open. In those cases OnStart shows the banner later instead.
        if (true == bCheckChannelUp)
        {
            if (true == MBGlobal.Instance().IsSpeed)
            {
                //### 떴다방의 경우 1부로 직행시 연출제외
                if(1 == TopOpenChannel)
                {
                    bCheckChannelUp = false;
                }
                else
                {
                    // 게임중일때는 연출 제외
                    Scene012WaitRoom waitInstance = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
                    if (null != waitInstance)
                    {
                        if (WAIT_ROOM_MODE.eWaitRoom != waitInstance.m_eState)
                        {
                            bCheckChannelUp = false;
                        }
                    }

                    if (SpeedModeGuide.IsPossibleOpen() == true)
                    {
                        bCheckChannelUp = false;
                    }
                }                
            }
            else
            {
                //### 1부로 직행시 연출제외
                if(2 == TopOpenChannel)
                {
                    bCheckChannelUp = false;
                }
                else
                {
                    // 게임중일때는 연출 제외
                    Scene012WaitRoom waitInstance = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
                    if (null != waitInstance)
                    {
                        if (WAIT_ROOM_MODE.eWaitRoom != waitInstance.m_eState)
                        {
                            bCheckChannelUp = false;
                        }
                    }

                    if (FMCoupleGuide.IsPossible() == true)
                    {
                        bCheckChannelUp = false;
                    }
                }
            }
        }

		// Compares the larger of the server and local bests with the top open channel. Example:
		// server 3, local 4, top 5 saves 5 under the mode's key, sets m_bGradeUp and plays the
		// open popup; a top of 4 does nothing. The scene flag is cleared even when no popup plays.
		if (true == bCheckChannelUp)
		{
			MBSceneManager.Instance().m_bChannelChange = false;

            //### 게임 도중 바닥 승급 시켜 놓고 혼자 시간안에 못넘어 갔을경우 대비
            // 서버가 갱신되지 않고 무시하는 경우가 있을 수 있어서 추가. 그렇게 되면 알림팝업 없이 넘어가고 로컬 값도 저장이 안됨.
            int nSaveOpenBestChannel = nOpenBestChannelFromServer > nOpenBestChannelLocal ? nOpenBestChannelFromServer : nOpenBestChannelLocal;
            if (nSaveOpenBestChannel < TopOpenChannel)
            {
                if (MBGlobal.Instance().IsSpeed)
                {
                    PlayerPrefs.SetInt("OpenBestChannelLocal_Speed", TopOpenChannel);
                }
                else
                {
                    PlayerPrefs.SetInt("OpenBestChannelLocal", TopOpenChannel);
                }
                MBGamePlayManager.Instance().m_bGradeUp = true;

                // 채널 오픈 연출
                Popup_ChannelChange popup_change = MBUIStateManager.Instance.PushPopupChannelChange(true, TopOpenChannel);
                if (null != popup_change)
                {
                    while (null != popup_change && popup_change.gameObject.activeInHierarchy)
                    {
                        yield return null;
                    }
                }
            }
        }

        RefreshInfoUI();

        // True only when the wait room is idle and not already exiting. FlowSafeMoney then checks
        // money locally instead of asking the server.
        bool bWaitRoom = false;

        Scene012WaitRoom waitroomInstanceForInfo = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
        if (null != waitroomInstanceForInfo)
        {
            if (WAIT_ROOM_MODE.eWaitRoom == waitroomInstanceForInfo.m_eState)
            {
                if (false == waitroomInstanceForInfo.IsWaitingExitRoom)
                {
                    bWaitRoom = true;
                }
            }
        }

        Debug.Log("### (1)예치금 처리 호출: " + bWaitRoom.ToString());

        //### 예치금 처리 처리도중 기존 채널에 진입하지 않도록 방어.
        yield return StartCoroutine(FlowSafeMoney(false, true, bWaitRoom));

        //### 불필요한 도전권 팝업 출현 방지.
        //### 이벤트와 미션에 이어서 출력함. 팝업출력 조건 체크 도중 미션 띄워지는 문제 방지 
        if(false == isThereAnOpenChannel() && nBasicCharge > MBUserInfo.Instance.dGame_Money && false == MBGlobal.Instance().bViewRefillPopup)
        {
            MBTopInfomation.Instance.onClickedRefillMoney();
        }

        //### 업적미션 완료되지 않은 내용이 있을 때
        if (MBMissionTickerManager.s_ShowGoAchievement_Waitroom)
        {
            MBMissionTickerManager.Instance.ShowGoAchievement();
        }

        RefreshInfoUI();

        // 빠른시작 banner 띄우기
        if (MBGlobal.Instance().IsSpeed)
        {
            // 스피드 가능여부 체크 할 때 기본 정보가 유저 계정에 채워지지 않아 검증에 실패할 수 있어 OpenBestChannelLocal_Speed 로 요청 해준다.
            // 조건 변경 시 SpeedModeGuide.IsPossibleOpen() 이 함수를 수정하자.
            if (SpeedModeGuide.IsPossibleOpen() == true && null == m_speedModeGuidePopup)
            {
                m_speedModeGuidePopup = MBUIStateManager.Instance.PushPopupSpeedModeGuide(true);
            }
        }
        else
        {
            if (FMCoupleGuide.IsPossible() == true && null == m_coupleGuidePopup)
            {
                m_coupleGuidePopup = MBUIStateManager.Instance.PushPopupCoupleGuide();
            }
        }
    }

    /// <summary>
    /// Starts closing whichever buy-in popups are still referenced. FlowSafeMoney's wait loops end
    /// once these popups are inactive or destroyed.
    /// </summary>
    public void CloseFlowSafeMoneyPopups()
    {
        if (null != m_popupGoBuyIn_1)
        {
            m_popupGoBuyIn_1.CloseStart();
        }
        if (null != m_popupGoBuyIn_2)
        {
            m_popupGoBuyIn_2.CloseStart();
        }
        if (null != m_popupBuyIn)
        {
            m_popupBuyIn.CloseStart();
        }
    }

    // 예치금 처리 관련:
    public IEnumerator FlowSafeMoney(bool bRefreshUserInfo = false, bool bRefreshChannelInfo = true, bool bWaitRoom = false)
    {
        // 대기실이라면 진입시점이어서 자금 체크 요청하지않고 갱신된 최신 유저 정보에서 체크함
        if (bWaitRoom)
        {
            // FlowSafeMoney has two branches. In the wait room (bWaitRoom true) it sends no
            // request and uses the current totals. Anywhere else it asks the server for a safe
            // money check. Both branches end by waiting for any buy-in popup this instance holds.
            // bRefreshUserInfo only matters when that server check fails. bRefreshChannelInfo is
            // passed on to BannedRefreshUserInfo.
            Debug.Log("### FlowSafeMoney - 대기실");
            Debug.Log(string.Format("### 바이인 기준 금액:{0} 현재 총 머니:{1}", MBDesignData.m_dStandardBuyInMoney, (MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money)));
            // A go-buy-in popup is considered only when game money plus safe money reaches the
            // standard buy-in amount and m_bWaitRoomBuyIn was set. The flag is cleared right away,
            // and an open dice mission popup is closed first.
            if (MBDesignData.m_dStandardBuyInMoney <= (MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money))
            {
                Debug.Log(string.Format("### 바이인 15억미만에서 15억이상?:{0}", MBUserInfo.Instance.m_bWaitRoomBuyIn));
                if (true == MBUserInfo.Instance.m_bWaitRoomBuyIn)
                {
                    MBUserInfo.Instance.m_bWaitRoomBuyIn = false;

                    Popup_DiceMission dicePop = MBUIStateManager.Instance.GetLoadedPopup(Popup_DiceMission.StateName) as Popup_DiceMission;
                    if (null != dicePop)
                    {
                        dicePop.OnClickClose();
                    }

                    // When m_nKnowBuyIn is 1 it is reset to 0 and the one-button popup is used, so
                    // that popup appears once. Any other value uses the two-button popup.
                    if (1 == MBUserInfo.Instance.m_nKnowBuyIn)
                    {
                        // 한번만 뜨도록 체크
                        MBUserInfo.Instance.m_nKnowBuyIn = 0;

                        if (null == m_popupGoBuyIn_1)
                        {
                            // The popup appears one second later, and only when no earlier popup
                            // of this kind is still referenced.
                            yield return new WaitForSeconds(1f);
                            m_popupGoBuyIn_1 = MBUIStateManager.Instance.PushPopupBasic1Btn(string.Empty, MBText.channel_buy_in_popup_able_text, MBText.channel_buy_in_popup_able_btn, 2, 34, false);
                            // The button exits the room, but only while the wait room is still in
                            // its idle state.
                            m_popupGoBuyIn_1.m_onBtn0 = () =>
                            {
                                if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
                                {
                                    Scene012WaitRoom pSceneWait = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;

                                    if (null != pSceneWait)
                                    {
                                        if (WAIT_ROOM_MODE.eWaitRoom == pSceneWait.m_eState)
                                        {
                                            pSceneWait.SendExitRoom();
                                        }
                                    }
                                }
                            };
                        }
                    }
                    else
                    {
                        // 체크 엑스 처리.
                        if (null == m_popupGoBuyIn_2)
                        {
                            Debug.Log(string.Format("### 한번써본유저 팝업 띄우기."));
                            yield return new WaitForSeconds(1f);
                            m_popupGoBuyIn_2 = MBUIStateManager.Instance.PushPopupBasic2Btn(string.Empty, MBText.channel_buy_in_popup_able_text, MBText.channel_buy_in_popup_able_btn, MBText.button_Cancel, true);
                            // Setting m_bOpenBuyIn before exiting makes the next channel-side
                            // FlowSafeMoney open the buy-in popup.
                            m_popupGoBuyIn_2.m_onBtn0 = () =>
                            {
                                if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
                                {
                                    Scene012WaitRoom pSceneWait = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;

                                    if (null != pSceneWait)
                                    {
                                        if (WAIT_ROOM_MODE.eWaitRoom == pSceneWait.m_eState)
                                        {
                                            // 이 플래그와 실제 바이인 수행(OnSafeMoney())이 합쳐지면 허점이 생길수있으니(진입채널 충돌 문제) 방어 코드를 넣어둠
                                            m_bOpenBuyIn = true;
                                            pSceneWait.SendExitRoom();
                                        }
                                    }
                                }
                            };
                            // The second button, labelled with the cancel text, sends a 100
                            // percent game money request. On success it clears the know flag and
                            // the pending money-change notice, shows a two-second toast and the
                            // notice background. User info is refreshed whether the request
                            // succeeded or not.
                            m_popupGoBuyIn_2.m_onBtn1 = () =>
                            {
                                MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncGameMoneyPercent(100,
                                    new NetResponse((NetResponse result_2) =>
                                    {
                                        Debug.Log("## BUY-IN, 결과도착.");
                                        if (result_2.isSuccess())
                                        {
                                            MBUserInfo.Instance.m_nKnowBuyIn = 0;
                                            if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
                                            {
                                                Scene012WaitRoom pSceneWait = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;

                                                if (null != pSceneWait)
                                                {
                                                    MBUserInfo.Instance.m_bChangeGameMoney = false; // 바로 수행하니 갱신 알림 제거

                                                    // 처리 결과 여기서 바로 보여줌:
                                                    pSceneWait.AlertBuyIn(2f, MBText.channel_buy_in_toast_popup_auto);

                                                    if (null != pSceneWait.m_objChannel)
                                                    {
                                                        pSceneWait.m_objChannel.m_objChangeNtf.SetActive(true);
                                                    }
                                                }
                                            }
                                        }

                                        StartCoroutine(BannedRefreshUserInfo());
                                    })));
                            };
                        }
                    }
                }
            }
            // Cleared after the wait room branch even when no popup was shown, so the buy-in
            // prompt waits for the next time the flag is set.
            MBUserInfo.Instance.m_bWaitRoomBuyIn = false;
            Scene012WaitRoom.m_bRewait = false;
        }
        else
        {
            // 채널에서는 자금 요청 처리를 수행
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncGameSafeMoneyCheck(
                new NetResponse((NetResponse result) =>
                {
                    if (result.isSuccess())
                    {
                        Debug.Log("### FlowSafeMoney - 채널");
                        // 알림처리
                        // 15이하에서 15이상
                        if (MBDesignData.m_dStandardBuyInMoney > (MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money))
                        {
                            if (0 == MBUserInfo.Instance.m_nKnowBuyIn && 0 < MBUserInfo.Instance.dGame_Safe_Money)
                            {
                                if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
                                {
                                    Scene012WaitRoom pSceneWait = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;

                                    if (null != pSceneWait)
                                    {
                                        MBUserInfo.Instance.m_bChangeGameMoney = false; // 대기실에 아직 있으므로 처리 결과가 보이지 않도록 처리
                                        if (null != pSceneWait.m_objChannel)
                                        {
                                            pSceneWait.m_objChannel.m_objChangeNtf.SetActive(true);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            Debug.Log("### BUY-IN, 플래그로 열기?:" + m_bOpenBuyIn);
                            // 플래그 체크해서 예치금 -> 시드머니 바이인 띄우기
                            if (true == m_bOpenBuyIn || (1 == MBUserInfo.Instance.m_nKnowBuyIn && FM_Main_Tuto_Step.Max == FMMenuTutorialData.Instance().GetTutorialStep()))
                            {
                                m_bOpenBuyIn = false;
                                m_popupBuyIn = MBUIStateManager.Instance.PushPopupBuyIn();
                            }
                        }

                        // Refreshes user info after every successful check. When
                        // bRefreshChannelInfo is true this can also re-open channels through
                        // UpdateChannelOpen.
                        StartCoroutine(BannedRefreshUserInfo(bRefreshChannelInfo));

                        // m_bChangeGameMoney is a one-shot: the first successful check after a
                        // money change shows the notice and clears it.
                        if (true == MBUserInfo.Instance.m_bChangeGameMoney)
                        {
                            MBUserInfo.Instance.m_bChangeGameMoney = false; // 한번용

                            if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
                            {
                                Scene012WaitRoom pSceneWait = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;

                                if (null != pSceneWait)
                                {
                                    if (null != pSceneWait.m_objChannel)
                                    {
                                        pSceneWait.m_objChannel.m_objChangeNtf.SetActive(true);
                                    }
                                }
                            }
                        }
                        MBUserInfo.Instance.m_bWaitRoomBuyIn = false;
                        Scene012WaitRoom.m_bRewait = false;
                    }
                    else
                    {
                        // On failure, user info is refreshed only when the caller asked for it.
                        // OnSafeMoney asks; the entry flow from OnStart does not.
                        if (true == bRefreshUserInfo)
                        {
                            StartCoroutine(BannedRefreshUserInfo(bRefreshChannelInfo));
                        }
                    }
                })));
        }

        // The waits use the fields, not locals, so a popup opened by an earlier run that is still
        // open also holds this run until it closes.
        if (null != m_popupGoBuyIn_1)
        {
            while (null != m_popupGoBuyIn_1 && m_popupGoBuyIn_1.gameObject.activeInHierarchy)
            {
                yield return null;
            }
        }

        if (null != m_popupGoBuyIn_2)
        {
            while (null != m_popupGoBuyIn_2 && m_popupGoBuyIn_2.gameObject.activeInHierarchy)
            {
                yield return null;
            }
        }

        if (null != m_popupBuyIn)
        {
            while (null != m_popupBuyIn && m_popupBuyIn.gameObject.activeInHierarchy)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Only the couple guide is closed here. The speed mode guide has no matching close call.
    /// </summary>
    public void CloseGuidePopup()
    {
        if (null != m_coupleGuidePopup)
        {
            m_coupleGuidePopup.CloseStart();
        }
    }

    //떴다방 채널 배너
    public void OnClickedSpeedModeGuide()
    {
        // Opens the speed mode guide on demand, with false where OnStart passes true. It opens
        // only in speed mode and only while no guide is referenced.
        if (null == m_speedModeGuidePopup)
        {
            if (true == MBGlobal.Instance().IsSpeed)
            {
                m_speedModeGuidePopup = MBUIStateManager.Instance.PushPopupSpeedModeGuide(false);
            }
        }
    }

    /// <summary>
    /// Refreshes user info with the default channel update.
    /// </summary>
    public void OnBannedRefreshUserInfo()
    {
        StartCoroutine(BannedRefreshUserInfo());
    }

    /// <summary>
    /// Runs the server-side branch of FlowSafeMoney with a user info refresh even if the check
    /// fails.
    /// </summary>
    public void OnSafeMoney()
    {
        Debug.Log("### (2)예치금 처리 호출: false");
        StartCoroutine(FlowSafeMoney(true));
    }

    /// <summary>
    /// Waits for the user info request, then refreshes the top money display when both UI
    /// singletons exist. With bChannelUpdate true, channel availability is recomputed only when the
    /// wait room scene is current but not in its idle state.
    /// </summary>
    IEnumerator BannedRefreshUserInfo(bool bChannelUpdate = true)
    {
        yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo());
        if (null != MBCommonUIManager.Instance && null != MBTopInfomation.Instance)
        {
            MBTopInfomation.Instance.RefreshMoney();
        }

        if (true == bChannelUpdate)
        {
            if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
            {
                Scene012WaitRoom pSceneWait = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;

                if (null != pSceneWait)
                {
                    if (WAIT_ROOM_MODE.eWaitRoom != pSceneWait.m_eState)
                    {
                        UpdateChannelOpen();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves tutorial objects between parents for each balloon step. The call that restores
    /// m_objFastStart under m_objTutoOriParent shows that MBUtil.ChangeParent takes the new parent
    /// first. Balloon positions are set after reparenting, so they are local to the new parent.
    /// Steps not listed, and Null, do nothing.
    /// </summary>
    public void ChangeLayerTuto(bool bChange, FM_MENU_TUTOBALLOON eBalloonType = FM_MENU_TUTOBALLOON.Null, GameObject objBalloon = null)
    {
        switch (eBalloonType)
        {
        case FM_MENU_TUTOBALLOON.Scene011_1:
            if(null != objBalloon)
            {
                MBUtil.ChangeParent(m_objSettingBtn, objBalloon);
                objBalloon.transform.localPosition = new Vector3(573, 134, 0);
            }
            break;
        case FM_MENU_TUTOBALLOON.Scene011_2:
            if(null != objBalloon)
            {
                objBalloon.transform.localPosition = new Vector3(573, 134, 0);
            }
            break;
        case FM_MENU_TUTOBALLOON.Scene011_3:
            if(null != objBalloon)
            {
                MBUtil.ChangeParent(m_objThreeBtn, objBalloon);
                objBalloon.transform.localPosition = new Vector3(157, 171, 0);
            }
            break;
        case FM_MENU_TUTOBALLOON.Scene011_4:
            // Scene011_4 has no null check, so a balloon object must be passed for this step.
            objBalloon.transform.localPosition = new Vector3(157, 171, 0);
            m_objthreeBtnEffect.SetActive(true);
            MBUtil.ChangeParent(objEventGuide, m_objThreeBtn, true);
            break;
        // Scene011_5 turns the effect off, returns the three-player button to its own parent,
        // places the balloon under fast-start, and remembers the balloon for Scene011_8.
        case FM_MENU_TUTOBALLOON.Scene011_5:
            m_objthreeBtnEffect.SetActive(false);
            MBUtil.ChangeParent(m_objThreeBtnParent, m_objThreeBtn, true);
            MBUtil.ChangeParent(m_objFastStart, objBalloon, true);
            m_objTempBalloon = objBalloon;
            objBalloon.transform.localPosition = new Vector3(10, 173, 0);
            break;
        // With bChange true, fast-start goes under the guide. With false, fast-start goes back
        // under its original parent and the remembered balloon returns under the guide.
        // StartJoinRoom and OnClickedDirectStart use the false form to undo the tutorial layout.
        case FM_MENU_TUTOBALLOON.Scene011_8:
            if(null != objEventGuide)
            {
                if(true == bChange)
                {
                    MBUtil.ChangeParent(objEventGuide, m_objFastStart, true);
                }
                else
                {
                    if(null != m_objTutoOriParent)
                    {
                        MBUtil.ChangeParent(m_objTutoOriParent, m_objFastStart, true);
                        if(null != m_objTempBalloon)
                        {
                            MBUtil.ChangeParent(objEventGuide, m_objTempBalloon, true);
                        }
                    }
                }
            }
            break;
        }
    }

	#region PRIVATE_METHOD

    /// <summary>
    /// Each enable hides the team submenu, unlocks the back key, subscribes RefreshInfoUI to money
    /// changes, starts the menu BGM only if another track is playing, refreshes money, re-enables
    /// the grid, resets all TCP join state and hides the money-change notice.
    /// </summary>
    private void OnEnable()
    {
        if (null != m_objNewMatchParent)
        {
            m_objNewMatchParent.SetActive(false);
        }

        m_bLockBackkey = false;

        if (MBTopInfomation.Instance != null)
        {
            // Paired with the removal in OnDisable. Delegate removal matches on target and method,
            // so the new delegate instance there removes this subscription.
            MBTopInfomation.Instance.m_onMoneyChangeDelegate += new MBTopInfomation.onChangeDel(RefreshInfoUI);
            MBTopInfomation.Instance.SetType(MBTopInfomation.eType.kAll);
        }

        if (MBSoundManager.Instance().CurPlayBGMSoundName != "BGM_main_menu")
        {
            MBSoundManager.Instance().PlayBGMInitailSound("BGM_main_menu", 0.4f);
        }

        if (null != MBCommonUIManager.Instance && null != MBTopInfomation.Instance)
        {
            MBTopInfomation.Instance.RefreshMoney();
        }

        m_uiGrid.enabled = true;
        // Resets ClickJoinRoom and the timers so a screen re-enabled after a join attempt accepts
        // input again.
        TcpConnectInit();

        m_objChangeNtf.SetActive(false);
    }
    /// <summary>
    /// Unsubscribes so a disabled screen no longer receives money-change callbacks.
    /// </summary>
    private void OnDisable()
    {
        if (null != MBTopInfomation.Instance)
        {
            MBTopInfomation.Instance.m_onMoneyChangeDelegate -= new MBTopInfomation.onChangeDel(RefreshInfoUI);
        }
    }

	/// <summary>
	/// Sets the event icon on each mode button and the VIP markers. The icon transforms are found
	/// under m_objCoupleParent, so CoupleObjSetting must have found it first. Eight day events are
	/// read for the current mode, speed or normal. The VIP markers are hidden, then shown per
	/// button according to SetGameModeEventIcon's result.
	/// </summary>
	public void SetGameModeEvent()
	{
		if(null == m_objEventTwoBtn)
		{
			m_objEventTwoBtn = m_objCoupleParent.transform.Find("Btn_2_new/Animation/icon");
		}
		if(null == m_objEventThreeBtn)
		{
			m_objEventThreeBtn = m_objCoupleParent.transform.Find("Btn_3_new/Animation/icon");				
		}
		if(null == m_objEventCoupleBtn)
		{
			m_objEventCoupleBtn = m_objCoupleParent.transform.Find("Btn_couple/Animation/icon");				
		}
		if(null == m_objEventTeamBtn)
		{
			m_objEventTeamBtn = m_objCoupleParent.transform.Find("Btn_team/Animation/icon");
		}

		// Each button uses one pair of day events. exp and kon choose the icon sprite, and either
		// may be null.
		FMDayEvent exp_2 = FMDayEvent.GetDayEvent(MBGlobal.Instance().IsSpeed ? FMDayEvent.DAY_EVENT_TYPE.Event_FM_SPEED_EXP_2 : FMDayEvent.DAY_EVENT_TYPE.Event_FM_NOR_EXP_2);   // channel_speed_event_2_x
		FMDayEvent exp_3 = FMDayEvent.GetDayEvent(MBGlobal.Instance().IsSpeed ? FMDayEvent.DAY_EVENT_TYPE.Event_FM_SPEED_EXP_3 : FMDayEvent.DAY_EVENT_TYPE.Event_FM_NOR_EXP_3);   // channel_speed_event_3_x
		FMDayEvent exp_4 = FMDayEvent.GetDayEvent(MBGlobal.Instance().IsSpeed ? FMDayEvent.DAY_EVENT_TYPE.Event_FM_SPEED_EXP_4 : FMDayEvent.DAY_EVENT_TYPE.Event_FM_NOR_EXP_4);   // channel_speed_event_4_x
		FMDayEvent exp_4c = FMDayEvent.GetDayEvent(MBGlobal.Instance().IsSpeed ? FMDayEvent.DAY_EVENT_TYPE.Event_FM_SPEED_EXP_4C : FMDayEvent.DAY_EVENT_TYPE.Event_FM_NOR_EXP_4C); // channel_speed_event_4_x
		FMDayEvent kon_2 = FMDayEvent.GetDayEvent(MBGlobal.Instance().IsSpeed ? FMDayEvent.DAY_EVENT_TYPE.Event_FM_SPEED_KON_2 : FMDayEvent.DAY_EVENT_TYPE.Event_FM_NOR_KON_2); // channel_speed_event_2_s
		FMDayEvent kon_3 = FMDayEvent.GetDayEvent(MBGlobal.Instance().IsSpeed ? FMDayEvent.DAY_EVENT_TYPE.Event_FM_SPEED_KON_3 : FMDayEvent.DAY_EVENT_TYPE.Event_FM_NOR_KON_3); // channel_speed_event_3_s
		FMDayEvent kon_4 = FMDayEvent.GetDayEvent(MBGlobal.Instance().IsSpeed ? FMDayEvent.DAY_EVENT_TYPE.Event_FM_SPEED_KON_4 : FMDayEvent.DAY_EVENT_TYPE.Event_FM_NOR_KON_4); // channel_speed_event_4_s
		FMDayEvent kon_4c = FMDayEvent.GetDayEvent(MBGlobal.Instance().IsSpeed ? FMDayEvent.DAY_EVENT_TYPE.Event_FM_SPEED_KON_4C : FMDayEvent.DAY_EVENT_TYPE.Event_FM_NOR_KON_4C);

		if(null != m_objVIPTwoBtn)
		{
			m_objVIPTwoBtn.SetActive(false);
		}
		if(null != m_objVIPThreeBtn)
		{
			m_objVIPThreeBtn.SetActive(false);
		}
		if(null != m_objVIPTeamBtn)
		{
			m_objVIPTeamBtn.SetActive(false);
		}

        //### 이벤트 표시 처리에서 열림표시가 발견 될 경우 SPECIAL 표시를 숨김.
		bool tempIsVisibleEvent_2 = SetGameModeEventIcon(m_objEventTwoBtn, exp_2, kon_2);
        // The VIP marker appears only when this button shows no event icon, so the two are never
        // visible together on the same button.
        if (true == MBGlobal.Instance().IsOpenVIP && true == MBGlobal.Instance().IsVIP && false == tempIsVisibleEvent_2 && null != m_objVIPTwoBtn)
        {
            m_objVIPTwoBtn.SetActive(true);
        }

		bool tempIsVisibleEvent_3 = SetGameModeEventIcon(m_objEventThreeBtn, exp_3, kon_3);
        if (true == MBGlobal.Instance().IsOpenVIP && true == MBGlobal.Instance().IsVIP && false == tempIsVisibleEvent_3 && null != m_objVIPThreeBtn)
        {
            m_objVIPThreeBtn.SetActive(true);
        }

        bool tempIsVisibleEvent_4 = SetGameModeEventIcon(m_objEventTeamBtn, exp_4, kon_4);
        if (true == MBGlobal.Instance().IsOpenVIP && true == MBGlobal.Instance().IsVIP && false == tempIsVisibleEvent_4 && null != m_objVIPTeamBtn)
        {
            m_objVIPTeamBtn.SetActive(true);
        }

		// The couple icon is updated but has no VIP marker, so its result is not used.
		SetGameModeEventIcon(m_objEventCoupleBtn, exp_4c, kon_4c);
	}

    /// <summary>
    /// Chooses the sprite from the two events: both available gives icon_channel_event_03, exp
    /// alone gives _02, kon alone gives _01, neither hides the icon. Example: exp available and kon
    /// null sets _02 and returns true. A null transform returns false without changes. The
    /// transform must carry a UISprite whenever an icon is shown.
    /// </summary>
    private bool SetGameModeEventIcon(Transform objEvent, FMDayEvent exp, FMDayEvent kon)
    {
        if(null != objEvent)
        {
            if(null != exp && null != kon)
            {
                if(exp.IsAvaible() && kon.IsAvaible())
                {
                    objEvent.GetComponent<UISprite>().spriteName = "icon_channel_event_03";
                    objEvent.gameObject.SetActive(true);
                }
                else if(exp.IsAvaible())
                {
                    objEvent.GetComponent<UISprite>().spriteName = "icon_channel_event_02";
                    objEvent.gameObject.SetActive(true);          
                }
                else if(kon.IsAvaible())
                {
                    objEvent.GetComponent<UISprite>().spriteName = "icon_channel_event_01";
                    objEvent.gameObject.SetActive(true);
                }
                else
                {
                    objEvent.gameObject.SetActive(false);
                }
            }
            else if(null != exp)
            {
                if(exp.IsAvaible())
                {
                    objEvent.GetComponent<UISprite>().spriteName = "icon_channel_event_02";
                    objEvent.gameObject.SetActive(true);
                }
                else
                {
                    objEvent.gameObject.SetActive(false);
                }
            }
            else if(null != kon)
            {
                if(kon.IsAvaible())
                {
                    objEvent.GetComponent<UISprite>().spriteName = "icon_channel_event_01";
                    objEvent.gameObject.SetActive(true);
                }
                else
                {
                    objEvent.gameObject.SetActive(false);
                }
            }
            else
            {
                objEvent.gameObject.SetActive(false);
            }

            return objEvent.gameObject.activeSelf;
        }
        else
        {
            return false;
        }        
    }

    /// <summary>
    /// Refills the buffer from the design channel list, leaving out channels the play manager marks
    /// DEATH, then sorts it. The comparator puts null entries first and orders the rest by Seq.
    /// List.Sort is unstable, so channels with equal Seq can come out in any order.
    /// </summary>
    public void SortingChannelList()
    {
        m_listChannelInfoBuff.Clear();
        foreach (ChannelInfo cInfoIter in MBDesignData.m_ChannelInfoManager.ChannelList)
        {
            if(MBGamePlayManager.Instance().GetOpenGameMoneyChannel((int)cInfoIter.ID) != (int)ChannelItem.TYPE_CHANNEL.DEATH)
            {
                //### ChannelInfo를 Dictionary에서 직접건드림을 방지하고자 리스트 클래스 사용.
                m_listChannelInfoBuff.Add(cInfoIter);
            }
            
        }

        //### ChannelInfo를 Dictionary에서 직접건드림을 방지하고자 리스트 클래스 사용.
        m_listChannelInfoBuff.Sort((obj_1, obj_2) =>
        {
            if (null == obj_1) return -1;
            if (null == obj_2) return 1;

            return obj_1.Seq.CompareTo(obj_2.Seq);
        });
    }

    /// <summary>
    /// Adds the ID of every buffered channel whose inclusive range holds game money plus safe
    /// money. With three or more open IDs the second one becomes the preferred centre, otherwise
    /// the first. Example: open [2,3,4] picks 3 and [2,3] picks 2. With none it is -1.
    /// </summary>
    public void SetPossibleChannel()
    {
        for (int nInfoIndex = 0; nInfoIndex < m_listChannelInfoBuff.Count; ++nInfoIndex)
        {
            ChannelInfo stInfoData = m_listChannelInfoBuff[nInfoIndex];

            int nOpenType = 0;
            nOpenType = MBGamePlayManager.Instance().GetOpenGameMoneyChannel((int)stInfoData.ID);

            if (nOpenType != (int)ChannelItem.TYPE_CHANNEL.DEATH)
            {
                double dOpenMinMoney = m_listChannelInfoBuff[nInfoIndex].Min;
                double dOpenMaxMoney = m_listChannelInfoBuff[nInfoIndex].Max;

                // Both bounds are inclusive. A total exactly equal to Min or Max opens the
                // channel.
                if ((MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money) >= dOpenMinMoney && (MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money) <= dOpenMaxMoney)
                {
                    m_listOpenPossible.Add((int)m_listChannelInfoBuff[nInfoIndex].ID);
                }
            }
        }

        if (m_listOpenPossible.Count > 0)
        {
            int nIndex = 0;
            if (m_listOpenPossible.Count > 2)
            {
                nIndex = 1;
            }
            m_nPossibleMaxChannel = m_listOpenPossible[nIndex];
        }
        else
        {
            m_nPossibleMaxChannel = -1;
        }
    }

    /// <summary>
    /// Rebuilds the channel items. Old items are destroyed, then one ChannelItemNew prefab is
    /// created under the grid per buffered channel, initialised with its open state and money
    /// range, titled, registered by ID and matched against the preferred centre. Finally the grid
    /// is repositioned, the scroll view reset, and centring deferred to SetCenter.
    /// </summary>
    public void CreateChannelListItem()
    {
        Dictionary<int, ChannelItem>.Enumerator dicIter = m_channelList.GetEnumerator();
        while(dicIter.MoveNext())
        {
            // DestroyImmediate removes the old items at once, so the grid Reposition later in this
            // call does not lay them out. Plain Destroy would leave them until the end of the
            // frame.
            Object.DestroyImmediate(dicIter.Current.Value.gameObject);
        }
        m_channelList.Clear();

        //### ChannelInfo를 Dictionary에서 직접건드림을 방지하고자 리스트 클래스 사용.
        foreach (ChannelInfo cInfoIter in m_listChannelInfoBuff)
        {
            int nIndex = (int)cInfoIter.ID;

            int nOpenType = MBGamePlayManager.Instance().GetOpenGameMoneyChannel((int)cInfoIter.ID);
            bool bOpenPossible = false;
            for (int nIndex2 = 0; nIndex2 < m_listOpenPossible.Count; nIndex2++ )
            {
                if ( m_listOpenPossible[nIndex2] == (int)cInfoIter.ID )
                {
                    bOpenPossible = true;
                    break;
                }
            }

            // goChannel is named before the null check below, so the load must succeed for this
            // assignment.
            GameObject goChannel = MBUtil.LoadPrefabOrigTransform(MBResConst.UI_PREFAB_PATH + "ChannelItemNew", m_uiGrid.gameObject, false, 1);
            goChannel.name = string.Format("channel{0}", nIndex);

            if (null == goChannel)
            {
                Debug.LogError("Scene011MakeRoom::CreateChannelListItem(), null == goChannel");
                continue;
            }

            ChannelItem item = goChannel.GetComponent<ChannelItem>();
            if (null == item)
            {
                Debug.LogError("Scene011MakeRoom::CreateChannelListItem(), null == item");
                continue;
            }

            double dOpenMinMoney2 = cInfoIter.Min;
            double dOpenMaxMoney2 = cInfoIter.Max;

            item.Init(this, nIndex, nOpenType, dOpenMinMoney2, dOpenMaxMoney2, cInfoIter.CardBuff, bOpenPossible, m_bEventDate, m_kakaoParameters, cInfoIter.GetForceBuyLand);

            MBUtil.SetTextMultiLabel(goChannel.transform.Find("title/Label").gameObject, MBUtil.GetChannelName(nIndex));
            string temp_need_money_text = MBUtil.GetchannelMoneyText(nIndex);

            // Channel money texts that contain a {0} placeholder are filled with the channel's
            // minimum money; other texts are used unchanged.
            if (temp_need_money_text.Contains("{0}"))
            {
                temp_need_money_text = string.Format(MBUtil.GetchannelMoneyText(nIndex), MBUtil.GetMoneyStringTwoLayer(dOpenMinMoney2));
            }
            else
            {
                temp_need_money_text = MBUtil.GetchannelMoneyText(nIndex);
            }

            MBUtil.SetTextMultiLabel(goChannel.transform.Find("Money/Label").gameObject, temp_need_money_text);

            // Dictionary.Add throws on a duplicate key, so channel IDs in the buffer must be
            // unique.
            m_channelList.Add(nIndex, item);

            // Marks the preferred channel's item as the centre target. If no item matches,
            // SetCenter picks one later.
            if (m_nPossibleMaxChannel == nIndex)
            {
                m_centerOBJ = item.gameObject;
            }
        }

        // 피포지션
        m_uiGrid.Reposition();
        // Repositioning the grid before resetting the scroll view keeps the reset based on the new
        // item layout.
        m_uiScrollView.ResetPosition();

        StartCoroutine(SetCenter());
    }

    /// <summary>
    /// Centres the scroll view on m_centerOBJ. When none is set it walks the design channel list,
    /// takes the first ACTIVE item, and otherwise the first item that exists at all. Example: items
    /// 2, 3 and 4 with only 4 ACTIVE centre on 4; with none ACTIVE they centre on 2. With no items
    /// nothing is centred.
    /// </summary>
    public IEnumerator SetCenter()
    {
        // Waits until the end of the frame so the grid has placed the items before CenterOn reads
        // their positions.
        yield return new WaitForEndOfFrame();

        int nMinOpenChannel = -1;                                           //최소 입장가능 채널 변수

        if (null == m_centerOBJ)
        {
            foreach (ChannelInfo cInfoIter in MBDesignData.m_ChannelInfoManager.ChannelList)
            {
                int nIndex = (int)cInfoIter.ID;

                if (m_channelList.ContainsKey(nIndex))
                {
                    if (nMinOpenChannel < 0)
                    {
                        nMinOpenChannel = nIndex;
                    }

                    if (m_channelList[nIndex].nOpenFlag == (int)ChannelItem.TYPE_CHANNEL.ACTIVE)
                    {
                        m_centerOBJ = m_channelList[nIndex].gameObject;
                        break;
                    }
                }
            }
        }

        if ( ( null == m_centerOBJ ) && ( 0 <= nMinOpenChannel ) )          //최소 입장가능 채널 처리
        {
            if (m_channelList.ContainsKey(nMinOpenChannel))
            {
                m_centerOBJ = m_channelList[nMinOpenChannel].gameObject;
            }
        }

        if (m_centerOBJ != null)
        {
            m_centerOnChild.CenterOn(m_centerOBJ.transform);// 채널 가운데로 포지션 함수
        }
    }



    /// <summary>
    /// Writes the carried and deposited money labels, using a fixed placeholder text for amounts
    /// under 10000. It then refreshes the buy-in panel. Example: 5000 game money shows the
    /// placeholder in both m_money and m_lbUseGameMoney.
    /// </summary>
    public void RefreshInfoUI()
    {
        m_money.text = string.Format(MBText.popup_money_carry_title_text, (MBUserInfo.Instance.dGame_Money < 10000.0f ? "없음" : MBUtil.GetMoneyStringTwoLayer(MBUserInfo.Instance.dGame_Money)));
        m_safeMoney.text = string.Format(MBText.popup_money_deposit_title_text, (MBUserInfo.Instance.dGame_Safe_Money < 10000.0f ? "없음" : MBUtil.GetMoneyStringTwoLayer(MBUserInfo.Instance.dGame_Safe_Money)));

        {
            // 바이인 사용
            m_objMoneyInfo.SetActive(false);
            m_objMoneySetting.SetActive(true);

            //정보 변수
            //-1 : 정보없음, 0:미확인, 1: 확인 바이인 미설정(9.999억 이하), 2:바이인 미사용, 3: 바이인 사용(텍스트 출력)

            // 한번만 본 유저
            if (1 == MBUserInfo.Instance.m_nKnowBuyIn)
            {
                // m_nKnowBuyIn 1 shows only the not-used message with the standard buy-in amount.
                // Any other value shows the setting panel.
                m_objUse.SetActive(false);
                m_objDoNUse.SetActive(true);
                m_lbDoNMsg.text = string.Format(MBText.channel_buy_in_setting_no_setting2, MBUtil.GetMoneyStringTwoLayer(MBDesignData.m_dStandardBuyInMoney));
            }
            else
            {
                m_objUse.SetActive(true);
                m_objDoNUse.SetActive(false);
                // The on/off pair follows the same total-money test that gates buy-in elsewhere:
                // below the standard amount shows Off.
                if ((MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money) < MBDesignData.m_dStandardBuyInMoney)
                {  
                    m_btnOn.SetActive(false);
                    m_btnOff.SetActive(true);
                }
                else
                {
                    m_btnOn.SetActive(true);
                    m_btnOff.SetActive(false);
                }
                m_lbUsePercent.text = string.Format("{0}%", MBUserInfo.Instance.m_nSelectBuyInOption);
                //### 없음시 처리
                m_lbUseGameMoney.text = string.Format("{0}", (MBUserInfo.Instance.dGame_Money < 10000.0f ? "없음" : MBUtil.GetMoneyStringTwoLayer(MBUserInfo.Instance.dGame_Money)));    
            }
        }
    }

	/// <summary>
	/// Returns true at the first buffered channel the play manager marks ACTIVE, and false for an
	/// empty buffer or none ACTIVE. OnStart uses it to decide whether the refill popup is needed.
	/// </summary>
	public bool isThereAnOpenChannel()
	{
		int nOpenType = 0;

		foreach(ChannelInfo cInfoIter in m_listChannelInfoBuff)
		{
			nOpenType = MBGamePlayManager.Instance().GetOpenGameMoneyChannel((int)cInfoIter.ID);

			if(nOpenType == (int)ChannelItem.TYPE_CHANNEL.ACTIVE)
			{
				return true;
			}
		}

		return false;
    }

    //튜토리얼이 시작되지 않았을때 튜토리얼을 시작할거냐는 팝업
    public void OnClickedIngameTutorial()
    {
        // The tutorial starts only when the confirm button of the two-button popup is pressed;
        // cancel leaves everything unchanged.
        MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.option_notification, MBText.tutorial_start_popup).m_onBtn0 = () =>
        {
            MBTutorialManager.Instance().SetTutorialState(TutorialType.INGAME);

            MBTutorialManager.Instance().ProcessCurrentTutorial();
        };
    }

    /// <summary>
    /// Copies the centred item's ID into m_selectChannel every physics step, unless a join is in
    /// progress. Skipping during a join keeps the channel fixed for StartJoinRoom. The centred
    /// object must carry a ChannelItem.
    /// </summary>
    private void FixedUpdate()
    {
        if (null == m_centerOnChild.centeredObject)
        {
            return;
        }

        if (ClickJoinRoom)
            return;

        m_selectChannel = m_centerOnChild.centeredObject.GetComponent<ChannelItem>().nIndex;
    }

	/// <summary>
	/// MBPopupManager's Update is driven from this component's Update each frame.
	/// </summary>
	protected void Update()
	{
        MBPopupManager.Instance().Update();

		if (m_bAlertOpenPop)
		{
			m_fAlertTimeBuff += Time.deltaTime;
			if (m_fAlertTimeBuff > 1.5f)
			{
				m_bAlertOpenPop = false;
			}
		}

        // The connect timer stops once it passes fTcpDelayTime, but fConnectTime keeps its value
        // above one second, so the hand-over check below can still see it until it resets it.
        if (bConnectTimeStart)
        {
            fConnectTime += Time.deltaTime;
            if (fConnectTime > fTcpDelayTime)
            {
                bConnectTimeStart = false;
            }
        }

        // Once started, the join timer fires StartJoinRoom a single time and resets itself first.
        if (bJoinTimeStart)
        {
            fJoinTime += Time.deltaTime;
            if (fJoinTime > fTcpDelayTime)
            {
                bJoinTimeStart = false;
                fJoinTime = 0f;
                StartJoinRoom();
            }
        }

        // The hand-over needs a join in progress, TcpConnect true (nothing in this class sets it
        // true) and TcpConnectTry still set by ReceiveServerInfo. Example: Connection at t=0 with
        // TcpConnect true by t=1 gives StartJoinRoom near t=2. If TcpConnect only turns true at
        // t=3, the join follows near t=4.
        if (ClickJoinRoom)
        {
            if (TcpConnect)
            {
                if (TcpConnectTry)
                {
                    if (fConnectTime > fTcpDelayTime)
                    {
                        TcpConnectTry = false;
                        bJoinTimeStart = true;
                        fConnectTime = 0f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Locked for 1.5 seconds by StartJoinRoom, and unlocked by SetChannel and OnEnable.
    /// </summary>
    bool m_bLockBackkey = false;
    /// <summary>
    /// Leaving the screen drops any TCP connection and all pending time checks. If the scene stack
    /// has nothing to pop, it falls back to the main menu and clears back-touch blocking.
    /// </summary>
    public void OnClickedBackKey()
    {
        if (m_bLockBackkey)
        { 
            return;
        }

        if (MBNetworkTcpManager.Instance().IsConnected())
        {
            MBNetworkTcpManager.Instance().Init();
            MBNetworkTcpManager.Instance().Disconnect();
        }
        MBNetworkTcpManager.Instance().RemoveAllTimeCheck();

        if (!MBSceneManager.Instance().PopScene())
        {
            MBSceneManager.Instance().ChangeScene(MB_SCENE._010_MAIN_MENU);
            MBGlobal.Instance().m_MainFrame.SetBackTouch(false);
        }
    }

    public void OnTutorialMakeSelectChennel()
    {
        // Returns silently when the connection check fails. Otherwise it shows the make-room
        // layers with the delayed animation.
        if (!MBUtil.ConnectCheckProcess(null, MBText.ingame_network_delay)) return;

        eChannel = MB_TYPE_CHANNEL.BEGINNER;
        ShowMakeRoom(false);
    }

    /// <summary>
    /// Ignored during a join. Re-centring starts only when a different object is chosen, so tapping
    /// the centred item does nothing.
    /// </summary>
    public void OnSelectChannel(GameObject obj)
    {
        if (ClickJoinRoom)
            return;

        if (m_centerOnChild.centeredObject != obj)
        {
            m_centerOBJ = obj;
            StartCoroutine(SetCenter());
        }
    }

    /// <summary>
    /// Accepted only when selectChannel is at least 0, smaller than the item count, and present as
    /// a key. Example: with 6 items, 3 selects the item whose ID is 3.
    /// </summary>
    public void OnSelectStepChannel(int selectChannel)
    {
        int nIndex = selectChannel;
        if (nIndex >= 0 && m_channelList.Count > nIndex)
        {
            if (m_channelList.ContainsKey(nIndex))
            {
                OnSelectChannel(m_channelList[nIndex].gameObject);
            }
        }
    }

    /// <summary>
    /// Looks the ID up directly, with no range check; unknown IDs are ignored.
    /// </summary>
    public void OnSelectChannelID(int channelID)
    {
        if (m_channelList.ContainsKey(channelID))
        {
            OnSelectChannel(m_channelList[channelID].gameObject);
        }
    }

    /// <summary>
    /// Linear search of the user's cards by m_nId. An empty list returns false.
    /// </summary>
    public static bool IsContain(int id)
    {
        List<MBInfoCard> cardList = MBUserInfo.Instance.listCard;
        for (int i = 0; i < cardList.Count; i++)
        {
            if (cardList[i].m_nId == id)
            {
                return true;

            }
        }

        return false;
    }

    /// <summary>
    /// Recomputes which channel items are enterable from current money. m_nBuyInOpenChannel is read
    /// and reset to -1 first, so a channel requested by the buy-in popup is used once. With no
    /// usable request it rebuilds the open list, picks the centre and registers open channels with
    /// the play manager. With a valid request it refreshes open states and selects that channel.
    /// </summary>
    public void UpdateChannelOpen()
    {
        int nBuyInOpenChannel = MBUserInfo.Instance.m_nBuyInOpenChannel;
        MBUserInfo.Instance.m_nBuyInOpenChannel = -1;

        // Falls into the rebuild path when no buy-in channel is pending, the dictionary is null,
        // or the requested ID has no item.
        if (0 > nBuyInOpenChannel || null == m_channelList || false == m_channelList.ContainsKey(nBuyInOpenChannel))
        {
            List<ChannelItem> tempLsit = new List<ChannelItem>();

            if (m_listOpenPossible == null)
            {
                m_listOpenPossible = new List<int>();
            }
            else
            {
                m_listOpenPossible.Clear();
            }

            m_centerOBJ = null;

            foreach ( Transform trIter in m_uiGrid.GetChildList() )
            {
                ChannelItem item = trIter.GetComponent<ChannelItem>();

                if (null == item)
                {
                    Debug.LogError("Scene011MakeRoom::CreateChannelListItem(), null == item");
                    continue;
                }

                // Every item is closed first and reopened only when total money lies in its
                // inclusive range, so an item that was open earlier never stays open by mistake.
                item.RoomClose();
                if ((MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money) >= item.dMinMoney
                    && (MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money) <= item.dMaxMoney)
                {
                    item.Open();
                    m_listOpenPossible.Add(item.nIndex);
                    item.nOpenFlag = (int)ChannelItem.TYPE_CHANNEL.ACTIVE;

                    tempLsit.Add(item);
                }
                else
                {
                    item.RoomClose();
                }
            }


            // Prefers the channel last joined in this mode, saved per user by StartJoinRoom;
            // otherwise the lowest open ID.
            if (m_listOpenPossible.Count > 0)
            {
                int nIndex = 0;
                int nSaveChannel = 0;

                //### 최대 오픈 채널 기억?
                if (MBGlobal.Instance().IsSpeed)
                {
                    nSaveChannel = PlayerPrefs.GetInt(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "channel_speed"), 0);
                }
                else
                {
                    nSaveChannel = PlayerPrefs.GetInt(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "channel_normal"), 0);
                }

                // Sorted ascending so index 0 is the lowest open channel when no saved match is
                // found.
                m_listOpenPossible.Sort((n1, n2) => {
                    return n1.CompareTo(n2);
                });

                // Example: open [3,4,5] with saved 4 centres on 4; saved 7 matches nothing and
                // centres on 3.
                for (int i = 0; i < m_listOpenPossible.Count; ++i)
                {
                    if (nSaveChannel == m_listOpenPossible[i])
                    {
                        nIndex = i;
                    }
                }

                m_nPossibleMaxChannel = m_listOpenPossible[nIndex];
            }
            else
            {
                m_nPossibleMaxChannel = -1;
            }

            // Registration below runs in ascending ID order.
            tempLsit.Sort( (ChannelItem obj_1,ChannelItem obj_2) =>
            {
                return obj_1.nIndex.CompareTo( obj_2.nIndex );
            } );

            if( 0 < tempLsit.Count )
            {           
                for (int nIndex = 0; nIndex < tempLsit.Count;++nIndex)
                {
                    // Speed and normal mode keep separate open-channel registries in the play
                    // manager.
                    if (MBGlobal.Instance().IsSpeed)
                    {
                        MBGamePlayManager.Instance().AddOpenGameMoneyChannel_Speed(tempLsit[nIndex].nIndex, tempLsit[nIndex].nOpenFlag);
                    }
                    else
                    {
                        MBGamePlayManager.Instance().AddOpenGameMoneyChannel(tempLsit[nIndex].nIndex, tempLsit[nIndex].nOpenFlag);
                    }

                    if (m_nPossibleMaxChannel == tempLsit[nIndex].nIndex)
                    {
                        m_centerOBJ = tempLsit[nIndex].gameObject;
                    }
                }

                if (m_centerOBJ != null)
                {
                    StartCoroutine(SetCenter());
                }
            }
        }
        else
        {
            foreach ( Transform trIter in m_uiGrid.GetChildList() )
            {
                ChannelItem item = trIter.GetComponent<ChannelItem>();

                if (null == item)
                {
                    Debug.LogError("Scene011MakeRoom::CreateChannelListItem(), null == item");
                    continue;
                }

                item.RoomClose();
                if ((MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money) >= item.dMinMoney
                    && (MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money) <= item.dMaxMoney)
                {
                    item.Open();
                    item.nOpenFlag = (int)ChannelItem.TYPE_CHANNEL.ACTIVE;
                }
                else
                {
                    item.RoomClose();
                }
            }

            // Selects the channel requested by the buy-in popup. OnSelectChannel skips this while
            // a join is in progress.
            OnSelectChannelID(nBuyInOpenChannel);
        }

        // Runs on both paths, hiding the couple register and profile buttons.
        UpdateCouplePlayerRegisterBtn();
    }

    /// <summary>
    /// Delays ShowMakeRoom. The flag drops overlapping calls, so only one delayed show is pending
    /// at a time.
    /// </summary>
    IEnumerator PlayShowMakeRoom(bool isFirst = false, float delay = 0)
    {
        if (isPlayShowMakeRoom)
            yield break;
        isPlayShowMakeRoom = true;

        yield return new WaitForSeconds(delay);
        ShowMakeRoom(false);

        isPlayShowMakeRoom = false;
    }

    bool isPlayShowMakeRoom = false;
    /// <summary>
    /// First-time mode activates both layers and restarts both tween sets from zero with no delay.
    /// Otherwise the channel layer shows now, and the make-room layer appears 0.15 seconds later
    /// with its tweens restarted, keeping their own delays.
    /// </summary>
    void ShowMakeRoom(bool isFirst = false)
    {
        if (isFirst)
        {
            layerSelectChannel.SetActive(true);
            layerMakeRoom.SetActive(true);

            foreach (UITweener tw in m_tweensMakeRoom)
            {
                tw.tweenFactor = 0;
                tw.delay = 0;
                tw.PlayForward();
            }

            foreach (UITweener tw in m_tweensSelectChannel)
            {
                tw.tweenFactor = 0;
                tw.delay = 0;
                tw.PlayForward();
            }
        }
        else
        {
            layerSelectChannel.SetActive(true);
            MBGlobal.Instance().DelayFunc(0.15f, () =>
            {
                layerMakeRoom.SetActive(true);

                foreach (UITweener tw in m_tweensMakeRoom)
                {
                    tw.tweenFactor = 0;
                    tw.PlayForward();
                }
            });
        }
    }

    /// <summary>
    /// Builds the "mode / count" text and writes it to the off label and both team labels. Example:
    /// TEAM with FOUR and the couple flag off gives the team text and the vs text; SINGLE with
    /// THREE gives the solo text and the three-player text. Null leaves the count part empty.
    /// </summary>
    private void WriteTextGameMode()
    {
        string player_count = string.Empty;
        switch (ePlayers)
        {
            case TYPE_PLAYER.TWO:
                player_count = MBText.make_room_player_number_2;
                break;
            case TYPE_PLAYER.THREE:
                player_count = MBText.make_room_player_number_3;
                break;
            case TYPE_PLAYER.FOUR:
                // FOUR reads as a versus count in team play and as a plain four-player count
                // otherwise.
                player_count = (ePlayType == MB_TYPE_PLAY.TEAM ? MBText.make_room_player_vs : MBText.make_room_player_number_4);
                break;
        }

        string game_mode = string.Empty;
        // The play type is checked before the couple flag, so single play never shows the couple
        // text even when the flag is still set.
        if (ePlayType == MB_TYPE_PLAY.SINGLE)
        {
            game_mode = MBText.make_room_play_mode_solo;
        }
        else if (MBGamePlayManager.Instance().IsClinetCouple)
        {
            game_mode = MBText.make_room_player_mode_couple;
        }
        else
        {
            game_mode = MBText.make_room_play_mode_team;
        }

        m_offLabel.text
        = m_teamGameLabel[1].text
        = m_teamGameLabel[0].text
        = string.Format("{0} / {1}", game_mode, player_count);
    }
	
	//현재 상태를 보여주는 라벨.

	public void OnTogglePlayerCount(GameObject countLB)
    {
        // The toggle's object name decides the count: a name containing 2 is checked before 3. In
        // single play they mean two or three players. In team play both mean four, with the couple
        // flag off for 2 and on for 3. Names with neither digit only refresh the display.
        if (ClickJoinRoom)
            return;

        if (countLB.name.Contains("2"))
        {
			if (ePlayType == MB_TYPE_PLAY.SINGLE)
			{
				ePlayers = TYPE_PLAYER.TWO;
			}
			else if (ePlayType == MB_TYPE_PLAY.TEAM)
			{
                MBGamePlayManager.Instance().IsClinetCouple = false;
                ePlayers = TYPE_PLAYER.FOUR;
			}
        }
        else if (countLB.name.Contains("3"))
        {
			if (ePlayType == MB_TYPE_PLAY.SINGLE)
			{
				ePlayers = TYPE_PLAYER.THREE;
			}
			else if (ePlayType == MB_TYPE_PLAY.TEAM)
			{
                MBGamePlayManager.Instance().IsClinetCouple = true;
                ePlayers = TYPE_PLAYER.FOUR;
			}
        }

        SetPlayerCount();
    }

    /// <summary>
    /// Switches to single play for three and shows the single toggle set. Ignored during a join.
    /// </summary>
    public void OnToggleSingleGame()//개인전 토글.
    {
        if (ClickJoinRoom)  return;

        m_objSingleToggle.SetActive(true);
        m_objTeamToggle.SetActive(false);
        ePlayType = MB_TYPE_PLAY.SINGLE;
        ePlayers = TYPE_PLAYER.THREE;

        SetPlayerCount();
        WriteTextGameMode();//모드 및 인원수 체크.
    }

    /// <summary>
    /// Switches to team play for four and shows the team toggle set. Ignored during a join.
    /// </summary>
    public void OnToggleTeamGame()//단체전 토글.
    {
        if (ClickJoinRoom)  return;

        m_objSingleToggle.SetActive(false);
        m_objTeamToggle.SetActive(true);
        ePlayType = MB_TYPE_PLAY.TEAM;
        ePlayers = TYPE_PLAYER.FOUR;

        SetPlayerCount();
        WriteTextGameMode();//모드 및 인원수 체크.
    }

    /// <summary>
    /// Hides every count toggle, then in single play shows the one matching ePlayers; team play
    /// leaves them all hidden. Finally the mode label is rewritten.
    /// </summary>
    void SetPlayerCount()
    {
        for (int i = 0; i < m_playerCountToggle.Length; i++)
        {
            m_playerCountToggle[i].SetActive(false);
        }

        if (ePlayType == MB_TYPE_PLAY.SINGLE)
        {
            m_playerCountToggle[0].SetActive(ePlayers == TYPE_PLAYER.TWO);
            m_playerCountToggle[1].SetActive(ePlayers == TYPE_PLAYER.THREE);
            m_playerCountToggle[2].SetActive(ePlayers == TYPE_PLAYER.FOUR);
        }

        WriteTextGameMode();
    }

    #endregion //PRIVATE_METHOD

    /// <summary>
    /// TCP Connect Process
    /// </summary>

    bool m_bTcpConnectTry = false;
    /// <summary>
    /// TcpConnect is read by Update's join hand-over, and TcpConnectTry marks that
    /// ReceiveServerInfo has started a connection attempt which has not yet been handed over.
    /// </summary>
    bool m_bTcpConnect = false;
    public bool TcpConnect { set { m_bTcpConnect = value; } get { return m_bTcpConnect; } }
    public bool TcpConnectTry { set { m_bTcpConnectTry = value; } get { return m_bTcpConnectTry; } }

    /// <summary>
    /// Clears every flag and timer of the join sequence and hides the connect overlay. OnEnable
    /// calls it, and only after that does a new join attempt start cleanly.
    /// </summary>
    public void TcpConnectInit()
    {
        ClickJoinRoom = false;
        TcpConnect = false;
        TcpConnectTry = false;
        SetTcpConnectView(false);

        fConnectTime = 0f;
        bConnectTimeStart = false;
        fJoinTime = 0f;
        bJoinTimeStart = false;
    }

    /// <summary>
    /// The overlay and the main frame's back-touch blocking change together, so input is blocked
    /// exactly while the connect overlay is visible.
    /// </summary>
    public void SetTcpConnectView(bool bVisible)
    {
        m_objConnectParent.SetActive(bVisible);

        if (MBGlobal.Instance().m_MainFrame != null)
        {
            MBGlobal.Instance().m_MainFrame.SetBackTouch(bVisible);
        }
    }

    /// <summary>
    /// Shows the overlay and exactly one of the three state objects for the given TcpState.
    /// </summary>
    public void TcpPopupSetting(TcpState m_tcpState)
    {
        SetTcpConnectView(true);
        m_objConnect.SetActive(false);
        m_objMakeRoom.SetActive(false);
        m_objJoinRoom.SetActive(false);

        switch (m_tcpState)
        {
            case TcpState.Connect:
                m_objConnect.SetActive(true);
                break;

            case TcpState.MakeRoom:
                m_objMakeRoom.SetActive(true);
                break;

            case TcpState.JoinRoom:
                m_objJoinRoom.SetActive(true);
                break;
        }
    }

    // RoomServerInfo 요청.
    // 참가가능을 허락 받음.
    // TCP 연결 요청 -> TCP connect service를 해줌.
    // RLI 전송 -> RLR 결과 받음.
    //         -> Room 정보를 받아 서버팝업 Close.

    bool m_bClickJoinRoom = false;
    /// <summary>
    /// Set true when ReceiveServerInfo starts. While true, every mode, toggle, channel and start
    /// handler returns early and FixedUpdate stops tracking the centred channel. It is cleared by
    /// TcpConnectInit, by the failure popup's OK and by the fallback branch.
    /// </summary>
    public bool ClickJoinRoom { set { m_bClickJoinRoom = value; } get { return m_bClickJoinRoom; } }


    //-- Tcp 처리위해 Tcp Service 정보 받기 위한 전처리 행위 (Tcp 연결만 된 상태로 간다. 이 때는 Tcp로 JoinRoom 하지 않도록 수정함. Tcp 연결후 Service 응답받으면 조인.)
    public bool LockBackkey { get { return m_bLockBackkey; } }

    /// <summary>
    /// Asks the HTTP server for room server info and decides the next step. tcp_type 1 means a
    /// previous game exists and restarts the game unless on the title scene. 3 means no room yet
    /// and starts retries. Any other value goes on to the TCP connection. A failed request shows
    /// the no-room popup.
    /// </summary>
    public IEnumerator ReceiveServerInfo()
    {
        // Drops any existing TCP connection first, so the connection made at the end is the only
        // one.
        if (MBNetworkTcpManager.Instance().IsConnected())
        {
            MBNetworkTcpManager.Instance().Disconnect();
        }

        ClickJoinRoom = true;

        bool bHaveLastGame = false;
        bool bNoHaveRoom = false;
        bool bFindRoomFail = false;
        bool bRetry = false;
        int nRetryCnt = 0;

        int nTcpType = 0;

        TcpPopupSetting(TcpState.Connect);

        //-- 게임 ID 확인함
        if (MBGamePlayManager.Instance().m_bPrivateRoom)
        {
            // The start type follows m_bPrivateRoom, which the make-room and direct-start actions
            // set just before calling here.
            m_eStartType = FM_GAME_START_TYPE.MAKE_ROOM;
        }
        else
        {
            m_eStartType = FM_GAME_START_TYPE.JOIN_ROOM;
        }

        // A null tcp_type leaves nTcpType at 0, which counts as neither a last game nor a missing
        // room and leads to the connection step.
        yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(
            MBNetworkHTTP.Instance().RequestFuncRoomServerInfo(ePlayType, ePlayers, eChannel, new NetResponse(
            (NetResponse result) =>
            {
                if (result.isSuccess())
                {
                    if (result.retdata["tcp_type"] != null)
                        nTcpType = result.retdata["tcp_type"].AsInt;

                    if (nTcpType == 1)
                        bHaveLastGame = true;
                    else
                        bHaveLastGame = false;

                    if (nTcpType == 3)
                        bNoHaveRoom = true;
                    else
                        bNoHaveRoom = false;
                }
                else
                {
                    bNoHaveRoom = false;
                    bFindRoomFail = true;
                    Debug.LogError("ServerInfo Receive Fail");
                }
            })));
        Coroutine co_serverInfo = null;
        bool bStopCoroutine = false;
        // Start time for the retry timeout, in DateTime ticks. Each successful retry answer moves
        // it forward.
        long WebStartTime = System.DateTime.Now.Ticks;

        // Loops while no room is available. Each pass starts one retry request, times out a
        // pending one, or waits a frame.
        while (bNoHaveRoom)
        {
            if( false == bRetry )
            {
                bRetry = true;

                // Retries run on this component rather than the main frame, so StopCoroutine below
                // can cancel them.
                co_serverInfo = StartCoroutine(MBNetworkHTTP.Instance().RequestFuncRoomServerInfo(
                    ePlayType, ePlayers, eChannel, new NetResponse(
                    (NetResponse result2) =>
                    {
                        if (false == bStopCoroutine)
                        {
                            if (result2.isSuccess())
                            {
                                nTcpType = result2.retdata["tcp_type"].AsInt;

                                if (nTcpType == 1)
                                    bHaveLastGame = true;
                                else
                                    bHaveLastGame = false;

                                if (nTcpType == 3)
                                    bNoHaveRoom = true;
                                else
                                    bNoHaveRoom = false;

                                // nRetryCnt counts successful retry answers. Once it passes 3,
                                // which is the fourth answer, the search ends as failed.
                                nRetryCnt++;

                                WebStartTime = System.DateTime.Now.Ticks;

                                if (nRetryCnt > 3)
                                {
                                    bFindRoomFail = true;
                                    bNoHaveRoom = false;
                                }
                                else
                                {
                                    bRetry = false;
                                }
                            }
                            else
                            {
                                bNoHaveRoom = false;
                                bFindRoomFail = true;
                                Debug.LogError("ServerInfo Receive Fail");
                            }
                        }
                    })));

                //### 서버에서 서버정보 리셋될때가 가끔있음.필요없이 던지는트래픽 발생량 감소를 위해서 딜레이포함
                if (true == bNoHaveRoom)
                {
                    // Waits a second only when the request is still pending, spacing out the retry
                    // traffic.
                    yield return new WaitForSeconds(1f);
                }
            } 
            else if( (System.DateTime.Now.Ticks - WebStartTime) > MBConst.JOINROOM_PACKEY_DELAY * 10000000 )
            {
                // Gives up once the pending retry runs longer than JOINROOM_PACKEY_DELAY seconds;
                // ticks are 100 ns, so seconds × 10,000,000 gives ticks. bStopCoroutine makes any
                // late callback ignore its answer.
                bNoHaveRoom = false;
                bHaveLastGame = false;
                bFindRoomFail = true;

                if ((null != co_serverInfo) && (false == bStopCoroutine))
                {
                    StopCoroutine(co_serverInfo);
                    bStopCoroutine = true;
                }
            }
            else
            {
                yield return null;
            }
        }

        // A previous game forces a restart, and back-touch is released first so the restart is not
        // blocked.
        if (bHaveLastGame)      //### 지난 게임이 있어서 종료.
        {
            MBGlobal.Instance().m_MainFrame.SetBackTouch(false);
            if (MBSceneManager.Instance().GetCurrentScene() != MB_SCENE._002_TITLE)
            {
                MBUtil.RestartGame();
            }
        }

        // The popup's OK clears ClickJoinRoom and the overlay, the only way out of the join state
        // on this path.
        if (bFindRoomFail)      //### 데이터 열람 실패 처리.
        {
            MBGlobal.Instance().m_MainFrame.SetBackTouch(false);
            MBBasicBtn1Popup popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_error_no_room,
                                                                                    MBText.popup_error_no_room,
                                                                                    2, 34, false);
            popup.m_onBtn0 = () =>
            {
                ClickJoinRoom = false;
                SetTcpConnectView(false);
            };
        }
        else if (m_eStartType != FM_GAME_START_TYPE.NULL && !bHaveLastGame && !bNoHaveRoom)
        {
            // Registers a connect time check and starts the connect timer. Update hands over to
            // StartJoinRoom once TcpConnect turns true.
            MBNetworkTcpManager.Instance().AddTimeCheck(SendTimeCheckType.Comm_Connect);

            SetTcpConnectView(true);
            bConnectTimeStart = true;
            TcpConnectTry = true;
            MBNetworkTcpManager.Instance().Connection(0);
        }
        else        //### TCP 연결 지연 사항 점검.
        {
            MBGlobal.Instance().m_MainFrame.SetBackTouch(false);
            SetTcpConnectView(false);
            ClickJoinRoom = false;
        }
    }

    //-- Tcp 처리위해 Tcp Service 정보 받기
    public void SetRoomServerInfo()
    {
        // Runs ReceiveServerInfo as a coroutine on this component.
        StartCoroutine(ReceiveServerInfo());
    }

    /// <summary>
    /// Sends the room request after the connection step. The back key is locked for 1.5 seconds,
    /// the connect time check is swapped for a join check, and the channel is fixed. That channel
    /// is saved per user and mode for UpdateChannelOpen, then the join packet goes out according to
    /// m_eStartType. NULL sends nothing.
    /// </summary>
    public void StartJoinRoom()
    {
        m_bLockBackkey = true;
        MBGlobal.Instance().DelayFunc(1.5f, () =>
        {
            m_bLockBackkey = false;
        });

        MBNetworkTcpManager.Instance().RemoveTimeCheck(SendTimeCheckType.Comm_Connect);
        MBNetworkTcpManager.Instance().AddTimeCheck(SendTimeCheckType.Join_Room);

        // 방만들기로 들어왔을경우 방만들기 설정에서 채널 가져옴
        if (MBGamePlayManager.Instance().ServerJoinState == MBGamePlayManager.FM_Join_State.Scene011)
        {
            // Joins started from this scene use the centred channel frozen in m_selectChannel;
            // other starts use the play manager's channel.
            eChannel = (MB_TYPE_CHANNEL)m_selectChannel;
        }
        else
        {
            eChannel = MBGamePlayManager.Instance().m_eTypeChannel;
        }

        int nChannel = (int)eChannel;

        // Speed and normal mode keep separate last-channel keys, matching the keys read in
        // UpdateChannelOpen.
        if (MBGlobal.Instance().IsSpeed)//떴다방모드.
        {
            PlayerPrefs.SetInt(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "channel_speed"), nChannel);
        }
        else
        {
            PlayerPrefs.SetInt(MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, "channel_normal"), nChannel);
        }

        // Joining an existing room first restores the tutorial layout and removes the guide, then
        // sends the join packet with the make flag false and the couple flag.
        if ( m_eStartType == FM_GAME_START_TYPE.JOIN_ROOM)
        {
            TcpPopupSetting(TcpState.JoinRoom);

            m_bMakeRoom = false;
            MBGamePlayManager.Instance().n_ChessManNumber = (int)ePlayers;
            MBGamePlayManager.Instance().m_heartCnt = MBDesignData.GetRoomLevelNeedsEnergy((int)eChannel);               //### 입장권한 설정. 미보유시 미확인.

            if( null != objEventGuide )
            {
                ChangeLayerTuto(false, FM_MENU_TUTOBALLOON.Scene011_8);
                
                Scene012WaitRoom pWaitScene = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
                if( null != pWaitScene )
                {
                    pWaitScene.m_objTutorialEffectForChannel.gameObject.SetActive(false);
                }

                MBGlobal.Instance().DelayFunc( 0.1f, () =>
                    {
                        Destroy(objEventGuide);
                    });
            }

            MBNetworkTCP.SendJoinRoom(MBGamePlayManager.Instance().n_ChessManNumber, ePlayType, false, eChannel, MBGamePlayManager.Instance().IsClinetCouple);
        }
        else if (m_eStartType == FM_GAME_START_TYPE.MAKE_ROOM)
        {
            // Making a room sends the packet with the make flag true; the heart count is set only
            // after sending.
            TcpPopupSetting(TcpState.MakeRoom);
            m_bMakeRoom = true;
            MBGamePlayManager.Instance().n_ChessManNumber = (int)ePlayers;
            MBNetworkTCP.SendJoinRoom( MBGamePlayManager.Instance().n_ChessManNumber, ePlayType, true, eChannel, MBGamePlayManager.Instance().IsClinetCouple);

            MBGamePlayManager.Instance().m_heartCnt = MBDesignData.GetRoomLevelNeedsEnergy((int)eChannel);               //### 입장권한 설정. 미보유시 미확인.
        }
    }


    //팀 매칭 선택 시 버튼텍스트 변경 및 입장조건 진입.
    public void OnClickdedTeamMatch(bool bMake)
    {
        // Marks the attempt as a team ranking match, then forces the start past the team submenu
        // toggle.
        MBGlobal.Instance().isTeamRankingMatch = true;
        if (bMake)
        {
            OnClickedMakeRoom(true);
        }
        else
        {
            OnClickedDirectStart(true);
        }
    }

    /// <summary>
    /// Direct start. In team mode without bForceStart it only toggles the team submenu. Otherwise
    /// it clears the invite target and runs the start action, or, for a couple team of four, checks
    /// the profile first and defers the action to the couple register popup when no gender is set.
    /// </summary>
    public void OnClickedDirectStart(bool bForceStart = false)//바로시작
    {        
        if (ClickJoinRoom)
            return;

        if (this.ePlayType == MB_TYPE_PLAY.TEAM && bForceStart == false && m_objNewMatchParent != null)
        {
            m_objNewMatchParent.SetActive(!m_objNewMatchParent.activeSelf);
            return;
        }

        // Clears any pending invite so this start is not treated as an invite join.
        MBEventQueueIngameInvite.invitePlayerUID = string.Empty;

        System.Action tempAction = () =>
        {
            // 커플원하는 유저의 경우 체크를 하고 지정이 안되어있으면 팝업해준다.
            if (MBUserInfo.Instance.nGenderType != 0)
            {
                // Hides the couple register button once a gender is set, then checks entry.
                m_registerCouplePlayerBtn.SetActive(false);
            }
            
            // CheckEnterChannel shows its own popups on failure, so nothing else happens here when
            // it returns false.
            if (CheckEnterChannel())
            {
                if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Ready)
                {
                    if (null != objEventGuide)
                    {
                        ChangeLayerTuto(false, FM_MENU_TUTOBALLOON.Scene011_8);
                        objEventGuide.SetActive(false);

                        Scene012WaitRoom pWaitScene = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
                        if (null != pWaitScene)
                        {
                            pWaitScene.m_objTutorialEffectForChannel.gameObject.SetActive(false);
                        }
                    }
                }

                // Direct start joins a public room from this scene.
                m_eStartType = FM_GAME_START_TYPE.JOIN_ROOM;

                MBGamePlayManager.Instance().m_bPrivateRoom = false;
                MBGamePlayManager.Instance().ServerJoinState = MBGamePlayManager.FM_Join_State.Scene011;
                SetRoomServerInfo();
            }
        };

        //### 지정커플 요청 미완료 상황 대처용 검증코드.
        if (MBGamePlayManager.Instance().IsClinetCouple && ePlayType == MB_TYPE_PLAY.TEAM && ePlayers == TYPE_PLAYER.FOUR)
        {
            //### 프로핌조건 체크.
            if (false == CheckProfilePhoto(true))
            {
                return;
            }

            // A gender of 0 defers the start: the action becomes the register popup's OK callback,
            // and nothing else runs now.
            if (MBUserInfo.Instance.nGenderType == 0)
            {
                Scene012WaitRoom pWaitScene = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
                m_coupleRegistPop = MBUIStateManager.Instance.PushPopupCopleRegist();
                

                if (null != m_coupleRegistPop && null != tempAction)
                {
                    m_coupleRegistPop.m_okCallback = tempAction;
                    m_coupleRegistPop.m_isClickStartBT = true;
                }
                return;
            }
        }

        // Runs the start action at once for every case that did not return above.
        if (null != tempAction)
        {
            tempAction.Invoke();
        }
    }

    /// <summary>
    /// Make room. The same flow as direct start, but it always starts at once, with no team submenu
    /// toggle. It sets isTeamRankingMatch from bNewMatching, so a plain make room clears it, and on
    /// success requests a private room.
    /// </summary>
    public void OnClickedMakeRoom(bool bNewMatching = false)
    {
        if (ClickJoinRoom)
            return;

        MBGlobal.Instance().isTeamRankingMatch = bNewMatching;

        MBEventQueueIngameInvite.invitePlayerUID = string.Empty;

        System.Action tempAction = () =>
        {
            // 커플원하는 유저의 경우 체크를 하고 지정이 안되어있으면 팝업해준다.
            if (MBUserInfo.Instance.nGenderType != 0)
            {
                m_registerCouplePlayerBtn.SetActive(false);
            }

            if (CheckEnterChannel())
            {
                // Make room asks for a private room from this scene.
                m_eStartType = FM_GAME_START_TYPE.MAKE_ROOM;

                MBGamePlayManager.Instance().m_bPrivateRoom = true;
                MBGamePlayManager.Instance().ServerJoinState = MBGamePlayManager.FM_Join_State.Scene011;
                SetRoomServerInfo();
            }
        };

        //### 지정커플 요청 미완료 상황 대처용 검증코드.
        if (MBGamePlayManager.Instance().IsClinetCouple && ePlayType == MB_TYPE_PLAY.TEAM && ePlayers == TYPE_PLAYER.FOUR)
        {
            //### 프로핌조건 체크.
            if (false == CheckProfilePhoto(true))
            {
                return;
            }
            
            if (MBUserInfo.Instance.nGenderType == 0)
            {
                Scene012WaitRoom pWaitScene = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
                m_coupleRegistPop = MBUIStateManager.Instance.PushPopupCopleRegist();

                if (null != m_coupleRegistPop && null != tempAction)
                {
                    m_coupleRegistPop.m_okCallback = tempAction;
                    m_coupleRegistPop.m_isClickStartBT = true;
                }
                return;
            }
        }

        if (null != tempAction)
        {
            tempAction.Invoke();
        }
    }

    //### 지정커플찾기 추가.
    private bool CheckProfilePhoto(bool isContainGameMode)
    {
        //### 지정커플로 진행할 경우 - OnClickedDirectStart 및 OnClickedMakeRoom 함수에서 사용.
        if (false == MBGamePlayManager.Instance().IsClinetCouple ||
            false == (ePlayType == MB_TYPE_PLAY.TEAM && ePlayers == TYPE_PLAYER.FOUR))
        {
            // For anything other than a couple team of four, true is returned as long as
            // isContainGameMode is set. Otherwise the SNS connection flag, the m_is7202 flag, the
            // profile URL length and the open-profile setting are checked in order. The first
            // failure shows its error popup and returns false.
            if(isContainGameMode)
            { 
                return true;
            }
        }

        //### 지정커플 카카오 체크
        if (false == Kakao3.IS_SNS_CONNECT)
        {
            // Without an SNS connection the couple checks stop here with the guest error.
            MBBasicBtn1Popup tempErrorPop = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_error_no_room, MBText.channel_error_guest, 2, 34, false);
            return false;
        }

        //### 지정커플 카카오 미설치자
        if (true == MBUserInfo.Instance.m_is7202)
        {
            MBBasicBtn1Popup tempErrorPop = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_error_no_room, MBText.channel_error_not_kakaotalk, 2, 34, false);
            return false;
        }
            
        //### 지정커플 프로필URL 체크
        if (true == Kakao3.IS_SNS_CONNECT)
        {
            if (null == MBUserInfo.Instance.ProfileURL || 2 > MBUserInfo.Instance.ProfileURL.Length)
            {
                MBBasicBtn1Popup tempErrorPop = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_error_no_room, MBText.channel_error_missing_url, 2, 34, false);
                return false;
            }
        }

        //### 지정커플 프로필이 비공개시
        if (true == Kakao3.IS_SNS_CONNECT && null != MBUserInfo.Instance.ProfileURL && 
            2 < MBUserInfo.Instance.ProfileURL.Length && false == MBGlobal.Instance().SettingData.m_bIsOpenProfile)
        {
            MBBasicBtn1Popup tempErrorPop = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_error_no_room, MBText.channel_error_setting_off, 2, 34, false);
            return false;
        }

        return true;
    }
    
    public void OnClickedRegisterCouplePlayer()
    {
    }

    public void OnClickedCoupleMyProfile()
    {
    }

    /// <summary>
    /// Starts closing the couple register popup if one is held; the field keeps its reference.
    /// </summary>
    public void CloseCoupleRegistPop()
    {
        if (null != m_coupleRegistPop)
        {
            m_coupleRegistPop.CloseStart();
        }
    }

    /// <summary>
    /// Starts closing the couple profile popup if one is held.
    /// </summary>
    public void CloseCoupleMyProfile()
    {
        if (null != m_coupleMyProfile)
        {
            m_coupleMyProfile.CloseStart();
        }
    }

    // 게임 선트는 저장 안되는거때문에 임시로 저장해서 처리
    void SaveRoomInfo()
    {
        // 커플여부 AND 인원 수 저장
        PlayerPrefs.SetInt("bCoupleClicked", MBGamePlayManager.Instance().IsClinetCouple == false ? 0 : 1);
        // Saves the couple flag as 0 or 1 and the player count as 2, 3 or 4. The keys are not per
        // user, so every account on the device shares the last choice.
        PlayerPrefs.SetInt("ePlayers", System.Convert.ToInt32(ePlayers));
    }

    /// <summary>
    /// Replays the saved mode through the same handlers as the buttons, which keeps markers, labels
    /// and event icons consistent. It is skipped during the tutorial's Ready step. The handlers
    /// return early during a join, so a replay then changes only ePlayers and the couple flag.
    /// </summary>
    public void LoadRoomInfoAndBTSetting()
    {
        Debug.Log1("FMMenuTutorialData.Instance().GetTutorialStep() : " + FMMenuTutorialData.Instance().GetTutorialStep());
        if (FMMenuTutorialData.Instance().GetTutorialStep() != FM_Main_Tuto_Step.Ready)
        {
            // 모든 버튼 처리
            int nCouple = PlayerPrefs.GetInt("bCoupleClicked", 0);
            int nPlayPlayers = PlayerPrefs.GetInt("ePlayers", System.Convert.ToInt32(TYPE_PLAYER.THREE));

            MBGamePlayManager.Instance().IsClinetCouple = (nCouple == 0 ? false : true);
            ePlayers = (TYPE_PLAYER)nPlayPlayers;

            // A stored value outside 2 to 4 matches no case, so ePlayers keeps that raw value and
            // no handler runs.
            switch (ePlayers)
            {
                case TYPE_PLAYER.TWO:
                    OnClickedTwo();
                    break;
                case TYPE_PLAYER.THREE:
                    OnClickedThree();
                    break;
                case TYPE_PLAYER.FOUR:
                    OnClickedTeam();
                    break;
            }
        }
        
        UpdateCouplePlayerRegisterBtn();
    }

    /// <summary>
    /// Hides both couple buttons; both fields must have been found by CoupleObjSetting.
    /// </summary>
    public void UpdateCouplePlayerRegisterBtn()
    {
        m_registerCouplePlayerBtn.SetActive(false);
        m_RecommandCoupleMyProfileBtn.SetActive(false);            
    }

    /// <summary>
    /// Returns false when a gender is set, during the tutorial's Ready step, or while the per-user
    /// counter is 0; otherwise true.
    /// </summary>
    public static bool IsVisibleCoupleRegisterBtn()
    {
        if (MBUserInfo.Instance.nGenderType != 0)
        {
            return false;
        }
        if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Ready)
        {
            return false;
        }
        if (PlayerPrefs.GetInt(MBSettingData.GetStringWithUID(SaveDataNameCoupleBtn), 0) == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Decides whether the centred channel may be entered, and shows feedback when it may not. The
    /// channel must be in m_listOpenPossible, and not above the channel that game money alone maps
    /// to. Failures try, in order: a passport purchase, a buy-in offer, then a toast with
    /// re-centring.
    /// </summary>
    bool CheckEnterChannel()
    {
        // 서버에서 받아온 입장 가능 여부
        bool bCanEnterServer = false;

        // 입장 가능 채널인지 검사.
        if (m_listOpenPossible.Count > 0)
        {
            // Membership test against the open list built from total money. An empty list fails at
            // once.
            for (int i = 0; i < m_listOpenPossible.Count; ++i)
            {
                if (m_selectChannel == m_listOpenPossible[i])
                {
                    bCanEnterServer = true;
                    break;
                }
            }
        }

        //### 클라이언트 검증항목 추가 시드 소지량 기반으로 진입채널 검증.
        bool bCheckMoneyMore = false;
        if (true == bCanEnterServer)
        {
            // Entry is also blocked when game money alone, without safe money, maps to a lower
            // channel. bCheckMoneyMore records that this check, not the open list, caused the
            // refusal.
            int nChannelbyMoney = MBDesignData.GetChannelFromMoney2(MBUserInfo.Instance.dGame_Money, MBGlobal.Instance().IsSpeed);
            if (m_selectChannel > nChannelbyMoney)
            {
                Debug.Log("## BUY-IN, 클라에서 소지량체크 후 입장막음: " + m_selectChannel);
                bCanEnterServer = false;
                bCheckMoneyMore = true;
            }
        }
        
        if (false == bCanEnterServer)
        {
            // The toast text depends on whether game money is below the room's required initial
            // money.
            double dNeedMoney = MBDesignData.GetRoomNeedsInitMoney(m_selectChannel);
            double dHaveMoney = MBUserInfo.Instance.dGame_Money;

            string text = dHaveMoney < dNeedMoney ? MBText.channel_enter_fail2 : MBText.channel_enter_fail1;

            bool isPurchase = false;
            // A channel item that offers a passport takes over the refusal: its purchase flow
            // opens and no further popup is shown.
            foreach (Transform trIter in m_uiGrid.GetChildList())
            {
                ChannelItem item = trIter.GetComponent<ChannelItem>();

                if (null == item)
                {
                    continue;
                }

                if( m_selectChannel == item.nIndex && item.IsPassport())
                {
                    isPurchase = true;
                    item.OnClickedPassport();
                    break;
                }
            }

            if(false == isPurchase)
            {
                // The buy-in offer needs the money-based refusal and a total at or above the
                // standard buy-in amount.
                if (true == bCheckMoneyMore && MBDesignData.m_dStandardBuyInMoney <= (MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money))
                {
                    double dTotalMoney = MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money;

                    // Picks the smallest buy-in share that still covers the room's needs. Example:
                    // total 1000 with needs 450 gives 50, needs 600 gives 70, needs 800 stays 100.
                    // On confirm the channel is kept in m_nBuyInOpenChannel, for UpdateChannelOpen
                    // to select later.
                    double d50 = dTotalMoney * 0.5;
                    double d70 = dTotalMoney * 0.7;

                    double dRoomNeeds = MBDesignData.GetRoomNeedsInitMoney(m_selectChannel);

                    int nPercent = 100;
                    if (dRoomNeeds <= d50)
                        nPercent = 50;
                    else if (dRoomNeeds <= d70)
                        nPercent = 70;

                    MBBasicBtn2Popup temp_BuyInCheck = MBUIStateManager.Instance.PushPopupBasic2Btn(string.Empty, string.Format(MBText.channel_buy_in_setting_cant_channel, nPercent), MBText.channel_buy_in_popup_able_btn, MBText.button_Cancel, true);
                    temp_BuyInCheck.m_onBtn0 = () =>
                    {
                        MBUserInfo.Instance.m_nBuyInOpenChannel = m_selectChannel;
                        MBUIStateManager.Instance.PushPopupBuyIn(nPercent);
                    };
                }
                else
                { 
                    // The toast closes after 1.5 seconds, and the list moves back to the preferred
                    // channel a second later when one exists.
                    MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(text, text, true, 1.5f);
                    // 입장 불가능 채널에서 선택됐을 경우 입장 가능한 채널로 포커스 다시 맞춰주기
                    if (m_nPossibleMaxChannel > -1)
                    {
                        StartCoroutine(ResetOpenChannelCenter());
                    }
                }
            }
        }

        return bCanEnterServer;
    }

    /// <summary>
    /// Waits one second, then re-centres on the preferred channel. Its ID must be a key in
    /// m_channelList.
    /// </summary>
    IEnumerator ResetOpenChannelCenter()
    {
        yield return new WaitForSeconds(1.0f);

        OnSelectChannel(m_channelList[m_nPossibleMaxChannel].gameObject);
    }

    /// <summary>
    /// Opens the channel info popup for the centred channel, passing the sorted buffer, and keeps
    /// it for Close.
    /// </summary>
    public void OnClickChannelInfo()
    {
        m_collection = MBUIStateManager.Instance.PushPopupChannelInfo(m_selectChannel, m_listChannelInfoBuff);
    }

    /// <summary>
    /// Closes the inner info popup first when it is open, then the channel info popup itself.
    /// </summary>
    public void Close()
    {
        if (null != m_collection)
        {
            if (m_collection.IsOpenInfoPopup())
            {
                m_collection.CloseStart();
            }

            m_collection.CloseStart();
        }
    }

    // 바이인 페이지
    public void OnClickedBuyin()
    {
        // Below the standard amount the buy-in popup does not open; instead a notice shows that
        // amount.
        if (MBDesignData.m_dStandardBuyInMoney > (MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money))
        {
            MBUIStateManager.Instance.PushPopupBasic1Btn(string.Empty, string.Format(MBText.channel_buy_in_toast_popup_unservice, MBUtil.GetMoneyStringTwoLayer(MBDesignData.m_dStandardBuyInMoney)), MBText.button_Confirm, 2, 34, false);
        }
        else
        {
            MBUIStateManager.Instance.PushPopupBuyIn();
        }
    }

    /// <summary>
    /// Hides the money-change notice once the player has seen it.
    /// </summary>
    public void OnClickedBuyInChangeMoneyNtf()
    {
        if (null != m_objChangeNtf)
        {
            m_objChangeNtf.SetActive(false);
        }
    }

}
