/*
 * Builds and sends the client's TCP requests, and applies the server's room and land replies to
 * the board. Each Send method packs a fixed-layout byte array, either by setting bytes directly or
 * through MBUtil.WriteData at fixed offsets, and hands it with a message type to
 * MBNetworkTcpManager. The two all-land receivers walk one packet body with a single shared read
 * index, so every field must be read in wire order even when its value is unused.
 * RecvGameAllLandInfoDeTail passes the packet to the reconnect variant while MBGlobal's
 * ReGameStart is set. Land-data loading state is shared: SendJoinRoom resets it, SendReqLandInfo
 * marks it sent, and IsLandDataLoaded polls it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class MBNetworkTCP
{
	/// <summary>
	/// Maps each chessman to the land number it should stand on. These methods only read it, when a
	/// reconnect-status land packet arrives, and place each piece with SetDirectLand.
	/// </summary>
	public static Dictionary<MBChessMan, int>	m_dicAddLandChessman	= new Dictionary<MBChessMan, int>();
 
	public static void SendCompetitonCancel()
	{
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.COMPETITION_CANCEL);
	}

	public static void SendPing()
	{
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.COMM_PING);
	}

	/// <summary>
	/// The ping is sent before the flag is stored, so one ping goes out even when bEnable is false.
	/// </summary>
	public static void EnablePing(bool bEnable)
	{
		MBNetworkTCP.SendPing();
		MBNetworkTCP.m_enablePing = bEnable;
	}

    /// <summary>
    /// 기본 커넥션.
    /// </summary>
    public static void SendCommConnect()
    {
        // Layout: name at 0, UID at NETWORK_UERNAME_LENGTH, version at NETWORK_UERNAME_LENGTH +
        // NETWORK_UID_LENGTH, and one competition byte in the last slot.
        byte[] buffer = new byte[MBConst.NETWORK_UERNAME_LENGTH + MBConst.NETWORK_UID_LENGTH + MBConst.NETWORK_VISION_LENGTH + 1];    // +1 is Competition

        MBUtil.WriteData(ref buffer, 0, MBGamePlayManager.Instance().str_UserName);   // name
        MBUtil.WriteData(ref buffer, (int)MBConst.NETWORK_UERNAME_LENGTH, MBUserInfo.Instance.strUID); // uid
        MBUtil.WriteData(ref buffer, MBConst.NETWORK_UERNAME_LENGTH + MBConst.NETWORK_UID_LENGTH, MBBuildSetting.GAME_VERSION); // version
        // 1 means competition mode and 0 means any other mode.
        byte speedOrCompetition = (MBGlobal.Instance().IsCompetition ? (byte)1 : (byte)0);
        MBUtil.WriteData(ref buffer, MBConst.NETWORK_UERNAME_LENGTH + MBConst.NETWORK_UID_LENGTH + MBConst.NETWORK_VISION_LENGTH, speedOrCompetition); // competition

        // This is the only sender here that uses SendWithoutConnectCheck; all the others go
        // through Send.
        MBNetworkTcpManager.Instance().SendWithoutConnectCheck(MB_TCP_MSG_TYPE.COMM_CONNECT, buffer);
    }

    public static void SendLastPlay()
    {
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.LASTPLAY);
    }

	public static void SendJoinRoom(int n_Number, MB_TYPE_PLAY emTypePlay, bool bMakeRoom, MB_TYPE_CHANNEL emTypeChanel, bool bCouple = false)
	{
		// Nine single-byte fields: room number, play type, make-room flag, channel, couple, speed,
		// team ranking, competition, and connect count. Casting to byte keeps the low 8 bits, so a
		// room number or count of 256 is sent as 0.
		byte[] buffer = new byte[9];

		buffer[0] = (byte)n_Number;
		buffer[1] = (byte)emTypePlay;
		if( bMakeRoom )		buffer[2] = 1;
		else				buffer[2] = 0;

		buffer[3] = (byte)emTypeChanel;
        buffer[4] = (bCouple) ? (Byte)1 : (Byte)0;
        byte speed = (MBGlobal.Instance().IsSpeed) ? (Byte)1 : (Byte)0;
        buffer[5] = speed;
        byte teamRanking = (MBGlobal.Instance().isTeamRankingMatch) ? (Byte)1 : (Byte)0;
        buffer[6] = teamRanking;
        buffer[7] = (MBGlobal.Instance().IsCompetition) ? (byte)1 : (byte)0;
        // The count is sent before it is incremented, so the first join after it is reset carries
        // its current value, for example 0, and later joins carry 1, 2 and so on.
        buffer[8] = (byte)(MBGlobal.Instance().CompetitonConnectCnt);
        MBGlobal.Instance().CompetitonConnectCnt++;

		// Resetting the state to NULL makes the next IsLandDataLoaded poll request land info again
		// for the new room.
		e_LandDataState = MB_LAND_DATA_STATE.NULL;
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.SND_ROOM, buffer);
	}

	public static void SendExitRoom()
	{
		// The exit time check is registered before the request is sent.
		MBNetworkTcpManager.Instance().AddTimeCheck( SendTimeCheckType.Exit_Room );
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.REQ_EXIT_ROOM);
	}

    public static void SendReqStatusChange()
    {
        Debug.Log("웹 기반 게임머니 변동 알림.");
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.ST_STATUS);
    }

	public static void SendReqFriendList()
	{
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.ST_FRIEND_LIST);
	}

	public static void SendReqInviteFriendList()
	{
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.REQ_FRIEND_INVITE_LIST);
	}

	public static void SendFriendSelect(string strUID, byte masterId)
	{
		// The UID field takes NETWORK_UID_LENGTH bytes, and the master id takes the one byte after
		// it.
		byte[] buffer = new byte[MBConst.NETWORK_UID_LENGTH+1];

		// Null is replaced with an empty string so that WriteData always receives a string.
		if (string.IsNullOrEmpty(strUID)) {
			strUID = string.Empty;
		}
		MBUtil.WriteData(ref buffer, 0, strUID);
		MBUtil.WriteData(ref buffer, (int)MBConst.NETWORK_UID_LENGTH, masterId);

		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.FRIEND_INVITE, buffer);
	}

	public static void SendRoomGameStart()
	{
		// Only a client in the echo-server role starts the round; every other client sends
		// nothing.
		if(MBGamePlayManager.Instance().IsEchoServerRole())
			MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.ST_ROUND);
	}

	public static void SendGameRestart()
	{
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.REQ_RE_CONNECT);
	}

	public static void SendIngameStart()
	{
		// Once gameplay is ready, the request is not sent again.
		if(MBGamePlayManager.Instance().IsGamePlayReady)
			return;

        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.REQ_INGAME_START);
	}

	public static void SendChangeTeam(bool bRed, byte waitRoomPosition)
	{
		byte[] buffer = new byte[2];

		// Red is encoded as 0 and every other team as 1, followed by the waiting-room slot.
		if(bRed)		buffer[0] = 0;
		else			buffer[0] = 1;

        buffer[1] = waitRoomPosition;

        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.REQ_CHANGE_WAITINGROOM_TEAM, buffer);
	}

	public static void SendCancelInviteWaitingRoom(string strUID, byte slotIdx)
	{
		// Uses the same layout as SendFriendSelect: a fixed-width UID, then a one-byte slot index.
		byte[] buffer = new byte[MBConst.NETWORK_UID_LENGTH + 1];
        
		if (string.IsNullOrEmpty(strUID)) {
			strUID = string.Empty;
		}
		MBUtil.WriteData(ref buffer, 0, strUID);
		MBUtil.WriteData(ref buffer, (int)MBConst.NETWORK_UID_LENGTH, slotIdx);

		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.REQ_CANCEL_INVITE_WAITINGROOM, buffer);
	}

	public static void SendReadyState(bool bReady)
	{
		// The ready and not-ready states use separate message types, and neither one carries a
		// body.
		if(bReady == false)
		{
			MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.REQ_NOT_READY);
			return;
		}

		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.REQ_READY);
	}

	public static void SendRoomSizeChange(byte[] IsOpen_Pos)
	{
		// Only an array of exactly 5 bytes is forwarded unchanged as the body. Null or any other
		// length is dropped without sending.
		if(IsOpen_Pos == null || IsOpen_Pos.Length != 5)
			return;

		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.REQ_ROOM_CHANGE, IsOpen_Pos);
	}

	public static void SendReqLandInfo()
	{
		// Marked SENDED before sending, so IsLandDataLoaded, which only requests while the state
		// is NULL, does not send the request again.
		e_LandDataState = MB_LAND_DATA_STATE.SENDED;
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.REQ_LAND);
	}

	public static void SendOnlineAutoPlayStatus(bool bAutoPlay)
	{
		// Nothing is sent when there is no local user or while the local user is still on their
		// first play.
		if( MBChessManManager.Instance().GetLocalUser() == null )
			return;

		if( MBChessManManager.Instance().GetLocalUser().IsFirstPlay )
			return;

		byte[] buffer = new byte[2];
		// Body: the local user's order, then 1 for auto play or 0 for manual.
		MBUtil.WriteData(ref buffer,0,(byte)MBChessManManager.Instance().GetLocalUser().e_Order);
		MBUtil.WriteData(ref buffer,1,(bAutoPlay)?(byte)1:(byte)0);
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.ROUND_AUTO_CHANGE, buffer);
		// The auto-change counter restarts at 0 after each report.
		MBGamePlayManager.Instance().m_nAutoChangeCount = 0;

	}

	public static void SendGameAllLandInfo()
	{
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.ALL_LAND_INFO);
	}

	public static void SendGameDiceRoll(Byte encryptDiceGage, Byte encryptDiceSessionKey, Byte oddSelect, Byte realGauge)
	{
		// Four bytes, in the same order as the parameters. The gauge and session key are sent
		// exactly as they are passed in.
		byte[] buffer = new byte[4];
		MBUtil.WriteData(ref buffer,0,encryptDiceGage);
		MBUtil.WriteData(ref buffer,1,encryptDiceSessionKey);
		MBUtil.WriteData(ref buffer,2,oddSelect);
		MBUtil.WriteData(ref buffer,3,realGauge);
		
		Debug.Log(string.Format("### 주사위 게이지 전송!! diceGauge:{0} diceSessionKey:{1} oddSelect:{2} realGauge:{3}", encryptDiceGage, encryptDiceSessionKey, oddSelect,realGauge));
		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.DICE_ROLL, buffer);
	}

	public static void RecvGameAutoPlayChange(MBTcpPacket obj_Packet)
	{
		if( obj_Packet == null )
			return;

		int index = 0;
		// Body: chessman order byte, then a flag byte. Only the value 1 turns auto play on; any
		// other value turns it off.
		byte order = MBUtil.GetUInt8(obj_Packet.byte_Body, ref index);
		bool bAutoPlay = (MBUtil.GetUInt8(obj_Packet.byte_Body, ref index) == 1)? true : false;

		Debug.Log(String.Format("### RecvGameAutoPlayChange, order:{0} autoplay:{1}", order, bAutoPlay));

		if (bAutoPlay) {
			Debug.Log(String.Format("### RecvGameAutoPlayChange, e_GameState:{0}", MBGamePlayManager.Instance().e_GameState.ToString()));
			// Turning auto play on changes the chessman only in these game states, that is
			// LAND_BUY or later, DIRECT_SCENE_FINISHED, NULL or DIRECT_SCENE_LOAD. In other states
			// only the room-info list below records it.
			if ( MBGamePlayManager.Instance().e_GameState >= MB_GAME_STATE.LAND_BUY || 
				 MBGamePlayManager.Instance().e_GameState == MB_GAME_STATE.DIRECT_SCENE_FINISHED || 
				 MBGamePlayManager.Instance().e_GameState == MB_GAME_STATE.NULL || 
				 MBGamePlayManager.Instance().e_GameState == MB_GAME_STATE.DIRECT_SCENE_LOAD
				)
			{
				MBChessMan chessMan = MBChessManManager.Instance().GetChessManByOrder((MB_CHESSMAN)order);
				if( chessMan != null ) {
					chessMan.SetAutoPlay(bAutoPlay);
				}
			}
			// An action log entry is sent only when the local user's own auto play turns on. The
			// round UID and subkey are joined into one string.
			if (MBChessManManager.Instance().GetLocalUser() != null && MBChessManManager.Instance().GetLocalUser().e_Order == (MB_CHESSMAN)order) {
				LogDataForKakao kakaodata = new LogDataForKakao();
				kakaodata.label = MBGamePlayManager.Instance().m_eTypeChannel.ToString();
				kakaodata.valueStr = MBGamePlayManager.Instance().ePlayType.ToString();
				kakaodata.actionAttr3 = string.Format("{0}{1}",MBGamePlayManager.Instance().c_RoundUid,MBGamePlayManager.Instance().n_RoundSubkey);
				LogForKakao.SendActionLog(LogForKakao.eActionLog.round_autoTrun, kakaodata);
			}
			
		} else {
			// Turning auto play off always applies to the chessman, whatever the game state.
			MBChessMan chessMan = MBChessManManager.Instance().GetChessManByOrder((MB_CHESSMAN)order);
			if( chessMan != null ) {
				chessMan.SetAutoPlay(bAutoPlay);
			}
		}

		// Every room-info entry with a matching order is updated, so duplicates all receive the
		// flag.
		for( int ix=0 ; ix<MBChessManManager.Instance().l_ChessManRoomInfo.Count ; ++ix  ) {
			if( MBChessManManager.Instance().l_ChessManRoomInfo[ix].eOrder == (MB_CHESSMAN)order ) {
				MBChessManManager.Instance().l_ChessManRoomInfo[ix].bAutoPlay = bAutoPlay;
			}
		}

        // 로컬유저일경우.. check
        if (MBChessManManager.Instance().GetLocalUser() != null && MBChessManManager.Instance().GetLocalUser().e_Order == (MB_CHESSMAN)order)
        {
            // For the local user, the auto-play step runs one second later through DelayFunc
            // rather than immediately.
            MBGlobal.Instance().DelayFunc(1, () => { 
                MBAutoPlay.Instance().PlayStep(bAutoPlay); 
            });
        }
	}

	/// <summary>
	/// Reconnect variant of the all-land parser. It reads the same per-land records as
	/// RecvGameAllLandInfoDeTail, but it keeps each land's existing level and event type, and it
	/// clears and rebuilds cards and buildings instead of adding to them. Body starts with a status
	/// byte and a land count, both single bytes.
	/// </summary>
	public static void RecvReGameAllLandInfoDeTail(MBTcpPacket obj_Packet)
	{
		if( obj_Packet == null ) return;
		int index = 0;
		int nType = MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index);
		int nLandNumber = MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index);

		byte nLevel;
		byte nLandNumberExteandSender;
		MBLand mb_Land = null;

		for(int i=0 ; i < nLandNumber ; ++i)	
		{
			// The level and event-type bytes are read only to advance the index; this path does
			// not apply them.
			nLevel = MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index);

			nLandNumberExteandSender = MBUtil.GetUInt8 (obj_Packet.byte_Body,ref index);			

			int nEventType = MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index);

			mb_Land = MBLandManager.Instance().GetLandById(nLandNumberExteandSender);

			// An existing combo is removed first; the combo flag later in the record adds it back
			// if it still holds.
			if( mb_Land.m_nComboIdx > 0)
			{
				MBLandManager.Instance().RemoveCombo(mb_Land.n_Id);
			}

			double d_LandedPrice =  MBUtil.GetInt64(obj_Packet.byte_Body,ref index);

			mb_Land.obj_LandData.d_PriceBuy = d_LandedPrice;

			mb_Land.SetLandTransferPrice(MBUtil.GetInt64(obj_Packet.byte_Body ,ref index));
			double d_Passage			=  MBUtil.GetInt64(obj_Packet.byte_Body ,ref index);
			mb_Land.SetPassageMoney(d_Passage, false);
			// The multiple arrives as an integer in hundredths. For example, 250 becomes 2.5.
			double n_MultipleValue	=  MBUtil.GetInt32(obj_Packet.byte_Body ,ref index);
			n_MultipleValue = n_MultipleValue/100.0f;
			mb_Land.SetTotalMultiplePrice(n_MultipleValue, true);
			mb_Land.m_nOriginalMultipleValue = MBUtil.GetInt32(obj_Packet.byte_Body ,ref index);
			mb_Land.SetBuildingTotalMoney(MBUtil.GetInt64(obj_Packet.byte_Body ,ref index));

			// Festival lands are added to l_LandOpened. Bank lands keep their current open type,
			// and every other land is set to START_OPEN.
			if(mb_Land.e_LandEventType == MB_LAND_EVENT_TYPE.FESTIVAL)
			{
				mb_Land.e_OpenType = MB_LAND_OPEN_TYPE.FESTIVAL;
				MBGamePlayManager.Instance().l_LandOpened.Add(mb_Land);
			}
			else if (mb_Land.e_LandEventType != MB_LAND_EVENT_TYPE.BANK)
			{
				mb_Land.e_OpenType = MB_LAND_OPEN_TYPE.START_OPEN;
			}

			mb_Land.bln_Opened = true;

			MB_CHESSMAN e_Owner	= (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index);

			// Both NULL and 255 mean no owner. The owner is changed only when the packet names a
			// different real owner.
			if( e_Owner != MB_CHESSMAN.NULL && e_Owner != (MB_CHESSMAN)255 
				&& e_Owner != mb_Land.e_Owner  )
			{
				mb_Land.ChangeOwner(e_Owner);
			}

			// 처리가 않된 랜드등급 적용
			if( mb_Land.e_Owner != MB_CHESSMAN.NULL && mb_Land.e_Owner != (MB_CHESSMAN)255 )
			{
				if( e_Owner == MB_CHESSMAN.NULL || e_Owner == (MB_CHESSMAN)255 )
				{
					mb_Land.e_Owner = MB_CHESSMAN.NULL;
					mb_Land.ChangeTile(MBLandManager.Instance().GetLandTile(mb_Land));
				}
			}

			if( mb_Land.e_LandEventType == MB_LAND_EVENT_TYPE.BANK )
			{
				// 255 is folded into NULL. A bank order already held by MBLandManager takes
				// priority over the owner in the packet.
				if( e_Owner == (MB_CHESSMAN)255 )
					e_Owner = MB_CHESSMAN.NULL;

				if( MBLandManager.Instance().BankOrder == MB_CHESSMAN.NULL )
				{
					if( e_Owner != MB_CHESSMAN.NULL )
						mb_Land.ChangeBank(e_Owner);
				}
				else
				{
					mb_Land.EventChangeOwner(MBLandManager.Instance().BankOrder);
				}
			}
			else if ( mb_Land.e_LandEventType == MB_LAND_EVENT_TYPE.TAXPAMENT )
			{

			}
			else if ( mb_Land.e_LandEventType == MB_LAND_EVENT_TYPE.TAXREFUND )
			{
				// The lucky money comes from the stored reconnect data, not from this packet. The
				// tax panel is created on first use and only refreshed after that.
				double luckyMoney = MBGamePlayManager.Instance().m_reconnectStruct.dLuckyMoney;
				MBLandManager.Instance().LuckyMoney = luckyMoney;
				if( MBLandManager.Instance().LandPanel == null )
				{
					MBLandManager.Instance().TaxPanelMake(mb_Land, luckyMoney);
				}
				else
				{
					MBLandManager.Instance().TaxPanelView(true);
					MBLandManager.Instance().TaxSetText(luckyMoney, 0f);
				}

				if( MBLandManager.Instance().TaxOrder != MB_CHESSMAN.NULL )
				{
					mb_Land.EventChangeOwner(MBLandManager.Instance().TaxOrder);
				}
			}
			else
			{
				// Land id 24 takes its owner from MBLandManager's airport order and owner type.
				// All other plain lands have their buildings destroyed here so the card loop below
				// can rebuild them.
				if( mb_Land.n_Id == 24 )
				{
					if( MBLandManager.Instance().AirPortOrder != MB_CHESSMAN.NULL )
					{
						mb_Land.EventChangeOwner(MBLandManager.Instance().AirPortOrder, MBLandManager.Instance().nAirPortOwnerType);
					}
				}
				else
				{
					mb_Land.DestroyAllBuilding();
				}
			}

			// The price UI is shown only for owned lands, after PriceComplete has been applied
			// with the passage money.
			if( mb_Land.e_Owner == MB_CHESSMAN.NULL )
				mb_Land.UIPriceEnable(false);
			else
			{
				mb_Land.PriceComplete(d_Passage);
				mb_Land.UIPriceEnable(true);
			}

			byte cardSendCount = MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index);
			// The card list is emptied before the cards are re-added, so the cards sent again on
			// reconnect do not duplicate.
			mb_Land.RemoveCardList();

			for(int j = 0 ; j < cardSendCount ; ++j)
			{
				MBInfoCard newCard = new MBInfoCard();
				newCard.m_nId = MBUtil.GetInt32(obj_Packet.byte_Body ,ref index);

				MB_CHESSMAN tempOrder = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index);
				newCard.m_nLevel = MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index);
				// Each card is: id Int32, owner order byte, level byte, grade byte, price Int64.
				// The grade on the wire is one higher than the MB_CARD_GRADE value, so 1 maps to
				// 0.
				newCard.grade 	= (MB_CARD_GRADE)((MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index)) -1);
				newCard.m_basePrice = newCard.m_totalPrice = MBUtil.GetInt64(obj_Packet.byte_Body ,ref index) ;
				mb_Land.BuildCardBuilding(newCard,tempOrder, false);
				mb_Land.AddCardList(newCard);
			}
			mb_Land.SortBuilding();
			mb_Land.DirectLoadSetNamePos();

			// A flag byte of 1 registers a combo for this land under the owner byte that came from
			// the packet.
			if ( MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index) == 1) {
				MBLandManager.Instance().AddCombo(mb_Land.n_Id, e_Owner);
			}

			// Same hundredths scaling as the multiple above. For example, 150 becomes 1.5.
			double n_MultipleOlympicValue	=  MBUtil.GetInt32(obj_Packet.byte_Body ,ref index);
			n_MultipleOlympicValue = n_MultipleOlympicValue/100.0f;
			mb_Land.m_nOlympicMultiplyValue = n_MultipleOlympicValue;

			// Five Int32 multiplier values follow, in the same order that SetAddMultyValue takes
			// them.
			int milityValue = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			int borderValue = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			int expWarValue = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			int milMisValue = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			int borMisValue = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			mb_Land.SetAddMultyValue(milityValue,borderValue,expWarValue,milMisValue,borMisValue);

			int spMission = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			mb_Land.SetAddSPMissionValue(spMission);

			int spMissionCombo = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			mb_Land.SetAddSPMissionMultyValue(spMissionCombo);
            mb_Land.DirectLogin = true;
        }

		// The ally section exists only when RoomSerVersion is at least 181228. It is a count byte,
		// then per entry a land id, an ally type and an experience byte.
		if(MBUtil.RoomSerVersion >= 181228)
		{
			int nAllyCount = MBUtil.GetUInt8 (obj_Packet.byte_Body,ref index);			
			for(int i=0;i<nAllyCount;++i)
			{
				nLandNumberExteandSender = MBUtil.GetUInt8 (obj_Packet.byte_Body,ref index);					

				MBLand obj_Land = MBLandManager.Instance().GetLandById(nLandNumberExteandSender);

				int nAllyType =  MBUtil.GetUInt8 (obj_Packet.byte_Body,ref index);
				int nAllyExp = MBUtil.GetUInt8 (obj_Packet.byte_Body,ref index);

				obj_Land.SetAllyNationInfo(nAllyType, nAllyExp);


			}

		}

		// Only the reconnect status rebuilds the pieces. Other status values stop after the land
		// data.
		if(nType == (int)rs_status.rs_status_reconnect) {
			// Last-turn flags are cleared on every chessman unless the current turn is 1. Null
			// entries are logged and skipped.
			if(MBGamePlayManager.Instance().GetCurTurn() != 1)
			{
				List<MBChessMan> chessManList = MBChessManManager.Instance().GetChessManList();
				for(int i=0;i<chessManList.Count;++i)
				{
					if(chessManList[i] != null)
						chessManList[i].obj_UserInfo.SetLastTurn(false);
					else
						Debug.Log1("chessmanNull;");
				}
			}

			// Every chessman is removed from every land first, then placed again from
			// m_dicAddLandChessman, so no piece stays on an old land.
			List<MBLand> landList = MBLandManager.Instance().GetLandList();
			for(int i=0;i<landList.Count;++i)
			{
				landList[i].AllRemoveChessman();
			}

			{
				Dictionary<MBChessMan,int>.Enumerator enumerator = m_dicAddLandChessman.GetEnumerator();
				
				while(enumerator.MoveNext())
				{
					MBChessMan mbChessman = enumerator.Current.Key;
					int LandNumber =enumerator.Current.Value;
					
					mbChessman.SetDirectLand(LandNumber);
				}
			}

			// Clearing ReGameStart sends later all-land packets to the first-load path. Play is
			// marked ready and the scene load state is entered right away.
			MBGlobal.Instance().ReGameStart = false;
			
			MBGamePlayManager.Instance().IsGamePlayReady = true;
			MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.DIRECT_SCENE_LOAD);
			
		}


	}

	/// <summary>
	/// First-load parser for all land info. It sets each land's level and event type, opens it,
	/// applies its owner, builds its cards, and reads its multipliers. While ReGameStart is set,
	/// the whole packet goes to the reconnect variant instead, so that the shared index starts at 0
	/// there.
	/// </summary>
	public static void RecvGameAllLandInfoDeTail(MBTcpPacket obj_Packet)
	{
		if( obj_Packet == null )
			return;

		int index = 0;

		if (MBGlobal.Instance().ReGameStart){
			RecvReGameAllLandInfoDeTail(obj_Packet);
			return;
		}
		int nType = MBUtil.GetUInt8(obj_Packet.byte_Body,ref index);
		int nLandNumber = MBUtil.GetUInt8(obj_Packet.byte_Body,ref index);

		byte nLevel;
		byte nLandNumberExteandSender;
		MBLand mb_Land = null;
		
		for(int i=0 ; i < nLandNumber ; ++i)
		{
			nLevel = MBUtil.GetUInt8(obj_Packet.byte_Body,ref index);
			nLandNumberExteandSender = MBUtil.GetUInt8 (obj_Packet.byte_Body,ref index);
			int nEventType = MBUtil.GetUInt8(obj_Packet.byte_Body,ref index);

			mb_Land = MBLandManager.Instance().GetLandById(nLandNumberExteandSender);
			// Level and event type are applied before prices and owner, because the branches below
			// test e_LandEventType.
			mb_Land.SetLandData(nLevel);
			mb_Land.SetLandEventType(nEventType);

			double d_LandedPrice =  MBUtil.GetInt64(obj_Packet.byte_Body,ref index);
			mb_Land.obj_LandData.d_PriceBuy = d_LandedPrice;

			mb_Land.SetLandTransferPrice(MBUtil.GetInt64(obj_Packet.byte_Body,ref index));
			double d_Passage			=  MBUtil.GetInt64(obj_Packet.byte_Body,ref index);
			mb_Land.SetPassageMoney(d_Passage);
			double n_MultipleValue	=  MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			n_MultipleValue = n_MultipleValue/100.0f;
			mb_Land.SetTotalMultiplePrice(n_MultipleValue, true);
			mb_Land.m_nOriginalMultipleValue = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			mb_Land.SetBuildingTotalMoney(MBUtil.GetInt64 (obj_Packet.byte_Body,ref index));


			if(mb_Land.e_LandEventType == MB_LAND_EVENT_TYPE.FESTIVAL)
			{
				mb_Land.e_OpenType = MB_LAND_OPEN_TYPE.FESTIVAL;
				MBGamePlayManager.Instance().l_LandOpened.Add(mb_Land);
			}
			else if (mb_Land.e_LandEventType != MB_LAND_EVENT_TYPE.BANK)
			{
				mb_Land.e_OpenType = MB_LAND_OPEN_TYPE.START_OPEN;
			}
			// Each land is opened directly here, and event lands are opened again after their
			// event building is created.
			mb_Land.DirectOpenLand();
			mb_Land.bln_Opened = true;

			
			MB_CHESSMAN e_Owner	= (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body,ref index);
			// Outside competition, any real owner (neither NULL nor 255) is applied. In
			// competition, land 24, bank lands and tax-refund lands skip this step, because their
			// event branches below set the owner.
			if(!MBGlobal.Instance().IsCompetition)
			{
				if( e_Owner != MB_CHESSMAN.NULL && e_Owner != (MB_CHESSMAN)255 )
				{
					mb_Land.ChangeOwner(e_Owner);
				}
			}
			else if(mb_Land.n_Id != 24 &&
				mb_Land.e_LandEventType != MB_LAND_EVENT_TYPE.BANK &&
				mb_Land.e_LandEventType !=  MB_LAND_EVENT_TYPE.TAXREFUND &&			
				e_Owner != MB_CHESSMAN.NULL && e_Owner != (MB_CHESSMAN)255
				)
			{
				mb_Land.ChangeOwner(e_Owner);
			}

			if( mb_Land.e_LandEventType == MB_LAND_EVENT_TYPE.BANK )
			{
				if( e_Owner == (MB_CHESSMAN)255 )
					e_Owner = MB_CHESSMAN.NULL;

				// The bank building is created before the bank owner is set, and the land is
				// opened after that.
				mb_Land.CreateEventBuilding();

				if( MBLandManager.Instance().BankOrder == MB_CHESSMAN.NULL )
				{
					if( e_Owner != MB_CHESSMAN.NULL )
						mb_Land.ChangeBank(e_Owner);
				}
				else
				{
					mb_Land.EventChangeOwner(MBLandManager.Instance().BankOrder);
				}
				mb_Land.DirectOpenLand();
			}
			else if ( mb_Land.e_LandEventType == MB_LAND_EVENT_TYPE.TAXPAMENT )
			{
				mb_Land.CreateEventBuilding();
				mb_Land.DirectOpenLand();
			}
			else if ( mb_Land.e_LandEventType == MB_LAND_EVENT_TYPE.TAXREFUND )
			{
				// The tax panel is created on first use and only refreshed afterwards. The event
				// building is created after the panel, and the owner is taken from TaxOrder when
				// one is set.
				double luckyMoney = MBGamePlayManager.Instance().m_reconnectStruct.dLuckyMoney;
				MBLandManager.Instance().LuckyMoney = luckyMoney;
				if( MBLandManager.Instance().LandPanel == null )
				{
					MBLandManager.Instance().TaxPanelMake(mb_Land , luckyMoney);
				}
				else
				{
						MBLandManager.Instance().TaxPanelView(true);
						MBLandManager.Instance().TaxSetText(luckyMoney, 0f);
				}

				mb_Land.CreateEventBuilding();
				if( MBLandManager.Instance().TaxOrder != MB_CHESSMAN.NULL )
				{
					mb_Land.EventChangeOwner(MBLandManager.Instance().TaxOrder);
				}
				mb_Land.DirectOpenLand();
			}
			else
			{
				// Land 24 takes its owner and owner type from MBLandManager's airport fields.
				// Other plain lands get no owner change here.
				if( mb_Land.n_Id == 24 )
				{
					if( MBLandManager.Instance().AirPortOrder != MB_CHESSMAN.NULL )
					{
						mb_Land.EventChangeOwner(MBLandManager.Instance().AirPortOrder, MBLandManager.Instance().nAirPortOwnerType);
					}
				}
			}

			byte cardSendCount = MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index);

			// Unlike the reconnect path, the card list is not cleared first, so cards are added to
			// whatever the land already holds.
			for(int j = 0 ; j < cardSendCount ; ++j)
			{
				MBInfoCard newCard = new MBInfoCard();
				newCard.m_nId = MBUtil.GetInt32(obj_Packet.byte_Body ,ref index);

				MB_CHESSMAN tempOrder = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index);
				newCard.m_nLevel = MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index);
                // UseDefaultGrade is set before the grade is assigned. The grade byte is stored
                // one lower than its wire value, so 1 maps to 0.
                newCard.UseDefaultGrade = true; // 서버에서 grade가 온다.. 기본것을 사용
                newCard.grade 	= (MB_CARD_GRADE)((MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index)) -1);
				newCard.m_basePrice = newCard.m_totalPrice = MBUtil.GetInt64(obj_Packet.byte_Body ,ref index) ;
				mb_Land.BuildCardBuilding(newCard,tempOrder, false);
				mb_Land.AddCardList(newCard);
			}
            
			mb_Land.SortBuilding();
			mb_Land.DirectLoadSetNamePos();

			if ( MBUtil.GetUInt8(obj_Packet.byte_Body ,ref index) == 1) {
				MBLandManager.Instance().AddCombo(mb_Land.n_Id, e_Owner);
			}

			double n_MultipleOlympicValue	=  MBUtil.GetInt32(obj_Packet.byte_Body ,ref index);
			n_MultipleOlympicValue = n_MultipleOlympicValue/100.0f;
			mb_Land.m_nOlympicMultiplyValue = n_MultipleOlympicValue;

			int milityValue = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			int borderValue = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			int expWarValue = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			int milMisValue = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			int borMisValue = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			mb_Land.SetAddMultyValue(milityValue,borderValue,expWarValue,milMisValue,borMisValue);

			int spMission = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			mb_Land.SetAddSPMissionValue(spMission);

			int spMissionCombo = MBUtil.GetInt32(obj_Packet.byte_Body,ref index);
			mb_Land.SetAddSPMissionMultyValue(spMissionCombo);
            mb_Land.DirectLogin = true;
        }

		// Same ally section as in the reconnect path, present only when RoomSerVersion is at least
		// 181228.
		if(MBUtil.RoomSerVersion >= 181228)
		{
			int nAllyCount = MBUtil.GetUInt8 (obj_Packet.byte_Body,ref index);			
			for(int i=0;i<nAllyCount;++i)
			{
				nLandNumberExteandSender = MBUtil.GetUInt8 (obj_Packet.byte_Body,ref index);					
				
				MBLand obj_Land = MBLandManager.Instance().GetLandById(nLandNumberExteandSender);
				
				int nAllyType =  MBUtil.GetUInt8 (obj_Packet.byte_Body,ref index);
				int nAllyExp = MBUtil.GetUInt8 (obj_Packet.byte_Body,ref index);

				if(nLandNumberExteandSender == 27)
				{
					Debug.LogError("nAllyType" + nAllyType);
					Debug.LogError("nAllyExp" + nAllyExp);
				}
				obj_Land.SetAllyNationInfo(nAllyType, nAllyExp);
				
			}
			
		}

		// Under the old rule a trailing section follows with one record per land from the header
		// count: a land id byte, then an Int32 SP mission value, which replaces the value read
		// earlier.
		if(!MBGlobal.Instance().ISNewRule)
		{
			for(int i=0;i<nLandNumber;++i)
			{
				nLandNumberExteandSender = MBUtil.GetUInt8 (obj_Packet.byte_Body ,ref index);
				mb_Land = MBLandManager.Instance().GetLandById(nLandNumberExteandSender);
				int spMission = MBUtil.GetInt32(obj_Packet.byte_Body, ref index);
				mb_Land.SetAddSPMissionValue(spMission);
			}
		}

		
		// On reconnect each piece is placed from m_dicAddLandChessman. The game then runs with its
		// time scale at 1000 * 5 for 1.5 seconds before it returns to 1000 and enters the scene
		// load state.
		if(nType == (int)rs_status.rs_status_reconnect) {
			{
				Dictionary<MBChessMan,int>.Enumerator enumerator = m_dicAddLandChessman.GetEnumerator();

				while(enumerator.MoveNext())
				{
					MBChessMan mbChessman = enumerator.Current.Key;
					int LandNumber =enumerator.Current.Value;

					mbChessman.SetDirectLand(LandNumber);
				}
			}

			MBGamePlayManager.Instance().m_SceneGame.bSetTimeScale = true;
			MBGlobal.Instance().m_MainFrame.f_TimeScale = 1000 * 5;

			MBGlobal.Instance().DelayFunc(1.5f, () =>
			{
				MBGlobal.Instance().m_MainFrame.f_TimeScale = 1000;
				MBGamePlayManager.Instance().m_SceneGame.bSetTimeScale = false;
				MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.DIRECT_SCENE_LOAD);
			});

			// A second callback at 2 seconds sets the time scale and the flag back again without
			// changing the game state.
			MBGlobal.Instance().DelayFunc(2f, () =>
			{
				MBGlobal.Instance().m_MainFrame.f_TimeScale = 1000;
				MBGamePlayManager.Instance().m_SceneGame.bSetTimeScale = false;
			});
        }

        
    }

	public static int GetUserServerID()
	{
		return n_UserServerId;
	}

	public static void SetUserServerID(int n_Src)
	{
		n_UserServerId = n_Src;
	}

	/// <summary>
	/// Polled until it returns true. For direct login or the in-game tutorial it marks loading
	/// FINISHED at once. Otherwise, while the state is NULL, it requests land info only once the
	/// land list holds at least the board's block count.
	/// </summary>
	public static bool IsLandDataLoaded()
	{
		if(MBGlobal.Instance().IsDirectLogin || MBTutorialManager.Instance().IsIngameTutorial)
		{
			e_LandDataState = MB_LAND_DATA_STATE.FINISHED;
		}
		else if(e_LandDataState == MB_LAND_DATA_STATE.NULL)
		{
			if(MBLandManager.Instance().GetLandList().Count >= MBLandManager.Instance().GetLandBlockNumber())
			{
				SendReqLandInfo();
			}
		}

		return (e_LandDataState == MB_LAND_DATA_STATE.FINISHED) ? true : false;
	}

    public static void InitPacket()
    {
        // Packets are taken from the front one at a time until the list is empty, and then the
        // list is cleared.
        while (l_RecvedPacket.Count > 0)
        {
			MBTcpPacket packet = l_RecvedPacket[0];
			l_RecvedPacket.RemoveAt(0);

			if(packet != null)
			{
				packet = null;
			}
        }
        l_RecvedPacket.Clear();
    }
    
    /// <summary>
    /// Null packets are ignored, so the queue holds only real packets.
    /// </summary>
    public static void AddRecvPacket(MBTcpPacket obj_Packet)
	{
		if( obj_Packet != null )
			l_RecvedPacket.Add(obj_Packet);
	}
}
