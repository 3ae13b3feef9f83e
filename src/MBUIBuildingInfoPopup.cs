/*
 * Drives a popup that shows one landmark card's stats, a next-level and maximum preview, the
 * channels where it drops, and upgrade, swap and merge buttons. An Open method or a direct SetData
 * call fills it. SetData copies the card's deck and new-tag state from the user's card list, picks
 * the info mode and button layout, sizes the frame and starts a tutorial coroutine that waits for
 * the opening tween. A gold level-up sends a request; on success it rewrites the user's card list,
 * plays effects and calls SetData again. A merge or swap goes through a three-card selection
 * sub-popup and its own request. Closing refetches the building inventory only after a level-up in
 * this opening, then runs the close callback and hides the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class MBUIBuildingInfoPopup : MonoBehaviour
{
	private GameObject m_objController;

	/// <summary>
	/// Large card view created once in LinkObjects under Root; SetData, the level-up handler and
	/// the buff effect all draw on this one frame.
	/// </summary>
	private MBCardFrame2 m_cardFrame;

	private MBInfoCard m_infoCard;

	/// <summary>
	/// Last gold value seen. LateUpdate compares it with the live balance each frame and redraws
	/// the popup when they differ, so price colors and buttons follow the balance.
	/// </summary>
	private int m_nUserGold;

	/// <summary>
	/// Set only after a successful level-up and cleared in OnEnable. UpdateClose refetches the
	/// building inventory only when it is true.
	/// </summary>
	private bool m_bUpdateInfo = false;

	/// <summary>
	/// Shortfall computed by SetData when experience is not yet enough to level;
	/// OnClickedDisableLevelUp passes it to the notice text.
	/// </summary>
	private int m_nLessCardCount = 0;

	private Transform m_root = null;

	/// <summary>
	/// Tween started by the last AnimateOpen call. OpenTutorial polls it and shows no guide balloon
	/// until it has finished.
	/// </summary>
	private UITweener m_tweener = null;

	/// <summary>
	/// Effect object returned by the card frame after a level-up. It is destroyed before a new one
	/// is made and when the popup is disabled, so at most one exists.
	/// </summary>
	private GameObject m_levelupEff = null;

	/// <summary>
	/// Small card frame the popup was opened from, if any. It receives the upgraded card after a
	/// level-up and loses its new tag on close; OpenOnChannel sets it to null.
	/// </summary>
	private MBCardFrame2 m_origin = null;

	/// <summary>
	/// Deck whose first three slots feed the selection popup and the merge check. Only
	/// OpenOnCardDeck assigns it.
	/// </summary>
	private MBUIBuildingDeck2 m_buildingDeck = null;

	/// <summary>
	/// Y value passed to the last SetData call. LateUpdate reuses it for redraws, and the level-up
	/// handler uses it to place the buff ticker.
	/// </summary>
	private float m_newPosY = 0;

	private Action m_closeCallback = null;

	// 카드 합치기 - 카드 타입
	private MBCardFrame2 m_SelectCard_1 = null;
	private MBCardFrame2 m_SelectCard_2 = null;
	private MBCardFrame2 m_SelectCard_3 = null;
	/// <summary>
	/// Whichever of the three slot frames the player last picked in the selection popup; _InitCheck
	/// clears it, and the merge and swap actions read it.
	/// </summary>
	private MBCardFrame2 m_SelectCard = null;

	private double m_dUpgradePriceBuffer;

	/// <summary>
	/// Glow over the upgrade button. LinkObjects hides it, a successful level-up hides it, and
	/// EnableChangeButton rescales it for the upgrade layouts.
	/// </summary>
	public GameObject UpGradeBtnEffectObj;

	public GameObject GetPathTitleObj;

	/// <summary>
	/// Tutorial guide loaded by OpenTutorial the first time it is needed and reused on later
	/// openings.
	/// </summary>
	private FMEventGuide m_eventGuide;

	/// <summary>
	/// Write-only hook. UpdateClose invokes it after any inventory refresh and just before the
	/// popup deactivates itself.
	/// </summary>
	public Action CloseCallback
	{
		set
		{
			m_closeCallback = value;
		}
	}

	private void Awake()
	{
		LinkObjects();
	}

	/// <summary>
	/// Finds Root, instantiates the large card frame under it at a fixed offset and scale 0.65, and
	/// records the current gold. Callers check m_root for null first, so in this class the frame is
	/// made once per instance; another call would add a second frame.
	/// </summary>
	private void LinkObjects()
	{
		m_root = transform.Find("Root");

		Transform info = m_root.Find("Info");
		GameObject obj = MBUtil.LoadCardPrefab<MBCardFrame2>(m_root.gameObject, false);
		m_cardFrame = obj.GetComponent<MBCardFrame2>();
		obj.transform.localPosition = new Vector3(-402f, 90f, 0);
		obj.transform.localScale = new Vector3(0.65f, 0.65f, 1.0f);

		// Seeding the snapshot here means LateUpdate only reacts to gold changes that happen after
		// the popup is linked.
		m_nUserGold = MBUserInfo.Instance.nGold.Val;

		UpGradeBtnEffectObj.gameObject.SetActive(false);
	}
		
	public void SetUpgradeEffectView(bool bVisible)
	{		
		UpGradeBtnEffectObj.SetActive(bVisible);
	}	

	/// <summary>
	/// Resets per-opening state: the flag that triggers the inventory refetch on close and the two
	/// guards that block repeated merge and swap taps.
	/// </summary>
	private void OnEnable()
	{
		if (m_root == null)
		{
			LinkObjects();
		}
			
		m_bUpdateInfo = false;
		isOverlapTouchInCardMix = false;
		isOverlapTouchInChange = false;

		// Switches the top information bar to the popup's configuration. OnDisable switches it
		// back with its fourth flag false.
		MBTopInfomation.Instance.TopMenuControl(false, false, 0, true, false);
	}

	private void OnDisable()
	{
		// Destroyed immediately rather than at the end of the frame, so a level-up effect does not
		// carry over into the next opening.
		if (m_levelupEff != null)
		{
			DestroyImmediate(m_levelupEff);
		}

		// While the shop popup is open the top bar is left as the shop set it.
		if (false == MBShopPopup.IsOpenShop)
		{
			MBTopInfomation.Instance.TopMenuControl(false, false, 0, false, false);
		}
	}

	/// <summary>
	/// Plays one of three entrance tweens on Root: 0 slides down from y 1000 over 0.3 s, 1 (the
	/// default) scales from 0.3 to full over 0.2 s, 2 fades alpha from 0 to 1 over 0.2 s. A tween
	/// component added on the first call plays by itself; later calls rewind and replay the same
	/// component. Any other value leaves m_tweener as it was.
	/// </summary>
	public void AnimateOpen(int animType = 1)
	{
		if (m_root == null)
			return;

		// Stops any iTween still running on Root so it cannot move the root while the NGUI tween
		// plays.
		iTween.Stop(m_root.gameObject);
		if (animType == 0)
		{
			// Root is placed at the slide's start point before the tween is found or replayed, so
			// each opening begins off-screen.
			m_root.localPosition = new Vector3(0f, 1000f, 0f);
			TweenPosition tp = m_root.gameObject.GetComponent<TweenPosition>();
			if (tp == null)
			{
				tp = m_root.gameObject.AddComponent<TweenPosition>();
				tp.from = new Vector3(0f, 1000f, 0f);
				tp.to = new Vector3(0f, 0f, 0f);
				tp.duration = 0.3f;
			}
			else
			{
				tp.ResetToBeginning();
				tp.PlayForward();
			}
			m_tweener = tp;
		}
		else if (animType == 1)
		{
			TweenScale ts = m_root.gameObject.GetComponent<TweenScale>();
			if (ts == null)
			{
				ts = m_root.gameObject.AddComponent<TweenScale>();
				ts.from = new Vector3(0.3f, 0.3f, 0.5f);
				ts.to = new Vector3(1f, 1f, 1f);
				ts.duration = 0.2f;
			}
			else
			{
				ts.ResetToBeginning();
				ts.PlayForward();
			}
			m_tweener = ts;
		}
		else if (animType == 2)
		{
			TweenAlpha ta = m_root.gameObject.GetComponent<TweenAlpha>();
			if (ta == null)
			{
				ta = m_root.gameObject.AddComponent<TweenAlpha>();
				ta.from = 0f;
				ta.to = 1f;
				ta.duration = 0.2f;
			}
			else
			{
				ta.ResetToBeginning();
				ta.PlayForward();
			}
			m_tweener = ta;
		}
	}
	/// <summary>
	/// Set by OnGoToTown once the player may enter; the next Update clears it and runs the version
	/// check.
	/// </summary>
	bool m_bTcpConnect = false;
	public void Update()
	{
		if(m_bTcpConnect)
		{
			m_bTcpConnect = false;

			// The version-check callback receives a bool; on true the wait room is opened in
			// channel mode through a scene change.
			Action<bool> errorCallback = (value) =>
			{
				if (value)
				{
					Scene012WaitRoom.OpenState = WAIT_ROOM_MODE.eChannel;
					MBSceneManager.Instance().ChangeScene(MB_SCENE._012_WAIT_ROOM);
				}
			};
			MBNetworkHTTP.Instance().VersionCheck(errorCallback);
		}
	}

	/// <summary>
	/// Any gold change, such as the payment after a level-up, redraws the popup with the same
	/// route-block visibility and y value. SetData is called with m_infoCard, so this relies on a
	/// card having been set before gold changes.
	/// </summary>
	private void LateUpdate()
	{
		if (m_nUserGold != MBUserInfo.Instance.nGold.Val)
		{
			m_nUserGold = MBUserInfo.Instance.nGold.Val;
			SetData(m_infoCard, m_getPath.activeInHierarchy, false, m_newPosY);
		}
	}

	/// <summary>
	/// Close sequence as a coroutine. After a level-up it waits for the inventory request, then
	/// asks the land tab controller object, if one is set, to refresh its elements; otherwise it
	/// waits one frame. It then runs the close callback, clears the buff alert, stops any spring on
	/// the info text scroll view and deactivates the popup.
	/// </summary>
	private IEnumerator UpdateClose()
	{
		if (m_bUpdateInfo == true)
		{
			// The request runs on the main frame's coroutine host, so it keeps running even if
			// this object is disabled meanwhile; this coroutine resumes when it completes.
			yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncBuildingInven());

			if (m_objController != null)
			{
				MBUIBuildingTabLand script = m_objController.GetComponent<MBUIBuildingTabLand>();
				if (script != null)
				{
					script.UpdateElementData();
				}
				else
				{
					Debug.LogError("### Not Found MBUIBuildingTabLand.");
				}
			}
		}
		else
		{
			yield return null;
		}

		if (m_closeCallback != null)
			m_closeCallback();

		MBGlobal.Instance().m_MainFrame.BuffAlert = false;



		// A SpringPanel left enabled keeps moving the scroll view; disabling it leaves the
		// description text at rest for the next opening.
		if (m_scrollTextInfo != null && m_scrollTextInfo.m_PanelScrollView != null)
		{
			SpringPanel sp = m_scrollTextInfo.m_PanelScrollView.GetComponent<SpringPanel>();
			if (sp != null)
			{
				sp.enabled = false;
			}
		}


		gameObject.SetActive(false);
	}

	/// <summary>
	/// Removes the buff effect made by BuffEffect and turns off the card frame's Animator that
	/// BuffEffect enabled.
	/// </summary>
	private void BuffDestory()
	{
		if (m_objBuff != null)
		{
			UnityEngine.Object.Destroy(m_objBuff);
		}
		
		m_cardFrame.transform.GetComponent<Animator>().enabled = false;
	}

	public void OnClickX()
	{
		Close(true);
	}

	/// <summary>
	/// openTuto chooses whether the land tab's shop tutorial opens afterward on the card deck
	/// scene; OnGoToStore passes false because it is leaving for the shop. When the selection
	/// sub-popup is open, only that closes and nothing else changes.
	/// </summary>
	private void Close(bool openTuto)
	{
		// 강화 카드 선택 팝업이 열린 상태에서는 강화 카드 선택창만 닫고 강화 카드 선택창 이외의 내용은 변경되지 않아야 합니다.
		if(m_goCardSelectPopup.activeInHierarchy)
		{
			OnClickedCardSelectPopupClose();
			return;
		}

		BuffDestory();

		// UpdateClose deactivates the object itself. Unity cannot start a coroutine on an inactive
		// object, so the sequence only starts while the popup is active.
		if (gameObject != null && gameObject.activeInHierarchy == true)
		{
			StartCoroutine(UpdateClose());
		}

		// Looks up the user's own instance by card id, because m_infoCard may be a separate
		// object, such as the empty card OpenOnChannel builds for an unowned card. When no
		// instance exists, the new tags are left as they are.
		MBInfoCard card = MBUserInfo.Instance.listCard.Find((_cardInfo) =>
		{
			return _cardInfo.m_nId == m_infoCard.m_nId;
		});
		
		if (card != null)
		{
			card.isNewTag = false;
			if (MBUserInfo.Instance.m_NewCardList.Contains(card.m_nId))
			{
				MBUserInfo.Instance.m_NewCardList.Remove(card.m_nId);
			}
			if (m_origin != null)
			{
				m_origin.RemoveNewTag();
			}
		}

		MBSceneUIState state = MBSceneManager.Instance().GetCurrentSceneState();
		if (null != state && state.m_eScene == MB_SCENE._021_CARD_DECK && openTuto == true)
		{
			Scene021CardDeck scene = state as Scene021CardDeck;
			if (null != scene.m_landTab)
			{
                scene.m_landTab.OpenShopTuto();
			}
		}
	}

	// 별도 프리팹을 열기 때문에 LinkObjects 를 타지 않는 경우가 있다.
	public static string PathName = string.Format("{0}{1}", MBResConst.UI_POPUP_PATH, "Popup_Upgrade_181022");

	// 라벨
	public UILabel m_lbTitle;

	// 현재, 강화후
	[Header("[현재와 강화후 정보]")]
	public GameObject m_goInfo_Default;
	/// <summary>
	/// Current grade, level and price labels; mode 1 shows them next to the next-level labels in
	/// m_goInfo_Upgrade.
	/// </summary>
	public UILabel m_lbGrade_Cur;
	public UILabel m_lbLevel_Cur;
	public UILabel m_lbPrice_Cur;

	/// <summary>
	/// Next-level column; SetUpgradeInfo fills it from the computed next grade and level.
	/// </summary>
	public GameObject m_goInfo_Upgrade;
	public UILabel m_lbGrade_Next;
	public UILabel m_lbLevel_Next;
	public UILabel m_lbPrice_Next;

	// 미리보기
	[Header("[최대강화 미리보기 정보]")]
	public GameObject m_goInfo_MaxView;

	public UILabel m_lbGrade_MaxView;
	public UILabel m_lbLevel_MaxView;
	public UILabel m_lbPrice_MaxView;

	// 최대강화
	[Header("[최대강화 후 정보]")]
	public GameObject m_goInfo_Max;

	public UILabel m_lbGrade_Max;
	public UILabel m_lbLevel_Max;
	public UILabel m_lbPrice_Max;

	/// <summary>
	/// Shown in max mode only when the card's m_deck is not 0.
	/// </summary>
	public GameObject m_goMaxText;

	// 버튼
	[Header("[랜드마크 변경 버튼]")]
	public UIButton m_btnChange;
	public UISprite m_btnChangeSprite;
	public UILabel m_lbBtnChangeUpgrade;

	[Header("[강화 버튼]")]
	public UIButton m_btnUpgrade;
	public UISprite m_btnSprite;
	public UILabel m_lbBtnPrice;

	public UILabel m_lbBtnUpgradeText;

	[Header("[강화 재료 팝업]")]
	// 카드 합치기 기능
	public UIButton m_btnCardMix;
	// 카드 강화 팝업
	public GameObject m_goCardSelectPopup;
	public GameObject m_goSelectCardParent_1;
	public GameObject m_goSelectCardParent_2;
	public GameObject m_goSelectCardParent_3;
	public GameObject m_goSelectCardCheck_1;
	public GameObject m_goSelectCardCheck_2;
	public GameObject m_goSelectCardCheck_3;
	public GameObject m_cardMixOn;
	public GameObject m_cardMixOff;
	public GameObject m_goBtnChangeOn;
	public GameObject m_goBtnChangeOff;
	public UILabel m_lbCardSelectTitle;

	public MBScrollText m_scrollTextInfo;

	public GameObject m_objNtfPopup = null;	
	public GameObject m_objNtfText = null;
	
	// 국가 뱃지
	public UISprite m_nationImage;	
	
	// 정보, 가이드
	public GameObject m_info;
	public GameObject m_guide;

	// 획득경로
	[Header("[획득경로]")]
	public GameObject m_goToStore;
	public GameObject m_gotoTown;
	public UILabel m_gotoTownLabel;	
	/// <summary>
	/// Whole route block. SetData shows it only when isGetPath is true, and its active state is
	/// what LateUpdate and the level-up handler pass back as isGetPath.
	/// </summary>
	public GameObject m_getPath;	

	public GameObject m_goToStoreNew;
	public GameObject m_gotoTownNew;
	public UILabel m_gotoModeLabelNew;
	public UILabel m_gotoChannelLabelNew;

	public UILabel m_gotoOriginalModeLabel;
	public UILabel m_gotoOriginalChannelLabel;

	public UILabel m_gotoSpeedModeLabel;
	public UILabel m_gotoSpeedChannelLabel;

	public GameObject m_getPath2Old;	
	/// <summary>
	/// m_getPath2 is the single-route layout (one channel or none); m_getPath3 shows normal and
	/// speed channels side by side.
	/// </summary>
	public GameObject m_getPath2;
	public GameObject m_getPath3;

	/// <summary>
	/// Background frames resized by SetData: 960 and 920 tall with the route block, 770 and 730
	/// without.
	/// </summary>
	public UISprite m_frame1;	
	public UISprite m_frame2;

	private GameObject m_objBuff;

	/// <summary>
	/// True when the card is drawn greyed. It makes SetData use the preview layout with an
	/// upgrade-only button, and picks the unowned branch in OpenTutorial.
	/// </summary>
	private bool m_isGrayScal = true;
	/// <summary>
	/// True only when opened from the card deck list; _isMix returns false otherwise, so merge is
	/// offered only there.
	/// </summary>
	private bool m_isOpenFromInvenPopup = true;
	/// <summary>
	/// Last isGetPath given to SetData, reused when the info tab is selected again.
	/// </summary>
	private bool m_isGetPath = true;
	/// <summary>
	/// True for the merge selection and false for the swap selection. It picks the sub-popup title
	/// and buttons, and whether selected cards are validated.
	/// </summary>
	private bool m_isMixPopup = true;

	/// <summary>
	/// Fills the info area for a card in one mode: 1 shows current, next-level and max previews; 2
	/// leaves every info panel hidden; 3 shows the max-level panel. Before the switch it always
	/// hides all panels and sets the nation badge, title, description and route layout.
	/// </summary>
	private void SetUpgradeInfo(int nType, MBInfoCard infoCard)
	{
		m_getPath2Old.SetActive(false);
		m_getPath2.SetActive(false);
		m_getPath3.SetActive(false);

		m_goInfo_Default.SetActive(false);
		m_goInfo_Upgrade.SetActive(false);

		m_goInfo_MaxView.SetActive(false);
		
		m_goInfo_Max.SetActive(false);
				
		MBNationData imgNation = MBNationData.GetNationData(infoCard.nationCode);
		m_nationImage.spriteName = imgNation.GetSpriteName();

		MBUtil.SetTextMultiLabel(m_lbTitle.gameObject, infoCard.GetCard().StrName);
		m_scrollTextInfo.SetText(infoCard.GetCard().StrInfo);

		// Drop channels for the card in normal and speed mode, each treated as no route when
		// negative. Speed mode is looked up only at user level 5 or above; below that gameSpeed
		// stays -1 and only normal-mode routes appear.
		int gameMoney = MBDesignData.GetRoomNuminBuildingList(infoCard.m_nId, false);
		int gameSpeed = -1;

		if(MBUserInfo.Instance.nLevel.Val >= 5)
		{
			gameSpeed = MBDesignData.GetRoomNuminBuildingList(infoCard.m_nId, true);
		}

		Vector3 pos = m_goToStoreNew.transform.localPosition;

		// No route: single-route layout with the town button hidden and the store button at x 330.
		// Both routes: two-route layout labelled for normal and speed. Exactly one route:
		// single-route layout with the town button and the store button at x 10.
		if (gameMoney < 0 && gameSpeed < 0)
		{
			m_getPath2.SetActive(true);
			m_gotoTownNew.SetActive(false);
			pos.x = 330;
		}
		else if(gameMoney >= 0 && gameSpeed >=0)
		{
			m_getPath3.SetActive(true);
			m_gotoOriginalModeLabel.text = MBText.start_button_popup_origin;
			m_gotoOriginalChannelLabel.text = string.Format(MBText.channel_drop_card_all, MBUtil.GetCardChannelName(gameMoney, false));
			m_gotoSpeedModeLabel.text = MBText.start_button_popup_speed;
			m_gotoSpeedChannelLabel.text = string.Format(MBText.channel_drop_card_all, MBUtil.GetCardChannelName(gameSpeed, true));

		}
		else
		{
			m_getPath2.SetActive(true);
			m_gotoTownNew.SetActive(true);
			pos.x = 10;

			// IsSpeed is set to match the one route shown, because OnGoToTown reads it to choose
			// which channel to compare with the player's money.
			if (gameSpeed >= 0)
			{
				MBGlobal.Instance().IsSpeed = true;
				m_gotoModeLabelNew.text = MBText.start_button_popup_speed;
				m_gotoChannelLabelNew.text = string.Format(MBText.channel_drop_card_all, MBUtil.GetCardChannelName(gameSpeed, true));
			}
			else
			{
				MBGlobal.Instance().IsSpeed = false;

				m_gotoModeLabelNew.text = MBText.start_button_popup_origin;
				m_gotoChannelLabelNew.text = string.Format(MBText.channel_drop_card_all, MBUtil.GetCardChannelName(gameMoney, false));
			}
		}

		m_goToStoreNew.transform.localPosition = pos;

		switch (nType)
		{
			case 1: // 기본 정보 표시 + 강화 > + 최대 강화 미리보기
				{
					// 보여주는 정보 On
					m_goInfo_Default.SetActive(true);
					m_goInfo_Upgrade.SetActive(true);
					m_goInfo_MaxView.SetActive(true);

					// 다음 정보 계산
					bool levelUpgrade = false;
					// Levels are stored zero-based and shown plus one, so m_nLevel 4 displays as
					// Lv.5. At the top level of a grade the next step is level 0 of the next
					// grade: the next column then shows grade number nextGrade + 1 and Lv.1.
					int nextLv = infoCard.m_nLevel + 1;
					int nextGrade = (int)infoCard.grade;
					if (infoCard.IsLevelMax())
					{
						nextGrade += 1;
						nextLv = 0;
						levelUpgrade = true;
					}

					// 정보 1 : 현재 정보
					m_lbGrade_Cur.text = infoCard.GradeString + MBText.carddeck_ui_tab_manage_users_sorting_btn_2;
					m_lbLevel_Cur.text = "Lv." + (infoCard.m_nLevel + 1).ToString();
					m_lbPrice_Cur.text = MBUtil.GetMoneyStringTwoLayer(infoCard.m_basePrice); // InfoCard 에서 제공되는 가격은 레벨업이 적용된 금액임.

					// 정보 2 : 다음 정보	
					double upgradePrice = infoCard.GetCard().GetPrice(infoCard.m_basePrice, nextGrade, nextLv, infoCard.GetCard().m_imgType);

					m_lbGrade_Next.text = levelUpgrade ? (nextGrade + 1).ToString() + MBText.carddeck_ui_tab_manage_users_sorting_btn_2 : infoCard.GradeString + MBText.carddeck_ui_tab_manage_users_sorting_btn_2;
					m_lbLevel_Next.text = levelUpgrade ? "Lv.1" : "Lv." + (infoCard.m_nLevel + 2).ToString();
					m_lbPrice_Next.text = MBUtil.GetMoneyStringTwoLayer(upgradePrice);

					// The button shows the cost to level from the current grade and level;
					// colorNotUse cards use the special-mark price table, others the normal one,
					// matching SetData's affordability check.
					if (infoCard.GetCard().m_imgType == FM_IMG_TYPE.colorNotUse)
					{
						MBUtil.SetTextMultiLabel(m_lbBtnPrice.gameObject, MBUtil.GetSpecialMarkBuildingUpgradePrice((int)infoCard.grade, infoCard.m_nLevel).ToString());
					}
					else
					{
						MBUtil.SetTextMultiLabel(m_lbBtnPrice.gameObject, MBUtil.GetBuildingUpgradePrice((int)infoCard.grade, infoCard.m_nLevel).ToString());
					}

					// 정보 3 : 미리보기
					int maxGrade = (int)infoCard.GetCard().m_eMaxGrade;
					// Preview of the fully upgraded card: highest grade at its maximum level, with
					// the total price at that point.
					double maxPrice = infoCard.GetTotalPrice(maxGrade, infoCard.maxLevel, infoCard.GetCard().m_imgType);

					m_lbGrade_MaxView.text = (maxGrade + 1).ToString() + MBText.carddeck_ui_tab_manage_users_sorting_btn_2;
					m_lbLevel_MaxView.text = "Lv." + (infoCard.maxLevel + 1).ToString();
					m_lbPrice_MaxView.text = MBUtil.GetMoneyStringTwoLayer(maxPrice);
				}
				break;
			case 2: // 최대강화 미리보기
				break;
			case 3: // 최대강화 정보 
				{
					m_goInfo_Max.SetActive(true);
					m_goMaxText.SetActive(!(infoCard.m_deck == 0));

					m_lbGrade_Max.text = infoCard.GradeString + MBText.carddeck_ui_tab_manage_users_sorting_btn_2;
					m_lbLevel_Max.text = "Lv." + (infoCard.m_nLevel + 1).ToString();
					m_lbPrice_Max.text = MBUtil.GetMoneyStringTwoLayer(infoCard.m_basePrice);
				}
				break;
		}
	}

	private void _UpgradeInfoTextSetting(ref UILabel cur, ref UILabel next)
	{
		if (!next.text.Equals(cur.text))
		{
			next.effectStyle = UILabel.Effect.Outline8;
			next.effectColor = MBUtil.ColorBy256(115, 64, 31);
			next.effectDistance = new Vector2(3, 3);

			next.color = MBUtil.ColorBy256(255, 235, 0);
        }
		else
		{			
			next.effectStyle = UILabel.Effect.None;	
			next.color = MBUtil.ColorBy256(129, 81, 28);

        }
	}

	// 좌측 프레임에서 도감 이미지를 통해서 랜드마크 정보 보기 
	public void OpenOnChannel(MBCardFrame2 card)
	{		
		// Opens from the collection frame. It finds the user's copy of the card by id; when there
		// is none it builds a new card for that id priced as an empty card at its start grade and
		// draws it greyed. The route block is hidden, y is -25, and merge is off because
		// m_isOpenFromInvenPopup is false.
		m_origin = null;		
		m_isOpenFromInvenPopup = false;
		
		MBInfoCard mbcard = MBUserInfo.Instance.listCard.Find((MBInfoCard cardInfo) =>
		{
			return (cardInfo.m_nId == card.m_infoCard.m_nId);
		});

		m_isGrayScal = false;
		if (mbcard == null)
		{
			mbcard = new MBInfoCard(card.m_infoCard.m_nId);

			double price = mbcard.GetPriceEmptyCard((int)mbcard.GetCard().m_eStartGrade + 1);
			mbcard.m_basePrice = price;

			m_isGrayScal = true;
		}

		MBSceneUIState state = MBSceneManager.Instance().GetCurrentSceneState();
		{
			// AnimateOpen runs before SetData, so m_tweener already holds this opening's tween
			// when OpenTutorial starts polling it.
			AnimateOpen();
			SetData(mbcard, false, m_isGrayScal, -25);
			
			gameObject.SetActive(true);

			gameObject.transform.localScale = Vector3.one;
		}

		m_isOpenFromInvenPopup = false;
	}

	// 리절트에서 도감 이미지를 통해서 랜드마크 정보 보기 - 카드 합치기 기능 지원 안함
	public void OpenOnResultScene(MBCardFrame2 card)
	{
		// Opens from the result screen with the passed frame's own card object, without looking it
		// up in the user list. The frame is kept as m_origin for level-up updates, the route block
		// is hidden and y is -73.
		m_isOpenFromInvenPopup = false;
		m_origin = card;

		MBSceneUIState state = MBSceneManager.Instance().GetCurrentSceneState();
		{
			AnimateOpen();
            SetData(card.m_infoCard, false, false, -73);
			gameObject.SetActive(true);

			gameObject.transform.localScale = Vector3.one;
		}

		m_isOpenFromInvenPopup = false;
	}

	// 카드 덱에서 보유 카드 리스트를 선택해서 팝업 띄울때 운드마크 정보 보기 - 합치기 기능 지원
	public void OpenOnCardDeck(MBCardFrame2 card, MBUIBuildingDeck2 deck)
	{
		// The only entry that records a deck and turns merge on. It shows the route block, keeps
		// the frame's greyed state and uses y 43.
		Debug.LogWarning("OpenOnCardDeck");

		m_buildingDeck = deck;
		m_origin = card;

		m_isOpenFromInvenPopup = true;

		AnimateOpen();
        SetData(card.m_infoCard, true, card.isGrayScal, 43);
		gameObject.SetActive(true);

		m_isOpenFromInvenPopup = true;
	}

	// 좌측 보유 도감에서 카드 정보 보기, 리스트 팝업에서 카드 정보 보기
	public void SetData(MBInfoCard infoCard, bool isGetPath = false, bool isGrayScale = false, float y = 0)
	{
		// Central redraw. It stores the card and options, redraws the big frame, and works out the
		// price, experience progress, max state, deck state and merge eligibility. From these it
		// picks the info mode and button layout, sizes the frame for the route block and starts
		// the tutorial coroutine. It runs again after gold changes, level-ups and tab switches,
		// rebuilding the whole view from current state each time.
		if (m_root == null)
		{
			LinkObjects();
		}

		m_isGrayScal = isGrayScale;
		m_infoCard = infoCard;
		m_isGetPath = isGetPath;
		m_newPosY = y;

		UpdateSprite(m_infoCard, isGrayScale);

		double upgradePrice = MBUtil.GetBuildingUpgradePrice((int)m_infoCard.grade, m_infoCard.m_nLevel);
		if (m_infoCard.GetCard() != null && m_infoCard.GetCard().m_imgType == FM_IMG_TYPE.colorNotUse)
		{
			upgradePrice = MBUtil.GetSpecialMarkBuildingUpgradePrice((int)m_infoCard.grade, m_infoCard.m_nLevel);
		}
		else
		{
			upgradePrice = MBUtil.GetBuildingUpgradePrice((int)m_infoCard.grade, m_infoCard.m_nLevel);
		}

		// Convert.ToInt32 rounds to the nearest whole number with halves to even, so 1250.5
		// becomes 1250 and 1251.5 becomes 1252. A price beyond int range throws OverflowException.
		int upgradePriceInt = System.Convert.ToInt32(upgradePrice);

		// Experience is measured within the current level: curExp is what was gained since the
		// level began, maxExp the span to the next level. Example: exp 130, level start 100, next
		// level 180 gives 30 of 80.
		float curExp = (m_infoCard.m_nExp - m_infoCard.GetExpCurentLv());
		float maxExp = (m_infoCard.GetExpToNextLv() - m_infoCard.GetExpCurentLv());
		float tempExp = 1f;

		// A span of zero or less means the table has no next level in this grade, so the span is
		// taken to level 0 of the next grade's experience table instead.
		if (maxExp <= 0)
		{
			int nextGrade = (int)m_infoCard.grade + 1;
			MBDataExp dataExp1 = MBCard.GetExpData(m_infoCard.GetCard().m_nExpType, (MB_CARD_GRADE)nextGrade);
			maxExp = (dataExp1.GetExp(0) - m_infoCard.GetExpCurentLv());
		}

		// Max means the top level of the card's highest grade; only then does the max panel
		// replace the preview.
		bool isMax = m_infoCard.IsLevelMax() && m_infoCard.GetCard().m_eMaxGrade == m_infoCard.grade;
		// 장착중인지에 대한 여부
		bool isEquip = m_infoCard.m_deck == 0;
		for (int i = 0; i < MBUserInfo.Instance.listCard.Count; i++)
		{
            if (MBUserInfo.Instance.listCard[i].m_nId == m_infoCard.m_nId)
			{
				isEquip = (MBUserInfo.Instance.listCard[i].m_deck == 0);

				m_cardFrame.SetNewAndUseTag(MBUserInfo.Instance.listCard[i].isNewTag, MBUserInfo.Instance.listCard[i].m_deck == 1);
				m_infoCard.m_deck = MBUserInfo.Instance.listCard[i].m_deck;
				m_infoCard.isNewTag = MBUserInfo.Instance.listCard[i].isNewTag;

				break;
			}
        }

		float progress = curExp / tempExp;
		float maxProgress = maxExp / tempExp;

		// Once gained exp reaches the span, isExp turns on and SetUpgradeButton enables the
		// upgrade button; gold affects only the price color.
		bool isExp = progress >= maxProgress;
		bool isEnoughGold = upgradePriceInt <= MBUserInfo.Instance.nGold.Val;
		bool isMix = _isMix(m_infoCard, isMax, isExp);

		// Greyed cards always get the preview layout and the upgrade-only button, whatever their
		// deck state.
		if (m_isGrayScal == true)
		{
			SetUpgradeInfo(1, m_infoCard);
			SetUpgradeButton(isExp, isEnoughGold);

			EnableChangeButton(eButtonState.eUpgrade);
		}
		// 장착중이 아닌 랜드마크
		else if (isEquip == false)
		{
			// 장착 안되고 MAX
			if (isMax)
			{
				// isEquip false: a max card shows the max panel with no buttons; any other card
				// shows the preview and the upgrade button, enabled only with enough exp.
				SetUpgradeInfo(3, m_infoCard);

				EnableChangeButton(eButtonState.eNone);
			}
			else
			{
				SetUpgradeInfo(1, m_infoCard);

				if (isExp == true && isEnoughGold == true)
				{
					SetUpgradeButton(isExp, isEnoughGold);

					EnableChangeButton(eButtonState.eUpgrade);
				}
				else if (isExp == true && isEnoughGold == false)
				{
					SetUpgradeButton(isExp, isEnoughGold);

					EnableChangeButton(eButtonState.eUpgrade);
				}
				else
				{
					// 부족수치 계산
					m_nLessCardCount = Convert.ToInt32(maxProgress - progress);
					SetUpgradeButton(isExp, isEnoughGold);

					EnableChangeButton(eButtonState.eUpgrade);
				}
			}
		}
		// 장착중 인 경우
		else
		{
			// MAX
			if (isMax)
			{
				// isEquip true: a change button is always shown. Merge takes the place of upgrade
				// whenever _isMix allows it; otherwise a max card gets change alone and any other
				// card gets change plus upgrade.
				SetUpgradeInfo(3, m_infoCard);

				if (isMix)
				{
					EnableChangeButton(eButtonState.eChangeAndMix);
				}
				else
				{
					EnableChangeButton(eButtonState.eChange);
				}
			}
			else // 레벨 업 가능
			{
				SetUpgradeInfo(1, m_infoCard);

				if (isExp && isEnoughGold)
				{
					if (isMix)
					{
						EnableChangeButton(eButtonState.eChangeAndMix);
					}
					else
					{
						SetUpgradeButton(isExp, isEnoughGold);
						EnableChangeButton(eButtonState.eChangeAndUpgrade);
					}					
				}
				else if (isExp && !isEnoughGold)
				{
					if (isMix)
					{
						EnableChangeButton(eButtonState.eChangeAndMix);
					}
					else
					{
						SetUpgradeButton(isExp, isEnoughGold);
						EnableChangeButton(eButtonState.eChangeAndUpgrade);
					}
				}
				else
				{
					if (isMix)
					{
						EnableChangeButton(eButtonState.eChangeAndMix);
					}
					else
					{
						// 부족수치 계산
						m_nLessCardCount = Convert.ToInt32(maxProgress - progress);
						SetUpgradeButton(isExp, isEnoughGold);
						EnableChangeButton(eButtonState.eChangeAndUpgrade);
					}
				}
			}
		}

		// Each redraw returns to the info tab.
		m_info.SetActive(true);
		m_guide.SetActive(false);

		// The whole popup sits at y 0 with the route block and at -70 without; the y argument is
		// not used for this, only stored.
		Vector3 pos = transform.localPosition;
		m_getPath.SetActive(isGetPath);
		if (isGetPath == true)
		{
			m_frame1.height = 960;
			m_frame2.height = 920;

			pos.y = 0;
		}
		else
		{
			m_frame1.height = 770;
			m_frame2.height = 730;
			
			pos.y = -70;
		}

		transform.localPosition = pos;

		// Started on the main frame because the Open methods call SetData before activating the
		// popup, and an inactive object cannot run coroutines.
		MBGlobal.Instance().m_MainFrame.StartCoroutine(OpenTutorial(isGetPath));
	}

    /// <summary>
    /// Waits for the opening tween, then for players below level 5 whose matching landmark tutorial
    /// step is not done, shows a guide balloon. For a greyed card it points at the route title, and
    /// only when the route block is shown; for any other card it points at the frame's exp gauge.
    /// </summary>
    IEnumerator OpenTutorial(bool isGetPath)
	{
		while (m_tweener != null && m_tweener.finished == false)
		{
			yield return null;
		}

        if (m_isGrayScal)
        {
            if (false == FMMenuTutorialData.Instance().GetLandMarkTutoState(LandMarkPart.LandMarkNoHave))
            {
                if(isGetPath && MBUserInfo.Instance.nLevel.Val < 5)
                {
                    if (m_eventGuide == null)
                    {
                        m_eventGuide = MBUIBuildingTabLand.LoadGuide(gameObject); 
                    }

                    m_eventGuide.gameObject.SetActive(true);
                    MBUtil.SetLayerIncludeChild(m_eventGuide.gameObject, 10);
                    m_eventGuide.StartBalloon(LandMarkPart.LandMarkNoHave, 1, EventTutoBalloonType.RightDown, GetPathTitleObj, new Vector3(305f, 135f),
                                                MBText.tutorial_menu_landmark_nothand_talk2_new2, true, 0f, UIBasicSprite.Flip.Nothing, 0.5f, null, true);
                }
            }
        }
        else
        {
            if (false == FMMenuTutorialData.Instance().GetLandMarkTutoState(LandMarkPart.LandMarkHave) && MBUserInfo.Instance.nLevel.Val < 5)
            {
                if (m_eventGuide == null)
                {
                    m_eventGuide = MBUIBuildingTabLand.LoadGuide(gameObject); 
                }

                m_eventGuide.gameObject.SetActive(true);
                m_eventGuide.Place = FM_LandMarkPlace.Landmark;
                MBUtil.SetLayerIncludeChild(m_eventGuide.gameObject, 10);
                m_eventGuide.StartBalloon(LandMarkPart.LandMarkHave, 1, EventTutoBalloonType.RightDown, m_cardFrame.ExpGaugeGo, new Vector3(360f, 146f),
                                            MBText.tutorial_menu_landmark_hand_talk2_new2, true, 0f, UIBasicSprite.Flip.Nothing, 0.5f, null, true);
            }
        }
	}

	// 랜드마크 합치기 기능 사용 여부
	private bool _isMix(MBInfoCard infoCard, bool isMax, bool isExp)
	{
		// 도감에서 사용한 랜드마크 정보 보기 팝업은 합치기 기능 사용할 수 없음.
		if (m_isOpenFromInvenPopup == false)
		{
			return false;
		}

		// Merge replaces upgrade only for cards opened from the deck list that have m_deck 0,
		// enough growth, and no way to level (max, or not enough exp). The answer is then true as
		// soon as one of the first three deck slots holds a card that can still level or grade up.
		// It is false with no deck, fewer than three slots, or all three slots empty or fully
		// maxed.
		bool isEnableUpgrade = true;

		// 최대 강화
		if (isMax == true)
		{
			isEnableUpgrade = false;
		}
		else // 경험치 차이
		{
			isEnableUpgrade = isExp;
		}
		
		bool isEnoughExp = false;

		// 다음 제시된 기준 미만의 랜드마크인 경우 경험치 기준에 미달함. 
		MB_CARD_GRADE startGrade = infoCard.GetCard().m_eStartGrade;
		// Growth counts as enough above the start grade, or at the start grade from level index 2.
		// Example: a start-grade card at m_nLevel 1 fails; at m_nLevel 2 it passes.
		if ((int)infoCard.grade > (int)startGrade)
		{
			isEnoughExp = true;
		}
		else
		{
			isEnoughExp = infoCard.m_nLevel >= 2;
		}

		// 장착 되지 않았다.
		if (infoCard.m_deck == 0)
		{
			if (isEnoughExp == true)
			{
				if (isEnableUpgrade == false)
				{
					bool isMaxUse = true;

					if (m_buildingDeck == null)
					{
						return false;
					}

					if (m_buildingDeck.buildingSlots.Count >= 3)
					{
						for (int i = 0; i < 3; ++i)
						{
							MBInfoCard ic = m_buildingDeck.buildingSlots[i].m_infoCard;
							if (ic != null)
							{
								// 장착중인 카드로 다음 레벨로 갈 수 있으면 합치기 기능을 사용할 수 없음.
								if (ic.IsLevelMax() == false)
								{
									return true;
								}

								if (ic.GetCard().m_eMaxGrade != ic.grade)
								{
									return true;
								}
							}
						}
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Exp alone decides whether the button is enabled and blue or disabled and grey, with a
	/// matching outline color on both labels. Gold only colors the price text, white when
	/// affordable and red otherwise.
	/// </summary>
	private void SetUpgradeButton(bool bEnoughExp, bool bEnoughGold)
	{		
		if (bEnoughExp == true)
		{
			if (m_btnUpgrade != null)
			{
				m_btnUpgrade.isEnabled = true;
			}

			m_btnSprite.spriteName = "btn_blue";
			m_lbBtnPrice.effectColor = MBUtil.ColorBy256(0, 71, 126);
			m_lbBtnUpgradeText.effectColor = MBUtil.ColorBy256(0, 71, 126);
		}
		else
		{
			if (m_btnUpgrade != null)
			{
				m_btnUpgrade.isEnabled = false;
			}
			m_btnSprite.spriteName = "btn_gray";
			m_lbBtnPrice.effectColor = MBUtil.ColorBy256(104, 104, 104);
			m_lbBtnUpgradeText.effectColor = MBUtil.ColorBy256(104, 104, 104);
		}

		if (bEnoughGold == true)
		{
			m_lbBtnPrice.color = Color.white;			
		}
		else
		{
			m_lbBtnPrice.color = MBConstUI.GoldRedTextColor;
		}
    }

	/// <summary>
	/// Redraws the big frame at size 320 with shine order and gauge particles at 5 and the card's
	/// tags; does nothing before LinkObjects has made the frame.
	/// </summary>
	public void UpdateSprite(MBInfoCard infoCard, bool isGrayScale)
	{
		if (m_cardFrame != null)
		{
			m_cardFrame.SetCard(infoCard, 320, true, MBCardFrame2.eFrameType.Normal, isGrayScale, 1);

			m_cardFrame.ShineEffOrder = 5;
			m_cardFrame.SetGreenGaugeParticle(5);
			m_cardFrame.SetNewAndUseTag(infoCard.isNewTag, infoCard.m_deck == 1);
		}
	}

	/// <summary>
	/// Forwards the current card to the land tab script on the given object; nothing happens when
	/// the object lacks that script.
	/// </summary>
	public void OnClickedBuildingEquip(GameObject receiver)
	{
		MBUIBuildingTabLand script = receiver.GetComponent<MBUIBuildingTabLand>();
		if (script != null)
		{
			script.OnClickedEquipCard(m_infoCard);
		}
	}

	/// <summary>
	/// Shows the shortfall notice at the upgrade button's position, using the count from the last
	/// SetData.
	/// </summary>
	public void OnClickedDisableLevelUp()
	{
		MBUIBuildingNtfText script = m_objNtfText.GetComponent<MBUIBuildingNtfText>();
		if (script != null)
		{
			script.OnLessCardNotify(m_btnUpgrade.transform.position, m_nLessCardCount);
			script.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Plays the buff animation on the big frame: turns the buff visual off, restarts the card move
	/// clip, turns the buff back on after 0.5 s, and places a fresh effect prefab under the frame's
	/// InfoFrame. Each particle renderer's order is raised by sortOrder and the two mesh renderers
	/// are set to it. Example: a particle at order 2 with sortOrder 5 ends at 7, and both meshes at
	/// 5.
	/// </summary>
	private void BuffEffect(int sortOrder = 1)
	{
		m_cardFrame.Set100Buff(false);
		Animator ani = m_cardFrame.transform.GetComponent<Animator>();
		ani.enabled = true;
		ani.playbackTime = 0;
		ani.Play("100_Card_Move");
		MBGlobal.Instance().DelayFunc(0.5f, () =>
		{
			m_cardFrame.Set100Buff(true);
		});
		
		// The previous effect is destroyed first, so repeated level-ups leave one effect object.
		if (m_objBuff != null)
		{
			UnityEngine.Object.Destroy(m_objBuff);
		}

		m_objBuff = MBUtil.LoadPrefabInitTransform(MBResConst.BUNDLE_INGAME_PATH + "100_Create_FX", m_cardFrame.transform.Find("InfoFrame").gameObject);
		m_objBuff.transform.GetComponent<PaticleScale2>().particleScale = 1.05f;
		m_objBuff.transform.localPosition = new Vector3(-134.9f, -14.6f, 1f);
		
		MeshRenderer twinkle = m_objBuff.transform.Find("Card_In_Reflection").GetComponent<MeshRenderer>();
		MeshRenderer line = m_objBuff.transform.Find("Card_Glow_Highlight").GetComponent<MeshRenderer>();
		ParticleSystem[] particle = m_objBuff.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particle.Length; i++)
		{
			ParticleSystemRenderer pr = particle[i].gameObject.GetComponent<ParticleSystemRenderer>();
			if (pr != null)
			{
				pr.sortingOrder += sortOrder;
			}
		}
		twinkle.sortingOrder = sortOrder;
		line.sortingOrder = sortOrder;
	}

	/// <summary>
	/// Gold level-up. It computes the same price SetData shows, lets CheckForBuy confirm the
	/// purchase, then sends the request. On success it applies the returned card, logs a grade-up
	/// or level-up, writes the card back to the user list, plays the matching effect, and pays the
	/// cost the server reports. It then updates the origin frame and deck, applies deck updates,
	/// redraws and refreshes the land tab inventory. On failure a one-button error popup shows.
	/// </summary>
	public void OnClickedBuildingLevelUp()
	{
		if (m_infoCard == null)
		{
			return;
		}

		// Buff state before the request; the buff alert, ticker and effect play only when the card
		// had no buff beforehand.
		bool beforeBuff = m_cardFrame.IsBuff;
		double upgradePrice = MBUtil.GetBuildingUpgradePrice((int)m_infoCard.grade, m_infoCard.m_nLevel);
		if (m_infoCard.GetCard() != null && m_infoCard.GetCard().m_imgType == FM_IMG_TYPE.colorNotUse)
		{
			upgradePrice = MBUtil.GetSpecialMarkBuildingUpgradePrice((int)m_infoCard.grade, m_infoCard.m_nLevel);
		}
		else
		{
			upgradePrice = MBUtil.GetBuildingUpgradePrice((int)m_infoCard.grade, m_infoCard.m_nLevel);
		}

		int upgradePriceInt = System.Convert.ToInt32(upgradePrice);

		// The request is sent only from the purchase-confirmed callback; the last callback stores
		// the extra popup CheckForBuy hands back on the store scene.
		MBUtil.CheckForBuy(MB_SHOP_TYPE_PRICE.GOLD, upgradePriceInt, () =>
		{

			NetResponse cardResult = new NetResponse();
			cardResult.onDone = (result) =>
			{
				if (cardResult.isSuccess())
				{
					SetUpgradeEffectView(false);

					// Grade and level are captured before SetData overwrites m_infoCard, so a
					// grade-up can be detected and the previous values logged.
					int beforeGrade = (int)m_infoCard.grade;
					int beforeLevel = m_infoCard.m_nLevel;

					m_infoCard.SetData(result.retdata["card_info"]);
					int grade = (int)m_infoCard.grade;
					bool isGradeUp = beforeGrade < grade;

					if (isGradeUp)
					{
						LogDataForKakao logDataEvent = new LogDataForKakao();
						logDataEvent.label = "등급업재료";
						logDataEvent.valueStr = m_infoCard.m_objCard.StrName;
						logDataEvent.memo = m_infoCard.nationCode.ToString();
						logDataEvent.actionAttr1 = beforeGrade.ToString();
						logDataEvent.actionAttr2 = beforeLevel.ToString();
						LogForKakao.SendActionLog(LogForKakao.eActionLog.landmark_sub, logDataEvent);

						logDataEvent.label = "등급업결과";
						logDataEvent.valueStr = m_infoCard.m_objCard.StrName;
						logDataEvent.memo = m_infoCard.nationCode.ToString();
						logDataEvent.actionAttr1 = m_infoCard.GradeInt.ToString();
						logDataEvent.actionAttr2 = m_infoCard.m_nLevel.ToString();
						LogForKakao.SendActionLog(LogForKakao.eActionLog.landmark_upGrade, logDataEvent);
					}
					else
					{
						LogDataForKakao logDataEvent = new LogDataForKakao();
						logDataEvent.valueStr = m_infoCard.m_objCard.StrName;
						logDataEvent.memo = m_infoCard.nationCode.ToString();
						logDataEvent.actionAttr1 = m_infoCard.GradeInt.ToString();
						logDataEvent.actionAttr2 = m_infoCard.m_nLevel.ToString();
						LogForKakao.SendActionLog(LogForKakao.eActionLog.landmark_levelUp, logDataEvent);
					}
					


					// Every list entry with this card id is replaced by the m_infoCard object
					// itself, so the popup and the user list share one instance afterward.
					for (int i = 0; i < MBUserInfo.Instance.listCard.Count; i++)
					{
						MBInfoCard infoCard = MBUserInfo.Instance.listCard[i];
						if (infoCard.m_nId == m_infoCard.m_nId)
						{
							MBUserInfo.Instance.listCard[i] = m_infoCard;
						}
					}

					if (m_levelupEff != null)
					{
						DestroyImmediate(m_levelupEff);
					}

					if (isGradeUp)
					{
						m_levelupEff = m_cardFrame.GradeUpEffect();
					}
					else
					{
						m_levelupEff = m_cardFrame.LevelUpEffect();
					}
					
					// 현재 정보 갱신
					m_cardFrame.SetCard(m_infoCard, 320, true);
					m_cardFrame.SetNewAndUseTag(m_infoCard.isNewTag, m_infoCard.m_deck == 1);

					// The cost paid is the response's excute_price when that field is present;
					// otherwise 0 is paid.
					double excutePrice = 0;
					if(result.retdata["excute_price"] != null)
						excutePrice = result.retdata["excute_price"].AsDouble;

					MBUserInfo.Instance.PayCost(MB_SHOP_TYPE_PRICE.GOLD, excutePrice);

					// Makes UpdateClose refetch the building inventory when the popup closes.
					m_bUpdateInfo = true;

					if (m_origin != null)
					{
						if (isGradeUp)
						{
							m_origin.UpdateInfoByUpgrade(m_infoCard, 181, true, MBCardFrame2.eFrameType.Small);
						}
						else
						{
							m_origin.UpdateInfoByLevelUp(m_infoCard, 181, true, MBCardFrame2.eFrameType.Small);
						}

					}
					
					if (m_buildingDeck != null)
					{
						m_buildingDeck.UpdateCard(false);
					}

					if (beforeBuff == false)
					{
						MBGlobal.Instance().m_MainFrame.BuffAlert = true;
						MBGlobal.Instance().m_MainFrame.BuffAlertText = MBText.Popup_newcard_levelup;
						MBGlobal.Instance().m_MainFrame.SetNewTickerPos(m_newPosY);
						BuffEffect(5);
					}

					// 덱에 장착된 카드도 갱신
					JSONArray arr = result.retdata["deck_update"].AsArray;
					for (int i = 0; i < MBUserInfo.Instance.listCard.Count; i++)
					{
						MBInfoCard infoCard = MBUserInfo.Instance.listCard[i];
						for (int j = 0; j < arr.Count; j++)
						{
							if (infoCard.m_nId == arr[j]["card_id"].AsInt)
							{
								MBUserInfo.Instance.listCard[i].SetData(arr[j]);
							}
						}
					}

					// The redraw keeps the route block as shown; the other options fall back to
					// their defaults, so m_newPosY becomes 0 and the card is drawn in colour.
					SetData(m_infoCard, m_getPath.activeInHierarchy);

					MBSceneUIState state = MBSceneManager.Instance().GetCurrentSceneState();
					if (null != state && state.m_eScene == MB_SCENE._021_CARD_DECK)
					{
						Scene021CardDeck scene = state as Scene021CardDeck;
						if (null != scene.m_landTab)
						{
							scene.m_landTab.UpdateInvenCard();
						}
					}
				}
				else
				{
					// A failed reply changes nothing locally except showing this popup.
					MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.carddeck_levelup_fail_title,
																			MBText.carddeck_levelup_fail_text);
				}
			};
			
			StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCardLevelUp(m_infoCard, null, MB_SHOP_TYPE_PRICE.GOLD, 0, null, cardResult));
		}, null, (addPopup) => {
			Scene400Store1.m_systemPopup = addPopup;
		});
	}

	public void OnClickedBuildingCardMix()
	{
		_OpenSelectPopup();
	}

	public void OnClickedChangeLandmark()
	{
		_OpenSelectPopup(false);
	}

	/// <summary>
	/// Opens the three-card selection for merge (mix true) or swap. With a deck, the first three
	/// slot cards fill it. Without one, it collects the user's cards of the target's nation with
	/// non-zero m_deck and m_deckNation, sorted as on the deck scene, and does nothing when there
	/// are fewer than three. Slot frames are created on first use at scale 0.37, and checks and the
	/// selection reset on every opening.
	/// </summary>
	private void _OpenSelectPopup(bool mix = true)
	{
		List<MBInfoCard> cardList = new List<MBInfoCard>();
		if (m_buildingDeck == null)
		{
			for (int i = 0; i < MBUserInfo.Instance.listCard.Count; ++i)
			{
				MBInfoCard cardInfo = MBUserInfo.Instance.listCard[i];

				if (cardInfo == null)
				{
					continue;
				}

				// Candidates share the target's nation and have non-zero m_deck and m_deckNation;
				// null entries are skipped.
				if (m_infoCard.nationCode != cardInfo.nationCode)
				{
					continue;
				}

				if (cardInfo.m_deck == 0)
				{
					continue;
				}

				if (cardInfo.m_deckNation == 0)
				{
					continue;
				}

				cardList.Add(cardInfo);
			}

			// Returning here keeps the sub-popup closed, because the code below reads cardList
			// indexes 0 to 2.
			if (cardList.Count < 3)
			{
				return;
			}

			cardList.Sort(Scene021CardDeck.SortBuildingCard);
		}

		m_isMixPopup = mix;

		m_lbCardSelectTitle.text = m_isMixPopup == true ? MBText.cardchoice_material : MBText.cardchoice_change;

		m_goCardSelectPopup.SetActive(true);
		_InitCheck();

		if (null == m_SelectCard_1)
		{
			GameObject obj = MBUtil.LoadCardPrefab<MBCardFrame2>(m_goSelectCardParent_1,false);
			obj.transform.localPosition = Vector3.zero;
			m_SelectCard_1 = obj.GetComponent<MBCardFrame2>();

			m_SelectCard_1.transform.localScale = new Vector3(0.37f, 0.37f, 1.0f);
		}
		if (null == m_SelectCard_2)
		{
			GameObject obj = MBUtil.LoadCardPrefab<MBCardFrame2>(m_goSelectCardParent_2, false);
			obj.transform.localPosition = Vector3.zero;
			m_SelectCard_2 = obj.GetComponent<MBCardFrame2>();

			m_SelectCard_2.transform.localScale = new Vector3(0.37f, 0.37f, 1.0f);
		}
		if (null == m_SelectCard_3)
		{
			GameObject obj = MBUtil.LoadCardPrefab<MBCardFrame2>(m_goSelectCardParent_3, false);
			obj.transform.localPosition = Vector3.zero;
			m_SelectCard_3 = obj.GetComponent<MBCardFrame2>();

			m_SelectCard_3.transform.localScale = new Vector3(0.37f, 0.37f, 1.0f);
		}

		Debug.Log1("m_infoCard.GetCard().StrName : " + m_infoCard.GetCard().StrName);
		// 합치기 기능 지원.
		if (m_buildingDeck != null)
		{
			if(m_isMixPopup == true)
			{
				// 슬롯에 장착된 카드 이미지 타입이 대상 카드인 infoCard 와 같은 것을 확인.
				bool isEnableMix = false;

				// In merge mode each slot's SetCard gets a last flag from comparing that card's
				// image type with the target's; the flag is true when they differ. Swap mode
				// passes no such flag.
				if (m_buildingDeck.buildingSlots[0].m_infoCard.GetCard().m_imgType == m_infoCard.GetCard().m_imgType)
				{
					isEnableMix = false;
				}
				else
				{
					isEnableMix = true;
				}

				m_SelectCard_1.SetCard(m_buildingDeck.buildingSlots[0].m_infoCard, 20, true, MBCardFrame2.eFrameType.Normal, false, 1, false, 0, isEnableMix);

				if (m_buildingDeck.buildingSlots[1].m_infoCard.GetCard().m_imgType == m_infoCard.GetCard().m_imgType)
				{
					isEnableMix = false;
				}
				else
				{
					isEnableMix = true;
				}

				m_SelectCard_2.SetCard(m_buildingDeck.buildingSlots[1].m_infoCard, 20, true, MBCardFrame2.eFrameType.Normal, false, 1, false, 0, isEnableMix);

				if (m_buildingDeck.buildingSlots[2].m_infoCard.GetCard().m_imgType == m_infoCard.GetCard().m_imgType)
				{
					isEnableMix = false;
				}
				else
				{
					isEnableMix = true;
				}

				m_SelectCard_3.SetCard(m_buildingDeck.buildingSlots[2].m_infoCard, 20, true, MBCardFrame2.eFrameType.Normal, false, 1, false, 0, isEnableMix);
			}
			else
			{
				m_SelectCard_1.SetCard(m_buildingDeck.buildingSlots[0].m_infoCard, 20, true, MBCardFrame2.eFrameType.Normal, false);
				m_SelectCard_2.SetCard(m_buildingDeck.buildingSlots[1].m_infoCard, 20, true, MBCardFrame2.eFrameType.Normal, false);
				m_SelectCard_3.SetCard(m_buildingDeck.buildingSlots[2].m_infoCard, 20, true, MBCardFrame2.eFrameType.Normal, false);
			}
		}
		else // 도감 fw 상태 등에서 카드 합치기 팝업을 띄운 경우 - 합치기 기능 미지원.
		{
			if (m_isMixPopup == true)
			{
				// 슬롯에 장착된 카드 이미지 타입이 대상 카드인 infoCard 와 같은 것을 확인.
				bool isEnableMix = false;

				if (cardList[0].GetCard().m_imgType == m_infoCard.GetCard().m_imgType)
				{
					isEnableMix = false;
				}
				else
				{
					isEnableMix = true;
				}

				m_SelectCard_1.SetCard(cardList[0], 20, true, MBCardFrame2.eFrameType.Normal, false, 1, false, 0, isEnableMix);
				
				if (cardList[1].GetCard().m_imgType == m_infoCard.GetCard().m_imgType)
				{
					isEnableMix = false;
				}
				else
				{
					isEnableMix = true;
				}

				m_SelectCard_2.SetCard(cardList[1], 20, true, MBCardFrame2.eFrameType.Normal, false, 1, false, 0, isEnableMix);

				if (cardList[2].GetCard().m_imgType == m_infoCard.GetCard().m_imgType)
				{
					isEnableMix = false;
				}
				else
				{
					isEnableMix = true;
				}

				m_SelectCard_3.SetCard(cardList[2], 20, true, MBCardFrame2.eFrameType.Normal, false, 1, false, 0, isEnableMix);
			}
			else
			{
				m_SelectCard_1.SetCard(cardList[0], 20, true, MBCardFrame2.eFrameType.Normal, false);
				m_SelectCard_2.SetCard(cardList[1], 20, true, MBCardFrame2.eFrameType.Normal, false);
				m_SelectCard_3.SetCard(cardList[2], 20, true, MBCardFrame2.eFrameType.Normal, false);
			}
		}

		// Stops any exp animation left from an earlier merge, so each frame shows its current exp.
		m_SelectCard_1.StopExpAddAnimation();
		m_SelectCard_2.StopExpAddAnimation();
		m_SelectCard_3.StopExpAddAnimation();

	}

	public void OnClickedCardSelectPopupClose()
	{
		m_goCardSelectPopup.SetActive(false);

		m_SelectCard_1.StopExpAddAnimation();
		m_SelectCard_2.StopExpAddAnimation();
		m_SelectCard_3.StopExpAddAnimation();
	}

	/// <summary>
	/// The check mark appears only when SetSelectCard accepts the slot; the same holds for the
	/// other two slots.
	/// </summary>
	public void OnClickedSeleCard_1()
	{
		if(SetSelectCard(m_SelectCard_1) == true)
		{
			m_goSelectCardCheck_1.SetActive(true);
		}
	}

	public void OnClickedSeleCard_2()
	{
		if(SetSelectCard(m_SelectCard_2) == true)
		{
			m_goSelectCardCheck_2.SetActive(true);
		}
	}


	public void OnClickedSeleCard_3()
	{
		if(SetSelectCard(m_SelectCard_3) == true)
		{
			m_goSelectCardCheck_3.SetActive(true);
		}
	}

	/// <summary>
	/// Accepts a slot card unless there is no target, any slot is still animating exp, or the merge
	/// validation fails. Accepting clears the check marks and the previous selection first, so one
	/// slot is marked, then shows the merge-on or change-on button for the current mode.
	/// </summary>
	private bool SetSelectCard(MBCardFrame2 card)
	{
		if (m_infoCard == null)
			return false;

		if (_isExpProgressBarAction() == true)
			return false;

		if (true == _ChecCardExpkAndOpenErrPopup(card.m_infoCard))
		{
			_InitCheck();
			m_SelectCard = card;
			if(m_isMixPopup == true)
			{
				m_cardMixOff.SetActive(false);
				m_cardMixOn.SetActive(true);

				m_goBtnChangeOn.SetActive(false);
				m_goBtnChangeOff.SetActive(false);
			}
			else
			{
				m_cardMixOff.SetActive(false);
				m_cardMixOn.SetActive(false);

				m_goBtnChangeOn.SetActive(true);
				m_goBtnChangeOff.SetActive(false);
			}
				

			return true;
		}

		return false;
	}
	/// <summary>
	/// Computes the count shown in the merge confirmation from the target's exp and the one-based
	/// start grades of target and material.
	/// </summary>
	public int GetMixCard(bool bSpecialCard, int nDefaultGrade, float expCnt, int selectGrade)
	{
		bSpecialCard = false;

		int cnt = 0;

		if (bSpecialCard)
		{
			switch (nDefaultGrade)
			{
				case 1:
					{
						if (selectGrade == 1)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 15 / 100);
						}
						else if (selectGrade == 2)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 10 / 100);
						}
						else if (selectGrade == 3)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 5 / 100);
						}
						else if (selectGrade == 4)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 1 / 100);
						}
						else if (selectGrade == 5)
						{
							cnt = 0;
						}
						else if (selectGrade == 6)
						{
							cnt = 0;
						}
					}
					break;
				case 2:
					{
						if (selectGrade == 1)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 20 / 100);
						}
						else if (selectGrade == 2)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 15 / 100);
						}
						else if (selectGrade == 3)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 10 / 100);
						}
						else if (selectGrade == 4)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 5 / 100);
						}
						else if (selectGrade == 5)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 1 / 100);
						}
						else if (selectGrade == 6)
						{
							cnt = 0;
						}
					}
					break;
				case 3:
					{
						if (selectGrade == 1)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 100 / 100);
						}
						else if (selectGrade == 2)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 20 / 100);
						}
						else if (selectGrade == 3)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 15 / 100);
						}
						else if (selectGrade == 4)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 10 / 100);
						}
						else if (selectGrade == 5)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 5 / 100);
						}
						else if (selectGrade == 6)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 1 / 100);
						}
					}
					break;
				case 4:
					{
						if (selectGrade == 1)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 200 / 100);
						}
						else if (selectGrade == 2)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 100 / 100);
						}
						else if (selectGrade == 3)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 20 / 100);
						}
						else if (selectGrade == 4)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 15 / 100);
						}
						else if (selectGrade == 5)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 10 / 100);
						}
						else if (selectGrade == 6)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 5 / 100);
						}
					}
					break;
				case 5:
					{
						if (selectGrade == 1)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 300 / 100);
						}
						else if (selectGrade == 2)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 200 / 100);
						}
						else if (selectGrade == 3)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 100 / 100);
						}
						else if (selectGrade == 4)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 20 / 100);
						}
						else if (selectGrade == 5)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 15 / 100);
						}
						else if (selectGrade == 6)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 10 / 100);
						}
					}
					break;
				case 6:
					{
						if (selectGrade == 1)
						{
							cnt = 0;
						}
						else if (selectGrade == 2)
						{
							cnt = 0;
						}
						else if (selectGrade == 3)
						{
							cnt = 0;
						}
						else if (selectGrade == 4)
						{
							cnt = 0;
						}
						else if (selectGrade == 5)
						{
							cnt = 0;
						}
						else if (selectGrade == 6)
						{
							cnt = 0;
						}
					}
					break;
			}
			return cnt;
		}
		else
		{
			// Rows are the target's grade and columns the material's. The percent is 100 for equal
			// grades, rises to 200 to 500 as the target outranks the material, and falls to 20,
			// 15, 10, 5 and 1 as the material outranks it. The result is the ceiling of expCnt
			// times the percent over 100. Example: target 3, material 1 uses 300 percent, so exp
			// 45 gives 135; target 1, material 2 uses 20 percent, so 45 gives 9. A grade-6 target
			// or any grade outside 1 to 6 gives 0.
			switch (nDefaultGrade)
			{
				//--일반 컬러 마크 재료 카드---------------
				case 1:
					{
						if (selectGrade == 1)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 100 / 100);
						}
						else if (selectGrade == 2)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 20 / 100);
						}
						else if (selectGrade == 3)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 15 / 100);
						}
						else if (selectGrade == 4)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 10 / 100);
						}
						else if (selectGrade == 5)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 5 / 100);
						}
						else if (selectGrade == 6)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 1 / 100);
						}
					}
					break;
				case 2:
					{
						if (selectGrade == 1)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 200 / 100);
						}
						else if (selectGrade == 2)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 100 / 100);
						}
						else if (selectGrade == 3)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 20 / 100);
						}
						else if (selectGrade == 4)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 15 / 100);
						}
						else if (selectGrade == 5)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 10 / 100);
						}
						else if (selectGrade == 6)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 5 / 100);
						}
					}
					break;
				case 3:
					{
						if (selectGrade == 1)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 300 / 100);
						}
						else if (selectGrade == 2)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 200 / 100);
						}
						else if (selectGrade == 3)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 100 / 100);
						}
						else if (selectGrade == 4)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 20 / 100);
						}
						else if (selectGrade == 5)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 15 / 100);
						}
						else if (selectGrade == 6)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 10 / 100);
						}
					}
					break;
				case 4:
					{
						if (selectGrade == 1)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 400 / 100);
						}
						else if (selectGrade == 2)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 300 / 100);
						}
						else if (selectGrade == 3)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 200 / 100);
						}
						else if (selectGrade == 4)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 100 / 100);
						}
						else if (selectGrade == 5)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 20 / 100);
						}
						else if (selectGrade == 6)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 15 / 100);
						}
					}
					break;
				case 5:
					{
						if (selectGrade == 1)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 500 / 100);
						}
						else if (selectGrade == 2)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 400 / 100);
						}
						else if (selectGrade == 3)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 300 / 100);
						}
						else if (selectGrade == 4)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 200 / 100);
						}
						else if (selectGrade == 5)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 100 / 100);
						}
						else if (selectGrade == 6)
						{
							cnt = (int)Mathf.Ceil(expCnt * 1 * 20 / 100);
						}
					}
					break;
				case 6:
					{
						if (selectGrade == 1)
						{
							cnt = 0;
						}
						else if (selectGrade == 2)
						{
							cnt = 0;
						}
						else if (selectGrade == 3)
						{
							cnt = 0;
						}
						else if (selectGrade == 4)
						{
							cnt = 0;
						}
						else if (selectGrade == 5)
						{
							cnt = 0;
						}
						else if (selectGrade == 6)
						{
							cnt = 0;
						}
					}
					break;
			}

			return cnt;
		}
	}

	/// <summary>
	/// Blocks a second merge request. _OnCardMix sets it when sending, co_CloseSelectPopup clears
	/// it after the exp animation, and OnEnable resets it.
	/// </summary>
	private bool isOverlapTouchInCardMix = false;

	/// <summary>
	/// Checks the selected material against the target: something is picked, it is not the same
	/// inventory item, the image types match, and the target is not colorNotUse. It then shows a
	/// confirmation with the computed count and sends the merge when the first button is pressed.
	/// </summary>
	public void OnCardMix()
	{
		if (isOverlapTouchInCardMix == true)
		{
			return;
		}

		if (m_SelectCard == null)
		{
			MBUIStateManager.Instance.PushPopupBasic1Btn(MBText.carddeck_select_main_card_title, MBText.manage_building_reinforce_2);
			return;
		}

		if (m_SelectCard != null && m_infoCard != null)
		{
			if (m_infoCard.m_i64InvenId == m_SelectCard.m_infoCard.m_i64InvenId)
			{
				MBUIStateManager.Instance.PushPopupBasic1Btn(string.Empty, "자기 자신을 재료로 사용해서 강화할 수 없습니다.");
				return;
			}

			if (m_infoCard.GetCard().m_imgType != m_SelectCard.m_infoCard.GetCard().m_imgType)
			{
				MBUIStateManager.Instance.PushPopupBasic1Btn(string.Empty, MBText.landmark_meterial_special_error);
				return;
			}

			// colorNotUse targets cannot be merged here and get the special-material error instead
			// of a confirmation.
			if (m_infoCard.GetCard().m_imgType == FM_IMG_TYPE.colorNotUse)
			{
				MBUIStateManager.Instance.PushPopupBasic1Btn(MBText.carddeck_select_main_card_title, MBText.landmark_meterial_special_error);
			}
			else
			{
				// Start grades are turned into one-based numbers to match the rows and columns of
				// GetMixCard.
				int grade = (int)m_infoCard.GetCard().m_eStartGrade + 1;
				int selectGrade = (int)m_SelectCard.m_infoCard.GetCard().m_eStartGrade + 1;

				float infoCardExp = m_infoCard.m_nExp;
				bool isSpecial = false;

				if (m_SelectCard.m_infoCard.GetCard().m_imgType == FM_IMG_TYPE.colorNotUse)
				{
					isSpecial = true;
				}
				else
				{
					isSpecial = false;
				}
				int cnt = GetMixCard(isSpecial, grade, infoCardExp, selectGrade);

				string totalStr = string.Format(MBText.landmark_upgrade_alone, m_infoCard.GetCard().StrName);
				string subStr = string.Format(MBText.landmark_upgrade_count, m_SelectCard.m_infoCard.GetCard().StrName, cnt);
				string subWarning = MBText.landmark_upgrade_text_warning;

				MBBasicBtn2PopupSell popup = MBUIStateManager.Instance.PushPopupBasic2BtnSell(totalStr, subStr, subWarning);
				popup.m_onBtn0 = () =>
				{
					// 여기에 SendActionLog 넣지 않음. 시간순으로 처리해야 하고 성공해도 실패해도 강화를 시도한 것 까지는 기록하는 것이 좋음.
					_OnCardMix(m_infoCard.m_i64InvenId, m_SelectCard.m_infoCard.m_i64InvenId, m_SelectCard);
				};
			}			
		}
	}

	/// <summary>
	/// Blocks repeated swap requests; set when the request goes out and cleared in its reply,
	/// whatever the result.
	/// </summary>
	private bool isOverlapTouchInChange = false;

	/// <summary>
	/// Swaps the selected card into the deck in place of this one. Both inventory ids are sent; on
	/// success the card the server reports as on gets m_deck 1 and the selected card's former
	/// nation slot, the one reported off gets 0 and 0, and the deck redraws. The selection and the
	/// popup close on any reply.
	/// </summary>
	public void OnChangeLandmark()
	{
		if (isOverlapTouchInChange == true)
		{
			return;
		}

		if (m_SelectCard == null)
		{
			MBUIStateManager.Instance.PushPopupBasic1Btn(MBText.carddeck_select_main_card_title, MBText.manage_building_reinforce_2); 
			return;
		}

		if (m_SelectCard != null && m_infoCard != null)
		{
			isOverlapTouchInChange = true;
			Debug.Log(string.Format("랜드마크 장착 교체하기 요청. [{0}]{1} <-> [{2}]{3}", m_infoCard.m_i64InvenId, m_infoCard.GetCard().StrName, m_SelectCard.m_infoCard.m_i64InvenId, m_SelectCard.m_infoCard.GetCard().StrName));
			Debug.Log(string.Format("m_deck? [{0}]{1} <-> [{2}]{3}", m_infoCard.m_deck, m_infoCard.GetCard().StrName, m_SelectCard.m_infoCard.m_deck, m_SelectCard.m_infoCard.GetCard().StrName));
			Debug.Log(string.Format("m_deckNation? [{0}]{1} <-> [{2}]{3}", m_infoCard.m_deckNation, m_infoCard.GetCard().StrName, m_SelectCard.m_infoCard.m_deckNation, m_SelectCard.m_infoCard.GetCard().StrName));

			// 장착 교체 요청과 장착 교체 반영에 필요한 값 임시 보관
			int nation = m_SelectCard.m_infoCard.m_deckNation;

			// The nation slot was read before sending because the reply handler runs later and
			// must give it to the card going in.
			MBGlobal.Instance().m_MainFrame.StartCoroutine
			(
				MBNetworkHTTP.Instance().RequestFuncBDOnOffDeck
				(
					Convert.ToInt32(m_infoCard.m_i64InvenId), Convert.ToInt32(m_SelectCard.m_infoCard.m_i64InvenId),
					new NetResponse((result) =>
					{
						if (result.isSuccess())
						{
							int resultIdxOn = result.retdata["result_on_bd_idx"].AsInt;
							int resultIdxOff = result.retdata["result_off_bd_idx"].AsInt;

							Debug.Log(string.Format("교체 성공. ON[{0}] OFF[{1}]", resultIdxOn, resultIdxOff));

							for (int i = 0; i < MBUserInfo.Instance.listCard.Count; i++)
							{
								MBInfoCard tmpCard = MBUserInfo.Instance.listCard[i];
								if (tmpCard.m_i64InvenId == resultIdxOn)
								{
									tmpCard.m_deck = 1;
									tmpCard.m_deckNation = nation;
								}
								if (tmpCard.m_i64InvenId == resultIdxOff)
								{
									tmpCard.m_deck = 0;
									tmpCard.m_deckNation = 0;
								}
							}
							if (m_buildingDeck != null)
							{
								m_buildingDeck.UpdateCard(true);
							}
						}

						OnClickedCardSelectPopupClose();
						OnClickX();
						isOverlapTouchInChange = false;
					})));
		}
	}

	// 경험치 차감이 끝나고 강화 카드 선택 팝업을 닫음.
	private IEnumerator co_CloseSelectPopup(MBCardFrame2 cardFrame)
	{
		// Polls every frame until the main frame's exp bar animation stops, then allows merges
		// again and closes the selection and this popup.
		while (cardFrame.m_bExpProgressBarActionStop == false)
		{
			yield return null;
		}
		isOverlapTouchInCardMix = false;
		OnClickedCardSelectPopupClose();
		OnClickX();
	}

	/// <summary>
	/// Sends the merge request once per guard cycle. On success it builds the card from card_info
	/// and animates the main frame's exp bar up to the new total. It copies the result into the
	/// matching list entry, logs and removes the entry whose inventory id is delete_card_idx after
	/// resetting its card's grade to the start grade, refreshes the land tab and logs the merge.
	/// </summary>
	private void _OnCardMix(long lMaterialCardID, long lMainCardID, MBCardFrame2 mainCardFrame)
    {
		if (isOverlapTouchInCardMix == true)
		{
			return;
		}

		isOverlapTouchInCardMix = true;

		NetResponse cardMix = new NetResponse();
		cardMix.onDone = (result) =>
		{
			if (cardMix.isSuccess())
			{
                Debug.Log5("### CardMix! - " + cardMix.retdata.ToString());
                							
				MBInfoCard card = new MBInfoCard(result.retdata["card_info"]);
				int syncronizeCard = result.retdata["delete_card_idx"].AsInt;

				int expCount = result.retdata["action_add_exp"].AsInt;

				// The animation starts from the new total minus the added amount. Example: exp 250
				// with action_add_exp 60 animates from 190 to 250.
				float startExp = card.m_nExp - expCount;
				float endExp = card.m_nExp;

				mainCardFrame.DoExpProgressBarAction(startExp, endExp);
				StartCoroutine(co_CloseSelectPopup(mainCardFrame));

                for (int i = 0; i < MBUserInfo.Instance.listCard.Count; i++)
				{
					if (card.m_i64InvenId == MBUserInfo.Instance.listCard[i].m_i64InvenId)
					{
						MBUserInfo.Instance.listCard[i].SetData(card);
						break;
					}
				}

				// The consumed card is logged before removal and the loop stops at the first
				// match.
				for(int i = 0; i < MBUserInfo.Instance.listCard.Count; i++)
				{
					if(syncronizeCard == MBUserInfo.Instance.listCard[i].m_i64InvenId)
					{
						LogDataForKakao logDataEvent = new LogDataForKakao();
						logDataEvent.label = "강화재료";
						logDataEvent.valueStr = MBUserInfo.Instance.listCard[i].m_objCard.StrName;
						logDataEvent.memo = MBUserInfo.Instance.listCard[i].nationCode.ToString();
						logDataEvent.actionAttr1 = MBUserInfo.Instance.listCard[i].GradeInt.ToString();
						logDataEvent.actionAttr2 = MBUserInfo.Instance.listCard[i].m_nLevel.ToString();
						LogForKakao.SendActionLog(LogForKakao.eActionLog.landmark_sub, logDataEvent);


						MBCard tmp = MBUserInfo.Instance.listCard[i].GetCard();
						if (tmp != null)
						{
							tmp.m_eGrade = tmp.m_eStartGrade;
						}
						MBUserInfo.Instance.listCard.RemoveAt(i);
						break;
					}
				}

				MBSceneUIState state = MBSceneManager.Instance().GetCurrentSceneState();
				if (null != state && state.m_eScene == MB_SCENE._021_CARD_DECK)
				{
					Scene021CardDeck scene = state as Scene021CardDeck;
					if (null != scene.m_landTab)
					{
						scene.m_landTab.UpdateInvenCard();
					}
				}

				LogDataForKakao logDataEvent2 = new LogDataForKakao();
				logDataEvent2.label = "강화재료로 강화";
				logDataEvent2.valueStr = card.m_objCard.StrName;
				logDataEvent2.memo = card.nationCode.ToString();
				logDataEvent2.actionAttr1 = card.GradeInt.ToString();
				logDataEvent2.actionAttr2 = card.m_nLevel.ToString();
				LogForKakao.SendActionLog(LogForKakao.eActionLog.landmark_mix, logDataEvent2);
			}
		};
		
		MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCardMix((int)lMainCardID, (int)lMaterialCardID, cardMix));
	}

	/// <summary>
	/// Clears all three check marks and the selection, then shows the off state of the current
	/// mode's action button and hides the other mode's buttons.
	/// </summary>
	private void _InitCheck()
	{
		m_goSelectCardCheck_1.SetActive(false);
		m_goSelectCardCheck_2.SetActive(false);
		m_goSelectCardCheck_3.SetActive(false);
		m_SelectCard = null;

		if(m_isMixPopup == true)
		{
			m_cardMixOff.SetActive(true);
			m_cardMixOn.SetActive(false);

			m_goBtnChangeOn.SetActive(false);
			m_goBtnChangeOff.SetActive(false);
		}
		else
		{
			m_cardMixOff.SetActive(false);
			m_cardMixOn.SetActive(false);

			m_goBtnChangeOn.SetActive(false);
			m_goBtnChangeOff.SetActive(true);
		}
	}

	/// <summary>
	/// True while any slot frame still runs its exp bar animation; SetSelectCard refuses input
	/// meanwhile.
	/// </summary>
	private bool _isExpProgressBarAction()
	{
		if (m_SelectCard_1.m_bExpProgressBarActionStop == false || m_SelectCard_2.m_bExpProgressBarActionStop == false || m_SelectCard_3.m_bExpProgressBarActionStop == false)
		{
			// 액션 중이기 때문에 입력 받지 않는다.
			return true;
		}

		return false;
	}

	/// <summary>
	/// Merge mode only: the picked card must share the target's image type, must not be fully
	/// maxed, and must not already hold its maximum exp. Each failure shows its own popup and
	/// returns false; swap mode accepts any card.
	/// </summary>
	private bool _ChecCardExpkAndOpenErrPopup(MBInfoCard mainInfoCard)
	{
		Debug.Log1("m_infoCard.GetCard()" + m_infoCard.GetCard().StrName);

		if (m_isMixPopup)
		{
			if (mainInfoCard.GetCard().m_imgType != m_infoCard.GetCard().m_imgType)
			{
				MBUIStateManager.Instance.PushPopupBasic1Btn(string.Empty, MBText.landmark_meterial_special_error);
				return false;
			}

			if (mainInfoCard.IsLevelMax() == true && mainInfoCard.GetCard().m_eMaxGrade == mainInfoCard.grade)
			{
				MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.landmark__meterial_error_title, MBText.landmark__meterial_error_text2);
				return false;
			}
			int maxExp = mainInfoCard.GetMaxExp();
			if (mainInfoCard.m_nExp >= maxExp)
			{
				MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.landmark__meterial_error_title, MBText.landmark__meterial_error_text1);
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Mode 2 hides every info panel; the back handler below restores mode 1.
	/// </summary>
	public void OnClickedMaxView()
	{
		SetUpgradeInfo(2, m_infoCard);
	}

	public void OnClickedMaxViewBack()
	{
		SetUpgradeInfo(1, m_infoCard);
	}

	// 정보, 가이드 탭 클릭
	public void OnClickedInfoTab()
	{
		// SetData rebuilds with the stored route and grey options; its y value falls back to 0.
		m_guide.SetActive(false);
		m_info.SetActive(true);

		SetData(m_infoCard, m_isGetPath, m_isGrayScal);
	}

	public void OnClickedGuideTab()
	{
		m_guide.SetActive(true);
		m_info.SetActive(false);
	}

	// 획득방법 클릭
	public void OnGoToStore()
	{		
		// On the card deck scene the land tab's inventory popup is closed without its tutorial;
		// then the building pack shop opens and this popup closes without the shop tutorial.
		MBSceneUIState state = MBSceneManager.Instance().GetCurrentSceneState();
		{
			if (null != state && state.m_eScene == MB_SCENE._021_CARD_DECK)
			{
				Scene021CardDeck scene = state as Scene021CardDeck;
				if (null != scene.m_landTab && null != scene.m_landTab.InvenPopup)
				{
					scene.m_landTab.InvenPopup.Close(false);
				}
			}
		}

		Scene400Store1.GoBuildingPackShop(true);

		Close(false);
	}

	/// <summary>
	/// Closes the inventory popup through its close-button handler, then the selection and this
	/// popup.
	/// </summary>
	public void OnGoLandTab()
	{
		MBSceneUIState state = MBSceneManager.Instance().GetCurrentSceneState();
		if (null != state && state.m_eScene == MB_SCENE._021_CARD_DECK)
		{
			Scene021CardDeck scene = state as Scene021CardDeck;
			if (null != scene.m_landTab && null != scene.m_landTab.InvenPopup)
			{
				scene.m_landTab.InvenPopup.OnCloseBtn();
			}
		}

		OnClickedCardSelectPopupClose();
		OnClickX();
	}

	// 이동 버튼 클릭
	public void OnGoToOriginalTown()
	{
		// The route button's mode is stored globally before OnGoToTown reads it.
		MBGlobal.Instance().IsSpeed = false;
		OnGoToTown();
	}

	public void OnGoToSpeedTown()
	{
		MBGlobal.Instance().IsSpeed = true;
		OnGoToTown();
	}

	/// <summary>
	/// Works only on the card deck scene. It compares the channel the player's total money
	/// qualifies for with the card's drop channel in the current mode. Equal or higher enters: the
	/// main menu's game-start flow runs and the next Update runs the version check. Lower shows an
	/// auto-closing notice. Example: money channel 3 and card channel 2 enters; money 1 and card 2
	/// does not.
	/// </summary>
	public void OnGoToTown()
	{
		MBSceneUIState state = MBSceneManager.Instance().GetCurrentSceneState();

		if (state == null)
		{
			return;
		}

		if (state.m_eScene == MB_SCENE._021_CARD_DECK)
		{
			// Game money and safe money are summed, so both count toward the channel.
			double tmpMoney = MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money;
			int moneyChannel = MBDesignData.GetChannelFromMoney2(tmpMoney, MBGlobal.Instance().IsSpeed);
			int cardChannel = MBDesignData.GetRoomNuminBuildingList(m_infoCard.m_nId, MBGlobal.Instance().IsSpeed);

			Debug.Log(string.Format("### Money Channel:{0} Card Channel:{1}", moneyChannel, cardChannel));

			bool canEnter = false;

			if (moneyChannel == cardChannel)
			{
				canEnter = true;
			}
			else if (moneyChannel > cardChannel)
			{
				canEnter = true;
			}
			else
			{
				canEnter = false;

				// 입장 불가 메시지 표시.
				MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(string.Empty, MBText.channel_enter_fail2, true, 1f);
			}
			
			if (canEnter == true)
			{
				// 모든 진행 팝업 닫기.
				Scene010MainMenu script010 = MBSceneManager.Instance().GetSceneState(MB_SCENE._010_MAIN_MENU) as Scene010MainMenu;
				if (script010 != null)
				{
					script010.OnClickedGameStart();
				}

				// Update picks this up one frame later.
				m_bTcpConnect = true;

				// tcp 초기화
				if (MBNetworkTcpManager.Instance().IsConnected() == false)
				{
					// Without a TCP connection, the nickname is cut to NETWORK_UERNAME_LENGTH
					// UTF-8 bytes inside a zero-filled buffer one byte longer, then decoded back.
					// The string therefore keeps trailing NUL characters up to the buffer length.
					// Example: if the limit were 16, a 5-byte name would come back as its 5
					// characters plus 12 NULs.
					MBGamePlayManager.Instance().str_UserName = MBUserInfo.Instance.strNickname;
					int i;
					byte[] bytes_UTF8 = System.Text.Encoding.UTF8.GetBytes(MBGamePlayManager.Instance().str_UserName);
					byte[] tmpBtyeName = new byte[MBConst.NETWORK_UERNAME_LENGTH + 1];
					for (i = 0; i < MBConst.NETWORK_UERNAME_LENGTH; i++)
					{
						tmpBtyeName[i] = 0;
					}

					int Len = (bytes_UTF8.Length < MBConst.NETWORK_UERNAME_LENGTH) ? bytes_UTF8.Length : MBConst.NETWORK_UERNAME_LENGTH;
					for (i = 0; i < Len; i++)
					{
						tmpBtyeName[i] = bytes_UTF8[i];
					}

					// 문자열 compress
					MBGamePlayManager.Instance().str_UserName = System.Text.Encoding.UTF8.GetString(tmpBtyeName);
				}
			}
		}
	}

	/// <summary>
	/// Button layouts that SetData chooses and EnableChangeButton applies.
	/// </summary>
	public enum eButtonState
	{
		eNone = 0,
		eUpgrade = 1,
		eChange = 2,
		eChangeAndMix = 3,
		eChangeAndUpgrade = 4
	}

	/// <summary>
	/// Shows and places the upgrade, change and merge buttons. eNone hides all three; eUpgrade
	/// centres a wide upgrade button; eChange centres a wide change button; eChangeAndUpgrade puts
	/// a 360-wide change button on the left and a 446-wide upgrade button on the right;
	/// eChangeAndMix shows change and merge. Only layouts with the upgrade button rescale its glow.
	/// </summary>
	public void EnableChangeButton(eButtonState type)
	{
		switch(type)
		{
			case eButtonState.eNone:
				{
					m_btnUpgrade.gameObject.SetActive(false);
					m_btnChange.gameObject.SetActive(false);
					m_btnCardMix.gameObject.SetActive(false);
				}
				break;

			case eButtonState.eUpgrade:
				{
					m_btnUpgrade.gameObject.SetActive(true);
					m_btnChange.gameObject.SetActive(false);
					m_btnCardMix.gameObject.SetActive(false);

					m_btnUpgrade.transform.localPosition = new Vector3(0, -360, 0);
					
					MBWidgetUtil.SetDimensionSize(m_btnSprite.gameObject, 506, 130);
					m_lbBtnUpgradeText.transform.localPosition = new Vector3(-145, 10, 0);
					m_lbBtnPrice.transform.localPosition = new Vector3(185, 8, 0);

					if (UpGradeBtnEffectObj != null)
					{
						UpGradeBtnEffectObj.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
					}
				}
				break;

			case eButtonState.eChange:
				{
					m_btnUpgrade.gameObject.SetActive(false);
					m_btnChange.gameObject.SetActive(true);
					m_btnCardMix.gameObject.SetActive(false);

					m_btnChange.transform.localPosition = new Vector3(0, -360, 0);

					MBWidgetUtil.SetDimensionSize(m_btnChangeSprite.gameObject, 506, 130);
					m_lbBtnChangeUpgrade.transform.localPosition = new Vector3(0, 10, 0);
				}
				break;

			case eButtonState.eChangeAndUpgrade:
				{
					m_btnUpgrade.gameObject.SetActive(true);
					m_btnChange.gameObject.SetActive(true);
					m_btnCardMix.gameObject.SetActive(false);

					m_btnUpgrade.transform.localPosition = new Vector3(160, -360, 0);
					MBWidgetUtil.SetDimensionSize(m_btnSprite.gameObject, 446, 130);
					m_lbBtnUpgradeText.transform.localPosition = new Vector3(-125, 10, 0);
					m_lbBtnPrice.transform.localPosition = new Vector3(162, 8, 0);

					m_btnChange.transform.localPosition = new Vector3(-200, -360, 0);					
					MBWidgetUtil.SetDimensionSize(m_btnChangeSprite.gameObject, 360, 130);
					m_lbBtnChangeUpgrade.transform.localPosition = new Vector3(0, 10, 0);

					if (UpGradeBtnEffectObj != null)
					{
						UpGradeBtnEffectObj.transform.localScale = new Vector3(0.75f, 0.85f, 0.85f);
					}
				}
				break;

			case eButtonState.eChangeAndMix:
				{
					m_btnUpgrade.gameObject.SetActive(false);
					m_btnChange.gameObject.SetActive(true);
					m_btnCardMix.gameObject.SetActive(true);

					// The change button shares the left position with eChangeAndUpgrade; the merge
					// button keeps the position it already has.
					m_btnChange.transform.localPosition = new Vector3(-200, -360, 0);
					MBWidgetUtil.SetDimensionSize(m_btnChangeSprite.gameObject, 360, 130);
					m_lbBtnChangeUpgrade.transform.localPosition = new Vector3(0, 10, 0);
				}
				break;

			default:
				break;
		}
	}
}
