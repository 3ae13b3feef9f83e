/*
 * Drives the roulette hand-card reveal and the result-card display. It exposes many game flags as
 * properties over private fields and tracks which money channels the server reports as open, in
 * normal and speed modes. It also updates the remaining-turn UI, holds the lazily created
 * singleton, the roulette card pool and the dice values, and resets play state at game start and
 * on reconnection. Incoming turn actions are logged and queued on m_ActionListNetwork for later
 * processing. The reset routines clear the same mission, angel and order-control state, so changes
 * to one usually belong in both.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class MBGamePlayManager
{
	/// <summary>
	/// With bShow true, shows the roulette, shuffles the hand deck and moves any friend card to the
	/// last slot. It then fans the cards out on an arc with tweens and picks a sound from the
	/// bonus/super card count; with false it only clears the selection and hides the deck.
	/// </summary>
	public void OldSetRouletteState (bool bShow)
	{
		if (bShow) {
			// Counted before the shuffle; the count does not depend on order and later drives the
			// tutorial check, SetHandCard and the sound choice.
			int cardCnt = m_listHandDeckInfo.FindAll (MBUtil.IsBonusANDSuperCard).Count;

			m_SceneGame.m_objRoulette.gameObject.SetActive (true);
			int deckcount = m_listHandDeckInfo.Count;

			m_objCardDeck.SetActive (true);
			// Local position, world position and scale are all reset so the arc below is laid out
			// from a known origin before the deck is moved to ROULETTE_SHOW_POS.
			m_objCardDeck.transform.localPosition = Vector3.zero;
			m_objCardDeck.transform.position = Vector3.zero;
			m_objCardDeck.transform.localScale = Vector3.one;

			float gapDistance = MBGlobal.Instance ().v_MainRootScale.x * CARD_GAP;
			// Centers the fan: with deckcount 5, startAngle is 2 gaps, so targets run +2, +1, 0,
			// -1 and -2 gaps. angle is 3 gaps beyond the first target and does not change in the
			// loop, so every card starts from the same angle and spreads out to its own slot.
			float startAngle = (deckcount - 1) * 0.5f * gapDistance;
			float angle = startAngle + (gapDistance * 3);

			m_SceneGame.m_objRoulette.gameObject.transform.localPosition = Vector3.zero;
			iTween.ValueTo (m_SceneGame.m_objRoulette.gameObject, iTween.Hash ("from", 0f, "to", 0.4f,
																	"easetype", iTween.EaseType.easeOutCubic,
																	"time", 0.2f,
																	"onupdate", "UpdateCardBackSprite"
			));

			MBInfoCard tempCard = null;
			// Each slot i is swapped with a random slot from the whole list; Random.Range with int
			// bounds excludes the upper bound, so index stays within Count.
			for (int i = 0; i < deckcount; i++) {                   
				int index = UnityEngine.Random.Range (0, m_listHandDeckInfo.Count);
				tempCard = m_listHandDeckInfo [index];
				m_listHandDeckInfo [index] = m_listHandDeckInfo [i];
				m_listHandDeckInfo [i] = tempCard;
			}

			// Set when the multi-chance tutorial text is scheduled, so the friend-card tutorial
			// below is skipped and at most one tutorial text is queued per reveal.
			bool bTemp = false;

			if (IsMyTurn () == true && cardCnt >= 2 && m_objTutorialManager != null && m_objTutorialManager.CheckEventTutorial (EVENT_TUTORIAL_TYPE.MULTI_CHANCE)) {

				bTemp = true;
				MBGlobal.Instance ().DelayFunc (ROULETTE_CARD_SHOW, () => {
					m_objTutorialManager.ShowEventTutorialText (EVENT_TUTORIAL_TYPE.MULTI_CHANCE);							
				});
			}

			// Finds the first friend card and swaps it into the last index after the shuffle, so
			// it always lands at the far end of the fan, at the last target angle.
			int fIdx = m_listHandDeckInfo.FindIndex ((MBInfoCard obj) => {
				bool bFriendCard = true;
				return obj.m_blnFriendCard == bFriendCard;
			});
			if (fIdx != -1) {					
				tempCard = m_listHandDeckInfo [m_listHandDeckInfo.Count - 1];					
				m_listHandDeckInfo [m_listHandDeckInfo.Count - 1] = m_listHandDeckInfo [fIdx];					
				m_listHandDeckInfo [fIdx] = tempCard;

				if (!bTemp && IsMyTurn () == true && m_objTutorialManager != null && m_objTutorialManager.CheckEventTutorial (EVENT_TUTORIAL_TYPE.FRIEND_CARD)) {
					MBGlobal.Instance ().DelayFunc (ROULETTE_CARD_SHOW, () => {
						m_objTutorialManager.ShowEventTutorialText (EVENT_TUTORIAL_TYPE.FRIEND_CARD);						
					});
				}
			}

			for (int i = 0; i < deckcount; i++) {
				// m_listHandDeckCard must hold at least deckcount entries, index-aligned with
				// m_listHandDeckInfo, or this throws.
				MBDeckRouletteCard card = m_listHandDeckCard [i];
				// Stops tweens left from an earlier reveal so two ValueTo runs do not fight over
				// the same card.
				iTween.Stop (card.gameObject);

				Quaternion q = Quaternion.AngleAxis (angle, Vector3.forward);
				card.gameObject.transform.localPosition = (q * Vector3.up) * MBConst.CARD_DISTANCE;
				card.gameObject.transform.localRotation = q;
				card.SetHandCard (m_listHandDeckInfo [i], i, cardCnt);

				// The two tweens share duration and easing: one moves the card along the arc, the
				// other turns it with a 180-degree offset. Only the rotation tween calls
				// ShowCardMoveEnd when it finishes.
				iTween.ValueTo (card.gameObject, iTween.Hash ("from", angle, "to", startAngle, 
																			"easetype", iTween.EaseType.easeOutCubic, 
																			"time", ROULETTE_CARD_SHOW,
																			"onupdate", "UpdatePosRotate"
				));

				iTween.ValueTo (card.gameObject, iTween.Hash ("from", angle - 180, "to", startAngle - 180, 
																			"easetype", iTween.EaseType.easeOutCubic, 
																			"time", ROULETTE_CARD_SHOW,
																			"onupdate", "UpdateCardRotate",
																			"oncomplete", "ShowCardMoveEnd"
				));

				// The next card's target sits one gap further round, matching the centered spread
				// computed above.
				startAngle -= gapDistance;
			}

			m_objCardDeck.transform.localPosition = ROULETTE_SHOW_POS;

			// Counts 0 and 1 share the plain card sound, 5 reuses the 4-card clip, and any count
			// above 5 plays nothing.
			switch (cardCnt) {
			case 0:
			case 1:
				MBSoundManager.Instance().PlayOneShot("get_card",1.0f);
				break;

			case 2:
				MBSoundManager.Instance ().PlayOneShot ("get_chancecard2");
				break;

			case 3:
				MBSoundManager.Instance ().PlayOneShot ("get_chancecard3");
				break;

			case 4:
				MBSoundManager.Instance ().PlayOneShot ("get_chancecard4");
				break;

			case 5:
				MBSoundManager.Instance ().PlayOneShot ("get_chancecard4");
				break;
			}

		} else {			
			m_SelectRouletteCard = null;
			m_objCardDeck.SetActive (false);
		}
	}

	//찬스/결혼 카드 및 타일 결과 보여주기
	private void ShowResultCard (int totalMoney, MB_GAME_ACTION startType= MB_GAME_ACTION.NONE)
	{
		// The result card object is created once and afterwards reset with init() instead of being
		// replaced, then refilled from listRouletteResultCard.
		if (m_objSlotResultCard == null) {
			m_objSlotResultCard = new MBSimpleResultCard ();
		} else {
			m_objSlotResultCard.init ();
		}
		m_objSlotResultCard.SetCardData (listRouletteResultCard);
		m_objSlotResultCard.SetCardFrame (totalMoney,startType);
	}

    // 주사위 선택 카드 뽑기
    void ShowAnotherCard()
    {
		// Returns without effect if the game scene or its roulette is not set.
		if (m_SceneGame == null)
			return;

		if (m_SceneGame.m_objRoulette == null) {
			return;
		}

        MBLandManager.Instance().ChangeBlockToNormal();

        m_SceneGame.m_objRoulette.gameObject.SetActive(true);
		m_SceneGame.m_objRoulette.gameObject.transform.localPosition = Vector3.zero;

        // Only the local player's turn gets the backdrop fade, so HideRoulette is reached from
        // here only on one's own turn.
        if (IsMyTurn() == true)
        {            
			iTween.ValueTo (m_SceneGame.m_objRoulette.gameObject, iTween.Hash ("from", 0f, "to", 0.8f,
																	"easetype", iTween.EaseType.easeOutCubic,
																	"time", 0.5f,
																	"onupdate", "UpdateCardBackSprite"
			));								

			// With T = SELECT_ANOTHER_CARD_SHOW + CARD_SHOW, the fade-out starts at T - 0.6 and
			// lasts 0.5s, ending at T - 0.1. That is 0.1s before the delayed getout_card sound
			// below.
			iTween.ValueTo (m_SceneGame.m_objRoulette.gameObject, iTween.Hash ("from", 0.8f, "to", 0f,
																	"easetype", iTween.EaseType.easeOutCubic,
																	"delay", MBConst.SELECT_ANOTHER_CARD_SHOW + MBConst.CARD_SHOW + 0.1f - 0.7f,
																	"time", 0.5f,
																	"onupdate", "UpdateCardBackSprite",
																	"oncomplete", "HideRoulette"
			));								
        }

        m_objCardUi.ShowAnotherCard();
        MBSoundManager.Instance().PlayOneShot("get_card", 1.0f);
        MBSoundManager.Instance().PlayOneShotDelay("getout_card", MBConst.SELECT_ANOTHER_CARD_SHOW+ MBConst.CARD_SHOW);
    }
	
	/// <summary>
	/// The properties from here through SlotByLandBuyMoney only read and write their backing
	/// fields, with no checks or side effects.
	/// </summary>
	public bool IsReceiveOrderInfo
	{
		get { return m_ReceiveOrderInfo; }
		set { m_ReceiveOrderInfo = value; }
	}
	
	public bool IsSetReconnect
	{
		get { return bSetReconnect; }
		set { bSetReconnect = value; }
	}	

	public bool IsTaxEffectView
	{
		get { return bTaxEffectView; }
		set { bTaxEffectView = value; }
	}
	
	public bool IsFriendMatch
	{
		get { return m_bFriendMatchRankOnOff; }
		set { m_bFriendMatchRankOnOff = value; }
	}
	
	public bool IsCheatOn
	{
		get { return m_bCheatOn; }
		set { m_bCheatOn = value; }
	}
    
    public bool IsFirstAirPlan
    {
        get { return m_bFirstItemUseAir; }
        set { m_bFirstItemUseAir = value; }
    }

    public bool IsFirstSelectDice
    { 
		get { return m_bFirstSelectDice; }
		set { m_bFirstSelectDice = value; }
    }

	public bool IsSPMissionPrison
	{
		get { return bSPMissionPrison; }
		set { bSPMissionPrison = value; }
	}
	
	public bool IsTravelSelect
	{
		get { return m_bTravelSelect; }
		set { m_bTravelSelect = value; }
	}
	
	public bool IsStartPosSound
	{
		get { return bStartPosSoundOff; }
		set { bStartPosSoundOff = value; }
	}
	
	public bool IsCouple
	{
		get { return m_bCoupleType; }
		set { m_bCoupleType = value; }
	}

	public bool IsClinetCouple
	{
		get { return m_bClientCoupleType; }
		set { m_bClientCoupleType = value; }
	}

	public MBGamePlayManager.FM_Join_State ServerJoinState
	{
		get { return m_serverJoinState; }
		set { m_serverJoinState = value; }
	}
	
    public bool IsMissionPlaying
    {
        get { return m_bMissionPlaying; }
        set { m_bMissionPlaying = value; }
    }

	public bool IngameSceneLoading
	{
		get { return m_bIngameSceneLoading; }
		set { m_bIngameSceneLoading = value; }
	}
	
	public bool ReconnectMission
	{
		get { return m_bReconnectMission; }
		set { m_bReconnectMission = value; }
	}

	public bool bDirectConAni
	{
		get { return m_bDirectConAni; }
		set { m_bDirectConAni = value; }
	}

	public bool ForceDiceUi
	{
		get { return m_bForceDiceUi; }
		set { m_bForceDiceUi = value; }
	}

	public bool SkipBuyLand
	{
		get {		return m_bSkipBuyLand;				}
		set {		m_bSkipBuyLand = value;				}
	}

	public bool LinkBuyLand
	{
		get {		return m_bLinkBuyLand;				}
		set {		m_bLinkBuyLand = value;				}
	}

	public double SlotByLandBuyMoney
	{
		get {		return m_dSlotByLandBuyMoney;		}
		set {		m_dSlotByLandBuyMoney = value;		}
	}

	/// <summary>
	/// Returns false when MaxMultyOlympic is 0, or when the given piece (or its team outside single
	/// play) owns at least one land and every owned land is at the maximum count. For example, 3
	/// owned with 3 maxed gives false, 3 owned with 2 maxed gives true, and owning none gives true.
	/// </summary>
	public bool IsPossibleOlympic(MB_CHESSMAN eChessman)
	{   
		if (MBGlobal.Instance().MaxMultyOlympic == 0)
			return false;

		bool result = false;
		List<MBLand> listLand = MBLandManager.Instance().GetLandList();

		int nLandCount = 0;
		int nOlympicCount = 0;
		for (int i = 0; i < listLand.Count; ++i)
		{
			MBLand tempLand = listLand[i];
			// The play type is read through Instance() on each land rather than once, choosing
			// exact ownership in single play and team ownership otherwise.
			if (Instance().m_eTypePlay == MB_TYPE_PLAY.SINGLE)
			{
				if (tempLand.e_Owner == eChessman)
				{
					nLandCount++;
					if (tempLand.OlympicCnt == MBGlobal.Instance().MaxMultyOlympic)
					{
						nOlympicCount++;
					}
				}
			}
			else
			{
				if (MBUtil.IsSameTeam(tempLand.e_Owner, eChessman))
				{
					nLandCount++;
					if (tempLand.OlympicCnt == MBGlobal.Instance().MaxMultyOlympic)
					{
						nOlympicCount++;
					}
				}
			}
		}

		if (nLandCount == nOlympicCount && nLandCount > 0)
		{
			result = false;
		}
		else
		{
			result = true;
		}

		return result;
	}

	public bool RouletteStart
	{
		get { return bRouleteStart; }
		set { bRouleteStart = value; }
	}

	public MB_TYPE_PLAY ePlayType
	{
		get { return m_eTypePlay; }
	}

	public MB_GAME_STATE e_GameState
	{
		get { return m_eGameState; }
		set 
		{ 
			// The inequality check only skips a redundant write; the stored value is the same
			// either way.
			if (m_eGameState != value)                 
                m_eGameState = value; 
		}
	}

    public bool m_bMissionCloseClicked
    {
        get { return m_bMissionClick; }
        set { m_bMissionClick = value; }
    }

    public bool bConAniPlaying
    {
		get { return m_bConAniPlaying; }
		set { m_bConAniPlaying = value; }
    }

	public bool bPrisonAniPlaying
	{
		get { return m_bPrisonAniPlaying; }
		set { m_bPrisonAniPlaying = value; }
	}

    public bool IsMissionCon
    {
        get { return m_bMissionCon; }
        set { m_bMissionCon = value; }
    }

    public MB_CHESSMAN ConMissionOrder
    {
        get { return m_conMissionOrder; }
        set { m_conMissionOrder = value; }
    }
    
    public bool IsOrderSelectFinished
	{
		get { return m_bOrderSelectFinished; }
		set { m_bOrderSelectFinished = value; }
	}

	public bool IsGamePlayReady
	{
		get { return m_bGamePlayReady; }
		set 
		{
			// Logs a warning only when the value actually changes, so repeated sets with the same
			// value stay silent.
			if (m_bGamePlayReady != value)
			{
				m_bGamePlayReady = value;
				Debug.LogWarning(string.Format("################ IsGamePlayReady => {0}", m_bGamePlayReady))	;
			}
		}
	}
	//## 실제 턴
    public MB_CHESSMAN e_ChessManCurrent
    {
        get { return m_eChessManCurrent; }
        set
        {
			m_eChessManCurrent = value;
        }
    }

    public MB_CHESSMAN e_LandChessManCurrent
    {
        get { return m_eLandChessManCurrent; }
        set { m_eLandChessManCurrent = value; }
    }

	public bool bMissionDirectLogin
	{
		get { return m_bMissionDirectLogin; }
		set { m_bMissionDirectLogin = value; }
	}

	public bool IsDisableBank
	{
		get { return m_bDisableBank; }
		set { m_bDisableBank = value; }
	}

    public int GetChannelImgIdx()
    {
        int nTemp=1;

        // Maps each channel type to a banner image index, with unlisted types mapping to 5; the
        // in-game tutorial then overrides this with 2.
        switch(m_eTypeChannel)
        {
        case MB_TYPE_CHANNEL.PRACTICE:        nTemp = 1;        break;
        case MB_TYPE_CHANNEL.BEGINNER:        nTemp =  2;		  break;
        case MB_TYPE_CHANNEL.NORMAL:          nTemp = 1;	 	  break;
        case MB_TYPE_CHANNEL.EXPERT:          nTemp = 3;		  break;
        case MB_TYPE_CHANNEL.FOUR:            nTemp = 4;		  break;
        case MB_TYPE_CHANNEL.FIVE:            nTemp = 5;		  break;
        case MB_TYPE_CHANNEL.SIX:        nTemp = 6;		  break;
        case MB_TYPE_CHANNEL.SEVEN:				nTemp =1;	break;
        default:                              nTemp =5;	      break;
        }

		if (MBTutorialManager.Instance ().IsIngameTutorial) {
			nTemp = 2;
		}
		
		//임시배너
		nTemp = 6;

        // By this point nTemp holds 6 regardless of the channel or tutorial state.
        return nTemp;
    }

	//열려있는 머니 채널 초기화
	public void ResetOpenChannel()
	{
		m_dicOpenChannel.Clear();
	}

	public void ResetOpenChannel_Speed()
	{
		m_dicOpenChannel_Speed.Clear();
	}

	/// <summary>
	/// Returns the last key met while enumerating that is nonzero, below the entry count and has
	/// value 1, or 0 if none does or the dictionary is empty. Dictionary enumeration is not a sort
	/// order, so this equals the largest such key only when keys were added in ascending order and
	/// none removed.
	/// </summary>
	public int GetTopOpenChannel()
	{
		int nTopChannel = 0;

		Dictionary<int, int>.Enumerator e = m_dicOpenChannel.GetEnumerator();
		while (e.MoveNext())
		{
			int nKey = e.Current.Key;												//채널 0 -> 마스터채널, 1~7 -> 일반채널, 8~14 -> 챌린지 채널
			int nValue = e.Current.Value;											//서버 응답 값 0 -> ?, 1 -> 열림 2~6 -> 닫힘
			// The Count bound excludes nothing when keys run contiguously from 0; with gaps, high
			// keys drop out, e.g. keys {0,1,5} give Count 3, so key 5 is skipped.
			if (nKey != 0 && nKey < m_dicOpenChannel.Count && nValue == 1)			//마스터 채널의 응답값은 0이라 제외해준다.
			{
				nTopChannel = nKey;
			}
		}

		return nTopChannel;
	}

	/// <summary>
	/// Same rule as GetTopOpenChannel, applied to the speed-mode dictionary and its own Count.
	/// </summary>
	public int GetTopOpenChannel_Speed()
	{
		int nTopChannel = 0;

		Dictionary<int, int>.Enumerator e = m_dicOpenChannel_Speed.GetEnumerator();
		while (e.MoveNext())
		{
			int nKey = e.Current.Key;												//채널 0 -> 마스터채널, 1~7 -> 일반채널, 8~14 -> 챌린지 채널
			int nValue = e.Current.Value;											//서버 응답 값 0 -> ?, 1 -> 열림 2~6 -> 닫힘
			if (nKey != 0 && nKey < m_dicOpenChannel_Speed.Count && nValue == 1)			//마스터 채널의 응답값은 0이라 제외해준다.
			{
				nTopChannel = nKey;
			}
		}

		return nTopChannel;
	}

	/// <summary>
	/// Insert or overwrite, so a later server value for the same channel replaces the earlier one.
	/// </summary>
	public void AddOpenGameMoneyChannel(int channelIdx, int nOpen)
	{
		if (m_dicOpenChannel.ContainsKey (channelIdx)) {
			m_dicOpenChannel[channelIdx] = nOpen;
		} else {
			m_dicOpenChannel.Add (channelIdx, nOpen);
		}
	}

	public void AddOpenGameMoneyChannel_Speed(int channelIdx, int nOpen)
	{
		if (m_dicOpenChannel_Speed.ContainsKey (channelIdx)) {
			m_dicOpenChannel_Speed[channelIdx] = nOpen;
		} else {
			m_dicOpenChannel_Speed.Add (channelIdx, nOpen);
		}
	}

	public int GetOpenGameMoneyChannel(int channelIdx)
	{
		// Chooses the speed or normal dictionary from the global speed flag at call time.
		if (MBGlobal.Instance().IsSpeed)
		{
			if (m_dicOpenChannel_Speed.ContainsKey (channelIdx)) {
				return m_dicOpenChannel_Speed[channelIdx];
			} else {
				//서버에서 받지 못한 경우는 2
				return 2;
			}
		}
		else
		{
			if (m_dicOpenChannel.ContainsKey (channelIdx)) {
				return m_dicOpenChannel[channelIdx];
			} else {
				//서버에서 받지 못한 경우는 2
				return 2;
			}
		}
	}

	/// <summary>
	/// Same lookup as the one-argument overload, but the caller picks the mode instead of reading
	/// MBGlobal.
	/// </summary>
	public int GetOpenGameMoneyChannel(int channelIdx, bool bSpeed)
	{
		if (bSpeed)
		{
			if (m_dicOpenChannel_Speed.ContainsKey (channelIdx)) {
				return m_dicOpenChannel_Speed[channelIdx];
			} else {
				//서버에서 받지 못한 경우는 2
				return 2;
			}
		}
		else
		{
			if (m_dicOpenChannel.ContainsKey (channelIdx)) {
				return m_dicOpenChannel[channelIdx];
			} else {
				//서버에서 받지 못한 경우는 2
				return 2;
			}
		}
	}

	public int GetOpenChannelNum()
	{
		// Returns -1 on every call.
		int result = -1;		
		return result;	
	}
	
	public int OpenChannelLevel
	{
		get { return m_nOpenChannelLv; }
		set { m_nOpenChannelLv = value; }
	}

	public void SetRefreshUserInfoOff()
	{
		m_bRefreshUserInfoOff = true;
	}

	public void SetRemainTurnText(int nTurn)
	{
		// Both label objects are required; if either is missing, nothing is updated.
		if (obj_MenuRemainTurn == null || obj_MenuRemainTurnText == null)
			return;
				
		// Turn 1 and below, including 0 and negatives, show the last-turn wording instead of a
		// number. Outside competition the font also switches between 30/0 and 50/2 size/spacing;
		// in competition the font is left as it is.
		if (nTurn <= 1) 
		{
			if (MBGlobal.Instance().IsCompetition == false)
			{
				obj_MenuRemainTurn.GetComponent<UILabel> ().fontSize = 30;
				obj_MenuRemainTurn.GetComponent<UILabel> ().spacingX = 0;
			}
			obj_MenuRemainTurn.GetComponent<UILabel> ().text = MBText.play_board_remain_lastturn;
			obj_MenuRemainTurnText.GetComponent<UILabel> ().text = MBText.play_board_remain_turn;
		} 
		else 
		{
			if (MBGlobal.Instance().IsCompetition == false)
			{
				obj_MenuRemainTurn.GetComponent<UILabel> ().fontSize = 50;
				obj_MenuRemainTurn.GetComponent<UILabel> ().spacingX = 2;
			}
			obj_MenuRemainTurn.GetComponent<UILabel> ().text = nTurn.ToString ();
			obj_MenuRemainTurnText.GetComponent<UILabel> ().text = MBText.play_board_remain;
		}
	}

	public void SetRemainTurn(int nTurn)
	{
		if( spr_TurnBG == null )
			return;

		string sTurnLeftImg = "img_turn";		//남은라운드 남은턴수
		
		// Speed mode above 10 turns uses the speed sprite, otherwise m_bLastPang selects
		// img_turn5; competition overrides both. For example, speed with 12 turns in competition
		// yields img_turn_challenge.
		if (MBGlobal.Instance ().IsSpeed == true && nTurn > 10) 
		{
			sTurnLeftImg = "img_turn_speed";
		}
		else if (m_bLastPang == true)
		{
			sTurnLeftImg = "img_turn5";
		}

		if (MBGlobal.Instance().IsCompetition)
		{
			sTurnLeftImg = "img_turn_challenge";
		}
			
		spr_TurnBG.spriteName = sTurnLeftImg;
		// Because of the early return on a missing spr_TurnBG, m_nCurTurn and the text are left
		// unchanged when that sprite is absent.
		m_nCurTurn = nTurn;
		
		SetRemainTurnText(nTurn);
	}

	public int GetCurTurn()
	{
		return m_nCurTurn;
	}

	public bool IsCreateBuilding
	{
		get { return m_bCreateBuilding; }
		set 
		{
			// Setting true stamps the current real time, and setting true again restamps it;
			// setting false leaves the last stamp in place.
			m_bCreateBuilding = value;
			if (m_bCreateBuilding == true)
			{
				m_fStartBuildTime = Time.realtimeSinceStartup;
			}			 
		}
	}
	
	//###########################################################################

	public static MBGamePlayManager Instance()
	{
		// Created with new on the first call; every later call returns the same object.
		if (_instance == null)
		{
			_instance = new MBGamePlayManager();
		}
		
		return _instance;
	}

	//카드 풀 -> UI에 보여주는 카드
	public bool IsRouletteCardPool()
	{
		// Reports whether the pool exists without creating it, unlike GetRouletteCardPool.
		return (m_poolRouletteCard != null);
	}

	public MBGameObjectPool GetRouletteCardPool()
	{
		// Builds the pool on first use from the card prefab loaded under m_objGameCard,
		// deactivating the template and starting at size 0. It returns null when no pool exists
		// and the game scene is not set.
		if (m_poolRouletteCard == null && Instance().m_SceneGame != null) 
		{
			GameObject obj = MBUtil.LoadCardPrefab<MBRouletteFrame> (Instance().m_SceneGame.m_objGameCard, true);
			obj.SetActive (false);
			m_poolRouletteCard = new MBGameObjectPool (obj, 0, null, Instance().m_SceneGame.m_objGameCard);
		}

		return m_poolRouletteCard;
	}

	public void InitRouletteCardPool()
	{
		// Releases pooled objects before dropping the reference, so the next GetRouletteCardPool
		// call builds a fresh pool.
		if (m_poolRouletteCard != null) 
		{
			m_poolRouletteCard.Release ();
		}

		m_poolRouletteCard = null;		
	}

	//###########################################################################

	public MBGameUIDice GetObjectDice()
	{
		return obj_Dice;
	}
	
	public void SetObjectDice(MBGameUIDice obj_Scr)
	{
		obj_Dice = obj_Scr;
	}
	
	//###########################################################################

	public MBCameraGame GetObjCameraGame()
	{
		return obj_CameraGame;
	}
	
	public void SetObjCameraGame(MBCameraGame obj_Src)
	{
		obj_CameraGame = obj_Src;
	}
	
	public void SetPlayType(MB_TYPE_PLAY eType)
	{
		m_eTypePlay = eType;
	}
	
	public int GetDice(int n_srcIdx)
	{
		// Out-of-range indices return 0 rather than throwing.
		if(n_srcIdx < 0 || n_srcIdx >= n_Dice.Length)
			return 0;

		return n_Dice[n_srcIdx];
	}

	public int GetDiceTotal()
	{
		// Assumes n_Dice has two entries; it reads 0 after a reset and before a roll.
		return  n_Dice[0] + n_Dice[1];
	}

	public bool IsDouble()
	{
		// Both dice must be nonzero, so the reset state of 0 and 0 never counts as a double.
		if(n_Dice[0] != 0 && n_Dice[1] != 0 && n_Dice[0]==n_Dice[1])
			return true;
		else
			return false;
	}

	private void InitGameNetworkActionList()
	{
		m_ActionListNetwork.ClearAction();

		m_CurAction = null;
	}
	
	public void InitGamePlayManger()
	{
		// Full reset for a new game: it clears land, chessman, popup and network-action state,
		// releases the roulette card pool and zeroes dice and per-game flags.
		e_GameState = MB_GAME_STATE.NULL;
		InitLandOpendList (); //토지의 오픈 리스트는 상시 초기화함.
		// Button state is kept when the game is being restarted, and reinitialised otherwise.
		if(MBGlobal.Instance().ReGameStart!= true)
		{
			MBButtonManager.Instance().InitButton();
		}
		InitRouletteCardPool();
		MBChessManManager.Instance().InitRoomInfo();
		MBChessManManager.Instance().InitTurnFinished();
		MBChessManManager.Instance().ReleaseAll();
		MBLandManager.Instance().InitLandList();
		MBLandManager.Instance().InitLandDataList();
		MBPopupManager.Instance().InitPopupManager();
		InitGameNetworkActionList();
		n_Dice = new int[2];
		n_Dice[0] = 0;
		n_Dice[1] = 0;
        
		ChangeGameState(MB_GAME_STATE.NULL,MB_GAME_ACTION.NONE);
        
		m_blnGameStarted = false;
		m_bBankPopupSkip = false;

		m_listHandDeckCard.Clear ();
		if (m_listMissionInfoData == null) {
			m_listMissionInfoData 	= new List<MissionLandInfo> ();
		} else {
			m_listMissionInfoData.Clear ();
		}
		m_bMissionInit = true;
		m_bMissionChangeMode = false;
		m_bMissionDirectLogin = false;
		bTransferActionFinished = false;
		if (m_listMissionKey == null) {
			m_listMissionKey = new List<int> ();
		} else {
			m_listMissionKey.Clear ();
		}
		IsGamePlayReady 		= false;
		m_bGamePlayEnd 			= false;
		bHaveSlot 				= false;
		bActioning				= false;
		// The order controller is reinitialised before the reference is dropped, so whatever it
		// was running is reset first.
		if (Instance ().m_orderControl != null) {
			Instance().m_orderControl.InitActionControler ();
			Instance ().m_orderControl = null;
		}
		// Angel data is allocated once and then only reinitialised on later resets.
		if (m_angelData == null) {
			m_angelData = new MBGamePlayManager.Angeldata ();
		}
		m_angelData.init ();
		IsFirstAirPlan 			= false;
        IsFirstSelectDice		= false;
        
		m_nSpeedCurCnt			= 0;
		m_nSpeedTotalCnt		= 0;
        
		Debug.Log("### m_bExitGameScene(0): false");
		m_bExitGameScene		= false;
		IsMissionPlaying		= false;
		m_bLastPang				= false;
		m_conMissionOrder		= MB_CHESSMAN.NULL;
		IsMissionCon 			= false;        
        
	}

	public bool IsMyTurn()
	{
		// In the in-game tutorial, the angel's turn counts as the local player's;
		// GetCurrentChessMan is only called when the tutorial flag is set.
		if (MBTutorialManager.Instance().IsIngameTutorial == true && GetCurrentChessMan().e_Order == MB_CHESSMAN.ANGEL) 
		{
			return true;
		}

		// Otherwise the local user must exist, be of PLAYER type and hold the current turn order.
		if (MBChessManManager.Instance().GetLocalUser() == null)
			return false;
		
		if (MBChessManManager.Instance().GetLocalUser().e_UserType != MB_USER_TYPE.PLAYER)
			return false;
			
		if(MBChessManManager.Instance().e_LocalUserOrder == e_ChessManCurrent)      
			return true;
		else
			return false;
	}
	//턴동작 큐
	public void AddGameNetworkPacket(MBAction action)
	{
		// The turn player may be null; the two log branches only differ in how much of the player
		// they print.
		MBChessMan turnPlayer = action.GetCurrentChessMan ();
		if (turnPlayer != null) 
		{
			Debug.Log(MBDebug.TEXT_COLOR.BRIGET_BLUE, "+++++++ Add GameNetwork Packet : " + action.e_Type + " :: " + turnPlayer.str_Name + " :: " + turnPlayer.e_UserType + " :: " + turnPlayer.ToString() );
		} 
		else 
		{
			Debug.Log(MBDebug.TEXT_COLOR.BRIGET_BLUE, "+++++++ Add GameNetwork Packet : " + action.e_Type );
		}
		
		if (turnPlayer != null) 
		{
			if (action.e_Type == MB_GAME_ACTION.TURN_FINISHED) 
			{
				Debug.Log(MBDebug.TEXT_COLOR.BRIGET_BLUE, "-- TURN_FINISHED  : " + turnPlayer.str_Name + " :: " + turnPlayer.e_Order + " :: " + turnPlayer.ToString() );
			} 
			else if (action.e_Type == MB_GAME_ACTION.TURN_START) 
			{
				Debug.Log(MBDebug.TEXT_COLOR.BRIGET_BLUE, "-- TURN_START : " + turnPlayer.str_Name + " :: " + turnPlayer.e_Order + " :: " + turnPlayer.ToString() );
			}
		}	
		// Logging never blocks queuing, and every action passed in is appended here.
		m_ActionListNetwork.AddAction(action,false);	
	}
	
	/// <summary>
	/// Clears per-turn values and rebuilds each chessman's on-board position, dice, money bundle
	/// and gold-key reservations, for a game that is being resumed.
	/// </summary>
	public void InitReGamePlayData()
	{
		m_lWaitPacketTime = -100L;


		e_ChessManCurrent	 	= MB_CHESSMAN.NULL;//타임아웃패킷 처리부분에서 문제가 생김 
		n_Dice[0] = 0;
		n_Dice[1] = 0;
		d_PriceRiseMultipleValue = 0;
		m_eMonopolyUser = MB_CHESSMAN.NULL;
		m_bCreateBuilding		= false;
		// m_SceneGame must already be set, or this throws.
		m_SceneGame.SetAutoStateButton(false);
		m_bRoomBan = false;

		//재접속 이미지 초기화
		for(int i = 0; i < n_ChessManNumber; i++ )
		{
			MBChessMan chessMan = MBChessManManager.Instance().GetChessManByIndex(i);
			if(chessMan != null)
			{
				// Pieces sharing a land are offset 0.05 per index along the land's overlap
				// direction; for example, index 2 with direction (1,0) sits 0.1 to the right.
				// Depth is taken from land 0's Z, shifted by POS_GAP_Z_CHARACTER times (3 minus
				// the order value).
				float gap = 0.05f;
				MBLand get_land = chessMan.GetCurrentLand();
				Vector3 curpos = get_land.transform.localPosition;
				int i_idx = i;
				Vector2 wayInv = get_land.GetChessManOverLapDirection();
                
				chessMan.transform.localPosition = new Vector3(curpos.x + gap * i_idx * wayInv.x, curpos.y + gap * i_idx * wayInv.y, MBLandManager.Instance().GetLandPosZ(0) - MBConst.POS_GAP_Z_CHARACTER * (3- (int)chessMan.e_Order));
				chessMan.obj_Shadow.transform.localPosition = new Vector3(0, 0, 0);
				// l_ChessManRoomInfo is indexed by i here, so it must line up with chessman
				// indices; the gold-key loop below instead matches entries by order.
				chessMan.LoadDice(MBChessManManager.Instance().l_ChessManRoomInfo[i].nDiceIndex, MBChessManManager.Instance().l_ChessManRoomInfo[i].byDiceLevel);
				chessMan.LoadMoneyBundle ();
				// Restores reserved gold keys by index: 4 sets PRISONEXIT with icon 101, 27 sets
				// TRANSFERFREE and the free-pass flag with icon 103, and 25 sets DOUBLEDICE and
				// the double-dice flag with icon 102. Other indices are ignored.
				for(int j = 0; j < MBChessManManager.Instance().l_ChessManRoomInfo.Count; j++)
				{
					MBChessManRoomInfo info = MBChessManManager.Instance().l_ChessManRoomInfo[j];
					if (info.l_goldKeyIdx != null && info.l_goldKeyIdx.Count > 0 && info.eOrder == chessMan.e_Order) 
					{
						for (int k = 0; k < info.l_goldKeyIdx.Count; k++) 
						{
							int goldKeyIndex = info.l_goldKeyIdx [k];
							if (goldKeyIndex == 4) 
							{
								chessMan.m_dIcGoldKeySkill [MB_SKILL_GOLDKEY.PRISONEXIT] = true;
								chessMan.obj_UserInfo.SetPrisonExitReserve (true, 101);
							}
							else if (goldKeyIndex == 27)
                            {
								chessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.TRANSFERFREE] = true;
								chessMan.bFreePassTransfer = true;
								chessMan.obj_UserInfo.SetPrisonExitReserve(true, 103);
							}
							else if (goldKeyIndex == 25)
							{
								chessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.DOUBLEDICE] = true;
								chessMan.bDoubleDiceNum = true;
								chessMan.obj_UserInfo.SetPrisonExitReserve(true, 102);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Resets per-game flags much like the second half of InitGamePlayManger, and also clears the
	/// salary, bank, travel and forced dice UI flags. It leaves managers, the card pool, the action
	/// queue and the game state untouched.
	/// </summary>
	private void InitGameData()
	{
		bMissionSalay			  		= false;
		m_bDisableBank					= false;
		m_bTravelSelect					= false;
		n_Dice						= new int[2];
		n_Dice[0] 					= 0;
		n_Dice[1] 					= 0;

		m_blnGameStarted 			= false;
		m_bBankPopupSkip 			= false;

		m_listHandDeckCard.Clear ();
		if (m_listMissionInfoData == null) {
			m_listMissionInfoData 	= new List<MissionLandInfo> ();
		} else {
			m_listMissionInfoData.Clear ();
		}
		m_bMissionInit = true;
		m_bMissionChangeMode = false;
		m_bMissionDirectLogin = false;
		bTransferActionFinished			= false;
		if (m_listMissionKey == null) {
			m_listMissionKey = new List<int> ();
		} else {
			m_listMissionKey.Clear ();
		}
		IsGamePlayReady 				= false;
		m_bGamePlayEnd 					= false;
		bHaveSlot 						= false;
		bActioning						= false;
		if (Instance ().m_orderControl != null) {
			Instance().m_orderControl.InitActionControler ();
			Instance ().m_orderControl = null;
		}
		if (m_angelData == null) {
			m_angelData = new MBGamePlayManager.Angeldata ();
		}
		m_angelData.init ();
		IsFirstAirPlan 					= false;
		IsFirstSelectDice				= false;

		m_nSpeedCurCnt					= 0;
		m_nSpeedTotalCnt				= 0;

		Debug.Log("### m_bExitGameScene(1): false");
		m_bExitGameScene				= false;
		IsMissionPlaying				= false;
		m_bLastPang						= false;
		m_conMissionOrder				= MB_CHESSMAN.NULL;
		IsMissionCon 					= false;
		
		ForceDiceUi 					= false;
	}

}
