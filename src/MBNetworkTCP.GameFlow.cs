/*
 * Decodes game-flow packets from the server into the shared singleton managers, and builds the
 * small outgoing game-flow messages. Each receiver walks the packet body with one cursor, nCount,
 * which every MBUtil.Get call advances, so fields must be read in the exact order the server
 * writes them. ReceiveGameStart fills the room-info list, resets the land-data state that
 * ReceiveGameLandInfo checks, and then changes scene directly or through the competition scene's
 * callback. Most senders wrap a fixed-size byte array and hand it to MBNetworkTcpManager.Send with
 * a message type. The SERVER_LOG senders put a zero byte, a length byte and a sub-type byte ahead
 * of their payload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;


public partial class MBNetworkTCP
{
	//=======================================================
	// 타워 데이터 수신
	/// 사용자 게임 시작
	public static void ReceiveGameStart(MBTcpPacket obj_Packet)
	{
		// Cleared here so that ReceiveIngameStart can set it again once the in-game start arrives
		// for this match.
		MBGamePlayManager.Instance().IsOrderSelectFinished = false;
		Scene012WaitRoom scene12 = (MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom);
		if(scene12 != null && scene12.m_chat != null)
		{
			scene12.m_chat.AllRemoveEmoticon();
		}
		MBGlobal.Instance().m_MainFrame.CancelBtnOff ();
		// nCount is the read cursor through the body, and nInfoCount is the local player's slot;
		// it stays 0 if no slot's server id matches this user.
		int nCount = 0;
		int nInfoCount = 0;

		if (Kakao3.IS_SNS_CONNECT) {
			//=========================
			// 보드게임 추천 관련 (카카오 로그인 시)
			FMRecommandCouple.MyDataSettingAndSend(MBUserInfo.Instance, 0);
		}
        // Resetting to NULL reopens ReceiveGameLandInfo, which ignores packets once the state is
        // FINISHED, so each new game accepts one land snapshot.
        e_LandDataState = MB_LAND_DATA_STATE.NULL;

		// These flags make the first player seen on each team slot 1 and any later player on that
		// team slot 2.
		bool bFirstTeamA = true;
		bool bFisrtTeamB = true;

		int nTeamCoding = 0;

		// The first byte of the body is the index of the player who starts, stored before the
		// per-player records.
		int nSelectFristRoomInfoIdx = (int)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount);

		MBGamePlayManager.Instance().m_nStartTurn = nSelectFristRoomInfoIdx; //팀 코딩 추가

		// The number of records read comes from the local list's Count, not from the packet, so
		// the list must already hold one entry per seat.
		for (int nLoop = 0; nLoop < MBChessManManager.Instance().l_ChessManRoomInfo.Count; nLoop++)
		{
			// Each record is read in this order: server id, order, start dice, AI flag, building
			// card count, cash, total money, character index, dice index, dice level, team code,
			// friend nickname, friend picture URL, first-play flag and user picture URL.
			MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].n_ServerId = MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount);

			if (MBChessManManager.Instance ().l_ChessManRoomInfo [nLoop].n_ServerId == GetUserServerID ()) {
				nInfoCount = nLoop;
			}

			MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].eOrder = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount);
			MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].nStartDice = (int)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount);
			// Only a byte equal to 1 counts as true; 0 and any other value give false.
			MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].bAI = (MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount) == 1) ? true : false;
			MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].nBuilingCardCount = (int)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount);
			MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].dCash = MBUtil.GetInt64(obj_Packet.byte_Body, ref nCount);
			MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].dTotalMoney = MBUtil.GetInt64(obj_Packet.byte_Body, ref nCount);
			MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].nCharacterIndex = MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount);
            MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].nDiceIndex = MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount);
            MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].byDiceLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount);
            // Auto play is not sent by the server and is always cleared at game start.
            MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].bAutoPlay = false;

			nTeamCoding = (int)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount);
			// In team play the wire code is 0 or 1 and is turned into a numbered slot. For
			// example, codes 0,1,0,1 give TEAM_A_1, TEAM_B_1, TEAM_A_2, TEAM_B_2. Any other code
			// leaves e_TeamType as it was.
			if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM) {
				if (nTeamCoding == 0) {
					if (bFirstTeamA) {
						MBChessManManager.Instance ().l_ChessManRoomInfo [nLoop].e_TeamType = MB_TEAM.TEAM_A_1;
						bFirstTeamA = false;
					} else {
						MBChessManManager.Instance ().l_ChessManRoomInfo [nLoop].e_TeamType = MB_TEAM.TEAM_A_2;
					}
				} else if (nTeamCoding == 1) {
					if (bFisrtTeamB) {
						MBChessManManager.Instance ().l_ChessManRoomInfo [nLoop].e_TeamType = MB_TEAM.TEAM_B_1;
						bFisrtTeamB = false;
					} else {
						MBChessManManager.Instance ().l_ChessManRoomInfo [nLoop].e_TeamType = MB_TEAM.TEAM_B_2;
					}
				}
			} else {
				// Outside team play the wire byte is cast straight to MB_TEAM.
				MBChessManManager.Instance ().l_ChessManRoomInfo [nLoop].e_TeamType = (MB_TEAM)nTeamCoding;
				
			}
			
				// Strings are read as fixed-width fields of the given length, so the cursor moves
				// by that width whatever the text length.
				MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].friendNickName = MBUtil.GetString(obj_Packet.byte_Body, ref nCount, (int)MBConst.NETWORK_UERNAME_LENGTH);
		    MBChessManManager.Instance ().l_ChessManRoomInfo [nLoop].friendPicURL = MBUtil.GetString (obj_Packet.byte_Body, ref nCount, (int)MBConst.NETWORK_PICURL_LENGTH);
			MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].bFisrtPlay = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount) == 1 ? true : false;

			MBChessManManager.Instance().l_ChessManRoomInfo[nLoop].cUserPicUrl = MBUtil.GetString(obj_Packet.byte_Body, ref nCount, (int)MBConst.NETWORK_PICURL_LENGTH);

		}

		// This runs after the loop because the local slot is only known once every server id has
		// been read.
		MBChessManManager.Instance ().SetLocalUserOrder (MBChessManManager.Instance ().l_ChessManRoomInfo [nInfoCount].eOrder);

		MBGamePlayManager.Instance ().n_RoomInfoMyIdx = nInfoCount;
		// Turn tracking is reset only after every seat's order has been filled in.
		MBChessManManager.Instance().InitTurnFinished();
		


        if (MBGlobal.Instance().IsCompetition) 
		{
			MBSoundManager.Instance().PlayOneEffect("match_success", false);
		}
		else
		{
			MBSoundManager.Instance ().PlayOneVoice ("nar_start", false);
		}

		

		// Energy is charged per channel: 1 for practice or beginner, 2 for normal, 3 for expert.
		// Other channels cost nothing.
		switch(MBGamePlayManager.Instance().m_eTypeChannel) 
		{
		case MB_TYPE_CHANNEL.PRACTICE:
		case MB_TYPE_CHANNEL.BEGINNER:
			MBUserInfo.Instance.EnergyAdd(-1);
            break;
		case MB_TYPE_CHANNEL.NORMAL:
			MBUserInfo.Instance.EnergyAdd(-2);
			break;
		case MB_TYPE_CHANNEL.EXPERT:
			MBUserInfo.Instance.EnergyAdd(-3);
			break;
		}

        // Local land data is loaded before the scene change so that it is in place when the game
        // scene starts.
        MBLandData.LoadLandData();//게임시작시 로컬 로드

		// In the competition scene the scene change is passed as a callback, so it runs when that
		// scene calls back. In every other scene it runs at once.
		Scene030Competition sceneCompetition = (MBSceneManager.Instance().GetCurrentSceneState() as Scene030Competition);
		if (sceneCompetition != null)
        {
            sceneCompetition.ReceiveGameStart(delegate{
                OnLoadDataLoaded();
            });
		} 
        else
        {
            OnLoadDataLoaded();
        }
	}

    /// <summary>
    /// Marks the wait room as started and, unless this is a rematch, moves to the game scene.
    /// During a rematch only the flag is set and the current scene stays.
    /// </summary>
    static void OnLoadDataLoaded()
    {
        Scene012WaitRoom.m_isStartGame = true;
        if (!MBGlobal.Instance().ReGameStart) //재매칭 시 씬이동 제거
        {
            MBSceneManager.Instance().ChangeScene(MB_SCENE._013_GAME, null);
        }        
    }

	public static void ReceiveLastCardInfo(MBTcpPacket obj_Packet)
	{
	}
	
	public static void ReceiveCardInfo(MBTcpPacket obj_Packet)
	{
	}
	
	/// <summary>
	/// Only the first call has an effect. Once IsGamePlayReady is set, repeats return without
	/// touching IsOrderSelectFinished.
	/// </summary>
	public static void ReceiveIngameStart(MBTcpPacket obj_Packet)
	{
		if (MBGamePlayManager.Instance ().IsGamePlayReady) {
			return;
		}
		MBGamePlayManager.Instance ().IsOrderSelectFinished = true;
		MBGamePlayManager.Instance().IsGamePlayReady = true;
	}
	
	// 다른 사용자가 나감
	public static void ReceiveRoomExitOther(MBTcpPacket obj_Packet)
	{
		// Handled only in the game scene, before the result state, and only while no exit name is
		// stored. The name stored below blocks later exit packets.
		if( MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME && 
			MBGamePlayManager.Instance().e_GameState != MB_GAME_STATE.RESULT &&
			MBNetworkTcpManager.Instance().m_strRoomOutPlayerName == null)	// 다른 사용자의 추가 퇴장 메시지는 무시
		{
			int nCount = 0;
			string strExitPlayer;
	        // The buffer is one byte longer than the body, so the decoded text always ends in a
	        // zero byte, which TrimEnd then strips with any other trailing zeros.
	        byte[] tmpBuffer = new byte[obj_Packet.byte_Body.Length + 1];

	        // Copies every body byte through the cursor. This is the same as copying the body
	        // outright.
	        for (int nIndex = 0; nIndex < obj_Packet.byte_Body.Length; nIndex++)
				tmpBuffer [nIndex] = MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);

	        strExitPlayer = Encoding.UTF8.GetString(tmpBuffer).TrimEnd('\0');
	        // Relies on MB_GAME_STATE ordering: only states declared before STARTING trigger the
	        // fade-in.
	        if (MBGamePlayManager.Instance().e_GameState < MB_GAME_STATE.STARTING)
	            MBGlobal.Instance().StartFadeIn();
            MBNetworkTcpManager.Instance().m_strRoomOutPlayerName = strExitPlayer;
            MBPopupManager.Instance().AddPopup_NetworkErrorOtherExit(strExitPlayer);
		}
	}
	
	// 선플레이어 선정 결과
	public static void ReceiveSelectFirst(MBTcpPacket obj_Packet)
	{
		
	}
	
	// 이벤트 랜드 ID
	public static void ReceiveEventLand(MBTcpPacket obj_Packet)
	{
        // A null packet is ignored.
        if (obj_Packet == null)
        {
			return;
		}

		int nCount = 0;

		// Layout: a count byte, then that many (land id, event type) byte pairs, then a
		// sub-event-on byte and a sub-event-refresh byte.
		int nMaxEventLandCount = (int)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount);

		List<int> list_eventLandId = new List<int>();
		List<int> list_eventLandType = new List<int>();

		for (int nIndex = 0; nIndex < nMaxEventLandCount; ++nIndex) {
			int nEventLandId = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);
			
			list_eventLandId.Add (nEventLandId);

			int nEventLandType = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);
			
			list_eventLandType.Add (nEventLandType);
		}

		// Both flags are read after the pairs, so a wrong count would shift them.
		bool bSubEventOn = MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount) == 1;
		bool bSubEventRefresh = MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount) == 1;

		List<MBLand> land = MBLandManager.Instance ().GetLandList ();

		// Every land is checked against every received id, so a land listed twice is set up once
		// for each listing, and the type from its last listing remains.
		for (int nOuter = 0; nOuter < land.Count; ++nOuter) {
			for (int nInner = 0; nInner < list_eventLandId.Count; ++nInner) {
				if (land [nOuter].n_Id == list_eventLandId [nInner]) {
					MBLand objLand = land[nOuter];
					objLand.EventLandType = (FM_EVENTLAND_TYPE)list_eventLandType[nInner];

					// A multi-event land gets both main and sub settings. In speed mode its sub
					// event is updated only when the refresh flag is set, and its text is shown
					// only when the sub event is on.
					if (objLand.EventLandType == FM_EVENTLAND_TYPE.MultyEventPlace) {
						objLand.MainEventLandSetting ();
						if (!MBGlobal.Instance ().IsSpeed) {
							objLand.SubEventLandSetting (bSubEventOn);
						} else if (bSubEventRefresh) {
							if (bSubEventOn) {
								objLand.ShowSubEventText ();
							}
							objLand.SubEventLandSetting (bSubEventOn);
						}
					} else if (objLand.EventLandType == FM_EVENTLAND_TYPE.MainEventPlace) {
						objLand.MainEventLandSetting ();
					} else if (objLand.EventLandType == FM_EVENTLAND_TYPE.SubEventPlace) {
						if (!MBGlobal.Instance ().IsSpeed) {
							objLand.SubEventLandSetting (bSubEventOn);
						} else {
							if (bSubEventOn) {
								objLand.ShowSubEventText ();
							}
							objLand.SubEventLandSetting (bSubEventOn);
						}
					}
				}
			}
		}
	}
	
	// 우승 경쟁전 순위 선정을 위한 수신 데이터
	public static void ReceiveCompetitionOrderInfo(MBTcpPacket obj_Packet)
	{
		
		if (obj_Packet == null) {
			return;
		}
		int nCount = 0;

		// Exactly three card bytes are read, one per order-select card.
		int nCardFirst = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);
		int nCardSecond = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);
		int nCardThird = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);

		Debug.Log1 ("nCardValue" + nCardFirst);
		Debug.Log1 ("nCardValue2" + nCardSecond);
		Debug.Log1 ("nCardValue3" + nCardThird);

		// The list is created on first use and cleared after that, so it always ends up holding
		// exactly these three values in packet order.
		if (MBGamePlayManager.Instance ().m_listSelectOrderCard == null) {
			MBGamePlayManager.Instance ().m_listSelectOrderCard = new List<int> ();
		} else {
			MBGamePlayManager.Instance ().m_listSelectOrderCard.Clear();
		}


		MBGamePlayManager.Instance ().m_listSelectOrderCard.Add (nCardFirst);
		MBGamePlayManager.Instance ().m_listSelectOrderCard.Add (nCardSecond);
		MBGamePlayManager.Instance ().m_listSelectOrderCard.Add (nCardThird);
		// Set last, so anything that polls this flag sees all three cards already in the list.
		MBGamePlayManager.Instance ().IsReceiveOrderInfo = true;
	}
	
	// 카드 선정 시간
	public static void ReceiveComepetitonRemainTime(MBTcpPacket obj_Packet)
	{
		if (obj_Packet == null) {
			return;
		}
		int nCount = 0;
		// The remaining time is a 32-bit integer, in seconds as the variable name and log text
		// give it.
		int nLimitSec = MBUtil.GetInt32 (obj_Packet.byte_Body, ref nCount);	// 남은 시간 체크
		Debug.Log1 ("nLimitSec : " + nLimitSec);
		MBGamePlayManager.Instance ().m_SceneGame.LimitTime = nLimitSec;
		MBGamePlayManager.Instance ().m_SceneGame.IsLimitTime = true;
		// fLimitTime is zeroed together with setting the new limit and turning IsLimitTime on.
		MBGamePlayManager.Instance ().m_SceneGame.fLimitTime = 0.0f;
	}

	// 카드 선택 응답
	public static void ReceiveCompetitionResult(MBTcpPacket obj_Packet)
	{
		if (obj_Packet == null) {
			return;
		}
		int nCount = 0;
		// The card value comes before the error code in the body, so it is read even when the
		// selection failed.
		int nCardValue = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);
		int nErrorCode = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);	// 에러 코드 체크

		Debug.Log1 ("nErrorCode  : " + nErrorCode);
		// Error 1 makes the card UI reject the pick. Error 0 reads the rest of the result. Any
		// other code does nothing more.
		if (nErrorCode == 1) {
			if (MBGamePlayManager.Instance ().m_objGameOrderSelect.orderSelectCard != null) {
				MBGamePlayManager.Instance ().m_objGameOrderSelect.orderSelectCard.SelectFail ();
			}
		}
					
		if (nErrorCode == 0) {
			// The success layout continues with card index, host index and end-turn flag. The host
			// index is read only to move the cursor past it.
			int nCardIdx = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);	
			int nHostIdx = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);
			int nEndTurn = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);	// 순위결정 종료 체크

			// 캐릭터 위치에 해당 카드를 놓는다.
			if(MBGamePlayManager.Instance().m_objGameOrderSelect != null && MBGamePlayManager.Instance().m_objGameOrderSelect.orderSelectCard != null)
			{
				MBGamePlayManager.Instance().m_objGameOrderSelect.orderSelectCard.ChoiceCard(nCardIdx, nCardValue);
			}

			if(MBGamePlayManager.Instance().m_objGameOrderSelect != null && MBGamePlayManager.Instance().m_objGameOrderSelect.orderSelectCard != null)
			{
				// Finds the chessman whose wait position equals the card value and stops selection
				// on it.
				MBChessMan chess = MBChessManManager.Instance().GetChessmanByWaitPos(nCardValue);
				MBGamePlayManager.Instance().m_objGameOrderSelect.SelectStop(chess);
			}

			// When the order pick is over, the packet adds a count, then (wait position, order,
			// dice value) triples, one per player.
			if (nEndTurn == 1) {
				// 결과 갱신
				int nListCount = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);	
				List<MBChessMan> listChessMan = MBChessManManager.Instance ().GetChessManList ();	// 플레이어 리스트
				MBChessMan chess = MBChessManManager.Instance().GetLocalUser();
				for (int nIndex = 0; nIndex < nListCount; ++nIndex) {
					int nIdx = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);	// 캐릭터 인덱스 
					int nOrder = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);	// 순위 값
					int nDiceValue = (int)MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);	// 주사위 값

					// The local user's order is set through the manager, while every chessman with
					// that wait position also gets e_Order set directly. The dice value is only
					// logged.
					if (chess.nWaitPos == nIdx) {
						Debug.Log1 ("nOrder:::::::: " + nOrder);
						MBChessManManager.Instance().SetLocalUserOrder ((MB_CHESSMAN)nOrder);
					}

					for (int nInner = 0; nInner < listChessMan.Count; nInner++) {
						if (nIdx == listChessMan [nInner].nWaitPos) {
							listChessMan [nInner].e_Order = (MB_CHESSMAN)nOrder;
							Debug.Log1 ("Chessman nWaitPos : " + listChessMan [nInner].nWaitPos);
							Debug.Log1 ("Name  : " + listChessMan [nInner].str_Name);
							Debug.Log1 ("Order  : " + nOrder);
							Debug.Log1 ("nDiceNum : " + nDiceValue);
						}
					}
				}
				if(MBGamePlayManager.Instance().m_objGameOrderSelect != null && MBGamePlayManager.Instance().m_objGameOrderSelect.orderSelectCard != null)
				{
					// The closing card effect runs one second later, leaving the final pick on
					// screen before the effect plays.
					MBGlobal.Instance().DelayFunc(1f, () => {
						MBGamePlayManager.Instance ().m_objGameOrderSelect.orderSelectCard.EndEffect ();
					});
				}
				Debug.Log1 (" localUser After e_order  : " + MBChessManManager.Instance().GetLocalUser().e_Order);
			}
		}
	}

	// 토지 정보 받기
	public static void ReceiveGameLandInfo(MBTcpPacket obj_Packet)
	{
        // Only the first land packet after ReceiveGameStart resets the state is applied. Later
        // ones return before reading anything.
        if (e_LandDataState == MB_LAND_DATA_STATE.FINISHED)
            return;
		if (obj_Packet == null) {
			return;
		}
		int nCount = 0;
		
		// Layout: land count, super key count, then per land 25 bytes: total, id, treasure-close
		// flag, level, purchase price (int64), toll (int64), original multiple (int32) and event
		// type.
		byte nMax = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount); // 토지의 개수
		byte byTotal;
		byte byId;
		byte nTreasureClose;
		byte nLevel;
		double dParchaseMoney; // 구입 비용
		double dPay; // 통행료
		int nOriginalMultipleValue = 0;//원래 복리의 배수 값
        int nEventLandType = 0;


		MBLand objLand = null;

		// The opened-land list is rebuilt from this packet, and only lands with level 1 are added
		// to it.
		MBGamePlayManager.Instance().InitLandOpendList();
	
		// 특별열쇠 개수 정보 받기
		int nSuperKeyCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount);

		// 특별열쇠 리스트 생성
		MBGamePlayManager.Instance().InitSuperKeyList(nSuperKeyCount);

		for (int nIndex = 0; nIndex < nMax; nIndex++) {
			byTotal = MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);
			byId = MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);
			nTreasureClose = MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);
			nLevel = MBUtil.GetUInt8 (obj_Packet.byte_Body, ref nCount);
			// The 64-bit wire values are stored as doubles for the price fields.
			dParchaseMoney = MBUtil.GetInt64 (obj_Packet.byte_Body, ref nCount);
			dPay = MBUtil.GetInt64 (obj_Packet.byte_Body, ref nCount);
            nOriginalMultipleValue = MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount);
            nEventLandType = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount);

			objLand = MBLandManager.Instance ().GetLandById (byId);

			// If the id is unknown, an error is logged and the record is skipped. Its bytes were
			// already read, so the cursor stays aligned for the next land.
			if(objLand == null)
            {
				objLand = MBLandManager.Instance ().GetLandById (1);
				Debug.LogError("objLand Null");
			}
			else
			{
				objLand.SetLandData (byTotal);
                objLand.SetLandEventType(nEventLandType);

				objLand.m_nOriginalMultipleValue = nOriginalMultipleValue;

				if(nLevel == 1)
				{
					MBGamePlayManager.Instance().AddLandOpenedList(objLand);
				}


				if(objLand.obj_LandData == null)
                {
					Debug.LogError("objLand.obj_LandData Null");
				}
				else
				{
					objLand.obj_LandData.d_PriceBuy = dParchaseMoney;

					// The toll value is applied both as the transfer price and as the passage
					// money.
					objLand.SetLandTransferPrice (dPay);
					objLand.SetPassageMoney(dPay);
				}
			}

		}

		// Set after the loop, so a packet that fails partway leaves the state open for another
		// try.
		e_LandDataState = MB_LAND_DATA_STATE.FINISHED;
		
	}
	//========================================================
	// 타워 데이터 송신
	// 주사위 값 변경 (O 버튼)
	public static void SendChangeOpenCardWay(bool bRandSelect)
	{
		// One byte: 1 when random selection is chosen, 0 otherwise.
		byte[] byBuffer = new byte[1];
		byBuffer[0] = bRandSelect ? (Byte)1 : (Byte)0;

		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.TYPE_CHANGE_OPENCARDWAY, byBuffer );
	}
    
	/// 파산 게임종료
	public static void SendBankruptGameExit()
	{
		// Nothing is sent while it is the local player's turn.
		if(MBGamePlayManager.Instance().IsMyTurn() == true)
		{
            return;
		}

		// The exit button is hidden and the bankrupt-exit flag is set right after sending, without
		// waiting for a reply.
		MBGamePlayManager.Instance().m_SceneGame.m_buttonExit.gameObject.SetActive(false);
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.GAME_BANKRUPT_GAMEEXIT );
		MBGamePlayManager.Instance().m_bBankruptExit = true;

	}

	// EventChk 튜토리얼. 페이지 본 정보 전송
	public static void SendIngameEventTutorialState(EVENT_TUTORIAL_TYPE emType)
    {
        // The tutorial type is sent as a single byte, so its enum value must fit in 0–255.
        byte[] byBuffer = new byte[1];
        byBuffer[0] = (Byte)emType;

        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.Ingame_EventTutorialState, byBuffer);
    }


	public static void RecvBankruptGameExit(MBTcpPacket obj_Packet)
	{
		if(obj_Packet == null)
			return;

		int nCount = 0;

        // The count byte sets the number of records in both loops that follow: first result
        // records, then energy records.
        byte byCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount);
        MBChessMan chessMan;
		
		for(int i = 0; i < byCount; i++)
		{
            // Each result record begins with the player's order byte, used to find the chessman,
            // then its rank byte.
            chessMan = MBChessManManager.Instance().GetChessManByOrder((MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount));
            chessMan.SetMyRank((MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount));

			//EXP,GOLD
			chessMan.SetEndData(MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount),
			                    MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount),
			                    MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount),
			                    MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount),
			                    MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount),
			                    MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount),
			                    MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount),
								MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount) == 1? true : false,
								MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount) == 1? true : false,
								MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount) == 1? true : false,
								MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount) == 1? true : false,
								MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount) == 1? true : false,
								MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount),							      
			                    MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount),
								MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount), //친구보상
								MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount), //동맹전 복귀임대료 보상 
								MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount), //동맹전 복귀임대료 보상금액
								MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount), //타임오버 연승보너스
								MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount),
								0,
								0);//팀전에서만 사용
		}
		for(int i = 0; i < byCount; i++)
		{
			//줄어든 에너지
			int nIndex = (int)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount);
			int nOldEnergyValue = MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount);
			int nChangeEnergyValue = MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount);
			int nTimeRefillMin = MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount);
            
			chessMan = MBChessManManager.Instance().GetChessManByOrder((MB_CHESSMAN)nIndex);
            if( chessMan  != null && chessMan.resultExpData == null)
            {
				 // The ResultExp holder is created on first use and reused after that.
				 chessMan.resultExpData = new MBChessMan.ResultExp();
            }

            chessMan.resultExpData.SetData(nOldEnergyValue, nChangeEnergyValue, nTimeRefillMin);
		}

		// The flag is set before the switch to RESULT, so handlers run by the state change can see
		// it.
		MBGamePlayManager.Instance().m_bBankruptExit = true;
		MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.RESULT, MB_GAME_ACTION.NONE);
	}

	// 이벤트 랜드 정보 클릭 시, 내가 선택한 이벤트타입
	public static void SendEventLandInfo()
	{
		Scene013Game scene13 = (MBSceneManager.Instance().GetCurrentSceneState() as Scene013Game);
		// Nothing is sent while auto-click is on in the game scene.
		if (scene13 != null && scene13.m_bClickAuto) {
			return;
		}
		
		byte[] byBuffer = new byte[1];
		// The body is the current map type as one byte. The reply is handled by the
		// event-land-info receivers.
		byBuffer[0] = (byte)MBEventLand.Instance().MapType;
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.EVENT_LAND_INFO, byBuffer);
	}
	
	// 이벤트 랜드 정보 받기
	public static void ReceiveEventLandInfoNew(MBTcpPacket obj_Packet)
	{
		int nCount = 0;
	    // The first byte replaces the stored map type, and every price after it is stored under
	    // that type.
	    MBEventLand.Instance().MapType = (eMAP_TYPE)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount);

		double dValue = MBUtil.GetInt64(obj_Packet.byte_Body, ref nCount);
		MBEventLand.Instance().SetPrice(MBEventLand.Instance().MapType, dValue);

        if(MBEventLand.Instance().MapType == eMAP_TYPE.TYPE_BANK)
        {
            // For banks the first price is also stored as the com-bank price. After it come three
            // 64-bit level prices, then a level byte and a multiply byte.
            MBEventLand.Instance().SetComBankPrice(dValue);

			MBEventLand.Instance().SetPrice(eMAP_TYPE.TYPE_BANK_1LV, MBUtil.GetInt64(obj_Packet.byte_Body, ref nCount));
            MBEventLand.Instance().SetPrice(eMAP_TYPE.TYPE_BANK_2LV, MBUtil.GetInt64(obj_Packet.byte_Body, ref nCount));
            MBEventLand.Instance().SetPrice(eMAP_TYPE.TYPE_BANK_3LV, MBUtil.GetInt64(obj_Packet.byte_Body, ref nCount));
			
			MBEventLand.Instance().SetBankLev(MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount));
			MBEventLand.Instance().SetBankMulty(MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount));

            // A skip flag lasts for one reply only. When it is set, the popup is not shown, the
            // bank level is changed directly, and the flag is cleared.
            if (!MBGamePlayManager.Instance().m_bBankPopupSkip)
            {
				MBPopupManager.Instance().AddPopup_Bank();
            }
            else
            {
                MBEventLand.Instance().ChangeBankLev();
                MBGamePlayManager.Instance().m_bBankPopupSkip = false;
            }
			
        }
        else
        {
            if (!MBGamePlayManager.Instance().m_bTravelPopupSkip)
            {
			    // Non-bank types open the event-land popup for the current land unless the travel
			    // skip flag is set. That flag is also cleared after one use.
			    MBPopupManager.Instance().addPopup_EventLandInfo(MBEventLand.Instance().m_CurrentLand, MBEventLand.Instance().MapType);
            }
            else
            {
                MBGamePlayManager.Instance().m_bTravelPopupSkip = false;
            }
        }
	}

	/// <summary>
	/// An older layout with 32-bit prices and no multiply byte. The popup and skip-flag handling is
	/// the same as in ReceiveEventLandInfoNew.
	/// </summary>
	public static void ReceiveEventLandInfo(MBTcpPacket obj_Packet)
	{
		int nCount = 0;

		MBEventLand.Instance().MapType = (eMAP_TYPE)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount);
		

		int nPrice =  MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount);
		// The main price is scaled by 10000 on receipt, so a wire value of 25 becomes 250000. The
		// bank level prices below are stored without this scaling.
		double dPrcie = (double)nPrice * 10000;
        
        MBEventLand.Instance().SetPrice(MBEventLand.Instance().MapType, dPrcie);
		

        if (MBEventLand.Instance().MapType == eMAP_TYPE.TYPE_BANK)
        {
			MBEventLand.Instance().SetPrice(eMAP_TYPE.TYPE_BANK_1LV, MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount));
            MBEventLand.Instance().SetPrice(eMAP_TYPE.TYPE_BANK_2LV, MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount));
            MBEventLand.Instance().SetPrice(eMAP_TYPE.TYPE_BANK_3LV, MBUtil.GetInt32(obj_Packet.byte_Body, ref nCount));
            MBEventLand.Instance().SetBankLev(MBUtil.GetUInt8(obj_Packet.byte_Body, ref nCount));
            if (!MBGamePlayManager.Instance().m_bBankPopupSkip)
            {
                MBPopupManager.Instance().AddPopup_Bank();
            }
            else
            {
                MBEventLand.Instance().ChangeBankLev();
                MBGamePlayManager.Instance().m_bBankPopupSkip = false;
            }
        }
        else
        {
            if (!MBGamePlayManager.Instance().m_bTravelPopupSkip)
            {
                MBPopupManager.Instance().addPopup_EventLandInfo(MBEventLand.Instance().m_CurrentLand, MBEventLand.Instance().MapType);
            }
            else
            {
                MBGamePlayManager.Instance().m_bTravelPopupSkip = false;
            }
        }
	}

	public static void SendResrvationExit(byte onOff)
	{
		byte[] byBuffer = new byte[1];
		// The caller's byte is sent unchanged as the only body byte.
		byBuffer[0] = onOff;
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.RESERVATIONEXIT, byBuffer);
	}

	// 시작 위치 정상 도착 체크
	public static void SendCheckStart()
	{
		// An empty body. The message type alone carries the request.
		byte[] byBuffer = new byte[0];
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.STARTER, byBuffer );
	}

	public static void SendAutoStart()
	{
		byte[] byBuffer = new byte[0];
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.AUTOSTART, byBuffer );
	}

    public static void SendGameResultRewardPack(int cardType)
    {
        // Records the expected pack type in a static before the request goes out: 2 gives the
        // premium building pack, 1 or any other value gives the normal building pack.
        if (cardType == 1)
        {
            MBOpenPackPopup.receivePackType = MBOpenPackPopup.PACK_TYPE.BUILDING;
        }
        else if (cardType == 2)
        {
            MBOpenPackPopup.receivePackType = MBOpenPackPopup.PACK_TYPE.BUILDING_PREMIUM;
        }
        else
        {
            MBOpenPackPopup.receivePackType = MBOpenPackPopup.PACK_TYPE.BUILDING;
        }
		byte[] byBuffer = new byte[0];
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.BIND_POINT_REWARD, byBuffer); 
    }

    // 인게임 유저 DB리스트
    public static void SendGameUserDBList()
    {
        byte[] byBuffer = new byte[0];
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.GAME_USERDB, byBuffer);
    }

    // 인게임 슬롯릴DB리스트
    // 슬롯릴 팝업 컨텐츠 DB 리스트 리턴.
    public static void SendGameSlotReelDBList()
    {
        byte[] byBuffer = new byte[0];
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.Slot_Reel_DB_List, byBuffer);//슬롯릴 리스트 갖고오기
    }

	//=======================================================
	// 인게임에서 정보 보낼 때
	public static void SendUserInfo(MB_CHESSMAN eOrder)
	{
		byte[] byBuffer = new byte[1];
		// The order enum is sent as one byte.
		byBuffer[0] = (byte)eOrder;
		
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.INGAME_USER_INFO, byBuffer );
	}

	public static void SendSelectOrderSelect(int nIdx)
	{
		byte[] byBuffer = new byte[1];
		Debug.Log1("nIdx : "+ nIdx);
		// Casting an int to byte keeps only the low 8 bits, so an index of 256 would be sent as 0.
		byBuffer[0] = (byte)nIdx;

		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.INGAME_SELECT_ORDER_SELECT, byBuffer);
	}


	//=======================================================
	// 대기실에서 정보 보낼 때
	public static void SendUserInfoInWaitRoom(MB_CHESSMAN eOrder)
	{
		byte[] byBuffer = new byte[1];
		byBuffer[0] = (byte)eOrder;
		
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.WAITROOM_USER_INFO, byBuffer );
	}
	
	// 남은 시간 체크
	public static void SendRemainTime()
	{
		byte[] byBuffer = new byte[0];
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.COMPETITION_REMAIN_TIME, byBuffer );
	}

	// 타임 게이지 시간 정보 보내기
	public static void SendTimeGaugeTime(byte byTime)
	{
		byte[] byBuffer = new byte[1];
		byBuffer[0] = byTime;
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.TIME_GAUGE, byBuffer );
	}

	
	//=======================================================
	public static void SendExitRoomToServerChange(string uid)
	{
		// Layout: byte 0 is zero, byte 1 is the count of bytes after the first two (UID length +
		// 1), byte 2 is the package type, and the UID starts at offset 3.
		int nTotLegnth = MBConst.NETWORK_UID_LENGTH + 3;
		
		byte[] byBuffer = new byte[ nTotLegnth ];
		byBuffer[0] = (byte)(0);
		byBuffer[1] = (byte)(MBConst.NETWORK_UID_LENGTH + 1);
		byBuffer[2] = (byte)( MB_TCP_PACKAGE_TYPE_FOR_SERVER.PACKAGE_GAME_STATE_CHANGE);
		MBUtil.WriteData(ref byBuffer, 3, uid);
		
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.SERVER_LOG, byBuffer);
	}
	
	public static void SendChatOnOff(string uid, bool bOn)
	{
		// Same header as SendExitRoomToServerChange, with the on/off byte at offset 3 and the UID
		// moved to offset 4, so byte 1 is the UID length + 2.
		int nTotLegnth = MBConst.NETWORK_UID_LENGTH + 4;
		
		byte[] byBuffer = new byte[ nTotLegnth ];
		byBuffer[0] = (byte)(0);
		byBuffer[1] = (byte)(MBConst.NETWORK_UID_LENGTH + 2);
		byBuffer[2] = (byte)( MB_TCP_PACKAGE_TYPE_FOR_SERVER.PACKAGE_CHATTING_ONOFF);
		if (bOn) {
			byBuffer [3] = 1;
		} else {
			byBuffer [3] = 0;
		}
		MBUtil.WriteData(ref byBuffer, 4, uid);
		
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.SERVER_LOG, byBuffer);
	}

	public static void SendEmoticon(int nCharIdx, int nEmoType, int nIdx, int eOrder, string strChat = "", FM_Chat_Option _eOption = FM_Chat_Option.None)
    {
        // Nothing is sent while the local user's chatting is switched off.
        if (MBUserInfo.Instance.IsMyChattingOnOff == false)
        {
            return;
        }

        // A plain emoticon needs 7 bytes. A text chat (type 4) instead needs the fixed chat length
        // plus 4 header bytes.
        int nTotLegnth = 7;
		FM_Chat_Option eOption = _eOption;

		if (nEmoType == 4)
        {
            nTotLegnth = (int)MBConst.NETWORK_CHAT_lENGTH + 4;
        }
        
		byte[] byBuffer = new byte[ nTotLegnth ];

		// In the chat layout, the order byte and the option byte come after the header, and the
		// text starts at offset 4.
		if (nEmoType == 4)
        {
			byBuffer[0] = (byte)(0);
			byBuffer[1] = (byte)((int)MBConst.NETWORK_CHAT_lENGTH + 2);
			byBuffer[2] = (byte)eOrder;
			byBuffer[3] = (byte)eOption;
			MBUtil.WriteData(ref byBuffer, 4, strChat);
        }
        else
        {
            // In the emoticon layout, byte 1 is 5, the number of bytes after the first two:
            // character, emoticon type, index, order and option.
            byBuffer[0] = (byte)(0);
            byBuffer[1] = (byte)5;
            byBuffer[2] = (byte)nCharIdx;
            byBuffer[3] = (byte)nEmoType;
            byBuffer[4] = (byte)nIdx;
			byBuffer[5] = (byte)eOrder;
			byBuffer[6] = (byte)eOption;
        }

		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.SERVER_LOG, byBuffer);
	}

	public static void SendEtc(PACKET_TYPE packType, byte bCheatOn)
	{
		int nTotLength = 0;
		// Only CHEAT has a layout. For any other type an empty buffer is sent.
		if(packType == PACKET_TYPE.CHEAT)
		{
			nTotLength = (int)MBConst.NETWORK_CHEAT_LENGTH;
		}

		byte[] byBuffer = new byte[ nTotLength ];

		if(packType == PACKET_TYPE.CHEAT)
		{
			// Header of zero byte and length 1, followed by the on/off byte.
			byBuffer[0] = (byte)(0);
			byBuffer[1] = (byte)( 1 );
			byBuffer [2] = bCheatOn;
		}
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.SERVER_LOG, byBuffer);
	}
}
