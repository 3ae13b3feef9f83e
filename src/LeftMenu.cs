/*
 * Runs the main menu's left button column. Start rearranges the buttons and decides from a server
 * flag whether the SNS button shows. The mission and mail badges follow user-info values while the
 * menu is enabled, and the fortune cookie icon has two timers. OnEnable subscribes the badge
 * refreshers and starts both timers, and OnDisable unsubscribes and stops the day-change timer.
 * One timer updates the cooldown label every real-time second. The other waits until just past
 * local midnight, fetches cookie data from the server and schedules itself again, while a static
 * flag keeps the notice view from opening twice.
 */
using UnityEngine;
using System.Collections;
using System;





public class LeftMenu : MonoBehaviour
{
	private UILabel m_EventCount;

	[SerializeField]
	private UILabel m_MissionCount;

	[SerializeField]
	private UIWidget m_widget;

	[SerializeField]
	private UILabel m_MailCount;

	[SerializeField]
	private GameObject m_goMailBtn;

	/// <summary>
	/// Buttons indexed by LEFT_MENU_GROUP; Start fills it and may then shift each entry down in
	/// proportion to its index.
	/// </summary>
	public GameObject[] m_menuGroup = new GameObject[3];
	

	#region Foutune Cookie
	[Header("[포춘 쿠키]")]
	[SerializeField]
	private UILabel m_fortuneTime;

	[SerializeField]
	private GameObject m_possibleObj;

	[SerializeField]
	private UILabel m_possiblMoney;

	[SerializeField]
	private GameObject m_coolTimeObj;

	[SerializeField]
	private BoxCollider m_fortuneBoxCollier;

	#endregion Foutune Cookie

	#region New Left Group
	[Header("[New Left Group]")]
	[SerializeField]
	private GameObject m_friendButton;

	[SerializeField]
	private GameObject m_snsButton;

	[SerializeField]
	private GameObject m_newTagSnsButton;

	[SerializeField]
	private GameObject m_eventButton;

	[SerializeField]
	private GameObject m_missionButton;

	[SerializeField]
	private GameObject m_mailboxButton;
	#endregion New Left Group

	/// <summary>
	/// Local receive time of the cookie data; only its day of month is compared, to detect that the
	/// date has changed.
	/// </summary>
	private DateTime m_saveTime;

	/// <summary>
	/// Handle of the midnight timer, which runs on MBCommonUIManager rather than on this component,
	/// kept so OnDisable can stop it there.
	/// </summary>
	IEnumerator m_checkCookieTime;
	/// <summary>
	/// Handle of the per-second cooldown ticker, kept so SetFortuneIconTime stops the previous one
	/// before starting another.
	/// </summary>
	IEnumerator m_updateCookieTime;

	public enum eOpenKakaoPage
	{
		eNone,
		eEvent,
		eNotice,
	}

	/// <summary>
	/// Static, so shared by every LeftMenu: any value other than eNone means a notice view is
	/// already open.
	/// </summary>
	public static eOpenKakaoPage eKakaoPage = eOpenKakaoPage.eNone;

	// =============================================================================================================
	// =============================================================================================================
	// =============================================================================================================

	void Start()
	{
		// 메인 하단 스크롤 작업.
		m_widget.topAnchor.absolute -= (int)(300f * MBCameraScale.Gap);
		// Both anchors move by the same amount, so the widget shifts down by 300 * Gap (truncated
		// to int) without changing its height.
		m_widget.bottomAnchor.absolute -= (int)(300f * MBCameraScale.Gap);

		if ( m_menuGroup[(int)LEFT_MENU_GROUP.snsEvent] != null )
		{
			m_menuGroup[(int)LEFT_MENU_GROUP.snsEvent] = m_friendButton;
		}

		//--- 메인메뉴 왼쪽 스크롤 버튼 순서변경
		bool isSNSOpen = false;
		// The SNS button opens when the flag's state is "on", or "test" with the player's ID in
		// the comma-separated white_list; entries are compared exactly, so "a, b" yields " b". A
		// missing map or key leaves it hidden.
		if (MBUtil.IsKaKaoEventTime(eKaKaoEventType.main_sns_event_btn) == true)
		{
			KakaoOptionParam kakaoParams = MBUtil.GetKakaoParams(eKaKaoEventType.main_sns_event_btn);
			if (kakaoParams.mapData != null) {
				if ( kakaoParams.mapData.ContainsKey("state") )
				{
					string state = kakaoParams.mapData["state"];

					if ( state.ToLower() == "on" ) {
						isSNSOpen = true;
					}
					else if ( state.ToLower() == "test")
					{
						if ( kakaoParams.mapData.ContainsKey("white_list") )
						{
							string value = kakaoParams.mapData["white_list"];
							string[] hilightList = value.Split(',');

							for ( int i = 0; i < hilightList.Length; i++ )
							{
								if ( MBUserInfo.Instance.KakaoPlayerID == hilightList[i] ) {
									isSNSOpen = true;
									break;
								}
							}
						}
					}
				}
			}   
		}


		// 가운데 - [ 친구]
		m_friendButton.transform.localPosition = m_mailboxButton.transform.localPosition;
		// 세번째 - [ 메일]
		m_mailboxButton.transform.localPosition = m_missionButton.transform.localPosition;
		// 두번째 - [ 미션]
		m_missionButton.transform.localPosition = m_eventButton.transform.localPosition;

		// The three moves above chain, each button taking the next one's position before that one
		// moves, so their order must stay: friend takes mail's spot, mail takes mission's, mission
		// takes the hidden event button's.
		m_menuGroup[(int)LEFT_MENU_GROUP.mission] = m_missionButton;
		m_menuGroup[(int)LEFT_MENU_GROUP.mailBox] = m_mailboxButton;
		m_menuGroup[(int)LEFT_MENU_GROUP.friend] = m_friendButton;
		m_menuGroup[(int)LEFT_MENU_GROUP.snsEvent] = m_snsButton;

		// Scene Opening 전이라 Active 값 즉시 반영 안되므로 값 직접 바꿔줌.
		m_eventButton.SetActive(false);

		// --- SNS 버튼의 new tag 설정
		if ( isSNSOpen == true ) {
			// Badge info loads only when the SNS button is open; the reward view appears only if
			// it reports something new.
			System.Action<bool> callback = (isNew) => {
				if ( isNew == true ) {
					Kakao3.InvitationShowRewardView();
				}
			};
			Kakao3.InvitationLoadBadgeInfo(m_newTagSnsButton, callback);
		}            

		// SNS Server Control 설정 
		m_snsButton.SetActive(isSNSOpen);

		// 메인 하단 메뉴 위치 보정.
		if ( MBCameraScale.AspectRatio > 0.5622189f && Mathf.Abs(MBCameraScale.Gap) > 0.001f ) {
			// Runs only above aspect ratio 0.5622189 with a non-zero Gap: entry i drops by 150 *
			// Gap * i, so with Gap 0.5 index 2 moves down 150 and index 0 stays put.
			Vector3 pos;
			for ( int i = 0; i < m_menuGroup.Length; i++ ) {
				pos = m_menuGroup[i].transform.localPosition;
				pos.y -= (int)(150f * MBCameraScale.Gap * i);
				m_menuGroup[i].transform.localPosition = pos;
			}   
		}
	}

	/// <summary>
	/// After time real-time seconds, if the local day differs from m_saveTime it waits for a fresh
	/// cookie request and reschedules through SetRefreshCookieTime; on the same day it ends without
	/// rescheduling.
	/// </summary>
	IEnumerator CheckCookieTime(float time)
	{
		yield return new WaitForSecondsRealtime(time);

		DateTime nowTime = MBUtil.ToDateTimeFromNow().ToLocalTime();
		if (m_saveTime.Day != nowTime.Day)
		{
			m_saveTime = nowTime;
			//포츈 쿠키 갱신 정보 가져오기
			yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncFortuneCookie(null));

			SetRefreshCookieTime();
		}
	}

	void OnEnable()
	{
		// Each subscription is followed by an immediate refresh so the badges show current values,
		// and is removed in OnDisable so re-enabling adds no duplicate handler.
		MBUserInfo.Instance.iMissionCount.m_onChangeDelegate += RefreshMissionCount;
		RefreshMissionCount(MBUserInfo.Instance.iMissionCount.Val);
		MBUserInfo.Instance.iMailCount.m_onChangeDelegate += RefreshMailCount;
		RefreshMailCount(MBUserInfo.Instance.iMailCount.Val);

		SetFortuneIconTime();
		SetRefreshCookieTime();
	}

	/// <summary>
	/// Waits 0 s if the last receive fell on another local day, otherwise until next local
	/// midnight; at 22:30 that is 5400 s, plus the 2 s margin gives 5402.
	/// </summary>
	void SetRefreshCookieTime()
	{
		float waitTime = 0f;
		m_saveTime = MBUserInfo.Instance.fortuneCookie.m_receiveTime.ToLocalTime();
		DateTime nowTime = MBUtil.ToDateTimeFromNow();
		if (m_saveTime.Day == nowTime.ToLocalTime().Day)
		{
			DateTime localNow = nowTime.ToLocalTime();
			DateTime todayTime = new DateTime(localNow.Year, localNow.Month, localNow.Day);
			todayTime = todayTime.AddDays(1f);

			waitTime = (float)(todayTime - localNow).TotalSeconds;
		}


		if (MBCommonUIManager.Instance != null)
			MBCommonUIManager.Instance.StartCoroutine(m_checkCookieTime = CheckCookieTime(waitTime + 2));
	}

	void OnDisable()
	{
		MBUserInfo.Instance.iMissionCount.m_onChangeDelegate -= RefreshMissionCount;
		MBUserInfo.Instance.iMailCount.m_onChangeDelegate -= RefreshMailCount;
		if (m_checkCookieTime != null && MBCommonUIManager.Instance != null)
			MBCommonUIManager.Instance.StopCoroutine(m_checkCookieTime);
	}

	#region 포춘 쿠키 갱신 부분
	/// <summary>
	/// When m_isCurrentMax is 1 it shows the final-state text and stops; with no cooldown left it
	/// shows the ready state; otherwise it restarts the ticker.
	/// </summary>
	public void SetFortuneIconTime()
	{
		if (MBUserInfo.Instance.fortuneCookie.m_isCurrentMax == 1)
		{
			m_possibleObj.SetActive(false);
			m_coolTimeObj.SetActive(true);
			m_fortuneTime.text = MBText.popup_cookie_last_text3;
			return;
		}

		if (MBUserInfo.Instance.fortuneCookie.GetCooltime() == 0)
		{
			SetFortuneTime();
			return;
		}

		if (m_updateCookieTime != null)
			StopCoroutine(m_updateCookieTime);

		StartCoroutine(m_updateCookieTime = UpdateFortuneTime());
	}

	IEnumerator UpdateFortuneTime()
	{
		// The call after the loop switches the icon to the ready state once the cooldown reaches
		// 0.
		while (MBUserInfo.Instance.fortuneCookie.GetCooltime() != 0)
		{
			SetFortuneTime();
			yield return new WaitForSecondsRealtime(1f);
		}
		SetFortuneTime();
	}

	void SetFortuneTime()
	{
		float time = MBUserInfo.Instance.fortuneCookie.GetCooltime();

		m_possibleObj.SetActive(time == 0);
		m_coolTimeObj.SetActive(time != 0);

		if (time == 0)
		{
			// With at most one entry in m_listNextReward the label shows m_nextMaxReward as money;
			// with more, a fixed text.
			if (MBUserInfo.Instance.fortuneCookie.m_listNextReward.Count <= 1)
			{
				m_possiblMoney.text = string.Format(MBText.popup_cookie_max_money, MBUtil.GetMoneyStringTwoLayer(MBUserInfo.Instance.fortuneCookie.m_nextMaxReward));
			}
			else
			{
				m_possiblMoney.text = string.Format("수령 가능");
			}
		}
		else
			m_fortuneTime.text = MBUserInfo.Instance.fortuneCookie.GetCooltimeString();
	}

	/// <summary>
	/// Same three cases as SetFortuneIconTime: the max and cooldown cases show a 1.5 s auto-closing
	/// notice, and only the ready case opens the cookie popup, stored in m_curPopUp.
	/// </summary>
	public void OnCliedFortune()
	{
		if (MBUserInfo.Instance.fortuneCookie.m_isCurrentMax == 1)
		{
			MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(string.Empty, MBText.popup_cookie_last_text2, true, 1.5f);
			return;
		}

		float time = MBUserInfo.Instance.fortuneCookie.GetCooltime();
		if (time == 0)
		{
			// 팝업 열기 전에 툴팁부터 닫기.
			this.CloseToolTipInMenu();

			MBCommonUIManager.m_curPopUp = MBUIStateManager.Instance.PushPopupFortuneCookie();
		}
		else
		{
			MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(string.Empty, MBText.popup_cookie_cooltime_text, true, 1.5f);
		}
	}
	#endregion 포춘 쿠키 갱신 부분

	void RefreshMissionCount(int n)
	{
		if (m_MissionCount == null)
		{
			return;
		}

		if (n > 0)
		{
			m_MissionCount.gameObject.SetActive(true);
			// Counts above 99 show as "99+", e.g. 150; zero or negative hides the badge.
			if (n > 99)
			{
				m_MissionCount.text = "99+";
			}
			else
			{
				m_MissionCount.text = n.ToString();
			}
		}
		else
		{
			m_MissionCount.gameObject.SetActive(false);
		}
	}

	public void RefreshMailCount(int n)
	{
		if (m_MailCount == null)
		{
			return;
		}

		if (n > 0)
		{
			m_MailCount.gameObject.SetActive(true);
			// The mail badge marks only that mail exists, never the count.
			m_MailCount.text = "N";
		}
		else
		{
			m_MailCount.gameObject.SetActive(false);
		}
	}

	public void OnClickedMission()
	{
		this.CloseToolTipInMenu();

		MBCommonUIManager.m_curPopUp = MBUIStateManager.Instance.PushPopupTodayMission
		(
			false, 0,
			delegate ()
			{
				// 팝업을 닫았을 때 할 동작이 있다면 설정합니다. delete 해도 무관
			}
		);
	}

	public void OnClickedEvent()
	{
		// Set before the view opens and cleared in its close callback, so taps while it is open do
		// nothing.
		if ( eKakaoPage == eOpenKakaoPage.eNone )
		{
			eKakaoPage = eOpenKakaoPage.eNotice;
			Kakao3.ShowNoticeView(() => { eKakaoPage = eOpenKakaoPage.eNone; });
		}
	}

	public void OnClickedMail()
	{
		this.CloseToolTipInMenu();

		MBCommonUIManager.m_curPopUp = MBUIStateManager.Instance.PushPopupMailBox
		(
			delegate ()
			{
				// 팝업을 닫았을 때 할 동작이 있다면 설정합니다. delete 해도 무관
			}
		);
	}

	public void OnClickedStoreMonth()
	{
		// The monthly shop popup opens only after shop info loads successfully; on failure an
		// error is logged and nothing opens.
		MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncShopInfo(MB_SHOP_POSITION.MONTHLY_AMOUNT_SHOP, new NetResponse((result) =>
		{
			if (result.isSuccess())
			{
				MBUIStateManager.Instance.PushShopMonthPopup();
			}
			else
			{
				Debug.LogError("LeftMenu::OnClickedStoreMonth(), RequestFuncShopInfo() failed");
			}
		}), false));
	}

	private void CloseToolTipInMenu()
	{
		// Does nothing unless the main menu scene state is a Scene010MainMenu.
		Scene010MainMenu scene = MBSceneManager.Instance().GetSceneState(MB_SCENE._010_MAIN_MENU) as Scene010MainMenu;
		if(scene != null)
		{
			scene.CloseToolTip();
		}
	}

    #region 카카오 SNS
    public void OnClickedEventSNS()
    {
        this.CloseToolTipInMenu();

        // Opens the share view, then logs the click with "Lobby" as its third attribute.
        Kakao3.InvitationShowShareView();
        LogDataForKakao logData = new LogDataForKakao();
        logData.actionAttr3 = "Lobby";
        LogForKakao.SendActionLog(LogForKakao.eActionLog.sns_share_click, logData);
    }

    #endregion 카카오 SNS
}
