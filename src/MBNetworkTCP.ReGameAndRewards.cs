/*
 * Turns server packets into game state and builds outgoing requests for a board-game client. The
 * two board-snapshot handlers, ReGameStart and RecvGameAllLandInfo, read one shared byte layout in
 * strict order. They reset and refill the super-key slots, land marks, pieces, turn counters and
 * the bank, airport, tax and olympic holders. They also refill the shared m_dicAddLandChessman map
 * of each piece to its land number, which they fill but do not read. The remaining methods pack
 * small fixed-layout bodies for bonus rewards, shop purchases and invites, and react to cancel,
 * timeout, buff, AI-flag and invite replies by updating scenes, popups or the connection.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class MBNetworkTCP
{
	/// <summary>
	/// Rebuilds the whole board from a snapshot packet. RecvGameAllLandInfo calls it when
	/// MBGlobal's ReGameStart flag is set. It reads the same layout as RecvGameAllLandInfo. It
	/// differs in two ways: it first destroys and resets the existing super-key structs, and it
	/// plays the olympic takeover only when the land manager's owner differs from the current
	/// roller.
	/// </summary>
	public static void ReGameStart(MBTcpPacket obj_Packet)
	{
		// Each GetUInt8, GetInt32 and GetInt64 call moves this index forward through ref. Every
		// read below must stay in the server's field order, because dropping or reordering one
		// read shifts every field after it.
		int _nStreamIndex = 0;

		byte byCheck = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

		// A first byte of 0 means there is no game to restore. The waiting indicator is popped and
		// the game restarts at once, and nothing else in the packet is read.
		if (byCheck == 0)
		{
			MBGlobal.Instance().m_MainFrame.PopWaiting();
			//로그인 화면으로 넘어가지 말고, 그냥 게임 다시 시작해줌
			MBGamePlayManager.Instance().RestartGame(false);
			return;
		}

		// A fresh dictionary is made for each snapshot, so no pieces carry over from an earlier
		// one. Add throws if the same piece appears twice in one packet.
		m_dicAddLandChessman = new Dictionary<MBChessMan, int>();

		MB_CHESSMAN a_eOrder;

		//슈퍼키 갯수
		byte byGoldKeyCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

		// The old super-key objects are torn down and reset before InitSuperKeyList takes the new
		// count. The null check covers the case where no array exists yet.
		if (MBGamePlayManager.Instance().m_superkeyStructArr != null)
		{
			for (int i = 0; i < MBGamePlayManager.Instance().m_superkeyStructArr.Length; i++)
			{
				// 슈퍼 키 정보 새로십팅
				MBGamePlayManager.Instance().m_superkeyStructArr[i].DestoryObj();
				MBGamePlayManager.Instance().m_superkeyStructArr[i].SetBase();
			}
		}

		// 슈퍼키 갯수로드, 초기화
		MBGamePlayManager.Instance().InitSuperKeyList(byGoldKeyCount);

		// Every land's arrow, effect and gold-key flags are cleared, so the loop below can mark
		// only the lands named in this packet.
		List<MBLand> Llands = MBLandManager.Instance().GetLandList();

		for (int i = 0; i < Llands.Count; i++)
		{
			if (Llands[i] != null)
			{
				Llands[i].RemoveCheckArrow();
				Llands[i].DestoryMyEffect();
				Llands[i].m_bGoldKeyLand = false;
				Llands[i].m_bGoldSlot	 = false;
			}
		}		

		// One land-id byte is read for each slot in m_superkeyStructArr at this point, so the
		// server must send exactly as many bytes as the array has slots.
		for (int i = 0; i < MBGamePlayManager.Instance().m_superkeyStructArr.Length; i++)
		{
			int landId = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

			// When a slot already sits on the sent land, nothing is reloaded. Otherwise the slot
			// is moved, the land is flagged, and a gold-key object is loaded on it.
			if (MBGamePlayManager.Instance().m_superkeyStructArr[i].GetLandNum() != landId)
			{
				MBGamePlayManager.Instance().m_superkeyStructArr[i].SetLandNum(landId);
				MBLand landSelect = MBLandManager.Instance().GetLandById(landId);

				landSelect.m_bGoldKeyLand	= true;
				landSelect.m_bGoldSlot		= true;
				MBGamePlayManager.Instance().LoadGoldKeyObject(landSelect,false, landId);
			}
		}
		
		//감옥에 있는 인원수
		int nPrisonCnt = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

		MBLandManager.Instance().SetPrisonCnt(nPrisonCnt);

		MBGamePlayManager.Instance().m_SceneGame.m_objHighlightObject.SetActive(false);

		// Each player record is six bytes: order, land number, bankrupt flag, auto-play flag, rank
		// and prison dice.
		byte byPlayCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		//0번에서 차례로 몇번칸에 있는지
		for (int i = 0; i < byPlayCount; i++)
		{
			a_eOrder = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

			MBChessMan obj_Temp = MBChessManManager.Instance().GetChessManByOrder(a_eOrder);
			// The piece found by its order is switched on before its other fields are applied.
			obj_Temp.Enable(true);

			int nLandNum =	MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
			
			// The land number is kept in the shared map instead of moving the piece here.
			m_dicAddLandChessman.Add(obj_Temp,nLandNum);

			//파산 유무 
			int bBankruptcy = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
			// Only a value of exactly 1 marks the piece bankrupt and deactivates it. Any other
			// value leaves the piece active.
			if( bBankruptcy == 1 )
			{
				obj_Temp.Bankrupt(0);
				MBChessManManager.Instance().SetChessManActive(obj_Temp,false);
			}

			//자동진행 모드 유무
			int bAutoPlay = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
			if(bAutoPlay == 1)
			{
				//자동진행 모드라면
				obj_Temp.SetAutoPlay(true);
			}
			else
			{
				obj_Temp.SetAutoPlay(false);
			}


			// The rank comes 0-based and is shown 1-based. For example, a byte of 0 becomes rank 1
			// on the user info and on the piece.
			int nRank = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
			// 랭킹값을 바로 설정해준다.
			obj_Temp.SetMyRank((MB_CHESSMAN)nRank);
			//유저 인포에 순위출력
			obj_Temp.obj_UserInfo.SetRank((int)obj_Temp.GetMyRank() + 1);
			obj_Temp.SetRank((int)obj_Temp.GetMyRank() + 1);

			// The prison dice byte is stored minus one, so 0 becomes -1 and 3 becomes 2.
			obj_Temp.SetPrisonDiceNum(MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex) - 1);
		}
		
		//남은 턴
		int nRemainTurn = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		MBGamePlayManager.Instance().InitRemainTurn(nRemainTurn);

		MBGamePlayManager.Instance().m_SceneGame.IngamePlayBgm();
		MBGamePlayManager.Instance().SetRefreshUserInfoOff();

		//이오더가 현재 주사위를 굴리는 사람
		a_eOrder = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		
		// A 64-bit integer from the stream is kept as a double in the reconnect struct.
		double lMoney = MBUtil.GetInt64(obj_Packet.byte_Body, ref _nStreamIndex);
		MBGamePlayManager.Instance().m_reconnectStruct.dLuckyMoney = lMoney;

		byte bTurnBonus = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

		if (MBGamePlayManager.Instance() != null)
		{
			MBGamePlayManager.Instance().SetTurnBG(bTurnBonus > 0);
		}

		// The building owner is read here, but it is applied to BankOrder only if the bank flag
		// read later equals 1.
		MB_CHESSMAN eBuildingOwner = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

		// The 64-bit field must be read to keep the stream position. The value left in
		// m_dSalaryBonus is the one from GetbankPriceMoney on the next line.
		MBPopupManager.Instance().m_dSalaryBonus = MBUtil.GetInt64(obj_Packet.byte_Body, ref _nStreamIndex);
		MBPopupManager.Instance().m_dSalaryBonus = MBUtil.GetbankPriceMoney();

		//명령권
		byte bySuperKeyPlayerOrder = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		// The current-piece field comes from this separate order byte, not from the roller in
		// a_eOrder.
		MBGamePlayManager.Instance().e_ChessManCurrent = (MB_CHESSMAN)bySuperKeyPlayerOrder;
		
		MBGamePlayManager.Instance().m_reconnectStruct.m_byRemainTurn = (byte)nRemainTurn;
		MBGamePlayManager.Instance().m_reconnectStruct.m_eOrder = (MB_CHESSMAN)bySuperKeyPlayerOrder;

		// The 32-bit fever gauge is always read, but it is applied only in speed mode when the
		// fever object exists, and then only to the local user's order.
		int nfeverGauge = MBUtil.GetInt32(obj_Packet.byte_Body, ref _nStreamIndex);

		Debug.Log(string.Format("재접속 시 피버게이지 정보: {0}", nfeverGauge));

		if (MBGlobal.Instance().IsSpeed && MBGamePlayManager.Instance().obj_GameDiceFever != null)
		{
			MBGamePlayManager.Instance().obj_GameDiceFever.SetFeverGauge(MBChessManManager.Instance().GetLocalUser().e_Order, eFEVER_GAUGE.FEVERGAUGE_INIT, 0, 0, nfeverGauge);
		}

		// A byte of 1 turns on the mission state and records the current roller as
		// ConMissionOrder. Any other value resets the order to NULL.
		bool bMissionCon = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex) == 1;
		
		MBGamePlayManager.Instance().IsMissionCon = bMissionCon;
		if (MBGamePlayManager.Instance().IsMissionCon)
		{
			MBGamePlayManager.Instance().ConMissionOrder = a_eOrder;
		}
		else
		{
			MBGamePlayManager.Instance().ConMissionOrder = MB_CHESSMAN.NULL;
		}

		// 은행에 돈이 1원 이상 있음 이펙트 생성.
		int nBankMoneyFlag = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		if (nBankMoneyFlag == 1)
		{
			MBLandManager.Instance().BankOrder = eBuildingOwner;
		}

		// 공항 정보
		int nAirPortOwner = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		// A byte of 255 is skipped, which leaves the previous AirPortOrder as it was.
		if (nAirPortOwner != 255)
		{
			MBLandManager.Instance().AirPortOrder = (MB_CHESSMAN)nAirPortOwner;
		}		


		// The owner type is stored every time, even when the owner byte above was 255.
		int nAirPortOwnerType = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

        MBLandManager.Instance().nAirPortOwnerType = nAirPortOwnerType;

		// 세금 Order
		int nTaxOrder = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		// As with the airport, a tax byte of 255 leaves TaxOrder unchanged.
		if (nTaxOrder != 255)
		{
			MBLandManager.Instance().TaxOrder = (MB_CHESSMAN)nTaxOrder;
		}

		// 올림픽 Order
		int nOlympicNation = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

		#region 올림픽 소유권 
		// The roller's piece is looked up before the NULL and 255 check below, so this lookup runs
		// for those values too.
		MBChessMan chessmanOwner = MBChessManManager.Instance().GetChessManByOrder(a_eOrder);

		// 소유권을 가지고 있다면 우선 권한을 준다.
		if (a_eOrder != MB_CHESSMAN.NULL && a_eOrder != (MB_CHESSMAN)255)
		{
			List<MBLand> Llands2 = MBLandManager.Instance().GetLandList();
			int i_Ollimpic = 0;
			// The search looks for the land whose n_Id is 16. If no land matches, i_Ollimpic stays
			// 0 and the first land in the list is tested.
			for (int i = 0;i < Llands2.Count;i ++)
			{
				if (Llands2[i].n_Id == 16)
				{
					i_Ollimpic = i;
					break;
				}
			}

			// The takeover animation and the owner change run only when the land manager's current
			// owner is not already the roller.
			if (Llands2[i_Ollimpic] != null && MBLandManager.Instance().GetLandOwner() != a_eOrder)
			{
				MBGamePlayManager.Instance().bDirectConAni = true;
				MBGamePlayManager.Instance().PlayConAni(chessmanOwner);
				MBLandManager.Instance().SetOlympicOwner(chessmanOwner.e_Order);
			}
		}
		#endregion

		return;
	}

    /// <summary>
    /// Handles a competition cancel. The TCP manager is reset and disconnected in both branches. A
    /// result of 1 shows the reconnect popup; any other value shows only the matching-cancel popup.
    /// </summary>
    public static void RecvCompetitionCancel(MBTcpPacket obj_packet)
    {
        int _nStreamIndex = 0;

        byte byResult = MBUtil.GetUInt8(obj_packet.byte_Body, ref _nStreamIndex);

        //reset
        MBNetworkTcpManager.Instance().Init();
        MBNetworkTcpManager.Instance().Disconnect();
            
        if (byResult == 1)
        {
            string strCancel = MBText.popup_network_reconnect_text;

            // The popup's UIPanel depth is set to 429 so it draws above panels with a lower depth.
            MBBasicBtn1Popup obj_Popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, strCancel, 2, 34, false, true, false);

            obj_Popup.GetComponent<UIPanel>().depth = 429;

            MBGlobal.Instance().m_MainFrame.PopWaiting();

            // The OK button restarts the game only while the competition join-room flag is set.
            // Otherwise no button handler is assigned here.
            if (MBGlobal.Instance().IsCompetitionJoinRoom)
            {
                obj_Popup.m_onBtn0 = () =>
                {
                    MBUtil.RestartGame();
                };
            }

            // The tcp-connect view is hidden only when the current scene is the competition scene.
            Scene030Competition scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene030Competition;
            if (scene != null)
            {
                scene.SetTcpConnectView(false);
            }
        }
        else
        {
            //상태를 바꾸면 안되고, 팝업만 띄워줘야함. 
            string strCancel = MBText.competition_matching_cancel;
            MBBasicBtn1Popup obj_Popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, strCancel, true);

            obj_Popup.GetComponent<UIPanel>().depth = 429;

            Scene030Competition scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene030Competition;
            if (scene != null)
            {
                scene.SetTcpConnectView(false);
            }
        }

    }

    /// <summary>
    /// Replaces the nation skills on listed lands. The layout is a building-count byte, a
    /// land-count byte, and then for each land an index, a land number and an entry count. Each
    /// entry is one int32 followed by three bytes.
    /// </summary>
    public static void RecvGameAllLandNationSkill(MBTcpPacket obj_Packet)
    {
        if (obj_Packet == null)
        {
            return;
        }

        int _nStreamIndex = 0;

        // The building-count byte is read to advance the stream, and is not used after that.
        int nBuildingCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
        int nCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

        for (int i = 0; i < nCount; i++)
        {
            int nIndex = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
            int nLandNum = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
            int nChangeNationCnt = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

            // The land's old skills are cleared before the new entries are added. When no land has
            // that id, the clearing is skipped.
            MBLand obj_Land = MBLandManager.Instance().GetLandById(nLandNum);
            if (obj_Land != null)
            {
                obj_Land.ClearNationSkill();
            }

            for (int j = 0; j < nChangeNationCnt; j++)
            {
                // Every entry is read in full, including its skill index, occupied flag, owning
                // order and remaining turns, so the stream stays aligned for the next land.
                int nNationSkillIndex = MBUtil.GetInt32(obj_Packet.byte_Body, ref _nStreamIndex);
                int nOccupied = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
                int nChessmanOrder = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
                int nRemainTurn = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

                obj_Land.AddNationSkill(nNationSkillIndex, nOccupied, nChessmanOrder, nRemainTurn, 0);
            }
        }
    }

	/// <summary>
	/// Entry point for the full-board snapshot. When the ReGameStart flag is set, it hands the
	/// packet to ReGameStart, which starts reading from index 0 itself. Otherwise it applies the
	/// same layout without first resetting the super-key structs.
	/// </summary>
	public static void RecvGameAllLandInfo(MBTcpPacket obj_Packet)
	{
        Debug.Log1("RecvGameAllLandInfo");
		if (obj_Packet == null)
		{
			return;
		}

		int _nStreamIndex = 0;

        // The flag is checked before any byte is read, so ReGameStart gets the packet with nothing
        // consumed.
        if(MBGlobal.Instance().ReGameStart)
        {
            ReGameStart(obj_Packet);
            return;
        }

		byte byCheck = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

		if (byCheck == 0)
		{
			MBGlobal.Instance().m_MainFrame.PopWaiting();
			//로그인 화면으로 넘어가지 말고, 그냥 게임 다시 시작해줌
			MBGamePlayManager.Instance().RestartGame(false);
			return;
		}

		m_dicAddLandChessman = new Dictionary<MBChessMan, int>();

		MB_CHESSMAN a_eOrder;

		//슈퍼키 갯수
		byte byGoldKeyCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		// 슈퍼키 갯수로드, 초기화
		MBGamePlayManager.Instance().InitSuperKeyList(byGoldKeyCount);

		List<MBLand> Llands = MBLandManager.Instance().GetLandList();


		for (int i = 0; i < Llands.Count; i++)
		{
			if (Llands != null)
			{
				Llands[i].RemoveCheckArrow();
				Llands[i].DestoryMyEffect();
				Llands[i].m_bGoldKeyLand = false;
				Llands[i].m_bGoldSlot = false;
			}
		}
		

		// One land-id byte is read per super-key slot, and a gold-key object is loaded only for
		// slots whose land changed.
		for (int i = 0; i < MBGamePlayManager.Instance().m_superkeyStructArr.Length; i++)
		{
			int landId = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

			if (MBGamePlayManager.Instance().m_superkeyStructArr[i].GetLandNum() != landId)
			{
				MBGamePlayManager.Instance().m_superkeyStructArr[i].SetLandNum(landId);
				MBLand landSelect = MBLandManager.Instance().GetLandById(landId);
				
				landSelect.m_bGoldKeyLand = true;
				landSelect.m_bGoldSlot = true;
				MBGamePlayManager.Instance().LoadGoldKeyObject(landSelect,false,landId);
			}
		}

		//감옥에 있는 인원수
		int nPrisonCnt = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		MBLandManager.Instance().SetPrisonCnt(nPrisonCnt);
		
		MBGamePlayManager.Instance().m_SceneGame.m_objHighlightObject.SetActive(false);

		byte byPlayCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		//0번에서 차례로 몇번칸에 있는지
		for (int i = 0; i < byPlayCount; i++)
		{
			// Each player record has the same six-byte layout as in ReGameStart.
			a_eOrder = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

			MBChessMan obj_Temp = MBChessManManager.Instance().GetChessManByOrder(a_eOrder);
			obj_Temp.Enable(true);

			int nLandNum = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

			// 아직 초기화가 완료된게 아니기 때문에 백업
			m_dicAddLandChessman.Add(obj_Temp, nLandNum);


			//파산 유무 
			int bBankruptcy = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
			if( bBankruptcy == 1 )
			{
				obj_Temp.Bankrupt(0);
				MBChessManManager.Instance().SetChessManActive(obj_Temp,false);
			}

			//자동진행 모드 유무
			int bAutoPlay = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
			if(bAutoPlay == 1)
			{
				//자동진행 모드라면
				obj_Temp.SetAutoPlay(true);
			}
			else
			{
				obj_Temp.SetAutoPlay(false);
			}
			// The wire rank is 0-based, so 0 is shown as rank 1. The next byte is stored minus one
			// as the prison dice value.
			int nRank = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
			// 랭킹값을 바로 설정해준다.
			obj_Temp.SetMyRank((MB_CHESSMAN)nRank);
			//유저 인포에 순위출력
			obj_Temp.obj_UserInfo.SetRank((int)obj_Temp.GetMyRank() + 1);
			obj_Temp.SetRank((int)obj_Temp.GetMyRank() + 1);

			obj_Temp.SetPrisonDiceNum(MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex) - 1);
		}

		//남은 턴
		int nRemainTurn = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		MBGamePlayManager.Instance().InitRemainTurn(nRemainTurn);
        Debug.Log1("nCurRemainTurn : " + nRemainTurn);

		MBGamePlayManager.Instance().m_SceneGame.IngamePlayBgm();
		MBGamePlayManager.Instance().SetRefreshUserInfoOff();

		//이오더가 현재 주사위를 굴리는 사람
		a_eOrder = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
        Debug.Log1("eOrder : " + a_eOrder);
		// The roller's piece is looked up once here and used only in the olympic section at the
		// end.
		MBChessMan currentOrderChessman = MBChessManManager.Instance().GetChessManByOrder(a_eOrder);

		double lMoney = MBUtil.GetInt64(obj_Packet.byte_Body, ref _nStreamIndex);
		MBGamePlayManager.Instance().m_reconnectStruct.dLuckyMoney = lMoney;

		byte bTurnBonus = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

		if (MBGamePlayManager.Instance() != null)
		{
			MBGamePlayManager.Instance().SetTurnBG(bTurnBonus > 0);
		}

		// The building owner becomes BankOrder only when the bank flag byte later in the packet is
		// 1.
		MB_CHESSMAN eBuildingOwner = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

		// The 64-bit field is read to keep the stream aligned. The value kept in m_dSalaryBonus is
		// the one from GetbankPriceMoney.
		MBPopupManager.Instance().m_dSalaryBonus = MBUtil.GetInt64(obj_Packet.byte_Body, ref _nStreamIndex);
		MBPopupManager.Instance().m_dSalaryBonus = MBUtil.GetbankPriceMoney();

		//명령권
		byte bySuperKeyPlayerOrder = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		MBGamePlayManager.Instance().e_ChessManCurrent = (MB_CHESSMAN)bySuperKeyPlayerOrder;



		//key saving Module
		MBGamePlayManager.Instance().m_reconnectStruct.m_byRemainTurn = (byte)nRemainTurn;
		MBGamePlayManager.Instance().m_reconnectStruct.m_eOrder = (MB_CHESSMAN)bySuperKeyPlayerOrder;
		// The fever gauge is always read and applied only in speed mode when the fever object
		// exists.
		int nfeverGauge = MBUtil.GetInt32(obj_Packet.byte_Body, ref _nStreamIndex);

		Debug.Log(string.Format("재접속 시 피버게이지 정보: {0}",nfeverGauge));
		
		if (MBGlobal.Instance().IsSpeed && MBGamePlayManager.Instance().obj_GameDiceFever != null)
		{
			MBGamePlayManager.Instance().obj_GameDiceFever.SetFeverGauge(MBChessManManager.Instance().GetLocalUser().e_Order, eFEVER_GAUGE.FEVERGAUGE_INIT, 0, 0, nfeverGauge);
		}

		// When the mission byte is 1, ConMissionOrder becomes the roller read above. Otherwise it
		// becomes NULL.
		bool bMissionCon = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex) == 1;
		
		MBGamePlayManager.Instance().IsMissionCon = bMissionCon;
		if (MBGamePlayManager.Instance().IsMissionCon)
		{
			MBGamePlayManager.Instance().ConMissionOrder = a_eOrder;
		}
		else
		{
			MBGamePlayManager.Instance().ConMissionOrder = MB_CHESSMAN.NULL;
		}

		// 은행에 돈이 1원 이상 있음 이펙트 생성.
		int nBankMoneyFlag = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		if (nBankMoneyFlag == 1)
		{
			MBLandManager.Instance().BankOrder = eBuildingOwner;
		}

		// 공항 정보
		int nAirPortOwner = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		// A byte of 255 leaves AirPortOrder as it was. The owner type after it is stored every
		// time.
		if (nAirPortOwner != 255)
		{
			MBLandManager.Instance().AirPortOrder = (MB_CHESSMAN)nAirPortOwner;
		}


		int nAirPortOwnerType = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

        MBLandManager.Instance().nAirPortOwnerType = nAirPortOwnerType;

		// 세금 Order
		int nTaxOrder = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
		// A tax byte of 255 leaves TaxOrder unchanged.
		if (nTaxOrder != 255)
		{
			MBLandManager.Instance().TaxOrder = (MB_CHESSMAN)nTaxOrder;
		}

		// 올림픽 Order
		int nOlympicNation = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

		#region 올림픽 소유권 
		// 소유권을 가지고 있다면 우선 권한을 준다.
		if (a_eOrder != MB_CHESSMAN.NULL && a_eOrder != (MB_CHESSMAN)255)
		{
			List<MBLand> Llands2 = MBLandManager.Instance().GetLandList();
			int i_Ollimpic = 0;
			// The search finds the land with n_Id 16. If none matches, index 0 is used.
			for (int i = 0; i < Llands2.Count; i++)
			{
				if (Llands2[i].n_Id == 16)
				{
					i_Ollimpic = i;
					break;
				}
			}

			// Unlike ReGameStart, this branch has no comparison with the current land owner, so
			// the takeover animation plays whenever the land entry is non-null.
			if (Llands2[i_Ollimpic] != null)
			{
				MBGamePlayManager.Instance().bDirectConAni = true;
				MBGamePlayManager.Instance().PlayConAni(currentOrderChessman);
				MBLandManager.Instance().SetOlympicOwner(currentOrderChessman.e_Order);
			}
		}
		#endregion
    }

    /// <summary>
    /// Sends the bonus-reward request with an empty body.
    /// </summary>
    public static void SendGameBonusReward()
    {
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.GAME_BONUS_REWARD);
    }

    /// <summary>
    /// Sends the player's chosen bonus reward. The body is five bytes: a type byte and an int id.
    /// Card and chance-building rewards send type 1 with the card id, and all other rewards send
    /// type 2 with nDataID. The reward is kept in m_curGameResultReward so
    /// SendGameBonusRewardExpand can read it later.
    /// </summary>
    public static void SendSelectGameBonusReward(GameResultReward resultReward)
    {
        if (resultReward == null)
            return;

        MBPopupManager.Instance().m_curGameResultReward = resultReward;

        // The buffer is 1 + 4 = 5 bytes. Both branches write the type at offset 0 and the id at
        // offset 1.
        byte[] byte_temp = new byte[sizeof(byte) + sizeof(int)];

        byte byType = 1;

        if (resultReward.emType == MB_REWARD_TYPE.LUXURY_CARD ||
            resultReward.emType == MB_REWARD_TYPE.NORMAL_CARD ||
            resultReward.emType == MB_REWARD_TYPE.CHANCE_BUILDING)
        {
            //1 이면 카드 동전 2이면 채굴 또는 다이아몬드
            byType = 1;
            MBUtil.WriteData(ref byte_temp, 0, byType);
            MBUtil.WriteData(ref byte_temp, sizeof(byte), resultReward.infoCard.GetCard().m_nId);
        }
        else
        {
            byType = 2;
            MBUtil.WriteData(ref byte_temp, 0, byType);
            MBUtil.WriteData(ref byte_temp, sizeof(byte), resultReward.nDataID);
        }
        

        // The waiting indicator is pushed after the send, so the screen stays blocked until the
        // reply arrives.
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.GAME_SELECT_BONUS_REWARD, byte_temp);

        // 선택 보상 전송. 끝날 때 까지 로비로 돌아갈 수 없음
        MBGlobal.Instance().m_MainFrame.PushWaiting();
    }

    /// <summary>
    /// Requests the expanded bonus reward for the reward stored by SendSelectGameBonusReward. It
    /// returns without sending if none is stored. A stored nDataID of 30004 sends type 3, and any
    /// other id sends type 1.
    /// </summary>
    public static void SendGameBonusRewardExpand()
    {
        if (MBPopupManager.Instance().m_curGameResultReward == null)
            return;

        byte[] byte_temp = new byte[sizeof(byte)];

        byte byType = 0;

        if (MBPopupManager.Instance().m_curGameResultReward.nDataID == 30004)
        {
            byType = 3;
        }
        else
        {
            byType = 1;
        }

        MBUtil.WriteData(ref byte_temp, 0, byType);

        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.GAME_SELECT_BONUS_REWARD_EXPAND, byte_temp);
    }
    
    /// <summary>
    /// Sends the add-ticket request with an empty body.
    /// </summary>
    public static void SendGameBonusRewardAddTicket()
    {
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.GAME_SELECT_ADD_TICKET_CYCLE);
    }

    /// <summary>
    /// Reads one byte from the reply and opens the add-ticket popup. Only a value of 1 counts as a
    /// ticket added.
    /// </summary>
    public static void RecvGameBonusRewardAddTicket(MBTcpPacket obj_Packet)
    {
        if (obj_Packet == null)
            return;

        int nStreamIndex = 0;

        byte byIsAdded = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nStreamIndex);

        MBPopupManager.Instance().AddPopup_AddTicket(byIsAdded == 1);
    }


	/// <summary>
	/// Sends a shop purchase. The body is an is-buy byte, an int item id, a price-type byte and a
	/// friend-count byte, then a fixed-size UID field and a fixed-size name field for each friend.
	/// With no friends the buffer is 1 + 4 + 1 + 1 = 7 bytes, and each friend adds
	/// NETWORK_UID_LENGTH + NETWORK_UERNAME_LENGTH bytes.
	/// </summary>
	public static void SendRoomBuyItem(int nItemID, MB_SHOP_TYPE_PRICE ePriceType, List<MBFriendInfo> listFriend = null, bool bIsBuy = false )
	{
		byte byIsBuy = (byte)(bIsBuy == true ? 1 : 0);

		int nFriendCount = 0;
		if(listFriend != null)
		{
			nFriendCount = listFriend.Count;
		}

		byte[] byte_temp = new byte[sizeof(byte) + sizeof(uint) + sizeof(byte) + sizeof(byte)
			+ nFriendCount * (MBConst.NETWORK_UID_LENGTH + MBConst.NETWORK_UERNAME_LENGTH)];
        
		int nStreamIndex =0;

		nStreamIndex += MBUtil.WriteData( ref byte_temp, nStreamIndex, byIsBuy) ;
		// nItemID is written as an int, which fills the sizeof(uint) slot reserved for it.
		nStreamIndex += MBUtil.WriteData( ref byte_temp, nStreamIndex, nItemID);
		nStreamIndex += MBUtil.WriteData( ref byte_temp, nStreamIndex, (byte)ePriceType);

		if(listFriend != null)
		{
			// The count is cast to byte, so it matches only while the list holds 255 friends or
			// fewer.
			nStreamIndex += MBUtil.WriteData( ref byte_temp, nStreamIndex, (byte)listFriend.Count);

			foreach(MBFriendInfo friend in listFriend)
			{
				// The return value of WriteData is ignored here. The index moves by the fixed
				// field length instead, so each UID and name fills exactly its reserved slot no
				// matter how long the string is.
				MBUtil.WriteData( ref byte_temp, nStreamIndex, friend.socialInfo.UserID );
				nStreamIndex += MBConst.NETWORK_UID_LENGTH;

				MBUtil.WriteData( ref byte_temp, nStreamIndex, friend.socialInfo.NickName );
				nStreamIndex += MBConst.NETWORK_UERNAME_LENGTH;

				//차단 리스트 기록
				SocialExtension.Instance.m_SocialLogInfo.AddExpireInfo(friend.socialInfo.UserID, friend.socialInfo.NickName);
            }
        }
        else
        {
			// A null list writes a friend count of 0. An empty list also writes 0, through the
			// branch above.
			nStreamIndex += MBUtil.WriteData( ref byte_temp, nStreamIndex, (byte)0);
        }

        MBNetworkTcpManager.Instance().Send( MB_TCP_MSG_TYPE.GAME_SHOP_BUY, byte_temp);
    }

    /// <summary>
    /// Sends the repurchase request with an empty body.
    /// </summary>
    public static void SendRoomItemRepurchase()
    {
        MBNetworkTcpManager.Instance().Send( MB_TCP_MSG_TYPE.GAME_SHOP_REPURCHASE);
    }

    public static void SendGameDestroy()
    {
        //기본상태로 변경되기 전 콜
        MBNetworkTcpManager.Instance().Send( MB_TCP_MSG_TYPE.GAME_DESTROY);
    }

    /// <summary>
    ///  채팅 AI 서버 RD 작업 요청
    /// </summary>
    public static void SendAIChat()
    {
        // The AI chat request is sent only while the AI_CHATTING_ONOFF constant is true.
        if (MBConst.AI_CHATTING_ONOFF)
        {
            MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.AI_CHAT);
        }
    }

    /// <summary>
    ///  채팅 Round Key 요청
    /// </summary>
    public static void SendGetRoundKey()
    {
        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.GAME_CHAT_ROUND_KEY);
    }



    /// <summary>
    /// Sends the open-room setting as a one-byte body that is always 0.
    /// </summary>
    public static void SendChangeRoomOpenState()
    {
        byte[] byte_temp = new byte[sizeof(byte)];

        byte_temp[0] = 0;

        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.OPEN_ROOM_SET, byte_temp);
    }

    /// <summary>
    /// Sends a friend invite. The body is a fixed-length UID field followed by a slot byte and a
    /// recommend byte. Because of the byte casts, values above 255 wrap; for example, a slot of 256
    /// is sent as 0.
    /// </summary>
    public static void SendInviteFriend(String strUID, int slotNum, int recommend)
    {
        byte[] byte_temp = new byte[MBConst.NETWORK_UID_LENGTH + 2];

        int nStreamIndex = 0;

        // A null or empty UID is replaced with an empty string, so the fixed UID field is still
        // written.
        if (String.IsNullOrEmpty(strUID) == true)
        {
            strUID = String.Empty;
        }

        MBUtil.WriteData( ref byte_temp, nStreamIndex, strUID);
        nStreamIndex += MBConst.NETWORK_UID_LENGTH;

        nStreamIndex += MBUtil.WriteData(ref byte_temp, nStreamIndex, (byte)slotNum);
        MBUtil.WriteData(ref byte_temp, nStreamIndex, (byte)recommend);

        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.INVITE_FRIEND, byte_temp);
    }

    public static void ReceiveForceJoin(MBTcpPacket obj_Packet)
    {
        int _nStreamIndex = 0;

        // The room index is read but not used. Only the force-matching flag decides what happens
        // next.
        int _nRoomIndex = MBUtil.GetInt32(obj_Packet.byte_Body, ref _nStreamIndex);
        bool bForceMatchingStart = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex) == 1;

        if (bForceMatchingStart == true)
        {
            MBChessManRoomInfo MyRoomInfo = MBChessManManager.Instance().GetMyRoomInfo();

            //Scene12Sendstate에서 쓰기 위해 색과 문구 변경.
            //TeamMachingTxtChange.cs 참고.
            Scene012WaitRoom Scene12 = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
            // The matching color is changed only when the current scene is the wait room, using
            // the team type from this client's room info.
            if (Scene12 != null)
            {
                Scene12.MatchingColorChange(MyRoomInfo.e_TeamType);
            }
        }
    }

    public static void ReceiveTimeOut(MBTcpPacket obj_Packet)
    {
        int _nStreamIndex = 0;

        int _nRemainTime = MBUtil.GetInt32(obj_Packet.byte_Body, ref _nStreamIndex);
        Debug.Log1("nRemainTime" + _nRemainTime);

        Scene012WaitRoom Scene12 = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
        // Remaining-time values of -1 or lower are ignored, and the time is applied only while the
        // wait room is the current scene.
        if (Scene12 != null && _nRemainTime > -1)
        {
            Scene12.SetRemainTime(_nRemainTime);
        }
    }

    /// <summary>
    /// Coroutine that applies a buff item to a piece once the piece and its user info exist. It
    /// polls every 0.1 seconds. On the 51st pass nCount exceeds 50, the flag is set, and the loop
    /// waits once more and checks before exiting, so it runs at most 51 waits, about 5.1 seconds.
    /// If nothing is found by then, no item is set. On reconnect, item 9 skips the polling and
    /// reserves a prison exit at once.
    /// </summary>
    public static IEnumerator CheckCompleteChessman(MB_CHESSMAN eOrder, int buffItem, bool bReconnect)
    {
        Debug.Log1("bReconnect : " + bReconnect);
        if (bReconnect)
        {
            if(buffItem != 9)
            {
                bool bCompleteChessman = false;
                int nCount = 0;
                while(bCompleteChessman == false)
                {
                    nCount++;

                    if (nCount > 50)
                    {
                        bCompleteChessman = true;
                    }

                    //0.1초마다 검사
                    yield return new WaitForSeconds(0.1f);

                    MBChessMan chessman = MBChessManManager.Instance().GetChessManByOrder(eOrder);

                    if (chessman != null && chessman.obj_UserInfo != null)
                    {
                        bCompleteChessman = true;
                        chessman.obj_UserInfo.SetRandomItem(buffItem);
                    }
                }
            }
            else
            {
                // The reconnect case for item 9 reads the piece and its user info right away,
                // without the existence check used in the polling branches.
                MBChessMan chessman = MBChessManManager.Instance().GetChessManByOrder(eOrder);
                
                chessman.obj_UserInfo.SetPrisonExitReserve(true, 9);
            }
        }
        else
        {
            bool bCompleteChessman = false;
            int nCount = 0;
            while(bCompleteChessman == false)
            {
                nCount++;

                if (nCount > 50)
                {
                    bCompleteChessman = true;
                }

                //0.1초마다 검사
                yield return new WaitForSeconds(0.1f);

                MBChessMan chessman = MBChessManManager.Instance().GetChessManByOrder(eOrder);

                if (chessman != null && chessman.obj_UserInfo != null)
                {
                    bCompleteChessman = true;
                    chessman.obj_UserInfo.SetRandomItem(buffItem);
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// Reads buff items for each character. Each record is three bytes: order, buff item and fever
    /// gauge. A reconnect flag follows all the records. Records are collected first so the flag is
    /// known before any coroutine starts.
    /// </summary>
    public static void ReceiveRoomItemBuff(MBTcpPacket obj_Packet)
    {
        int _nStreamIndex = 0;

        //캐릭터 몇명
        int byCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

        List<MB_CHESSMAN> listPortraitOrder = new List<MB_CHESSMAN>();
        List<int> listItemID = new List<int>();

        int nFeverGauge = 0;

        //캐릭터
        for (int i = 0; i < byCount; i++)
        {
            //캐릭터 오더
            MB_CHESSMAN eOrder = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

            //버프 아이템 so
            int buffItemSo = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

            //피버 게이지
            int curFeverGauge = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

            listPortraitOrder.Add(eOrder);
            listItemID.Add(buffItemSo);

            // nFeverGauge keeps the last non-zero gauge among the records.
            if (curFeverGauge != 0)
            {
                nFeverGauge = curFeverGauge;
            }
        }
        
        bool bReconnect = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex) == 1;
        
        for (int i = 0; i < listPortraitOrder.Count; i++)
        {
            MB_CHESSMAN eOrder = listPortraitOrder[i];
            int buffItem = listItemID[i];

            // A buff item of 0 starts no coroutine. Every other item is applied through
            // CheckCompleteChessman on the main frame.
            if (buffItem != 0)
            {
                MBGlobal.Instance().m_MainFrame.StartCoroutine(CheckCompleteChessman(eOrder, buffItem, bReconnect));
            }
        }
    }

    /// <summary>
    /// Updates the bAI flag of each room entry whose order matches the sent order. Nothing is read
    /// when the room info list is null. Only a byte of 1 marks the entry as AI.
    /// </summary>
    public static void ReceiveUserIsAi(MBTcpPacket obj_Packet)
    {
        if (MBChessManManager.Instance().l_ChessManRoomInfo != null)
        {
            int _nStreamIndex = 0;

            // 누가?
            byte UserOrder = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);
            // Ai인가? AI이면 1, 아니면 0
            byte UserisAIOrNot = MBUtil.GetUInt8(obj_Packet.byte_Body, ref _nStreamIndex);

            bool _isAI;

            if (UserisAIOrNot == 1)
            {
                _isAI = true;
            }
            else
            {
                _isAI = false;
            }
            for (int i = 0; i < MBChessManManager.Instance().l_ChessManRoomInfo.Count; i++)
            {
                if ((MB_CHESSMAN)UserOrder == MBChessManManager.Instance().l_ChessManRoomInfo[i].eOrder)
                {
                    MBChessManManager.Instance().l_ChessManRoomInfo[i].bAI = _isAI;

                    //누군가 재접속해서...채팅OnOff정보를 보내준다.
                    if(UserisAIOrNot == 0)
                    {
                        Debug.Log("### 누군가 재접속함. 그래서 채팅ON,OFF 정보 에코로 전송.");
                        SendChatOnOff(MBChessManManager.Instance().l_ChessManRoomInfo[i].str_uid, MBUserInfo.Instance.IsMyChattingOnOff);
                    }
                }
            }
        }
    }

    #region 초대
    /// <summary>
    /// Sends an accept (1) with the room index as an INVITE_RESPOND message, the same five-byte
    /// layout as SendInviteRespond.
    /// </summary>
    public static void SendForceTeamMatching(int nRoomIndex)
    {
        byte[] byte_temp = new byte[sizeof(byte) + sizeof(int)];
        int nStreamIndex = 0;

        nStreamIndex += MBUtil.WriteData(ref byte_temp, nStreamIndex, (byte)1);
        nStreamIndex += MBUtil.WriteData(ref byte_temp, nStreamIndex, nRoomIndex);

        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.INVITE_RESPOND, byte_temp);
    }

    /// <summary>
    /// Sends the invite answer as a byte, 1 for accept and 0 for decline, followed by the int room
    /// index, five bytes in total.
    /// </summary>
    public static void SendInviteRespond(bool bOK, int nRoomIndex)
    {
        byte[] byte_temp = new byte[sizeof(byte) + sizeof(int)];
        int nStreamIndex = 0;

        if (bOK == true)
        {
            nStreamIndex += MBUtil.WriteData(ref byte_temp, nStreamIndex, (byte)1);
        }
        else
        {
            nStreamIndex += MBUtil.WriteData(ref byte_temp, nStreamIndex, (byte)0);
        }

        nStreamIndex += MBUtil.WriteData(ref byte_temp, nStreamIndex, nRoomIndex);

        MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.INVITE_RESPOND, byte_temp);
    }

    // 초대받은 친구가 응답한 결과를 대기실에서 받는다.
    public static void RecvInviteRequest(MBTcpPacket obj_Packet)
    {
        // Acts only while the current scene is the wait room. A null packet is treated as 0, so
        // the scene receives false.
        if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
        {
            //응답 받았으니... 이미지염
            byte inviteOK = 0;
            if (obj_Packet != null)
            {
                int nStreamIndex = 0;

                inviteOK = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nStreamIndex);
            }

            Scene012WaitRoom scene = MBUtil.GetScene012WaitRoom();
            if(scene != null)
            {
                scene.RecvInviteRequest(inviteOK == 0 ? false : true);
            }
        }
    }

    /// <summary>
    /// Works like RecvInviteRequest, but passes the byte to the wait room's cancel handler. A null
    /// packet or a 0 byte gives false.
    /// </summary>
    public static void RecvInviteCancel(MBTcpPacket obj_Packet)
    {
        if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
        {
            //응답 받았으니... 이미지염
            byte inviteOK = 0;
            if (obj_Packet != null)
            {
                int nStreamIndex = 0;

                inviteOK = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nStreamIndex);
            }

            Scene012WaitRoom scene = MBUtil.GetScene012WaitRoom();
            if (scene != null)
            {
                scene.RecvInviteCancel(inviteOK == 0 ? false : true);
            }
        }
    }
    #endregion
}
