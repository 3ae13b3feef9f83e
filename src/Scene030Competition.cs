/*
 * Runs the competition lobby screen. It lays out the panels for the device aspect ratio and fills
 * in the player's record and rank, the season open-time list, the win-streak reward label, the
 * trophy shop and the lobby random item card. It also starts matchmaking. SetData is the hub:
 * Start, resume from pause, TCP errors and both countdown coroutines call it to rebuild the screen
 * from MBDesignData.m_CompetitionDesign and the shop lists held by MBGlobal. Matchmaking runs
 * OnClickedGameStart, then SetRoomServerInfo, then ReceiveServerInfo, which polls the room server
 * over HTTP and then opens the TCP connection. SetTcpConnectView shows the matching popup and,
 * through IsConnecting, makes the back key do nothing until it closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scene030Competition : MBSceneUIState
{
	/// <summary>
	/// Server return codes that RequestBuyItem treats as "the trophy shop changed on the server".
	/// Either one makes it reload the shop list instead of reporting success.
	/// </summary>
	enum MB_HTTP_ERROR_CODE { Bug_Player_Buy_refash_shop = 1307, PackageItemShopRenewError = 1311 }

	[Header("[Scene030Competition]")]
	public GameObject m_objRoot;
	public UIWidget m_wgTrophyShop;
	public UIWidget m_wgMyInfomation;
	public UIWidget m_wgOpenTime;
	public UIWidget m_wgRandomItem;
	/// <summary>
	/// Anchors that OnEnable re-enables after a layout change. Two of them, named "line1" and
	/// "line2", get new vertical offsets on the squarest screens.
	/// </summary>
	public List<UIAnchor> m_listAnchor;
	public Light m_lightDice;

	private MBPopupLayer m_layerWinStreak;
	private MBPopupLayer m_layerBuyTicket;
	private FMCompetitionGuide m_GuidePopup;
	/// <summary>
	/// Handle of the running OpenAndCloseTimer, or null when none runs. SetData starts a timer only
	/// while this is null, so the timer clears it before calling SetData.
	/// </summary>
	private Coroutine m_coOpenAndCloseTimer;
	/// <summary>
	/// Handle of the running TrophyShopTimer, null when none runs. It is cleared only after a
	/// successful shop reload, or on resume in OnApplicationPause.
	/// </summary>
	private Coroutine m_coTrophyShopTimer;

	[Header("-[TrophyShop]")]
	public GameObject m_objTrophyScrollView;
	public GameObject m_objTrophyButtons;
	public MBGridOptimized m_gridTrophyItem;
	/// <summary>
	/// Fixed trophy buttons used instead of the scroll grid when the shop has few items. Slot i
	/// shows listTrophyShopItem[i].
	/// </summary>
	public List<ElementCompetitionTrophyItem> m_listTrophyItemObject;
	public UILabel m_lbNotice;
	/// <summary>
	/// Trophy shop items in the order SetData sorts them. Grid indices and fixed button slots both
	/// index into this list.
	/// </summary>
	private List<MBShopItem> listTrophyShopItem;

	[Header("-[OpenTime]")]
	public MBGridOptimized m_gridOpenTime;
	public GameObject m_objTimeOn;
	public GameObject m_objContext;
	/// <summary>
	/// idx of the open-time entry marked active, or -1 when none is. If several are active, the
	/// last one enumerated wins.
	/// </summary>
	private int m_nOpenIdx;
	private double m_dCompetitionEndTime;
	/// <summary>
	/// Seconds left until opening, as the server reported them at
	/// m_CompetitionDesign.m_receiveTime. 0 means the open countdown is off.
	/// </summary>
	private double m_dRemainOpenTime;
	/// <summary>
	/// Seconds left until closing, counted from the same receive time. 0 means the close countdown
	/// is off.
	/// </summary>
	private double m_dRemainCloseTime;

	[Header("-[WinStreakReward]")]
	public GameObject m_objWinStreak;
	public UILabel m_lbWinStreakReward;

	// ----------------------------------
	// 내 정보 UI
	// ----------------------------------
	[Header("-[MyInfomation]")]
	public UILabel m_lbNickName;
	public UILabel m_lbCompetitionPercentage;
	public UILabel m_lbCompetitionPoint;
	public UILabel m_lbCompetitionWinRate;// 승률
	public UISprite m_sprWinRate;
	public UILabel m_lbCompetitionWinLose; //승패
	public UILabel m_lbTrophy;
	public UILabel m_lbTicket;
	public GameObject m_goTop100;

	public MBGridOptimized m_gridTop100;
	public GameObject m_goTicketBtn;
	public GameObject m_goTicketBtn_Off;

	private List<MBFriendInfo> m_listRankInfo = new List<MBFriendInfo>();
	/// <summary>
	/// Maps each ranker's player ID to its row in m_gridTop100. It also drops duplicate IDs, so
	/// each player gets one row.
	/// </summary>
	private Dictionary<string, int> m_listRankerPlayerID = new Dictionary<string, int>();

	[Header("-[GameStartButton]")]
	public GameObject m_objNormalStart;
	public GameObject m_objFreeStart;
	public GameObject m_objDisableStart;
	public UILabel m_lbUseTicketCnt;
	public UILabel m_lbDisableTime;
	public GameObject m_objRemainTime;
	public GameObject m_objDisableStart_Free;
	public GameObject m_objDisableStart_Price;
	/// <summary>
	/// True when the competition is not counting down to an opening and the latest open-time end
	/// has already passed. The start button then shows the "ended" popup, and the remaining-time
	/// label stays hidden.
	/// </summary>
	private bool isTodayGameDone;
	
	/// <summary>
	/// Whether the random item card may be bought again (rerolled) after it has been flipped.
	/// SetData sets it from m_nRandomItem_InGame, and a purchase reply resets it.
	/// </summary>
	public bool IsRepeatBuyItem
	{
		get { return this.m_bRepeatBuyItem; }
		set { this.m_bRepeatBuyItem = value; }
	}

	[Header("-[RandomItemUI]")]
	public UILabel m_lbItemPrice;
	public UILabel m_lbItemDesc;
	public UIButton m_btnRandomItemBuy;
	public TweenScale m_tweenRandomItemButton;
	public GameObject m_objRandomItemAnim;
	public GameObject m_objDisableButton;
	public UISprite m_sprItemBg;
	public UISprite m_sprItem;
	public UIToggledObjects m_togglePurchaseButton;
	public GameObject m_objTutorialEffectForItem;
	public GameObject m_buyEff;
	WaitRoomItemUI m_uiRoomItemButton;
	/// <summary>
	/// True while the next random item purchase is free. The price label is then drawn as
	/// affordable, and the tutorial effect shows.
	/// </summary>
	bool IsRoomItemFree = false;
	/// <summary>
	/// Holds the reroll number the server last reported for the card. 0 means nothing has been
	/// drawn yet.
	/// </summary>
	WaitRoomRepurchase m_repurchaseItem;
	bool isFirstInWaitRoom = false;
	bool m_bRepeatBuyItem;

	private MBBasicBtn2Popup m_alertRepeat;

	// ----------------------------------
	[Header("[ResolutionSupport]")]
	public GameObject m_objWideBg;
	public GameObject m_obj_4_3;
	public GameObject m_obj_3_2;

	// ----------------------------------
	[Header("[TCP Connect]")]
	FMCompetitionMatch m_comPetitionMatch;
	/// <summary>
	/// Set when the app pauses before the TCP connection exists. The delayed Connection call in
	/// ReceiveServerInfo then skips connecting.
	/// </summary>
	private bool bWebMatchCancel = false;
	public bool IsReConnect
	{
		get
		{
			// When true, ReceiveServerInfo does not re-show the matching popup, and
			// SetEstimatedTime ignores updates.
			return this.m_bReconnect;
		}
		set
		{
			this.m_bReconnect = value;
		}
	}
	private bool m_bReconnect;
	public bool IsConnecting
	{
		get
		{
			return this.bConnect;
		}
	}
	/// <summary>
	/// True while the matching popup is shown. OnClickedBackKey ignores the back key while it is
	/// set.
	/// </summary>
	private bool bConnect;

	/// <summary>
	/// Builds the random item button model once, from the inspector references. Its price comes
	/// from fixed slot 4 of the in-game item shop list, so that list must have at least five
	/// entries. The purchase button starts hidden; SettingRoomItemRepurchase or
	/// FlippingRandomItemButton shows it later.
	/// </summary>
	private void Awake()
	{
		if (m_uiRoomItemButton == null)
		{
			m_uiRoomItemButton = new WaitRoomItemUI();
			m_uiRoomItemButton.m_btnPurchase = m_btnRandomItemBuy;
			m_uiRoomItemButton.m_tweenScale = m_tweenRandomItemButton;
			List<MBShopItem> itemList = MBGlobal.Instance().GetShopItemList(MB_SHOP_TYPE_ITEM.INGAME_ITEM);
			// 아이템1개 + 리롤아이템 1개
			m_uiRoomItemButton.m_shopItemInfo = itemList[4];
			m_uiRoomItemButton.lbPrice = m_lbItemPrice;
			if (m_btnRandomItemBuy != null)
			{
				m_uiRoomItemButton.lbPriceName = m_btnRandomItemBuy.transform.Find("text").GetComponent<UILabel>();
			}
			// The price label is filled here and its outline colour is saved. UpdateRoomItemButton
			// restores that outline after it has shown the red "cannot afford" colours.
			MBUtil.SetTextMultiLabel(m_uiRoomItemButton.lbPrice.gameObject, MBUtil.GetCommaNumber(m_uiRoomItemButton.m_shopItemInfo.nPrice));
			m_uiRoomItemButton.cPriceOutline = m_uiRoomItemButton.lbPrice.effectColor;
			m_uiRoomItemButton.m_objDiableButton = m_objDisableButton;
			m_uiRoomItemButton.m_objItemAnim = m_objRandomItemAnim;
			m_uiRoomItemButton.m_animItemCard = m_objRandomItemAnim.GetComponent<Animator>();
			m_uiRoomItemButton.m_sprItem = m_sprItem;
			m_uiRoomItemButton.m_sprItemBg = m_sprItemBg;
			if (m_uiRoomItemButton.m_btnPurchase != null)
			{
				m_uiRoomItemButton.m_btnPurchase.gameObject.SetActive(false);
			}
		}
	}

	void Start()
	{
		// SetData runs before the gold subscription, so the first price colouring reflects the
		// gold on hand at start.
		SetData();

		// Every gold change recolours the random item price through RefreshGold. OnDestroy removes
		// the handler.
		MBUserInfo.Instance.nGold.m_onChangeDelegate += RefreshGold;

		// 사운드 체크
		if (MBSoundManager.Instance().CurPlayBGMSoundName != "BGM_main_menu")
		{
			MBSoundManager.Instance().PlayBGMInitailSound("BGM_main_menu", 0.4f);
		}

		if (FMCompetitionGuide.IsPossibleOpen() && m_GuidePopup == null)
		{
			m_GuidePopup = MBUIStateManager.Instance.PushPopupCompetitionGuide(true);
		}

		// After 0.3 s the trophy scroll view springs to x = 50, nudging the list after its layout
		// has settled.
		MBGlobal.Instance().DelayFunc(cbFunc: delegate
		{
			if (m_gridTrophyItem.ScrollView.GetComponent<SpringPanel>() != null)
			{
				m_gridTrophyItem.ScrollView.GetComponent<SpringPanel>().target = new Vector3(50f, 0f, 0f);
				m_gridTrophyItem.ScrollView.GetComponent<SpringPanel>().enabled = true;
			}
		}, delay: 0.3f);
	}

	void OnDestroy()
	{
		MBUserInfo.Instance.nGold.m_onChangeDelegate -= RefreshGold;
	}

	void OnEnable()
	{
		// Any cheat packet prepared earlier is cleared each time the screen is shown, so it cannot
		// carry into the next match.
		MBGamePlayManager.Instance().IsCheatOn = false;
		MBGlobal.Instance().cheatbyte_data = null;

		//! 비율에 따른 UI 위치 조정 16:9일때 툴에서의 좌표가 예외
		m_objWideBg.SetActive(false);

		bool bChangeRatio = false;

		Debug.Log(string.Format("### 해상도: {0} : {1}", MBCameraScale.AspectRatio, 0.5622189f));

		// Each band of AspectRatio gets its own panel positions and sizes. The 4:3 comment (0.75)
		// shows smaller values are wider screens. The bands 0.63–0.66 and 0.50–0.62 change nothing
		// and keep the prefab layout, with bChangeRatio left false. A 16:9 value of 0.5625 falls
		// in the 0.50–0.62 band. Exactly 0.50 falls in the 0.47–0.50 band, because the band above
		// excludes it.
		if (MBCameraScale.AspectRatio >= 0.75f)       // 4:3(0.7500)
		{
			m_wgTrophyShop.transform.localPosition = new Vector3(-300, 230, 0);
			MBWidgetUtil.SetDimensionSize(m_wgTrophyShop.gameObject, 1320, 645);
			m_wgMyInfomation.transform.localPosition = new Vector3(646, 0, 0);
			MBWidgetUtil.SetDimensionSize(m_wgMyInfomation.gameObject, 570, 1100);
			m_wgOpenTime.transform.localPosition = new Vector3(-617, -290, 0);
			MBWidgetUtil.SetDimensionSize(m_wgOpenTime.gameObject, 620, 336);
			m_wgRandomItem.transform.localPosition = new Vector3(17, -290, 0);
			MBWidgetUtil.SetDimensionSize(m_wgRandomItem.gameObject, 620, 336);

			// On 4:3 the start buttons move up 140 pixels. The win-streak and notice widgets are
			// unanchored and placed by hand so they sit inside the taller layout.
			m_objNormalStart.GetComponent<UIAnchor>().pixelOffset = new Vector2(0, 140);
			m_objDisableStart.GetComponent<UIAnchor>().pixelOffset = new Vector2(0, 140);
			m_objFreeStart.GetComponent<UIAnchor>().pixelOffset = new Vector2(0, 140);
			m_objWinStreak.GetComponent<UIWidget>().SetAnchor((Transform)null);
			m_objWinStreak.transform.localPosition = new Vector3(0, -205, 0);

			m_lbNotice.GetComponent<UIWidget>().SetAnchor((Transform)null);
			m_lbNotice.transform.localPosition = new Vector3(0, -250, 0);
			m_objWideBg.SetActive(true);
			m_objWideBg.transform.localPosition = new Vector3(0, -640, 0);

			m_obj_3_2.SetActive(false);
			m_obj_4_3.SetActive(true);

			bChangeRatio = true;
		}
		else if (MBCameraScale.AspectRatio >= 0.66f && MBCameraScale.AspectRatio < 0.75f)     //(16:10(0.6250))
		{
			m_wgTrophyShop.transform.localPosition = new Vector3(-300, 185, 0);
			m_wgMyInfomation.transform.localPosition = new Vector3(646, 0, 0);
			m_wgOpenTime.transform.localPosition = new Vector3(-617, -310, 0);
			m_wgRandomItem.transform.localPosition = new Vector3(17, -310, 0);
			m_objWideBg.SetActive(true);
			m_objWideBg.transform.localPosition = new Vector3(0, -630, 0);

			m_obj_3_2.SetActive(true);
			m_obj_4_3.SetActive(true);

			bChangeRatio = true;
		}
		else if (MBCameraScale.AspectRatio >= 0.63f && MBCameraScale.AspectRatio < 0.66f)
		{
		}
		else if (MBCameraScale.AspectRatio >= 0.62f && MBCameraScale.AspectRatio < 0.63f)     //(16:9.6(0.5625))
		{
			m_wgTrophyShop.transform.localPosition = new Vector3(-300, 140, 0);
			m_wgMyInfomation.transform.localPosition = new Vector3(646, -40, 0);
			m_wgOpenTime.transform.localPosition = new Vector3(-617, -350, 0);
			m_wgRandomItem.transform.localPosition = new Vector3(17, -350, 0);
			bChangeRatio = true;
		}
		else if (MBCameraScale.AspectRatio > 0.50f && MBCameraScale.AspectRatio < 0.62f)
		{
		}
		else if (MBCameraScale.AspectRatio > 0.47f && MBCameraScale.AspectRatio <= 0.50f)
		{
			m_wgTrophyShop.SetDimensions(1502, 620);
			m_wgTrophyShop.transform.localPosition = new Vector3(-306, 105, 0);
			m_wgMyInfomation.SetDimensions(570, 930);
			m_wgMyInfomation.transform.localPosition = new Vector3(743, -70, 0);
			m_wgOpenTime.SetDimensions(696, 306);
			m_wgOpenTime.transform.localPosition = new Vector3(-674, -380, 0);
			m_wgRandomItem.SetDimensions(696, 306);
			m_wgRandomItem.transform.localPosition = new Vector3(55, -380, 0);
			bChangeRatio = true;
		}
		else if (MBCameraScale.AspectRatio <= 0.47f)      //16:9
		{
			m_wgTrophyShop.SetDimensions(1600, 620);
			m_wgTrophyShop.transform.localPosition = new Vector3(-305, 105, 0);
			m_wgMyInfomation.SetDimensions(570, 930);
			m_wgMyInfomation.transform.localPosition = new Vector3(787, -70, 0);
			m_wgOpenTime.SetDimensions(740, 306);
			m_wgOpenTime.transform.localPosition = new Vector3(-696, -380, 0);
			m_wgRandomItem.SetDimensions(740, 306);
			m_wgRandomItem.transform.localPosition = new Vector3(77, -380, 0);
			bChangeRatio = true;
		}

		if (bChangeRatio)
		{
			//! 애니메이션이 남아있는건지 UI가 업데이트 되지 않는 버그가 있어 Active로 강제 업데이트
			m_wgTrophyShop.gameObject.SetActive(false);
			m_wgMyInfomation.gameObject.SetActive(false);
			m_wgOpenTime.gameObject.SetActive(false);
			m_wgRandomItem.gameObject.SetActive(false);
			m_wgTrophyShop.gameObject.SetActive(true);
			m_wgMyInfomation.gameObject.SetActive(true);
			m_wgOpenTime.gameObject.SetActive(true);
			m_wgRandomItem.gameObject.SetActive(true);

			// The start-button anchors are re-enabled so they recompute their positions for the
			// moved panels.
			m_objNormalStart.GetComponent<UIAnchor>().enabled = true;
			m_objDisableStart.GetComponent<UIAnchor>().enabled = true;
			m_objFreeStart.GetComponent<UIAnchor>().enabled = true;

			//아래 라인 아니커 쪽으로 올리기
			for (int i = 0; i < m_listAnchor.Count; i++)
			{
				// The line offsets change only at 0.74 or squarer, which is a slightly lower
				// threshold than the 0.75 layout band uses.
				if (MBCameraScale.AspectRatio >= 0.74f)
				{
					if (m_listAnchor[i].name == "line1")
					{
						m_listAnchor[i].relativeOffset.y = 0.2555f;
					}

					if (m_listAnchor[i].name == "line2")
					{
						m_listAnchor[i].relativeOffset.y = -0.078f;
					}
				}
				//! 애니메이션이 남아있는건지 UI가 업데이트 되지 않는 버그가 있어 Active로 강제 업데이트
				m_listAnchor[i].gameObject.SetActive(false);
				m_listAnchor[i].enabled = true;
				m_listAnchor[i].gameObject.SetActive(true);
			}

			// Resets the trophy scroll so its content lines up with the resized panel.
			m_gridTrophyItem.ScrollView.ResetPosition();
		}

		MBTopInfomation.Instance.SetBackButton(true);

		// The dice light is hidden when the common UI manager exists, and shown when the scene
		// runs without it.
		if (MBCommonUIManager.GetInstance() != null)
		{
			if (m_lightDice != null)
			{
				m_lightDice.gameObject.SetActive(false);
			}
		}
		else
		{
			if (m_lightDice != null)
			{
				m_lightDice.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// The back key closes the topmost open layer first: the Top 100 panel, then the ticket popup,
	/// then the win-streak popup. It does nothing during matchmaking. Otherwise it leaves the
	/// scene: it resets and drops any TCP connection, clears pending time checks, and pops back to
	/// the previous scene, or to the main menu when there is none.
	/// </summary>
	public override void OnClickedBackKey()
	{
		if (m_goTop100.activeInHierarchy)
		{
			m_goTop100.SetActive(false);
		}
		else if (m_layerBuyTicket != null && m_layerBuyTicket.gameObject.activeInHierarchy)
		{
			m_layerBuyTicket.CloseStart();
		}
		else if (m_layerWinStreak != null && m_layerWinStreak.gameObject.activeInHierarchy)
		{
			m_layerWinStreak.CloseStart();
		}
		else if (IsConnecting)
		{
			return;
		}
		else
		{
			base.OnClickedBackKey();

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
	}


	/// <summary>
	/// Gold-change handler. The new amount is not used; UpdateRoomItemButton reads the current gold
	/// itself.
	/// </summary>
	public void RefreshGold(int n)
	{
		UpdateRoomItemButton();
	}

	/// <summary>
	/// Puts the record labels into their "no games played" look while OnMyInfomation waits for the
	/// rank reply. It uses the same blue colour and no outline as the no-play case there.
	/// </summary>
	public void SetNullData()
	{
		m_lbNickName.text = string.Empty;
		MBUtil.SetTextMultiLabel(m_lbCompetitionPercentage.gameObject, string.Empty);
		m_lbCompetitionPoint.text = MBText.competition_play_none;
		MBWidgetUtil.SetColor(m_lbCompetitionPoint.gameObject, new Color(0.32156864f, 0.61960787f, 0.87058824f));
		m_lbCompetitionPoint.effectStyle = UILabel.Effect.None;
		m_lbCompetitionWinLose.text = MBText.competition_play_none;
		MBWidgetUtil.SetColor(m_lbCompetitionWinLose.gameObject, new Color(0.32156864f, 0.61960787f, 0.87058824f));
		m_lbCompetitionWinLose.effectStyle = UILabel.Effect.None;
		m_lbCompetitionWinRate.text = "0%";
	}

	/// <summary>
	/// With bRefreshCompPacket true, rebuilds the whole screen: record, open times, win-streak
	/// label, random item card, start buttons and countdowns. With false, only the trophy shop
	/// section at the end runs. RequestBuyItem uses false after a shop renew error. Both paths end
	/// by starting the trophy shop timer if none is running.
	/// </summary>
	public void SetData(bool bRefreshCompPacket = true)
	{
		if (bRefreshCompPacket)
		{
			SetNullData();

			StartCoroutine(OnMyInfomation());

			// 시즌 오픈시간 그리드 세팅
			m_gridOpenTime.RemoveAll();

			// Collects the latest stmp_endtime across all open-time entries. Whether the
			// competition can be used today is judged against this value.
			double dCompetitonEndTime = 0f;
			if (MBDesignData.m_CompetitionDesign.open_time != null && MBDesignData.m_CompetitionDesign.open_time.Count > 0)
			{
				int nCount = 0;
				m_nOpenIdx = -1;
				foreach (KeyValuePair<int, MBDesignData.CompetitionDesign.OpenTime> data in MBDesignData.m_CompetitionDesign.open_time)
				{
					if (data.Value.is_active)
					{
						m_nOpenIdx = data.Value.idx;
					}
					// One grid element is inserted per open_time entry, in dictionary enumeration
					// order. OnElementUpdateGridOpenTime walks the same order to match an index to
					// its entry.
					m_gridOpenTime.InsertObject(nCount++, 0, true);

					// 종료시간 제일 뒤의 값 찾기
					if (dCompetitonEndTime < data.Value.stmp_endtime)
					{
						dCompetitonEndTime = data.Value.stmp_endtime;
					}
				}

				m_objTimeOn.SetActive(m_nOpenIdx == -1 ? false : true);
			}

			m_gridOpenTime.OnElementUpdate = OnElementUpdateGridOpenTime;
			m_gridOpenTime.ScrollView.ResetPosition();
			// Scrolling is enabled only past three rows. The context object shows when there are
			// two rows or fewer.
			m_gridOpenTime.ScrollView.enabled = (m_gridOpenTime.Elements.Count > 3);
			m_objContext.gameObject.SetActive(m_gridOpenTime.Elements.Count <= 2);

			// 연승 보상 세팅
			int nWinStreak = MBDesignData.m_CompetitionDesign.win_streak + 1;
			if (MBDesignData.m_CompetitionDesign.win_streak_reward != null)
			{
				if (nWinStreak >= MBDesignData.m_CompetitionDesign.win_streak_reward.Count)
				{
					nWinStreak = MBDesignData.m_CompetitionDesign.win_streak_reward.Count - 1;
				}

				foreach (KeyValuePair<int, MBDesignData.CompetitionDesign.WinStreakReward> data in MBDesignData.m_CompetitionDesign.win_streak_reward)
				{
					if (nWinStreak == data.Key)
					{
						string strSprite = string.Empty;
						if (MBGlobal.Instance().mDicItemTypeInfo.ContainsKey(data.Value.item_type))
						{
							FMItemTypeInfo info = MBGlobal.Instance().mDicItemTypeInfo[data.Value.item_type];
							if (info != null)
							{
								strSprite = FMPackageIconData.GetIconSpriteNameById(info.nIconID);
							}
						}

						string strTitle = MBText.competition_winning_streak1_text1;
						if (MBDesignData.m_CompetitionDesign.win_streak >= 1)
						{
							// From one win upward the title names the streak that the next win
							// would reach (win_streak + 1). At zero wins a fixed text is used.
							strTitle = string.Format(MBText.competition_winning_streak2_text1, MBDesignData.m_CompetitionDesign.win_streak + 1);
						}
						MBUtil.SetTextMultiLabel(m_lbWinStreakReward.gameObject, strTitle);

						break;
					}
				}
			}

			// A nonzero stored random item number means a card was already drawn. That enables
			// reroll and makes RecvRoomItemRepurchase replay the card flip.
			IsRepeatBuyItem = (0 < MBDesignData.m_nRandomItem_InGame);
			RecvRoomItemRepurchase((byte)MBDesignData.m_nRandomItem_InGame);
			UpdateRoomItemButton();

			bool bEnableUse = false;
			isTodayGameDone = false;
			// The competition counts as usable only when no opening countdown is pending and the
			// latest end time is still ahead of the local clock. If there is no countdown and that
			// end has passed, the day is marked done instead.
			if (MBDesignData.m_CompetitionDesign.open_remain_timestamp == 0)
			{
				long nLocalTime = MBUtil.UnixTimeNow();

				if (dCompetitonEndTime > nLocalTime)// 현재 이용가능
				{
					bEnableUse = true;
				}
				else
				{
					isTodayGameDone = true;
				}
			}

			// Even inside the time window, the game is closed when no open-time entry is active.
			if (bEnableUse && m_nOpenIdx == -1)
			{
				bEnableUse = false;
			}

			MBDesignData.m_CompetitionDesign.is_open = bEnableUse;

			if (bEnableUse)
			{
				// A ticket cost of 0 shows the free start button. Otherwise the normal button
				// shows, with the ticket cost in its label.
				if (MBDesignData.m_CompetitionDesign.game_use_ticket == 0)
				{
					m_objNormalStart.SetActive(false);
					m_objFreeStart.SetActive(true);
					m_objDisableStart.SetActive(false);
				}
				else
				{
					m_objNormalStart.SetActive(true);
					m_objFreeStart.SetActive(false);
					m_objDisableStart.SetActive(false);
					m_lbUseTicketCnt.text = string.Format(MBText.competition_enter_actionpoint, MBDesignData.m_CompetitionDesign.game_use_ticket);
				}

				m_dRemainOpenTime = 0f;
				// While open, only the close countdown runs. While closed, only the open countdown
				// runs. The one not in use is set to 0 so its getter returns 0.
				m_dRemainCloseTime = MBDesignData.m_CompetitionDesign.close_remain_timestamp;
			}
			else
			{
				m_objNormalStart.SetActive(false);
				m_objFreeStart.SetActive(false);
				m_objDisableStart.SetActive(true);
				m_objDisableStart_Free.SetActive(MBDesignData.m_CompetitionDesign.game_use_ticket == 0);
				m_objDisableStart_Price.SetActive(MBDesignData.m_CompetitionDesign.game_use_ticket == 0 ? false : true);
				m_dRemainOpenTime = MBDesignData.m_CompetitionDesign.open_remain_timestamp;
				m_dRemainCloseTime = 0f;
			}

			m_objRemainTime.SetActive(!isTodayGameDone);
			
			// The countdown is not started once the day is done. The timer itself also stops at
			// once when both countdowns are 0.
			if(!isTodayGameDone && m_coOpenAndCloseTimer == null)
			{
				m_coOpenAndCloseTimer = StartCoroutine(OpenAndCloseTimer());
			}
		}

		// Item
		m_gridTrophyItem.RemoveAll();
		listTrophyShopItem = MBGlobal.Instance().GetShopItemList(MB_SHOP_TYPE_ITEM.TROPHY);
		List<FMPackageItemHistory> m_listItemHistory = MBGlobal.Instance().mListShopTrophyHistory;
		// Sold-out entries (buy count has reached nBuyLimitCoutn in the trophy history) sort after
		// purchasable ones. Items with no history entry count as purchasable. Otherwise nOrder
		// decides, ascending. Example: x is sold out (limit 1, bought 1) and y has no history, so
		// the comparer returns +1 and x goes after y.
		listTrophyShopItem.Sort((MBShopItem x, MBShopItem y) =>
		{
			if (x != null && y != null)
			{
				FMPackageItemHistory ptX = m_listItemHistory.Find((FMPackageItemHistory a) =>
				{
					return a.nID == x.nID;
				});
				FMPackageItemHistory ptY = m_listItemHistory.Find((FMPackageItemHistory a) =>
				{
					return a.nID == y.nID;
				});

				if (ptX != null && ptY != null)
				{
					if (x.nBuyLimitCoutn <= ptX.nBuyCnt && y.nBuyLimitCoutn > ptY.nBuyCnt)
					{
						return +1;
					}
					else if (x.nBuyLimitCoutn > ptX.nBuyCnt && y.nBuyLimitCoutn <= ptY.nBuyCnt)
					{
						return -1;
					}
					else
					{
						if (x.nOrder > y.nOrder)
							return +1;
						if (x.nOrder < y.nOrder)
							return -1;
						return 0;
					}
				}
				else if (ptX != null && ptY == null)
				{
					if (x.nBuyLimitCoutn <= ptX.nBuyCnt)
					{
						return +1;
					}
					else
					{
						if (x.nOrder > y.nOrder)
							return +1;
						if (x.nOrder < y.nOrder)
							return -1;
						return 0;
					}
				}
				else if (ptX == null && ptY != null)
				{
					if (y.nBuyLimitCoutn <= ptY.nBuyCnt)
					{
						return -1;
					}
					else
					{
						if (x.nOrder > y.nOrder)
							return +1;
						if (x.nOrder < y.nOrder)
							return -1;
						return 0;
					}
				}
				else
				{
					if (x.nOrder > y.nOrder)
						return +1;
					if (x.nOrder < y.nOrder)
						return -1;
					return 0;
				}
			}
			return 0;
		});

		// Up to three items, or four on screens at 0.50 or wider, use fixed buttons. More than
		// that uses the scrolling grid.
		int nStaticCount = 3;
		if (MBCameraScale.AspectRatio <= 0.50f)
		{
			nStaticCount = 4;
		}
		Debug.Log(string.Format("#### Ratio:{0} StaticCount:{1}", MBCameraScale.AspectRatio, nStaticCount));

		if (listTrophyShopItem != null && listTrophyShopItem.Count > 0)
		{
			// Fixed-button path. All slots are hidden first, then one slot per item is shown, and
			// slots are laid out by count. With count at most nStaticCount and not 1, 2 or 3, the
			// last branch handles exactly four items.
			if (listTrophyShopItem.Count <= nStaticCount)
			{
				m_objTrophyScrollView.SetActive(false);
				m_gridTrophyItem.RemoveAll();
				m_objTrophyButtons.SetActive(true);

				for (int i = 0; i < m_listTrophyItemObject.Count; i++)
				{
					m_listTrophyItemObject[i].gameObject.SetActive(false);
				}

				for (int i = 0; i < listTrophyShopItem.Count; i++)
				{
					if (m_listTrophyItemObject.Count <= i) continue;

					m_listTrophyItemObject[i].gameObject.SetActive(true);
					m_listTrophyItemObject[i].SetData(listTrophyShopItem[i]);
				}

				//! 3 : -370, 0, 370
				//! 2 : -185, 185
				//! 4 : -495, -165, 165, 495
				//! 1 : 0
				if (listTrophyShopItem.Count == 2)
				{
					m_listTrophyItemObject[0].transform.localPosition = new Vector3(-185f, 0f, 0f);
					m_listTrophyItemObject[1].transform.localPosition = new Vector3(185f, 0f, 0f);
				}
				else if (listTrophyShopItem.Count == 1)
				{
					m_listTrophyItemObject[0].transform.localPosition = new Vector3(0f, 0f, 0f);
				}
				else if (listTrophyShopItem.Count == 3)
				{
					m_listTrophyItemObject[0].transform.localPosition = new Vector3(-370, 0, 0);
					m_listTrophyItemObject[1].transform.localPosition = new Vector3(0, 0, 0);
					m_listTrophyItemObject[2].transform.localPosition = new Vector3(370, 0, 0);
				}
				else
				{
					m_listTrophyItemObject[0].transform.localPosition = new Vector3(-495, 0, 0);
					m_listTrophyItemObject[1].transform.localPosition = new Vector3(-165, 0, 0);
					m_listTrophyItemObject[2].transform.localPosition = new Vector3(165, 0, 0);
					m_listTrophyItemObject[3].transform.localPosition = new Vector3(495, 0, 0);
				}
			}
			else
			{
				m_objTrophyScrollView.SetActive(true);
				m_objTrophyButtons.SetActive(false);

				// Grid path. One element per item is inserted. OnElementUpdateGridTrophyShop fills
				// each one from listTrophyShopItem by index.
				for (int i = 0; i < listTrophyShopItem.Count; i++)
				{
					m_gridTrophyItem.InsertObject(i, 0, true);
				}

				m_gridTrophyItem.resetPosAll();
				m_gridTrophyItem.ScrollView.enabled = (listTrophyShopItem.Count >= nStaticCount);
				m_gridTrophyItem.OnElementUpdate = OnElementUpdateGridTrophyShop;
			}
		}

		MBUtil.SetTextLabel(m_lbNotice.gameObject, string.Format(MBText.competition_shop_text, MBGlobal.Instance().m_strTrophyShopRefreshUi));

		if(m_coTrophyShopTimer == null)
		{
			m_coTrophyShopTimer = StartCoroutine(TrophyShopTimer());
		}
	}

	/// <summary>
	/// After a TCP error, hides the matching popup (which also refreshes tickets through UpdateUI),
	/// refetches the competition design from the server, and rebuilds the screen.
	/// </summary>
	public void RecvTCP_Error()
	{
		this.SetTcpConnectView(false);
		StartCoroutine(RefreshCompetition());
	}

	private IEnumerator RefreshCompetition()
	{
		yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCompetitionDesign());
		
		SetData();
	}

	/// <summary>
	/// Waits until the trophy shop refresh time has passed, plus one extra second. It then
	/// refetches the competition design and the trophy shop list. Only a successful shop reply
	/// clears the handle and calls SetData, so after a failed reply no new timer starts until
	/// OnApplicationPause clears the handle on resume.
	/// </summary>
	private IEnumerator TrophyShopTimer()
	{
		// Refresh 시간이 되면 기간이 경과되었으므로 홀딩
		if(GetRefreshCooltime() <= 0)
		{
			m_coTrophyShopTimer = null;
			yield break;
		}
		
		// 시간이 지나갈때 까지 홀딩
		while (GetRefreshCooltime() > 0)
		{
			yield return new WaitForSecondsRealtime(1.0f);
		}
		
		// 잘못된~! 하는 경우가 있어 조금더 기다리고~!
		yield return new WaitForSeconds(1.0f);
	
		NetResponse shopResult = new NetResponse();
		shopResult.onDone = delegate(NetResponse obj)
		{
			if(obj.isSuccess())
			{
				m_coTrophyShopTimer = null;
				SetData();
			}
		};

		// 데이터를 읽어 리프레쉬!
		yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCompetitionDesign());
		yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncShopInfo(MB_SHOP_POSITION.TROPHY_SHOP, shopResult));
	}

	/// <summary>
	/// Seconds until the trophy shop refreshes: the server's refresh delay minus the time elapsed
	/// since it was received, floored at 0 and truncated. Example: a delay of 3600 with 100.7 s
	/// elapsed gives 3499. A stored delay of 0 means no refresh is scheduled.
	/// </summary>
	private int GetRefreshCooltime()
	{
		if (MBGlobal.Instance().m_dTrophyShopRefreshTime == 0)
		{
			return 0;
		}

		var subTime = MBUtil.ToDateTimeFromNow() - MBGlobal.Instance().m_dTrophyShopRecvTime;
		float num = (int)Mathf.Max(0f, (float)(MBGlobal.Instance().m_dTrophyShopRefreshTime - subTime.TotalSeconds));
		return (int)num;
	}

	// 대회/휴식 타이머
	private IEnumerator OpenAndCloseTimer()
	{
		// 대회 휴식 타이머가 두개 모두 작동하지 않으면 홀딩
		if(GetOpenCooltime() <= 0 && GetCloseCooltime() <= 0)
		{
			m_objRemainTime.SetActive(false);
			m_coOpenAndCloseTimer = null;
			yield break;
		}

		// 운영시간 오픈까지 라벨 갱신
		while (GetOpenCooltime() > 0)
		{
			m_lbDisableTime.text = GetCooltimeString();
			yield return new WaitForSecondsRealtime(1.0f);
		}

		// ㄴ 여러가지 이유로 인해 다른개 - 동시 구동일 경우 홀딩 유지
		while (GetCloseCooltime() > 0)
		{
			yield return new WaitForSecondsRealtime(1.0f);
		}

		// ㄴ 상위 둘이 <= 0 이 됐을 경우에 갱신 시도!
		m_lbDisableTime.text = GetCooltimeString();

		// Both loops above end only when both getters return 0, so this refresh always runs. The
		// handle is cleared before SetData so that SetData can start a new timer.
		if(GetOpenCooltime() <= 0 || GetCloseCooltime() <= 0)
		{
			yield return new WaitForSeconds(1.0f);
		
			yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCompetitionDesign());
			m_coOpenAndCloseTimer = null;
			SetData();
			yield break;
		}
	}

	/// <summary>
	/// Close countdown in whole seconds, derived from the server value and the time since
	/// m_CompetitionDesign.m_receiveTime, like GetRefreshCooltime.
	/// </summary>
	private int GetCloseCooltime()
	{
		if(m_dRemainCloseTime == 0)
		{
			return 0;
		}

		var subTime			= MBUtil.ToDateTimeFromNow() - MBDesignData.m_CompetitionDesign.m_receiveTime;
		float num			= (int)Mathf.Max(0f, (float)(m_dRemainCloseTime - subTime.TotalSeconds));
		return (int)num;
	}

	/// <summary>
	/// Open countdown in whole seconds. It uses the same receive time as the close countdown.
	/// </summary>
	private int GetOpenCooltime()
	{
		if(m_dRemainOpenTime == 0)
		{
			return 0;
		}

		var subTime			= MBUtil.ToDateTimeFromNow() - MBDesignData.m_CompetitionDesign.m_receiveTime;
		float num			= (int)Mathf.Max(0f, (float)(m_dRemainOpenTime - subTime.TotalSeconds));
		return (int)num;
	}

	// 텍스트는 오픈타임 기준
	private string GetCooltimeString()
	{
		int num				= GetOpenCooltime();
		var hour			= (num / 3600);
		var minute			= ((num % 3600) / 60);
		if (num >= 3600)
		{
			return string.Format(MBText.button_recovery_time_sale1, hour, minute);
		}
		else if (num >= 60)
		{
			return string.Format(MBText.button_recovery_time_sale2, minute);
		}
		else
		{
			return string.Format(MBText.button_recovery_time_sale3, num % 60);
		}
	}

	private IEnumerator OnMyInfomation()
	{
		// The waiting overlay stays up until the rank request leaves the READY state and the
		// labels are filled. PopWaiting at the end closes it.
		MBGlobal.Instance().m_MainFrame.PushWaiting();

		LeaderBoardForKakao.GetMyRanking(
			MBUserInfo.Instance,
			LeaderBoardForKakao.kakao_leaderboard_id_challenge);

		while (LeaderBoardForKakao.LoadMyRankState == LeaderBoardForKakao.EInfoState.READY)
		{
			yield return null;
		}

		m_lbNickName.text = MBUserInfo.Instance.strNickname;

		float winRate = 0f;

		bool isNoPlay = false;

		// Win rate comes from win and defeat. No games gives 0% with a half-filled gauge and the
		// no-play look. Wins without losses give 100%. Otherwise, for example, 3 wins and 1 defeat
		// give 3 / 4 * 100 = 75% and a 0.75 fill.
		if (MBDesignData.m_CompetitionDesign.defeat == 0)
		{
			if (MBDesignData.m_CompetitionDesign.win == 0)
			{
				winRate = 0f;
				m_sprWinRate.fillAmount = 0.5f;
				isNoPlay = true;
			}
			else
			{
				winRate = 100f;
				m_sprWinRate.fillAmount = 1f;
			}
		}
		else
		{
			var winCount		= Convert.ToSingle(MBDesignData.m_CompetitionDesign.defeat + MBDesignData.m_CompetitionDesign.win);
			winRate				= (Convert.ToSingle(MBDesignData.m_CompetitionDesign.win) / winCount) * 100f;
			m_sprWinRate.fillAmount = winRate / 100f;
		}

		long rank				= MBUserInfo.Instance.nChallengeGlobalRankingCurrent;
		string strRank	        = string.Empty;
		// Rank text is built only when the total ranker count is known. Ranks up to 100 show the
		// place; lower ranks show an integer percentage, floored at 1. Example: rank 250 of 10000
		// gives 2500 / 10000 = 2%, while rank 150 of 100000 gives 0, which is raised to 1.
		if (LeaderBoardForKakao.rankTotalCnt_Challenge > 0)
		{
			if (rank > 100)
			{
				int percent = (int)((rank * 100) / LeaderBoardForKakao.rankTotalCnt_Challenge);

				if (percent < 1)
				{
					percent = 1;
				}

				strRank     = string.Format(MBText.competition_ranking_percentage, percent);
			}
			else
			{
				strRank     = string.Format(MBText.competition_ranking_top, rank);
			}
		}
        
		if(isNoPlay)
		{
			MBUtil.SetTextMultiLabel(m_lbCompetitionPercentage.gameObject, string.Empty);
		}
		else
		{
			MBUtil.SetTextMultiLabel(m_lbCompetitionPercentage.gameObject, strRank);
		}
		
		if(isNoPlay) // nodata
		{
			m_lbCompetitionPoint.text = string.Format(MBText.competition_winpoint, MBDesignData.m_CompetitionDesign.win_point);
			MBWidgetUtil.SetColor(m_lbCompetitionPoint.gameObject, new Color(0.32156864f, 0.61960787f, 0.87058824f));
			m_lbCompetitionPoint.effectStyle = UILabel.Effect.None;
			m_lbCompetitionWinLose.text = MBText.competition_play_none;
			MBWidgetUtil.SetColor(m_lbCompetitionWinLose.gameObject, new Color(0.32156864f, 0.61960787f, 0.87058824f));
			m_lbCompetitionWinLose.effectStyle = UILabel.Effect.None;
			m_lbCompetitionWinRate.text = "0%";
		}
		else
		{
			m_lbCompetitionPoint.text = string.Format(MBText.competition_winpoint, MBDesignData.m_CompetitionDesign.win_point);
			MBWidgetUtil.SetColor(m_lbCompetitionPoint.gameObject, UnityEngine.Color.white);
			m_lbCompetitionPoint.effectStyle = UILabel.Effect.Outline8;

			m_lbCompetitionWinLose.text = string.Format(MBText.competition_win_lose, MBDesignData.m_CompetitionDesign.win, MBDesignData.m_CompetitionDesign.defeat);
			MBWidgetUtil.SetColor(m_lbCompetitionWinLose.gameObject, UnityEngine.Color.white);
			m_lbCompetitionWinLose.effectStyle = UILabel.Effect.Outline8;

			m_lbCompetitionWinRate.text = string.Format(MBText.competition_percentage, winRate);
		}

		// UpdateUI refreshes tickets, trophies and the shop once the record is shown. It may also
		// open the money refill popup.
		UpdateUI();

		MBGlobal.Instance().m_MainFrame.PopWaiting();
	}

	/// <summary>
	/// Toggles the Top 100 panel. When opening, it moves the panel to layer 10, waits for the
	/// ranker list, sorts it by ascending rank, and inserts one grid row per distinct player ID.
	/// Scrolling is enabled only with more than eight rows.
	/// </summary>
	private IEnumerator OnTop100LeaderBoard()
	{
		if (m_goTop100.activeSelf)
		{
			m_goTop100.SetActive(false);
		}
		else
		{
			m_goTop100.SetActive(true);

			MBUtil.SetLayerIncludeChild(m_goTop100, 10);

			MBTopInfomation.Instance.TopMenuControl(false, false, 0, false, true);

			m_listRankInfo.Clear();

			LeaderBoardForKakao.GetTopRank(LeaderBoardForKakao.kakao_leaderboard_id_challenge);

			while (LeaderBoardForKakao.TopRankers_Challenge == null)
			{
				yield return null;
			}

			m_gridTop100.RemoveAll();

			m_gridTop100.OnElementUpdate = OnElementUpdateGridTop100;

			m_listRankInfo = LeaderBoardForKakao.TopRankers_Challenge;
			m_listRankerPlayerID.Clear();

			if (m_listRankInfo != null)
			{
				// Null entries compare as equal, so they stay wherever the sort leaves them.
				m_listRankInfo.Sort((MBFriendInfo x, MBFriendInfo y) =>
				{
					if (x != null && y != null)
					{
						if (x.nGlobalRankingCurrent == y.nGlobalRankingCurrent)
						{
							return 0;
						}
						else if (x.nGlobalRankingCurrent > y.nGlobalRankingCurrent)
						{
							return +1;
						}
						return -1;
					}
					return 0;
				});

				int nIndex = 0;
				for (int i = 0; i < m_listRankInfo.Count; i++)
				{
					if (!m_listRankerPlayerID.ContainsKey(m_listRankInfo[i].KakaoPlayerID))
					{
						m_listRankerPlayerID.Add(m_listRankInfo[i].KakaoPlayerID, nIndex);
						m_gridTop100.InsertObject(nIndex, 0, true);
						nIndex++;
					}
				}
			}

			m_gridTop100.RefreshScrollElement();
			m_gridTop100.ScrollView.ResetPosition();

			if (m_gridTop100.Elements != null)
			{
				m_gridTop100.ScrollView.enabled = (m_gridTop100.Elements.Count > 8);
			}
		}
	}

	/// <summary>
	/// Fills a Top 100 row. It looks up the player ID whose stored row number equals index, then
	/// finds that player in m_listRankInfo. The row stays unfilled if no ID maps to the index.
	/// </summary>
	public void OnElementUpdateGridTop100(int index, int type, GameObject obj)
	{
		if (m_listRankInfo == null)
		{
			return;
		}

		if (obj == null)
		{
			return;
		}

		if (!obj.activeSelf)
		{
			obj.SetActive(true);
		}

		ElementCompetitionRanker item = obj.GetComponent<ElementCompetitionRanker>();

		if (item == null)
		{
			return;
		}

		string playerID = string.Empty;

		foreach (KeyValuePair<string, int> data in m_listRankerPlayerID)
		{
			if (data.Value == index)
			{
				playerID = data.Key;
				break;
			}
		}

		if (string.IsNullOrEmpty(playerID))
		{
			return;
		}

		for (int i = 0; i < m_listRankInfo.Count; i++)
		{
			if (m_listRankInfo[i].KakaoPlayerID == playerID)
			{
				item.SetData(
					m_listRankInfo[i].nGlobalRankingCurrent,
					m_listRankInfo[i].strNickname,
					m_listRankInfo[i].dGlobalScore.ToString(),
					m_listRankInfo[i].strChallengeWin,
					m_listRankInfo[i].strChallengeDefeat);
				break;
			}
		}
	}

	/// <summary>
	/// Fills an open-time row by walking open_time to the index-th entry, the same order SetData
	/// inserted them in. m_nOpenIdx goes along so the element can compare it with its own idx.
	/// </summary>
	public void OnElementUpdateGridOpenTime(int index, int type, GameObject obj)
	{
		if (obj == null)
		{
			return;
		}

		if (!obj.activeSelf)
		{
			obj.SetActive(true);
		}

		if (MBDesignData.m_CompetitionDesign.open_time != null)
		{
			int nCount = 0;
			foreach (KeyValuePair<int, MBDesignData.CompetitionDesign.OpenTime> data in MBDesignData.m_CompetitionDesign.open_time)
			{
				if (nCount == index)
				{
					ElementCompetitionOpenTime item = obj.GetComponent<ElementCompetitionOpenTime>();
					if (item == null)
					{
						break;
					}
					else
					{
						item.SetData(m_nOpenIdx, data.Value.idx, data.Value.str_starttime, data.Value.str_endtime);
						break;
					}
				}

				nCount++;
			}
		}
	}

	/// <summary>
	/// Fills a trophy grid element from listTrophyShopItem at the same index. The list is reloaded
	/// from MBGlobal unsorted if it is still null, and indices past its end are ignored.
	/// </summary>
	public void OnElementUpdateGridTrophyShop(int index, int type, GameObject obj)
	{
		if (obj == null)
			return;

		var item = obj.GetComponent<ElementCompetitionTrophyItem>();
		if (item == null)
			return;

		if (!obj.activeSelf)
		{
			obj.SetActive(true);
		}

		if (listTrophyShopItem == null)
		{
			listTrophyShopItem = MBGlobal.Instance().GetShopItemList(MB_SHOP_TYPE_ITEM.TROPHY);
		}
		if (listTrophyShopItem != null && listTrophyShopItem.Count > index)
		{
			item.SetData(listTrophyShopItem[index]);
		}
	}

	/// <summary>
	/// The button only closes the panel directly. Opening goes through OnTop100LeaderBoard, which
	/// loads the ranks.
	/// </summary>
	public void OnClickedTop100()
	{
		if (m_goTop100.activeSelf)
		{
			m_goTop100.SetActive(false);
		}
		else
		{
			StartCoroutine(OnTop100LeaderBoard());
		}
	}

	/// <summary>
	/// Both ticket popups are reparented under m_objRoot at unit scale and remembered, so the back
	/// key and UpdateUI can close them. They differ only in the flag passed to the popup.
	/// </summary>
	public void OnClickedBuyTicket()
	{
		var popup = MBUIStateManager.Instance.PushCompetitionBuyTicketPopup(false);
		if (popup != null)
		{
			popup.transform.parent = m_objRoot.transform;
			popup.transform.localScale = Vector3.one;
		}
		m_layerBuyTicket = popup;
	}

	public void OpenBuyTicket()
	{
		var popup = MBUIStateManager.Instance.PushCompetitionBuyTicketPopup(true);
		if (popup != null)
		{
			popup.transform.parent = m_objRoot.transform;
			popup.transform.localScale = Vector3.one;
		}
		m_layerBuyTicket = popup;
	}

	public void OnClickedWinStreak()
	{
		var popup = MBUIStateManager.Instance.PushCompetitionWinStreakPopup();

		if (popup != null)
		{
			popup.transform.parent = m_objRoot.transform;
			popup.transform.localScale = Vector3.one;
		}

		m_layerWinStreak = popup;
	}

	/// <summary>
	/// Finds the trophy item by ID (the last match wins), then checks the buy limit and gold. Only
	/// then does it ask for confirmation. RequestBuyItem repeats both checks, because state can
	/// change while the popup is open. Failing either check shows a one-button message instead.
	/// </summary>
	public void OnClickedBuyTrophyItem(int id)
	{
		MBShopItem shopItem = null;
		if (listTrophyShopItem == null)
		{
			listTrophyShopItem = MBGlobal.Instance().GetShopItemList(MB_SHOP_TYPE_ITEM.TROPHY);
		}

		for (int i = 0; i < listTrophyShopItem.Count; i++)
		{
			if (listTrophyShopItem[i].nID == id)
			{
				shopItem = listTrophyShopItem[i];
			}
		}


		if (shopItem != null)
		{
			if (isPossibleItemBuy(shopItem))       // 구매가능
			{
				if (MBUtil.CheckForBuyV3(shopItem.eTypePrice, shopItem.nPrice))
				{
					string strItemName = shopItem.sName.Replace("\n", string.Empty);
					MBBasicBtn2Popup popup = MBUIStateManager.Instance.PushPopupBasic2Btn(string.Empty,
						string.Format(MBText.competition_shop_buy_text, strItemName, shopItem.nPrice),
						MBText.button_Confirm, MBText.button_Cancel,
						true, true);
					popup.m_onBtn0 = () =>
					{
						RequestBuyItem(shopItem);
					};
				}
				else      // 금액 부족
				{
					MBUIStateManager.Instance.PushPopupBasic1Btn(string.Empty,
						MBText.competition_shop_buy_fail_text, MBText.button_Confirm, 2, 34, false, true, false);
				}
			}
			else        // 구매 불가능
			{
				MBUIStateManager.Instance.PushPopupBasic1Btn(string.Empty,
					MBText.competition_shop_buy_fail_none, MBText.button_Confirm, 2, 34, false, true, false);
			}
		}
	}

	/// <summary>
	/// Sends the purchase when the limit and price checks still pass. On success it merges the
	/// returned history into MBGlobal, grants the returned items, and refreshes the UI. A shop
	/// renew error reloads the shop and rebuilds only the shop section.
	/// </summary>
	private void RequestBuyItem(MBShopItem shopItem)
	{
		if (isPossibleItemBuy(shopItem))        // 구매가능
		{
			BuyItemResponse serverResult = new BuyItemResponse();
			serverResult.onDone = delegate (NetResponse result)
			{
				if (result.isSuccess())
				{
					MBSoundManager.Instance().PlayOneShot("buy_item", 1f);
					if (shopItem.isTrophyShopItem)
					{
						// Only the history entry for the bought item is applied. A matching entry
						// already in the list gets its time and count updated in place, and the
						// isNew flag is set. While the flag stays false, the entry is appended.
						for (int i = 0; i < result.retdata["user_history"].Count; i++)
						{
							SimpleJSON.JSONNode ItemData = result.retdata["user_history"][i];
							FMPackageItemHistory history = new FMPackageItemHistory(ItemData);

							if (history.nID == shopItem.nID)
							{
								bool isNew = false;
								for (int j = 0; j < MBGlobal.Instance().mListShopTrophyHistory.Count; j++)
								{
									if (MBGlobal.Instance().mListShopTrophyHistory[j].nID == history.nID)
									{
										MBGlobal.Instance().mListShopTrophyHistory[j].lAddTime = history.lAddTime;
										MBGlobal.Instance().mListShopTrophyHistory[j].nBuyCnt = history.nBuyCnt;
										isNew = true;
									}
								}

								if (!isNew)
								{
									MBGlobal.Instance().mListShopTrophyHistory.Add(history);
								}
							}
						}


						// Each granted item with send_mail 0 is credited at once. With send_mail 1
						// it went to the mailbox, so only the mail count is refreshed.
						if (null != result.retdata["excute_item"] && result.retdata["excute_item"].Count > 0)
						{
							for (int i = 0; i < result.retdata["excute_item"].Count; i++)
							{
								SimpleJSON.JSONNode ItemData = result.retdata["excute_item"][i];
								if (ItemData["send_mail"].AsInt == 0)
								{
									MBUserInfo.Instance.SetAmount((MB_SHOP_TYPE_ITEM)ItemData["item_type"].AsInt, ItemData["item_amount"].AsDouble);
								}
								else if (ItemData["send_mail"].AsInt == 1)
								{
									MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncTotalMailCount());
								}
							}
						}
					}
					UpdateUI();
				}
				else if (result.retcode == (int)MB_HTTP_ERROR_CODE.PackageItemShopRenewError ||
					   result.retcode == (int)MB_HTTP_ERROR_CODE.Bug_Player_Buy_refash_shop)
				{
					NetResponse serverResult2 = new NetResponse();
					serverResult2.onDone = (NetResponse obj) =>
					{
						SetData(false);
					};

					// Passing SetData(false) rebuilds the shop from the reloaded list but leaves
					// the record and timers alone.
					StartCoroutine(MBNetworkHTTP.Instance().RequestFuncShopInfo(MB_SHOP_POSITION.TROPHY_SHOP, serverResult2, false));
				}

				if (result.isSuccess())
				{
					string strItemName = shopItem.sName.Replace("\n", string.Empty);
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, result.isSuccess() ?
						string.Format(MBText.competition_shop_buy_success_new, strItemName) : string.Format(MBText.competition_shop_buy_fail_new, strItemName), true);
				}
			};

			if (MBUtil.CheckForBuyV3(shopItem.eTypePrice, shopItem.nPrice))
			{
				MBNetworkHTTP.Instance().StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuyItem(shopItem, serverResult));
			}
			else // 금액 부족
			{
				MBUIStateManager.Instance.PushPopupBasic1Btn(string.Empty,
					MBText.competition_shop_buy_fail_text, MBText.button_Confirm, 2, 34, false, true, false);
			}
		}
		else        // 구매 불가능
		{
			MBUIStateManager.Instance.PushPopupBasic1Btn(string.Empty,
				MBText.competition_shop_buy_fail_none, MBText.button_Confirm, 2, 34, false, true, false);
		}
	}

	/// <summary>
	/// nBuyType 0 means no limit. Otherwise the item is buyable while the count in the trophy
	/// history (0 if there is no entry) is below nBuyLimitCoutn. Example: limit 3 with 3 bought
	/// returns false. Null returns false.
	/// </summary>
	private bool isPossibleItemBuy(MBShopItem item)
	{
		if (item == null)
		{
			return false;
		}

		List<FMPackageItemHistory> m_listItemHistory = MBGlobal.Instance().mListShopTrophyHistory;

		int nBuyType = item.nBuyType;
		int nMaxBuyCount = item.nBuyLimitCoutn;
		int nCurrentBuyCount = 0;

		if (nBuyType == 0)
		{
			return true;
		}

		// 각각을 체크
		for (int i = 0; i < m_listItemHistory.Count; i++)
		{
			if (m_listItemHistory[i].nID == item.nID)
			{
				nCurrentBuyCount = m_listItemHistory[i].nBuyCnt;
			}
		}

		return (nCurrentBuyCount >= nMaxBuyCount) ? false : true;
	}

	public void UpdateUI()
	{
		m_lbTicket.text = string.Format(MBText.competition_actionpoint, MBDesignData.m_CompetitionDesign.challenge_ticket, MBDesignData.m_CompetitionDesign.max_ticket);

		// The ticket purchase button is swapped for its off version once tickets reach the
		// maximum.
		if (MBDesignData.m_CompetitionDesign.challenge_ticket >= MBDesignData.m_CompetitionDesign.max_ticket)
		{
			m_goTicketBtn.SetActive(false);
			m_goTicketBtn_Off.SetActive(true);
		}
		else
		{
			m_goTicketBtn.SetActive(true);
			m_goTicketBtn_Off.SetActive(false);
		}

		m_lbTrophy.text = string.Format(MBText.competition_battlepoint, MBDesignData.m_CompetitionDesign.trophy, MBDesignData.m_CompetitionDesign.max_trophy);

		m_gridTrophyItem.RefreshScrollElement();

		// 리스트 업데이트(상점)
		for (int i = 0; i < listTrophyShopItem.Count; i++)
		{
			if (m_listTrophyItemObject.Count <= i) continue;

			if (m_listTrophyItemObject[i].gameObject.activeInHierarchy)
			{
				m_listTrophyItemObject[i].SetData(listTrophyShopItem[i]);
			}
		}

		// Offers a game-money refill when charges remain and the charge amount exceeds the
		// player's game money plus safe money. The tutorial must be finished and the refill popup
		// not already viewed. Example: max 3 charges with 1 used leaves 2. A charge of 1000
		// against 600 + 300 = 900 opens the refill popup and closes any open ticket popup first. A
		// charge total of 0 falls back to the basic quantity.
		int nChargeableCnt = MBDesignData.refillMoneyResetData.game_money_max_charge_cnt - MBUserInfo.Instance.nGame_Money_Charge_Cnt;
		if (nChargeableCnt > 0)
		{
			double charge_quantity = MBDesignData.refillMoneyResetData.game_money_charge_total;
			if (charge_quantity == 0)
			{
				charge_quantity = MBDesignData.refillMoneyResetData.game_money_basic_charge_quantity;
			}

			if (charge_quantity > MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money && 
				FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Max &&
				!MBGlobal.Instance().bViewRefillPopup)
			{
				if (m_layerBuyTicket != null && m_layerBuyTicket.gameObject.activeInHierarchy)
				{
					m_layerBuyTicket.CloseStart();
				}

				MBTopInfomation.Instance.onClickedRefillMoney();
			}
		}
	}

	/// <summary>
	/// Plays the start animation on the normal start button, then calls complet one second later.
	/// </summary>
	public void ReceiveGameStart(Action complet)
	{
		m_objNormalStart.GetComponent<UIPlayAnimation>().animator.enabled = true;
		m_objNormalStart.GetComponent<UIPlayAnimation>().animator.Play("GameStart_default_ani");

		MBGlobal.Instance().DelayFunc(cbFunc: delegate
		{
			complet();
		}, delay: 1.0f);
	}

	/// <summary>
	/// Asks the HTTP server for a single-play room. While it answers "no room", a new request goes
	/// out after each reply, with a 1 s pause. Once a retry reply arrives and the count is past 3,
	/// the search ends as a failure. A request pending longer than JOINROOM_PACKEY_DELAY seconds is
	/// stopped, and bStopCoroutine makes its late reply be ignored. An existing last game restarts
	/// the app; a found room opens the TCP connection after 1.5 s.
	/// </summary>
	public IEnumerator ReceiveServerInfo()
	{
		if (MBNetworkTcpManager.Instance().IsConnected())
		{
			MBNetworkTcpManager.Instance().Disconnect();
		}

		MBGlobal.Instance().IsSpeed = false;

		bool bHaveLastGame = false;
		bool bNoHaveRoom = false;
		bool bFindRoomFail = false;
		bool bRetry = false;

		int nRetryCnt = 0;
		int nTcpType = (int)MB_SERVER_INFO_RESULT.FAIL;

		yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncRoomServerInfo(MB_TYPE_PLAY.SINGLE, Scene011MakeRoom.TYPE_PLAYER.TWO, MB_TYPE_CHANNEL.BEGINNER,
			new NetResponse(delegate(NetResponse result)
			{
				if (result.isSuccess())
				{
					if (result.retdata["tcp_type"] != null)
					{
						nTcpType = result.retdata["tcp_type"].AsInt;
					}

					if (nTcpType == (int)MB_SERVER_INFO_RESULT.EXISTLASTROOM)
					{
						bHaveLastGame = true;
					}
					else
					{
						bHaveLastGame = false;
					}

					if (nTcpType == (int)MB_SERVER_INFO_RESULT.ROOM_NO)
					{
						bNoHaveRoom = true;
					}
					else
					{
						bNoHaveRoom = false;
					}
				}
				else
				{
					bNoHaveRoom = false;
					bFindRoomFail = true;
					Debug.LogError("ServerInfo Receive Fail");
				}
			}
			)));

		Coroutine co_serverInfo = null;
		bool bStopCoroutine = false;
		long WebStartTime = System.DateTime.Now.Ticks;
		// bRetry is true while a retry request is in flight. The else branch then watches the
		// timeout.
		while (bNoHaveRoom)
		{
			if (!bRetry)
			{
				bRetry = true;
				co_serverInfo = StartCoroutine(MBNetworkHTTP.Instance().RequestFuncRoomServerInfo(MB_TYPE_PLAY.SINGLE, Scene011MakeRoom.TYPE_PLAYER.TWO, MB_TYPE_CHANNEL.BEGINNER,
							new NetResponse(delegate(NetResponse result2)
							{
								if (bStopCoroutine == false)
								{
									if (result2.isSuccess())
									{
										nTcpType = result2.retdata["tcp_type"].AsInt;

										if (nTcpType == (int)MB_SERVER_INFO_RESULT.EXISTLASTROOM)
										{
											bHaveLastGame = true;
										}
										else
										{
											bHaveLastGame = false;
										}

										if (nTcpType == (int)MB_SERVER_INFO_RESULT.ROOM_NO)
										{
											bNoHaveRoom = true;
										}
										else
										{
											bNoHaveRoom = false;
										}

										// nRetryCnt counts retry replies. The fourth ends the loop
										// as a failure. WebStartTime is reset so the timeout
										// counts from the latest reply.
										nRetryCnt++;

										WebStartTime = System.DateTime.Now.Ticks;
										if (nRetryCnt > 3)//재시도는 2번이에용~ 3번째는 체크용!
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
							}
							)));
					if (bNoHaveRoom)
					{
						yield return new WaitForSeconds(1);
					}
					}
			else
			{
				// DateTime ticks are 100 ns, so multiplying by 10,000,000 converts the delay
				// constant from seconds to ticks.
				if (((System.DateTime.Now.Ticks) - WebStartTime) > (MBConst.JOINROOM_PACKEY_DELAY * 10000000))//약5초간 지연시
				{
					bNoHaveRoom = false;
					bHaveLastGame = false;
					bFindRoomFail = true;
					if (co_serverInfo != null && !bStopCoroutine)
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
		}

		// A pending last game restarts the app, unless the title scene is already current.
		if (bHaveLastGame)
		{
			MBGlobal.Instance().m_MainFrame.SetBackTouch(false);

			if (MBSceneManager.Instance().GetCurrentScene() != MB_SCENE._002_TITLE)
			{
				MBUtil.RestartGame();
			}
		}

		if (bFindRoomFail)
		{
			MBGlobal.Instance().m_MainFrame.SetBackTouch(false);
			var popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_error_no_room, MBText.popup_error_no_room, 2, 34, false, false, false);
		}
		else
		{
			// Reaching here with no failure means a room was found. The matching popup is shown
			// (not on reconnect), and after 1.5 s the TCP connection opens, unless a pause set
			// bWebMatchCancel in the meantime.
			if (!bHaveLastGame && !bNoHaveRoom)
			{
				if (!IsReConnect)
				{
					SetTcpConnectView(true);
				}

				MBGlobal.Instance().DelayFunc(cbFunc: delegate
				{
					if(!bWebMatchCancel)
					{
						MBSoundManager.Instance().PlayOneEffect("match_start", false, null, 1f);
						MBNetworkTcpManager.Instance().Connection();
					}

				}, delay: 1.5f);
			}
			else
			{
				MBGlobal.Instance().m_MainFrame.SetBackTouch(false);
				var popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_error_no_room, MBText.popup_error_no_room, 2, 34, false, false, false);
			}
		}
	}

	/// <summary>
	/// A fresh match resets the global connect count to 1 before the room search starts.
	/// </summary>
	public void SetRoomServerInfo()
	{
		MBGlobal.Instance().CompetitonConnectCnt = 1;
		StartCoroutine(ReceiveServerInfo());
	}

	public void SetEstimatedTime(int nSec)
	{
		if (m_comPetitionMatch != null && IsReConnect == false)
		{
			m_comPetitionMatch.SetEstimatedTime(nSec);
		}
	}

	/// <summary>
	/// Reconnect reruns the room search with IsReConnect set, so the matching popup is not re-shown
	/// and estimated-time updates are ignored.
	/// </summary>
	public void SetReconnect()
	{
		IsReConnect = true;
		StartCoroutine(ReceiveServerInfo());
	}

	/// <summary>
	/// Showing sets IsConnecting, which blocks the back key. It pushes the match popup once,
	/// parents it under m_objRoot, and resets it to the Connect state. Hiding clears the flag,
	/// stops and closes the popup, and refreshes the UI. The popup reference is kept, so the next
	/// show reuses it through Init. The main frame's back-touch state follows bVisible either way.
	/// </summary>
	public void SetTcpConnectView(bool bVisible)
	{
		if (bVisible)
		{
			bConnect = true;
			if (m_comPetitionMatch == null)
			{
				m_comPetitionMatch = MBUIStateManager.Instance.PushCompetitionMatchPopup();
				if (m_comPetitionMatch != null)
				{
					m_comPetitionMatch.transform.parent = m_objRoot.transform;
					m_comPetitionMatch.transform.localScale = Vector3.one;
				}
			}

			if (m_comPetitionMatch != null)
			{
				m_comPetitionMatch.Init();
				m_comPetitionMatch.SetState(FMCompetitionMatch.FM_NetWorkState.Connect);
			}
		}
		else
		{
			bConnect = false;
			if (m_comPetitionMatch != null)
			{
				m_comPetitionMatch.StopCorutin();
				m_comPetitionMatch.CloseStart();
			}

			UpdateUI();
		}

		if (MBGlobal.Instance().m_MainFrame != null)
		{
			MBGlobal.Instance().m_MainFrame.SetBackTouch(bVisible);
		}
	}

	public void OnClickedGameStart()
	{
		// Starts only with enough tickets; a free game (cost 0) always passes. Otherwise the
		// ticket popup opens. For example, 0 tickets against a cost of 1 opens it.
		// IsCompetitionJoinRoom is cleared right after the room search coroutine has sent its
		// first request.
		if (MBDesignData.m_CompetitionDesign.challenge_ticket >= MBDesignData.m_CompetitionDesign.game_use_ticket)
		{
			IsReConnect = false;
			bWebMatchCancel = false;
			Debug.Log("Scene030Competition - GameStart!");
			MBGlobal.Instance().IsCompetition = true;
			this.SetRoomServerInfo();
			MBGlobal.Instance().IsCompetitionJoinRoom = false;
		}
		else
		{
			this.OpenBuyTicket();
		}
	}

	public void OnClickedGameStartOff()
	{
		if (isTodayGameDone)
		{
			MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.competition_time_end_text, true);
		}
	}

	// 대기실에서 아이템 무료 구매 일때 보석 비용을 0 으로 만듬
	public void RecvRoomItemFree(bool IsFree)
	{
		IsRoomItemFree = IsFree;
		UpdateRoomItemButton();
	}

	// 대기실에서 랜덤 아이템 구매 결과
	// nItemID == 게임 중 아이템 구매 종류
	// nRandom == 구매 결과 아이템 넘버
	// bIsBuy == 실제 구매 여부
	// bResult == 처리 결과 성공 : true
	// bFree == 이번 구매가 무료인지 여부 결과 무료 : true
	public void RecvResultRoomBuyItem(int nItemID, int nRandom, bool bIsBuy, bool bResult, bool bFree)
	{
		if (!bResult)
		{
			UpdateRoomItemButton();
			return;
		}

		// Maps the bought item ID to a shop list slot from its last digit: an ID ending in 5 gives
		// 4, the first draw; one ending in 9 gives 8, the reroll. A reroll counts only with a
		// nonzero result. Any other ID just refreshes the button.
		int nInGameItemIndex = nItemID % 10 - 1;

		if (bIsBuy)
		{
			if (nInGameItemIndex == 4 || (nInGameItemIndex == 8 && 0 < nRandom))
			{
				m_uiRoomItemButton.m_animItemCard.enabled = true;
				m_uiRoomItemButton.m_animItemCard.Play("randomItem");
				SetItemCardFlipEffect();

				m_uiRoomItemButton.m_eButtonState = WAIT_ROOM_ITEM_BTN_STATE.eClose;
				StartCoroutine(FlippingRandomItemButton(nRandom));
				MBSoundManager.Instance().PlayOneShot("buy_item", 1f);
				
				if (bFree)
				{
					IsRoomItemFree = false;

					if (m_uiRoomItemButton.m_tweenScale != null)
					{
						m_uiRoomItemButton.m_tweenScale.enabled = false;
					}
				}
				else
				{
					// Paid purchases deduct the price locally here. Free ones instead clear the
					// free flag and stop the button tween.
					MBUserInfo.Instance.PayCost(m_uiRoomItemButton.m_shopItemInfo.eTypePrice, m_uiRoomItemButton.m_shopItemInfo.dPrice);
				}

				m_objTutorialEffectForItem.SetActive(false);

				// 리롤은 대기실 내에서만 유지됩니다. 
				if (m_repurchaseItem != null)
				{
					m_repurchaseItem.IsSettingUI = true;
					m_repurchaseItem.byRepurchaseItem = (byte)nRandom;
				}
			}
			else
			{
				UpdateRoomItemButton();
			}
		}
		else
		{
			UpdateRoomItemButton();
		}
	}

	// 리롤 설정
	// 서버 패킷 해석
	public void RecvRoomItemRepurchase(byte byRandomBuffItemNumber)
	{
		// Entry point for the stored random item number. SetData calls it with
		// m_nRandomItem_InGame.
		SettingRoomItemRepurchase(byRandomBuffItemNumber);
	}

	// 재구매 셋팅
	// 랜덤 번호가 "0" 일경우 구매버튼 활성화
	// 아닐경우 재구매 연출
	public void SettingRoomItemRepurchase(byte byRandomBuffItemNumber)
	{
		if (null == m_repurchaseItem)
		{
			m_repurchaseItem = new WaitRoomRepurchase();
		}

		m_repurchaseItem.IsSettingUI = true;
		m_repurchaseItem.byRepurchaseItem = byRandomBuffItemNumber;

		// A nonzero number replays the card flip for the drawn item, with the price switched to
		// the reroll entry (slot 8) when rerolling is allowed. 0 simply shows the purchase button
		// in its initial state.
		if (0 != m_repurchaseItem.byRepurchaseItem)
		{
			if (IsRepeatBuyItem)
			{
				List<MBShopItem> itemList = MBGlobal.Instance().GetShopItemList(MB_SHOP_TYPE_ITEM.INGAME_ITEM);

				m_uiRoomItemButton.m_shopItemInfo = itemList[8];
			}

			StartCoroutine(SetBuyRandomItemEff(byRandomBuffItemNumber));
		}
		else
		{
			m_uiRoomItemButton.m_btnPurchase.gameObject.SetActive(true);
		}
	}

	// 카드 넘기는 연출
	private IEnumerator SetBuyRandomItemEff(byte byRandomBuffItemNumber)
	{
		float fStartTime = Time.time;
		m_uiRoomItemButton.m_animItemCard.enabled = true;
		m_uiRoomItemButton.m_eButtonState = WAIT_ROOM_ITEM_BTN_STATE.eClose;

		while (!m_uiRoomItemButton.m_animItemCard.gameObject.activeInHierarchy)
		{
			yield return null;
		}

		float fGap = Time.time - fStartTime;
		if ((0.5f > fGap) && (false == isFirstInWaitRoom))
		{
			yield return new WaitForSeconds(0.5f - fGap);
		}

		isFirstInWaitRoom = false;

		m_uiRoomItemButton.m_animItemCard.Play("randomItem");
		SetItemCardFlipEffect();
		StartCoroutine(FlippingRandomItemButton(byRandomBuffItemNumber));
		MBSoundManager.Instance().PlayOneShot("buy_item", 1f);
	}

	// 카드 넘기는 이펙트
	private IEnumerator FlippingRandomItemButton(int nRandom)
	{
		// 0123-필터용 0123-목장 0123-곰인형 0123-간판 쓰기 수정
		MBSkillData data = MBSkillData.GetBuildingSkillByID(nRandom + 1000);

		if (data != null && m_uiRoomItemButton.m_sprItem != null)
		{
			m_uiRoomItemButton.m_sprItem.spriteName = data.strImg;

			if (m_lbItemDesc != null)
			{
				m_lbItemDesc.text = data.strInfo;
			}
		}

		GameObject obj = MBUtil.LoadPrefabOrigTransform(string.Format("{0}/buildingcard123", MBResConst.effects_common),
			m_uiRoomItemButton.m_objItemAnim, true, 1);
		obj.transform.rotation = new Quaternion(0.0f, -90.0f, 0.0f, 0.0f);
		obj.transform.localScale = Vector3.one * 400.0f;

		yield return new WaitForSeconds(0.35f);

		m_uiRoomItemButton.m_btnPurchase.gameObject.SetActive(true);

		if (nRandom > 0)
		{
			m_uiRoomItemButton.m_eButtonState = WAIT_ROOM_ITEM_BTN_STATE.eGotit;
			if (IsRepeatBuyItem)
			{
				List<MBShopItem> itemList = MBGlobal.Instance().GetShopItemList(MB_SHOP_TYPE_ITEM.INGAME_ITEM);

				// 에피소드 행운보상으로 행운 부여시 해당 아이템의 value 값이 -1주어져 일반 32774 도 리롤 비용이 180이였다.
				// 32774 의 item_value 를 2로 변경하면서 서버에서 item_value 가 1 이상인것만 MBShopItem으로 바뀌도록 수정
				// itemList[8]은 32775 의 MBShopItem
				m_uiRoomItemButton.m_shopItemInfo = itemList[8];
			}
			else
			{
				m_uiRoomItemButton.m_objDiableButton.SetActive(true);
			}
	
			if (FMMenuTutorialData.Instance().GetTutorialStep() == FM_Main_Tuto_Step.Ready)
			{
				m_uiRoomItemButton.m_objDiableButton.SetActive(true);
			}
		}
		else
		{
			m_uiRoomItemButton.m_eButtonState = WAIT_ROOM_ITEM_BTN_STATE.eOpen;
			m_uiRoomItemButton.m_objDiableButton.SetActive(false);
		}

		UpdateRoomItemButton();
	}

	/// <summary>
	/// Sets the label, price and enabled state. The price is red when the item is not free and
	/// costs more than current gold; for example, 180 against 100 gold. Otherwise it is white with
	/// the saved outline. The label reads "buy repeat" only when rerolling is allowed and the state
	/// is not eOpen. The button is enabled in eOpen, and also in eGotit when rerolling is allowed.
	/// This method never disables it.
	/// </summary>
	public void UpdateRoomItemButton()
	{
		if (!IsRoomItemFree && m_uiRoomItemButton.m_shopItemInfo.nPrice > MBUserInfo.Instance.nGold.Val)
		{
			//--------------------------------------------------
			string strPurchase = string.Empty;
			if (IsRepeatBuyItem)
			{
				strPurchase = (m_uiRoomItemButton.m_eButtonState == WAIT_ROOM_ITEM_BTN_STATE.eOpen) ? MBText.button_buy : MBText.button_buy_repeat;
			}
			else
			{
				strPurchase = MBText.button_buy;
			}

			MBUtil.SetTextMultiLabel(m_uiRoomItemButton.lbPriceName.gameObject, strPurchase);
			//--------------------------------------------------
			MBUtil.SetTextMultiLabel(m_uiRoomItemButton.lbPrice.gameObject, MBUtil.GetCommaNumber(m_uiRoomItemButton.m_shopItemInfo.nPrice));
			m_uiRoomItemButton.lbPrice.color = MBConstUI.GoldRedTextColor;
			m_uiRoomItemButton.lbPrice.effectColor = MBConstUI.GoldRedTextColor_Outline;

			//--------------------------------------------------
			if (IsRepeatBuyItem)
			{
				if (m_uiRoomItemButton.m_eButtonState == WAIT_ROOM_ITEM_BTN_STATE.eOpen ||
					m_uiRoomItemButton.m_eButtonState == WAIT_ROOM_ITEM_BTN_STATE.eGotit)
				{
					m_uiRoomItemButton.m_btnPurchase.enabled = true;
				}
			}
			else
			{
				if (m_uiRoomItemButton.m_eButtonState == WAIT_ROOM_ITEM_BTN_STATE.eOpen)
				{
					m_uiRoomItemButton.m_btnPurchase.enabled = true;
				}
			}
		}
		else
		{
			#region 부모
			//--------------------------------------------------
			string strPurchase = string.Empty;
			if (IsRepeatBuyItem)
			{
				strPurchase = (m_uiRoomItemButton.m_eButtonState == WAIT_ROOM_ITEM_BTN_STATE.eOpen) ? MBText.button_buy : MBText.button_buy_repeat;
			}
			else
			{
				strPurchase = MBText.button_buy;
			}

			MBUtil.SetTextMultiLabel(m_uiRoomItemButton.lbPriceName.gameObject, strPurchase);
			//--------------------------------------------------
			MBUtil.SetTextMultiLabel(m_uiRoomItemButton.lbPrice.gameObject, MBUtil.GetCommaNumber(m_uiRoomItemButton.m_shopItemInfo.nPrice));
			m_uiRoomItemButton.lbPrice.color = Color.white;
			m_uiRoomItemButton.lbPrice.effectColor = m_uiRoomItemButton.cPriceOutline;
			// The toggle switches the button look between paid and free, and the tutorial effect
			// shows only for the free purchase.
			if (null != m_togglePurchaseButton)
			{
				m_togglePurchaseButton.SetToggle(!IsRoomItemFree);
				m_objTutorialEffectForItem.SetActive(IsRoomItemFree);
			}
			//--------------------------------------------------
			if (IsRepeatBuyItem)
			{
				if (m_uiRoomItemButton.m_eButtonState == WAIT_ROOM_ITEM_BTN_STATE.eOpen ||
					m_uiRoomItemButton.m_eButtonState == WAIT_ROOM_ITEM_BTN_STATE.eGotit)
				{
					m_uiRoomItemButton.m_btnPurchase.enabled = true;
				}
			}
			else
			{
				if (m_uiRoomItemButton.m_eButtonState == WAIT_ROOM_ITEM_BTN_STATE.eOpen)
				{
					m_uiRoomItemButton.m_btnPurchase.enabled = true;
				}
			}
			#endregion
		}
	}

	/// <summary>
	/// Keeps one flip effect at a time. The previous instance is destroyed immediately, then a
	/// clone of m_buyEff is placed under the same parent. Auto-destruct is turned off, so the clone
	/// stays until the next call replaces it.
	/// </summary>
	void SetItemCardFlipEffect()
	{

		if (null != m_uiRoomItemButton.m_effItemCard)
		{
			DestroyImmediate(m_uiRoomItemButton.m_effItemCard.gameObject);
		}

		GameObject obj = GameObject.Instantiate(m_buyEff);
		obj.transform.parent = m_buyEff.transform.parent;
		obj.transform.localPosition = new Vector3(-4, 28, 0);
		obj.transform.localScale = new Vector3(370, 390, 300);
		obj.SetActive(true);
		m_uiRoomItemButton.m_effItemCard = obj.GetComponent<NcCurveAnimation>();
		m_uiRoomItemButton.m_effItemCard.m_bAutoDestruct = false;
	}


	// ---------------------------------------
	public void OnClickedBuyRandomItem()
	{
		// Clicks count only in the states where UpdateRoomItemButton enables the button: eOpen,
		// plus eGotit when rerolling is allowed.
		if (IsRepeatBuyItem)
		{
			if (m_uiRoomItemButton.m_eButtonState != WAIT_ROOM_ITEM_BTN_STATE.eOpen &&
				m_uiRoomItemButton.m_eButtonState != WAIT_ROOM_ITEM_BTN_STATE.eGotit)
			{
				return;
			}
		}
		else
		{
			if (m_uiRoomItemButton.m_eButtonState != WAIT_ROOM_ITEM_BTN_STATE.eOpen)
			{
				return;
			}
		}

		// A free purchase skips the gold check and goes straight to the server.
		if (IsRoomItemFree)
		{
			IsRoomItemFree = false;

			if (m_uiRoomItemButton.m_tweenScale != null)
			{
				m_uiRoomItemButton.m_tweenScale.enabled = false;
			}

			m_objTutorialEffectForItem.SetActive(false);
			SendBuyRandomItem();
		}
		else
		{
			List<MBShopItem> itemList = MBGlobal.Instance().GetShopItemList(MB_SHOP_TYPE_ITEM.INGAME_ITEM);

			if (null != itemList)
			{
				int nPrice = 0;
				if (IsRepeatBuyItem)
				{
					// eOpen charges the first-draw price (slot 4). eGotit with rerolling charges
					// the reroll price (slot 8) and switches the item sent to the server to it.
					// nPrice stays 0 when no branch applies.
					if (m_uiRoomItemButton.m_eButtonState == WAIT_ROOM_ITEM_BTN_STATE.eOpen)
					{
						nPrice = itemList[4].nPrice;
					}
					else if (m_uiRoomItemButton.m_eButtonState == (WAIT_ROOM_ITEM_BTN_STATE.eGotit))
					{
						// 에피소드 행운보상으로 행운 부여시 해당 아이템의 value 값이 -1주어져 일반 32774 도 리롤 비용이 180이였다.
						// 32744 의 item_value 를 2로 변경하면서 서버에서 item_value 가 1 이상인것만 MBShopItem으로 바뀌도록 수정
						if (null != itemList && 8 < itemList.Count)
						{
							nPrice = itemList[8].nPrice;
							m_uiRoomItemButton.m_shopItemInfo = itemList[8];
						}
					}
				}
				else
				{
					if (m_uiRoomItemButton.m_eButtonState == WAIT_ROOM_ITEM_BTN_STATE.eOpen)
					{
						nPrice = itemList[4].nPrice;
					}
				}

				MBUtil.CheckForBuy(MB_SHOP_TYPE_PRICE.GOLD, nPrice,
					delegate ()
					{
						// A first draw sends at once and resets the reroll notice flag. A reroll
						// shows a yes/no confirmation the first time after that reset, and later
						// rerolls send directly.
						if (m_uiRoomItemButton.m_eButtonState == WAIT_ROOM_ITEM_BTN_STATE.eOpen)
						{
							SendBuyRandomItem();
							MBGlobal.Instance().IsRepeatIteminfoView = false;
						}
						else
						{
							// 재구매일때
							if (!MBGlobal.Instance().IsRepeatIteminfoView)
							{
								MBGlobal.Instance().IsRepeatIteminfoView = true;
								m_alertRepeat = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(string.Empty, MBText.buy_repeat_txt, false);
								m_alertRepeat.m_onBtn0 = () =>
								{
									SendBuyRandomItem();
								};
								m_alertRepeat.m_onBtn1 = () =>
								{
									m_alertRepeat.CloseStart(null);
									m_alertRepeat = null;
								};
							}
							else
							{
								SendBuyRandomItem();
							}
						}
					}
					);
			}
		}
	}

	/// <summary>
	/// Sends the purchase for the current shop item and disables the button until a reply arrives.
	/// On success it credits the directly granted items and reads itemid, new_refund_random_buff_id
	/// and is_free; an absent key leaves 0 or false. It then hands these to RecvResultRoomBuyItem.
	/// A failed reply changes nothing here, so the button stays disabled.
	/// </summary>
	public void SendBuyRandomItem()
	{
		BuyItemResponse res = new BuyItemResponse();
		res.onDone = delegate (NetResponse result)
		{
			if (result.isSuccess())
			{
				if (null != result.retdata["excute_item"] && result.retdata["excute_item"].Count > 0)
				{
					for (int i = 0; i < result.retdata["excute_item"].Count; i++)
					{
						SimpleJSON.JSONNode ItemData = result.retdata["excute_item"][i];
						if (ItemData["send_mail"].AsInt == 0)
						{
							MBUserInfo.Instance.SetAmount((MB_SHOP_TYPE_ITEM)ItemData["item_type"].AsInt, ItemData["item_amount"].AsDouble);
							UpdateUI();
						}
					}
				}

				MBSoundManager.Instance().PlayOneShot("buy_item", 1f);

				// 응답
				//  ※ 아이템을 구매한 결과를 보냅니다.
				// 	{
				// 		itemid : number,
				// 		new_refund_random_buff_id: 재구매를 할 경우 변경되기 때문에 보내드립니다.
				// 		is_free : bool
				//	}
				int nResultItemID = 0;
				int nResultRandom = 0;
				bool bIsFree = false;
				if (result.retdata["itemid"] != null)
				{
					nResultItemID = result.retdata["itemid"].AsInt;
				}

				if (result.retdata["new_refund_random_buff_id"] != null)
				{
					nResultRandom = result.retdata["new_refund_random_buff_id"].AsInt;
				}

				if (result.retdata["is_free"] != null)
				{
					bIsFree = result.retdata["is_free"].AsBool;
				}

				// 서버 응답에서 new_refund_random_buff_id 는 응답 값이 0일떄는 new_refund_random_buff_id 변수 없음
				if (0 < nResultRandom)
				{
					IsRepeatBuyItem = true;
				}
				else
				{
					// 구매 대기실 입장지점에서 IsRepeatBuyItem이 false일때는 추후 들어오는 패킷 78에 재차 조정
					// 패킷78 -> ReceiveCompetitonPacketInquiry() -> RecvRoomItemRepurchase() -> SettingRoomItemRepurchase()
					IsRepeatBuyItem = false;
				}

				RecvResultRoomBuyItem(nResultItemID, nResultRandom, true, true, bIsFree);
			}
		};

		MBNetworkHTTP.Instance().StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuyItem(m_uiRoomItemButton.m_shopItemInfo, res));
		m_uiRoomItemButton.m_btnPurchase.enabled = false;
	}
	// ---------------------------------------

	public void OnClickedGuide()
	{
		// Only pushes a guide popup when none is held.
		if (m_GuidePopup == null)
		{
			m_GuidePopup = MBUIStateManager.Instance.PushPopupCompetitionGuide(false);
		}
	}

	public void OnClickedGameRule()
	{
		// Opens the rule page configured on the rule URL property in the in-app web view, or a
		// fixed page when that URL is empty.
		if (!string.IsNullOrEmpty(Kakao3.CompetitionRuleUrl))
		{
			Kakao3.ShowInAppWebView(Kakao3.CompetitionRuleUrl);
		}
		else
		{
			Kakao3.ShowInAppWebView("https://playgame.kakao.com/fr-marble/articles/66320");
		}
	}

	void OnApplicationPause(bool bPause)
	{
		Debug.Log(string.Format("#### Scene030Competition - OnApplicationPause - " + bPause.ToString()));
		// Resume clears the shop timer handle and rebuilds the screen, so a new shop countdown
		// starts. The open/close timer restarts only if its own handle is already null.
		if (!bPause)
		{
			m_coTrophyShopTimer = null;
			SetData();
		}
		else
		{
			// Pausing while the match popup is up in this scene cancels matchmaking. A live TCP
			// connection gets the cancel packet. Before connecting, bWebMatchCancel stops the
			// delayed Connection in ReceiveServerInfo, and the popup closes.
			if (m_comPetitionMatch != null && m_comPetitionMatch.gameObject.activeInHierarchy &&
				MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._030_COMPETITION)
			{
				if (MBNetworkTcpManager.Instance().IsConnected())
				{
					MBNetworkTCP.SendCompetitonCancel();
				}
				else
				{
					bWebMatchCancel = true;
					SetTcpConnectView(false);
				}
			}
		}
	}

#region [CHEAT]
	/// <summary>
	/// Values parsed from the cheat text fields; OnGUI copies them into the cheat byte array.
	/// </summary>
	private int	m_cheatMaxTurn				= 20;
	private int m_cheatBuildSkill			= 1;
	private int m_cheatGoldKey;
	private bool m_cheatIsAi				= false;
	int m_cheatRoomItem;
	int m_cheatMissionId					= 0;
    int m_cheatSPMissionId					= 0;
    int m_cheatSPMissionTurn				= 0;
    int m_cheatNorMissionTurn				= 0;
	int m_cheatSkillId						= 0;
	int m_cheatBuilding						= 0;

	private string strMaxTurn				= "20";
	private string strGoldKey				= "7";
	private string strDiceCheat				= "1";
	private string strBDSkill				= "1";
	private string strRoomItem				= "5";
	private string strMissionId				= "0";
    private string strSPMissionId			= "0";
    private string strNorMissionTurn		= "0";
	private string strSkillIdx				= "0";
    private string strSPMissionTurn			= "0";
	private string strBuilding				= "0";
    private string strLoginTime				= "2018.01.01";
	private bool bCheatView					= true;

	/// <summary>
	/// Draws the cheat panel only while bCheatView and the global cheat flag are set. Label and
	/// text field pairs are stacked in two columns 50 px apart, and every non-empty field is parsed
	/// into its int field each frame. Each button packs those values into a twelve-byte array,
	/// stores it in MBGlobal and turns cheats on; OnEnable clears both.
	/// </summary>
	public void OnGUI()
	{
		if (!bCheatView)
		{
			return;
		}

		if (MBGlobal.Instance().m_bCheat)
		{
			Rect r		= new Rect(MBConst.GAME_WIDTH - 200, MBConst.GAME_HEIGHT - 100, 100, 100);
			r.y			+= 200;

			GUI.contentColor = Color.white;

			r			= new Rect(0, 100, 100, 50);
			GUI.contentColor = Color.black;
			GUI.Label(MBUtil.GetResizedRect(r), "Turn");
			r.y			+= 50;
			GUI.contentColor = Color.white;
			strMaxTurn	= MBGUI.TextArea(r, strMaxTurn);
			if (strMaxTurn != null && strMaxTurn.Length > 0)
			{
				m_cheatMaxTurn	= int.Parse(strMaxTurn);
			}

			r.x			= 150;
			r.y			-= 50;
			GUI.contentColor = Color.black;
			GUI.Label(MBUtil.GetResizedRect(r), "GoldKey");
			r.y			+= 50;
			GUI.contentColor = Color.white;
			strGoldKey	= MBGUI.TextArea(r, strGoldKey);
			if (strGoldKey != null && strGoldKey.Length > 0)
			{
				m_cheatGoldKey	= int.Parse(strGoldKey);
			}

			r.x			= 0;
			r.y			+= 50;
			r.width		= 150;
			GUI.contentColor = Color.black;
			GUI.Label(MBUtil.GetResizedRect(r), "RoomItem");
			r.y			+= 50;
			r.width		= 100;
			GUI.contentColor = Color.white;
			strRoomItem	= MBGUI.TextArea(r, strRoomItem);
			if (strRoomItem != null && strRoomItem.Length > 0)
			{
				m_cheatRoomItem	= int.Parse(strRoomItem);
			}

			r.x			= 150;
			r.y			-= 50;
			GUI.contentColor = Color.black;
			GUI.Label(MBUtil.GetResizedRect(r), "Dice");
			r.y			+= 50;
			GUI.contentColor = Color.white;
			strDiceCheat	= MBGUI.TextArea(r, strDiceCheat);
			if (strDiceCheat != null && strDiceCheat.Length > 0)
			{
				m_cheatBuildSkill = int.Parse(strDiceCheat);
			}

			r.x			= 0;
			r.y			+= 50;
			GUI.contentColor = Color.black;
			r.width		= 150;
			GUI.Label(MBUtil.GetResizedRect(r), "MissionId");
			r.y			+= 50;
			r.width		= 100;
			GUI.contentColor = Color.white;
			strMissionId	= MBGUI.TextArea(r, strMissionId);
			if (strMissionId != null && strMissionId.Length > 0)
			{
				m_cheatMissionId	= int.Parse(strMissionId);
			}

			r.x			= 150;
			r.y			-= 50;
			GUI.contentColor = Color.black;
			r.width		= 150;
			GUI.Label(MBUtil.GetResizedRect(r), "SPMissionId");
			GUI.contentColor = Color.white;
			r.y			+= 50;
			r.width		= 100;
			strSPMissionId	= MBGUI.TextArea(r, strSPMissionId);
			if (strSPMissionId != null && strSPMissionId.Length > 0)
			{
				m_cheatSPMissionId	= int.Parse(strSPMissionId);
			}


			r.x			= 0;
			r.y			+= 50;
			GUI.contentColor = Color.black;
			r.width		= 150;
			GUI.Label(MBUtil.GetResizedRect(r), "MissionTurn");
			r.y			+= 50;
			r.width		= 100;
			GUI.contentColor = Color.white;
			strNorMissionTurn	= MBGUI.TextArea(r, strNorMissionTurn);
			if (strNorMissionTurn != null && strNorMissionTurn.Length > 0)
			{
				m_cheatNorMissionTurn	= int.Parse(strNorMissionTurn);
			}

			r.x			= 150;
			r.y			-= 50;
			GUI.contentColor = Color.black;
			r.width		= 200;
			GUI.Label(MBUtil.GetResizedRect(r), "SPMissionTurn");
			r.y			+= 50;
			r.width		= 100;
			GUI.contentColor = Color.white;
			strSPMissionTurn	= MBGUI.TextArea(r, strSPMissionTurn);
			if (strSPMissionTurn != null && strSPMissionTurn.Length > 0)
			{
				m_cheatSPMissionTurn	= int.Parse(strSPMissionTurn);
			}

			r.x			= 0;
			r.y			+= 50;
			GUI.contentColor = Color.black;
			r.width		= 150;
			GUI.Label(MBUtil.GetResizedRect(r), "SKillIdx");
			r.y			+= 50;
			r.width		= 100;
			GUI.contentColor = Color.white;
			strSkillIdx	= MBGUI.TextArea(r, strSkillIdx);
			if (strSkillIdx != null && strSkillIdx.Length > 0)
			{
				m_cheatSkillId	= int.Parse(strSkillIdx);
			}

			r.x			= 0;
			r.y			+= 80;
			r.width     = 200;
			GUI.contentColor = Color.black;
			if (GUI.Button(MBUtil.GetResizedRect(r), "CHEAT Me"))
			{
				byte[] bArrCheat	= new byte[12];
				bArrCheat[0]		= (byte)m_cheatMaxTurn;
				// Gold key is stored one higher than entered.
				bArrCheat[1]		= (byte)(m_cheatGoldKey + 1);
				bArrCheat[2]		= (byte)m_cheatBuildSkill;
				if (m_cheatIsAi)
				{
					bArrCheat[3]	= 1;
				}
				else
				{
					bArrCheat[3]	= 0;
				}
				bArrCheat[4]		= (byte)m_cheatRoomItem;
				bArrCheat[5]		= (byte)m_cheatMissionId;
				bArrCheat[6]		= 0;
				bArrCheat[7]		= (byte)m_cheatBuilding;
				bArrCheat[8]		= (byte)m_cheatSPMissionId;
				bArrCheat[9]		= (byte)m_cheatNorMissionTurn;
				bArrCheat[10]		= (byte)m_cheatSPMissionTurn;
				bArrCheat[11]		= (byte)m_cheatSkillId;
				MBGamePlayManager.Instance().IsCheatOn = true;
				MBGlobal.Instance().cheatbyte_data		= bArrCheat;
			}

			r.y += 80;
			if (GUI.Button(MBUtil.GetResizedRect(r), "CHEAT All"))
			{
				byte[] bArrCheat	= new byte[12];
				bArrCheat[0]		= (byte)m_cheatMaxTurn;
				bArrCheat[1]		= (byte)(m_cheatGoldKey + 1);
				bArrCheat[2]		= (byte)m_cheatBuildSkill;
				if (m_cheatIsAi)
				{
					bArrCheat[3]	= 1;
				}
				else
				{
					bArrCheat[3]	= 0;
				}
				bArrCheat[4]		= (byte)m_cheatRoomItem;
				bArrCheat[5]		= (byte)m_cheatMissionId;
				// The two buttons differ only in this byte: 0 for "CHEAT Me", 1 for "CHEAT All".
				bArrCheat[6]		= 1;
				bArrCheat[7]		= (byte)m_cheatBuilding;
				bArrCheat[8]		= (byte)m_cheatSPMissionId;
				bArrCheat[9]		= (byte)m_cheatNorMissionTurn;
				bArrCheat[10]		= (byte)m_cheatSPMissionTurn;
				bArrCheat[11]		= (byte)m_cheatSkillId;
				MBGamePlayManager.Instance().IsCheatOn = true;
				MBGlobal.Instance().cheatbyte_data		= bArrCheat;
			}

			r.y += 80;
			if (GUI.Button(MBUtil.GetResizedRect(r), "VIEW OFF"))
			{
				// Hides the panel; nothing in this class turns it back on.
				bCheatView	= false;
			}
		}
	}
#endregion
}
