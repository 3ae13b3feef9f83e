/*
 * Runs a two-tab friends popup: tab 0 invites SNS friends and shows invite rewards and accepted
 * joiners, and tab 1 shows pending friend requests, recommended friends and a nickname search.
 * Start finds the child widgets, binds each grid's row callback and picks the first tab.
 * OnSelectTab then starts that tab's loader coroutine. In parallel, RequestInviteInfo chains
 * LoadInvitationEvents, LoadInvitationJoiners and Recursive_RequestInvitableFriends. Each grid
 * gets one inserted object per list index, and its OnElementUpdate callback fills that row from
 * the list entry at the same index. Checked friends go into m_selectFriends, and OnClickedInvite
 * sends invites to them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Kakaogame.SDK;


public class PopUpInviteFriends : MBPopupLayer
{
    /// <summary>
    /// Built from a bundle path constant plus the popup name. It is static, so it can be read
    /// without an instance.
    /// </summary>
    public static string StateName = MBResConst.BUNDLE_INGAME_CONST_PATH + "PopUpInviteFriends";
    /// <summary>
    /// Texture path that updateFriendSlot and updateSteadyFriendSlot load when a friend has no
    /// ProfileURL.
    /// </summary>
    public static string NONEPROFILE = MBResConst.BACK_IMG_PATH + "default_profile_user";

    private GameObject m_objPopup;

    private MBUiTab m_tabObj;
    private MBUISelector m_UISelector;
    /// <summary>
    /// One row per m_inviteReward entry. SetRewards rebuilds it, and updateReward draws each row.
    /// </summary>
    MBGridOptimized m_RewardGrid;

    /// <summary>
    /// One row per m_invitableFriends entry. SetInvitableFriends rebuilds it completely, and
    /// ReSetInvitableFriendsList only appends rows for later pages.
    /// </summary>
    private MBGridOptimized m_InvitabelFriendsGrid;
    public GameObject m_InvitabelFriendsEmpty;
    public GameObject m_InvitabelFriendsScrollView;
    /// <summary>
    /// Shows MBUserInfo.iCountInvite. Start sets it to "0" until SetInvitableFriends runs.
    /// </summary>
    public UILabel m_labelInvitedSendCnt;
    /// <summary>
    /// Shows Kakao3.m_nTotalJoinerCount. It is written when LoadInvitationJoiners succeeds and
    /// again in SetInvitableFriends.
    /// </summary>
    public UILabel m_labelInvitedAcceptCnt;

    private UIScrollView m_rewardScrollView;
    public UIScrollView m_friendScrollView;

    private MBGridOptimized m_RecommendFriendsGrid;
    private MBGridOptimized m_PendingFriendsGrid;
    private UIInput m_uiInputText;
    public GameObject m_pendingEmpty;
    public GameObject m_pendingScrollView;
    /// <summary>
    /// Last recommend row whose big profile was opened. CloseOpenBigProfile closes it before
    /// another row opens one and on every tab switch.
    /// </summary>
    InviteFriendElement m_recomentFriendsElement = null;
    /// <summary>
    /// Last pending row whose big profile was opened. It is closed the same way as the recommend
    /// row.
    /// </summary>
    InviteFriendElement m_pendingFriendsElement = null;

    private UILabel m_lFriendCount;
    private GameObject m_objFriendCount;
    private UILabel m_labelPendingNumber;
    /// <summary>
    /// Compared with Time.realtimeSinceStartup in the pending accept and refuse callbacks. A tap
    /// within 0.2 s of this value is ignored, and the value is moved to that tap's time.
    /// </summary>
    float realtimeSinceStartupLast = 0;

    /// <summary>
    /// SendGiftAll counts the gift requests it starts here. RefreshFriendListAll compares this
    /// count with m_sendGiftSuccessCnt.
    /// </summary>
    private int m_sendGiftCnt;
    /// <summary>
    /// Incremented once per gift response received during SendGiftAll.
    /// </summary>
    private int m_sendGiftSuccessCnt;
    public UIButton m_btnRefreshRecommendFriends;
    private UISprite m_sprRefreshRecommendFriendsBtnBG;
    private UISprite m_sprRefreshRecommendFriendsBtnIcon;

    public static int startTabIndex = -1;
    // 오늘 보낼 수 있는 초대장 개수
    public static int m_today_available_invite_cnt = 0;

    /// <summary>
    /// Active only while m_invitableFriends is non-empty. Its child "Bubble" shows how many friends
    /// are selected.
    /// </summary>
    public GameObject m_bg;

    public GameObject m_goInviteTip;
    /// <summary>
    /// Shown when at least one invitable friend accepts messages but m_today_available_invite_cnt
    /// is 0 or less.
    /// </summary>
    public GameObject m_goSendInviteBtnOff;
    /// <summary>
    /// Shown when no invitable friend accepts messages, including when the list is empty.
    /// </summary>
    public GameObject m_goSendInviteBtnOff2;
    public UILabel m_lbTodayInviteCount;
    public UILabel m_lbTodayInviteCountOff;

    #region 초대수락 카운트 및 리스트 정보 처리 용도


    /// <summary>
    /// RefreshInviteInfoRoot switches this off and back on across two frame ends.
    /// </summary>
    public GameObject m_goInviteInfoRoot;
    /// <summary>
    /// Shown only when the accept list loaded and m_nTotalJoinerCount is above zero. Tapping it
    /// opens m_goInvitedAcceptInfoPopup.
    /// </summary>
    public GameObject m_goInvitedAcceptInfoBtnOn;
    /// <summary>
    /// Shown when the accept list loaded with zero joiners. Both this button and the On button are
    /// hidden when KakaoFriends.AcceptListFail is set.
    /// </summary>
    public GameObject m_goInvitedAcceptInfoBtnOff;
    public GameObject m_goInvitedAcceptInfoPopup;
    public UIScrollView m_InvitabelAcceptFriendsScrollView;
    public MBGridOptimized m_InvitabelAcceptFriendsGrid;
    public UILabel m_lbInvitedAcceptCnt_tooltip;
    #endregion

    /// <summary>
    /// Replaced by SocialExtension's list on every invitable-friends callback rather than filled in
    /// place. Grid index i maps to entry i. SetInvitableList_InvitedEnd flips isInvitedFriend on
    /// entries after a send.
    /// </summary>
    private List<SocialUser> m_invitableFriends = new List<SocialUser>();
    /// <summary>
    /// Friends checked for the next invite. Entries are added only while the count is below
    /// m_today_available_invite_cnt. SetInvitableFriends clears the list whenever it rebuilds the
    /// grid, so checks never point at rows that were rebuilt.
    /// </summary>
    private List<SocialUser> m_selectFriends = new List<SocialUser>();

    /// <summary>
    /// Taken from SocialExtension.Instance.InvitedAcceptFriends each time the accepted-friends
    /// popup opens.
    /// </summary>
    private List<SocialUser> m_invitedAcceptFriends = new List<SocialUser>();// 초대수락 정보

    private bool m_isFirst = true;
    /// <summary>
    /// SetData sets this value. A negative value lets Start choose the tab from the SNS connection
    /// state.
    /// </summary>
    public int m_page = -1;

    /// <summary>
    /// True until the first tab loader has fetched the friend request list and invite info. Later
    /// tab switches reuse the fetched data without refetching.
    /// </summary>
    private bool m_isRefresh = true;

    /// <summary>
    /// Static and shared by all instances. SetRewards inserts one row per entry, and updateReward
    /// reads the entry by index.
    /// </summary>
    static public List<MBInviteReward> m_inviteReward = new List<MBInviteReward>();

    public bool bDeepLink = false;

    /// <summary>
    /// Latest message or confirm popup opened from this screen. CloseStart closes it first when it
    /// is active, so back closes the message before the friends popup.
    /// </summary>
    private MBPopupLayer m_systemPopup;

    /// <summary>
    /// True while the invitable list is dragged or coasting. SetCheckBox ignores taps then, so a
    /// drag that ends on a row does not toggle it.
    /// </summary>
    private bool m_isInvitableFriendScrollViewMoving = false;

    bool m_bEnableRequestInvitableFriends = true;
    bool m_bRequestInvitableFriendsComplete = false;

    //Kakao3.SendInviteMessage 요청 처리 시점 확인 용도
    bool m_bSendInviteFriends = false;
    /// <summary>
    /// Time.realtimeSinceStartup when the last invite-log request started. checkCallback starts
    /// another request only more than 1 s later and only when none is outstanding.
    /// </summary>
    float m_fSendInviteTime = 0;

    /// <summary>
    /// True from the start of Recursive_RequestInvitableFriends until either of its callbacks runs.
    /// While it is set, CloseStart and RemovePopup do nothing, so the grids the callbacks fill stay
    /// alive.
    /// </summary>
    bool m_isInvitableFriendsReq = false;

    protected override void Start()
    {
        base.Start();

        // Emptying the shared recommend list makes SetRecommendFriends request fresh
        // recommendations the first time the search tab opens.
        MBUserInfo.Instance.listRecommendFriends.Clear();

        Transform rootInviting = this.transform.Find("UIRoot/Root/layerInvite");
        Transform rootSearch = this.transform.Find("UIRoot/Root/layerSearch");

        m_objPopup = this.transform.Find("UIRoot/Root").gameObject;
        m_tabObj = this.transform.Find("UIRoot/Tab").GetComponent<MBUiTab>();
        m_UISelector = this.transform.Find("UIRoot/Root").GetComponent<MBUISelector>();
        m_rewardScrollView = rootInviting.Find("Left/rewardScrollView").GetComponent<UIScrollView>();
        m_friendScrollView = rootInviting.Find("Right/invitable/invitableFriendsScrollView").GetComponent<UIScrollView>();

        // These three handlers keep m_isInvitableFriendScrollViewMoving current, which SetCheckBox
        // reads.
        m_friendScrollView.onDragStarted += onDragStarted_FriendScrollView;
        m_friendScrollView.onMomentumMove += onMomentumMove_FriendScrollView;
        m_friendScrollView.onStoppedMoving += onStoppedMoving_FriendScrollView;

        m_RewardGrid = m_rewardScrollView.transform.Find("Grid").GetComponent<MBGridOptimized>();
        m_InvitabelFriendsGrid = m_friendScrollView.transform.Find("Grid").GetComponent<MBGridOptimized>();
        m_labelInvitedSendCnt.text = "0";
        m_labelInvitedAcceptCnt.text = "0";

        m_RecommendFriendsGrid = rootSearch.Find("Right/recommendScrollView/Grid").GetComponent<MBGridOptimized>();
        m_PendingFriendsGrid = rootSearch.Find("Left/pendingScrollView/Grid").GetComponent<MBGridOptimized>();
        m_uiInputText = rootSearch.Find("RightTopMenu/Input").GetComponent<UIInput>();
        m_lFriendCount = this.transform.Find("UIRoot/Tab/img_FriendAdd/Label").GetComponent<UILabel>();
        m_objFriendCount = this.transform.Find("UIRoot/Tab/img_FriendAdd").gameObject;
        m_labelPendingNumber = rootSearch.Find("LeftopMenu/labelPendingNumber").GetComponent<UILabel>();

        m_objPopup.SetActive(true);
        m_UISelector = m_objPopup.GetComponent<MBUISelector>();


        // Row callbacks are bound before OnSelectTab runs below, because the tab loaders fill
        // these grids.
        m_RewardGrid.OnElementUpdate = updateReward;
        m_RewardGrid.OnSteadyElementUpdate = updateSteadyReward;
        m_InvitabelFriendsGrid.OnElementUpdate = updateInvitableFriend;
        m_InvitabelAcceptFriendsGrid.OnElementUpdate = updateInvitedAcceptFriend;
        m_PendingFriendsGrid.OnElementUpdate = updatePendingFriend;
        m_RecommendFriendsGrid.OnElementUpdate = updateRecommendFriend;

        // Subscribed here and removed in OnDestroy. The direct call shows the current value right
        // away instead of waiting for a change.
        MBUserInfo.Instance.iFriendCount.m_onChangeDelegate += RefreshFriendCount;
        RefreshFriendCount(MBUserInfo.Instance.iFriendCount.Val);

        if (null != m_btnRefreshRecommendFriends)
        {
            m_sprRefreshRecommendFriendsBtnBG = m_btnRefreshRecommendFriends.gameObject.transform.Find("Animation/button").GetComponent<UISprite>();
            m_sprRefreshRecommendFriendsBtnIcon = m_btnRefreshRecommendFriends.gameObject.transform.Find("Animation/icon").GetComponent<UISprite>();
            m_btnRefreshRecommendFriends.enabled = true;
            if (null != m_sprRefreshRecommendFriendsBtnBG)
            {
                m_sprRefreshRecommendFriendsBtnBG.color = Color.white;
            }

            if (null != m_sprRefreshRecommendFriendsBtnIcon)
            {
                m_sprRefreshRecommendFriendsBtnIcon.color = Color.white;
            }
        }

        // Tab choice. The CBT setting always opens tab 1. With no page given (m_page < 0), tab 0
        // opens only when SNS is connected, otherwise tab 1. Otherwise the page from SetData is
        // used. For example, m_page -1 with no SNS connection gives tab 1.
        if (MBConst.CBT_SETTING)
        {
            m_tabObj.Set(1);
        }
        else if (m_page < 0)
        {
            m_tabObj.Set(Kakao3.IS_SNS_CONNECT ? 0 : 1);
        }
        else
        {
            m_tabObj.Set(m_page);
        }

        if (m_goInviteTip)
        {
            m_goInviteTip.SetActive(false);
        }

        // Called directly so the chosen tab's loader coroutine starts now.
        OnSelectTab(m_tabObj);



        StartCoroutine(RefreshInviteInfoRoot());

        // The accept-info button and popup stay hidden until RequestInviteInfo learns the joiner
        // count and decides which button to show.
        m_goInvitedAcceptInfoBtnOn.SetActive(false);
        m_goInvitedAcceptInfoBtnOff.SetActive(false);
        m_goInvitedAcceptInfoPopup.SetActive(false);
        // Runs in parallel with the tab loader started by OnSelectTab. It fills the invitable list
        // through Recursive_RequestInvitableFriends.
        StartCoroutine(RequestInviteInfo());

        // Clears the invite-log guard so the first checkCallback of this popup may start a
        // request.
        m_bSendInviteFriends = false;
        m_fSendInviteTime = 0;
    }

    /// <summary>
    /// Waits one frame, then chains invitation events, joiners and the invitable-friend request.
    /// The invitable list is requested only after LoadInvitationJoiners answers, whether it
    /// succeeds, fails with 7202 or fails with another code once OK is pressed.
    /// </summary>
    private IEnumerator RequestInviteInfo()
    {
        yield return null; 
        Debug.Log("RequestInviteInfo(), start");
        Kakao3.LoadInvitationEvents(() =>
        {
            Debug.Log("RequestInviteInfo(), LoadInvitationEvents succeeded");
            Kakao3.LoadInvitationJoiners(() =>
            {
                Debug.Log("RequestInviteInfo(), LoadInvitationJoiners succeeded");
                // The joiner count is ready only inside this callback, so the label and button
                // states are set here.
                m_labelInvitedAcceptCnt.text = Kakao3.m_nTotalJoinerCount.ToString();
                if (KakaoFriends.Instance.AcceptListFail)
                {
                    m_goInvitedAcceptInfoBtnOn.SetActive(false);
                    m_goInvitedAcceptInfoBtnOff.SetActive(false);
                }
                else
                {
                    // With zero joiners, the Off button is shown instead of On.
                    m_goInvitedAcceptInfoBtnOn.SetActive(Kakao3.m_nTotalJoinerCount > 0 ? true : false);
                    m_goInvitedAcceptInfoBtnOff.SetActive(Kakao3.m_nTotalJoinerCount > 0 ? false : true);
                }

                // Reset before a new first-page request (bInit true). The completion callback sets
                // it again.
                m_bRequestInvitableFriendsComplete = false;
                this.StartCoroutine(Recursive_RequestInvitableFriends(true));
            },
            (error) =>
            {
                // 7202 is treated as "no accepted friends" and skips the error popup. The
                // invitable-friends request is then started straight away.
                if (7202 == error)
                {
                    //수락한 친구가 없는 경우는 그냥 넘어가 준다.
                    m_bRequestInvitableFriendsComplete = false;
                    this.StartCoroutine(Recursive_RequestInvitableFriends(true));
                }
                else
                {
                    // Shows the error code in the message. The invitable list is still requested,
                    // but only after the player presses OK.
                    MBBasicBtn1Popup popBasic1 = MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, string.Format("수락한 친구 정보를 불러오지 못했어요.({0})", error.ToString()), false);
                    popBasic1.m_onBtn0 = () =>
                    {
                        m_bRequestInvitableFriendsComplete = false;
                        this.StartCoroutine(Recursive_RequestInvitableFriends(true));
                    };
                }
            });
        });
    }

    /// <summary>
    /// Shows a 2.5 s auto-closing "looking up friend list" popup and waits 0.5 s. Then it asks
    /// SocialExtension for invitable friends with two callbacks. The first callback rebuilds the
    /// whole grid and marks the request complete. The second callback handles a page: it rebuilds
    /// on page 1 and appends rows after that. Both callbacks clear m_isInvitableFriendsReq, which
    /// lets the popup close again.
    /// </summary>
    private IEnumerator Recursive_RequestInvitableFriends(bool bInit)
    {
        m_isInvitableFriendsReq = true;

        MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(string.Empty, "친구목록을 조회 중 입니다.", true, 2.5f);

        yield return new WaitForSeconds(0.5f);
        SocialExtension.Instance.RequestInvitableFriends(bInit, () =>
        {
            m_invitableFriends = SocialExtension.Instance.GetInvitableFriends();
            Debug.Log("RequestInviteInfo(), RequestInvitableFriends succeeded, m_invitableFriends.Count: " + m_invitableFriends.Count);
            SetInvitableFriends();
            m_bRequestInvitableFriendsComplete = true;
            m_isInvitableFriendsReq = false;
        },() =>
        {
            m_invitableFriends = SocialExtension.Instance.GetInvitableFriends();            
            Debug.Log("RequestInviteInfo(), RequestInvitableFriends succeeded, m_invitableFriends.Count: " + m_invitableFriends.Count);

            // Page 1 rebuilds the grid, which also clears the current selection. Later pages keep
            // existing rows and selection.
            if(Kakao3.m_invitablepage == 1)
            {
                SetInvitableFriends();
            }
            else
            {
                // Appends rows after those already inserted. For example, with page 3 and a limit
                // of 50, the first 100 rows stay and new rows start at index 100.
                ReSetInvitableFriendsList((Kakao3.m_invitablepage - 1) * Kakao3.m_invitableLimit);
            }
            m_isInvitableFriendsReq = false;
        });
    }

    private IEnumerator RequestInvitableFriendsCoolTime()
    {
        yield return new WaitForSeconds(1);

        m_bEnableRequestInvitableFriends = true;
    }

    /// <summary>
    /// Turning the root off and back on across two frame ends makes Unity disable and then
    /// re-enable its components after a frame has been laid out.
    /// </summary>
    private IEnumerator RefreshInviteInfoRoot()
    {
        yield return new WaitForEndOfFrame();
        m_goInviteInfoRoot.SetActive(false);
        yield return new WaitForEndOfFrame();
        m_goInviteInfoRoot.SetActive(true);
    }

    /// <summary>
    /// Goes through RemovePopup, so it is also ignored while an invitable-friends request is in
    /// flight.
    /// </summary>
    public void RemoveImmediate()
    {
        RemovePopup();
    }

    /// <summary>
    /// Removal is ignored while a request is in flight, because its callbacks write to this popup's
    /// grids and labels.
    /// </summary>
    protected override void RemovePopup()
    {
        if (m_isInvitableFriendsReq)
        {
            return;
        }

        base.RemovePopup();
    }

    /// <summary>
    /// m_page only affects the first tab if this is called before Start runs.
    /// </summary>
    public void SetData(int page, Action callback)
    {
        m_page = page;
        CloseCallback = callback;
    }

    /// <summary>
    /// Does nothing during an invitable-friends request. Otherwise, an active message popup is
    /// closed instead of this popup, so each back press closes one layer.
    /// </summary>
    public override void CloseStart()
    {
        if(m_isInvitableFriendsReq)
        {
            return;
        }

        if (m_systemPopup != null && m_systemPopup.gameObject.activeInHierarchy)
        {
            m_systemPopup.CloseStart();
        }
        else
        {
            base.CloseStart();
        }
    }

    /// <summary>
    /// Puts the scroll views back at the top each time the popup is shown. The null checks matter
    /// because Unity runs the first OnEnable before Start, which is where the first two views are
    /// assigned.
    /// </summary>
    private void OnEnable()
    {
        if (m_rewardScrollView != null)
        {
            m_rewardScrollView.ResetPosition();
        }
        if (m_friendScrollView != null)
        {
            m_friendScrollView.ResetPosition();
        }
        if (null != m_InvitabelAcceptFriendsScrollView)
        {
            m_InvitabelAcceptFriendsScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Removes the handler from the MBUserInfo singleton, so a later friend-count change does not
    /// call into this destroyed popup.
    /// </summary>
    private void OnDestroy()
    {
        MBUserInfo.Instance.iFriendCount.m_onChangeDelegate -= RefreshFriendCount;
    }

    /// <summary>
    /// Rebuilds the reward grid from m_inviteReward and passes each reward's Type as the row type.
    /// It then scrolls to the top and resets row positions.
    /// </summary>
    private void SetRewards()
    {
        m_RewardGrid.RemoveAll();
        for (int i = 0; i < m_inviteReward.Count; i++)
            m_RewardGrid.InsertObject(i, m_inviteReward[i].Type, true, 0.0F);

        m_RewardGrid.SetScroll(0);
        m_rewardScrollView.ResetPosition();

        m_RewardGrid.resetPosAll();
    }

    /// <summary>
    /// nAddFlag is the number of rows already inserted, and rows are added only for entries beyond
    /// it. For example, 120 friends with nAddFlag 100 insert rows 100 to 119. Nothing is inserted
    /// when the list is not longer than nAddFlag.
    /// </summary>
    private void ReSetInvitableFriendsList(int nAddFlag)
    {
        int nTempCount = m_invitableFriends.Count - nAddFlag;
        
        if (nTempCount > 0)
        {
            for (int i = 0; i < nTempCount; i++)
            {
                m_InvitabelFriendsGrid.InsertObject(i + nAddFlag, 0, true, 0.0F);
            }
        }
    }

    /// <summary>
    /// Refreshes the counters, clears the selection and rebuilds the invitable grid. It also
    /// toggles the empty state, the daily counter and the send-button overlays.
    /// </summary>
    private void SetInvitableFriends()
    {
        m_labelInvitedSendCnt.text = MBUserInfo.Instance.iCountInvite.Val.ToString();
        m_labelInvitedAcceptCnt.text = Kakao3.m_nTotalJoinerCount.ToString();
        // The selection is cleared because the grid is about to be rebuilt from a possibly new
        // list.
        m_selectFriends.Clear();

        m_InvitabelFriendsGrid.RemoveAll();
        for (int i = 0; i < m_invitableFriends.Count; i++)
            m_InvitabelFriendsGrid.InsertObject(i, 0, true, 0.0F);

        m_InvitabelFriendsGrid.SetScroll(0);
        m_friendScrollView.ResetPosition();

        m_InvitabelFriendsGrid.resetPosAll();
        // An empty list shows the empty object and hides the background and the scroll view.
        m_InvitabelFriendsEmpty.SetActive(m_invitableFriends.Count == 0);
        m_bg.SetActive(m_invitableFriends.Count == 0 ? false : true);
        m_InvitabelFriendsScrollView.SetActive(m_invitableFriends.Count == 0 ? false : true);

        // The daily counter shows how many invites were used. For example, with a maximum of 10
        // and 3 left, both labels read "7/10".
        int nSendCount = MBConst.MAX_DAYINVITECOUNT - m_today_available_invite_cnt;
        m_lbTodayInviteCountOff.text = m_lbTodayInviteCount.text = string.Format("{0}/{1}", nSendCount, MBConst.MAX_DAYINVITECOUNT);

        // Overlay rules. If any friend accepts messages, overlay Off covers the send button only
        // when no invites are left today. If no friend accepts messages, overlay Off2 covers it
        // instead.
        if (isAllowedMessageFromInvitableFriends(m_invitableFriends))
        {
            if (m_today_available_invite_cnt <= 0)
            {
                m_goSendInviteBtnOff.SetActive(true);
                m_goSendInviteBtnOff2.SetActive(false);
            }
            else
            {
                m_goSendInviteBtnOff.SetActive(false);
                m_goSendInviteBtnOff2.SetActive(false);
            }
        }
        else
        {
            m_goSendInviteBtnOff.SetActive(false);
            m_goSendInviteBtnOff2.SetActive(true);
        }

        // The selection bubble is hidden because m_selectFriends was just emptied.
        if (null != m_bg)
        {
            Transform transBubble = m_bg.transform.Find("Bubble");
            if (null != transBubble)
            {
                transBubble.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the invite panel. The invitable list is redrawn only when the current login is a
    /// social login.
    /// </summary>
    private void SetInviteScroll()
    {
        m_UISelector.SetActiveUI(0);

        if (MBUserInfo.Instance.IsCurrentSocialLogin())
        {
            m_UISelector.SetActiveUI(0);
            SetInvitableFriends();
        }
    }

    /// <summary>
    /// Draws the reward row at index. Binder slot 0 is the title, slot 3 the amount, slot 1 both
    /// the icon sprite and the not-cleared state, and slot 2 the cleared state. Because slot 1 is
    /// toggled off when cleared, the icon disappears on cleared rows.
    /// </summary>
    private void updateReward(int index, int type, GameObject obj)
    {
        if (m_inviteReward.Count <= index)
            return;

        MBInviteReward data = m_inviteReward[index];
        MBUIBinder binder = obj.GetComponent<MBUIBinder>();
        if (binder == null) return;

        UILabel rTitle = binder.GetUI(0).GetComponent<UILabel>();
        // Type 0 formats the title with FriendCount, Type 1 uses the accept title, and any other
        // type uses the gift title.
        if (data.Type == 0)
        {
            rTitle.text = string.Format(MBText.text_friend_reward_invite, data.FriendCount);
        }
        else if (data.Type == 1)
        {
            rTitle.text = MBText.text_friend_reward_accept;
        }
        else
        {
            rTitle.text = MBText.text_friend_reward_Gift;
        }

        UILabel rCnt = binder.GetUI(3).GetComponent<UILabel>();

        if (data.Type == 1)
        {
            string strBasicString = MBUtil.GetStringByRewardItem((MB_SHOP_TYPE_ITEM)data.RewardType, data.RewardAmount);
            // Type 1 amounts get extra text formatted with Kakao3.m_nMaxHostRewardCount.
            string strRestrictString = string.Format(MBText.text_friend_reward_50, Kakao3.m_nMaxHostRewardCount);
            rCnt.text = string.Format("{0}{1}", strBasicString, strRestrictString);
        }
        else
        {
            rCnt.text = MBUtil.GetStringByRewardItem((MB_SHOP_TYPE_ITEM)data.RewardType, data.RewardAmount);
        }

        UISprite rSlot = binder.GetUI(1).GetComponent<UISprite>();
        string strIconName = string.Empty;
        // An unknown reward type, or a null type entry, leaves the sprite name empty.
        if (MBGlobal.Instance().mDicItemTypeInfo.ContainsKey(data.RewardType))
        {
            FMItemTypeInfo itemTypeInfo = MBGlobal.Instance().mDicItemTypeInfo[data.RewardType];
            if (itemTypeInfo != null)
            {
                strIconName = FMPackageIconData.GetIconSpriteNameById(itemTypeInfo.nIconID);
            }
        }
        rSlot.spriteName = strIconName;

        GameObject rstate = binder.GetUI(1);
        GameObject rstate2 = binder.GetUI(2);
        if (data.Type == 0)
        {
            // A milestone is cleared once invites reach FriendCount. For example, FriendCount 5
            // with iCountInvite 5 counts as cleared.
            bool isClear = data.FriendCount <= MBUserInfo.Instance.iCountInvite.Val;
            rstate.SetActive(!isClear);
            rstate2.SetActive(isClear);
        }
        else if (data.Type == 1)
        {
            // The joiner reward counts as cleared only when the maximum is above zero and the
            // joiners have reached it. A maximum of 0 never clears.
            bool isClear = Kakao3.m_nMaxHostRewardCount > 0 ? Kakao3.m_nMaxHostRewardCount <= Kakao3.m_nTotalJoinerCount : false;
            rstate.SetActive(!isClear);
            rstate2.SetActive(isClear);
        }
        else
        {
            // Any other type is always drawn as not cleared.
            rstate.SetActive(true);
            rstate2.SetActive(false);
        }
    }

    private void updateSteadyReward(int index, int type, GameObject obj)
    {
    }

    /// <summary>
    /// Draws the invitable friend at index. The check mark comes from m_selectFriends rather than
    /// from the row, so it follows the friend.
    /// </summary>
    private void updateInvitableFriend(int index, int type, GameObject obj)
    {
        if (m_invitableFriends.Count <= index)
            return;

        SocialUser friendInfo = m_invitableFriends[index];

        SelectInviteFriendElement element = obj.GetComponent<SelectInviteFriendElement>();

        #region 프로필 이미지 표시
        string url = friendInfo.ImageURL;
        Debug.Log(string.Format("updateInvitableFriend, intdex:{0}, NickName:{1}, url:{2}", index, friendInfo.NickName, url));
        // Loads the profile picture as a 128 by 128 RGB565 texture from the URL or from the cache.
        element.m_downLoader.RequestProfileFromURLOrCache(element.m_profileTex, 128, 128, TextureFormat.RGB565, url);
        #endregion


        element.m_favoriteFrame.SetActive(false);
        element.m_check.SetActive(m_selectFriends.Contains(friendInfo));
        element.m_nameLabel.text = friendInfo.NickName;

        // The recommend tag uses the SDK profile's isRecommended flag when that profile is found,
        // otherwise the SocialUser flag. The tag is never shown for a friend already invited.
        KGKakaoProfile kakaoFriend = KakaoFriends.Instance.GetInvitableFriend(friendInfo);
        if (kakaoFriend != null)
        {
            element.m_goRecommendTag.SetActive(kakaoFriend.isRecommended && !friendInfo.isInvitedFriend );
        }
        else
        {
            element.m_goRecommendTag.SetActive(friendInfo.isRecommendFriend && !friendInfo.isInvitedFriend );
        }

        element.m_goMessageBlockTag.SetActive(friendInfo.isAllowedMessage == false);
        element.m_goInviteEndTag.SetActive(friendInfo.isInvitedFriend);
        // EventDelegate.Set replaces earlier handlers, so the row keeps only this friend's action.
        // Tapping waits for the invite animation to finish. A friend who blocks messages gets a
        // notice, an already invited friend gets the monthly-limit notice, and anyone else toggles
        // selection.
        EventDelegate.Set(element.m_inviteAni.onFinished, () =>
        {
            if (element.m_goMessageBlockTag.activeInHierarchy)
            {
                m_systemPopup = MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, MBText.errormsg_kakao_16, true, 2.5f);
            }
            else if (element.m_goInviteEndTag.activeInHierarchy)
            {
                m_systemPopup = MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, string.Format(MBText.popup_max_msg_invite_month, friendInfo.NickName), true, 2.5f);
            }
            else
            {
                SetCheckBox(element.m_check, friendInfo);
            }
        });
    }

    /// <summary>
    /// Draws a joiner row with the same element type, display only. The check and all tags are off.
    /// The empty handler replaces any tap action the element had before.
    /// </summary>
    private void updateInvitedAcceptFriend(int index, int type, GameObject obj)
    {
        if (m_invitedAcceptFriends.Count <= index)
            return;

        SocialUser friendInfo = m_invitedAcceptFriends[index];

        SelectInviteFriendElement element = obj.GetComponent<SelectInviteFriendElement>();

        #region 프로필 이미지 표시
        string url = friendInfo.ImageURL;
        Debug.Log(string.Format("updateInvitedAcceptFriend, intdex:{0}, NickName:{1}, url:{2}", index, friendInfo.NickName, url));
        element.m_downLoader.RequestProfileFromURLOrCache(element.m_profileTex, 128, 128, TextureFormat.RGB565, url);
        #endregion


        element.m_favoriteFrame.SetActive(false);
        element.m_check.SetActive(false);
        element.m_nameLabel.text = friendInfo.NickName;

        element.m_goRecommendTag.SetActive(false);
        element.m_goMessageBlockTag.SetActive(false);
        element.m_goInviteEndTag.SetActive(false);
        EventDelegate.Set(element.m_inviteAni.onFinished, () =>
        {
        });
    }

    /// <summary>
    /// Waits 10 s, then toggles the user's selection through SetCheckBox under the same rules.
    /// </summary>
    IEnumerator RefreshButton(GameObject checkMark, SocialUser user)
    {
        yield return new WaitForSeconds(10f);
        SetCheckBox(checkMark, user);
    }

    /// <summary>
    /// Toggles the user in m_selectFriends and keeps the bubble count in sync. Taps are ignored
    /// while the list scrolls. Deselecting is always allowed. Selecting needs invites left today
    /// and room below that number. For example, with 3 left and 3 selected, a fourth tap shows the
    /// maximum message. With 0 left, the daily-limit error is shown instead.
    /// </summary>
    private void SetCheckBox(GameObject checkMark, SocialUser user)
    {
        if (m_isInvitableFriendScrollViewMoving)
        {
            return;
        }

        if (m_selectFriends.Contains(user))
        {
            m_selectFriends.Remove(user);
            checkMark.SetActive(false);
        }
        else
        {
            if (m_today_available_invite_cnt > 0)
            {
                if (m_selectFriends.Count < m_today_available_invite_cnt)
                {
                    m_selectFriends.Add(user);
                    checkMark.SetActive(true);
                }
                else
                {
                    m_systemPopup = MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, MBText.popup_max_msg_invite, true, 2.5f);
                }
            }
            else
            {
                m_systemPopup = MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, MBText.errormsg_kakao_32, true, 2.5f);
            }
        }

        // The bubble under m_bg shows the selected count and is hidden when nothing is selected.
        if (null != m_bg)
        {
            Transform transBubble = m_bg.transform.Find("Bubble");
            if (null != transBubble)
            {
                if (m_selectFriends.Count > 0)
                {
                    transBubble.gameObject.SetActive(true);
                    Transform transLabel = transBubble.Find("Label");
                    if (null != transLabel)
                    {
                        UILabel labelCnt = transLabel.GetComponent<UILabel>();
                        labelCnt.text = string.Format(MBText.text_friend_Selected_txt, m_selectFriends.Count.ToString());
                    }
                }
                else
                {
                    transBubble.gameObject.SetActive(false);
                }
            }
        }
    }
    
    /// <summary>
    /// Loads only the profile texture for the invitable friend at index, with the default profile
    /// as a fallback.
    /// </summary>
    private void updateSteadyInvitableFriend(int index, int type, GameObject obj)
    {
        if (m_invitableFriends.Count <= index)
            return;

        SocialUser friendInfo = m_invitableFriends[index];
        MBUIBinder binder = obj.GetComponent<MBUIBinder>();
        if (binder == null) return;

        UITexture imgProfile = binder.GetUI(1).GetComponent<UITexture>();
        string url = friendInfo.ImageURL;
        MBImageDownload.Instance.RequestProfileFromURLOrCache(imgProfile, 128, 128, TextureFormat.RGB565, url, MBImageDownload.Instance.GetDefaultProfile());
    }

    /// <summary>
    /// Does nothing with no selection. Otherwise it asks for confirmation, naming either the single
    /// friend or the first friend plus how many others. For example, 3 selected gives the first
    /// nickname and 2. Button 0 sends the invites, and button 1 only closes.
    /// </summary>
    public void OnClickedInvite()
    {
        if (m_selectFriends.Count == 0)
        {
            return;
        }

        string message = string.Empty;
        if (m_selectFriends.Count == 1)
        {
            message = string.Format(MBText.popup_sns_msg_invite, m_selectFriends[0].NickName);
        }
        else
        {
            message = string.Format(MBText.popup_sns_msg_invite_others, m_selectFriends[0].NickName, m_selectFriends.Count - 1);
        }

        MBBasicBtn2Popup popBasic2 = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.popup_sns_title_invite, message);
        popBasic2.m_onBtn1 = delegate ()
        {
        };
        popBasic2.m_onBtn0 = delegate ()
        {
            SendKakaoInviteMessage();
        };
        // Stored so that back closes the confirm popup first.
        m_systemPopup = popBasic2;
    }


    /// <summary>
    /// Sends one invite per selected friend, all with the same checkCallback, and first empties
    /// SocialExtension's static success and failure lists. An invitation event id of 0 stops the
    /// send with a message.
    /// </summary>
    private void SendKakaoInviteMessage()
    {
        if(0 == Kakao3.m_nInvitationEventID)
        {
            MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, "친구 초대 메시지를 보낼 수 없습니다.", true);
            return;
        }

        if (SocialExtension.m_sendSuccessList == null)
        {
            SocialExtension.m_sendSuccessList = new List<SocialUser>();
        }

        if (SocialExtension.m_sendFailList1 == null)
        {
            SocialExtension.m_sendFailList1 = new List<SocialUser>();
        }

        if (SocialExtension.m_sendFailList2 == null)
        {
            SocialExtension.m_sendFailList2 = new List<SocialUser>();
        }

        if (SocialExtension.m_sendFailList3 == null)
        {
            SocialExtension.m_sendFailList3 = new List<SocialUser>();
        }

        if (SocialExtension.m_sendFailList4 == null)
        {
            SocialExtension.m_sendFailList4 = new List<SocialUser>();
        }

        // Emptied so that checkCallback and GetInviteResMsg count only this batch.
        SocialExtension.m_sendSuccessList.Clear();
        SocialExtension.m_sendFailList1.Clear();
        SocialExtension.m_sendFailList2.Clear();
        SocialExtension.m_sendFailList3.Clear();
        SocialExtension.m_sendFailList4.Clear();
        // Runs once per invite result. With at least one success, it starts at most one invite-log
        // request at a time, spaced more than 1 s apart. Whenever it runs with no success so far,
        // it shows the result popup.
        Action checkCallback = () =>
        {
            if (SocialExtension.m_sendSuccessList.Count > 0)
            {
                // The flag and the 1 s spacing keep repeated callbacks from the same batch from
                // starting a second log request.
                if(false == m_bSendInviteFriends && 
                   Time.realtimeSinceStartup > m_fSendInviteTime + 1)
                {
                    NetResponse responseSIS = new NetResponse(delegate (NetResponse ret)
                    {
                        if (ret.isSuccess())
                        {
                            // reward_cnt arrives as a string and is converted to an int.
                            int nRewardCnt = Convert.ToInt32((string)ret.retdata["reward_cnt"]);

                            string strResMsg = GetInviteResMsg();
                            MBBasicBtn1Popup popBasic1 = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_sns_title_invite, strResMsg, true);
                            // After OK, rewards (if any) are announced, reduce today's remaining
                            // invites and add mail. The sent friends are then marked invited. The
                            // list is rebuilt, which clears the selection, the rewards are
                            // redrawn, and tab 0 is reselected.
                            popBasic1.m_onBtn0 = delegate ()
                            {
                                if (nRewardCnt > 0)
                                {
                                    MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, MBText.achievement_reward_desc, true, 2.5f);
                                    m_today_available_invite_cnt -= nRewardCnt;
                                    MBUserInfo.Instance.MailAdd();
                                }

                                for (int i = 0; i < SocialExtension.m_sendSuccessList.Count; i++)
                                {
                                    SetInvitableList_InvitedEnd(SocialExtension.m_sendSuccessList[i]);
                                }
                                SetInvitableFriends();

                                SetRewards();
                                m_tabObj.Set(0);
                                OnSelectTab(m_tabObj);
                            };
                        }

                        // Runs on success and on failure, matching the PushWaiting below and
                        // freeing the guard for the next batch.
                        MBGlobal.Instance().m_MainFrame.PopWaiting();
                        m_bSendInviteFriends = false;

                        if (null != m_bg)
                        {
                            Transform transBubble = m_bg.transform.Find("Bubble");
                            if (null != transBubble)
                            {
                                transBubble.gameObject.SetActive(false);
                            }
                        }
                    });
                    // Started on the main frame's MonoBehaviour, so the request is not stopped if
                    // this popup is destroyed.
                    MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSNSMessageLogForInvite(SocialExtension.m_sendSuccessList, responseSIS));
                    MBGlobal.Instance().m_MainFrame.PushWaiting();
                    m_bSendInviteFriends = true;
                    m_fSendInviteTime = Time.realtimeSinceStartup;
                }
            }
            else
            {
                string strResMsg = GetInviteResMsg();
                MBBasicBtn1Popup popBasic1 = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_sns_title_invite, strResMsg, true);
                popBasic1.m_onBtn0 = delegate ()
                {
                };
            }
        };

        // The batch size is set before any send starts.
        Kakao3.m_nInvitedFriend = m_selectFriends.Count;
        for (int i = 0; i < m_selectFriends.Count; i++)
        {
            Kakao3.SendInviteMessage(m_selectFriends[i], checkCallback);
            Debug.Log(string.Format("OnClickedInvite(), Kakao3.SendInvite:{0}", m_selectFriends[i].NickName));
        }
    }

    /// <summary>
    /// Builds the result text from SocialExtension's lists. Failures in fail1 are handled apart
    /// from fail2 to fail4, which are summed into nTemp. The branches are: all succeeded; none
    /// succeeded; one success with one failure; one success with several failures; several
    /// successes with one failure; several of both. For example, 3 successes and 2 fail1 failures
    /// format the last fail3 text with the first nickname, 2 and 2.
    /// </summary>
    private string GetInviteResMsg()
    {
        string temp = string.Empty;

        // When nTemp is non-zero, the multi_fail texts are used, which report nTemp plus the fail1
        // count as a single total.
        int nTemp = SocialExtension.m_sendFailList2.Count + SocialExtension.m_sendFailList3.Count + SocialExtension.m_sendFailList4.Count;

        if (SocialExtension.m_sendSuccessList.Count > 0 && 
            SocialExtension.m_sendFailList1.Count == 0 && 
            SocialExtension.m_sendFailList2.Count == 0 &&
            SocialExtension.m_sendFailList3.Count == 0 &&
            SocialExtension.m_sendFailList4.Count == 0
            )
        {
            if (SocialExtension.m_sendSuccessList.Count == 1)
            {
                temp = string.Format(MBText.popup_sns_msg_invite_success, SocialExtension.m_sendSuccessList[0].NickName);
            }
            else
            {
                temp = string.Format(MBText.popup_sns_msg_invite_others_success, SocialExtension.m_sendSuccessList[0].NickName, SocialExtension.m_sendSuccessList.Count - 1);
            }
        }
        else if (SocialExtension.m_sendSuccessList.Count == 0 &&
                 SocialExtension.m_sendFailList1.Count + SocialExtension.m_sendFailList2.Count + SocialExtension.m_sendFailList3.Count + SocialExtension.m_sendFailList4.Count > 0
            )
        {
            // With exactly one failure overall, the message names that friend and the text depends
            // on which list holds them.
            if (SocialExtension.m_sendFailList1.Count + SocialExtension.m_sendFailList2.Count + SocialExtension.m_sendFailList3.Count + SocialExtension.m_sendFailList4.Count == 1)
            {
                if (SocialExtension.m_sendFailList1.Count == 1)
                {
                    temp = string.Format(MBText.popup_sns_msg_invite_fail, SocialExtension.m_sendFailList1[0].NickName);
                }
                else if (SocialExtension.m_sendFailList2.Count == 1)
                {
                    temp = MBText.popup_max_msg_invite;
                }
                else if (SocialExtension.m_sendFailList3.Count == 1)
                {
                    temp = string.Format(MBText.popup_max_msg_invite_month, SocialExtension.m_sendFailList3[0].NickName);
                }
                else
                {
                    temp = string.Format(MBText.popup_sns_msg_invite_fail2, SocialExtension.m_sendFailList4[0].NickName);
                }
            }
            else
            if (nTemp > 0)
            {
                temp = string.Format(MBText.popup_sns_msg_invite_others_multi_fail4, nTemp + SocialExtension.m_sendFailList1.Count);
            }
            else
            {
                temp = string.Format(MBText.popup_sns_msg_invite_others_fail4, SocialExtension.m_sendFailList1.Count);
            }
        }
        else
        if (SocialExtension.m_sendSuccessList.Count == 1 &&
            SocialExtension.m_sendFailList1.Count + SocialExtension.m_sendFailList2.Count + SocialExtension.m_sendFailList3.Count + SocialExtension.m_sendFailList4.Count == 1)
        {
            // Only one failure exists here, so the nickname comes from whichever of fail2 to fail4
            // is non-empty.
            if (nTemp > 0)
            {
                string friendName = string.Empty;
                if (SocialExtension.m_sendFailList2.Count > 0)
                {
                    friendName = SocialExtension.m_sendFailList2[0].NickName;
                }

                if (SocialExtension.m_sendFailList3.Count > 0)
                {
                    friendName = SocialExtension.m_sendFailList3[0].NickName;
                }

                if (SocialExtension.m_sendFailList4.Count > 0)
                {
                    friendName = SocialExtension.m_sendFailList4[0].NickName;
                }

                temp = string.Format(MBText.popup_sns_msg_invite_others_multi_fail5, SocialExtension.m_sendSuccessList[0].NickName, friendName);
            }
            else
            {
                temp = string.Format(MBText.popup_sns_msg_invite_others_fail5, SocialExtension.m_sendSuccessList[0].NickName, SocialExtension.m_sendFailList1[0].NickName);
            }
        }
        else
        if (SocialExtension.m_sendSuccessList.Count == 1 &&
            SocialExtension.m_sendFailList1.Count + SocialExtension.m_sendFailList2.Count + SocialExtension.m_sendFailList3.Count + SocialExtension.m_sendFailList4.Count > 1)
        {
            if (nTemp > 0)
            {
                temp = string.Format(MBText.popup_sns_msg_invite_others_multi_fail2, SocialExtension.m_sendSuccessList[0].NickName, nTemp + SocialExtension.m_sendFailList1.Count);
            }
            else
            {
                temp = string.Format(MBText.popup_sns_msg_invite_others_fail2, SocialExtension.m_sendSuccessList[0].NickName, SocialExtension.m_sendFailList1.Count);
            }
        }
        else 
        if (SocialExtension.m_sendSuccessList.Count > 1 &&
            SocialExtension.m_sendFailList1.Count + SocialExtension.m_sendFailList2.Count + SocialExtension.m_sendFailList3.Count + SocialExtension.m_sendFailList4.Count == 1)
        {
            if (nTemp > 0)
            {
                string friendName = string.Empty;
                if(SocialExtension.m_sendFailList2.Count > 0)
                {
                    friendName = SocialExtension.m_sendFailList2[0].NickName;
                }

                if(SocialExtension.m_sendFailList3.Count > 0)
                {
                    friendName = SocialExtension.m_sendFailList3[0].NickName;
                }

                if (SocialExtension.m_sendFailList4.Count > 0)
                {
                    friendName = SocialExtension.m_sendFailList4[0].NickName;
                }

                temp = string.Format(MBText.popup_sns_msg_invite_others_multi_fail, SocialExtension.m_sendSuccessList[0].NickName, SocialExtension.m_sendSuccessList.Count, friendName);
            }
            else
            {
                temp = string.Format(MBText.popup_sns_msg_invite_others_fail, SocialExtension.m_sendSuccessList[0].NickName, SocialExtension.m_sendSuccessList.Count - 1, SocialExtension.m_sendFailList1[0].NickName);
            }
        }
        else
        {
            if (nTemp > 0)
            {
                temp = string.Format(MBText.popup_sns_msg_invite_others_multi_fail3, SocialExtension.m_sendSuccessList[0].NickName, SocialExtension.m_sendSuccessList.Count - 1, nTemp + SocialExtension.m_sendFailList1.Count);
            }
            else
            {
                temp = string.Format(MBText.popup_sns_msg_invite_others_fail3, SocialExtension.m_sendSuccessList[0].NickName, SocialExtension.m_sendSuccessList.Count - 1, SocialExtension.m_sendFailList1.Count);
            }
        }

        return temp;
    }

    /// <summary>
    /// Matches by kserviceUserId and marks the first match invited. That row then shows the
    /// invite-end tag and can't be selected again.
    /// </summary>
    void SetInvitableList_InvitedEnd(SocialUser user)
    {
        for (int i = 0; i < m_invitableFriends.Count; i++)
        {
            if (user.kserviceUserId == m_invitableFriends[i].kserviceUserId)
            {
                m_invitableFriends[i].isInvitedFriend = true;
                break;
            }
        }
    }

    /// <summary>
    /// Requests the game friend list only when the cached list is empty. Otherwise it goes straight
    /// to RefreshFriendList.
    /// </summary>
    private void SetFriendList()
    {
        if (MBUserInfo.Instance.listGameFriends.Count == 0)
        {
            NetResponse responseFRL = new NetResponse(delegate (NetResponse ret)
                {
                    RefreshFriendList();
                });

            StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSNSFriend(SocialExtension.Instance.IngameSocialFriends, SocialExtension.Instance.InvitableFriends, responseFRL));
        }
        else
        {
            RefreshFriendList();
        }
    }

    private void RefreshFriendList()
    {
    }

    /// <summary>
    /// Draws a game friend slot. Binder slot 0 is the gift button, slot 1 the profile, and slot 3
    /// the nickname. A missing ProfileURL falls back to NONEPROFILE.
    /// </summary>
    private void updateFriendSlot(int index, int type, GameObject obj)
    {
        if (MBUserInfo.Instance.listGameFriends.Count <= index)
            return;

        MBFriendInfo friendInfo = MBUserInfo.Instance.listGameFriends[index];
        MBUIBinder binder = obj.GetComponent<MBUIBinder>();
        if (binder == null || friendInfo == null)
            return;

        UIButton rbtnGift = binder.GetUI(0).GetComponent<UIButton>();
        UITexture imgProfile = binder.GetUI(1).GetComponent<UITexture>();

        if (friendInfo.ProfileURL != null)
        {
            MBImageDownload.Instance.SetProfileFromCache(imgProfile, friendInfo.ProfileURL, MBImageDownload.Instance.GetDefaultProfile());
        }
        else
        {
            imgProfile.mainTexture = MBUtil.LoadTexture(NONEPROFILE);
        }

        UILabel rNickname = binder.GetUI(3).GetComponent<UILabel>();
        rNickname.text = friendInfo.strNickname;

		rbtnGift.gameObject.SetActive(true);

        long sendtime = friendInfo.lSendEnergyTimeStamp;
        // Both times are converted to local time so the day comparison below uses local calendar
        // dates.
        System.DateTime sendDateTime = MBUtil.ToDateTimeFromEpoch(sendtime).ToLocalTime();
        System.DateTime nowDateTime = MBUtil.ToDateTimeFromNow().ToLocalTime(); //일단 기준 onFriend와 맞추어 LocalTiem으로

        // Gifts can be sent when none was ever sent, or when the last one was on a different
        // calendar day.
        if (sendtime == 0 || sendDateTime.Date != nowDateTime.Date)
        { // 오늘 보내기
			rbtnGift.enabled = true;
			MBNGUIUtil.SetColorRecursive(rbtnGift.transform, new Color(1f, 1f, 1f, 1f));
			// A tap plays a sound and sends the gift for this slot.
			MBNGUIUtil.SetButtonCallbackSafe(rbtnGift, new EventDelegate.Callback(() =>
            {
                MBSoundManager.Instance().PlayOneShot("send_friendpoint", 1f);
                SendGift(friendInfo, index, obj);
            }));
        }
        else
        { // 보낸 후
			// After a gift, the button is disabled and tinted half gray.
			rbtnGift.enabled = false;
			MBNGUIUtil.SetColorRecursive(rbtnGift.transform, new Color(0.5f, 0.5f, 0.5f, 1f));
        }
    }

    /// <summary>
    /// The message flag is 1 only when the friend appears in LeaderBoardForKakao.FriendRanks with
    /// the same UserID and allows messages. After a successful log, the slot is redrawn if its
    /// object still exists, which grays out the button.
    /// </summary>
    private void SendGift(MBFriendInfo friendInfo, int index, GameObject obj)
    {
		MBFriendInfo kakaoFriendInfo = null;

		if (LeaderBoardForKakao.FriendRanks != null && friendInfo.socialInfo != null)
        {
			kakaoFriendInfo = LeaderBoardForKakao.FriendRanks.Find(friend => friend.socialInfo != null && friend.socialInfo.UserID == friendInfo.socialInfo.UserID);
        }

        int isMessage;
		if (kakaoFriendInfo != null && friendInfo.socialInfo != null && friendInfo.socialInfo.isAllowedMessage) isMessage = 1;
        else isMessage = 0;

		int isMessageResult = isMessage;
        StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSNSMessageLog(friendInfo, MB_SNS_MESSAGE_TYPE.SEND, isMessageResult, new NetResponse(delegate (NetResponse logResponse)
        {
            // Unity's null check also catches a destroyed object, so a slot removed during the
            // request is not touched.
            if(logResponse.isSuccess() && obj != null)
            {
                updateFriendSlot(index, 0, obj);
            }
                
        })));
    }

    /// <summary>
    /// Starts a gift log for every friend whose timestamp is not in the future, counting the
    /// requests in m_sendGiftCnt. Responses count up m_sendGiftSuccessCnt. RefreshFriendListAll
    /// starts right after the loop.
    /// </summary>
    public void SendGiftAll()
    {
        m_sendGiftCnt = m_sendGiftSuccessCnt = 0;
        for (int i = 0; i < MBUserInfo.Instance.listGameFriends.Count; i++)
        {
            MBFriendInfo mFriend = MBUserInfo.Instance.listGameFriends[i];
            long sendtime = mFriend.lSendEnergyTimeStamp;

            long nowSeconds = MBUtil.UnixTimeNow();
            if(sendtime <= nowSeconds)
            { // 오늘 보내기 이면 + 마지막 데이터 
				m_sendGiftCnt++;
				StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSNSMessageLog(mFriend, MB_SNS_MESSAGE_TYPE.SEND, 0, new NetResponse(delegate (NetResponse logResponse)
				{
				    m_sendGiftSuccessCnt++;
				})));
			}
        }

        StartCoroutine(RefreshFriendListAll());
    }

	/// <summary>
	/// Compares the two counts only once. It refreshes when they already match, for example 0 and 0
	/// when no gift was due. Otherwise it waits one frame and ends.
	/// </summary>
	IEnumerator RefreshFriendListAll()
	{// 전체 초기화 된것 확인 되면 리프레시
		if(m_sendGiftCnt == m_sendGiftSuccessCnt)
		{
		    RefreshFriendList();
		}
		else
		{
			yield return null; // 초기화 안된상태로 2번 확인하면 리프레시 되지 않으니 한프레임 대기
		}
	}

    /// <summary>
    /// Loads only the profile texture of the game friend at index, falling back to NONEPROFILE when
    /// there is no URL.
    /// </summary>
    private void updateSteadyFriendSlot(int index, int type, GameObject obj)
    {
        if (MBUserInfo.Instance.listGameFriends.Count <= index)
            return;

        MBFriendInfo friendInfo = MBUserInfo.Instance.listGameFriends[index];
        MBUIBinder binder = obj.GetComponent<MBUIBinder>();
        if (binder == null || friendInfo == null)
            return;

        UITexture imgProfile = binder.GetUI(1).GetComponent<UITexture>();
        if (friendInfo.ProfileURL != null)
        {
            MBImageDownload.Instance.RequestProfileFromURLOrCache(imgProfile, 128, 128, TextureFormat.RGB565, friendInfo.ProfileURL, MBImageDownload.Instance.GetDefaultProfile());
        }
        else
        {
            imgProfile.mainTexture = MBUtil.LoadTexture(NONEPROFILE);
        }
    }

    /// <summary>
    /// Waits for the frame end, then requests recommendations if the list is empty, otherwise
    /// redraws the current list. A failed request leaves the grid unchanged.
    /// </summary>
    IEnumerator SetRecommendFriends()
    {
        yield return new WaitForEndOfFrame();

        if (MBUserInfo.Instance.listRecommendFriends.Count == 0)
        {
            NetResponse responseRec = new NetResponse(delegate (NetResponse result)
            {
                if (result.isSuccess())
                {
                    RefreshRecommendFriends();
                }
            });

            StartCoroutine(MBNetworkHTTP.Instance().RequestFuncFriendRecommend(responseRec));
        }
        else
        {
            RefreshRecommendFriends();
        }
    }

    /// <summary>
    /// Rebuilds the recommend grid from MBUserInfo.listRecommendFriends and scrolls to the top.
    /// </summary>
    private void RefreshRecommendFriends()
    {
        m_RecommendFriendsGrid.RemoveAll();
        for (int i = 0; i < MBUserInfo.Instance.listRecommendFriends.Count; i++)
            m_RecommendFriendsGrid.InsertObject(i, 0, false, 0.0F);

        m_RecommendFriendsGrid.resetPosAll();
        m_RecommendFriendsGrid.SetScroll(0);
    }

    /// <summary>
    /// Starts a refetch and grays out and disables the refresh button. co_RefreshRecommendFriends
    /// re-enables it 5 s later.
    /// </summary>
    public void OnClickedRefreshRecommendFriends()
    {
        StartCoroutine(co_RefreshRecommendFriends());
        if (null != m_btnRefreshRecommendFriends)
        {
            m_btnRefreshRecommendFriends.enabled = false;
            if (null != m_sprRefreshRecommendFriendsBtnBG)
            {
                m_sprRefreshRecommendFriendsBtnBG.color = Color.gray;
            }
            if (null != m_sprRefreshRecommendFriendsBtnIcon)
            {
                m_sprRefreshRecommendFriendsBtnIcon.color = Color.gray;
            }
        }
    }

    /// <summary>
    /// Empties the shared list, requests new recommendations and redraws them on success. The
    /// button is re-enabled after 5 s whether or not the request succeeded.
    /// </summary>
    IEnumerator co_RefreshRecommendFriends()
    {
        yield return new WaitForEndOfFrame();
        MBUserInfo.Instance.listRecommendFriends.Clear();
        NetResponse responseRec = new NetResponse(delegate (NetResponse result)
        {
            if (result.isSuccess())
            {
                RefreshRecommendFriends();
            }
        });

        StartCoroutine(MBNetworkHTTP.Instance().RequestFuncFriendRecommend(responseRec));
        yield return new WaitForSeconds(5);
        if (null != m_btnRefreshRecommendFriends)
        {
            m_btnRefreshRecommendFriends.enabled = true;
            if (null != m_sprRefreshRecommendFriendsBtnBG)
            {
                m_sprRefreshRecommendFriendsBtnBG.color = Color.white;
            }

            if (null != m_sprRefreshRecommendFriendsBtnIcon)
            {
                m_sprRefreshRecommendFriendsBtnIcon.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Searches by nickname after trimming the input. Matching the player's own name
    /// (case-insensitive), a bad length or a banned word stops the search with a message. A
    /// case-insensitive match in the current recommend list is shown alone with no request.
    /// Otherwise the server is asked.
    /// </summary>
    public void OnClickedSearchFriend()
    {
        m_uiInputText.value = m_uiInputText.value.Trim();

        if (m_uiInputText.value.ToLower().Equals(MBUserInfo.Instance.strNickname.ToLower()))
        {
            m_systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_friendsearch_title, MBText.popup_friend_Search_my_name);
            return;
        }

        if (!MBUtil.CheckNameLength(m_uiInputText.value))
        {
            m_systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_friendsearch_title, MBText.popup_input_text_error_message_novalue);
            return;
        }

        if (!MBUtil.CheckNameBanned(m_uiInputText.value))
        {
            m_systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_friendsearch_title, MBText.popup_input_text_error_message_banned);
            return;
        }

        MBFriendInfo findBAC = null;
        foreach (MBFriendInfo bac in MBUserInfo.Instance.listRecommendFriends)
        {
            if (bac.strNickname == null) continue;
            if (bac.strNickname.ToLower().Equals(m_uiInputText.value.ToLower()))
            {
                findBAC = bac;
                break;
            }
        }

        if (findBAC != null)
        {
            MBUserInfo.Instance.listRecommendFriends.Clear();
            MBUserInfo.Instance.listRecommendFriends.Add(findBAC);
            RefreshRecommendFriends();
            return;
        }

        // The search request fills this container. contents stays null when no user was found.
        Container<MBFriendInfo> infoFriend = new Container<MBFriendInfo>();

        NetResponse responseFRCH = new NetResponse(delegate (NetResponse result)
        {
            if (result.isSuccess())
            {
                if (infoFriend.contents == null)
                {
                    m_systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_friendsearch_title, string.Format(MBText.popup_friendsearch_nouser_msg, m_uiInputText.value));
                }
                else
                {
                    bool isExist = false;
                    foreach (MBFriendInfo bac in MBUserInfo.Instance.listGameFriends)
                    {
                        // An existing friend is detected by strUID and reported instead of being
                        // shown as a recommendation.
                        if (bac.strUID.Equals(infoFriend.contents.strUID))
                        {
                            isExist = true;
                            break;
                        }
                    }

                    if (isExist)
                    {
                        m_systemPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_friendsearch_title, string.Format(MBText.popup_friendsearch_aready_friend, infoFriend.contents.strNickname));
                    }
                    else
                    {
                        // The found user replaces the recommend list. The list is non-empty, so
                        // SetRecommendFriends only redraws it.
                        MBUserInfo.Instance.listRecommendFriends.Clear();
                        MBUserInfo.Instance.listRecommendFriends.Add(infoFriend.contents);
                        StartCoroutine(SetRecommendFriends());
                    }
                }
            }
        });

        StartCoroutine(MBNetworkHTTP.Instance().RequestFuncFriendSearch(m_uiInputText.value, infoFriend, responseFRCH));
    }

    /// <summary>
    /// Draws a pending request with its remaining time, which is 259200 seconds minus the seconds
    /// since the request. For example, a request made 86400 s ago shows 172800 s. A zero timestamp
    /// shows "-".
    /// </summary>
    private void updatePendingFriend(int index, int type, GameObject obj)
    {
        if (MBUserInfo.Instance.listPendingFriends.Count <= index)
            return;

        MBFriendInfo friendInfo = MBUserInfo.Instance.listPendingFriends[index];
        InviteFriendElement element = obj.GetComponent<InviteFriendElement>();

        long termTime = MBUtil.UnixTimeNow() - friendInfo.lFriendRequestTimeStamp;
        termTime = (259200) - termTime;
        string strRestTime = friendInfo.lFriendRequestTimeStamp == 0 ? "-" : MBUtil.TimestampToLangStr(termTime);

        element.SetData(friendInfo, string.Format("{0} {1}", MBText.text_friend_delete_time, strRestTime),
            ()=> { CloseOpenBigProfile(); m_pendingFriendsElement = element; });

        //이벤트 등록 유틸이 버튼 Enabled를 활용하기 때문에 Update에서 처리할 수 없음
        MBGlobal.Instance().DelayFunc(0, ()=>
        {
            // Accepting removes the friend from the pending list only on success. It then rebuilds
            // the grid and sets iFriendCount to the new pending count, which updates the badge.
            MBNGUIUtil.SetButtonCallback(element.OkBtn, () =>
            {
                if (Time.realtimeSinceStartup - realtimeSinceStartupLast < 0.2f)
                {
                    realtimeSinceStartupLast = Time.realtimeSinceStartup;
                    return;
                }
                Container<bool> b = new Container<bool>();

                MBUtil.AddFriendRequestOrAccept(friendInfo.strUID, friendInfo.strNickname, MBNetworkHTTP.FRIEND_ACTION_TYPE.ACCEPT, false, (bool success, MBPopupLayer openPopup) =>
                {
                    if (success)
                    {
                        MBUserInfo.Instance.listPendingFriends.Remove(friendInfo);
                        StartCoroutine(SetPendingFriends());
                        MBUserInfo.Instance.iFriendCount.Val = MBUserInfo.Instance.listPendingFriends.Count;
                    }
                    m_systemPopup = openPopup;
                });
            });

            // Refusing removes the friend and rebuilds the grid when the response arrives, without
            // checking isSuccess.
            MBNGUIUtil.SetButtonCallback(element.CancelBtn, () =>
            {
                if (Time.realtimeSinceStartup - realtimeSinceStartupLast < 0.2f)
                {
                    realtimeSinceStartupLast = Time.realtimeSinceStartup;
                    return;
                }

                NetResponse responseFRA = new NetResponse(delegate (NetResponse reuslt)
                {
                    MBUserInfo.Instance.listPendingFriends.Remove(friendInfo);
                    StartCoroutine(SetPendingFriends());
                    MBUserInfo.Instance.iFriendCount.Val = MBUserInfo.Instance.listPendingFriends.Count;
                });

                StartCoroutine(MBNetworkHTTP.Instance().RequestFuncFriendAction(friendInfo.strUID, MBNetworkHTTP.FRIEND_ACTION_TYPE.REJECT, null, responseFRA));
            });
        });
    }

    /// <summary>
    /// Closes the big profile on the last opened pending row and the last opened recommend row, if
    /// any.
    /// </summary>
    private void CloseOpenBigProfile()
    {
        if (m_pendingFriendsElement != null)
        {
            m_pendingFriendsElement.CloseBigProfile();
        }
        if (m_recomentFriendsElement != null)
        {
            m_recomentFriendsElement.CloseBigProfile();
        }
    }

    #region Recommend & PendingFriend
    /// <summary>
    /// Loads only the profile texture of the pending friend at index, with the default profile as a
    /// fallback.
    /// </summary>
    private void updatePendingFriendProfile(int index, int type, GameObject obj)
    {
        MBUIBinder binder = obj.GetComponent<MBUIBinder>();

        if (index >= MBUserInfo.Instance.listPendingFriends.Count) return;
        if (binder == null) return;

        UITexture profile = binder.GetUI(0).GetComponent<UITexture>();
        string url = MBUserInfo.Instance.listPendingFriends[index].ProfileURL;

        MBImageDownload.Instance.RequestProfileFromURLOrCache(profile, 128, 128, TextureFormat.RGB565, url, MBImageDownload.Instance.GetDefaultProfile());
    }
    #endregion

    /// <summary>
    /// Waits for the frame end, then rebuilds the pending grid sorted by request timestamp, oldest
    /// first. When the list is non-empty, it waits one more frame before showing the scroll view.
    /// With an empty list, the scroll view keeps its current state. Finally, every row's accept and
    /// refuse animations are rewound.
    /// </summary>
    IEnumerator SetPendingFriends()
    {
        yield return new WaitForEndOfFrame();

        m_PendingFriendsGrid.RemoveAll();

        if(MBUserInfo.Instance.listPendingFriends.Count > 1)
        {
            MBUserInfo.Instance.listPendingFriends.Sort(delegate (MBFriendInfo obj_1 , MBFriendInfo obj_2)
            {
                return obj_1.lFriendRequestTimeStamp.CompareTo(obj_2.lFriendRequestTimeStamp);
            });
        }

        for (int i = 0; i < MBUserInfo.Instance.listPendingFriends.Count; i++ )
            m_PendingFriendsGrid.InsertObject(i, 0, false, 0.0F);

        m_PendingFriendsGrid.resetPosAll();
        m_PendingFriendsGrid.SetScroll(0);

        m_pendingEmpty.SetActive(MBUserInfo.Instance.listPendingFriends.Count == 0);
        if ( MBUserInfo.Instance.listPendingFriends.Count != 0 )
        {
            // wait for recalc grid position
            yield return new WaitForEndOfFrame();
            m_pendingScrollView.SetActive(MBUserInfo.Instance.listPendingFriends.Count == 0 ? false : true );
        }

        //알림 목록 조회 후 목록 표시 동안 이 친구 수락, 거절하기 버튼 Rewind 처리
        for (int i = 0; i < m_PendingFriendsGrid.Elements.Count; i++)
        {
            RewindButtonAni_PendingFriendsElement(m_PendingFriendsGrid.Elements[i].gameObject, "ButtonAcept/Animation");
            RewindButtonAni_PendingFriendsElement(m_PendingFriendsGrid.Elements[i].gameObject, "ButtonRefuse/Animation");
        }
    }

    /// <summary>
    /// Samples the clip at time 0 on the button's animation object, so a row starts from its first
    /// animation frame.
    /// </summary>
    private void RewindButtonAni_PendingFriendsElement(GameObject goElementRoot, string strButtonAniObjectPath)
    {
        if (null != goElementRoot)
        {
            Transform transPendingFriends = goElementRoot.transform.Find(strButtonAniObjectPath);
            if (null != transPendingFriends)
            {
                Animation aniElement = transPendingFriends.GetComponent<Animation>();
                if (null != aniElement)
                {
                    aniElement.clip.SampleAnimation(transPendingFriends.gameObject, 0f);
                }
            }
        }
    }

    /// <summary>
    /// Draws a recommended friend with the time since their last login, or "-" when it is zero. A
    /// successful friend request removes them from the list. If the list becomes empty,
    /// SetRecommendFriends fetches new recommendations.
    /// </summary>
    private void updateRecommendFriend(int index, int type, GameObject obj)
    {

        if (MBUserInfo.Instance.listRecommendFriends.Count <= index)
            return;

        MBFriendInfo friendInfo = MBUserInfo.Instance.listRecommendFriends[index];
        InviteFriendElement element = obj.GetComponent<InviteFriendElement>();

        string strRec = friendInfo.lLastLoginTimeStamp == 0 ? "-" : MBUtil.TimestampToLangStr(MBUtil.UnixTimeNow() - friendInfo.lLastLoginTimeStamp);
        element.SetData(friendInfo,
            string.Format("{0} {1}",
                          MBText.text_friend_timeout, 
                          strRec),
            () => { CloseOpenBigProfile(); m_recomentFriendsElement = element; }
        );
        MBGlobal.Instance().DelayFunc(0, () =>
        {
            MBNGUIUtil.SetButtonCallback(
            element.OkBtn,
            () =>
            {
                MBUtil.AddFriendRequestOrAccept(friendInfo.strUID, friendInfo.strNickname, MBNetworkHTTP.FRIEND_ACTION_TYPE.REQUEST, false, (bool success, MBPopupLayer openPopup) =>
                {
                    if (success)
                    {
                        MBUserInfo.Instance.listRecommendFriends.Remove(friendInfo);
                        StartCoroutine(SetRecommendFriends());
                    }
                    m_systemPopup = openPopup;
                });
            });
        }
        );
    }

    public void OnTextChange()
    {
    }

    public void OnTextSubmit()
    {
    }

    /// <summary>
    /// Hides the badge when n is 0 or less and shows "50+" above 50. The pending label is capped at
    /// 50. For example, n = 73 shows "50+" and "(50/50)".
    /// </summary>
    private void RefreshFriendCount(int n)
    {
        if (n > 0)
        {
            m_objFriendCount.SetActive(true);
            if (n > 50)
            {
                m_lFriendCount.text = "50+";
            }
            else
            {
                m_lFriendCount.text = n.ToString();
            }
        }
        else
        {
            m_objFriendCount.SetActive(false);
        }

        if(n > 50)
        {
            n = 50;
        }
        m_labelPendingNumber.text = "(" + n + "/50)";
    }

    /// <summary>
    /// In the CBT setting, the invite tab is refused with a notice and tab 1 is forced. Otherwise
    /// it closes open big profiles, shows the tab's panel and starts that tab's loader.
    /// </summary>
    public void OnSelectTab(MBUiTab tab)
    {
        if (MBConst.CBT_SETTING && tab.SelectIndex == 0)
        {
            m_systemPopup = MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.notice_cbt_text, MBText.notice_cbt_text, true, 2.5f);
            m_tabObj.Set(1);
            return;
        }

        CloseOpenBigProfile();

        m_UISelector.SetActiveUI(tab.SelectIndex);
        switch (tab.SelectIndex)
        {
            case 0:
                {
                    StartCoroutine(SetInviteFriends());
                    if (m_goInviteTip)
                    {
                        m_goInviteTip.SetActive(true);
                    }
                }
                break;
            case 1:
                {
                    StartCoroutine(SetSearchFriends());
                    if (m_goInviteTip)
                    {
                        m_goInviteTip.SetActive(false);
                    }

                    if (null != m_goInvitedAcceptInfoPopup)
                    {
                        m_goInvitedAcceptInfoPopup.SetActive(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// On the first load only, fetches the friend request list and the invite info, waiting for
    /// each in turn. Then it draws the rewards and the invite list.
    /// </summary>
    IEnumerator SetInviteFriends()
    {
        if (m_isRefresh)
        {
            yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncFriendRequestList(1, 100));
            yield return null;
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSNSFriendInviteInfo());
            m_isRefresh = false;
        }

        SetRewards();
        SetInviteScroll();
    }

    /// <summary>
    /// Makes the same one-time fetch as SetInviteFriends. Then it starts the pending and recommend
    /// loaders, which run side by side.
    /// </summary>
    IEnumerator SetSearchFriends()
    {
        if (m_isRefresh)
        {
            yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncFriendRequestList(1, 100));
            yield return null;
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSNSFriendInviteInfo());
        }
        m_isRefresh = false;

        StartCoroutine(SetPendingFriends());
        StartCoroutine(SetRecommendFriends());
    }

    /// <summary>
    /// True as soon as one friend accepts messages. An empty list returns false.
    /// </summary>
    private bool isAllowedMessageFromInvitableFriends(List<SocialUser> invitableFriends)
    {
        for(int i = 0; i < invitableFriends.Count; i++)
        {
            if(invitableFriends[i].isAllowedMessage)
            {
                return true;
            }
        }

        return false;
    }

    public void OnClickedInvitedAcceptFriendsInfo()
    {
        OpenInvitedAcceptFriendsPopup();
    }

    public void OnClickedInvitedAcceptFriendsInfoClose()
    {
        if(null != m_goInvitedAcceptInfoPopup)
        {
            m_goInvitedAcceptInfoPopup.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing if the accept list failed to load or the popup is already open. Otherwise it
    /// opens the popup, shows the joiner count and rebuilds the grid from SocialExtension's
    /// accepted friends.
    /// </summary>
    private void OpenInvitedAcceptFriendsPopup()
    {
        if (KakaoFriends.Instance.AcceptListFail)
        {
            return;
        }

        if (null != m_goInvitedAcceptInfoPopup &&
            m_goInvitedAcceptInfoPopup.activeInHierarchy)
        {
            return;
        }

        if (null != m_goInvitedAcceptInfoPopup)
        {
            m_goInvitedAcceptInfoPopup.SetActive(true);
        }

        m_lbInvitedAcceptCnt_tooltip.text = string.Format(MBText.text_friend_count, Kakao3.m_nTotalJoinerCount.ToString());

        m_invitedAcceptFriends = SocialExtension.Instance.InvitedAcceptFriends;

        m_InvitabelAcceptFriendsGrid.RemoveAll();
        for (int i = 0; i < m_invitedAcceptFriends.Count; i++)
            m_InvitabelAcceptFriendsGrid.InsertObject(i, 0, true, 0.0F);

        m_InvitabelAcceptFriendsGrid.SetScroll(0);
        m_InvitabelAcceptFriendsScrollView.ResetPosition();

        m_InvitabelAcceptFriendsGrid.resetPosAll();
    }

    /// <summary>
    /// A drag start marks the list as moving, so taps don't toggle selection.
    /// </summary>
    void onDragStarted_FriendScrollView()
    {
        m_isInvitableFriendScrollViewMoving = true;
    }

    void onMomentumMove_FriendScrollView()
    {
        m_isInvitableFriendScrollViewMoving = true;
    }

    /// <summary>
    /// Selection taps work again once the list has stopped.
    /// </summary>
    void onStoppedMoving_FriendScrollView()
    {
        m_isInvitableFriendScrollViewMoving = false;
    }

    /// <summary>
    /// Read-only reward definition set through the constructor. updateReward compares FriendCount
    /// with the invite count when Type is 0, treats Type 1 as the joiner reward, and treats other
    /// types as a third kind. RewardType selects the item and its icon, and RewardAmount its
    /// amount.
    /// </summary>
    public class MBInviteReward
    {
        private int m_id;
        private int m_type;
        private int m_friend_count;
        private int m_reward_type;
        private int m_reward_amount;
        private int m_is_reward;

        public MBInviteReward(int id, int type, int friend_count, int reward_type, int reward_amount, int is_reward)
        {
            m_id = id;
            m_type = type;
            m_friend_count = friend_count;
            m_reward_type = reward_type;
            m_reward_amount = reward_amount;
            m_is_reward = is_reward;
        }

        public int ID
        {
            get { return m_id; }
        }

        public int Type
        {
            get { return m_type; }
        }

        public int FriendCount
        {
            get { return m_friend_count; }
        }

        public int RewardType
        {
            get { return m_reward_type; }
        }

        public int RewardAmount
        {
            get { return m_reward_amount; }
        }

        public int IsReward
        {
            get { return m_is_reward; }
        }
    }
}
