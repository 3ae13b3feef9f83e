/*
 * Runs the end-of-game result popup. StartInit is called once when a game ends: it finds the local
 * player's chessman and end data, shows the result panel for that rank, and fills the gold, EXP,
 * tax and reward-count labels. It also picks the gift box sprites, starts the bonus count-ups, and
 * launches the CheckPop coroutine and the ranking-up check. Update then counts the base values up
 * over 0.6 s and runs the bonus count-ups. After the box is tapped it waits for the reward card
 * data and falls back to the main menu after 15 s. An animation event fades in the card pack
 * background and calls GoRewardScene. That method either leaves the game scene or opens the pack
 * popup. bNoReward, set in StartInit, steers every later step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MBResultPopup : MonoBehaviour
{
	// 레벨업 팝업 유무
	private bool	isLevelupPop = false;								// 레벨업 팝업
	/// <summary>
	/// Seconds each bonus count-up waits before it starts; both StartBonusGoldAction and
	/// StartBonusExpAction pass it to DelayFunc.
	/// </summary>
	private float m_fStartActionDelay = 0.2f;

	// 획득골드
	private UILabel				m_lbGoldText;
	private UILabel				m_lbGoldValue;
	private UILabel				m_lbGoldBonusPercent;
	/// <summary>
	/// Base win gold from the end data; the label shows m_nGold plus however much of m_nBonusGold
	/// has been counted so far.
	/// </summary>
	private int					m_nGold;
	private int					m_nBonusGold;
	/// <summary>
	/// While true, UpdateBonusGoldAction adds bonus gold every frame; it clears itself once the
	/// whole bonus is shown.
	/// </summary>
	private bool				m_bBonusGoldAction;
	private float				m_fBonusGoldActionTime;
	/// <summary>
	/// Fractional bonus gold counted so far. It is kept as a float so small per-frame steps add up;
	/// for example, 300 bonus over 1.5 s at 60 fps adds about 3.33 per frame.
	/// </summary>
	private float				m_fAddGold;
	private Animator			m_aniGold;
	private ParticleSystem		m_psGoldUpParticle;							// 주사위 치면서 나오는 파티클
	private Color				m_BonusUpEffectCololr = new Color( 0.17254902f, 0.23529412f, 0.3137255f ); 
	private Color				m_BonusUpCololr = new Color( 0.94509804f, 0.627451f, 0.19215687f ); 

	// 획득경험치
	private UILabel				m_lbExpText;
	private UILabel				m_lbExpValue;
	private UILabel				m_lbExpBonusPercent;
	/// <summary>
	/// EXP counterpart of the gold fields above, driven by StartBonusExpAction and
	/// UpdateBonusExpAction in the same way.
	/// </summary>
	private int					m_nExp;
	private int					m_nBonusExp;
	private bool				m_bBonusExpAction;
	private float				m_fBonusExpActionTime;
	private float				m_fAddExp;
	private Animator			m_aniExp;
	private ParticleSystem		m_psExpUpParticle;							// 주사위 치면서 나오는 파티클

	/// <summary>
	/// The pack opening popup that GoRewardScene shows when there is a reward. If nothing was
	/// assigned, StartInit takes it from the game scene.
	/// </summary>
	public MBOpenPackPopup		m_openPackPopup;

	/// <summary>
	/// Effect objects that the bonus actions turn on. CheckPop hides the image objects while the
	/// level-up popup is open, and OnclckedOk restores them.
	/// </summary>
	[HideInInspector] public GameObject m_objConEffectImg;					// 원본에서 복사처리 한다  
	[HideInInspector] public GameObject m_objConEffectText;					// 원본에서 복사처리 한다  
	[HideInInspector] public GameObject m_objConEvent;						// 이벤트 문구  
	[HideInInspector] public UILabel m_labelConEvent;						// 이벤트 문구

	[HideInInspector] public GameObject m_objExpEffectImg;					// 원본에서 복사처리 한다  
	[HideInInspector] public GameObject m_objExpEffectText;					// 원본에서 복사처리 한다  
	[HideInInspector] public GameObject m_objExpEvent;						// 이벤트 문구  
	[HideInInspector] public UILabel m_labelExpEvent;						// 이벤트 문구

	public GameObject m_objVIPGoldEvent;									// VIP 이벤트
	public GameObject m_objVIPBDPackEvent;									// VIP 이벤트 생일

	public GameObject m_goExpValue;
	public GameObject m_goMaxExp;

	/// <summary>
	/// States of the EXP and gold effect images saved by CheckPop just before it hides them, so
	/// OnclckedOk can put them back.
	/// </summary>
	private bool m_bExpEffect;
	private bool m_bConEffect;


	// 승리카드 정보
	private MBChessMan					localChessman;
	private UILabel						RewardCardCountLabel;

	// 개선전 원래 연출
	private float		fNormalTime;
	private bool		bNormalAniStart = false;
	/// <summary>
	/// Length of the base count-up. StartInit also uses it as the delay before the reward counter
	/// label drops by one.
	/// </summary>
	private const float fNormalAniEndTime = 0.6f;


	// 카드 오픈 관련 정보
	private bool		m_bClickReward = false;
	/// <summary>
	/// Marks the pending reward as handled, whether it started, was skipped in the tutorial or
	/// timed out, so Update does not act on it twice.
	/// </summary>
	private bool		m_bStartReward = false;
	/// <summary>
	/// Gates OnClickedReward. It stays false until CheckPop finishes the user info request, or
	/// until the level-up popup calls OnclckedOk.
	/// </summary>
	private bool		bResultTouchPossible = false;

	// 옵션키 이벤트
	private GameObject m_objOptionKeyEvent;

	private Popup_UserLevelUp levelupPop = null;

	private bool m_bWebNetwork = false;
	private GameObject m_objWorldCupEvent;
	private UILabel m_labelWorldCupText;

	/// <summary>
	/// True when no reward uses remain (nRewardRemain is 0). Then the box is hidden, the gold and
	/// EXP labels read 0, and GoRewardScene leaves the scene instead of opening the pack popup.
	/// </summary>
	private bool bNoReward = false;

	[HideInInspector] public GameObject m_objTutorialBalloon;				// 튜토리얼 문구
	[HideInInspector] public UILabel m_labelTutoText;						// 튜토리얼 문구

	// 이벤트
	private int nBonusGoldPercent = 0;
	private int nBonusExpPercent = 0;

	// 보상 카드 응답 대기
	private float fDeltaTime;
	private float fDataResponTime = 15f;


	// Use this for initialization
	void Start()
	{
		// Cleared here; StartInit sets it to true.
		m_bWebNetwork = false;
	}


	/// <summary>
	/// iTween onupdate target for the gauge tween started in StartInit. fAlpha is the interpolated
	/// remaining count, so with a total of 10 and a tween from 3 to 2 the slider moves from 0.3 to
	/// 0.2.
	/// </summary>
	public void UpdateSlider(float fAlpha)
	{
		MBChessMan.ResultExp resultExp = localChessman.resultExpData;

		Transform trans = gameObject.transform.Find( "Root/TitleBg_1/gauge" );
		if( trans != null )
		{
			UISlider sliderGauge = trans.GetComponent<UISlider>();
			sliderGauge.value = fAlpha / ( float )resultExp.nRewardTotal;
		}
	}

	public void StartInit()
	{
		// Resets the reward flags so the box cannot be tapped until CheckPop allows it.
		m_bClickReward = false;
		m_bStartReward = false;
		bResultTouchPossible = false;

	    //폭탄 버프 사용 소모
		for (int i = 0; i < MBUserInfo.Instance.m_BuffList_INGAME.Count; i++)
		{
			int itemId = MBUserInfo.Instance.m_BuffList_INGAME[i];
			if (MBUserInfo.Instance.m_BuffList.Contains(itemId))
			{
				MBUserInfo.Instance.m_BuffList.Remove(itemId);
			}
		}

	

		// Hides chat and closes open game popups before the result panel appears.
		MBGamePlayManager.Instance().m_SceneGame.m_chat.gameObject.SetActive(false);
		MBPopupManager.Instance().AllRemoveGamePopupUI( true );
		// 내 정보 가져오기
		localChessman = MBChessManManager.Instance().GetChessManByOrder(MBChessManManager.Instance().e_LocalUserOrder);

		SMBChessManEndData lcmEndData = localChessman.GetEndData();
		// The VIP flag is refreshed from the end data only while the VIP feature is open.
		if (MBGlobal.Instance().IsOpenVIP)
		{
			MBGlobal.Instance().IsVIP = (lcmEndData.isVIP == 1);
			Debug.Log(string.Format("### VIP: {0}, GoldMtp: {1}, VIP BD: {2}", lcmEndData.isVIP, lcmEndData.dVIPGoldMtp, lcmEndData.nVIPBDPack));
		}
		GameObject goThisObject = gameObject;
		MBChessMan.ResultExp chessmanResultExp = localChessman.resultExpData;

		// These child paths must exist: Transform.Find returns null for a missing child, and
		// reading .gameObject or calling GetComponent on it would throw.
		m_objWorldCupEvent = goThisObject.transform.Find("Root/Event_1").gameObject;
		m_labelWorldCupText = goThisObject.transform.Find("Root/Event_1/Bg/Text").GetComponent<UILabel>();

		if (m_objOptionKeyEvent == null)
		{
			Transform trans = goThisObject.transform.Find("Root/OptionKeyEvent");
			if (trans != null)
			{
				m_objOptionKeyEvent = trans.gameObject;
			}
		}


		MB_CHESSMAN bestChessMan = MBChessManManager.Instance().GetChessManMostGoldOrder();
		// 파산으로 원정대 졸업일 경우
		bool bBankruptGraduate = false;
		if (MBGamePlayManager.Instance().m_bBankruptExit)
		{
			bBankruptGraduate = true;
		}

		// GetMyRank is offset by one here, so first place maps to Root/Result_1 and the panels
		// Result_1 to Result_4 match ranks 1 to 4.
		int nMyRank = (int)localChessman.GetMyRank() + 1;

		// 튜토리얼 말풍선 초기화
		m_objTutorialBalloon.SetActive(false);

		// 이벤트 튜터리얼 (잔여이벤트 횟수 1일때 그 턴에 한번만 퉁겨준다)
		if (!MBTutorialManager.Instance().IsIngameTutorial)
		{
			// The event tutorial balloon appears once per user. It needs one remaining reward, the
			// feature flag on, an unset PlayerPrefs key and a level below 10, and setting the key
			// to 1 stops it from showing again.
			if (chessmanResultExp != null && chessmanResultExp.nRewardRemain == 1)
			{
				int nTempUserLevel = MBUserInfo.Instance.nLevel.Val;
				int nEventTutorial = PlayerPrefs.GetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_EVENT_TUTORIAL.ResultPopup), 0);
				if (MBConst.EVENT_TUTORIAL_ENABLE && nEventTutorial == 0 && nTempUserLevel < 10)
				{
					PlayerPrefs.SetInt(MBUtil.GetTutorialKey(MBUserInfo.Instance.strUID, FM_EVENT_TUTORIAL.ResultPopup), 1);					m_objTutorialBalloon.SetActive(true);
					m_labelTutoText.text = string.Format(MBText.tutorial_ingame_event_cnt1_new2, chessmanResultExp.nRewardTotal);
				}
			}
		}


		// 결과창 선택
		GameObject goResult_1 = goThisObject.transform.Find("Root/Result_1").gameObject;
		goResult_1.SetActive( false );

		GameObject goResult_2 = goThisObject.transform.Find("Root/Result_2").gameObject;
		goResult_2.SetActive( false );

		GameObject goResult_3 = goThisObject.transform.Find("Root/Result_3").gameObject;
		goResult_3.SetActive( false );

		GameObject goResult_4 = goThisObject.transform.Find("Root/Result_4").gameObject;
		goResult_4.SetActive( false );

		string strPath = "Root/Result_";
		strPath += nMyRank;
		goThisObject.transform.Find( strPath ).gameObject.SetActive(true);

		string strResultAni = string.Format( "Root/Result_{0}", nMyRank );
		string strTiltePath = string.Format( "Root/Result_{0}/Bg_Item/TitleBg", nMyRank );
		GameObject goTitlebg = goThisObject.transform.Find(strTiltePath).gameObject;
		// The title background inside the rank panel is shown only during the in-game tutorial.
		if( MBTutorialManager.Instance().IsIngameTutorial == false )
			goTitlebg.SetActive(false);
		else
			goTitlebg.SetActive(true);

		Animator kTitle_1 = goThisObject.transform.Find(strResultAni).GetComponent<Animator>();
		if( null != kTitle_1 )
		{
			// Rank 1 plays its own clip; every other rank shares the Result_2 clip.
			if (nMyRank == 1)
				kTitle_1.Play("Result_1_ani");
			else
				kTitle_1.Play("Result_2_ani");
		}

		UILabel userGoldText = goThisObject.transform.Find("Root/UserInfoGold/UserGoldText").GetComponent<UILabel>();
		UILabel labelTax = goThisObject.transform.Find("Root/UserInfoGold/Tax").GetComponent<UILabel>();
		string addString = string.Empty;

		// A "+" sign is added only for a positive total, so zero gets no prefix.
		if (localChessman.GetMoneyTotal() > 0)
		{
			addString = "+";
		}

		// 원정대 매칭일 경우
		if (MBGamePlayManager.Instance().IsFriendMatch)
		{
			GameObject goInfoTotal = goThisObject.transform.Find("Root/UserInfoGold").gameObject;
			GameObject goInfoTotal_1 = goThisObject.transform.Find("Root/UserInfoGold_1").gameObject;
			if (goInfoTotal != null)
			{
				goInfoTotal.SetActive(false);
			}
			if (goInfoTotal_1 != null)
			{
				goInfoTotal_1.SetActive(false);
			}

			// 개인방 인경우만
			if (MBGamePlayManager.Instance().m_bPrivateRoom)
			{
				userGoldText = goThisObject.transform.Find("Root/UserInfoGold_1/UserGoldText").GetComponent<UILabel>();
				labelTax = goThisObject.transform.Find("Root/UserInfoGold_1/Tax").GetComponent<UILabel>();

				if (goInfoTotal_1 != null)
				{
					goInfoTotal_1.SetActive(true);
				}
			}
			else
			{
				userGoldText = goThisObject.transform.Find("Root/UserInfoGold/UserGoldText").GetComponent<UILabel>();
				labelTax = goThisObject.transform.Find("Root/UserInfoGold/Tax").GetComponent<UILabel>();

				if (goInfoTotal != null)
				{
					goInfoTotal.SetActive(true);
				}
			}
		}

		if (MBTutorialManager.Instance().IsIngameTutorial == false)
		{
			// 타이틀창
			GameObject goTitle_01 = goThisObject.transform.Find("Root/TitleBg_1").gameObject;
			if (goTitle_01 != null)
			{
				goTitle_01.SetActive(true);

				// 타이틀 문구
				Transform tempTitle = goTitle_01.transform.Find("Reward");
				if (tempTitle != null && chessmanResultExp != null)
				{
					UILabel labelGauge = tempTitle.GetComponent<UILabel>();
					var tempText = MBText.ingame_result_popup_count;
					// The label first shows the current remaining count, then after 0.6 s the
					// count minus one, clamped at 0. For example, 3 of 10 becomes 2 of 10.
					labelGauge.text = string.Format(tempText, chessmanResultExp.nRewardRemain, chessmanResultExp.nRewardTotal);

					// 딜레이 이후에 -1 정보 업데이트
					int nMin = (chessmanResultExp.nRewardRemain - 1) < 0 ? 0 : chessmanResultExp.nRewardRemain - 1;
					MBGlobal.Instance().DelayFunc(fNormalAniEndTime, () =>
					{
						labelGauge.text = string.Format(tempText, nMin, chessmanResultExp.nRewardTotal);
					});
				}

				//게이지 (도장모드)
				if (chessmanResultExp != null && chessmanResultExp.nRewardRemain > 0)
				{
					Transform gauge = goTitle_01.transform.Find("gauge");
					if (gauge != null)
					{
						UISlider uiGauge = gauge.GetComponent<UISlider>();
						uiGauge.value = chessmanResultExp.nRewardRemain / (float)chessmanResultExp.nRewardTotal;
					}
					int nMin = Mathf.Max(chessmanResultExp.nRewardRemain - 1, 0);

					iTween.ValueTo( gameObject, iTween.Hash(
						"from", (float)chessmanResultExp.nRewardRemain,
						"to", (float)nMin,
						"easetype", iTween.EaseType.linear,
						"onupdate", "UpdateSlider",
						"delay", 0.3f,
						"time", 0.3f ) );
				}
				else
				{
					// With nothing remaining, the gauge is set straight to 0/total, an empty bar,
					// and no tween runs.
					Transform gauge = goTitle_01.transform.Find("gauge");
					if (gauge != null)
					{
						UISlider uiGauge = gauge.GetComponent<UISlider>();
						uiGauge.value = chessmanResultExp.nRewardRemain / (float)chessmanResultExp.nRewardTotal;
					}
				}
			}

			// max
			GameObject goMaxReward = goThisObject.transform.Find("Root/reward_max").gameObject;
			if (goMaxReward != null)
			{
				// bNoReward is decided only here, outside the tutorial, and every later branch and
				// the label updates depend on it.
				if (chessmanResultExp != null && chessmanResultExp.nRewardRemain == 0)
				{
					bNoReward = true;
					goMaxReward.SetActive(true);
				}
				else
				{
					bNoReward = false;
					goMaxReward.SetActive(false);
				}
			}

			// 친구(캐릭터)
			GameObject goFriends = goThisObject.transform.Find("Root/Icon_friends").gameObject;
			if (goFriends != null)
			{
				// The character EXP badge shows only when the character gained EXP and rewards are
				// not used up.
				if (chessmanResultExp != null && chessmanResultExp.nCharacterAddExp > 0 && !bNoReward)
				{
					Transform trans = goFriends.transform.Find("Character");
					if (trans != null)
					{
						UISprite uiSprite = trans.GetComponent<UISprite>();
						uiSprite.spriteName = localChessman.CharacterData.m_strThumbFile;
					}

					trans = goFriends.transform.Find("Label");
					if (trans != null)
					{
						UILabel uiLabel = trans.GetComponent<UILabel>();
						uiLabel.text = string.Format(MBText.ingame_result_popup_character_exp, chessmanResultExp.nCharacterAddExp);
					}

					goFriends.SetActive(true);
				}
				else
				{
					goFriends.SetActive(false);
				}
			}
		}
		else
		{
			// 타이틀창
			GameObject goTitle_01 = goThisObject.transform.Find("Root/TitleBg_1").gameObject;
			if (goTitle_01 != null)
			{
				goTitle_01.SetActive(false);
			}
		}


		// 획득 골드
		double dGetMoney = 0;
		if (MBTutorialManager.Instance().IsIngameTutorial == false)
			dGetMoney = localChessman.GetMoneyTotal();

		userGoldText.text = addString + MBUtil.GetMoneyStringTwoLayer(dGetMoney, false);
		MBUserInfo.Instance.dGameReault_Money = dGetMoney;
		
		// Money held before this game's winnings: the regular balance plus the safe balance.
		double dTempMoney = MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money;

		// 백만불 이상이면 우승세금 미표시
		if (dTempMoney + dGetMoney > MBDesignData.m_ingameGetMoneyMax)
		{
			labelTax.text = MBText.popup_result_max;
		}
		else if (dGetMoney > 0)
		{
			// Both tax fields are truncated to int first. With basicTax 10 and saleTax 500, fTax
			// is 10 - 5 + 0.049 = 5.049, shown as "5". fSaleTax is 10 - 5.049 - 0.049 = 4.902,
			// shown as "4.9".
			float fTax = (float)(int)localChessman.GetEndData().basicTax / 1f;
			fTax -= ((float)(int)localChessman.GetEndData().saleTax / 100f);		// 보전액 5%가 제외되어야함.
			fTax += 0.049f;

			float fSaleTax = (float)(int)localChessman.GetEndData().basicTax / 1f - fTax;
			fSaleTax -= 0.049f;

			// A non-positive tax shows nothing; when saleTax is set, the two-value sale format is
			// used instead of the single one.
			if (fTax <= 0f)
			{
				labelTax.text = string.Empty;
			}
			else if (localChessman.GetEndData().saleTax > 0)
			{
				labelTax.text = string.Format(MBText.popup_result_tax_sale, fTax.ToString("##0.#"), fSaleTax.ToString("##0.#"));
			}
			else
			{
				labelTax.text = string.Format(MBText.popup_result_tax, fTax.ToString("##0.#"));
			}
		}
		else
		{
			labelTax.text = string.Empty;
		}

		// 튜토
		if (MBTutorialManager.Instance().IsIngameTutorial)
		{
			labelTax.text = string.Empty;
		}


		// 전장 퇴장
		MBUserInfo.Instance.m_bWaitRoomBuyIn = false;
		if (dTempMoney < MBDesignData.m_dStandardBuyInMoney && dGetMoney > 0 && dTempMoney + dGetMoney > MBDesignData.m_dStandardBuyInMoney)
		{
			MBUserInfo.Instance.m_bWaitRoomBuyIn = true;
		}

		//result.cardType -> 0:none, 1:silver, 2:gold

		// 우승 획득금
		m_lbGoldText = goThisObject.transform.Find("Root/Con/ConValue/ConText").GetComponent<UILabel>();

		m_lbGoldValue = goThisObject.transform.Find("Root/Con/ConValue").GetComponent<UILabel>();
		// The label starts at the base gold; the base and bonus count-ups rewrite it afterwards.
		m_lbGoldValue.text = lcmEndData.nEarnWinGold.ToString();
		m_nGold = lcmEndData.nEarnWinGold;
		m_nBonusGold = lcmEndData.nBonusEarnWinGold;

		m_lbGoldBonusPercent = goThisObject.transform.Find("Root/Con/ConBonus/Bonus_img/ConBonus_Value").GetComponent<UILabel>();

		// VIP 및 2배 이벤트 중 계산체크
		if (MBGlobal.Instance().IsOpenVIP && MBGlobal.Instance().IsVIP && lcmEndData.dVIPGoldMtp > 1 && lcmEndData.goldEvent <= 1)
		{
			int nTotalAmount = m_nBonusGold + m_nGold;
			int nTempValue = System.Convert.ToInt32(nTotalAmount / lcmEndData.dVIPGoldMtp);
			int nTempValue2 = nTempValue - m_nGold;
			if (nTempValue2 > 0 && m_nGold > 0)
				nBonusGoldPercent = nTempValue2 * 100 / m_nGold;
			else
				nBonusGoldPercent = 0;

			m_lbGoldBonusPercent.text = string.Format("{0}%", nBonusGoldPercent);
		}
		else
		{
			// Otherwise the bonus is taken directly as a share of the base, so bonus 250 on 1000
			// gives 25%. A zero base yields 0%, which keeps integer division by zero from
			// happening.
			if (m_nBonusGold > 0 && m_nGold > 0)
				nBonusGoldPercent = m_nBonusGold * 100 / m_nGold;
			else
				nBonusGoldPercent = 0;

			m_lbGoldBonusPercent.text = string.Format("{0}%", nBonusGoldPercent);
		}

		// Each bonus count-up lasts 1.5 s, and its effect animation fires at 30% of that.
		m_fBonusGoldActionTime = 1.5f;
		m_aniGold = goThisObject.transform.Find("Root/Con").GetComponent<Animator>();

		m_psGoldUpParticle = goThisObject.transform.Find("Root/Con/ConDiceEffect/particle_twinkle").GetComponent<ParticleSystem>();


		// 획득 경험치
		m_lbExpText = goThisObject.transform.Find("Root/Exp/ExpValue/ExpText").GetComponent<UILabel>();

		m_lbExpValue = goThisObject.transform.Find("Root/Exp/ExpValue").GetComponent<UILabel>();
		m_lbExpValue.text = lcmEndData.nEarnEXP.ToString();
		m_nExp = lcmEndData.nEarnEXP;
		m_nBonusExp = lcmEndData.nBonusEarnEXP;

		m_lbExpBonusPercent = goThisObject.transform.Find("Root/Exp/ExpBonus/Bonus_img/ExpBonus_Value").GetComponent<UILabel>();

		// EXP percent follows the same rule as the plain gold case: bonus 40 on 200 EXP gives 20%.
		if (m_nBonusExp > 0 && m_nExp > 0)
			nBonusExpPercent = m_nBonusExp * 100 / m_nExp;
		else
			nBonusExpPercent = 0;

		m_lbExpBonusPercent.text = string.Format("{0}%", nBonusExpPercent);
		m_fBonusExpActionTime = 1.5f;
		m_aniExp = goThisObject.transform.Find("Root/Exp").GetComponent<Animator>();

		m_psExpUpParticle = goThisObject.transform.Find("Root/Exp/ExpDiceEffect/particle_twinkle").GetComponent<ParticleSystem>();

		// 상자 이미지 교체
		UISprite boxImage_Outside = goThisObject.transform.Find("Root/Box/Icon_1").GetComponent<UISprite>();
		UISprite boxImage_Inside = goThisObject.transform.Find("Root/Box/Icon_1/Icon_2").GetComponent<UISprite>();
		Animator boxAnimator = goThisObject.transform.Find("Root/Box").GetComponent<Animator>();

		// With no rewards left, the animated box is hidden and the static MaxBox shows instead.
		// Its sprites are gold for a VIP birthday pack, silver for card type 1 and gold otherwise.
		if (bNoReward == true)
		{
			goThisObject.transform.Find("Root/Box").gameObject.SetActive(false);

			GameObject goMaxBox = goThisObject.transform.Find("Root/MaxBox").gameObject;
			if (goMaxBox != null)
			{
				goMaxBox.SetActive(true);
			}

			boxImage_Outside =
				goThisObject.transform.Find("Root/MaxBox/Icon_1").GetComponent<UISprite>();
			boxImage_Inside =
				goThisObject.transform.Find("Root/MaxBox/Icon_2").GetComponent<UISprite>();

			if (MBGlobal.Instance().IsOpenVIP && lcmEndData.nVIPBDPack == 1)
			{
				boxImage_Outside.spriteName = "img_gift_gold_1";
				boxImage_Inside.spriteName = "img_gift_gold_2";
			}
			else if (lcmEndData.cardType == 1)
			{
				boxImage_Outside.spriteName = "img_gift_silver_1";
				boxImage_Inside.spriteName = "img_gift_silver_2";
			}
			else
			{
				// 강제로 골드로 보기 위해서
				boxImage_Outside.spriteName = "img_gift_gold_1";
				boxImage_Inside.spriteName = "img_gift_gold_2";
			}
		}
		else
		{
			// With rewards, the animator is re-enabled and plays the intro clip matching the
			// chosen box colour.
			boxAnimator.gameObject.SetActive(true);
			boxAnimator.enabled = true;
			if (MBGlobal.Instance().IsOpenVIP && lcmEndData.nVIPBDPack == 1)
			{
				boxAnimator.Play("Result_box_gold_1_ani");
				boxImage_Outside.spriteName = "img_gift_gold_1";
				boxImage_Inside.spriteName = "img_gift_gold_2";
			}
			else if (lcmEndData.cardType == 1)
			{
				boxAnimator.Play("Result_box_silver_1_ani");
				boxImage_Outside.spriteName = "img_gift_silver_1";
				boxImage_Inside.spriteName = "img_gift_silver_2";
			}
			else
			{
				// 강제로 골드로 보기 위해서
				boxAnimator.Play("Result_box_gold_1_ani");
				boxImage_Outside.spriteName = "img_gift_gold_1";
				boxImage_Inside.spriteName = "img_gift_gold_2";
			}
		}


		// 버튼 안내멘트
		UILabel labelShowMents = goThisObject.transform.Find("Root/Label").GetComponent<UILabel>();

		// The hint under the box names the total reward count, except in the tutorial, which uses
		// fixed text.
		if (bNoReward == true)
		{
			labelShowMents.text = string.Format(MBText.ingame_result_popup_count_max_next, chessmanResultExp.nRewardTotal);
		}
		else
		{
			if (!MBTutorialManager.Instance().IsIngameTutorial)
			{
				labelShowMents.text = string.Format(MBText.ingame_result_popup_next, chessmanResultExp.nRewardTotal);
			}
			else
			{
				labelShowMents.text = MBText.result_popup_undertext;
			}
		}


		// 레벨업 체크
		int nTempLevel = MBUserInfo.Instance.nLevel.Val;
		MBFriendInfo.MBUserLevInfo levInfo = MBUserInfo.Instance.GetLvInfo(lcmEndData.nEarnEXP);
		Debug.LogRed(string.Format("### LevelUp LevelData, EarnExp:{0} => Lv:{1}, CurrentLv:{2}", lcmEndData.nEarnEXP, levInfo.m_lv, nTempLevel));

		if (nTempLevel < levInfo.m_lv)
		{
			isLevelupPop = true;
		}

		// CheckPop must start after isLevelupPop is decided, since it reads the flag once its
		// request finishes.
		StartCoroutine(CheckPop());

		// 이모티콘 강제 닫아주기
		MBGamePlayManager.Instance().m_SceneGame.OnClickEmoCloseBtn();
		MBGamePlayManager.Instance().m_SceneGame.EmoticonBalloon = false;

		// 상태를 변경해주어야 한다
		MBGamePlayManager.Instance().SetActionState(MB_ACTION_STATE.RESULT);

		//BGM
		MBSoundManager.Instance().StopBGM();

		if (localChessman.GetMoneyTotal() > 0)
		{
			MBSoundManager.Instance().PlayOneShot("BGM_result_win");
		}
		else
		{
			MBSoundManager.Instance().PlayOneShot("BGM_result_lose");
		}

		// This runs after bNoReward, m_nBonusGold and nBonusGoldPercent are set, because the
		// action reads all three.
		StartBonusGoldAction();

		// At max level, the EXP value is replaced by the max marker and its effects are switched
		// off; otherwise the EXP count-up starts.
		bool bMaxLevel = (MBUserInfo.Instance.nLevel.Val >= MBMainFrame.s_nUserMaxLevel);
		if (null != m_goMaxExp)
		{
			m_goMaxExp.SetActive(bMaxLevel);
		}
		if (null != m_goExpValue)
		{
			m_goExpValue.SetActive(!bMaxLevel);
		}
		
		if (bMaxLevel)
		{
			m_aniExp.enabled = false;
			m_objExpEffectImg.SetActive(false);
			m_objExpEffectText.SetActive(false);
		}
		else
		{
			StartBonusExpAction();
		}

		// Starts the 0.6 s base-value count-up in Update.
		bNormalAniStart = true;

		if( m_bWebNetwork == false )
		{
			m_bWebNetwork = true;
			Debug.Log1( "m_bWebNetwork" + m_bWebNetwork  );
		}

		MBMissionTickerManager.Instance.isTickerInGameEndOn = false;

		// The birthday pack marker shows only with VIP open and the pack flag equal to 1.
		if (m_objVIPBDPackEvent != null)
		{
			m_objVIPBDPackEvent.SetActive(MBGlobal.Instance().IsOpenVIP && lcmEndData.nVIPBDPack == 1);
		}


		// 이벤트 표기 (merge는 UI Scene013에서 함)
		SetEvent(lcmEndData.expEvent, lcmEndData.goldEvent, lcmEndData.dVIPGoldMtp);

		_CheckRankAndOpenRankingUpPopup();

		// 강제 초기화
		if (m_openPackPopup == null)
		{
			m_openPackPopup = MBGamePlayManager.Instance().m_SceneGame.m_openPackPopup;
		}

		// 세계대회 메달 표시
		Vector3 worldcupPos = Vector3.zero;
		if (m_objWorldCupEvent != null)
		{
			worldcupPos = m_objWorldCupEvent.transform.localPosition;
		}
		float posY = -243f;

		// 옵션키
		if (m_objOptionKeyEvent != null)
		{
			// The event key depends on the mode: competition, then speed, then the normal event
			// icon.
			eKaKaoEventType sendType = eKaKaoEventType.gamePlay_Event_Icon;
			if (MBGlobal.Instance().IsCompetition)
			{
                sendType = eKaKaoEventType.gameplay_event_icon_competition;
			}
			else if (MBGlobal.Instance().IsSpeed)
			{
                sendType = eKaKaoEventType.game_event_speedgame;
			}
            else
            {
                sendType = eKaKaoEventType.gameplay_event_icon;
            }

			m_objOptionKeyEvent.SetActive(false);

			if (MBUtil.IsKaKaoEventTimeForEvent(sendType))
			{
				KakaoOptionParam data = MBUtil.GetKakaoParamsForEvent(sendType);
				if (data != null)
				{
					// The channel number plus 100 is the key into both maps; channel 3 looks up
					// "103".
					int nChannel = (int)MBGamePlayManager.Instance().m_eTypeChannel;
					nChannel += 100;

					if (data.keyUrl.ContainsKey(nChannel.ToString()) && data.mapData.ContainsKey(nChannel.ToString()))
					{
						// The scope list is comma-separated integers, and Convert.ToInt32 throws a
						// FormatException on any entry that does not parse.
						string strUnitList = data.mapData[nChannel.ToString()];
						string[] units = strUnitList.Split(',');
						List<int> scopes = new List<int>();
						for (int i = 0; i < units.Length; i++)
						{
							scopes.Add(System.Convert.ToInt32(units[i]));
						}

						bool bActiveUnit = false;

						// The banner shows only if the current match type is in the scope list:
						// couple tag or team for team play, one-on-one for two players, and the
						// 2P-4P type otherwise.
						if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
						{
							if (MBGamePlayManager.Instance().IsCouple)
							{
								bActiveUnit = scopes.Contains((int)MB_UNIT_MATCH_TYPE.COUPLE_TAG);
							}
							else
							{
								bActiveUnit = scopes.Contains((int)MB_UNIT_MATCH_TYPE.TEAM);
							}
						}
						else if (MBGamePlayManager.Instance().m_nNetworkPlayerNumber == 2)
						{
							bActiveUnit = scopes.Contains((int)MB_UNIT_MATCH_TYPE.ONE_ON_ONE);
						}
						else
						{
							bActiveUnit = scopes.Contains((int)MB_UNIT_MATCH_TYPE._2P_4P);
						}


						if (bActiveUnit)
						{
							UITexture texUrl = m_objOptionKeyEvent.GetComponent<UITexture>();
							string url = data.keyUrl[nChannel.ToString()];
							// A value equal to the bare scheme prefix counts as no image and is
							// only logged; any other value is downloaded into the texture and the
							// banner is shown.
							if (url != "http://")
							{
								posY = 122f;

								MBGlobal.Instance().m_MainFrame.StartCoroutine(MBUtil.co_ImageDownLoad(texUrl, url));
								m_objOptionKeyEvent.SetActive(true);
							}
							else
							{
								Debug.Log1("Url Null");
							}
						}
					}
				}
			}
		}

		// 세계대회 메달
		if (localChessman.EventBallCnt > 0)
		{
			if (m_objWorldCupEvent != null)
			{
				m_objWorldCupEvent.gameObject.SetActive(true);
				m_objWorldCupEvent.transform.localPosition = new Vector3(worldcupPos.x, posY, worldcupPos.z);
			}

			if (m_labelWorldCupText != null)
			{
				m_labelWorldCupText.text = string.Format("{0}개 획득", localChessman.EventBallCnt);
			}
		}
		else
		{
			if (m_objWorldCupEvent != null)
			{
				m_objWorldCupEvent.gameObject.SetActive(false);
			}
		}


		// StartInit ends with CheckOut; GoRewardScene calls it again on both of its paths.
		MBGamePlayManager.CheckOut();
	}

	/// <summary>
	/// The gold event marker shows "xN" when the gold multiplier is above 1 and then hides the VIP
	/// marker. Otherwise, for an active VIP, the VIP marker follows whether vipGoldMtp is above 1.
	/// The EXP marker is always hidden at max level.
	/// </summary>
	void SetEvent(int expEvent, int goldEvent, double vipGoldMtp = 1)
	{
		m_objConEvent.SetActive(goldEvent > 1);
		if (goldEvent > 1)
		{
			m_labelConEvent.text = string.Format("x{0}", goldEvent);

			if (m_objVIPGoldEvent != null)
			{
				m_objVIPGoldEvent.SetActive(false);
			}
		}
		else if (MBGlobal.Instance().IsOpenVIP && MBGlobal.Instance().IsVIP && m_objVIPGoldEvent != null)
		{
			m_objVIPGoldEvent.SetActive(vipGoldMtp > 1);
		}

		bool bMaxLevel = (MBUserInfo.Instance.nLevel.Val >= MBMainFrame.s_nUserMaxLevel);
		if (bMaxLevel)
		{
			m_objExpEvent.SetActive(false);
		}
		else
		{
			m_objExpEvent.SetActive(expEvent > 1);
			if (expEvent > 1)
			{
				m_labelExpEvent.text = string.Format("x{0}", expEvent);
			}
		}
	}

    /// <summary>
    /// Close callback given to the level-up popup. It allows the reward tap and restores the effect
    /// images that CheckPop hid.
    /// </summary>
    public void OnclckedOk()
	{
		bResultTouchPossible = true;
		m_objExpEffectImg.SetActive(m_bExpEffect);
		m_objConEffectImg.SetActive(m_bConEffect);
	}


	/// <summary>
	/// Waits for the user info request, then either shows the level-up popup (touch is enabled
	/// later by OnclckedOk) or enables touch at once. It then asks for the emoticon reward when the
	/// social connection is on and the event is running.
	/// </summary>
	private IEnumerator CheckPop()
	{
		yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance ().RequestFuncUserInfo ());

		// 유저 레벨업
		if (isLevelupPop)
		{
			// The level-up popup appears one second after the request finishes, with the voice
			// line.
			yield return new WaitForSeconds( 1f );
            MBSoundManager.Instance().PlayOneVoice( "nar_level_up" );

			m_bExpEffect = m_objExpEffectImg.activeSelf;
			m_bConEffect = m_objConEffectImg.activeSelf;
			m_objExpEffectImg.SetActive(false);
			m_objConEffectImg.SetActive(false);

			levelupPop = MBUIStateManager.Instance.PushPopupUserLevelUp(true, OnclckedOk, 0);

			// Reports a level event with the value 10 when the refreshed level is exactly 10.
			if (MBUserInfo.Instance.nLevel.Val == 10)
			{
				SingularSDK.Event("Level", "NUMBER", "10");
			}

			// 리뷰 정보 체크
			bool bEnableReviewPopup = true;
			if (bEnableReviewPopup)
			{
				// The review prompt appears at most once per user id, tracked by a PlayerPrefs
				// key. It needs an active option and a level within [nLvMin, nLvMax], and the key
				// is set to 1 right after the prompt is pushed.
				string targetUID = MBUserInfo.Instance.strUID != null ? MBUserInfo.Instance.strUID : string.Empty;
				string hasReviewKey = string.Format("ReviewPopup_{0}", targetUID);
				int isHasReview = PlayerPrefs.GetInt(hasReviewKey, 0);

				if (isHasReview == 0)
				{
					KakaoOptionParamReview reviewOption = MBUtil.GetKakaoParamsForReview(eKaKaoEventType.review_link);

					if (null != reviewOption)
					{
						if (reviewOption.bActive == true)
						{
							if (MBUserInfo.Instance.nLevel.Val >= reviewOption.nLvMin && MBUserInfo.Instance.nLevel.Val <= reviewOption.nLvMax)
							{
								MBUIStateManager.Instance.PushReview(string.Empty, reviewOption.desc,
									null, null, () =>
								{
									Application.OpenURL(reviewOption.url);
								}, () => { });

								PlayerPrefs.SetInt(hasReviewKey, 1);
							}
						}
					}
				}
			}
		}
		else
		{
			bResultTouchPossible = true;
		}

		if (Kakao3.IS_SNS_CONNECT && !string.IsNullOrEmpty(MBUserInfo.Instance.KakaoPlayerID))
		{
			if (MBTutorialManager.Instance().IsIngameTutorial == false)
			{
				if (MBUtil.IsKaKaoEventTime(eKaKaoEventType.open_Limited2) == true)
				{
					//이모티콘 이벤트
					MBUserInfo.Instance.emoticon_reward_status = PlayerPrefs.GetInt(
						MBUtil.GetLocalKey(MBUserInfo.Instance.strUID, FMPopupEvent2.EventKeyV4), -1);
					if (MBUserInfo.Instance.emoticon_reward_status == 0 ||
						MBUserInfo.Instance.emoticon_reward_status == -1)
					{
						yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(
							MBNetworkHTTP.Instance().RequestFuncKaKaoEmotion_V3(
								MBUserInfo.Instance.KakaoPlayerID));
					}
				}
			}
		}
	}

	/// <summary>
	/// Linear count-up of the base gold: with 1200 gold at 0.3 s, it shows 1200 * 0.3 / 0.6 = 600.
	/// Update calls it after UpdateBonusGoldAction, so during these 0.6 s this value overwrites the
	/// bonus total.
	/// </summary>
	private void UpdateNormalCon( SMBChessManEndData chessmanData )
	{
		int nTempValue = 0;
		if( fNormalTime < fNormalAniEndTime )
		{
			nTempValue = ( int )( ( float )chessmanData.nEarnWinGold * fNormalTime / fNormalAniEndTime );
		}
		else
		{
			nTempValue = ( int )chessmanData.nEarnWinGold;
		}

		m_lbGoldValue.text = nTempValue.ToString();

		// The tutorial and the no-reward state always show 0, whatever was computed above.
		if (MBTutorialManager.Instance().IsIngameTutorial || bNoReward == true)
		{
			m_lbGoldValue.text = "0";
		}
	}

	/// <summary>
	/// Same count-up for EXP: 500 EXP at 0.15 s shows 125.
	/// </summary>
	private void UpdateNormalExp( SMBChessManEndData chessmanData )
	{
		int nTempValue = 0;
		if( fNormalTime < fNormalAniEndTime )
		{
			nTempValue = ( int )( ( float )chessmanData.nEarnEXP * fNormalTime / fNormalAniEndTime );
		}
		else
		{
			nTempValue = ( int )chessmanData.nEarnEXP;
		}

		m_lbExpValue.text = nTempValue.ToString();


		if (MBTutorialManager.Instance().IsIngameTutorial || bNoReward == true)
		{
			m_lbExpValue.text = "0";
		}
	}


	// Update is called once per frame
	void Update()
	{
		UpdateBonusGoldAction();

		UpdateBonusExpAction();

		if( bNormalAniStart == true && localChessman != null )
		{
			// The frame that pushes fNormalTime past 0.6 still writes the full values; the next
			// frame ends the count-up.
			if( fNormalTime <= fNormalAniEndTime )
			{
				SMBChessManEndData lcmEndData = localChessman.GetEndData();

				fNormalTime += Time.deltaTime;
				UpdateNormalCon( lcmEndData );
				UpdateNormalExp( lcmEndData );
			}
			else
			{
				bNormalAniStart = false;
			}
		}

		// 보상 픽업
		if (m_bClickReward == true && m_bStartReward == false)
		{
			// In the tutorial the box was already opened by OnClickedReward, so here the reward is
			// only marked as started.
			if (MBTutorialManager.Instance().IsIngameTutorial == true)
			{
				m_bStartReward = true;
			}
			else
			{
				// Outside the tutorial, StartReward runs as soon as the reward card data arrives.
				// After 15 s without it, the player is sent to the main menu.
				if (MBGamePlayManager.Instance().bRewardCardReceive == true)
				{
					m_bStartReward = true;
					StartReward();
				}
				else
				{
					fDeltaTime += Time.deltaTime;
					if (fDeltaTime > fDataResponTime)
					{
						m_bStartReward = true;

						MBSceneManager.Instance().ChangeScene(MB_SCENE._010_MAIN_MENU);
					}
				}
			}
		}
	}

	/// <summary>
	/// iTween onupdate target that fades the card pack background from OnAniEventClick.
	/// </summary>
	public void UpdateAlpha( float fAlpha )
	{
		GameObject goBg = MBUtil.GetScene013Game().m_objCardPackBg;
		goBg.GetComponent<UISprite>().alpha = fAlpha;
	}

	private bool bGameEnd = false;
	/// <summary>
	/// Animation event handler. Index 0 runs only once, guarded by bGameEnd: it fades the card pack
	/// background in over 0.2 s and calls OpenRewardPopup at 0.21 s, just after the fade. Index 1
	/// switches the first-place panel to its idle clip.
	/// </summary>
	public void OnAniEventClick( int nIdx )
	{
		if( nIdx == 0 )
		{
			if (bGameEnd == true)
				return;
			bGameEnd = true;
			MBSoundManager.Instance().PlayOneShot( "result_05" );
			MBUtil.GetScene013Game().m_objCardPackBg.SetActive(true);
			iTween.ValueTo( gameObject, iTween.Hash(
				"from", 0f,
				"to", 1f,
				"easetype", iTween.EaseType.linear,
				"onupdate", "UpdateAlpha",
				"time", 0.2f ) );


			MBGlobal.Instance().DelayFunc(0.21f, () =>
			{
				OpenRewardPopup();
			});


			MBSoundManager.Instance().StopBGM();
		}
		else if( nIdx == 1 )
		{
			int nMyRank = (int)localChessman.GetMyRank() + 1;
			if (nMyRank == 1)
			{
				GameObject goThisObject = gameObject;
				Animator result1 = goThisObject.transform.Find("Root/Result_1").GetComponent<Animator>();
				result1.Play("Result_1_idle_ani");
			}
		}
	}

	/// <summary>
	/// Runs only outside the tutorial and after the card data has arrived. It hides the loading
	/// icon, clears the tickers and hides the top menu, then opens the popup directly when no
	/// rewards remain or plays the box opening clip otherwise.
	/// </summary>
	public void StartReward()
	{
		// 박스 클릭 연출이 나오지 않아서 그러는데  여기서 update를 같이 해주도록 한다 
		// tutorial 상황에서는 보여주지 않는다 
		if (MBTutorialManager.Instance().IsIngameTutorial == false)
		{
			if (MBGamePlayManager.Instance().bRewardCardReceive == true)
			{
				MBGlobal.Instance().m_MainFrame.ShowMainLoadingIcon(false);

				GameObject goThisObject = gameObject;

				MBMissionTickerManager.Instance.RemoveAll();

				MBTopInfomation.Instance.m_isOpenPackBuildingPopup = true;
				MBTopInfomation.Instance.TopMenuControl(false, false, 0, false, false);
				MBGlobal.Instance().m_MainFrame.ShowMainLoadingIcon(false);

				if (bNoReward == true)
				{
					OpenRewardPopup();
				}
				else
				{
					Animator boxAnimator = goThisObject.transform.Find("Root/Box").GetComponent<Animator>();
					boxAnimator.Play("Result_box_2_ani");
				}
			}
		}
	}

	/// <summary>
	/// Only the first tap after touch is enabled counts. Outside the tutorial it shows the loading
	/// icon and leaves the rest to Update; in the tutorial it opens the box at once.
	/// </summary>
	public void OnClickedReward()
	{
		if( bResultTouchPossible == false )
			return;

		if( m_bClickReward == true )
			return;

		m_bClickReward = true;

		if (MBTutorialManager.Instance().IsIngameTutorial == false)
		{
			MBGlobal.Instance().m_MainFrame.ShowMainLoadingIcon(true);
		}
		else
		{
			GameObject goThisObject = gameObject;
			Animator boxAnimator = goThisObject.transform.Find("Root/Box").GetComponent<Animator>();
			boxAnimator.Play("Result_box_2_ani");

			MBMissionTickerManager.Instance.RemoveAll();

			MBTopInfomation.Instance.m_isOpenPackBuildingPopup = true;
			MBTopInfomation.Instance.TopMenuControl(false, false, 0, false, false);
		}
	}

	public void GoRewardScene()
	{
		// 여기서 한번더 City 씬 진입 팝업을 체크 해준다.
		bool bRewardScene = true;
		MBSceneUIState localScene = MBSceneManager.Instance().GetCurrentSceneState();
		// When the current scene is the game scene, its result popup object is hidden before
		// moving on.
		if (localScene is Scene013Game == true)
		{
			bRewardScene = false;

			((Scene013Game)localScene).m_resultPop.SetActive(false);
		}

		// 팝업 강제 로직 수정
		if (levelupPop != null)
		{
			// A level-up popup still open is closed so it does not remain over the next screen.
			levelupPop.CloseStart();
		}

		// No rewards left, or competition mode: the game scene UI (board, user infos, emoticons)
		// is cleared and the player leaves. Otherwise the pack popup opens over the same cleaned
		// scene.
		if (bNoReward == true || MBGlobal.Instance().IsCompetition)
		{
			MBGamePlayManager.CheckOut();

			if (MBSceneManager.Instance() != null)
			{
				if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME)
				{
					if (MBTopInfomation.Instance != null && MBTopInfomation.Instance.IsBackButtonEnable())
					{
						MBTopInfomation.Instance.SetBackButton(false);
						MBTopInfomation.Instance.m_right.transform.localPosition = new Vector3(1045, 0, 0);
					}
					if (null != MBUtil.GetScene013Game().m_objBoard4)
					{
						MBUtil.GetScene013Game().m_objBoard4.SetActive(false);
					}

					if (null != MBUtil.GetScene013Game().m_objBoardOver)
					{
						MBUtil.GetScene013Game().m_objBoardOver.SetActive(false);
					}

					List<GameObject> userInfoList = MBGameUserInfoManager.Instance().GetUserInfoListObj();
					foreach (GameObject obj in userInfoList)
					{
						obj.SetActive(false);
					}


					MBUtil.GetScene013Game().DestroyObjEmoticon();

					// Turns the end-of-game ticker back on two seconds later, undoing StartInit
					// setting it to false.
					MBGlobal.Instance().DelayFunc(2f, () =>
					{
						MBMissionTickerManager.Instance.isTickerInGameEndOn = true;
					});
				}
			}


			// 이동할 화면 체크
			bool bCommerServerChange = MBUtil.IsKaKaoCloseServer(eKaKaoEventType.server_change_info);

			if (MBGlobal.Instance().IsCompetition == false)
			{
				// A room ban or a server change notice sends the player to channel selection in
				// the wait room; otherwise the normal game exit runs.
				if (MBGamePlayManager.Instance().m_bRoomBan || bCommerServerChange)
				{
					MBGamePlayManager.Instance().GetObjCameraGame().EnabledCameraWithOutUICamera(false);
					MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.NULL, MB_GAME_ACTION.NONE);
					MBSceneManager.Instance().m_eSceneMoveResultToOther = MB_SCENE.NULL;

					// 채널 선택으로 이동
					Scene012WaitRoom.OpenState = WAIT_ROOM_MODE.eChannel;
					MBSceneManager.Instance().ChangeScene(MB_SCENE._012_WAIT_ROOM);
				}
				else
				{
					// 기본
					MBGamePlayManager.ExitGameScene();
				}
			}
			else
			{
				// 세계대회 임시 기능
				// 게임룸을 그대로 타기 때문에 네트웍 관련 부분을 모두 종료해 준다
				MBNetworkTcpManager.Instance().Init();
				MBNetworkTcpManager.Instance().Disconnect();

				MBGlobal.Instance().m_MainFrame.SetBackTouch(false);
				MBTopInfomation.Instance.SetBackButton(true);
				MBSceneManager.Instance().ChangeScene(MB_SCENE._030_COMPETITION);
			}

			if (MBTopInfomation.Instance != null)
			{
				MBTopInfomation.eType m_topMenuType = MBTopInfomation.eType.kDefault;
				// One second later the top menu goes back to its default type and the pack popup
				// flag clears.
				MBGlobal.Instance().DelayFunc(1F, () =>
				{
					MBTopInfomation.Instance.SetType(m_topMenuType);
					MBTopInfomation.Instance.m_isOpenPackBuildingPopup = false;
				});
			}

			MBMissionTickerManager.Instance.RemoveAll_InGameEnd();
		}
		else
		{
			// The reward path: the pack popup opens and starts its in-game result flow before the
			// scene cleanup.
			m_openPackPopup.gameObject.SetActive( true );
			m_openPackPopup.InGameResultStart();

			MBGamePlayManager.CheckOut();

			if (MBSceneManager.Instance() != null)
			{
				if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME)
				{
					if (MBTopInfomation.Instance != null && MBTopInfomation.Instance.IsBackButtonEnable())
					{
						MBTopInfomation.Instance.SetBackButton(false);
						MBTopInfomation.Instance.m_right.transform.localPosition = new Vector3(1045, 0, 0);
					} 
					if (null != MBUtil.GetScene013Game().m_objBoard4)
					{
						MBUtil.GetScene013Game().m_objBoard4.SetActive(false);
					}

					if (null != MBUtil.GetScene013Game().m_objBoardOver)
					{
						MBUtil.GetScene013Game().m_objBoardOver.SetActive(false);
					}

					List<GameObject> userInfoList = MBGameUserInfoManager.Instance().GetUserInfoListObj();
					foreach (GameObject obj in userInfoList)
					{
						obj.SetActive(false);
					}

					MBUtil.GetScene013Game().DestroyObjEmoticon();

					MBGlobal.Instance().DelayFunc(2f, () =>
					{
						MBMissionTickerManager.Instance.isTickerInGameEndOn = true;
					});
				}
			}
		}
	}

	public void OpenRewardPopup()
	{
		GoRewardScene();
	}

	/// <summary>
	/// Effects start hidden. With rewards and a positive bonus, the count-up and particles start
	/// after 0.2 s. The effect and its clip follow 0.45 s later (1.5 * 0.3), but only when the
	/// bonus percent is above 0. With no rewards the label is set to 0.
	/// </summary>
	private void StartBonusGoldAction()
	{
		int nTempValue = 0;

		m_aniGold.enabled = false;
		m_objConEffectImg.SetActive(false);
		m_objConEffectText.SetActive(false);

		if (bNoReward == false)
		{
			if (m_nBonusGold > 0)
			{
				MBGlobal.Instance().DelayFunc(m_fStartActionDelay, () =>
				{
					m_bBonusGoldAction = true;
					m_fAddGold = 0.0f;

					m_psGoldUpParticle.Play();
					if (nBonusGoldPercent > 0)
					{
						MBGlobal.Instance().DelayFunc(m_fBonusGoldActionTime * 0.3f, () =>
						{
							m_objConEffectImg.SetActive(true);
							m_objConEffectText.SetActive(true);
							m_aniGold.enabled = true;
							m_aniGold.Play("Dice_Effect_ani1");
						});
					}
				});
			}
		}
		else
		{
			m_lbGoldValue.text = "0";
		}
	}

	private void UpdateBonusGoldAction()
	{
		if (m_bBonusGoldAction == false)
			return;

		float fTime = Time.deltaTime;

		// Adds bonus / duration * deltaTime. With a 300 bonus over 1.5 s, the total reaches 300
		// after about 1.5 s and is then clamped, the finishing clip plays and the particles stop.
		m_fAddGold += (float)m_nBonusGold * fTime / m_fBonusGoldActionTime;
		int nAdd = (int)m_fAddGold;
		if (nAdd >= m_nBonusGold)
		{
			nAdd = m_nBonusGold;

			m_bBonusGoldAction = false;

			m_aniGold.Play("Dice_Effect_ani2");
			m_psGoldUpParticle.Stop();
		}

		int nValue = m_nGold + nAdd;
		m_lbGoldValue.text = nValue.ToString();
	}

	/// <summary>
	/// Like the gold action, but the effect appears whenever bonus EXP is positive, with no percent
	/// check.
	/// </summary>
	private void StartBonusExpAction()
	{
		int nTempValue = 0;


		m_aniExp.enabled = false;
		m_objExpEffectImg.SetActive(false);
		m_objExpEffectText.SetActive(false);

		if (bNoReward == false)
		{
			if (m_nBonusExp > 0)
			{
				MBGlobal.Instance().DelayFunc(m_fStartActionDelay, () =>
				{
					m_bBonusExpAction = true;
					m_fAddExp = 0.0f;

					MBGlobal.Instance().DelayFunc(m_fBonusExpActionTime * 0.3f, () =>
					{
						m_objExpEffectImg.SetActive(true);
						m_objExpEffectText.SetActive(true);
						m_aniExp.enabled = true;
						m_aniExp.Play("Dice_Effect_ani1_1");
					});
				});
			}
		}
		else
		{
			m_lbExpValue.text = "0";
		}
	}

	private void UpdateBonusExpAction()
	{
		if (m_bBonusExpAction == false)
			return;

		float fTime = Time.deltaTime;

		// Adds bonus EXP at bonus / 1.5 per second, clamps at the full bonus, then plays the
		// finishing clip.
		m_fAddExp += (float)m_nBonusExp * fTime / m_fBonusExpActionTime;
		int nAdd = (int)m_fAddExp;
		if (nAdd >= m_nBonusExp)
		{
			nAdd = m_nBonusExp;

			m_bBonusExpAction = false;

			m_aniExp.Play("Dice_Effect_ani2_1");
			m_psExpUpParticle.Stop();
		}

		int nValue = m_nExp + nAdd;
		m_lbExpValue.text = nValue.ToString();
	}


	/// <summary>
	/// Shows the ranking-up popup when this game's total money passes a friend's leaderboard score.
	/// It is skipped in the tutorial, without the social connection, and in private friend rooms.
	/// </summary>
	private void _CheckRankAndOpenRankingUpPopup()
	{
		// 튜토리얼이면 리턴
		if (MBTutorialManager.Instance().IsIngameTutorial == true)
			return;

		// 서버 연결이 필요한것
		if (Kakao3.IS_SNS_CONNECT == false)
			return;

		bool bSearchFriend = false;

		MBFriendInfo findedInfo = new MBFriendInfo();
		MBFriendInfo oldInfo = new MBFriendInfo();

		double dTotalMoney = localChessman.GetMoneyTotal();

		bool bSearchRank = false;
		if (MBGamePlayManager.Instance().IsFriendMatch == true) // 원정대 매칭
		{
			if (MBGamePlayManager.Instance().m_bPrivateRoom == true) // 개인방
			{
				bSearchRank = false;
			}
			else
			{
				bSearchRank = true;
			}
		}
		else
		{
			bSearchRank = true;
		}

		if (bSearchRank == true)
		{
			// Finds this player's own entry; if there is none, findedInfo stays a fresh
			// MBFriendInfo.
			foreach (MBFriendInfo friendInfo in LeaderBoardForKakao.FriendRanksGameServerBuffer)
			{
				if (localChessman.str_uid.Equals(friendInfo.strUID))
				{
					findedInfo = friendInfo;
					break;
				}
			}

			// The first friend in buffer order whose score is above the player's stored score but
			// below the new total counts as overtaken. If that friend cannot be resolved, does not
			// allow messages or has ranking 0, the whole check returns with no popup.
			foreach (MBFriendInfo friendInfo in LeaderBoardForKakao.FriendRanksGameServerBuffer)
			{
				if (localChessman.str_uid.Equals(friendInfo.strUID))
				{
					continue;
				}

				if (friendInfo.dScore > findedInfo.dScore)
				{
					if (dTotalMoney > friendInfo.dScore)
					{
						oldInfo = friendInfo;

						MBFriendInfo kkInfo = LeaderBoardForKakao.GetKakaoFriend(oldInfo);
						if (kkInfo != null && oldInfo.socialInfo.isAllowedMessage == true && oldInfo.nFriendRanking != 0)
						{
							bSearchFriend = true;
							break;
						}
						else
						{
							return;
						}
					}
				}
			}
		}

		// 검색된게 있으면
		if (bSearchFriend == true)
		{
			// 팝업 열고
			Popup_RankingUp popRankUp = MBUIStateManager.Instance.PushPopupRankingUp();
			if (null != popRankUp)
			{
				// The popup sits under the same parent as this popup, at depth 3000, so it draws
				// above it.
				popRankUp.transform.parent = this.transform.parent;
				popRankUp.transform.localScale = Vector3.one;
				popRankUp.UpdatePanelDepth( 3000, -1 );

				// The player takes the friend's ranking with the new score, and the friend drops
				// one place; a friend ranked 3 becomes 4.
				findedInfo.dScore = dTotalMoney;
				findedInfo.nFriendRanking = oldInfo.nFriendRanking;
				oldInfo.nFriendRanking = oldInfo.nFriendRanking + 1;
				popRankUp.SetData(findedInfo, oldInfo);
			}
		}
	}

	/// <summary>
	/// Comparer that puts higher dScore first: scores 500 and 300 return a negative value, so 500
	/// sorts ahead. A null on either side counts as equal.
	/// </summary>
	private int SortByFriendRanking(MBFriendInfo obj_1, MBFriendInfo obj_2)
	{
		if (obj_1 == null || obj_2 == null)
		{
			return (0);
		}

		if (obj_1 == null)
		{
			return (-1);
		}

		if (obj_2 == null)
		{
			return (1);
		}

		return obj_2.dScore.CompareTo(obj_1.dScore);
	}
}
