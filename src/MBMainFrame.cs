/*
 * Runs the persistent root controller of the client. A single instance survives scene loads,
 * registers itself as MBGlobal's main frame, and drives per-frame work for the scene manager, TCP
 * layer, event queue and queued UI actions from Update and LateUpdate. Awake picks a render
 * resolution and performance level from the screen size and memory, then the Start coroutine shows
 * a logo and hands control to the starting scene through Restart. A waiting counter gates the
 * loading icon and touch input, and a background alpha tween drives scene fades. The back key
 * walks a fixed priority of popups, scene cases and the UI stack, and the pause and quit callbacks
 * save settings and report online status.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public class MBMainFrame : MonoBehaviour
{
    /// <summary>
    /// Scene that Restart opens. Start calls Restart once at the end of the logo sequence, so a
    /// value set before then decides the first real scene.
    /// </summary>
    public static MB_SCENE s_StartingScene = MB_SCENE._002_TITLE;
	
	public static bool 			m_isSideMenuFirst			   	= true;				// 메인씬 시작시 SideMenu 누군가 열기 위해서

	// 한번만 프로모션 팝업을 띄운다 : 2019-01-22 프로모션 팝업을 프로필 획득 이후로 이동시키면서 인게임 튜토리얼 스킵시 같이 표시되는 문제가 발견, 이를 방지
	public static bool          s_bShowStartingPromotionPopup   = true;
	// 한번만 ticker 조건을 체크한다.
	public static bool 			s_bAddTickerMission 			= true;

	// 인트로 실행
	public static bool          s_bIntroPlayed                  = true;
	
	/// <summary>
	/// Game speed in thousandths, so 1000 means Time.timeScale 1.0. Update writes it to
	/// Time.timeScale only when it differs from f_PrevTimeScale, so an outside write takes effect
	/// on the next frame.
	/// </summary>
	public				float					f_TimeScale;
	
	/// <summary>
	/// Last value pushed to Time.timeScale; comparing against it avoids setting the engine value
	/// every frame.
	/// </summary>
	private				float					f_PrevTimeScale;
	private				float					f_TouchingFPSTime;
	private				float					f_TouchingExitTime;
	private				float					f_TouchingLogTime;
	
	/// <summary>
	/// Snapshot of the screen mode. The plain fields hold what Awake reads before it may lower the
	/// resolution, and the underscore fields hold what it reads afterwards.
	/// </summary>
	public class ResolutionData
	{
		public int width;
		public int height;
		public int rate;
		public bool isFullScreen;
		
		public int _width;
		public int _height;
		public bool _isFullScreen;
	}
	
	
	/// <summary>
	/// Accumulates frame time in Update while speed-up is allowed; it is reset each time it passes
	/// one second.
	/// </summary>
	private				float					fSpeedCheck;
	
	public				bool					bTestScene;
	
	public AND_PERFORMANCE_LEVEL m_androidPerformanceLevel;										// Anroid 기기 퍼포먼스 레벨
	
	private ResolutionData deviceData = new ResolutionData();

	/// <summary>
	/// Time.time at the last FPS label refresh; a refresh happens once more than a second has
	/// passed since this value.
	/// </summary>
	private				float					m_fpsTimeBuffer					= 0f;	// FPS 갱신 체크 시간
	/// <summary>
	/// Frames counted since the last refresh, which is the FPS figure shown (frames in roughly one
	/// second).
	/// </summary>
	private				int						m_nFPS							= 0;	// 1초간 화면 갱신 회수
	
	private				GameObject				m_objWaiting					= null;
	private				GameObject				m_objEmptyPopup					= null;
	
	private				MBUILoadingTip			m_loadingTip					= null;
    private				MBPopupLayer			m_popupLoading					= null;
    private				GameObject				m_objJoinCancel					= null;
    
	/// <summary>
	/// Nesting depth of PushWaiting/PopWaiting pairs. The wait UI and the touch lock start only on
	/// the step from 0 to 1 and are released only when the count falls back to 0.
	/// </summary>
	private				int						m_nWaitPopupCnt					= 0;
	private				TweenAlpha				m_objBg							= null;
	private				GameObject				m_objScreenText					= null;
	
	private				GameObject				m_cameraBg;
	private				Camera					m_cameraUi;
	
	/// <summary>
	/// Set in OnApplicationQuit and never cleared here, so other code can tell that shutdown has
	/// begun.
	/// </summary>
	public				static	bool			s_isAppQuit						= false;
	/// <summary>
	/// One-shot request read by the next StartFadeOut, which clears it and jumps the fade straight
	/// to its end.
	/// </summary>
	public				static	bool			s_bFadeOutSkip					= false;

    // ========================================================================
    // 트랜잭션 관련
    public static bool s_bCheckedTransactionRemainGem = false;
    public static bool s_bCheckedTransactionRemainPackage = false;
    // ========================================================================


    // ========================================================================
    // 카카오
    // ========================================================================
    // 카카오 재로그인 했는지 판단변수 => 팝업합성 
    public static bool s_bRestartKakaoLogin = false;


    public static float s_fRequestFuncFriendsListWorldTime = 0;	// FuncFriendsList가 마지막으로 호출된 WorldTime
    public static bool s_bSyncMissions = false;                   // 미션정보동기화함수

    // ========================================================================
    // 인트로
    // ========================================================================
    public static bool s_bIntroSkip = false;
    #region - 팝업 캐쉬 -
    public static GameObject s_goPopupShopCache = null; // 최초실행시 Resource 폴더에서 참조해서 생성
    #endregion
    public static bool s_bFabricInitialized = false;
    public static bool s_bGPrestoInitialized = false;

    public static float s_fDiceSellPercent = .0f; // 타일 중복시 감소되는 주사위구입비율
    public static float s_fDiceSellUpgradePercent = .0f; // 타일 중복시 감소되는 주사위업그레이드 비율

    #region - Re:buy -
    public static bool s_bRebuy_Landmark = false;
    public static bool s_bRebuy_Friends = false;
    #endregion
    public static int s_nUserMaxLevel = 0;

    #region - 재활약 -
    public static int s_nTodaySendTicketCount = -1;
    #endregion
    // ========================================================================
    // PUBLIC MEMBER
    // ========================================================================
    [HeaderAttribute("[게임종료팝업]")]
    MBBasicBtn2Popup popupExit;

	public				GameObject				m_objBackTouch;

	[HeaderAttribute("임시용")]
	public				GameObject				m_objScreenLog					= null;
	public				UILabel					m_labelLog						= null;
	public				string					m_strTextLog;
	
	
	
	private				MBConsole				m_Console						= new MBConsole();
	
	private				UILabel					m_objFps						= null;
	private				UILabel					m_lableSlotFps					= null;

	public				static	bool			s_isShowFPS						= false;

	public				Color					m_ColorPopupBG;
	
	
	public				int						n_GUIFontSize;			// 폰트 크기
	public				Rect					windowRect;
	
	private				MBConfig				m_Config						= null; 		// Config 설정
	
	// 소리 및 진동 설정값
	public				MBSettingData			m_settingData					= null; // SaveFile
	
	public GameObject m_goGoAchievement;
	public TweenPosition m_twGoAchievement;
	/// <summary>
	/// References into the toast object, filled once in Awake from fixed child names. Both setters
	/// reuse the same toast and switch between two looks by toggling which image and which button
	/// is shown.
	/// </summary>
	public class ToastAchieveMember
	{
		public UILabel lbTitle;									// 타이틀
		public UILabel lbText;									// 텍스트
		public UISprite sprApeach;	// 업적완료
		public UIPanel panelMuzi;	// 매일보상
		public GameObject goAchieve;									// 확인 버튼
		public GameObject goShop;									// 상점 이동 버튼
		
		/// <summary>
		/// Achievement look: shows sprApeach and goAchieve and hides panelMuzi and goShop.
		/// </summary>
		public void SetAchievement()
		{
			sprApeach.gameObject.SetActive(true);
			panelMuzi.gameObject.SetActive(false);
			lbTitle.text = MBText.mission_reward_success_title;
			lbText.text = MBText.mission_reward_success_desc;
			goAchieve.SetActive(true);
			goShop.SetActive(false);
		}
		
		/// <summary>
		/// Daily-bonus look: the opposite toggles of SetAchievement, with a different title and the
		/// same body text.
		/// </summary>
		public void SetDailyBonus()
		{
			sprApeach.gameObject.SetActive(false);
			panelMuzi.gameObject.SetActive(true);
			lbTitle.text = MBText.shop_Month_List1;
			lbText.text = MBText.mission_reward_success_desc;
			goAchieve.SetActive(false);
			goShop.SetActive(true);
		}
	}
	
	public ToastAchieveMember m_memGoAchievement;
    /// <summary>
    /// Local time of the last pause. The resume branch of OnApplicationPause compares against it to
    /// decide whether to restart the game.
    /// </summary>
    private				System.DateTime			m_dtPauseTime                   = new System.DateTime();
    /// <summary>
    /// Handle of the pending delayed-hide coroutine from DisConnectLoadingPopup, kept so a later
    /// hide can stop it.
    /// </summary>
    private Coroutine DelayCorotin;

	[HeaderAttribute("네트워크 에러팝업")]
	public				GameObject				m_objPopUpNetworkError			= null;
	public				UILabel					m_labelErrorText				= null;
	
	public				GameObject				m_objTipParent					= null;
	public				UILabel					m_labelTip1						= null;
	public				UILabel					m_labelTip2						= null;
	public				UISprite				m_imgIcon						= null;
	public				UISprite				m_imgSubBg						= null;
	public				UISprite				m_imgBg							= null;
	public				GameObject				m_goKakaoLogo                   = null;
	public				GameObject				m_goKakaoLogo_1280_720          = null;
	public				GameObject				m_goKakaoLogo_1600_720          = null;
	public				GameObject				m_goKakaoLogo_iPad_1024_768     = null;
	public				GameObject				m_goKakaoLogo_iPad_Retina_2048_1536	= null;
	public				GameObject				m_goKakaoLogo_iPhone_3_5		= null;
	public				GameObject				m_goKakaoLogo_iPhone_4_0		= null;
	public				GameObject				m_goKakaoLogo_iPhone_4_7		= null;
	public				GameObject				m_goKakaoLogo_iPhone_5_5		= null;
	public				GameObject				m_goKakaoLogo_iPhone_X			= null;
	public				AudioSource				m_asKakaoLogo					= null;

	public				GameObject				m_goIntro						= null;
	public				AudioSource				m_asIntro						= null;

	// Net
	public				FMINGAME_PACKET_ERROR	m_curPopupState					= FMINGAME_PACKET_ERROR.NULL;

	/// <summary>
	/// True while co_ActiveWaitingUI is pending. PopWaiting and HideWaiting clear it, so a
	/// coroutine that wakes after the wait ended shows nothing.
	/// </summary>
	private				bool					m_bWaitUIActive					= false;
	/// <summary>
	/// When true, EnableTouch always applies false, whatever the caller asked for.
	/// </summary>
	public				static	bool			disabledGlobalTouch				= false;
	/// <summary>
	/// One-shot flag: the next FadeInFinishEvent skips re-enabling touch and clears the flag.
	/// </summary>
	public				static	bool			skipedOnceTouchForFadeIn		= false;
	/// <summary>
	/// One-shot flag: the next PopWaiting that reaches zero skips re-enabling touch and clears the
	/// flag.
	/// </summary>
	public				static	bool			skipedOnceTouchForWaiting		= false;
	/// <summary>
	/// Age of the loading icon in seconds. Zero means the icon is not being timed, which is why
	/// ShowMainLoadingIcon starts it at 0.01 rather than 0.
	/// </summary>
	private				float					fWatingDurationTime				= 0f;
	public				NetworkReachability		internetState;
	/// <summary>
	/// Timer for the five-second check in LateUpdate that re-enables touch under popups when the UI
	/// stack is empty.
	/// </summary>
	private				float					fEnableTouchTime				= 0f;
	public				float					timeScaleEventQueue				= 1f;
	public				float					eventQueuePopupDuration			= 0.05f;
	public				float					eventQueuePopupCloseDelay		= 0.6f;
	public				float					fMoveSpeed						= 1f;
	/// <summary>
	/// Gate for the Escape key in Update; when false the back key is ignored entirely.
	/// </summary>
	public				bool					enableBackKey					= true;


	// PUBLIC FUNCTION BEGIN	
	//-------------------------------------------------	
	public TweenAlpha ObjBG
	{
		get
		{
			return m_objBg;
		}
	}

	public Camera CameraUI
	{
		get
		{
			return m_cameraUi;
		}
	}

	/// <summary>
	/// Re-reads the log text from MBGlobal each time it is called, so the label shows the text as
	/// of this call.
	/// </summary>
	public void ScreenLogView(bool bVisible)
	{
		m_objScreenLog.SetActive(bVisible);
		
		m_labelLog.text = MBGlobal.Instance().m_strTextLog;
	}
	// Config 설정
	public MBConfig Config
	{
		get
		{
			return m_Config;
		}
	}
	// PUBLIC FUNCTION END
	//-------------------------------------------------
	
	
	private GameObject m_BuffAlert = null;
	private UILabel m_lbBuffAlertText = null;

	/// <summary>
	/// Write-only. m_BuffAlert is looked up only when bTestScene is false, hence the null check
	/// before toggling it.
	/// </summary>
	public bool BuffAlert
	{	
		set
		{
			bool value1 = value;
			if (m_BuffAlert != null)
			{
				m_BuffAlert.SetActive(value1);
			}
		}
	}

	/// <summary>
	/// Write-only. Assigns the label found in Awake under the alert object.
	/// </summary>
	public string BuffAlertText
	{	
		set
		{
			m_lbBuffAlertText.text = value;
		}
		
	}
	
	/// <summary>
	/// True while the back-touch blocker object is shown.
	/// </summary>
	public bool IsBackTouchDisable()
	{
		return m_objBackTouch.activeSelf;
	}
	public void SetBackTouch(bool bVisible)
	{
		m_objBackTouch.SetActive(bVisible);
	}

	#region - OnApplication -
	/// <summary>
	/// Runs on quit: marks s_isAppQuit, saves the user settings, starts an online-status Off
	/// request and then drops the TCP connection.
	/// </summary>
	void OnApplicationQuit()
	{
        s_isAppQuit = true;
		
		Debug.Log(">>fla OnApplicationQuit()");
		
		MBGlobal.Instance().SettingData.SaveUserSetting();

		//Client Online Update
		MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncClientOnlineCheck(OnlineStatus.Off, null));

        //Network Off
        MBNetworkTcpManager.Instance().Disconnect();
	}
	
	

	/// <summary>
	/// Mutes sound on pause and restores it on resume. On resume it may restart the game after a
	/// long absence. Outside the NULL, title and in-game scenes it also reports the online state
	/// and, on pause, closes open popups.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		Debug.LogWarning("OnApplicationPause, MainFrame : " + pause);
        MBSoundManager.Instance().SoundOnOff(!pause);

        // Resume path. The elapsed-time check below uses the time recorded when the app was
        // paused.
        if (!pause)
		{
			Kakao3.OnAppResumed();
						
			StartCoroutine(PlayApplicationFocus());
			
			
			if(!MBEventQueueIngameInvite.bDisableTouchInviting)
			{
				MBEventQueueIngameInvite.EnableTouchInInviting(true);
			}

			// Current local time, compared with the recorded pause time.
			System.DateTime cur = MBUtil.ToDateTimeFromNow().ToLocalTime();
			
			// Only the day-of-month field is compared. For example, a pause on the 5th and a
			// resume on the 6th restarts the game in any scene other than NULL, title or in-game,
			// and resets the stored time to now.
			if(m_dtPauseTime.Day != cur.Day)
			{
				m_dtPauseTime = cur;
				
				if(MBSceneManager.Instance().GetCurrentScene() != MB_SCENE.NULL && MBSceneManager.Instance().GetCurrentScene() != MB_SCENE._002_TITLE && MBSceneManager.Instance().GetCurrentScene() != MB_SCENE._013_GAME)
				{
					MBUtil.RestartGame();
				}
			}
			else
			{
				// Same day-of-month: a pause at 14:00 and a resume at 14:45 gives 45 minutes,
				// which is over 30, so the same scene rule decides whether to restart.
				double t = (cur - m_dtPauseTime).TotalMinutes;
				
				if(t > 30)
				{
					if(MBSceneManager.Instance().GetCurrentScene() != MB_SCENE.NULL && MBSceneManager.Instance().GetCurrentScene() != MB_SCENE._002_TITLE && MBSceneManager.Instance().GetCurrentScene() != MB_SCENE._013_GAME)
					{
						MBUtil.RestartGame();
					}
				}
			}
		}
		else
		{
			// Pause path: records the moment of pausing for the resume check above.
			Kakao3.OnAppPaused();
			m_dtPauseTime = MBUtil.ToDateTimeFromNow().ToLocalTime();			
		}
		
		// The online-status report and the popup closing happen only outside the NULL, title and
		// in-game scenes.
		if (MBSceneManager.Instance().GetCurrentScene () != MB_SCENE.NULL
			&& MBSceneManager.Instance().GetCurrentScene () != MB_SCENE._002_TITLE 
			&& MBSceneManager.Instance().GetCurrentScene () != MB_SCENE._013_GAME)
		{
			int innerStatus = 0;
			
			if (pause)
				innerStatus = OnlineStatus.Off;
			else
				innerStatus = OnlineStatus.On;

            NetResponse response = new NetResponse();
            // On success, a pending friend-request or gift marker is cleared and its badge
            // refreshed. A user count of 0 or less is shown as 1, so the badge never refreshes to
            // zero here.
            response.onDone = (NetResponse result) =>
            {
                if (result.isSuccess())
                {
                    if (MBGlobal.Instance().m_nGameserver_fri_req != 0)
                    {
                        MBGlobal.Instance().m_nGameserver_fri_req = 0;
                        MBGlobal.Instance().m_objBottomMenuUi.RefreshFriendCount(MBUserInfo.Instance.iFriendMenuCount.Val <= 0 ?
                            1 : MBUserInfo.Instance.iFriendMenuCount.Val);
                    }
                    if (MBGlobal.Instance().m_nGameserver_fri_gift != 0)
                    {
                        MBGlobal.Instance().m_nGameserver_fri_gift = 0;
                        MBCommonUIManager.Instance.m_leftMenu.RefreshMailCount(MBUserInfo.Instance.iMailCount.Val <= 0 ? 1 : MBUserInfo.Instance.iMailCount.Val);
                    }
                }
            };
            
            // Started on the MainFrame held by MBGlobal, so the request lives on this persistent
            // object rather than on a scene object.
            MBGlobal.Instance().m_MainFrame.StartCoroutine(
            MBNetworkHTTP.Instance().RequestFuncClientOnlineCheck(innerStatus, response));           
            Debug.LogWarning("RequestFuncClientOnlineCheck(), status:" + innerStatus);           

            // When going to the background, the current common popup is closed and a loaded invite
            // popup is removed at once.
            if (innerStatus == OnlineStatus.Off)
			{
				//창을 닫는다
				if (MBCommonUIManager.m_curPopUp != null && MBCommonUIManager.m_curPopUp.isActiveAndEnabled)
				{
					MBCommonUIManager.m_curPopUp.CloseStart();
				}
				
				PopUpInviteFriends inviteFriendPopup = MBUIStateManager.Instance.GetLoadedPopup (PopUpInviteFriends.StateName) as PopUpInviteFriends;
				if (inviteFriendPopup != null && inviteFriendPopup.isActiveAndEnabled)
				{
					inviteFriendPopup.RemoveImmediate();
				}
			}
		}





        // The online/offline state is also passed to FMRecommandCouple, but only while
        // IS_SNS_CONNECT is true.
        if (Kakao3.IS_SNS_CONNECT)
        {
            FMRecommandCouple.MyDataSettingAndSend(MBUserInfo.Instance, pause ? OnlineStatus.Off : OnlineStatus.On);            
        }
    }
	

	/// <summary>
	/// Losing focus stops looping sounds and saves the user settings when MBGlobal and its settings
	/// exist. Gaining focus only logs.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
    {
		Debug.LogWarning("OnApplicationFocus : " + focusStatus);
		
		if (!focusStatus)
		{
			MBSoundManager.Instance().StopLoop();

			if (MBGlobal.Instance () != null && MBGlobal.Instance ().SettingData != null)
			{
				MBGlobal.Instance ().SettingData.SaveUserSetting ();
			}
		}
    }
	#endregion
    /// <summary>
    /// Guard against re-entry into PlayApplicationFocus.
    /// </summary>
    bool isPlayingApplicationFocus = false;
	/// <summary>
	/// Forwards a resume to the main-menu scene when it is current. The body has no yield apart
	/// from the early exit, so it runs to completion inside the StartCoroutine call.
	/// </summary>
	private IEnumerator PlayApplicationFocus()
	{		
		if(isPlayingApplicationFocus)
		{
			yield break;
		}
		isPlayingApplicationFocus = true;
		
		Scene010MainMenu scene = null;
		
		if(MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU)
		{
			scene = MBUtil.GetScene010MainMenu();
			
			if(scene != null)
			{
				scene.OnApplicationPause(false);
			}
		}
		
		isPlayingApplicationFocus = false;
	}

	/// <summary>
	/// Tears the frame down and loads "Scene_Restart". It disables the UI cameras, waits for the
	/// asset bundle manager to be destroyed, then stops coroutines and destroys the common UI and
	/// this object.
	/// </summary>
	private IEnumerator CoDestroy()
	{
		CameraOff();
		yield return StartCoroutine(AssetBundleManager.Instance.DestroyBundleManager());
		StopAllCoroutines();
		
		if (MBCommonUIManager.Instance != null)
		{
			MBCommonUIManager.Instance.DestroyCommonUI();
		}
	
		// The object is destroyed before the global reference is cleared, so code that reads
		// m_MainFrame afterwards sees null.
		DestroyImmediate (gameObject);
		MBGlobal.Instance().m_MainFrame = null;
				
		// Polls the async load once per frame until isDone.
		var operation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Scene_Restart");
		while (!operation.isDone)
		{
			yield return null;
		}
		yield return operation;
	}
	
	/// <summary>
	/// Public entry for CoDestroy; the coroutine runs on this component.
	/// </summary>
	public void DestoryMainframe()
	{
		StartCoroutine(CoDestroy());
	}
	
	/// <summary>
	/// Turns off the UI input cameras under the main frame, the common UI and the current scene's
	/// root. Only the seven scenes listed below are handled; other scenes keep their cameras.
	/// </summary>
	private void CameraOff()
	{
		if (null != MBGlobal.Instance().m_MainFrame)
		{
			CameraOff (MBGlobal.Instance().m_MainFrame.gameObject);
		}
		if (null != MBCommonUIManager.Instance)
		{			
			CameraOff (MBCommonUIManager.Instance.gameObject);
		}
		
		MB_SCENE nScene = MBSceneManager.Instance().GetCurrentScene();
		if (nScene == MB_SCENE._002_TITLE)
		{
			Scene002Title scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene002Title;
			if (scene != null)
			{
				CameraOff(scene.gameObject);
			}
		}
		else if (nScene == MB_SCENE._010_MAIN_MENU)
		{
			Scene010MainMenu scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene010MainMenu;
			if (scene != null)
			{
				CameraOff(scene.gameObject);
			}
		}
		else if (nScene == MB_SCENE._100_CHARACTER_MANAGE)
		{
			Scene100CharacterManageNew scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene100CharacterManageNew;
			if (scene != null)
			{
				CameraOff(scene.gameObject);
			}
		}
		else if (nScene == MB_SCENE._200_DICE_MANAGE)
		{
			Scene200DiceManage scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene200DiceManage;
			if (scene != null)
			{
				CameraOff(scene.gameObject);
			}
		}
		else if (nScene == MB_SCENE._021_CARD_DECK)
		{
			Scene021CardDeck scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene021CardDeck;
			if (scene != null)
			{
				CameraOff(scene.gameObject);
			}
		}
		else if (nScene == MB_SCENE._012_WAIT_ROOM)
		{
			Scene012WaitRoom scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
			if (scene != null)
			{
				CameraOff(scene.gameObject);
			}
		}
		else if (nScene == MB_SCENE._013_GAME)
		{
			Scene013Game scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene013Game;
			if (scene != null)
			{
				CameraOff(scene.gameObject);
			}
		}
	}
	
	/// <summary>
	/// GetComponentsInChildren without the include-inactive flag finds only active UICameras, and
	/// the whole camera GameObject is deactivated, not just the component.
	/// </summary>
	private void CameraOff(GameObject goRoot)
	{
		UICamera[] objs = goRoot.GetComponentsInChildren<UICamera>();
		for (int i = 0; i < objs.Length; ++i)
		{
			objs[i].gameObject.SetActive (false);
		}
	}

	// Use this for initialization
	void Awake()
	{
		// Speed-up is allowed from the start; Update reads this flag every frame.
		m_bTimeScaleUp = true;

		SetBackTouch(false);
		
		// If the global already points at this instance, the object destroys itself and stops. If
		// it points at another one, that other frame is destroyed and this one takes its place.
		if (MBGlobal.Instance().m_MainFrame != null)
		{
			if (MBGlobal.Instance().m_MainFrame == this)
			{
				DestroyImmediate (gameObject);
				return;
			}
			else
			{
				DestroyImmediate (MBGlobal.Instance().m_MainFrame.gameObject);
				MBGlobal.Instance().m_MainFrame = null;
			}
		}
		
		// Keeps the frame alive across scene loads; everything it caches below relies on this.
		DontDestroyOnLoad(this.gameObject);
		
		if (MBGlobal.Instance().m_MainFrame == null)
		{
			MBGlobal.Instance().m_MainFrame		= this;
		}

		// Records the native resolution before any SetResolution call below.
		if(deviceData != null)
		{
			deviceData.width 	= Screen.currentResolution.width;
			deviceData.height 	= Screen.currentResolution.height;
			deviceData.rate		= Screen.currentResolution.refreshRate;
			
			deviceData.isFullScreen = Screen.fullScreen;
		}
		
		bool isS8 = false;
		// Matching either listed model code sets isS8, which skips the memory-based performance
		// rules further down.
		if(SystemInfo.deviceModel.Contains("SM-G960N") || SystemInfo.deviceModel.Contains("SM-G965N"))
		{
			isS8 = true;
		}

		// AND_PERFORMANCE_LEVEL을 먼저 체크 한다.
		m_androidPerformanceLevel = AND_PERFORMANCE_LEVEL.NONE;

		// 강제로 해상도를 1280*720 으로 낮춘다 2020-08-13
		// 단 그래픽 메모리가 256 이하이거나 시스템 메모리가 1000 이하일 경우 VERY_LOW로 설정한다.
		if(deviceData.width > 1280)
		{
			float fRealWidth = System.Convert.ToSingle(deviceData.width);
			float fRealHeight = System.Convert.ToSingle(deviceData.height);
			float fHeightWidthRatio = fRealHeight/fRealWidth;
			Screen.SetResolution(1280,System.Convert.ToInt32(1280f*fHeightWidthRatio),true);

			// On this path low memory marks VERY_LOW. The memory rules further down overwrite this
			// level unless isS8 is true.
			if(SystemInfo.graphicsMemorySize <= 256 || SystemInfo.systemMemorySize <= 1000)
			{
				m_androidPerformanceLevel = AND_PERFORMANCE_LEVEL.VERY_LOW;
			}
		}
		
		// 그래픽 메모리는 넉넉해야 하고, 해상도도 넉넉한 경우 그대로 유지
		else
		{
			// Only a low-memory device wider than 960 is lowered here. For example, 1024x768 with
			// 512 MB graphics and 2000 MB system memory gives a ratio of 0.75 and a target of
			// 960x720.
			if(SystemInfo.graphicsMemorySize <= 512 && SystemInfo.systemMemorySize <= 2000 && deviceData.width > 960)
			{
				float fRealWidth = System.Convert.ToSingle(deviceData.width);
				float fRealHeight = System.Convert.ToSingle(deviceData.height);
				float fHeightWidthRatio = fRealHeight/fRealWidth;
				Screen.SetResolution(960,System.Convert.ToInt32(960*fHeightWidthRatio),true);
			}
			
			// Quality level 0 is applied only on this branch; screens wider than 1280 keep their
			// current quality level.
			QualitySettings.SetQualityLevel(0); // 0입호로 고정
		}
		
		Debug.Log(string.Format("### Width:{0} Height:{1} Rate:{2}",Screen.currentResolution.width,Screen.currentResolution.height,Screen.currentResolution.refreshRate));
		Debug.Log(string.Format("### Graphics Mem:{0}\nSystem Mem:{1}",SystemInfo.graphicsMemorySize,SystemInfo.systemMemorySize));
		
		// Fullscreen is forced, then the post-change values are captured into the underscore
		// fields.
		Screen.fullScreen				= true;
		if(deviceData != null)
		{
			deviceData._width			= Screen.currentResolution.width;
			deviceData._height			= Screen.currentResolution.height;
			deviceData._isFullScreen	= Screen.fullScreen;
		}
		
		// Children are looked up by fixed names and paths. A missing one makes Find return null,
		// and the following .gameObject or GetComponent call throws, so these names must exist in
		// the prefab.
		Transform ObjGlobalUI				= transform.Find("GlobalUI");
		Transform ObjUIRoot					= transform.Find("UIRoot");
		
		m_cameraBg							= transform.Find("CameraMainFrame").gameObject;
		m_objScreenText						= ObjUIRoot.Find("Message").gameObject;

		m_objWaiting						= ObjGlobalUI.Find("Waiting").gameObject;
		m_popupLoading						= ObjUIRoot.Find("Popup_Loading").GetComponent<MBPopupLayer>();

		m_objBg								= ObjUIRoot.Find("BG").GetComponent<TweenAlpha>();
		

		m_cameraUi = transform.Find ("CameraUI").GetComponent<Camera>();
		
		m_Config							= transform.Find("Config").GetComponent<MBConfig>();
		
		// Test scenes skip the loading tip, join-cancel button, empty popup, buff alert and toast,
		// so those fields stay null there. Several methods null-check them for that reason.
		if (!bTestScene)
		{
			m_objJoinCancel						= ObjUIRoot.Find("BG/JoinCancelBtn").gameObject;
			m_loadingTip						= ObjUIRoot.Find("BG/LoadingTip").GetComponent<MBUILoadingTip>();
			
			m_objEmptyPopup						= transform.Find("EmptyPopup").gameObject;
		
			// Find on a missing path returns null and .gameObject then throws, so the null check
			// on temp only helps when the object exists.
			m_BuffAlert = ObjGlobalUI.Find("Popup_newcardsdill_new").gameObject;
			GameObject temp = ObjGlobalUI.Find("Popup_newcardsdill_new/Content Text").gameObject;
			
			if (null != temp)
			{
				m_lbBuffAlertText = temp.GetComponent<UILabel>();
				if (null == m_lbBuffAlertText)
				{
					Debug.LogError ("MBMainFrame::Awake(), null == m_lbBuffAlertText");
				}
			}

			m_BuffAlert.SetActive(false);

			// The toast starts hidden. Its member bundle is built once, only if the inspector did
			// not already supply one.
			m_goGoAchievement = ObjGlobalUI.Find("Popup_Toast_Achieve").gameObject;
			if (null != m_goGoAchievement)
			{
				m_goGoAchievement.SetActive(false);
				m_twGoAchievement = m_goGoAchievement.transform.Find("root").GetComponent<TweenPosition>();
				if (m_memGoAchievement == null)
				{
					m_memGoAchievement = new ToastAchieveMember();
					m_memGoAchievement.lbTitle = m_twGoAchievement.transform.Find("Label1").GetComponent<UILabel> ();
					m_memGoAchievement.lbText = m_twGoAchievement.transform.Find("Label2").GetComponent<UILabel> ();
					m_memGoAchievement.sprApeach = m_twGoAchievement.transform.Find("img_apeach").GetComponent<UISprite>();
					m_memGoAchievement.panelMuzi = m_twGoAchievement.transform.Find("img_muzi").GetComponent<UIPanel>();
					m_memGoAchievement.goAchieve = m_twGoAchievement.transform.Find("btn_go").gameObject;
					m_memGoAchievement.goShop = m_twGoAchievement.transform.Find("btn_goShop").gameObject;
				}
			}
			
			// Hides the icon; the EnableTouch(false) call later in Awake still leaves touch
			// disabled when Awake ends.
			ShowMainLoadingIcon(false);
			if(m_loadingTip!=null)	m_loadingTip.gameObject.SetActive(false);
		}
		
		m_objFps					= ObjUIRoot.Find("FPS").GetComponent<UILabel>();
				
		// Both values start at 1000 (timeScale 1.0), so Update makes no write until something
		// changes f_TimeScale.
		f_TimeScale = f_PrevTimeScale = 1000f;
		MBSceneManager.Instance().m_blnSceneChangeCompleted = true;
		
		// 팝업이 보이면 뒷배경 검은색
		m_ColorPopupBG = new Color(13/255f, 13/255f, 13/255f, 217/255f);
		
		// Font size is 2.25% of screen width. For example, a width of 1280 gives (int)28.8 = 28.
		n_GUIFontSize 						= (int)(Screen.width * 0.0225); // Basic Font Size
		
		// FPS
		m_objFps.gameObject.SetActive (MBConst.IS_DRAW_FPS && !(MBBuildSetting.NETWORK_TYPE == (int)MBBuildSetting.NetworkType.REAL));
		
		if(MBBuildSetting.DEV_SETTING)
		{
			m_objFps.gameObject.SetActive (true);
		}
		else
		{
			m_objFps.gameObject.SetActive (false);
		}
		
		// Touch starts disabled; it is enabled again by the first fade-in finish or waiting
		// release.
		EnableTouch (false);

		MBGlobal.Instance().SetScreenMessage(null);
		
		// -------------------------------------------------
		// ## FPS 설정 ##
		// -------------------------------------------------
		UnityEngine.QualitySettings.vSyncCount 		= 0;
		UnityEngine.Application.targetFrameRate 	= 60;
		// -------------------------------------------------
		
		if(!isS8)
		{
			if(SystemInfo.graphicsMemorySize <= 512 && SystemInfo.systemMemorySize <= 2000)
			{
				m_androidPerformanceLevel = AND_PERFORMANCE_LEVEL.VERY_LOW;
				
				UnityEngine.Application.targetFrameRate = 60;
			}
			else if(SystemInfo.graphicsMemorySize <= 512 && SystemInfo.systemMemorySize <= 3000)
			{
				m_androidPerformanceLevel = AND_PERFORMANCE_LEVEL.LOW;
				
				UnityEngine.Application.targetFrameRate = 60;
			}
			else if(SystemInfo.graphicsMemorySize <= 1024 && SystemInfo.systemMemorySize <= 2000)
			{
				m_androidPerformanceLevel = AND_PERFORMANCE_LEVEL.NORMAL;

				UnityEngine.Application.targetFrameRate = 60;
			}
			else
			{
				m_androidPerformanceLevel = AND_PERFORMANCE_LEVEL.NONE;

				UnityEngine.Application.targetFrameRate = 60;
			}
		}
		
		// Directory prefix with a trailing slash, for files written under the persistent data
		// path.
		szTimeRecordSavePath          = Application.persistentDataPath + "/";
		
		m_settingData					= new MBSettingData();

		MBGlobal.Instance().LoadNoticeLogFromFile();

        MBUtil.RemoveAiTimeRecord();

		if (m_objEmptyPopup != null) m_objEmptyPopup.SetActive(false);
		if (m_objPopUpNetworkError != null) m_objPopUpNetworkError.SetActive(false);
	}

	/// <summary>
	/// Coroutine start-up. It enables background running, initialises the SDK, loads the initial
	/// language assets, shows a two-second logo sized to the aspect ratio and removes it, disables
	/// the ticker, hooks notifications, keeps the screen awake and finally calls Restart.
	/// </summary>
	IEnumerator Start()
	{
		Debug.Log(Application.runInBackground.ToString());
		Application.runInBackground = true;

		SingularSDK.InitializeSingularSDK();

		ScreenLogView(false);

		MBCommonData.loadInitialAsset(MBGlobal.Instance().SettingData.m_eLanguage);

		// Used to pick the logo. For example, 2960x1440 gives about 2.06 and the wide logo, while
		// 1920x1080 gives about 1.78 and the standard one.
		float aspect = (float)Screen.width / (float)Screen.height;

		// The logo sound plays at full volume only if both the sound and background-sound options
		// are on; otherwise it is muted.
		m_asKakaoLogo.volume = MBSettingData.m_bLocalSoundOption && MBSettingData.m_bLocalBGSoundOption ? 1f : 0f;

		m_objBg.gameObject.SetActive(false);

		// Every logo variant is hidden first so that only the one chosen below is seen.
		m_goKakaoLogo_1280_720.SetActive(false);
		m_goKakaoLogo_1600_720.SetActive(false);
		m_goKakaoLogo_iPad_1024_768.SetActive(false);
		m_goKakaoLogo_iPad_Retina_2048_1536.SetActive(false);
		m_goKakaoLogo_iPhone_3_5.SetActive(false);
		m_goKakaoLogo_iPhone_4_0.SetActive(false);
		m_goKakaoLogo_iPhone_4_7.SetActive(false);
		m_goKakaoLogo_iPhone_5_5.SetActive(false);
		m_goKakaoLogo_iPhone_X.SetActive(false);

		// 가로 비율이 2:1 보다 긴 기기는 와이드 로고를 보여준다.
		if (aspect > 2f)
		{
			m_goKakaoLogo_1600_720.SetActive(true);
			yield return new WaitForSeconds(2f);
			m_goKakaoLogo_1600_720.SetActive(false);
		}
		else
		{
			m_goKakaoLogo_1280_720.SetActive(true);
			yield return new WaitForSeconds(2f);
			m_goKakaoLogo_1280_720.SetActive(false);
		}

		// The fade background is shown before the logo parent is destroyed, with a frame yielded
		// in between.
		m_objBg.gameObject.SetActive(true);
		yield return null;

		DestroyImmediate(m_goKakaoLogo);
		yield return null;

		MBMissionTickerManager.Instance.gameObject.SetActive(false);

		// Clears the app icon badge and routes incoming notifications to OnNotification.
		NativePluginManager.Instance.SetAppIconBadge(0);
		NativePluginManager.Instance.m_onNotification = OnNotification;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		Restart();
	}

	public void SetNewTickerPos(float y)
	{
		m_BuffAlert.transform.localPosition = new Vector3(0f, y);
	}

	/// <summary>
	/// Jumps to s_StartingScene without waiting for the current scene to finish.
	/// </summary>
	public void Restart()
	{
		MBSceneManager.Instance().ChangeSceneWithoutWaiting(s_StartingScene, null);
	}

	/// <summary>
	/// Only when not connected: it blocks input with PushWaiting, switches account, and in the
	/// callback restarts, marks the re-login, resets the listener flag and releases the wait.
	/// </summary>
	public void RestartKakaoLogin()
	{
		if (!Kakao3.IS_SNS_CONNECT)
		{
			MBGlobal.Instance().m_MainFrame.PushWaiting();
			Kakao3.SwitchAccountKakao(() =>
			{
				Restart();
				s_bRestartKakaoLogin = true;
				Kakao3.s_bOnceRegisterOnlinePushListerner = false;
				MBGlobal.Instance().m_MainFrame.PopWaiting();
			});
		}
	}

	/// <summary>
	/// Input is gated by the UICamera on the main-frame camera object, through both touch and
	/// mouse.
	/// </summary>
	public void EnableTouch(bool blnSrc)
	{
		if (disabledGlobalTouch)
		{
			blnSrc = false;
		}

		m_cameraBg.GetComponent<UICamera>().useTouch = blnSrc;
		m_cameraBg.GetComponent<UICamera>().useMouse = blnSrc;
	}

	/// <summary>
	/// The empty popup is a blocker, so enabling touch under popups hides it. In the in-game scene
	/// it is always hidden, whatever the value.
	/// </summary>
	public void EnableTouchUnderPopup(bool value)
	{
		if (m_objEmptyPopup != null)
		{
			m_objEmptyPopup.SetActive(!value);

			// 인게임에서는 항상 끈다.
			if (MBSceneManager.Instance() != null && MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME)
			{
				m_objEmptyPopup.SetActive(false);
			}
		}
	}

	/// <summary>
	/// True when the blocker is not active in the hierarchy. Unlike the setter this does not
	/// null-check, so it needs the empty popup that exists only outside test scenes.
	/// </summary>
	public bool IsEnableTouchUnderPopup()
	{
		return !m_objEmptyPopup.activeInHierarchy;
	}

	/// <summary>
	/// True only when both touch and mouse are enabled on the UICamera.
	/// </summary>
	public bool IsEnableTouch()
	{
		return m_cameraBg.GetComponent<UICamera>().useTouch && m_cameraBg.GetComponent<UICamera>().useMouse;
	}
	
	/// <summary>
	/// While false, Update pins the time scale at 1000 every frame, unless cheat mode is on.
	/// </summary>
	public bool m_bTimeScaleUp = true;	// 허용
	public bool IsTimeScaleUp
	{
		set
		{
			m_bTimeScaleUp = value;
		}

		get
		{
			return m_bTimeScaleUp;
		}
	}
	
	public				string      szTimeRecordSavePath = string.Empty;
	        
	/// <summary>
	/// Not read by the code shown here.
	/// </summary>
	private				float       fWatingViewTime = 10f;

	/// <summary>
	/// Per-frame driver. It tracks network reachability, times out a stuck loading icon, manages
	/// the time scale, handles the Escape and Home keys and the dev gestures, then ticks the TCP
	/// layer and the event queue.
	/// </summary>
	void Update()
	{
		// Logs only when the reachability changes.
		if (internetState != Application.internetReachability)
		{
			internetState = Application.internetReachability;
			Debug.Log("Internet : " + internetState.ToString());
		}

		// While offline, touch is re-enabled for the inviting flow unless invite touch is disabled
		// or an invite popup is open.
		if (internetState == NetworkReachability.NotReachable
			&& !MBEventQueueIngameInvite.bDisableTouchInviting
			&& !MBEventQueueIngameInvite.IsOpenInvitePopup())
		{
			MBEventQueueIngameInvite.EnableTouchInInviting(true);
		}

		// 로딩 아이콘이 너무 오래 떠 있으면 닫는다.
		if (fWatingDurationTime > 0f)
		{
			fWatingDurationTime += Time.deltaTime;
			if (fWatingDurationTime > MBConst.HTTP_PACKEY_DELAY)
			{
				fWatingDurationTime = 0f;
				ShowMainLoadingIcon(false);
			}
		}

		// Outside cheat mode, speed-up is allowed and f_TimeScale is recomputed every time the
		// one-second accumulator fills.
		if (!MBGlobal.Instance().m_bCheat)
		{
			if (IsTimeScaleUp)
			{
				fSpeedCheck += Time.deltaTime;
				if (fSpeedCheck >= 1f)
				{
					// The overshoot past one second scales the speed. For example, if the
					// accumulator reaches 1.02, f_TimeScale becomes 1000 + 0.02 × 7000 = 1140, so
					// Time.timeScale is 1.14; exactly 1.0 gives 1.0.
					float fOverTime = fSpeedCheck - 1f;
					f_TimeScale = 1000f + fOverTime * 7000f;
					fSpeedCheck = 0f;
				}

				if (f_TimeScale != f_PrevTimeScale)
				{
					f_PrevTimeScale = f_TimeScale;
					Time.timeScale = f_TimeScale * 0.001f;
				}
			}
			else
			{
				f_PrevTimeScale = 1000f;
				f_TimeScale = 1000f;
				Time.timeScale = f_TimeScale * 0.001f;
			}
		}
		else if (f_TimeScale != f_PrevTimeScale)
		{
			f_PrevTimeScale = f_TimeScale;
			Time.timeScale = f_TimeScale * 0.001f;
		}

		// Until the scene change completes, the keys, dev gestures, FPS label, console and the TCP
		// and event-queue ticks below are all skipped.
		if (!MBSceneManager.Instance().m_blnSceneChangeCompleted)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.Escape) && enableBackKey)
		{
			OnClickedBackKey();
		}

		// Home saves the log list.
		if (Input.GetKeyDown(KeyCode.Home))
		{
			MBLogFileManager.Instance().SaveList(false);
		}

		if (MBBuildSetting.DEV_SETTING)
		{
			// Resets f_TouchingFPSTime whenever the touch count is not three; nothing shown here
			// increases it.
			if (Input.touchCount != 3)
			{
				f_TouchingFPSTime = 0f;
			}

			// 4개 터치를 1초 유지하면 FPS 표시 전환
			if (Input.touchCount == 4)
			{
				f_TouchingLogTime += Time.deltaTime;
				if (f_TouchingLogTime >= 1f)
				{
					f_TouchingLogTime = 0f;
					s_isShowFPS = !s_isShowFPS;
				}
			}
			else
			{
				f_TouchingLogTime = 0f;
			}

			if (MBSceneManager.Instance() != null && MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME)
			{
				if (Input.touchCount != 5)
				{
					f_TouchingExitTime = 0f;
				}
			}
		}

		// Frames are counted only while the display is on. About once a second the label shows the
		// count, the current time scale and the allocated, reserved and unused reserved memory in
		// units of 1,000,000 bytes.
		if (MBBuildSetting.DEV_SETTING && m_objFps != null)
		{
			if (s_isShowFPS)
			{
				m_nFPS++;
				float fTime = Time.time;
				if (m_fpsTimeBuffer + 1f < fTime)
				{
					m_fpsTimeBuffer = fTime;
					m_objFps.text = string.Format("FPS : {0}\nTS : {1}\nAM : {2}MBytes\nRM : {3}MBytes\nURM : {4}MBytes",
						m_nFPS,
						f_PrevTimeScale,
						UnityEngine.Profiling.Profiler.GetTotalAllocatedMemoryLong() / 1000000L,
						UnityEngine.Profiling.Profiler.GetTotalReservedMemoryLong() / 1000000L,
						UnityEngine.Profiling.Profiler.GetTotalUnusedReservedMemoryLong() / 1000000L);

					// Colour thresholds: under 10 FPS red, 10 to 29 yellow, 30 or more green. For
					// example, 25 frames shows yellow.
					if (m_nFPS < 10)
					{
						MBWidgetUtil.SetColor(m_objFps.gameObject, Color.red);
					}
					else if (m_nFPS < 30)
					{
						MBWidgetUtil.SetColor(m_objFps.gameObject, Color.yellow);
					}
					else
					{
						MBWidgetUtil.SetColor(m_objFps.gameObject, Color.green);
					}

					m_nFPS = 0;
				}
			}
			else
			{
				m_objFps.text = string.Empty;
			}
		}

		if (MBBuildSetting.IS_DEBUG_MODE)
		{
			m_Console.Update();
		}

		// Network and event-queue ticks run last, and only once the scene change has completed.
		MBNetworkTCP.Update();
		MBNetworkTcpManager.Instance().Update();
		MBEventQueue.UpdateEventQueue();
	}
	
	/// <summary>
	/// Runs the scene manager's late update and MBGlobal's queued actions, then maintains the touch
	/// blockers.
	/// </summary>
	void LateUpdate()
	{
		MBSceneManager.Instance().LateUpdate();
		MBGlobal.Instance().ExcuteQueueImpements();
	
		if(MBSceneManager.Instance() != null)
		{
			if(MBGlobal.Instance().m_MainFrame == null)	return;
			
			// Outside the game scene, every five seconds an empty UI stack hides the empty-popup
			// blocker. In the game scene the back-touch blocker is hidden as soon as it is seen.
			if(MBSceneManager.Instance().GetCurrentScene() != MB_SCENE._013_GAME)
			{
				fEnableTouchTime += Time.deltaTime;
				
				if(fEnableTouchTime >= 5f)
				{
					fEnableTouchTime = 0;
					if(MBUIStateManager.Instance.m_sSceneState.Count == 0)
					{
						MBGlobal.Instance().m_MainFrame.EnableTouchUnderPopup(true);
					}
				}
			}
			else
			{
				if(IsBackTouchDisable())
				{
					SetBackTouch(false);
				}
			}
		}
	}
	#region - OnClickedBackKey -
	/// <summary>
	/// Back-key router. It ignores the key while touch is off or a script-active popup is on the
	/// stack, then tries fixed global popups, then scene-specific popups, then the UI stack, and
	/// finally the scene's own back handler. Each matched case returns or breaks so that one press
	/// acts once.
	/// </summary>
	public void OnClickedBackKey()
	{
		if (!IsEnableTouch())
		{
			return;
		}

		bool bHaveScriptActivePopupObject = false;
		// 가장 Front의 팝업 오브젝트를 찾는다.
		for (int kk = MBUIStateManager.Instance.m_sSceneState.Count - 1; kk >= 0; --kk)
		{
			MBUIState state = MBUIStateManager.Instance.m_sSceneState.ElementAt(kk);
			if (null != state && state.gameObject.layer == (int)MBACTIVE_LAYER.ACTIVE_SCRIPT_POPUP)
			{
				bHaveScriptActivePopupObject = true;
				break;
			}
		}

		// 가장 Front에 ScriptActive Popup이 있으면 MainFrame BackKey 이벤트 처리를 하지 않는다.
		if (bHaveScriptActivePopupObject)
		{
			return;
		}

		MB_SCENE nScene = MBSceneManager.Instance().GetCurrentScene();
		
		Scene002Title titleScene				= null;
		Scene010MainMenu mainMenu				= null;
		Scene012WaitRoom waitroom				= null;
		MBUIState popup							= null;
		MBShopPopup shop                        = null;
		MBOpenPackPopup openpack                = null;
		FMShopPresent present                   = null;

		// back Button Priority
		if (MBEventQueueIngameInvite.invitePopup != null
			&& MBEventQueueIngameInvite.invitePopup.gameObject.activeInHierarchy)
		{
			MBEventQueueIngameInvite.invitePopup.OnBtn1();
			return;
		}
		else if (MBTopInfomation.Instance.m_userInfo != null
			&& MBTopInfomation.Instance.m_userInfo.gameObject.activeInHierarchy)
		{
			MBTopInfomation.Instance.m_userInfo.CloseStart();
			return;
		}
		else if (null != (present = MBUIStateManager.Instance.GetLoadedPopup(FMShopPresent.StateName) as FMShopPresent)
			&& present.gameObject.activeInHierarchy)
		{
			present.OnClickedBackKey();
			return;
		}
		else if (null != (shop = MBUIStateManager.Instance.GetLoadedPopup(MBShopPopup.StateName) as MBShopPopup)
			&& shop != null
			&& shop.gameObject.activeInHierarchy)
		{
			// In the skill scene the shop cannot be closed until both skill tutorial steps are
			// done.
			if (nScene == MB_SCENE._300_NATION_SKILL_MANAGE)
			{
				if(!FMMenuTutorialData.Instance().GetSkillTutoState(SkillPart.SkillNoneFree) ||
					!FMMenuTutorialData.Instance().GetSkillTutoState(SkillPart.SkillBase))
				{
					return;
				}
			}

			// During the shop tutorial step this branch does not close the shop and falls through
			// to the checks below.
			if (FMMenuTutorialData.Instance().GetTutorialStep() != FM_Main_Tuto_Step.Shop)
			{
				shop.OnClickedBackKey();
				return;
			}
		}
		
		if (Scene400Store1.m_systemPopup != null && Scene400Store1.m_systemPopup.gameObject.activeInHierarchy)
		{
			Scene400Store1.m_systemPopup.CloseStart();
			return;
		}
		// Scene-specific popups; a break here continues to the UI stack handling further down.
		switch (nScene)
		{
		case MB_SCENE._012_WAIT_ROOM:												// Wait Room Popup UI
			waitroom = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
			if (null != waitroom && waitroom.isOpenUserInfoPopup())
			{
				waitroom.CloseUserInfoPopup();
				return;
			}

			shop = MBUIStateManager.Instance.GetLoadedPopup(MBShopPopup.StateName) as MBShopPopup;
			if (null != shop && shop.gameObject.activeInHierarchy)
			{
				shop.OnClickedBackKey();
				return;
			}

			popup = MBUIStateManager.Instance.GetLoadedPopup(Popup_ChannelRestore.StateName);
			if (popup != null && popup.gameObject.activeInHierarchy)
			{
				popup.OnClickedBackKey();
				return;
			}
			
			popup = MBUIStateManager.Instance.GetLoadedPopup(Popup_ChannelSafeMoney.StateName);
			// When the safe-money popup is up, a current common popup on top of it is closed
			// first, otherwise the safe-money popup handles the key.
			if (popup != null && popup.gameObject.activeInHierarchy)
			{
				if (MBCommonUIManager.m_curPopUp != null && MBCommonUIManager.m_curPopUp.isActiveAndEnabled)
				{
					MBCommonUIManager.m_curPopUp.CloseStart();
					return;
				}
				else
				{
					popup.OnClickedBackKey();
					return;
				}
			}
			break;
		case MB_SCENE._002_TITLE:													// Title Scene UI
            // The flag is true when the nickname popup is not open before the title scene handles
            // the key. Only then can the exit popup be pushed, if none exists and the stack is
            // empty, or closed, if it is active.
            titleScene = MBSceneManager.Instance().GetSceneState(MB_SCENE._002_TITLE) as Scene002Title;
			if (null != titleScene)
			{
				bool blnOpenNicknamePopup = false;
				if (!titleScene.IsOpenNickNamePopup())
				{
					blnOpenNicknamePopup = true;
				}

				titleScene.OnClickedBackKey();
				
				if (blnOpenNicknamePopup)
				{			
					// The Unity null check also treats a destroyed popup as null, so a new exit
					// popup can be pushed after the previous one has been destroyed.
					if (popupExit == null && MBUIStateManager.Instance.m_sSceneState.Count == 0)
					{
						popupExit = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(MBText.popup_Exit_Title, MBText.popup_Exit, false);
						// Depth 5000 and sorting order 12 put the exit popup above the other UI;
						// its first button quits the application.
						popupExit.transform.GetComponent<UIPanel>().depth = 5000;
						popupExit.transform.GetComponent<UIPanel>().sortingOrder = 12;
						popupExit.m_onBtn0 = () => 
						{
	                        Application.Quit();
						};
						return;
					}
					else if (popupExit != null && popupExit.gameObject.activeInHierarchy)
					{
						popupExit.CloseStart ();
						return;
					}
				}
			}
			break;
		case MB_SCENE._100_CHARACTER_MANAGE:
			mainMenu = MBSceneManager.Instance().GetSceneState(MB_SCENE._010_MAIN_MENU) as Scene010MainMenu;
			if (null != mainMenu && null != mainMenu.m_viewRank && null != mainMenu.m_viewRank.m_userInfo && mainMenu.m_viewRank.m_userInfo.gameObject.activeInHierarchy)
			{
				mainMenu.m_viewRank.m_userInfo.CloseStart();
				return;
			}
			break;
		case MB_SCENE._021_CARD_DECK:
		case MB_SCENE._200_DICE_MANAGE:												// dice setting menu
			mainMenu = MBSceneManager.Instance().GetSceneState(MB_SCENE._010_MAIN_MENU) as Scene010MainMenu;
			if (null != mainMenu && null != mainMenu.m_viewRank && null != mainMenu.m_viewRank.m_userInfo && mainMenu.m_viewRank.m_userInfo.gameObject.activeInHierarchy)
			{
				mainMenu.m_viewRank.m_userInfo.CloseStart();
				return;
			}			
			break;
		// The main menu checks specific popups in a fixed order, then the rank user-info panel,
		// the building store, the open-pack popups and the current common popup. With an empty
		// stack it pushes the exit popup.
		case MB_SCENE._010_MAIN_MENU:												// Main Menu UI
			popup = MBUIStateManager.Instance.GetLoadedPopup(Popup_SpecialPresent.StateName);
			if (popup != null && popup.gameObject.activeInHierarchy)
			{
				popup.OnClickedBackKey();
				return;
			}

			popup = MBUIStateManager.Instance.GetLoadedPopup(MBBasicBtnPopupWithIcon.StateName);
			if (popup != null && popup.gameObject.activeInHierarchy)
			{
				popup.OnClickedBackKey();
				return;
			}

			popup = MBUIStateManager.Instance.GetLoadedPopup(Popup_ChannelRestore.StateName);
			if (popup != null && popup.gameObject.activeInHierarchy)
			{
				popup.OnClickedBackKey();
				return;
			}

			MBBasicBtn2Popup pop2Btn;
			pop2Btn = MBUIStateManager.Instance.GetLoadedPopup(MBBasicBtn2Popup.StateName_01) as MBBasicBtn2Popup;
			// The StateName_01, 03 and 04 popups are closed whenever they are loaded, without an
			// active check.
			if (pop2Btn != null)
			{
				pop2Btn.CloseStart();
				return;
			}

			MBBasicBtn1Popup pop1BtnOne;
			pop1BtnOne = MBUIStateManager.Instance.GetLoadedPopup(MBBasicBtn1Popup.StateName_03) as MBBasicBtn1Popup;
			if (pop1BtnOne != null)
			{
				pop1BtnOne.CloseStart();
				return;
			}

			MBBasicBtn1Popup pop1BtnTen;
			pop1BtnTen = MBUIStateManager.Instance.GetLoadedPopup(MBBasicBtn1Popup.StateName_04) as MBBasicBtn1Popup;
			if (pop1BtnTen != null)
			{
				pop1BtnTen.CloseStart();
				return;
			}

			bool bActive = false;

			mainMenu = MBSceneManager.Instance().GetSceneState(MB_SCENE._010_MAIN_MENU) as Scene010MainMenu;
			if (null != mainMenu)
			{
				if (null != mainMenu.m_viewRank && null != mainMenu.m_viewRank.m_userInfo && mainMenu.m_viewRank.m_userInfo.gameObject.activeInHierarchy)
				{
					// While the user-info panel is open, a message or one-button popup on top of
					// the stack takes the key first; otherwise the panel itself closes.
					if (MBUIStateManager.Instance.m_sSceneState.Peek() is MessageSendPopup)
					{
						MBUIStateManager.Instance.m_sSceneState.Peek().OnClickedBackKey();
						bActive = true;
					}
					else if (MBUIStateManager.Instance.m_sSceneState.Peek() is MessageViewPopup)
					{
						MBUIStateManager.Instance.m_sSceneState.Peek().OnClickedBackKey();
						bActive = true;
					}
					else if (MBUIStateManager.Instance.m_sSceneState.Peek() is MBBasicBtn1Popup)
					{
						MBUIStateManager.Instance.m_sSceneState.Peek().OnClickedBackKey();
						bActive = true;
					}
					else
					{
						mainMenu.m_viewRank.m_userInfo.CloseStart();
						bActive = true;
					}
				}
				else if(null != Popup_BuildingStore.Instance && Popup_BuildingStore.Instance.IsOpen)
				{
					Popup_BuildingStore.Instance.SetVisibleBuildingShop(false);
					bActive = true;
				}
				else if(MBUIStateManager.Instance.IsLoadedPopup(MBOpenPackPopup.StateName) || MBUIStateManager.Instance.IsLoadedPopup(MBOpenPackCharacterPopup.StateName))
				{
					// Both open-pack popups can receive the key in the same press. The character
					// one is skipped during the shop tutorial step.
					MBUIState openPackPopup = MBUIStateManager.Instance.GetLoadedPopup(MBOpenPackPopup.StateName);
					if(openPackPopup!=null)
					{
						openPackPopup.OnClickedBackKey();
						bActive = true;
					}

					MBUIState openCharPopup = MBUIStateManager.Instance.GetLoadedPopup(MBOpenPackCharacterPopup.StateName);
					if(openCharPopup!=null 
						&& FMMenuTutorialData.Instance().GetTutorialStep()!=FM_Main_Tuto_Step.Shop)
					{
						openCharPopup.OnClickedBackKey();
						bActive = true;
					}
				}
				else if (MBCommonUIManager.m_curPopUp != null && MBCommonUIManager.m_curPopUp.isActiveAndEnabled)
				{
					if (MBUIStateManager.Instance.m_sSceneState.Peek() is MessageSendPopup)
					{
						MBUIStateManager.Instance.m_sSceneState.Peek().OnClickedBackKey();
						bActive = true;
					}
					else if (MBUIStateManager.Instance.m_sSceneState.Peek() is MessageViewPopup)
					{
						MBUIStateManager.Instance.m_sSceneState.Peek().OnClickedBackKey();
						bActive = true;
					}
					else if (MBUIStateManager.Instance.m_sSceneState.Peek() is MBBasicBtn1Popup)
					{
						// A skill result popup on top is ignored while downloading and otherwise
						// closed through OnClickedClose, returning directly without the generic
						// one-button handling.
						if (MBUIStateManager.Instance.m_sSceneState.Peek() is FMShopSkillResultPopup)
						{
							MBUIState state = MBUIStateManager.Instance.m_sSceneState.Peek();
							FMShopSkillResultPopup popup2 = state as FMShopSkillResultPopup;
							if (popup2 != null)
							{
								FMShopSkillResultPopup.PopupState popState = popup2.GetState();
								if(popState == FMShopSkillResultPopup.PopupState.Downloading)
								{
									return;
								}
								popup2.OnClickedClose();
							}
							return;
						}
						MBUIStateManager.Instance.m_sSceneState.Peek().OnClickedBackKey();
						bActive = true;
					}
					else
					{
						MBCommonUIManager.m_curPopUp.CloseStart();
						bActive = true;
					}
				}
				else if (popupExit == null && MBUIStateManager.Instance.m_sSceneState.Count == 0)
				{
					popupExit = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(MBText.popup_Exit_Title, MBText.popup_Exit, false);
					popupExit.transform.GetComponent<UIPanel>().depth = 5000;
					popupExit.transform.GetComponent<UIPanel>().sortingOrder = 12;
					popupExit.m_onBtn0 = () => 
					{
						Application.Quit();
					};
					return;
				}
				if (bActive)
				{
					return;
				}
			}
			break;
		}
		////////////////////////////////////////////////////////
		// 2. UI Stack이 1개 이상이면 잔재한 것들을 닫아야 한다
		////////////////////////////////////////////////////////
		if (MBUIStateManager.Instance.m_sSceneState.Count > 0)
		{
			// During the shop tutorial with the store shop present, only stacks deeper than one
			// are popped. With a single entry the exit popup is offered, created with true as its
			// third argument, unlike the other exit popups.
			if (null != Scene400Store1.m_shopPop && (FMMenuTutorialData.Instance().GetTutorialStep()==FM_Main_Tuto_Step.Shop))
			{
				if (MBUIStateManager.Instance.m_sSceneState.Count > 1)
				{
					MBUIStateManager.Instance.m_sSceneState.Peek().OnClickedBackKey();
				}
				else if (popupExit == null)
				{
					popupExit = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(MBText.popup_Exit_Title, MBText.popup_Exit, true);
					popupExit.transform.GetComponent<UIPanel>().depth = 5000;
					popupExit.transform.GetComponent<UIPanel>().sortingOrder = 12;
					popupExit.m_onBtn0 = () => 
					{
						Application.Quit();
					};
				}
			}
			else if (nScene != MB_SCENE._002_TITLE)
			{	
				// The game scene treats one stack entry as its own pause state. In that case the
				// key goes to an open-pack sub-popup if one is open, otherwise to the scene.
				if (nScene == MB_SCENE._013_GAME)
				{
					if (MBUIStateManager.Instance.m_sSceneState.Count == 1)			// 게임 씬은 Pause 팝업 하나만 존재하지만 제외처리
					{
						openpack = MBUIStateManager.Instance.GetLoadedPopup(MBOpenPackPopup.StateName) as MBOpenPackPopup;
						if(openpack != null && openpack.IsOpenSubPopup())
						{
							openpack.CloseSubPopup();
							return;
						}

						MBSceneManager.Instance().GetCurrentSceneState().OnClickedBackKey();
					}
					else if (MBUIStateManager.Instance.m_sSceneState.Count >= 2)
					{
						bool pIsPopupClose = false;									// 팝업 있다 체크

						MBBasicBtn2Popup popupPause = 
						    MBUIStateManager.Instance.GetLoadedPopup(MBBasicBtn2Popup.StateName_02) as MBBasicBtn2Popup;
						if (popupPause != null)
						{
							popupPause.CloseStart();
							pIsPopupClose = true;
							return;
						}
						
						Popup_RankingUp rankingpop = MBUIStateManager.Instance.GetLoadedPopup(Popup_RankingUp.StateName) as Popup_RankingUp;
						if (null != rankingpop)
						{
							MBBasicBtn2Popup popupRanking = MBUIStateManager.Instance.GetLoadedPopup(MBBasicBtn2Popup.StateName) as MBBasicBtn2Popup;
							if (null != popupRanking)
							{
								popupRanking.CloseStart();
								pIsPopupClose = true;
							}
							else
							{
								rankingpop.CloseStart();
								pIsPopupClose = true;
							}
						}
						
						MBBasicBtn2Popup popupNotice = 
						    MBUIStateManager.Instance.GetLoadedPopup(MBBasicBtn2Popup.StateName_01) as MBBasicBtn2Popup;
						if (popupNotice != null)
						{
							popupNotice.CloseStart();
							pIsPopupClose = true;
						}
						
						MBBasicBtn1Popup popupAbilityGetAlert = 
						    MBUIStateManager.Instance.GetLoadedPopup(MBBasicBtn1Popup.StateName_03) as MBBasicBtn1Popup;
						if (popupAbilityGetAlert != null)
						{
							popupAbilityGetAlert.CloseStart();
							pIsPopupClose = true;
						}
						
						MBBasicBtn1Popup popupMakeAnimalAlert = 
						    MBUIStateManager.Instance.GetLoadedPopup(MBBasicBtn1Popup.StateName_04) as MBBasicBtn1Popup;
						if (popupMakeAnimalAlert != null)
						{
							popupMakeAnimalAlert.CloseStart();
							pIsPopupClose = true;
						}


						MBUIState popupResultLevelUp =  MBUIStateManager.Instance.IsLoadPopup(FM_COMMON_POPUPTYPE.IngameResultLevelUp);
						if(popupResultLevelUp != null
						   && popupResultLevelUp.gameObject.activeSelf)
						{
							popupResultLevelUp.OnClickedBackKey();
							pIsPopupClose = true;
						}

						shop = MBUIStateManager.Instance.GetLoadedPopup(MBShopPopup.StateName) as MBShopPopup;
						if (null != shop)
						{
							shop.OnClickedBackKey();
							pIsPopupClose = true;
						}

						if (MBTopInfomation.Instance.m_userInfo != null
						    && MBTopInfomation.Instance.m_userInfo.gameObject.activeInHierarchy)
						{
							MBTopInfomation.Instance.m_userInfo.CloseStart();
							pIsPopupClose = true;
						}

						openpack = MBUIStateManager.Instance.GetLoadedPopup(MBOpenPackPopup.StateName) as MBOpenPackPopup;
						if(openpack != null && openpack.IsOpenSubPopup())
						{
							openpack.CloseSubPopup();
							pIsPopupClose = true;
						}
						
						if (!pIsPopupClose)
						{
							MBSceneManager.Instance().GetCurrentSceneState().OnClickedBackKey();
						}
					}
				}
				else
				{
					// Other scenes (not the title) hand the key to the top of the stack; the title
					// scene falls out without further action.
					MBUIStateManager.Instance.m_sSceneState.Peek().OnClickedBackKey();	// 이미 스택에 UI를 쌓은 경우
				}
				return;
			}
		}
		//////////////////////////////
		// 3. 각 씬마다 다른 반응
		//////////////////////////////
		else
		{
			switch (nScene)
			{
			case MB_SCENE._100_CHARACTER_MANAGE:
				if (null != Scene100CharacterManageNew.m_scene100Char)
				{
					Scene100CharacterManageNew.m_scene100Char = null;
				}
				
				// Coming from the card deck, a scene list of one or fewer means this scene was
				// entered directly, so a full ChangeScene is used; otherwise TopChangeScene.
				if (MBSceneManager.Instance().m_ePrevScene == MB_SCENE._021_CARD_DECK)	// 이전씬이 카드팩씬이면 카드팩으로 되돌린다
				{
					if (MBSceneManager.Instance().m_lScene.Count <= 1)					// 메인씬으로 부터 현재 진입이라 보는 것이 합당하다
					{
						MBSceneManager.Instance().ChangeScene(MB_SCENE._021_CARD_DECK, null);
					}
					else
					{
						MBSceneManager.Instance().TopChangeScene(MB_SCENE._021_CARD_DECK, null);
					}
				}
				else																	// 일반적인 100번씬 BackKey 처리
				{
					MBSceneManager.Instance().GetCurrentSceneState().OnClickedBackKey();
				}
				break;
			case MB_SCENE._012_WAIT_ROOM:
				// During the Ready tutorial step the back key offers the exit popup instead of
				// leaving the wait room.
				if(FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Ready)
				{
					if (popupExit == null)
					{
						popupExit = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(MBText.popup_Exit_Title, MBText.popup_Exit, false);
						popupExit.transform.GetComponent<UIPanel>().depth = 5000;
						popupExit.transform.GetComponent<UIPanel>().sortingOrder = 12;
						popupExit.m_onBtn0 = () => 
						{
							Application.Quit();
						};
					}
				}
				else
				{
					Scene012WaitRoom scene = MBUtil.GetScene012WaitRoom();
					// The channel selector gets the key while it is open; otherwise the wait room
					// runs its exit check.
					if (!scene.IsOpenSelectChannel())
					{	
						scene.ExitSceneCheck();
					}
					else
					{
						scene.m_objChannel.OnClickedBackKey();
					}
				}
				break;
			case MB_SCENE._030_COMPETITION:		// WaitRoom도 똑같이 이 루틴을 탄다.
				Scene030Competition scene030 = MBUtil.GetScene030Competition ();
				if (null != scene030)
				{
					// 참여목록에 있으면 바로 나간다
					scene030.OnClickedBackKey();
				}
				break;
			case MB_SCENE._021_CARD_DECK:
			case MB_SCENE._300_NATION_SKILL_MANAGE:
				// When the main-menu scene is not loaded, this scene was opened on its own and a
				// full change back to the main menu is made; otherwise the scene handles the key.
				string strSceneName = MBSceneManager.Instance().GetSceneName(MB_SCENE._010_MAIN_MENU);
				if (!UnityEngine.SceneManagement.SceneManager.GetSceneByName(strSceneName).isLoaded)	// 메인씬으로 돌아간다
				{
					MBSceneManager.Instance().ChangeScene(MB_SCENE._010_MAIN_MENU, null);				// 단독 씬으로 열리있어서 메인메뉴로 돌아가야함
				}
				else																	// 정식 씬이 정상
				{
					MBSceneManager.Instance().GetCurrentSceneState().OnClickedBackKey();
				}
				break;
			case MB_SCENE._200_DICE_MANAGE:
				string strSceneName200 = MBSceneManager.Instance().GetSceneName(MB_SCENE._010_MAIN_MENU);
				if (!UnityEngine.SceneManagement.SceneManager.GetSceneByName(strSceneName200).isLoaded)	// 메인씬으로 돌아간다
				{
					MBSceneManager.Instance().ChangeScene(MB_SCENE._010_MAIN_MENU, null);				// 단독 씬으로 열리있어서 메인메뉴로 돌아가야함
				}
				else																	// 정식 씬이 정상
				{
					MBSceneManager.Instance().GetCurrentSceneState().OnClickedBackKey();
				}
				break;
			// Any other scene except the title uses its own back handler.
			default:
				if (nScene != MB_SCENE._002_TITLE)
				{
					MBSceneManager.Instance().GetCurrentSceneState().OnClickedBackKey();
				}
				break;
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Empty; calls have no effect.
	/// </summary>
	public void BgAniPlay()
	{
	}
	
	/// <summary>
	/// Empty; calls have no effect.
	/// </summary>
	public void BgAniPause()
	{
	}
	
	/// <summary>
	/// Empty; the log object is ignored.
	/// </summary>
	public void AddScreenLog(MBLog objLog)
	{
	}
	
	/// <summary>
	/// A positive alpha activates the background first, but zero does not deactivate it, so a
	/// zero-alpha background stays active.
	/// </summary>
	public void SetBgAlpha(float fAlpha)
	{
		if (fAlpha > 0f)
		{
			m_objBg.gameObject.SetActive(true);
		}
		
		MBWidgetUtil.SetAlpha(m_objBg.gameObject, fAlpha);
	}
	
	/// <summary>
	/// Fades the background out by playing the alpha tween in reverse from its end. The blocker is
	/// shown during the fade, and on finish the loading tip is hidden, touch is restored through
	/// FadeInFinishEvent and the blocker is hidden again.
	/// </summary>
	public void StartFadeIn( System.Action onFinish  = null )
	{
		EnableTouchUnderPopup (false);
		m_objBg.gameObject.SetActive(true);
		
        // Factor 1 puts the tween at its end, so PlayReverse runs the full length back to the
        // start.
        m_objBg.tweenFactor	= 1f;
		m_objBg.SetOnFinished(
			delegate {
				    HidePopupLoadingTip();
					FadeInFinishEvent( onFinish );
				    EnableTouchUnderPopup(true);
			});

		m_objBg.PlayReverse();
	}
	
	public void SceneIn()
	{
		FadeInFinishEvent( null );
	}
	
	/// <summary>
	/// Fades the background in while touch is off and the blocker is shown. On finish
	/// FadeOutFinishEvent forces full alpha and then runs the callback. The loading tip is shown
	/// only when requested.
	/// </summary>
	public void StartFadeOut( System.Action onFinish = null, bool applyLoadingTip = false)
	{
		EnableTouchUnderPopup (false);

		m_objBg.gameObject.SetActive(true);
		EnableTouch(false);
		
		if(applyLoadingTip)
		{
			ShowPopupLoadingTip();
		}
		else
		{
			HidePopupLoadingTip();
		}
		
		m_objBg.SetOnFinished(
			delegate {
				
				FadeOutFinishEvent( onFinish );
                EnableTouchUnderPopup(true);
			} );
		
		// 연출 빨리 가기
		if(s_bFadeOutSkip)
		{
			s_bFadeOutSkip 			= false;
			m_objBg.tweenFactor 	= 1f;
			m_objBg.PlayForward();
		}
		else
		{
			m_objBg.tweenFactor 	= 0f;
			m_objBg.PlayForward();
		}

	}
	
	/// <summary>
	/// Applies the fade-out end state immediately, without a tween.
	/// </summary>
	public void SceneOut()
	{
		FadeOutFinishEvent( null );
	}
	
	/// <summary>
	/// Ends a fade-in. Alpha is forced to 0 only when the tween starts from 0. Touch is re-enabled
	/// unless the one-shot skip flag is set, in which case the flag is cleared instead.
	/// </summary>
	public void FadeInFinishEvent( System.Action onFinish = null )
	{
		if (m_objBg.from == 0f)		SetBgAlpha (0f);
		if(skipedOnceTouchForFadeIn)
		{
			skipedOnceTouchForFadeIn = false;
		}
		else
		{
			EnableTouch(true);
		}
		
		if (onFinish != null)
		{
			onFinish();
		}
	}
	
	/// <summary>
	/// Forces full background alpha, then runs the callback.
	/// </summary>
	public void FadeOutFinishEvent( System.Action onFinish = null )
	{
		SetBgAlpha (1f);
		if (onFinish != null)
		{
			onFinish();
		}
	}
	
	/// <summary>
	/// Null clears the text and hides the message; any other string, including an empty one, shows
	/// it.
	/// </summary>
	public void SetScreenMessage(string strMessage)
	{
		if (strMessage == null)
		{
			MBNGUIUtil.SetLabelText(m_objScreenText,null);
			if(m_objScreenText.activeSelf)
			{
				m_objScreenText.SetActive( false );
			}
		}
		else
		{
			if(!m_objScreenText.activeSelf)
			{
				m_objScreenText.SetActive( true );
			}
			MBNGUIUtil.SetLabelText(m_objScreenText, strMessage);
		}
	}

	/// <summary>
	/// Target of the iTween "onupdate" callback by method name, so renaming it breaks the fades in
	/// DisConnectLoadingPopup.
	/// </summary>
	public void UpdateAlpha(float fAlpha) {
		m_imgBg.alpha = fAlpha;
	}

    /// <summary>
    /// Deactivates obj after the delay; used to let the Fade_In alpha tween finish before the popup
    /// disappears.
    /// </summary>
    IEnumerator DelayCorutin(GameObject obj, float fDelayTime) {
        yield return new WaitForSeconds(fDelayTime);

        obj.SetActive(false);
    }

    /// <summary>
    /// Configures the network error popup for eErrorType (text, icon, spinner and tip) and then
    /// shows or hides it. The background can be dimmed, fully black or tweened over 0.15 seconds.
    /// The shown error type is recorded in m_curPopupState.
    /// </summary>
    public void DisConnectLoadingPopup(bool bShow, FMINGAME_PACKET_ERROR eErrorType = FMINGAME_PACKET_ERROR.NULL,
        ChangeEffect _changeEff = ChangeEffect.None, bool bBlackBg = false)		// 에러팝업
	{
        float _ChangeTime = 0.15f;
        Debug.Log("### DisConnectLoadingPopup - bShow: " + bShow.ToString());
        
		m_labelTip1.text				= "tip.";

		//2016-07-19
		TweenRotation tr = m_imgIcon.GetComponent<TweenRotation>();
		if(tr != null) tr.enabled = false;

		// Types not listed leave the texts and icon as set by an earlier call.
		switch(eErrorType)
		{
		case FMINGAME_PACKET_ERROR.NETWORKDELAY:		// 국가 바꾸거나 나가는 경우
			m_labelErrorText.text		= MBText.tcp_error_delay;
			m_imgIcon.spriteName = "icon_network_01"; // 와이파이 icon
			m_imgIcon.gameObject.SetActive(true);
			m_imgSubBg.gameObject.SetActive(true);
			m_objTipParent.gameObject.SetActive(true);
			m_labelTip2.text				= MBText.wifi_connect_Instability;
			break;
		case FMINGAME_PACKET_ERROR.GAME_END:
			m_labelErrorText.text			= MBText.game_over_loby_move;
			m_imgIcon.spriteName = "icon_network_02"; // 네트워크오류 icon
			m_imgIcon.gameObject.SetActive(true);
			m_imgSubBg.gameObject.SetActive(true);
			m_objTipParent.gameObject.SetActive(false);
			break;
		case FMINGAME_PACKET_ERROR.LADDERGAME_ING:
			m_labelErrorText.text			= MBText.minigame_already_proceed;
			m_imgIcon.spriteName = "icon_network_03"; // 로딩중 icon
			if(tr != null) tr.enabled = true;
			m_imgIcon.gameObject.SetActive(true);
			m_imgSubBg.gameObject.SetActive(true);
			m_objTipParent.SetActive(true);
			m_labelTip2.text				= MBText.minigame_wait_completed;
			break;
		case FMINGAME_PACKET_ERROR.JOINROOM:
			m_labelErrorText.text			= string.Empty;
			m_imgIcon.gameObject.SetActive(false);
			m_imgSubBg.gameObject.SetActive(false);
			m_objTipParent.gameObject.SetActive(false);
			break;
		case FMINGAME_PACKET_ERROR.EXITROOM:
		case FMINGAME_PACKET_ERROR.OUTCHANNEL:
			m_labelErrorText.text			= string.Empty;
			m_imgIcon.gameObject.SetActive(false);
			m_imgSubBg.gameObject.SetActive(false);
			m_objTipParent.gameObject.SetActive(false);
			break;
		case FMINGAME_PACKET_ERROR.PINGDELAY:			// Ping 실패, DROP
			m_labelErrorText.text			= MBText.tcp_error_Instability;
			m_objTipParent.SetActive(true);
			m_labelTip2.text					= MBText.wifi_connect_Instability;
			m_imgIcon.spriteName = "icon_network_01"; // 네트워크 icon
			m_imgIcon.gameObject.SetActive(true);
			m_imgSubBg.gameObject.SetActive(true);
			break;
		case FMINGAME_PACKET_ERROR.DISCONNECT:			// seqNum 00에서 delay 발생 DropConnection 발생 에러팝업
			m_labelErrorText.text			= MBText.tcp_error_Instability;
			m_imgIcon.spriteName = "icon_network_01"; // 네트워크 icon
			m_imgIcon.gameObject.SetActive(true);
			m_imgSubBg.gameObject.SetActive(true);
            m_objTipParent.SetActive(false);
			break;
		case FMINGAME_PACKET_ERROR.DISCONNECT_CONNECT:		// SessionManager::Connect() 실패
			m_labelErrorText.text			= MBText.tcp_error_Instability;
			m_imgIcon.spriteName = "icon_network_01"; // 네트워크 icon
			m_imgIcon.gameObject.SetActive(true);
			m_imgSubBg.gameObject.SetActive(true);
			m_objTipParent.SetActive(false);
			break;
		case FMINGAME_PACKET_ERROR.DISCONNECT_SEND:		// SendSessionPacket 실패
			m_labelErrorText.text			= MBText.tcp_error_Instability;
			m_imgIcon.spriteName = "icon_network_01"; // 네트워크 icon
			m_imgIcon.gameObject.SetActive(true);
			m_imgSubBg.gameObject.SetActive(true);
			m_objTipParent.SetActive(false);
			break;
		case FMINGAME_PACKET_ERROR.DISCONNECT_RECEIVE:	// 패킷 Read 실패
			m_labelErrorText.text			= MBText.tcp_error_Instability;
			m_imgIcon.spriteName = "icon_network_01"; // 네트워크 icon
			m_imgIcon.gameObject.SetActive(true);
			m_imgSubBg.gameObject.SetActive(true);
			m_objTipParent.SetActive(false);
			break;
		case FMINGAME_PACKET_ERROR.RECONNECT:			// 네트워크 다시 시작
			m_labelErrorText.text			= MBText.tcp_error_try;
			m_imgIcon.spriteName = "icon_network_02"; // 재시도 icon
			m_imgIcon.gameObject.SetActive(true);
			m_imgSubBg.gameObject.SetActive(true);
            m_objTipParent.SetActive(false);
			break;
		case FMINGAME_PACKET_ERROR.RECONNECT_3:			// 네트워크 다시 시작 3 DropConnection 후 시작
			m_labelErrorText.text			= MBText.tcp_error_try;
			m_imgIcon.spriteName = "icon_network_02"; // 재시도 icon
			m_imgIcon.gameObject.SetActive(true);
			m_imgSubBg.gameObject.SetActive(true);
			m_objTipParent.SetActive(true);
			m_labelTip2.text				= MBText.wifi_connect_Instability;
			break;
		case FMINGAME_PACKET_ERROR.GAME_DATA_RESET:		// 서버 점검
			m_labelErrorText.text			= MBText.popup_server_sync_text;
			m_imgIcon.spriteName = "icon_network_02"; // 재시도 icon
			m_imgIcon.gameObject.SetActive(true);
			m_imgSubBg.gameObject.SetActive(true);
			m_objTipParent.SetActive(true);
			m_labelTip2.text 				= MBText.popup_server_sync_reconnect_text;
			break;
		case FMINGAME_PACKET_ERROR.SERVERERROR:			// 일반적 네트워크 에러 팝업
			m_labelErrorText.text			= MBText.tcp_error_Instability;
			m_imgIcon.spriteName = "icon_network_01"; // 네트워크 icon
			m_imgIcon.gameObject.SetActive(true);
			m_imgSubBg.gameObject.SetActive(true);
			m_objTipParent.SetActive(true);
			m_labelTip2.text				= MBText.tcp_error_try_again;
			break;
		default:
			break;
		}
		
		if (bShow)
		{
            if(!bBlackBg) {

                // Without an effect a fixed dim alpha is set. Fade_Out tweens the alpha from 0 to
                // 1 and Fade_In from 1 to 0. Any other effect value tweens from 0 to 0.
                if(_changeEff == ChangeEffect.None) {
                    m_imgBg.alpha		= 0.317647058823529f;		// 네트워크 팝업 배경
                }
                else {
                    float _fStart = 0f;
                    float _fEnd = 0f;

                    switch(_changeEff) {

                        case ChangeEffect.Fade_Out: {

                            _fStart = 0f;
                            _fEnd = 1f;
                        }
                        break;

                        case ChangeEffect.Fade_In: {

                            _fStart = 1f;
                            _fEnd = 0f;
                        }
                        break;
                    }
                    iTween.ValueTo(gameObject, iTween.Hash("from", _fStart, "to", _fEnd, "easetype", iTween.EaseType.linear,
                        "onupdate", "UpdateAlpha", "time", _ChangeTime));
                }

                // With Fade_In the popup is not activated here; the delayed coroutine deactivates
                // it once the 0.15-second tween has ended.
                if(_changeEff == ChangeEffect.Fade_In) {

                    DelayCorotin = StartCoroutine(DelayCorutin(m_objPopUpNetworkError, _ChangeTime));
                }
                else {

                    m_objPopUpNetworkError.SetActive(true);
                }
            }
            else {

                // With a black background only the alpha is set, and the popup's active state is
                // not changed.
                m_imgBg.alpha		= 1f;		// 네트워크 팝업 배경
            }
		}
		else
		{
            // Stops a pending delayed hide so it cannot act after this call.
            if(DelayCorotin != null) {

                StopCoroutine(DelayCorotin);
            }
			m_objPopUpNetworkError.SetActive(false);
		}

        // Records the type on show, and NULL on hide regardless of the type passed.
        if(bShow)	m_curPopupState = eErrorType;
		else		m_curPopupState = FMINGAME_PACKET_ERROR.NULL;
	}
	
	/// <summary>
	/// Enters a waiting section. Nothing happens while no scene is current. Only the first nested
	/// call starts the delayed icon and disables touch.
	/// </summary>
	public void PushWaiting()
	{
		if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE.NULL)
		{
			return;
		}

		// Post-increment: the check sees the old count. For example, with a count of 0 the
		// coroutine starts and the count becomes 1; a second push sees 1 and only increments it.
		if (m_nWaitPopupCnt++ <= 0)
		{
			// Started by name so that StopCoroutine with the same name can cancel it.
			StartCoroutine ("co_ActiveWaitingUI");
			EnableTouch (false);
		}
	}

	/// <summary>
	/// Waits one second and shows the icon only if the wait is still active, so short waits never
	/// show it.
	/// </summary>
	IEnumerator co_ActiveWaitingUI ()
	{
		m_bWaitUIActive = true;
		yield return new WaitForSeconds(1f);
		if (!m_bWaitUIActive)
		{
			yield break;
		}
		ShowMainLoadingIcon(true);
	}
	
	/// <summary>
	/// Leaves a waiting section. For example, two pushes then two pops: the first pop leaves 1 and
	/// does nothing, the second reaches 0 and releases the icon and touch. Extra pops clamp the
	/// count at 0 and release again.
	/// </summary>
	public void PopWaiting()
	{
		m_nWaitPopupCnt--;
		if (m_nWaitPopupCnt <= 0)
		{
			m_nWaitPopupCnt = 0;
			
			ShowMainLoadingIcon(false);
			
			if(skipedOnceTouchForWaiting)
			{
				skipedOnceTouchForWaiting = false;
			}
			else
			{
				EnableTouch (true);
			}
			
			if (m_bWaitUIActive)
			{
				m_bWaitUIActive = false;
				StopCoroutine ("co_ActiveWaitingUI");
			}
		}
	}

	/// <summary>
	/// Ends every nesting level at once and restores touch unconditionally, ignoring
	/// skipedOnceTouchForWaiting.
	/// </summary>
	public void HideWaiting()
	{
		m_nWaitPopupCnt = 0;
		ShowMainLoadingIcon (false);
		EnableTouch (true);
		if (m_bWaitUIActive)
		{
			m_bWaitUIActive = false;
			StopCoroutine ("co_ActiveWaitingUI");
		}
	}

	/// <summary>
	/// Showing the icon disables touch and starts the Update timeout at 0.01; hiding re-enables
	/// touch and stops the timer.
	/// </summary>
	public void ShowMainLoadingIcon(bool bShow = true)
	{
		m_objWaiting.SetActive (bShow);
		if(bShow) 
		{
			EnableTouch (false);
			fWatingDurationTime = 0.01f;
		}
		else
		{
			EnableTouch(true);
			fWatingDurationTime = 0f;
		}
	}
	
	/// <summary>
	/// Does nothing when the loading popup was not found in Awake.
	/// </summary>
	public void ShowPopupLoading()
	{
        if (m_popupLoading == null)
        {
            return;
        }
        m_popupLoading.gameObject.SetActive(true);
        m_popupLoading.PopupStart();
	}

	public void HidePopupLoading()
	{
        if (m_popupLoading == null)
        {
            return;
        }
        m_popupLoading.CloseStart();
	}
	
	public void ShowPopupLoadingTip()
	{
		if(m_loadingTip!=null)	m_loadingTip.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Matching view: full background plus the loading tip and cancel button. CancelMatching undoes
	/// all three.
	/// </summary>
	public void MatchingPopup()
	{
		SetBgAlpha (1f);
		if(m_loadingTip!=null)	m_loadingTip.gameObject.SetActive(true);
		if(m_objJoinCancel!=null)m_objJoinCancel.gameObject.SetActive(true);
	}
	
	public void CancelBtnOff()
	{
		if(m_objJoinCancel!=null)	m_objJoinCancel.gameObject.SetActive(false);
	}
	public void CancelMatching()
	{
		SetBgAlpha (0f);
		if(m_loadingTip!=null)	m_loadingTip.gameObject.SetActive(false);
		if(m_objJoinCancel!=null)	m_objJoinCancel.gameObject.SetActive(false);
	}
	
	public void HidePopupLoadingTip()
	{
		if(m_loadingTip!=null)	m_loadingTip.gameObject.SetActive(false);
	}

	/// <summary>
	/// Requests the total mail count for event and other pushes, only when the user ID is non-empty
	/// and not "-1"; friend pushes do nothing. Every notification is logged.
	/// </summary>
	public void OnNotification(NativePluginManager.NotificationInfo info)
	{
		if (!string.IsNullOrEmpty(MBUserInfo.Instance.strUID) && !MBUserInfo.Instance.strUID.Equals("-1")){
			if(info.pushType == NativePluginManager.PushMsgType.FRIEND)
			{
				
			}
			else if (info.pushType == NativePluginManager.PushMsgType.EVENT)
			{
                StartCoroutine(MBNetworkHTTP.Instance().RequestFuncTotalMailCount(null));
            }
			else
			{
                StartCoroutine(MBNetworkHTTP.Instance().RequestFuncTotalMailCount(null));
            }
        }
        Debug.Log("OnNotification" + info.title + ", " + info.alertBody + ", pushType:" + info.pushType + ", soundName:" + info.soundName +
            "GetCurrentScene():" + MBSceneManager.Instance().GetCurrentScene());
    }
    
    /// <summary>
    /// Opens the daily mission popup after clearing ticker messages. In the wait room many popups
    /// are closed first. In the game scene nothing opens. Elsewhere the top of the stack gets one
    /// back-key press unless a mission popup is loaded.
    /// </summary>
    public void OnClickedGoAchievement()
	{
        MBMissionTickerManager.Instance.RemoveAll();
		
		MB_SCENE nScene = MBSceneManager.Instance().GetCurrentScene();
		if (nScene == MB_SCENE._012_WAIT_ROOM)
		{
			Scene012WaitRoom ws = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
			if(null != ws)
			{
				ws.CloseInvitePopup();
				ws.CloseUserInfoPopup();
			}

			Popup_DiceMission popUpMission = MBUIStateManager.Instance.GetLoadedPopup(Popup_DiceMission.StateName) as Popup_DiceMission;
			if(null != popUpMission)
			{
				popUpMission.OnClickClose ();
			}
			
			MBBasicBtn2Popup popupNotice = 
				MBUIStateManager.Instance.GetLoadedPopup(MBBasicBtn2Popup.StateName_01) as MBBasicBtn2Popup;
			if (popupNotice != null)
			{
				popupNotice.CloseStart();
			}
			
			MBBasicBtn1Popup popupAbilityGetAlert = 
				MBUIStateManager.Instance.GetLoadedPopup(MBBasicBtn1Popup.StateName_03) as MBBasicBtn1Popup;
			if (popupAbilityGetAlert != null)
			{
				popupAbilityGetAlert.CloseStart();
			}
			
			MBBasicBtn1Popup popupMakeAnimalAlert = 
				MBUIStateManager.Instance.GetLoadedPopup(MBBasicBtn1Popup.StateName_04) as MBBasicBtn1Popup;
			if (popupMakeAnimalAlert != null)
			{
				popupMakeAnimalAlert.CloseStart();
			}

			MBShopPopup shop = MBUIStateManager.Instance.GetLoadedPopup(MBShopPopup.StateName) as MBShopPopup;
			if (null != shop)
			{
				shop.OnClickedBackKey();
			}
			
			if (MBTopInfomation.Instance.m_userInfo != null
			    && MBTopInfomation.Instance.m_userInfo.gameObject.activeInHierarchy)
			{
				MBTopInfomation.Instance.m_userInfo.CloseStart();
			}
			
			MBPopupLayer collection = MBUIStateManager.Instance.GetLoadedPopup (Popup_BuildingCollection.StateName) as MBPopupLayer;
			if (null != collection)
			{
				collection.CloseStart();
			}

			// An active channel-restore popup blocks the mission popup.
			MBUIState popupChannelRestore = MBUIStateManager.Instance.GetLoadedPopup(Popup_ChannelRestore.StateName);
			if (null != popupChannelRestore) {

				if(popupChannelRestore.gameObject.activeInHierarchy == true) {
					// 상어 채널 Restore 떠 있는 상태 / 떠 있으면 일일 미션 띄우지 않는다
					return;
				}
			}
            
			MBCommonUIManager.m_curPopUp = MBUIStateManager.Instance.PushPopupTodayMission(false, 0, () => { });
		}
		else if(nScene == MB_SCENE._013_GAME)
		{
			// 인게임일때는 미션팝업을 띄우지 않는다.
		}
		else
		{
			// Only one entry is closed here, the top of the stack.
			if(MBUIStateManager.Instance.m_sSceneState.Count > 0)
	        {
				// 타이틀이나 메인메뉴에서는 모든 팝업을 닫는다.
				// 미션 팝업 제외
	            MBUIState popupMission =
	                MBUIStateManager.Instance.GetLoadedPopup(PopUpMission.StateName);
	            if (null == popupMission) {

	                MBUIStateManager.Instance.m_sSceneState.Peek().OnClickedBackKey();
	            }
	        }

			MBUIState popupChannelRestore1 = MBUIStateManager.Instance.GetLoadedPopup(Popup_ChannelRestore.StateName);
			if (null != popupChannelRestore1) {

				if(popupChannelRestore1.gameObject.activeInHierarchy == true) {
					// 상어 채널 Restore 떠 있는 상태 / 떠 있으면 일일 미션 띄우지 않는다
					return;
				}
			}
			MBCommonUIManager.m_curPopUp = MBUIStateManager.Instance.PushPopupTodayMission(false, 0, () => { });
		}
	}

	/// <summary>
	/// Clears ticker messages, then opens the diamond shop.
	/// </summary>
	public void OnClickedGoShop()
	{
		MBMissionTickerManager.Instance.RemoveAll();
		MBTopInfomation.Instance.OnClickedBtnDiamond(false);
	}

	/// <summary>
	/// Sets the intro skip flag only; nothing here reads it.
	/// </summary>
	public void OnClickedSkipIntro()
	{
		s_bIntroSkip = true;
	}
}
