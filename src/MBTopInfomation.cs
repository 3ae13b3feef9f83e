/*
 * Drives the top HUD bar that shows the player's level, experience, gold, diamonds and game money,
 * and routes taps on it to the shop, user-info, refill-money, option and notice popups. Awake
 * publishes a static instance. OnEnable subscribes the Refresh handlers to the user's value-change
 * delegates and pulls current values through UpdateUI, and OnDisable removes them, so the labels
 * follow the data only while the bar is active. Most click handlers first check tutorial, scene
 * and open-popup state, then turn off main-frame touch and start a coroutine. That coroutine
 * refreshes user info over HTTP, pushes the popup and turns touch back on. SetType picks which
 * info widgets are visible, and TopMenuControl moves the left, right and X-button panels above or
 * below other UI through depth and sorting order.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Reached through the static Instance, which Awake overwrites with whichever copy wakes last.
/// </summary>
public class MBTopInfomation : MonoBehaviour
{
    /// <summary>
    /// Each value except kMax matches a row of m_map by position, so adding a layout means adding a
    /// row there in the same order.
    /// </summary>
    public enum eType
    {
        kNone,
        kDefault,
        kAll,
        kPayment,
        kLevel,
        kAddBuilding,
        kMax,
    }

    /// <summary>
    /// Invoked with no arguments at the end of RefreshMoney. It is only reached when
    /// m_lableRefillCnt is assigned, because RefreshMoney returns before that otherwise.
    /// </summary>
    public onChangeDel m_onMoneyChangeDelegate;

    public UISlider m_prgExp;
    public UILabel m_lableLevel;

    public UILabel m_lableExp;

    public UILabel m_lableGold;

    public UILabel m_lableDiamond;

    public UILabel m_lableMoney;
    public UILabel m_lableRefillCnt;

    public UISprite m_sprRefillBg;
    public UISprite m_sprRefillPop;

    private Color m_colorNoHeart;

    public GameObject m_objSubWnd;

    public Camera m_camera;

    public GameObject m_backBT;
    public GameObject m_backBT_event;

    public GameObject m_optionBT;
    public GameObject m_optionBT_event;

    public GameObject m_eventBT;

	public GameObject m_right;

    public Popup_UserInfo m_userInfo;

    /// <summary>
    /// Set in Awake and never cleared here, so Instance still returns this component while the bar
    /// is inactive.
    /// </summary>
    static MBTopInfomation m_instance = null;

    public UIPanel m_panelTop;

    public UIPanel m_panelTopMenuLeft;
    public UIPanel m_panelTopMenuRight;
    public UIPanel m_panelTopMenuXBtn;
    public UIPanel m_panelTopMenuXBtn_event;
    /// <summary>
    /// When true, TopMenuControl switches to the depth scheme that can lift every top panel,
    /// including the X-button panels, to depth 1300.
    /// </summary>
    public bool m_isOpenPackBuildingPopup;
	public bool m_isOpenPackCharacterPopup;

    public MBParticleMesh m_ConEffectSorting;
    public MBParticleMesh m_RubyEffectSorting;
	/// <summary>
	/// Counts as an open popup in isOpenTapInfoPopup and raises the currency effect sorting order
	/// in TopMenuControl.
	/// </summary>
	public bool m_isOpenShopPopup;

	public GameObject m_goMaxLevel = null;

	public GameObject m_objConEvent;
	public GameObject m_objRubyEvent;

    /// <summary>
    /// Returns the type last passed to SetType, even though SetType's widget choice treats every
    /// type except kNone as kAll.
    /// </summary>
    public MBTopInfomation.eType Type
    {
        get { return m_type; }
    }

    private MBBasicBtn1Popup m_refillPop;
    /// <summary>
    /// True from the refill tap until OpenRefillMoneyPopup finishes its network wait and pushes a
    /// popup. It covers the window before m_refillPop is assigned, so a second tap in that window
    /// is ignored.
    /// </summary>
    private bool m_bOpenRefillPop = false;

    /// <summary>
    /// Snapshot of the saved selectBGM value, taken when the option popup opens and compared again
    /// when it closes.
    /// </summary>
    private int m_beforeBGM;

    /// <summary>
    /// Handle to the pending delayed HideSubWnd. ShowSubWnd stops and replaces it, so only the
    /// newest five-second timer can fade the tooltip out.
    /// </summary>
    private Coroutine chideSubWnd;

    /// <summary>
    /// Reads and writes m_camera.depth directly, so m_camera must be assigned before either
    /// accessor is used.
    /// </summary>
    public float CameraDepth
    {
        get{return m_camera.depth;}
        set{m_camera.depth = value;}
    }


    /// <summary>
    /// Rows are indexed by (int)eType and list the eTopInfo widgets for that layout. Each eTopInfo
    /// value is in turn an index into m_infoList.
    /// </summary>
    private eTopInfo[][] m_map = new eTopInfo[][]
    { 
        /*kNone*/new eTopInfo[]{},
        /*kDefault*/new eTopInfo[]{eTopInfo.kLevel, eTopInfo.kGold, eTopInfo.kDiamond},
        /*kAll*/ new eTopInfo[]{eTopInfo.kLevel, eTopInfo.kGold, eTopInfo.kDiamond, eTopInfo.kMoney},
        /*kPayment*/ new eTopInfo[]{eTopInfo.kGold, eTopInfo.kDiamond},
        /*kLevel*/ new eTopInfo[]{eTopInfo.kLevel},
        /*kAddBuilding*/ new eTopInfo[]{eTopInfo.kLevel, eTopInfo.kGold, eTopInfo.kDiamond, eTopInfo.kBuild},
    };
    private eType m_type = eType.kDefault;

    /// <summary>
    /// Slots are addressed by eTopInfo value. Null slots are skipped when SetType hides all
    /// widgets.
    /// </summary>
    public GameObject[] m_infoList = new GameObject[6];

    public static MBTopInfomation Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Unity calls Awake, then OnEnable, then Start. SetType here activates the bar and hides the
    /// tooltip, OnEnable then subscribes, and Start deactivates the object again. The bar therefore
    /// stays hidden until a later SetType turns it on.
    /// </summary>
    void Awake()
    {
        m_instance = this;
		Transform temp = this.transform.Find("Layer_TopUserInfo_new");

        SetType(eType.kAll);  
    }
    void Start()
    {
        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // The reset check runs as a coroutine on the main frame rather than on this object, so
        // deactivating the bar does not stop it. It is skipped when no main frame exists yet.
        if (MBGlobal.Instance().m_MainFrame != null)
        {
            MBGlobal.Instance().m_MainFrame.StartCoroutine(CheckRefillReset());
        }

        // Every += here is matched by a -= in OnDisable. Without that pairing, each enable/disable
        // cycle would add the same handler again and the labels would be refreshed several times
        // per change.
        MBUserInfo.Instance.nEnergy.m_onChangeDelegate += RefreshEnergy;
        MBUserInfo.Instance.nGold.m_onChangeDelegate += RefreshGold;
        MBUserInfo.Instance.nDiamond.m_onChangeDelegate += RefreshDiamond;
        MBUserInfo.Instance.nExp.m_onChangeDelegate += RefreshExp;
        MBUserInfo.Instance.nLevel.m_onChangeDelegate += RefreshLevel;

		// Both shop-event badges are turned off first and then switched on according to the
		// current event type, the same way OnEvent does it. A type other than Both, Con or Ruby
		// leaves both hidden.
		FMDayEvent.FM_ShopEventType type = FMDayEvent.IsAvaibleShopEvent();
		m_objConEvent.SetActive(false);
		m_objRubyEvent.SetActive(false);


        // On enable, only the event variant of the X-button panel is shown. Either panel may be
        // unassigned, so each is null-checked.
        if (m_panelTopMenuXBtn != null)
        {
            m_panelTopMenuXBtn.gameObject.SetActive(false);
        }
        if (m_panelTopMenuXBtn_event != null)
        {
            m_panelTopMenuXBtn_event.gameObject.SetActive(true);
        }

		if (type == FMDayEvent.FM_ShopEventType.Both)
		{
			m_objConEvent.SetActive(true);
			m_objRubyEvent.SetActive(true);
		}
		else if(type == FMDayEvent.FM_ShopEventType.Con)
		{
			m_objConEvent.SetActive(true);
		}
		else if(type == FMDayEvent.FM_ShopEventType.Ruby)
		{
			m_objRubyEvent.SetActive(true);
		}

        UpdateUI();
    }
	/// <summary>
	/// Hides both badges whatever the event state. OnEvent re-reads the event type to show them
	/// again.
	/// </summary>
	public void OffEvent()
	{
		m_objConEvent.SetActive(false);
		m_objRubyEvent.SetActive(false);
	}
	
	/// <summary>
	/// Re-evaluates the shop event and shows the matching badges. It can be called after OffEvent
	/// without re-enabling the bar.
	/// </summary>
	public void OnEvent()
	{
		FMDayEvent.FM_ShopEventType type = FMDayEvent.IsAvaibleShopEvent();
		m_objConEvent.SetActive(false);
		m_objRubyEvent.SetActive(false);
		
		if (type == FMDayEvent.FM_ShopEventType.Both)
		{
			m_objConEvent.SetActive(true);
			m_objRubyEvent.SetActive(true);
		}
		else if(type == FMDayEvent.FM_ShopEventType.Con)
		{
			m_objConEvent.SetActive(true);
		}
		else if(type == FMDayEvent.FM_ShopEventType.Ruby)
		{
			m_objRubyEvent.SetActive(true);
		}
	}
	/// <summary>
	/// Turns the UICamera component on the main frame's UI camera on or off, which gates UI input
	/// through that camera. It assumes m_MainFrame is set.
	/// </summary>
	public void EnableTouch(bool enable)
	{
		if(MBGlobal.Instance().m_MainFrame.CameraUI != null) {
			MBGlobal.Instance().m_MainFrame.CameraUI.GetComponent<UICamera>().enabled = enable;
		}
	}

    /// <summary>
    /// Feeds the current values through the same handlers the change delegates call. This makes the
    /// widgets correct right after enabling, even if nothing changed while the bar was inactive.
    /// </summary>
    public void UpdateUI()
    {
        RefreshEnergy(MBUserInfo.Instance.nEnergy.Val);
        RefreshGold(MBUserInfo.Instance.nGold.Val);
        RefreshDiamond(MBUserInfo.Instance.nDiamond.Val);
        RefreshExp(MBUserInfo.Instance.nExp.Val);
        RefreshLevel(MBUserInfo.Instance.nLevel.Val);
        RefreshBuiding();

        RefreshMoney();
    }

    /// <summary>
    /// Removes exactly the handlers OnEnable added.
    /// </summary>
    void OnDisable()
    {
        MBUserInfo.Instance.nEnergy.m_onChangeDelegate -= RefreshEnergy;
        MBUserInfo.Instance.nGold.m_onChangeDelegate -= RefreshGold;
        MBUserInfo.Instance.nDiamond.m_onChangeDelegate -= RefreshDiamond;
        MBUserInfo.Instance.nExp.m_onChangeDelegate -= RefreshExp;
        MBUserInfo.Instance.nLevel.m_onChangeDelegate -= RefreshLevel;
    }

    /// <summary>
    /// A request to hide the back button is turned into a request to show it while the wait room's
    /// channel-selection view is open. When GetBackButton returns null, nothing changes.
    /// </summary>
    public void SetBackButton(bool enable)
    {
        if (GetBackButton() != null)
        {
            bool enableBackBtn = enable;

            if (!enableBackBtn && MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
            {
                Scene012WaitRoom scRoom = MBUtil.GetScene012WaitRoom();
                if (scRoom != null && scRoom.IsOpenSelectChannel())
                {
                    enableBackBtn = true;
                }
            }

            SetActiveBackButton(enableBackBtn);
        }
    }

    /// <summary>
    /// Uses activeInHierarchy, so the button also reads as disabled when one of its parents is
    /// inactive.
    /// </summary>
    public bool IsBackButtonEnable()
    {
        return GetBackButton() != null && GetBackButton().activeInHierarchy;
    }

    //돈 설명 툴팁
    public void ShowSubWnd(int type)
    {
        // The tooltip window is looked up by path the first time ShowSubWnd or HideSubWnd needs
        // it, and cached afterwards.
        if (m_objSubWnd == null)
        {
            m_objSubWnd = this.transform.Find("Layer_TopUserInfo_new/SubWnd").gameObject;
        }

        // The window is activated only on the first call for a user ID, and only when
        // EVENT_TOOLTIP_ENABLE is set. The PlayerPrefs counter goes from 0 to 1, so later calls
        // just replay the child fades on whatever state the window is in.
        int tutoCnt = PlayerPrefs.GetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_TOOL_TIP.Money), 0);
        if (tutoCnt == 0 && MBConst.EVENT_TOOLTIP_ENABLE)
        {
            m_objSubWnd.SetActive(true);
            PlayerPrefs.SetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_TOOL_TIP.Money), 1);
        }

        // Cancels any earlier hide timer so that it cannot fade the window out right after it
        // reappears.
        if (chideSubWnd != null)
        {
            MBGlobal.Instance().m_MainFrame.StopCoroutine(chideSubWnd);
            chideSubWnd = null;
        }

        // Each child with a TweenAlpha fades from 0 to 1 over 0.5 seconds. ResetToBeginning before
        // PlayForward makes a replay start at alpha 0 even in the middle of a running tween.
        for (int i = 0; i < m_objSubWnd.transform.childCount; ++i)
        {
            Transform child = m_objSubWnd.transform.GetChild(i);
            if (child != null)
            {
                TweenAlpha tw = child.GetComponent<TweenAlpha>();
                if (tw != null)
                {
                    tw.from = 0.0f;
                    tw.to = 1.0f;
                    tw.duration = 0.5f;
                    tw.ResetToBeginning();
                    tw.PlayForward();
                }
            }
        }

        // Schedules the fade-out five seconds from now and keeps the handle so the next ShowSubWnd
        // can cancel it.
        chideSubWnd = MBGlobal.Instance().DelayFunc(5.0f, () => { HideSubWnd(); });
    }

    public void HideSubWnd(bool rightNow = false)
    {
        // Unity's overloaded == treats a destroyed component as null, so a delayed call that
        // arrives after destruction exits here.
        if (null == this || null == transform)
        {
            return;
        }
        if (m_objSubWnd == null)
        {
            m_objSubWnd = this.transform.Find("Layer_TopUserInfo_new/SubWnd").gameObject;
        }

        // rightNow deactivates the window at once. The fade path only animates the children's
        // alpha to 0 and leaves the window active.
        if (rightNow)
        {
            m_objSubWnd.SetActive(false);
        }
        else
        {
            for (int i = 0; i < m_objSubWnd.transform.childCount; ++i)
            {
                Transform child = m_objSubWnd.transform.GetChild(i);
                if (child != null)
                {
                    TweenAlpha tw = child.GetComponent<TweenAlpha>();
                    if (tw != null)
                    {
                        tw.from = 1.0f;
                        tw.to = 0.0f;
                        tw.duration = 0.5f;
                        tw.ResetToBeginning();
                        tw.PlayForward();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stores the type and activates the bar, which fires OnEnable if the bar was inactive. It then
    /// hides the tooltip immediately, turns every info widget off, and turns on the ones listed for
    /// the chosen row.
    /// </summary>
    public void SetType(eType type, bool showWnd = false)
    {
        m_type = type;

        if (this.gameObject != null)
        {
            this.gameObject.SetActive(true);
        }

        HideSubWnd(true);
        
        for (int i = 0; i < m_infoList.Length; ++i)
        {
            if (m_infoList[i] == null)
            {
                continue;
            }

            m_infoList[i].SetActive(false);
        }

        // The row used is kNone's empty row for kNone and kAll's row for every other type.
        // kDefault, kPayment, kLevel and kAddBuilding therefore all show level, gold, diamond and
        // money.
        eTopInfo[] info = m_map[(int)(type == eType.kNone ? type : eType.kAll)];
        for (int i = 0; i < info.Length; ++i)
        {
            if (m_infoList[i] == null)
            {
                continue;
            }
            // The widget to activate is chosen by its eTopInfo value. The money tooltip opens only
            // when kMoney is in the row and showWnd is true.
            m_infoList[(int)info[i]].SetActive(true);
            if (info[i] == eTopInfo.kMoney && showWnd)
            {
                ShowSubWnd(0);
            }
        }
    }

    /// <summary>
    /// With n at or above s_nUserMaxLevel, the percent label is hidden, the max-level marker shown
    /// and the bar emptied. For example, with a limit of 50, n = 50 does this. Below the limit the
    /// bar is left for RefreshExp to set.
    /// </summary>
    private void RefreshLevel(int n)
    {
        if (m_lableLevel == null)
        {
            return;
        }
        m_lableLevel.text = MBUtil.NumberFormat(n);

        bool bMax = (n >= MBMainFrame.s_nUserMaxLevel);

        if (null != m_lableExp)
        {
            m_lableExp.gameObject.SetActive(!bMax);
        }

        if (null != m_goMaxLevel)
        {
            m_goMaxLevel.SetActive(bMax);
        }

        if (null != m_prgExp && bMax)
        {
            m_prgExp.value = 0.0f;
        }
    }

    /// <summary>
    /// Both the bar and the percent label must be assigned; otherwise nothing is updated.
    /// </summary>
    private void RefreshExp(int n)
    {
        if (m_prgExp == null || m_lableExp == null)
        {
            return;
        }

        // Progress is measured between the exp values stored in the level table for the current
        // and the next level. When either row is missing, as happens past the last level in the
        // table, the widgets keep their previous values.
        int nLevel = MBUserInfo.Instance.nLevel.Val;
        int nNextLevel = nLevel + 1;

        UserLevelData pT1 = null;
        UserLevelData pT2 = null;

        if (MBUserLevelData.dicUserLevelData.ContainsKey(nLevel))
        {
            pT1 = MBUserLevelData.dicUserLevelData[nLevel];
        }
        if (MBUserLevelData.dicUserLevelData.ContainsKey(nNextLevel))
        {
            pT2 = MBUserLevelData.dicUserLevelData[nNextLevel];
        }

        if (pT1 != null && pT2 != null)
        {
            float fCurrentExp = System.Convert.ToSingle(n - pT1.exp);
            float fNextExp = System.Convert.ToSingle(pT2.exp - pT1.exp);

            // Example: current level exp 100, next level exp 300, n = 250. That gives 150 / 200 =
            // 0.75, so the bar is 0.75 and the label reads "75.0%". A zero gap divides by 1
            // instead. Negative ratios become 0. Only the bar is capped at 1, so n = 400 gives a
            // full bar and "150.0%".
            float fRatio = fCurrentExp / (0 == fNextExp ? 1.0f : fNextExp);
            if (fRatio < 0.0f)
            {
                fRatio = 0.0f;
            }

            m_prgExp.value = (fRatio >= 1.0f ? 1.0f : fRatio);
            m_lableExp.text = string.Format("{0:F1}%", fRatio * 100.0f);
        }
    }

    /// <summary>
    /// Subscribed and called like the other handlers but updates nothing.
    /// </summary>
    private void RefreshEnergy(int n)
    {
    }

    /// <summary>
    /// Public so RefreshCashes and outside callers can redraw the label with a value directly.
    /// </summary>
    public void RefreshGold(int n)
    {
        if (m_lableGold == null)
        {
            return;
        }
        m_lableGold.text = MBUtil.NumberFormat(n);
    }

    /// <summary>
    /// Recomputes the money label, the refill bubble and the colors from MBUserInfo instead of
    /// taking a parameter. That is why it has no change-delegate subscription and is called
    /// explicitly after charges and user-info requests.
    /// </summary>
    public void RefreshMoney()
    {
        if (m_lableMoney == null)
        {
            return;
        }

        // The displayed total adds safe money to game money, and the same sum is compared with the
        // refill threshold below.
        double nMoney = MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money;

        m_lableMoney.text = string.Format("{0}", MBUtil.GetMoneyStringTwoLayer(nMoney, false));

        if(m_lableRefillCnt == null)
        {
            return;
        }

        double nLandmarkTotalCost = MBUserInfo.Instance.GetBuildingTotalPrice();
        // The threshold is game_money_charge_total, or game_money_basic_charge_quantity when the
        // total is 0. For example, a total of 0 with a basic quantity of 1,000,000 gives a
        // threshold of 1,000,000.
        double nBasicCharge = MBDesignData.refillMoneyResetData.game_money_charge_total;
        if (nBasicCharge == 0)
        {
            nBasicCharge = MBDesignData.refillMoneyResetData.game_money_basic_charge_quantity;
        }

        // Below the threshold, the money turns red and the bubble shows the remaining refills as
        // max minus used. With a max of 3 and 1 used it shows 2 in red on img_bubble_05. With 3
        // used the count is 0, shown in grey on img_bubble_04, and any count below 1 takes that
        // grey branch.
        if (nMoney < nBasicCharge)
        {
            m_lableMoney.color = Color.red;
            // m_sprRefillBg is used without a null check, so it must be assigned whenever
            // m_lableRefillCnt is.
            m_sprRefillBg.gameObject.SetActive(true);

            int refillCount = MBDesignData.refillMoneyResetData.game_money_max_charge_cnt - MBUserInfo.Instance.nGame_Money_Charge_Cnt;
            m_lableRefillCnt.text = string.Format(MBText.refill_popup_refillcount_1, refillCount);

            if(refillCount > 0)
            {
                m_lableRefillCnt.color = Color.red;
                m_sprRefillBg.spriteName = "img_bubble_05";
            }
            else
            {
                m_lableRefillCnt.color = Color.grey;
                m_sprRefillBg.spriteName = "img_bubble_04";
            }
        }
        else
        {
            // At or above the threshold, the bubble is hidden and its text cleared. The sprite is
            // reset to img_bubble_04 so the next low-money state starts from that sprite.
            m_lableMoney.color = Color.white;
            m_sprRefillBg.gameObject.SetActive(false);

            m_lableRefillCnt.text = string.Empty;
            m_sprRefillBg.spriteName = "img_bubble_04";
        }

        // Listeners run after every label and bubble update in this call, so they see the final
        // state.
        if(m_onMoneyChangeDelegate != null)
        {
            m_onMoneyChangeDelegate();
        }
    }

    public void RefreshDiamond(int n)
    {
        if (m_lableDiamond == null)
        {
            return;
        }
        m_lableDiamond.text = MBUtil.NumberFormat(n);
    }

    /// <summary>
    /// itemType is cast to MB_SHOP_TYPE_ITEM. Types other than GOLD and DIAMOND are ignored. The
    /// user value is written first and then the label is redrawn directly from it.
    /// </summary>
    public void RefreshCashes(int itemType, int n)
    {
        MB_SHOP_TYPE_ITEM type = (MB_SHOP_TYPE_ITEM)itemType;
        if (type == MB_SHOP_TYPE_ITEM.GOLD)
        {
            MBUserInfo.Instance.nGold.Val = n;
            RefreshGold(MBUserInfo.Instance.nGold.Val);
        }
        else if (type == MB_SHOP_TYPE_ITEM.DIAMOND)
        {
            MBUserInfo.Instance.nDiamond.Val = n;
            RefreshDiamond(MBUserInfo.Instance.nDiamond.Val);
        }
    }

    private void RefreshBuiding()
    {
    }

    public void OnClickedBtnEnergy()
    {
    }

    /// <summary>
    /// Guards run in order: the result tutorial or guide, the wait-room state, the FreeCardResult
    /// tutorial step, then an open popup. Any of them ends the tap before touch is disabled.
    /// </summary>
    public void OnClickedBtnGold(bool bDeepLink = false)
    {
        if (IsResultTuto() || IsGuide())
            return;

        // FalseReadyState runs before the later checks, so the ready state is dropped even when a
        // later check then rejects the tap.
        if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
        {
            Scene012WaitRoom scRoom = (MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom);

            if (scRoom != null && scRoom.m_eState == WAIT_ROOM_MODE.eWaitRoom)
            {
                scRoom.FalseReadyState();
            }

            // In the pick-room mode, a room join already clicked blocks the shop.
            if (scRoom != null && scRoom.m_eState == WAIT_ROOM_MODE.ePickRoom && scRoom.m_objChannel.ClickJoinRoom == true)
            {
                return;
            }
        }

        FM_Main_Tuto_Step tutoStep = FMMenuTutorialData.Instance().GetTutorialStep();
        if (tutoStep == FM_Main_Tuto_Step.FreeCardResult)
        {
            return;
        }

		// An active popup blocks the shop unless its name equals the segment after the last '/' in
		// PopUpMission.StateName.
		if(MBCommonUIManager.m_curPopUp != null && MBCommonUIManager.m_curPopUp.gameObject.activeInHierarchy)
		{
			string[] nameSplit = PopUpMission.StateName.Split('/');		
			if(MBCommonUIManager.m_curPopUp.name.CompareTo(nameSplit[nameSplit.Length-1]) != 0)
			{
				return;
			}
		}

        // Touch is disabled for the duration of the HTTP request. For the Gold tab, OpenShopPopup
        // turns it back on after the store opens.
        if (MBGlobal.Instance().m_MainFrame != null)
        {
            MBGlobal.Instance().m_MainFrame.EnableTouch(false);
        }
        CloseToolTip();
        StartCoroutine(OpenShopPopup(Scene400Store1.MBStoreTab.Gold, bDeepLink));
    }

    /// <summary>
    /// Uses the same guards as OnClickedBtnGold but opens the Gem tab. OpenShopPopup does not turn
    /// touch back on for that tab.
    /// </summary>
    public void OnClickedBtnDiamond(bool bDeepLink = false)
    {
        if (IsResultTuto() || IsGuide())
            return;

        if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
        {
            Scene012WaitRoom scRoom = (MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom);

            if (scRoom != null && scRoom.m_eState == WAIT_ROOM_MODE.eWaitRoom)
            {
                scRoom.FalseReadyState();
            }

            if (scRoom != null && scRoom.m_eState == WAIT_ROOM_MODE.ePickRoom && scRoom.m_objChannel.ClickJoinRoom == true)
            {
                return;
            }
        }

        FM_Main_Tuto_Step tutoStep = FMMenuTutorialData.Instance().GetTutorialStep();
        if (tutoStep == FM_Main_Tuto_Step.FreeCardResult)
        {
            return;
        }

		if(MBCommonUIManager.m_curPopUp != null && MBCommonUIManager.m_curPopUp.gameObject.activeInHierarchy)
		{
			string[] nameSplit = PopUpMission.StateName.Split('/');		
			if(MBCommonUIManager.m_curPopUp.name.CompareTo(nameSplit[nameSplit.Length-1]) != 0)
			{
				return;
			}
		}

        if (MBGlobal.Instance().m_MainFrame != null)
        {
            MBGlobal.Instance().m_MainFrame.EnableTouch(false);
        }
        CloseToolTip();
        StartCoroutine(OpenShopPopup(Scene400Store1.MBStoreTab.Gem, bDeepLink));
    }

    /// <summary>
    /// Skips every guard and the touch disable, and always passes bDeepLink as false. OpenShopPopup
    /// still re-enables touch for tabs other than Gem.
    /// </summary>
    public void OpenShopPopupSelectTab(Scene400Store1.MBStoreTab tab)
    {
        StartCoroutine(OpenShopPopup(tab));
    }

    /// <summary>
    /// The pack handlers skip the tutorial, scene and popup guards and only disable touch before
    /// opening their tab.
    /// </summary>
    public void OnClickedBtnBuildingPack(bool bDeepLink = false)
    {
        if (MBGlobal.Instance().m_MainFrame != null)
        {
            MBGlobal.Instance().m_MainFrame.EnableTouch(false);
        }

        StartCoroutine(OpenShopPopup(Scene400Store1.MBStoreTab.Building, bDeepLink));
    }

    public void OnClickedBtnSkillPack(bool bDeepLink = false)
    {
        if (MBGlobal.Instance().m_MainFrame != null)
        {
            MBGlobal.Instance().m_MainFrame.EnableTouch(false);
        }

        StartCoroutine(OpenShopPopup(Scene400Store1.MBStoreTab.Skill, bDeepLink));
    }

	public void OnClickedBtnCharacterPack(bool bDeepLink = false)
	{
		if (MBGlobal.Instance().m_MainFrame != null)
		{
			MBGlobal.Instance().m_MainFrame.EnableTouch(false);
		}

		StartCoroutine(OpenShopPopup(Scene400Store1.MBStoreTab.Character, bDeepLink));
	}

    public void OnClickedBtnPackage(bool bDeepLink = false)
    {
        if (MBGlobal.Instance().m_MainFrame != null)
        {
            MBGlobal.Instance().m_MainFrame.EnableTouch(false);
        }

        StartCoroutine(OpenShopPopup(Scene400Store1.MBStoreTab.Package, bDeepLink));
    }

    /// <summary>
    /// User info is fetched only when the shop is not already open. The yield waits for that
    /// request coroutine to finish, so the store opens after the response has been handled.
    /// </summary>
    private IEnumerator OpenShopPopup(Scene400Store1.MBStoreTab selectTab, bool bDeepLink = false)
    {
        if (MBShopPopup.IsOpenShop == false)
        {
            yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo(null));
        }

        if (selectTab == Scene400Store1.MBStoreTab.Gem)
        {
            Scene400Store1.GoGemShop(false, false, 0, bDeepLink);
        }
        else if (selectTab == Scene400Store1.MBStoreTab.Gold)
        {
            Scene400Store1.GoGoldShop(false, false, 0, bDeepLink);
        }
		else if (selectTab == Scene400Store1.MBStoreTab.Character)
		{
			Scene400Store1.GoCharacterPackShop(true, false, bDeepLink);
		}
        else if (selectTab == Scene400Store1.MBStoreTab.Building)
        {
            Scene400Store1.GoBuildingPackShop(true, false, bDeepLink);
        }
        else if (selectTab == Scene400Store1.MBStoreTab.Package)
        {
            Scene400Store1.GoPackageShop(false, false, bDeepLink);
        }
        else if (selectTab == Scene400Store1.MBStoreTab.Skill)
        {
            Scene400Store1.GoSkillShop(false, false, bDeepLink);
        }

        // Touch is re-enabled for every tab except Gem.
        if (selectTab != Scene400Store1.MBStoreTab.Gem)
        {
            if (MBGlobal.Instance().m_MainFrame != null)
            {
                MBGlobal.Instance().m_MainFrame.EnableTouch(true);
            }
        }
    }

    /// <summary>
    /// Opens the card deck scene unless the tutorial is at the FreeCardResult step.
    /// </summary>
    public void OnClickedBtnBuilding()
    {
        FM_Main_Tuto_Step tutoStep = FMMenuTutorialData.Instance().GetTutorialStep();
        if (tutoStep == FM_Main_Tuto_Step.FreeCardResult)
        {
            return;
        }

        MBSceneManager.Instance().AddScene(MB_SCENE._021_CARD_DECK);
    }

    /// <summary>
    /// Refused during the result tutorial, a guide, the FreeCardResult step, while the refill popup
    /// is opening or open, and while any common popup is active.
    /// </summary>
    public void onClickedMyInfo()
    {
        if (IsResultTuto() || IsGuide())
            return;

        FM_Main_Tuto_Step tutoStep = FMMenuTutorialData.Instance().GetTutorialStep();
        if (tutoStep == FM_Main_Tuto_Step.FreeCardResult)
        {
            return;
        }

        if (isOpenRefillPopup())
        {
            return;
        }

        if (MBCommonUIManager.m_curPopUp != null && MBCommonUIManager.m_curPopUp.gameObject.activeInHierarchy)
        {
            return;
        }

        // In the wait room, the room's own user-info popup is closed before this class's popup is
        // requested for the local user.
        if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
        {
            Scene012WaitRoom scRoom = (MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom);
            if( scRoom != null)
            {
                scRoom.CloseUserInfoPopup();
                OpenUserInfoView(MBUserInfo.Instance, true);
            }
        }
        else
        {
            // Outside the wait room, the main-menu rank view's own my-info view is preferred when
            // it exists, and this class's popup is the fallback. The tooltip is closed only in
            // this branch.
            Scene010MainMenu scMenu = (MBSceneManager.Instance().GetSceneState(MB_SCENE._010_MAIN_MENU) as Scene010MainMenu);
            if (scMenu != null && scMenu.m_viewRank != null)
            {
                scMenu.m_viewRank.OpenMyInfoView();
            }
            else
            {
                OpenUserInfoView(MBUserInfo.Instance, true);
            }
            CloseToolTip();
        }
    }

    /// <summary>
    /// A user without a UID is ignored. The popup is created on first use and reused afterwards.
    /// </summary>
    public void OpenUserInfoView(MBUserInfo user, bool isMe)
    {
        if(user.strUID == null)
        {
            return;
        }

        if (m_userInfo == null)
        {
            m_userInfo = LoadUserInfoPopup();
        }

        bool checkMission = false;

        // checkMission is true only in the competition scene and is passed through to the request.
        if(MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._030_COMPETITION)
        {
            checkMission = true;
        }

        // The request runs on the main frame and is given m_userInfo to fill in. Only a successful
        // response continues to SetUserInfoViewOther; a failure leaves things as they are.
        MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncFriendUserInfoInMenu(user, m_userInfo, new NetResponse(delegate(NetResponse result)
        {
            if(result.isSuccess())
            {
                SetUserInfoViewOther(0.1f, user);
            }
        }), isMe, true, checkMission));
    }

    /// <summary>
    /// Calls CloseUserInfoViewAni, which is empty here. After delay seconds, it loads the popup
    /// again only if m_userInfo has become null in the meantime.
    /// </summary>
    private void SetUserInfoViewOther(float delay, MBUserInfo user)
    {
        CloseUserInfoViewAni();

        MBGlobal.Instance().DelayFunc(delay, delegate()
        {
            if (m_userInfo == null)
            {
                m_userInfo = LoadUserInfoPopup();
            }
        });
    }

    public void CloseUserInfoViewAni()
    {

    }

    /// <summary>
    /// The prefab instance starts inactive. Its close callback deactivates rather than destroys it,
    /// so m_userInfo stays set and the same instance is reused on the next open.
    /// </summary>
    private Popup_UserInfo LoadUserInfoPopup()
    {
        Popup_UserInfo ret = null;

        GameObject objUserInfo = MBUtil.LoadPrefabOrigTransform(Popup_UserInfo.StateName_01);
		objUserInfo.transform.localPosition = Vector3.zero;
        if (objUserInfo == null)
        {
            return null;
        }

        ret = objUserInfo.GetComponent<Popup_UserInfo>();
        if (ret == null)
        {
            return null;
        }

        ret.CloseCallback = delegate()
        {
            if (null != m_userInfo)
            {
                m_userInfo.gameObject.SetActive(false);
            }
        };

        objUserInfo.SetActive(false);

        return ret;
    }

    /// <summary>
    /// Refused during tutorials or a guide, while this class's user-info popup or a wait-room or
    /// rank-view user-info popup is open, and while an active popup other than the one named by
    /// PopUpMission.StateName is showing.
    /// </summary>
    public void onClickedRefillMoney()
    {
        if (IsResultTuto() || IsGuide())
            return;

        FM_Main_Tuto_Step tutoStep = FMMenuTutorialData.Instance().GetTutorialStep();
        if (tutoStep == FM_Main_Tuto_Step.FreeCardResult)
        {
            return;
        }

		if(m_userInfo != null && m_userInfo.gameObject.activeInHierarchy)
		{
			return;
		}

		if(MBCommonUIManager.m_curPopUp != null && MBCommonUIManager.m_curPopUp.gameObject.activeInHierarchy)
		{
			string[] nameSplit = PopUpMission.StateName.Split('/');		
			if(MBCommonUIManager.m_curPopUp.name.CompareTo(nameSplit[nameSplit.Length-1]) != 0)
			{
				return;
			}
		}

        if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
        {
            Scene012WaitRoom scRoom = (MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom);
            if (scRoom != null && scRoom.isOpenUserInfoPopup())
            {
                return;
            }
        }
        else
        {
            Scene010MainMenu scRoom = (MBSceneManager.Instance().GetSceneState(MB_SCENE._010_MAIN_MENU) as Scene010MainMenu);
            if (scRoom != null && scRoom.m_viewRank != null && scRoom.m_viewRank.m_userInfo != null && scRoom.m_viewRank.m_userInfo.gameObject.activeInHierarchy)
            {
                return;
            }
        }

        // Once a refill popup reference exists, further taps return here; isOpenRefillPopup
        // reports it as open.
        if (m_refillPop != null)
        {
            return;
        }

        // The flag is set before the coroutine starts, so a second tap during the HTTP wait is
        // rejected. OpenRefillMoneyPopup clears the flag when it finishes.
        if(m_bOpenRefillPop == false)
        {
            MBGlobal.Instance().bViewRefillPopup = true;
            CloseToolTip();
            m_bOpenRefillPop = true;
            StartCoroutine(OpenRefillMoneyPopup());
        }
    }

    /// <summary>
    /// Resets the top panels to depth 0 and sorting order 0 when the refill popup closes.
    /// </summary>
    private void OnCloseRefillPopup()
    {
		TopMenuControl(false, false);
    }

    /// <summary>
    /// A tap on the background closes the popup through CloseStart, the same path as
    /// CloseRefillPopup.
    /// </summary>
    private void OnClickBackGround()
    {
        CloseRefillPopup();
    }

    /// <summary>
    /// Touch stays off while user info is refreshed. The money label is redrawn, and the fresh
    /// values decide which of three popups is pushed.
    /// </summary>
    private IEnumerator OpenRefillMoneyPopup()
    {
        Debug.Log("상단 리필머니 창 누름.");

        if (MBGlobal.Instance().m_MainFrame != null)
        {
            MBGlobal.Instance().m_MainFrame.EnableTouch(false);
        }

        yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo(null));
        RefreshMoney();

        string content = string.Empty;

        double myMoney = MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money;
        double landmarkTotalPrice = MBUserInfo.Instance.GetBuildingTotalPrice();
        // Example: a max of 3 with 1 already used gives refillCount = 2.
        int refillCount = MBDesignData.refillMoneyResetData.game_money_max_charge_cnt - MBUserInfo.Instance.nGame_Money_Charge_Cnt;

        // The threshold is chosen the same way as in RefreshMoney, so the bubble and the popup
        // agree on whether money is low.
        double nBasicCharge = MBDesignData.refillMoneyResetData.game_money_charge_total;
        if (nBasicCharge == 0)
        {
            nBasicCharge = MBDesignData.refillMoneyResetData.game_money_basic_charge_quantity;
        }

        // Popups are given depth 501 unless a branch raises it. The fail popup uses 1301, and the
        // charge-result popup sets 1301 in its own callback.
        int nDepth = 501;

        // Below the threshold with refills left, the charge popup is shown. Below the threshold
        // with none left, the fail popup is shown. At or above the threshold, an information popup
        // with its button disabled is shown.
        if (myMoney < nBasicCharge)
        {
            if (refillCount > 0)
            {
                content = string.Format(MBText.refill_popup_refillcount_2, refillCount);

				string content0 = string.Format(MBText.refill_popup_refillmoney, MBUtil.GetMoneyStringTwoLayer(nBasicCharge, false));
				string content1 = string.Format(MBText.refill_popup_rule2, MBUtil.GetMoneyStringTwoLayer(MBDesignData.refillMoneyResetData.game_money_basic_charge_quantity, false));
				string content2 = string.Format(MBText.refill_popup_rule3_new, MBDesignData.refillMoneyResetData.game_money_charge_multiple);
				
				// When game_money_charge_multiple is 0, the rule text without a multiplier
				// replaces the formatted one.
				if(MBDesignData.refillMoneyResetData.game_money_charge_multiple == 0 )
					content2 = MBText.refill_popup_rule3;
				
				string content3 = string.Format(MBText.refill_popup_rule4, MBDesignData.refillMoneyResetData.game_money_max_charge_cnt.ToString());
				
                // The third callback sends RequestFuncGameMoneyCharge on the main frame. Its
                // response replaces m_refillPop with a result popup.
                m_refillPop = MBUIStateManager.Instance.PushRefillMoneySelectNew(MBText.refill_popup_title, content,
                                                                                    OnClickBackGround, 
                                                                                    OnCloseRefillPopup, 
                                                                                    delegate()
                                                                                    { 
                                                                                        // 충전
                                                                                        NetResponse resHandle = new NetResponse(delegate(NetResponse ret)
                                                                                        {
                                                                                            content = string.Format(MBText.refill_popup_complet, MBUtil.GetMoneyStringTwoLayer(nBasicCharge, false));
																							// content and content0 are captured locals, so the
																							// new text is what reaches PushRefillMoney. With
																							// refillCount 2, the result popup shows 1.
																							content0 = string.Format(MBText.refill_popup_refillcount_2, refillCount - 1);

                                                                                            RefreshMoney();

                                                                                            m_refillPop = MBUIStateManager.Instance.PushRefillMoney(true, MBText.refill_popup_title, content,
                                                                                                                                                                      OnClickBackGround, 
                                                                                                                                                                      delegate() 
                                                                                                                                                                      { 
                                                                                                                                                                          // Closing the result popup refreshes the wait room's
                                                                                                                                                                          // channel list when channel selection is open. It
                                                                                                                                                                          // then asks for a status change over TCP if
                                                                                                                                                                          // connected, resets the top panels and clears the
                                                                                                                                                                          // channel-change flag.
                                                                                                                                                                          if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
                                                                                                                                                                          {
                                                                                                                                                                              Scene012WaitRoom scRoom = (MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom);
                                                                                                                                                                              if (scRoom.IsOpenSelectChannel() && null != scRoom.m_objChannel)
                                                                                                                                                                              {
                                                                                                                                                                                  scRoom.m_objChannel.UpdateChannelOpen();
                                                                                                                                                                              }
                                                                                                                                                                          }

                                                                                                                                                                          if (MBNetworkTcpManager.Instance().IsConnected())
                                                                                                                                                                          {
                                                                                                                                                                              // char 리프레시
                                                                                                                                                                              MBNetworkTCP.SendReqStatusChange();
                                                                                                                                                                          }

                                                                                                                                                                          TopMenuControl(false, false);
                                                                                                                                                                          MBSceneManager.Instance().m_bChannelChange = false;      
                                                                                                                                                                      }, 
                                                                                                                                                                      content0,
                                                                                                                                                                      "emti_jayg_01");
                                                                                            
                                                                                            if (m_refillPop != null)
                                                                                            {
                                                                                                // The result popup is pushed after the coroutine has
                                                                                                // ended, so its depth is set here rather than by the
                                                                                                // common depth step below.
                                                                                                m_refillPop.GetComponent<UIPanel>().depth = 1301;
                                                                                            }
                                                                                        });

                                                                                        MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncGameMoneyCharge(resHandle));                                            
                                                                                    },
                                                                                    null, 
																					content0,
                                                                                    content1,
                                                                                    content2,
																					content3,string.Empty);

                m_refillPop.m_lBtn0.effectColor = MBUtil.ColorBy256(74, 94, 0, 255);
            }
            else
            {
                // With no refills left, the message is formatted with game_money_cooltime, and the
                // popup is raised to 1301.
                content = string.Format(MBText.refill_popup_fail, MBDesignData.refillMoneyResetData.game_money_cooltime);
                m_refillPop = MBUIStateManager.Instance.PushRefillMoney(false, MBText.refill_popup_title, content,
                                                                        OnClickBackGround,
                                                                        OnCloseRefillPopup,
                                                                        string.Empty,
                                                                        "emti_ryan_01");
                nDepth = 1301;
            }
        }
        else
        {

			// With enough money, the same selection popup is pushed without a charge callback.
			// Btn_0 is then disabled and its label outline greyed.
			content = string.Format(MBText.refill_popup_refillcount_2, refillCount);
			
			string content0 = string.Format(MBText.refill_popup_refillmoney, MBUtil.GetMoneyStringTwoLayer(nBasicCharge, false));
			string content1 = string.Format(MBText.refill_popup_rule2, MBUtil.GetMoneyStringTwoLayer(MBDesignData.refillMoneyResetData.game_money_basic_charge_quantity, false));
			string content2 = string.Format(MBText.refill_popup_rule3_new, MBDesignData.refillMoneyResetData.game_money_charge_multiple);

			if(MBDesignData.refillMoneyResetData.game_money_charge_multiple == 0 )
				content2 = MBText.refill_popup_rule3;

			string content3 = string.Format(MBText.refill_popup_rule4, MBDesignData.refillMoneyResetData.game_money_max_charge_cnt.ToString());

			m_refillPop = MBUIStateManager.Instance.PushRefillMoneySelectNew(MBText.refill_popup_title, content,
                                                                OnClickBackGround, 
                                                                OnCloseRefillPopup,
																null,
																null, 
                                                                content0,
                                                                content1,
                                                                content2,
                                                                content3,
                                                                string.Empty);

			Transform buttonTrans = m_refillPop.m_objRoot.transform.Find("Root/Btn_0");			
			if(buttonTrans != null)
			{
				UIButton but = buttonTrans.GetComponent<UIButton>();
				if(but != null)
				{
					but.isEnabled = false;
				}
			}

            m_refillPop.m_lBtn0.effectColor = MBUtil.ColorBy256(85, 85, 85, 255);
        }

        // Applies the branch's depth to whichever popup was pushed in this call.
        if (m_refillPop != null)
        {
            UIPanel panel = m_refillPop.GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.depth = nDepth;
            }
        }

        // Touch and the opening flag are restored only after a popup has been pushed.
        if (MBGlobal.Instance().m_MainFrame != null)
        {
            MBGlobal.Instance().m_MainFrame.EnableTouch(true);
        }
        m_bOpenRefillPop = false;
    }

    private IEnumerator CheckRefillReset()
    {
        // Runs only if at least one charge has been used. It refetches user info when the stored
        // reset time falls on a different day of the month than now, and the current hour has
        // reached game_money_cooltime.
        if (MBUserInfo.Instance.nGame_Money_Charge_Cnt != 0)
        {
            DateTime resetDate = MBUtil.ToDateTimeFromEpoch(MBUserInfo.Instance.lGame_Money_Charge_Reset_Time);
            DateTime nowDate = MBUtil.ToDateTimeFromNow();

            // Example: reset time on the 5th, now the 6th at 10:00, cooltime 9 gives a refetch. At
            // 08:00 on the same day nothing happens.
            if (resetDate.Day != nowDate.Day && nowDate.Hour >= MBDesignData.refillMoneyResetData.game_money_cooltime)
            {
                yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo(null));
                RefreshMoney();
            }
        }
    }

    /// <summary>
    /// True if the refill popup is opening or open, this class's user-info popup is active, or the
    /// shop flag is set.
    /// </summary>
    public bool isOpenTapInfoPopup()
    {
        if (isOpenRefillPopup())
            return true;

        if (null != m_userInfo && m_userInfo.gameObject.activeInHierarchy)
            return true;

        if (m_isOpenShopPopup)
			return true;

        return false;
    }

    /// <summary>
    /// Open means opening (the reply it waits for) or the reference is set. Nothing in this class clears m_refillPop, and
    /// onClickedRefillMoney refuses to open while it is set.
    /// </summary>
    public bool isOpenRefillPopup()
    {
        if (null == m_refillPop && !m_bOpenRefillPop)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Starts the popup's close. The reference is left set; this class never clears it.
    /// </summary>
    public void CloseRefillPopup()
    {
        if (null != m_refillPop)
        {
            m_refillPop.CloseStart();
        }
    }

    /// <summary>
    /// LeftMenu.eKakaoPage acts as a busy flag. It is set to eNotice before the notice view opens
    /// and put back to eNone in its close callback, so repeated taps do not open a second view.
    /// </summary>
    public void OnClickedMainEvent()
    {
        if(MBGlobal.Instance().m_MainFrame.IsEnableTouch() == false)
        {
            return;
        }

		if(LeftMenu.eKakaoPage == LeftMenu.eOpenKakaoPage.eNone)
		{
			LeftMenu.eKakaoPage = LeftMenu.eOpenKakaoPage.eNotice;
			Kakao3.ShowNoticeView(()=>
			                      {
				LeftMenu.eKakaoPage = LeftMenu.eOpenKakaoPage.eNone;
			                      });
		}

    }

    /// <summary>
    /// Ignored while main-frame touch is disabled or another common popup is active.
    /// </summary>
    public void OnClickedOption()
    {
        if (MBGlobal.Instance().m_MainFrame.IsEnableTouch() == false)
        {
            return;
        }

        if (MBCommonUIManager.m_curPopUp != null && MBCommonUIManager.m_curPopUp.gameObject.activeInHierarchy)
        {
            return;
        }

        CloseToolTip();

        m_beforeBGM = EncryptedPlayerPrefs.GetInt("selectBGM", 1);
        // The option popup is stored as the current common popup, which makes the popup guards in
        // the other handlers see it. If the BGM setting changed while it was open, its close
        // callback shows a notice that closes itself after 5 seconds.
        MBCommonUIManager.m_curPopUp = MBUIStateManager.Instance.PushPopupOption(()=>
        {
            if(m_beforeBGM != EncryptedPlayerPrefs.GetInt("selectBGM", 1))
            {
                MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(string.Empty, MBText.option_bgm_notice, true, 5.0f);
            }
        });
    }

    /// <summary>
    /// Does nothing when the main-menu scene state is not available.
    /// </summary>
    private void CloseToolTip()
    {
        Scene010MainMenu sc10 = (MBSceneManager.Instance().GetSceneState(MB_SCENE._010_MAIN_MENU) as Scene010MainMenu);
        if (sc10 != null)
        {
            sc10.CloseToolTip();
        }     
    }

    /// <summary>
    /// True only while the tutorial step is IngameResult.
    /// </summary>
    public bool IsResultTuto()
    {
        bool bResultTuto = false;

        if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.IngameResult)
            bResultTuto = true;

        return bResultTuto;
    }

    /// <summary>
    /// Guide mode applies below level 5, in the card deck scene when the LandMarkBase tutorial is
    /// unfinished, or in the character scene when the CharacterScene tutorial is unfinished. For
    /// example, level 3 in the card deck with LandMarkBase unfinished gives true, and level 5 gives
    /// false.
    /// </summary>
    public bool IsGuide()
    {
        bool bGuide = false;

        if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._021_CARD_DECK)
        {
            if (FMMenuTutorialData.Instance().GetLandMarkTutoState(LandMarkPart.LandMarkBase) == false &&
                MBUserInfo.Instance.nLevel.Val < 5)
                bGuide = true;
        }
        else if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._100_CHARACTER_MANAGE)
        {
            if (MBUserInfo.Instance.nLevel.Val < 5 && FMMenuTutorialData.Instance().GetLandMarkTutoState(CharacterPart.CharacterScene) == false)
                bGuide = true;
        }

        return bGuide;
    }

	public void TopMenuControl(bool bLeft, bool bRight = false, int nSortingOrder = 0, bool isOpenBuildingUpgradePopup = false, bool bPresent = false)
    {
        if (m_isOpenPackBuildingPopup)
        {
            if (isOpenBuildingUpgradePopup == false)
            {
                int nActualDepth = 0;

                // In the pack-building scheme, with both flags false, the left, right and X-button
                // panels all go to 1300. With bLeft true and bRight false, left gets 1300 while
                // right and the X panels get 0.
                if(bLeft == false && bRight == false)
                {
                    nActualDepth = 1300;
                }

                // Shop에서 본 UI를 혼자 앞으로 당겨서 표시하는 용도
                m_panelTopMenuLeft.depth = bLeft ? 1300 : nActualDepth;
                m_panelTopMenuRight.depth = bRight ? 1300 : nActualDepth;
                if (m_panelTopMenuXBtn != null)
                {
                    m_panelTopMenuXBtn.depth = (bLeft == false && bRight == false) ? 1300 : 0;
                }
                if (m_panelTopMenuXBtn_event != null)
                {
                    m_panelTopMenuXBtn_event.depth = (bLeft == false && bRight == false) ? 1300 : 0;
                }
            }
            else
            {
                // 원복   
                m_panelTopMenuLeft.depth = bLeft ? 1300 : 0;
                m_panelTopMenuRight.depth = bRight ? 1300 : 0;
                // In the upgrade-popup branch, the X-button panels get 0 whatever the flags are.
                if(m_panelTopMenuXBtn != null)
                {
                    m_panelTopMenuXBtn.depth = (bLeft == false && bRight == false) ? 0 : 0;
                }
                if (m_panelTopMenuXBtn_event != null)
                {
                    m_panelTopMenuXBtn_event.depth = (bLeft == false && bRight == false) ? 0 : 0;
                }
            }
        }
        else
        {
            // Without the pack-building popup, only the requested sides are lifted to 1300, and
            // the X-button panels stay at 0.
            m_panelTopMenuLeft.depth = bLeft ? 1300 : 0;
            m_panelTopMenuRight.depth = bRight ? 1300 : 0;
            if (m_panelTopMenuXBtn != null)
            {
                m_panelTopMenuXBtn.depth = 0;
            }

            if (m_panelTopMenuXBtn_event != null)
            {
                m_panelTopMenuXBtn_event.depth = 0;
            }
        }

        // The requested sides get sorting order 10. The other panels, and the top panel itself,
        // get nSortingOrder.
        m_panelTopMenuLeft.sortingOrder = bLeft ? 10 : nSortingOrder;
        m_panelTopMenuRight.sortingOrder = bRight ? 10 : nSortingOrder;
        m_panelTop.sortingOrder = nSortingOrder;

        if (m_panelTopMenuXBtn != null)
        {
            m_panelTopMenuXBtn.sortingOrder = nSortingOrder;
        }
        if (m_panelTopMenuXBtn_event != null)
        {
            m_panelTopMenuXBtn_event.sortingOrder = nSortingOrder;
        }

        // The currency effects default to sorting order 0. They get 11 while the shop flag is set,
        // or 10 during the shop tutorial. bPresent overrides both back to 0.
        int effectSorting = 0;
        
        if (m_isOpenShopPopup)
        {
            effectSorting = 11;
        }
        
        if (m_isOpenShopPopup && FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Shop)
        {
            effectSorting = 10;
        }

		if(bPresent)
		{
			effectSorting = 0;
		}
        
        m_ConEffectSorting.SetSortingOrder(effectSorting);
        m_RubyEffectSorting.SetSortingOrder(effectSorting);
    }

    /// <summary>
    /// Both back-button variants are switched together. Either may be unassigned.
    /// </summary>
    private void SetActiveBackButton(bool bActive)
    {
        if (m_backBT != null)
        {
            m_backBT.SetActive(bActive);
        }
        if (m_backBT_event != null)
        {
            m_backBT_event.SetActive(bActive);
        }
    }

    /// <summary>
    /// Besides toggling the option and event buttons, it moves the right panel to (-100, -55, 0),
    /// whether bActive is true or false.
    /// </summary>
    public void SetActiveOptionButton(bool bActive)
    {
        if (m_optionBT != null)
        {
            m_optionBT.SetActive(bActive);
        }
        if (m_optionBT_event != null)
        {
            m_optionBT_event.SetActive(bActive);
        }
        if (m_eventBT != null)
        {
            m_eventBT.SetActive(bActive);
        }

        if(m_panelTopMenuRight != null)
        {
            m_panelTopMenuRight.transform.localPosition = new Vector3(-100.0f, -55.0f, 0.0f);
        }
    }

    /// <summary>
    /// Returns the event variant, which SetBackButton and IsBackButtonEnable rely on.
    /// </summary>
    public GameObject GetBackButton()
    {
        return m_backBT_event;
    }

    public GameObject GetOptionButton()
    {
        return m_optionBT_event;
    }

    /// <summary>
    /// Requires a logged-in session and an active main_sns_event_btn event window. After that,
    /// state "on" opens the button, and state "test" opens it only for player IDs in white_list.
    /// </summary>
    public bool IsSNSButton()
    {
        bool bOpen = false;

        if (Kakao3.IsLoggedIn() == false)
            return false;

        if (MBUtil.IsKaKaoEventTime(eKaKaoEventType.main_sns_event_btn))
        {
            KakaoOptionParam sData = MBUtil.GetKakaoParams(eKaKaoEventType.main_sns_event_btn);
            if (sData.mapData != null && sData.mapData.ContainsKey("state"))
            {
                string bIsOpen = sData.mapData["state"];

                // The state is compared lower-cased, so "ON" and "Test" also match.
                if (bIsOpen.ToLower() == "on")
                {
                    bOpen = true;
                }
                else if (bIsOpen.ToLower() == "test")
                {
                    if (sData.mapData.ContainsKey("white_list"))
                    {
                        string whiteList = sData.mapData["white_list"];
                        // The white list is split on commas without trimming. In "a, b", the
                        // second entry is " b" and does not match an ID of "b".
                        string[] whitesSplit = whiteList.Split(',');

                        for(int i=0; i<whitesSplit.Length; ++i)
                        {
                            if(MBUserInfo.Instance.KakaoPlayerID == whitesSplit[i])
                            {
                                bOpen = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        return bOpen;
    }

    /// <summary>
    /// Signature for m_onMoneyChangeDelegate: no parameters, no result.
    /// </summary>
    public delegate void onChangeDel();
}
