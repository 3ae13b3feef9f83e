/*
 * Drives the main screen's bottom menu bar. On each enable it registers itself in MBGlobal and
 * sets up the landmark tooltip. It then subscribes to the friend-menu counter and decides which
 * event markers are shown: friend, shop, friend shop, dice and landmark mode. A coroutine started
 * on enable re-checks the building and character "new" tags once a second. The store and friend
 * handlers share one click timestamp, so a second press within one second of either is ignored.
 * OnDisable removes the counter subscription that OnEnable adds, so the two must stay paired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class MBBottomMenu : MonoBehaviour
{
    public GameObject m_objShopBtn;

    [SerializeField] GameObject m_menuBoard;
    [SerializeField] UILabel m_FriendCount;
    [SerializeField] GameObject m_NewObj;
    [SerializeField] GameObject tagNewBuilding;
    [SerializeField] GameObject tagNewChar;
    public GameObject m_objToolTip;
    public UILabel m_toolTipText;
    
    /// <summary>
    /// Results of the last SetNewTag scan, kept alongside the tag objects they drive.
    /// </summary>
    bool m_isBuildingNew;
    bool m_isCharNew;

    bool m_bRequestFriendOnfo = false;

    public GameObject m_objShopEvent;

    /// <summary>
    /// Time.time of the last accepted store or friend click. Zero means no click yet, so the very
    /// first click always passes the one-second check.
    /// </summary>
    float clickTime;
	[SerializeField] GameObject m_friendEvent;
    [SerializeField] GameObject m_friendShopEvent;

	public GameObject m_goLandmarkMode;
	public GameObject m_goDiceEvent;

	private void Start()
    {
        MBGlobal.Instance().m_objBottomMenuUi = this;
	}

    private void OnDestroy()
    {
    }

    private void OnEnable()
    {
        // Friday day event. A null result hides the friend event marker further down.
        FMDayEvent evt = FMDayEvent.GetDayEvent(FMDayEvent.DAY_EVENT_TYPE.EVENT_FRI);

        // Set here as well as in Start because OnEnable runs first on activation and again on
        // every re-enable.
        MBGlobal.Instance().m_objBottomMenuUi = this;

        SetLandMarkToolTip();
        MBUserInfo.Instance.iFriendMenuCount.m_onChangeDelegate += RefreshFriendCount;
        // Called once with the current value so the label is right at once instead of waiting for
        // the next change.
        RefreshFriendCount(MBUserInfo.Instance.iFriendMenuCount.Val);

        StartCoroutine(UpdateNewTag());

        m_friendEvent.SetActive(evt != null && evt.IsAvaible());

        // Hidden first, then shown if any day-based shop event is active.
        m_objShopEvent.SetActive(false);
        var landmarkEvt = FMDayEvent.IsAvaibleShopEvent();
        if(landmarkEvt != FMDayEvent.FM_ShopEventType.None)
        {
            m_objShopEvent.SetActive(true);
        }

        // The time-window and shop-availability checks run only when the day-based check left the
        // marker hidden.
        if (m_objShopEvent.activeInHierarchy == false)
        {
            Kakao3.RefreshShopEventLandmarkFriends();
            // Local time compared with strict bounds, so the exact start and end instants fall
            // outside the window.
            DateTime curTime = MBUtil.ToDateTimeFromNow().ToLocalTime();

            if (MBUtil.IsKaKaoEventTimeForShop(eKaKaoEventType.open_Shop_Landmark_Normal_EventUI) ||
                   MBUtil.IsKaKaoEventTimeForShop(eKaKaoEventType.open_Shop_Landmark_Primium_EventUI) ||
                   MBUtil.IsKaKaoEventTimeForShop(eKaKaoEventType.open_Shop_Friends_Normal_EventUI) ||
                   MBUtil.IsKaKaoEventTimeForShop(eKaKaoEventType.open_Shop_Friends_Primium_EventUI) ||
                   MBUtil.IsKaKaoEventTimeForShop(eKaKaoEventType.open_Shop_Skill_Primium_EventUI) ||
                   Kakao3.IsKaKaoEventTimeForSkillShop(curTime) ||
                   (curTime > Kakao3.shop_event_premium_landmark_start && curTime < Kakao3.shop_event_premium_landmark_end) ||
                   (curTime > Kakao3.shop_event_premium_friends_start && curTime < Kakao3.shop_event_premium_friends_end))
            {
                // While the tutorial is on its Shop step, the time-window events do not light the
                // marker.
                if (FMMenuTutorialData.Instance().GetTutorialStep() != FM_Main_Tuto_Step.Shop)
                {
                    m_objShopEvent.SetActive(true);
                }
            }

            // Building and character shop events turn the marker on whatever the tutorial step.
            if (FMDayEvent.isAvalibleNormalBuildingShop() ||
                             FMDayEvent.isAvaliblePrimiumBuildingShop() ||
                             FMDayEvent.isAvalibleNormalCharShop() ||
                             FMDayEvent.isAvaliblePrimiumCharShop())
            {
                m_objShopEvent.SetActive(true);
            }
        }

        if(m_friendShopEvent != null)
        {
            m_friendShopEvent.SetActive(false);
            m_friendShopEvent.SetActive(FMDayEvent.IsAvalibleFriendsLvUpEvent());
        }

		if(null != m_goLandmarkMode)
		{
			// The landmark mode panel always starts hidden; onClickedBuildingDeck toggles it
			// afterwards.
			m_goLandmarkMode.SetActive(false);
		}
        if (null != m_goDiceEvent)
        {
            m_goDiceEvent.SetActive(MBDiceData.IsEventLvupSaleDice());
        }
    }

    /// <summary>
    /// Refreshes the tags, waits one second, then starts a fresh copy of itself, giving a
    /// once-a-second poll.
    /// </summary>
    IEnumerator UpdateNewTag()
    {
        SetNewTag();
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(UpdateNewTag());
    }

    /// <summary>
    /// Shows the main-landmark tooltip at most once per user, and only with EVENT_TOOLTIP_ENABLE
    /// on. The landmark-upgrade key must be 1 and the main-landmark key still 0 (GetInt returns 0
    /// for a missing key). Writing 1 afterwards makes later calls hide it.
    /// </summary>
    public void SetLandMarkToolTip()
    {
        int m_isfinish = PlayerPrefs.GetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_TOOL_TIP.LandMarkUpgrade));
        if (m_isfinish == 1 && MBConst.EVENT_TOOLTIP_ENABLE)
        {
            int count = PlayerPrefs.GetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_TOOL_TIP.MainLandMark));
            if (count == 0 && MBConst.EVENT_TOOLTIP_ENABLE)
            {
                // Restarts every alpha tween under the tooltip so the fade plays from the
                // beginning each time it appears.
                var listTA = m_objToolTip.GetComponentsInChildren<TweenAlpha>();
                for (int i = 0; i < listTA.Length; i++)
                {
                    listTA[i].ResetToBeginning();
                    listTA[i].PlayForward();
                }

                PlayerPrefs.SetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_TOOL_TIP.MainLandMark), 1);
                m_objToolTip.SetActive(true);
                m_toolTipText.text = MBText.landmark_guide_text2;
            }
            else
            {
                m_objToolTip.SetActive(false);
            }
        }
        else
        {
            m_objToolTip.SetActive(false);
        }
    }

    public void SetNewTag()
    {
        bool isNew = false;
        bool isNewChar = false;
        
        // Stops at the first card with isNewTag. An empty list leaves the building tag hidden.
        for (int i = 0; i < MBUserInfo.Instance.listCard.Count; i++)
        {
            if(MBUserInfo.Instance.listCard[i].isNewTag)
            {
                isNew = true;
                break;
            }
        }
        
        m_isBuildingNew = isNew;
        tagNewBuilding.SetActive(isNew);
        for (int i = 0; i < MBUserInfo.Instance.listCharacter.Count; i++)
        {
            if (MBUserInfo.Instance.listCharacter[i].isNewTag)
            {
                isNewChar = true;
                break;
            }
        }

        m_isCharNew = isNewChar;
        tagNewChar.SetActive(isNewChar);

        // The badge count is the mail count plus the friend-menu count.
        RefreshNewBadge(MBUserInfo.Instance.iMailCount.Val + MBUserInfo.Instance.iFriendMenuCount.Val);
    }

    void RefreshNewBadge(int count)
    {
    }

    private void OnDisable()
    {
        // Matches the += in OnEnable. Without it, the counter would keep calling
        // RefreshFriendCount on this component after it is disabled.
        MBUserInfo.Instance.iFriendMenuCount.m_onChangeDelegate -= RefreshFriendCount;
    }

    /// <summary>
    /// Counts of zero or below hide the label, 5 shows "5", and 150 shows "99+". With no label
    /// assigned, it does nothing.
    /// </summary>
    public void RefreshFriendCount(int n)
    {
        if(m_FriendCount == null)
        {
            return;
        }
        if (n > 0)
        {
            m_FriendCount.gameObject.SetActive(true);
            if (n > 99)
            {
                m_FriendCount.text = "99+";
            }
            else
            {
                m_FriendCount.text = n.ToString();
            }
        }
        else
        {
            m_FriendCount.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Runs every frame so the global free-pack timer keeps advancing while the menu is active.
        MBGlobal.Instance().UpdateFreePackTime();
    }

    public void OnClickedStore()
    {
        // Example: a click at 10.0 s and another at 10.8 s gives 0.8 ≤ 1, so the second is
        // dropped. A click at 11.2 s passes and becomes the new timestamp.
        if (clickTime > 0)
        {
            float time = Time.time - clickTime;
            if ( time <= 1.0f )
            {
                return;
            }
        }
        clickTime = Time.time;

        MBCommonUIManager.Instance.OnClickStore();
    }

    public void OnClickedFriend()
    {
        if (clickTime > 0)
        {
            float time = Time.time - clickTime;
            if (time <= 1.0f)
            {
                return;
            }
        }
        clickTime = Time.time;
        // Page -1 is passed when the popup is opened from the menu button.
        OnpenPopupInviteFriends(-1);
    }

    /// <summary>
    /// Counts the opening and closes the main-menu tooltip. The current popup is closed unless this
    /// is a deep-link open. The invite popup is then pushed through the UI state manager's
    /// coroutine, and closeAction runs from its close callback only when it is non-null.
    /// </summary>
    public void OnpenPopupInviteFriends(int page, System.Action closeAction = null, bool bDeepLink = false)
    {
        MBUserInfo.Instance.nOpenInviteFriendsCnt++;

        CloseToolTipInMenu();

        if (MBCommonUIManager.m_curPopUp != null && MBCommonUIManager.m_curPopUp.isActiveAndEnabled && !bDeepLink)
        {
            MBCommonUIManager.m_curPopUp.CloseStart();
        }
        StartCoroutine(MBUIStateManager.Instance.PushPopupInviteFriends(()=>{
            if(closeAction != null)
		    {
                closeAction();
            }
        },page, bDeepLink));
    }
    public void OnClickMenuBoard()
    {
        RefreshNewBadge(MBUserInfo.Instance.iMailCount.Val + MBUserInfo.Instance.iFriendMenuCount.Val);
    }

    void CloseToolTipInMenu()
    {
        // The as-cast gives null when that scene state is not a Scene010MainMenu, and then no
        // tooltip is closed.
        Scene010MainMenu curScene = MBSceneManager.Instance().GetSceneState(MB_SCENE._010_MAIN_MENU) as Scene010MainMenu;
        if (curScene != null)
        {
            curScene.CloseToolTip();
        }
    }


	/// <summary>
	/// Toggles the landmark mode panel; nothing happens when it is not assigned.
	/// </summary>
	public void onClickedBuildingDeck()
	{
		if(null != m_goLandmarkMode)
		{
			if(m_goLandmarkMode.activeInHierarchy)
			{
				m_goLandmarkMode.SetActive(false);
			}
			else
			{
				m_goLandmarkMode.SetActive(true);
			}
		}
	}

	public void OnClickedLandmark_BuildingDeck()
	{
		CloseToolTipInMenu();
		MBSceneManager.isTestCardDeckScene = true;
		MBSceneManager.Instance().AddScene(MB_SCENE._021_CARD_DECK);
	}

	public void OnClickedLandmark_Skill()
	{
		CloseToolTipInMenu();
		MBSceneManager.isTestCardDeckScene = true;
		MBSceneManager.Instance().ChangeSceneBySceneServer(MB_SCENE_SERVER._300_NATION_SKILL_MANAGE);
		
	}
}
