using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's state, which the other pieces of MBGamePlayManager read and set: the scene link,
/// the game state and its timer, the seats and the turn, the dice, the action queue (the server's
/// actions run one after another: ActionFinish ends the current one and Update takes the next),
/// the roulette and slot state, missions, the tutorial's progress and the many flags.
/// </summary>
public partial class MBGamePlayManager
{
	static MBGamePlayManager _instance;

	/// <summary>Delay before the roulette card is shown.</summary>
	public const float ROULETTE_CARD_SHOW = 0.5f;

	// ---------------------------------------------------------------- links
	public Scene013Game m_SceneGame;
	public MBIngameTutorialManager m_objTutorialManager;
	public MBGameUIDice obj_Dice;
	public MBGameDiceButton obj_GameDiceButton;
	public MBGameDiceFever obj_GameDiceFever;
	public MBCameraGame obj_CameraGame;
	public MBGameCardUi m_objCardUi;
	public MBGameOrderSelect m_objGameOrderSelect;
	public MBInGameMission m_MissionClass;
	public MBInGameMission m_competitionMissionClass;
	public MBSPMission m_SPMissionClass;
	public MBSimpleResultCard m_objSlotResultCard;
	public MBProfileImg m_objProfileImg;
	public MBUIRenderTexture m_renderTexture;
	public MBDice3D m_CurrentDice3D;
	public GameObject m_objOtherBuildPop;
	public GameObject m_objEventTutorial;
	public GameObject m_objGoldKeyIdle;
	public GameObject m_objCardDeck;
	public GameObject obj_MenuRemainTurn;
	public GameObject obj_MenuRemainTurnText;
	public UISprite spr_TurnBG;
	public UILabel labelRemainTime;
	public MBGameObjectPool m_poolRouletteCard;
	public MBActionControler m_orderControl;

	// ---------------------------------------------------------------- state
	public MB_GAME_STATE m_eGameState = MB_GAME_STATE.NULL;
	MB_ACTION_STATE m_eActionState = MB_ACTION_STATE.NULL;
	public float f_StateTimer;
	public MB_TYPE_PLAY m_eTypePlay = MB_TYPE_PLAY.SINGLE;
	public MB_TYPE_CHANNEL m_eTypeChannel = MB_TYPE_CHANNEL.NONE;
	public FM_Join_State m_serverJoinState;
	public ReconnectStruct m_reconnectStruct;

	// ---------------------------------------------------------------- room and seats
	public int n_ChessManNumber;
	public int m_nNetworkPlayerNumber;
	public int n_NetworkRoomIdx;
	public int n_RoomInfoMyIdx;
	public int n_RoundSubkey;
	public string c_RoundUid = string.Empty;
	public string str_UserName = string.Empty;
	public int m_heartCnt;
	public bool m_bPrivateRoom;
	public bool m_bCoupleType;
	public bool m_bClientCoupleType;
	public bool m_bFriendMatchRankOnOff;
	public int m_nOpenChannelLv;
	public Dictionary<int, int> m_dicOpenChannel = new Dictionary<int, int>();
	public Dictionary<int, int> m_dicOpenChannel_Speed = new Dictionary<int, int>();
	public int m_bdcard_buff;

	// ---------------------------------------------------------------- turn
	public MB_CHESSMAN m_eChessManCurrent = MB_CHESSMAN.NULL;
	public MB_CHESSMAN m_eLandChessManCurrent = MB_CHESSMAN.NULL;
	public MB_CHESSMAN m_eMonopolyUser = MB_CHESSMAN.NULL;
	public MB_CHESSMAN m_conMissionOrder = MB_CHESSMAN.NULL;
	public int m_nCurTurn;
	public byte m_nMaxTurn;
	public int m_nStartTurn;
	public int m_nAutoChangeCount;
	public int m_nSpeedCurCnt;
	public int m_nSpeedTotalCnt;
	public long m_lWaitPacketTime;
	public long m_lStopCheckDelayTime;
	public bool m_nRankArrow;

	// ---------------------------------------------------------------- dice
	public int[] n_Dice = new int[2];
	public bool bDicePush;
	public bool m_bForceDiceUi;
	public bool m_bFirstSelectDice;

	// ---------------------------------------------------------------- action queue
	public MBActionList m_ActionListNetwork = new MBActionList();
	public MBAction m_CurAction;
	public bool bActioning;
	public bool bAction;
	Action DelayAction;

	// ---------------------------------------------------------------- lands
	public List<MBLand> l_LandOpened = new List<MBLand>();
	public int n_ShowOpenLandNumber;
	public float d_PriceRiseMultipleValue;
	public int m_nSlotLandId;
	public bool m_bLinkBuyLand;
	public bool m_bLinkAction;
	public bool m_bSkipBuyLand;
	public bool m_bDisableBank;
	public bool m_bBankPopupSkip;
	public bool m_bTravelPopupSkip;
	public bool m_bTravelSelect;
	public bool m_bFirstItemUseAir;
	public bool bTaxEffectView;
	public bool bStartPosSoundOff;
	public KEY m_curGoldKey;

	// ---------------------------------------------------------------- cards, roulette and slot
	public List<MBInfoCard> m_listHandDeckInfo = new List<MBInfoCard>();
	public List<MBDeckRouletteCard> m_listHandDeckCard = new List<MBDeckRouletteCard>();
	public List<MBInfoCard> m_listInfoCard = new List<MBInfoCard>();
	public List<MBInfoCard> listRouletteResultCard;
	public Dictionary<string, List<MBSimpleRouletteData>> dicRouletteCard;
	public Dictionary<string, List<MBSlotReelData>> m_dicSlotData;
	public SlotData m_slotDataArr;
	public bool[] bIsSelectResultCard;
	public MBDeckRouletteCard m_SelectRouletteCard;
	public MBCardRoulette m_currentCardRoulette;
	public MBCardRoulette[] m_CardRouletteList = new MBCardRoulette[0];
	public MBInfoCard otherCard;
	public ROULETE_TYPE m_eRouletteType;
	public byte m_drawingCardID;
	public bool rouletteSkip;
	public bool bRouleteStart;
	public bool bHaveSlot;
	public bool m_bOtherRoulette;
	public bool m_bBuildingParts;
	public bool m_bCreateBuilding;
	public bool m_bGradeUp;
	public bool bRewardCardReceive;
	public int m_nSlotOrder;
	public int m_nResultSlotType;
	public int nCardSelectNum;
	public int nLapAdd;
	public int nSlotCnt;
	public int m_nTotalBuildingPrice;
	public double m_dSlotByLandBuyMoney;
	public float m_fStartBuildTime;
	public float m_fOldValue;
	public float CARD_GAP = 1f;
	public Vector3 ROULETTE_SHOW_POS = Vector3.zero;
	public List<int> m_listSelectOrderCard;
	public bool m_ReceiveOrderInfo;

	// ---------------------------------------------------------------- missions and keys
	public MissionKeyStruct[] m_missionkeyStructArr;
	public SuperKeyStruct[] m_superkeyStructArr;
	public SPMissionKey[] m_SPMissionArr;
	public List<int> m_listMissionKey = new List<int>();
	public List<MissionLandInfo> m_listMissionInfoData = new List<MissionLandInfo>();
	public List<MissionBuildInfo> m_listMissionBuilding = new List<MissionBuildInfo>();
	public List<FMLanditemActiveInfo> m_listLanditemActiveInfo;
	public Angeldata m_angelData;
	public bool m_bMissionInit;
	public bool m_bMissionChangeMode;
	public bool m_bMissionDirectLogin;
	public bool m_bMissionClick;
	public bool m_bMissionCon;
	public bool m_bMissionPlaying;
	public bool m_bReconnectMission;
	public bool bMissionSalay;
	public bool bSPMissionPrison;

	// ---------------------------------------------------------------- game flow flags
	public bool m_blnGameStarted;
	public bool m_bGamePlayReady;
	public bool m_bGamePlayEnd;
	public bool m_bOrderSelectFinished;
	public bool m_bIngameSceneLoading;
	public bool m_bBankruptExit;
	public bool m_bRoomBan;
	public bool m_bDuplecate;
	public bool m_bLastPang;
	public bool m_bConAniPlaying;
	public bool m_bDirectConAni;
	public bool m_bPrisonAniPlaying;
	public bool m_bRefreshUserInfoOff;
	public bool m_bCheatOn;
	public bool m_emoTiconView;
	public bool bTransferActionFinished;
	public bool bSetReconnect;
	public bool bExpEffectSkip;
	public bool bTest;
	public Vector3 vTestPos;
	public Action onFadeInFinished;

	// ---------------------------------------------------------------- tutorial
	public MBIngameTutorialInfo m_tutoInfo = new MBIngameTutorialInfo();
	public TutoData TutoData;
	public int m_nTutoIdx;
	public int currentTutoIdx;
	public bool bNextTuto;
	public bool bPracticeTutorial;
	public double m_dTutoRoulleteCost;
	public double dTotalMoney;

	// ================================================================ state machine

	/// <summary>
	/// Enters a game state. The in-game tutorial runs its own scripted states; otherwise the state
	/// is kept and its timer restarted, and the state's work is done by the actions that follow.
	/// </summary>
	public void ChangeGameState(MB_GAME_STATE eState, MB_GAME_ACTION startType = MB_GAME_ACTION.NONE)
	{
		if (eState == MB_GAME_STATE.SCENE_LOAD) CreateScenePieces();
		if (MBTutorialManager.Instance().IsIngameTutorial)
		{
			TutoChangeGameState(eState, startType);
			return;
		}
		e_GameState = eState;
		f_StateTimer = 0f;
		switch (eState)
		{
			case MB_GAME_STATE.DICE_PRESSED:
				// The player's roll goes to the room server, which answers with the dice and the move.
				obj_GameDiceButton.Enable(false);
				if (IsMyTurn()) MBNetworkTCP.SendGameDiceRoll(0, 0, 0, 0);
				break;
			case MB_GAME_STATE.RESULT:
				Hide3DDice();
				obj_GameDiceButton.Enable(false);
				MBPopupManager.Instance().AddPopup_GameResult();
				break;
		}
	}

	/// <summary>
	/// The game scene's own objects that register themselves with the game (the cameras, the dice, the
	/// dice button, the money button, the profile image, the order selection, the card panel) are not in the blank scene: they are made on the scene's root when missing.
	/// </summary>
	void CreateScenePieces()
	{
		if (m_SceneGame == null) return;
		Transform root = m_SceneGame.transform;
		if (obj_CameraGame == null) NewScenePiece<MBCameraGame>(root, "CameraGame");
		if (obj_Dice == null) SetObjectDice(NewScenePiece<MBGameUIDice>(root, "UIDice"));
		if (obj_GameDiceButton == null)
		{
			obj_GameDiceButton = NewScenePiece<MBGameDiceButton>(root, "DiceButton");
			NewScenePiece<UISprite>(obj_GameDiceButton.transform, "TimeBG");
			NewScenePiece<UILabel>(obj_GameDiceButton.transform, "Time");
		}
		if (m_objProfileImg == null) NewScenePiece<MBProfileImg>(root, "ProfileImg");
		if (MBButtonManager.Instance().GetButton(MB_BUTTON_TYPE.GAME_DICE_ROLL) == null) NewScenePiece<MBButton>(root, "Btn_DiceRoll").e_Type = MB_BUTTON_TYPE.GAME_DICE_ROLL;
		if (m_objGameOrderSelect == null) m_objGameOrderSelect = NewScenePiece<MBGameOrderSelect>(root, "OrderSelect");
		if (m_objCardUi == null) m_objCardUi = NewScenePiece<MBGameCardUi>(root, "CardUi");
		// The user-info panels (UI_InGame/UserInfo_*) are placed by their box collider's size; their MBGameUserInfo
		// wakes with the scene (hidden until CreateUserInfo shows it).
		if (m_SceneGame.m_objGameUI != null)
			foreach (string strCorner in new string[] { "left_top", "right_bottom", "right_top", "left_bottom" })
			{
				Transform panel = m_SceneGame.m_objGameUI.transform.Find("UI_InGame/UserInfo_" + strCorner);
				if (panel != null && panel.GetComponent<BoxCollider>() == null) panel.gameObject.AddComponent<BoxCollider>();
				if (panel != null && panel.GetComponent<MBGameUserInfo>() == null) panel.gameObject.AddComponent<MBGameUserInfo>();
			}
		// The UI camera sits under the UI root (UI Root / Camera / camera), where the user-info panels are placed from.
		Camera uiCamera = obj_CameraGame != null ? obj_CameraGame.m_UICameara : null;
		if (uiCamera != null && uiCamera.transform.parent == null)
		{
			UIRoot uiRoot = NewScenePiece<UIRoot>(root, "UI Root");
			GameObject holder = new GameObject("Camera");
			holder.transform.parent = uiRoot.transform;
			uiCamera.transform.parent = holder.transform;
		}
	}

	static T NewScenePiece<T>(Transform parent, string strName) where T : Component
	{
		GameObject obj = new GameObject(strName);
		obj.transform.parent = parent;
		return obj.AddComponent<T>();
	}

	/// <summary>
	/// Runs once a frame from the game scene: the tutorial's own update, or the action queue: when
	/// no action runs (or the current one finished) the next one the server sent is taken.
	/// </summary>
	public void Update()
	{
		if (MBTutorialManager.Instance().IsIngameTutorial)
		{
			TutoUpdate();
			return;
		}
		ActionCheckDelay();
		f_StateTimer += Time.deltaTime;

		// The networked game's scene is loaded: the pieces go onto the start land and the room server
		// is told the player is in (it starts the turns once every player is).
		if (e_GameState == MB_GAME_STATE.SCENE_LOAD && MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME
			&& MBChessManManager.Instance().GetChessManCnt() != n_ChessManNumber)
			MBChessManManager.Instance().LoadInGameChessMan();
		if (e_GameState == MB_GAME_STATE.SCENE_LOAD) MBGameUserInfoManager.Instance().UserMoneyBundleEnable(false);
		if (e_GameState == MB_GAME_STATE.SCENE_LOAD && IsGameSceneAllLoaded() && MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME)
		{
			foreach (MBChessManRoomInfo seat in MBChessManManager.Instance().l_ChessManRoomInfo)
				if (MBChessManManager.Instance().GetChessManByOrder(seat.eOrder) != null) MBChessManManager.Instance().GetChessManByOrder(seat.eOrder).SetDirectLand(0);
			MBGameUserInfoManager.Instance().CreateUserInfo();	// each player's board (money, block/report button)
			ChangeGameState(MB_GAME_STATE.GAME_START);
			MBNetworkTCP.SendIngameStart();
		}

		if (m_CurAction != null && m_CurAction.IsFinished() == false)
			return;

		MBAction next = m_ActionListNetwork.GetNextAction();
		m_CurAction = next;
		if (next != null)
		{
			bActioning = true;
			RunNetworkAction(next);
		}
	}

	/// <summary>
	/// Shows one server action (layout at MBNetworkTCP.COMM_GAME_ACTION): the turn's start (the dice
	/// button on the player's turn), the prison and travel choices, the dice and the move, the flight, the
	/// olympic's choice and raised toll, the buy offer on a free land, the sell offer, a bought or sold land,
	/// the players' money. Other actions end at once.
	/// </summary>
	void RunNetworkAction(MBAction action)
	{
		byte[] body = action.byte_Body ?? new byte[0];
		int n = 0;
		MBChessMan chessMan = MBChessManManager.Instance().GetChessManByOrder(action.e_Order);
		switch (action.e_Type)
		{
			case MB_GAME_ACTION.TURN_START:
			{
				e_ChessManCurrent = action.e_Order;
				int nTurn = MBUtil.GetUInt8(body, ref n);
				int nLimit = MBUtil.GetUInt8(body, ref n);
				m_nCurTurn = nLimit - nTurn + 1;
				if (chessMan != null) chessMan.SetPrisonDiceNum(MBUtil.GetUInt8(body, ref n));
				ChangeGameState(MB_GAME_STATE.DICE);
				StartDiceFlow();	// the dice button on the player's turn, and the turn gauge
				break;
			}
			case MB_GAME_ACTION.DICE_ROLL:
			{
				n_Dice[0] = MBUtil.GetUInt8(body, ref n);
				n_Dice[1] = MBUtil.GetUInt8(body, ref n);
				int nLandId = MBUtil.GetUInt8(body, ref n);
				ChangeGameState(MB_GAME_STATE.DICE_ROLL);
				if (chessMan != null)
				{
					if (chessMan.obj_UserInfo != null) chessMan.obj_UserInfo.SetTurnGaugeStart(false);
					chessMan.SetDiceNumber(n_Dice[0], n_Dice[1]);
					// The piece walks the dice's count land by land; the walk's end finishes this action.
					ChangeGameState(MB_GAME_STATE.MOVING);
					// A roll that leaves the piece on its land (in prison, no double) moves nothing.
					chessMan.MoveToLandByNumber(nLandId == chessMan.n_LandId ? 0 : n_Dice[0] + n_Dice[1], MB_GAME_ACTION.DICE_ROLL, nLandId);
					return;
				}
				ChangeGameState(MB_GAME_STATE.MOVE_FINISHED);
				break;
			}
			case MB_GAME_ACTION.PRISON_EXIT_SELECT:
				// In prison: the player pays the exit price or rolls for a double (the prison popup).
				if (chessMan == null || !IsMyTurn()) break;
				chessMan.m_dPrisonExitPrice = MBUtil.GetInt64(body, ref n);
				ChangeGameState(MB_GAME_STATE.PRISON_SELECT);
				MBInGamePopupUi prison = MBPopupManager.Instance().AddPopup_PrisonSelect(chessMan);
				if (prison != null) prison.NoOwnerBtn(MB_AUTOPLAYTYPE.PRISON_SELECT);
				break;
			case MB_GAME_ACTION.TRAVEL_SELECT:
			{
				// On the travel land: the player taps the land to fly to (MBLand.Clicked) and confirms it in the travel popup.
				if (!IsMyTurn()) break;
				IsTravelSelect = true;
				ChangeGameState(MB_GAME_STATE.TRAVEL_SELECT);
				MBInGamePopupUi travel = MBPopupManager.Instance().AddGamePopupUi(MB_POPUP_TYPE.TRAVEL_SELECT, false);
				if (travel == null) break;
				travel.m_nLandId = -1;
				travel.NoOwnerBtn(MB_AUTOPLAYTYPE.TRAVEL_SELECT);
				if (chessMan != null && chessMan.obj_UserInfo != null) chessMan.obj_UserInfo.SetTurnGaugeStart(true, MBConst.DICE_ROLL_SELECT_TIME);
				break;
			}
			case MB_GAME_ACTION.TRAVEL_SELECT_RESULT:
			{
				int nLandId = MBUtil.GetUInt8(body, ref n);
				IsTravelSelect = false;
				if (chessMan != null)
				{
					if (chessMan.obj_UserInfo != null) chessMan.obj_UserInfo.SetTurnGaugeStart(false);
					SetTravelLand(chessMan, nLandId);
					chessMan.SetDirectLand(nLandId);
				}
				ChangeGameState(MB_GAME_STATE.MOVE_FINISHED);
				break;
			}
			case MB_GAME_ACTION.LAND_ARRIVAL_OLYMPIC_SELECT:
				// On the olympic land: the player taps one of its lands (MBLand.Clicked), whose toll the olympic raises.
				if (chessMan == null || !IsMyTurn()) break;
				ChangeGameState(MB_GAME_STATE.OLYMPIC_SELECT);
				MBAutoPlay.Instance().SetAutoData(MB_AUTOPLAYTYPE.OLYMPIC_SELECT, chessMan, true);
				if (chessMan.obj_UserInfo != null) chessMan.obj_UserInfo.SetTurnGaugeStart(true, MBConst.DICE_ROLL_SELECT_TIME);
				break;
			case MB_GAME_ACTION.LAND_OLYMPIC_LAND_INFO:
			{
				MBLand land = MBLandManager.Instance().GetLandById(MBUtil.GetUInt8(body, ref n));
				if (land == null) break;
				land.OlympicCnt++;
				land.SetPassageMoney(MBUtil.GetInt64(body, ref n));
				if (chessMan != null && chessMan.obj_UserInfo != null) chessMan.obj_UserInfo.SetTurnGaugeStart(false);
				if (IsMyTurn()) MBAutoPlay.Instance().ActionEnd();	// the player's pick is made
				break;
			}
			case MB_GAME_ACTION.LAND_ARRIVAL_OTHERS_SELL_SELECT:
			{
				// Too little cash for the toll: the player taps own lands (MBLand.Clicked) to sell in the sell popup.
				MBUtil.GetUInt8(body, ref n);
				MBUtil.GetUInt8(body, ref n);
				if (chessMan == null) break;
				chessMan.SetNeedMoney(MBUtil.GetInt64(body, ref n));
				chessMan.RemoveSellPanel();
				ChangeGameState(MB_GAME_STATE.SELL_OR_FINISH);
				MBPopupManager.Instance().AddPopup_SellSelect(chessMan);
				MBInGamePopupUi sell = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.SELL_SELECT);
				if (sell != null) sell.NoOwnerBtn(MB_AUTOPLAYTYPE.SELL_SELECT);
				if (chessMan.obj_UserInfo != null) chessMan.obj_UserInfo.SetTurnGaugeStart(true, MBConst.DICE_ROLL_SELECT_TIME);
				break;
			}
			case MB_GAME_ACTION.LAND_ARRIVAL_NO_OWNER:
			{
				MBLand land = MBLandManager.Instance().GetLandById(MBUtil.GetUInt8(body, ref n));
				double dPrice = MBUtil.GetInt64(body, ref n);
				if (chessMan != null && land != null)
				{
					MBPopupManager.Instance().AddPopup_Buy_Land(chessMan, land, dPrice, dPrice, dPrice, 0);
					// The choice has the turn's time; when it runs out, auto-play answers (MBGameUserInfo.TimeOver).
					if (IsMyTurn() && chessMan.obj_UserInfo != null) chessMan.obj_UserInfo.SetTurnGaugeStart(true, MBConst.DICE_ROLL_SELECT_TIME);
				}
				break;
			}
			case MB_GAME_ACTION.GAME_RESULT:
				// The game's end (COMM_GAME_EXIT), after the actions before it.
				MBNetworkTCP.RecvBankruptGameExit(new MBTcpPacket(MB_TCP_MSG_TYPE.COMM_GAME_EXIT, body));
				break;
			case MB_GAME_ACTION.LAND_INFO_UPDATE:
			{
				MBLand land = MBLandManager.Instance().GetLandById(MBUtil.GetUInt8(body, ref n));
				int nOwner = MBUtil.GetUInt8(body, ref n);
				if (land != null) land.ChangeOwner(nOwner == 0xFF ? MB_CHESSMAN.NULL : (MB_CHESSMAN)nOwner, false, true);
				break;
			}
			case MB_GAME_ACTION.USER_INFO_UPDATE:
			{
				// The player's cash and total assets: its board shows them, and the ranks follow the totals.
				double dCash = MBUtil.GetInt64(body, ref n);
				double dTotal = MBUtil.GetInt64(body, ref n);
				if (chessMan == null) break;
				MBButtonManager.Instance().GetButton(MB_BUTTON_TYPE.GAME_DICE_ROLL).SetMoney(chessMan.e_Order, dCash, dTotal);
				SetRank();
				break;
			}
			case MB_GAME_ACTION.BANKRUPT:
				// The toll was more than the cash: the piece is out and its lands go back to the bank.
				if (chessMan == null) break;
				chessMan.Bankrupt(chessMan.GetMoneyTotal());
				foreach (MBLand owned in MBLandManager.Instance().GetLandList())
					if (owned.e_Owner == chessMan.e_Order) owned.ChangeOwner(MB_CHESSMAN.NULL, false, true);
				break;
		}
		action.ActionFinished(MB_GAME_ACTION.NONE);
	}

	/// <summary>Ends the current action so that the next one is taken.</summary>
	public void ActionFinish(MB_GAME_ACTION stopType = MB_GAME_ACTION.NONE)
	{
		CurActionFinished(stopType);
	}

	public void SetActionState(MB_ACTION_STATE eState) { m_eActionState = eState; }
	public MB_ACTION_STATE GetActionState() { return m_eActionState; }

	public MBActionControler GetActionControler() { return m_orderControl; }

	/// <summary>Sets the turns left from a snapshot.</summary>
	public void InitRemainTurn(int nRemainTurn)
	{
		m_nCurTurn = nRemainTurn;
		SetRemainTurn(nRemainTurn);
	}

	public IEnumerator InitGameDatas(MB_GAME_STATE eNextState, bool bTutorial)
	{
		yield return null;
		CreateScenePieces();
		InitGamePlayData();
		ChangeGameState(eNextState == MB_GAME_STATE.READY ? MB_GAME_STATE.SCENE_LOAD_FINISHED : eNextState);
	}

	// ================================================================ cards

	public MBCard GetCardInfoByIdx(int nCardId) { return MBCard.GetCardById(nCardId); }

	/// <summary>A building card of the given kind and grade, priced from the card table.</summary>
	public MBInfoCard GetInfoCard(MBCard card, int nGrade)
	{
		if (card == null) return null;
		MBInfoCard info = new MBInfoCard(card.m_nId);
		info.grade = (MB_CARD_GRADE)nGrade;
		info.m_objCard = card;
		info.m_basePrice = card.m_dDefaultPrice;
		return info;
	}

	/// <summary>The three-value form of SetSlotData the tutorial calls.</summary>
	public void SetSlotData(int nSelect1, int nSelect2, int nSelect3)
	{
		SetSlotData(new int[] { nSelect1, nSelect2, nSelect3 });
	}

	/// <summary>The building skill the current piece chose (0: none).</summary>
	public GAME_SKILL_BUILDING_CARD m_eCurrentBuildSkill;
	public GAME_SKILL_BUILDING_CARD GetCurrnetBuildSkill() { return m_eCurrentBuildSkill; }

	// ================================================================ presentation (declared; no visible effect here)

	public void SetCombackCamera(float fTime = 0f) { }
	public void Hide3DDice() { }
	public void SetTurnBG(bool bMyTurn) { }
	public void PlayConAni(MBChessMan chessMan) { }
	public void StartSimpleRoulette(bool bStart) { }
	public void CreateSlotItem(GameObject objPrefab) { }
	public void EmptyCardSet(GameObject objCard, MB_SlotType eType) { }
	public void InitCardObject() { }
	public void SelectCard(MB_GAME_ACTION startType) { }
	public void ShowOtherResultCard(MB_GAME_ACTION startType) { }
	public void SetSimpleRouletteCard(GameObject objCard, MBCard card, MB_SlotType eType, bool bBuff) { }
}
