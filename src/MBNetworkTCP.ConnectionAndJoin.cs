/*
 * Handles the TCP replies for connecting to the game server, pings, errors, joining and leaving a
 * room, and resuming a last play, each as a static handler that takes a received packet. Handlers
 * read the packet body field by field through a position counter that the MBUtil readers move
 * forward, so the reads must stay in the server's field order. Results go into shared singletons
 * (MBGlobal, MBGamePlayManager, MBNetworkTcpManager, the scene manager), and the handlers react by
 * changing scenes, pushing popups or sending follow-up requests. ReceiveComConnect branches on
 * whether a game is being resumed, and its resume branch ends by sending SendLastPlay, whose reply
 * ReceiveLastPlay handles.
 */
using UnityEngine;
using System;

public partial class MBNetworkTCP
{
    /// <summary>
    /// Both branches read the same body layout: server user id, fixed-length uid, normal channel
    /// list, server version, speed channel list, move speed and popup flag. Only the first branch
    /// also reads the two max-multiplier bytes at the end. The first branch handles a fresh connect
    /// and finishes the connect state. The ReGameStart branch handles a resumed game: it resets the
    /// reconnect counters first and then asks for the last play.
    /// </summary>
    public static void ReceiveComConnect( MBTcpPacket obj_Packet )
    {
        if (!MBGlobal.Instance().ReGameStart)
        {
            if (!MBGlobal.Instance().IsCompetition)
            {
                // Outside competition the wait room is told the socket is up; the cast gives null
                // when another scene is current, and then nothing is told.
                Scene012WaitRoom waitRoom = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
                if (waitRoom != null)
                {
                    waitRoom.SetTcpConnect(true);
                }
            }

            MBGlobal.Instance().AddScreenlog("If ReceiveComConnect");
            // The state is switched before the null check, so a null packet still leaves the game
            // in NETWORK_WAIT but skips all the parsing below.
            MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.NETWORK_WAIT, MB_GAME_ACTION.NONE);

            if (obj_Packet == null)
                return;

            // itmpPos is the read cursor shared by every MBUtil reader call below; each call
            // returns one field and moves the cursor past it.
            int itmpPos = 0;
            int tmpServerUserID = 0;

            //* user server id
            tmpServerUserID = MBUtil.GetInt32(obj_Packet.byte_Body, ref itmpPos);

            //* uid
            string tmpUID = MBUtil.GetString(obj_Packet.byte_Body, ref itmpPos, (int)MBConst.NETWORK_UID_LENGTH);

            //* offline money channel inform
            MBGamePlayManager.Instance().ResetOpenChannel();
            // A one-byte count comes before the list, so at most 255 channels follow; each entry
            // is one byte, stored by its list index after ResetOpenChannel has emptied the
            // previous list.
            int nOpenChannelCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos);
            for (int i = 0; i < nOpenChannelCount; i++)
            {
                byte OpenChannel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos);
                MBGamePlayManager.Instance().AddOpenGameMoneyChannel(i, OpenChannel);
            }

            //* Server version
            int Serverversion = MBUtil.GetInt32(obj_Packet.byte_Body, ref itmpPos);

            // The version is stored globally and compared against two thresholds to set feature
            // flags; a version at or above the higher threshold sets both flags true.
            MBUtil.RoomSerVersion = Serverversion;
            MBUtil.AddNewFucntion = (Serverversion >= 180309) ? true : false;
            MBGlobal.Instance().ISNewRule = (Serverversion >= 180626) ? true : false;
            //* offline money channel inform (speed)
            MBGamePlayManager.Instance().ResetOpenChannel_Speed();
            // The same count variable is reused for the speed channel list, which comes right
            // after the version field.
            nOpenChannelCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos);
            for (int i = 0; i < nOpenChannelCount; i++)
            {
                byte OpenChannel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos);
                MBGamePlayManager.Instance().AddOpenGameMoneyChannel_Speed(i, OpenChannel);
            }

            // Move speed arrives as an integer in hundredths: 150 becomes 1.5f and 0 stays 0. The
            // popup flag is true only for the byte value 1; any other byte reads as false.
            int nOriMoveSpeed = MBUtil.GetInt32(obj_Packet.byte_Body, ref itmpPos);
            bool bOriPopupSpeed = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos) == 1;

            Debug.Log1("nOriMoveSpeed" + nOriMoveSpeed);
            Debug.Log1("bOriPopupSpeed" + bOriPopupSpeed);


            if (nOriMoveSpeed == 0)
                MBGlobal.Instance().fCharMoveSpeed = 0;
            else
                MBGlobal.Instance().fCharMoveSpeed = (float)nOriMoveSpeed / 100;

            MBGlobal.Instance().bSkipDelayPopup = bOriPopupSpeed;

            // A channel level already above zero is kept. Only a level of zero or less is replaced
            // with the top open channel from the list that matches the current mode, so that list
            // has to be filled first.
            if (MBGlobal.Instance().IsSpeed)
            {
                if (MBGamePlayManager.Instance().OpenChannelLevel <= 0)
                    MBGamePlayManager.Instance().OpenChannelLevel = MBGamePlayManager.Instance().GetTopOpenChannel_Speed();
            }
            else
            {
                if (MBGamePlayManager.Instance().OpenChannelLevel <= 0)
                    MBGamePlayManager.Instance().OpenChannelLevel = MBGamePlayManager.Instance().GetTopOpenChannel();

            }


            // These two bytes are read only in this branch; the resume branch stops reading after
            // the popup flag.
            int MaxMultyRevisit = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos);
            int MaxMultyOlympic = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos);

            MBGlobal.Instance().MaxMultyOlympic = MaxMultyOlympic;
            MBGlobal.Instance().MaxMultyRevisit = MaxMultyRevisit;

            // A uid mismatch is only logged; the connect goes on and the server id is stored
            // anyway.
            if (!tmpUID.Equals(MBUserInfo.Instance.strUID))
            {
                MBUtil.LogError("Invalid UID : " + tmpUID + " :: " + MBUserInfo.Instance.strUID);
            }

            //* 번호 저장
            SetUserServerID(tmpServerUserID);

            // The play manager is re-initialised after the channel lists and speed values are
            // stored. Both connect states are set to complete before the socket is marked
            // connected.
            MBGamePlayManager.Instance().InitGamePlayManger();

            MBGlobal.Instance().SetDirectConnectState(DirectConnectState.COMPLETE_CONNECT);
            MBNetworkTcpManager.Instance().SetServerChangeState(ServerChangeState.COMPLETE_CONNECT);

            if (MBTutorialManager.Instance().IsPraticeTutorial)
            {
                MBTutorialManager.Instance().SetPracticeConnectState(PRATICE_CONNECT.CONNECT);
            }

            MBNetworkTcpManager.Instance().SetConnect(true);

            //경쟁전일경우 바로 방에 참여
            if (MBGlobal.Instance().IsCompetition)
            {
                // In competition there is no wait room, so the room is joined right away as a
                // single player on the normal channel, with the seat count the competition room server was asked for.
                MBGamePlayManager.Instance().n_ChessManNumber = (int)Scene011MakeRoom.TYPE_PLAYER.TWO;
                MBNetworkTCP.SendJoinRoom(MBGamePlayManager.Instance().n_ChessManNumber, MB_TYPE_PLAY.SINGLE, false, MB_TYPE_CHANNEL.NORMAL, false);
            }
        }
        else
        {
            MBGlobal.Instance().AddScreenlog("else ReceiveComConnect");
            // When resuming, the socket is marked connected and the reconnect flag, retry count
            // and reconnect timer of the game scene are reset before any packet data is read, so
            // these resets happen even for a null packet.
            MBNetworkTcpManager.Instance().SetConnect(true);
            MBGlobal.Instance().m_bReConnecting = false;
            MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.NETWORK_WAIT, MB_GAME_ACTION.NONE);
            MBGamePlayManager.Instance().m_SceneGame.nConnectTyCnt = 0;
            MBGamePlayManager.Instance().m_SceneGame.InitReconnectTIme();

            if (obj_Packet == null)
                return;

            int itmpPos = 0;
            int tmpServerUserID = 0;

            //* user server id
            tmpServerUserID = MBUtil.GetInt32(obj_Packet.byte_Body, ref itmpPos);

            //* uid
            string tmpUID = MBUtil.GetString(obj_Packet.byte_Body, ref itmpPos, (int)MBConst.NETWORK_UID_LENGTH);

			//* offline money channel inform
			MBGamePlayManager.Instance().ResetOpenChannel();
			int nOpenChannelCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos);
			for (int i = 0; i < nOpenChannelCount; i++)
			{
				byte OpenChannel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos);
				MBGamePlayManager.Instance().AddOpenGameMoneyChannel(i, OpenChannel);
			}

            // Unlike the first branch, the version is not stored in RoomSerVersion here; only the
            // two feature flags are updated.
            int Serverversion = MBUtil.GetInt32(obj_Packet.byte_Body, ref itmpPos);

            MBUtil.AddNewFucntion = (Serverversion >= 180309) ? true : false;
            MBGlobal.Instance().ISNewRule = (Serverversion >= 180626) ? true : false;
            //* offline money channel inform (speed)
            MBGamePlayManager.Instance().ResetOpenChannel_Speed();
            nOpenChannelCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos);
            for (int i = 0; i < nOpenChannelCount; i++)
            {
                byte OpenChannel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos);
                MBGamePlayManager.Instance().AddOpenGameMoneyChannel_Speed(i, OpenChannel);
            }

            // Same hundredths conversion and byte-equals-1 flag rule as in the fresh-connect
            // branch.
            int nOriMoveSpeed = MBUtil.GetInt32(obj_Packet.byte_Body, ref itmpPos);
            bool bOriPopupSpeed = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos) == 1;

            if (nOriMoveSpeed == 0)
                MBGlobal.Instance().fCharMoveSpeed = 0;
            else
                MBGlobal.Instance().fCharMoveSpeed = (float)nOriMoveSpeed / 100;

            MBGlobal.Instance().bSkipDelayPopup = bOriPopupSpeed;

            if (MBGlobal.Instance().IsSpeed)
            {
                if (MBGamePlayManager.Instance().OpenChannelLevel <= 0)
                    MBGamePlayManager.Instance().OpenChannelLevel = MBGamePlayManager.Instance().GetTopOpenChannel_Speed();
            }
            else
            {
                if (MBGamePlayManager.Instance().OpenChannelLevel <= 0)
                    MBGamePlayManager.Instance().OpenChannelLevel = MBGamePlayManager.Instance().GetTopOpenChannel();
            }

            if (!tmpUID.Equals(MBUserInfo.Instance.strUID))
            {
                MBUtil.LogError("Invalid UID : " + tmpUID + " :: " + MBUserInfo.Instance.strUID);
            }

            //* 번호 저장
            SetUserServerID(tmpServerUserID);

            // Instead of completing the connect, the state moves to waiting for a room join, and
            // SendLastPlay asks the server for the unfinished game; ReceiveLastPlay handles the
            // answer.
            MBGlobal.Instance().SetDirectConnectState(DirectConnectState.WAITING_JOIN_ROOM);
            SendLastPlay();
        }
    }

    public static void ReceivePing(MBTcpPacket obj_Packet)
	{
        // A ping reply clears the ping-disconnected flag, sets the ping send time to -100 and
        // zeroes the receive error count held by the TCP manager.
        MBNetworkTcpManager.Instance().m_blnPingDisconnected	= false;
        MBNetworkTcpManager.Instance().m_longPingSendedTime	= -100;
		MBNetworkTcpManager.Instance().m_ReceiveErrorCnt		= 0;
	}

    /// <summary>
    /// Disconnect packets are accepted and ignored.
    /// </summary>
    public static void ReceiveDisconnect(MBTcpPacket obj_Packet)
	{
	}

	/// <summary>
	/// The first body byte is the error code, and the codes are checked in a fixed order. 134 is
	/// handled even when not connected. After it, nothing runs unless the socket is connected. Then
	/// 128, 132 and the three codes 49, 51 and 129 each return early. Any other code marks the
	/// server change as ERROR and shows a popup that depends on the current scene.
	/// </summary>
	public static void ReceiveError(MBTcpPacket obj_Packet)
	{
		int pos = 0;
		byte code = MBUtil.GetUInt8(obj_Packet.byte_Body, ref pos);

		Debug.Log("### COMM_ERROR: byCode:" + code.ToString());

		// For code 134 the socket is torn down, the competition scene is told if it is current,
		// and a one-button error popup is shown; this returns before the connected check.
		if(code == (byte)134)
		{
			// 30초 타임아웃엔 소켓 끊어주고, 다시 접속 할 수 있도록
			MBNetworkTcpManager.Instance().Init();
			MBNetworkTcpManager.Instance().Disconnect();

			if(MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._030_COMPETITION)
			{
				Scene030Competition scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene030Competition;
				if(scene != null)
				{
					scene.RecvTCP_Error();
				}
			}


			//30초타임아웃-팝업
			MBUIStateManager.Instance.PushPopupBasic1Btn(string.Empty, MBText.popup_error_tcp_No_progress_time,
				MBText.button_Confirm, 2, 34, false, true, false);


			return;
		}        

		// 접속해 있는 상태가 아니면 리턴
        if (!MBNetworkTcpManager.Instance().IsConnected())
			return;
			
        //* 오목물리곡면 실행중 OR 배팅아레나 실행중에 (본인이) 서버가 변경되면 발생되는 에러
		if (code == 128)
	    {
		    // Only in the wait room are the pending connect, join and exit time checks dropped and
		    // back touch disabled; in every scene the socket is reset and
		    // RecvInviteFailedNotify(4) is called.
		    if(MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
		    {
				MBNetworkTcpManager.Instance().RemoveTimeCheck(SendTimeCheckType.Comm_Connect);
				MBNetworkTcpManager.Instance().RemoveTimeCheck(SendTimeCheckType.Join_Room);
				MBNetworkTcpManager.Instance().RemoveTimeCheck(SendTimeCheckType.Exit_Room);
				
				//방장이 출두방에서 기본2채널 처리를 했을 때 에러발생하여 예외처리
				MBGlobal.Instance().m_MainFrame.SetBackTouch(false);
	    	}
		    
		    MBNetworkTcpManager.Instance().Init();
		    MBNetworkTcpManager.Instance().Disconnect();
		    RecvInviteFailedNotify(4);
		    return;
	    }
	    //*-------------------------------
	
	
        //* "채널 입장 불가 유저 머니가 최소 기준 머니를 넘지 못했습니다." 에러
		if( code == 132 )
		{
            if (MBNetworkTcpManager.Instance().IsConnected() &&
                MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
            {
                Scene012WaitRoom scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
                if (scene != null)
                {
                    //* 출두방
                    {
                        string message = MBText.error_popup_cant_join_money;
										 
						MBBasicBtn1Popup popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(
		                    MBText.make_room_invite, message, 2, 34, false, false, false);
		            
		            	// The confirm button sends an exit-room request only if, at the moment it
		            	// is pressed, the channel selection window is closed and the socket is
		            	// still connected, so pressing it after a disconnect sends nothing.
		            	popup.m_onBtn0 = delegate ()
		                {
		                    // 유저가 머니부족으로 클로즈가 되어진거라면 퇴장시켜준다
		                    if (!scene.IsOpenSelectChannel() && MBNetworkTcpManager.Instance().IsConnected())
		                        SendExitRoom();
		                };
                    }
                }
            }
			return;
		}
		//*------------------------------------

        if( code == 49 || code == 51 || code == 129 )          // INVALID_UID, INVALID_SERVER_ID, INVALID_PACKET
		{
			// These codes are logged and otherwise ignored, leaving the connection and the scene
			// as they are.
			Debug.LogWarning(string.Format("================= error : ({0})",code));
			return;
		}

        #pragma warning disable //　경고문을 표시하지 않도록한다.
		if( code == 128 )
		{
			Debug.LogWarning(string.Format("================= error : ({0})",code));
		}
		else
		{
			Debug.LogWarning(string.Format("================= error : ({0})",code));  
		}
        #pragma warning restore //　경고문을 표시하도록한다.
	
        // Every code that reaches this point, whatever the scene, marks the server change as
        // failed before any popup is chosen.
        MBNetworkTcpManager.Instance().SetServerChangeState(ServerChangeState.ERROR);


		#region 출두방
		if ( MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM )
        {
            // The default text appends the code: for example, code 7 gives the unknown-error text
            // followed by (7). Code 3 swaps in the no-room text instead.
            string message = string.Format("{0}({1})", MBText.unknown_error,code);

            if (code == 3)
            {
                message = MBText.popup_error_no_room;
            }
            else
            if (code == 128)
            {
                RecvInviteFailedNotify(4);

                MBNetworkTcpManager.Instance().RemoveTimeCheck(SendTimeCheckType.Comm_Connect);
                MBNetworkTcpManager.Instance().RemoveTimeCheck(SendTimeCheckType.Join_Room);
                MBNetworkTcpManager.Instance().RemoveTimeCheck(SendTimeCheckType.Exit_Room);

                //방장이 출두방에서 기본2채널 처리를 했을 때 에러발생하여 예외처리
                MBGlobal.Instance().m_MainFrame.SetBackTouch(false);

                return;
            }
            
            MBBasicBtn1Popup popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(
                string.Empty, message, 2, 34, false, false, false);

            // The socket teardown, the move to the main menu, the time-check removal and the
            // back-touch disable wait until the popup closes, so the wait room stays up while the
            // message is shown.
            popup.onClose = delegate()
            {
                MBNetworkTcpManager.Instance().Init();
                MBNetworkTcpManager.Instance().Disconnect();
                //* change main menu
                MBSceneManager.Instance().ChangeScene(MB_SCENE._010_MAIN_MENU, null);

                MBNetworkTcpManager.Instance().RemoveTimeCheck(SendTimeCheckType.Comm_Connect);
                MBNetworkTcpManager.Instance().RemoveTimeCheck(SendTimeCheckType.Join_Room);
                MBNetworkTcpManager.Instance().RemoveTimeCheck(SendTimeCheckType.Exit_Room);

                //방장이 출두방에서 기본2채널 처리를 했을 때 에러발생하여 예외처리
                MBGlobal.Instance().m_MainFrame.SetBackTouch(false);
            };
        }
        #endregion

		//* 메인 메뉴
		else
		if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU)
        {
			if (code == 128)
				RecvInviteFailedNotify(4);
		}
	}
		
	public static void ReceiveZombie(MBTcpPacket obj_Packet)
	{}

    //* Request -> Response for join room
	public static void ReceiveJoinRoom(MBTcpPacket obj_Packet)
	{
        // byCheckNum stays 0 when the body is missing, which sends control to the normal join path
        // below.
        byte byCheckNum = 0;
		
		//타임체크 객체에서 한판에 대해 대기시간 받아왔음
		if(obj_Packet != null && obj_Packet.byte_Body != null)
		{
			int pos = 0;
			// Body layout: owner ready wait, guest ready wait, a check byte, then a four-byte
			// estimated match time.
			byte byWaitForReadyTime_Owner = MBUtil.GetUInt8(obj_Packet.byte_Body, ref pos);
			byte byWaitForReadyTime = MBUtil.GetUInt8(obj_Packet.byte_Body, ref pos);
            
			byCheckNum = MBUtil.GetUInt8(obj_Packet.byte_Body, ref pos);
			
			// A check byte of 99 leaves IsCompetition unchanged; any other value sets it, and it
			// is true only for 1.
			if(byCheckNum != 99)
				MBGlobal.Instance().IsCompetition = byCheckNum == 1;

            int estimatedMatchTimeSeconds = MBUtil.GetInt32(obj_Packet.byte_Body, ref pos);

			Debug.Log(string.Format("### JoinRoom 특별정보 받아옴, 방장대기타임:{0} 게스트대기타임:{1}",byWaitForReadyTime_Owner,byWaitForReadyTime ));

			// For check value 1, the competition scene, if it is current, shows the estimated
			// wait, and the stored cheat payload is sent when cheating is on.
			if(byCheckNum == 1)
			{
				if(MBGlobal.Instance().IsCompetition && MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._030_COMPETITION)
				{
					Scene030Competition scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene030Competition;
					if(scene != null)
						scene.SetEstimatedTime(estimatedMatchTimeSeconds);
				}


				///// 치팅처리 ////
				if( MBGamePlayManager.Instance().IsCheatOn )
				{
					MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.REQ_GM_CIRCUMSTANCE, MBGlobal.Instance().cheatbyte_data);
				}
			}
			
			// The server wait times are used only when both are above zero; otherwise, and also
			// when the body is absent, both fall back to 30 seconds. Example: 20 and 0 give 30 for
			// both.
			if(byWaitForReadyTime_Owner > 0 && byWaitForReadyTime > 0)
			{
				Scene012WaitRoom.WAITFORREADYTIME_OWNER = System.Convert.ToSingle(byWaitForReadyTime_Owner);
				Scene012WaitRoom.WAITFORREADYTIME = System.Convert.ToSingle(byWaitForReadyTime);
			}
			else
			{
				Scene012WaitRoom.WAITFORREADYTIME_OWNER = 30f;
				Scene012WaitRoom.WAITFORREADYTIME = 30f;
			}
		}
		else
		{
			Scene012WaitRoom.WAITFORREADYTIME_OWNER = 30f;
			Scene012WaitRoom.WAITFORREADYTIME = 30f;
		}
		
		// The join time check is removed in every case, before the competition retry handling.
		MBNetworkTcpManager.Instance().RemoveTimeCheck(SendTimeCheckType.Join_Room);
				
		
		//경쟁전 일겨우 바로 JoinMem 을 받아오지 않습니다.
		if(byCheckNum == 99)
		{
			// CompetitonConnectCnt is not incremented here. Once it has reached 6, the count is
			// set back to 1, the socket is dropped and a matching-timeout popup is shown.
			// Otherwise the competition scene is asked to reconnect and try matching again.
			if(MBGlobal.Instance().CompetitonConnectCnt >= 6)
			{
				MBGlobal.Instance().CompetitonConnectCnt = 1;
				MBNetworkTcpManager.Instance().Init();
				MBNetworkTcpManager.Instance().Disconnect();
				MBUIStateManager.Instance.PushPopupBasic1BtnOk("타이틀",MBText.competition_matching_timeover,true);

				Scene030Competition scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene030Competition;
				if(scene != null)
					scene.SetTcpConnectView(false);
				//매칭 타임오버
				return;
			}
			else
			{
				Scene030Competition scene = MBSceneManager.Instance().GetCurrentSceneState() as Scene030Competition;
				if(scene != null)
					scene.SetReconnect();
		
				//재매칭 시도
			}
		}
		else
		{
			if(MBGlobal.Instance().IsCompetition)
			{
				// Any answer other than 99 counts as a joined room, and in competition that is
				// recorded in IsCompetitionJoinRoom.
				MBGlobal.Instance().IsCompetitionJoinRoom = true;
			}
			
			// The follow-up depends on the login path. Direct login only resets the card info. The
			// practice tutorial moves its connect state to MAKE_ROOM. The menu tutorial resets
			// cards and starts the tutorial. The default path resets cards and, outside
			// competition, drives the wait room.
			if (MBGlobal.Instance().IsDirectLogin)
            {
                //* 경쟁전 일 경우 배팅 팔레트를 초기화 시켜준다
                MBCardManager.Instance().InitUserCardInfo();
            }
            else
				if (MBTutorialManager.Instance().IsPraticeTutorial)
				{
					MBTutorialManager.Instance().SetPracticeConnectState(PRATICE_CONNECT.MAKE_ROOM);
				}
				else if (MBTutorialManager.Instance().IsMenuTutorial)
				{
					MBCardManager.Instance().InitUserCardInfo();
					MBTutorialManager.Instance().SetPracticeConnectState(PRATICE_CONNECT.DIRECT_GAME_START);
					MBTutorialManager.Instance().StartMenuTutorial();
				}
				else
				{
					MBCardManager.Instance().InitUserCardInfo();
			
					Debug.Log1("MBGlobal.Instance().IsCompetition" + MBGlobal.Instance().IsCompetition);            
					if (!MBGlobal.Instance().IsCompetition) // 경쟁전일 경우 Scene012WaitRoom이 존제하지 않기 때문 
					{
                        //* 출두방
                        Scene012WaitRoom scene012 = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
						
                        //* 007 main menu scene
                        if (scene012 == null)
                        {
                            //* 출두방
                            Scene012WaitRoom.OpenState = WAIT_ROOM_MODE.eWaitRoom;
                            // When the wait room is not the current scene it is opened in
                            // wait-room mode. When it is current, both of its modes take the same
                            // steps: close the loading popup, clear the room info, request room
                            // info, refresh the channel window and reset the chat data.
                            MBSceneManager.Instance().ChangeScene(MB_SCENE._012_WAIT_ROOM, null);
                        }
                        //* 012 wait room scene
                        else if (scene012.m_eState == WAIT_ROOM_MODE.eDirectGame)
                        {
                            MBGlobal.Instance().m_MainFrame.DisConnectLoadingPopup(true, FMINGAME_PACKET_ERROR.JOINROOM, ChangeEffect.Fade_Out);

                            scene012.ClearRoomInfo();

                            SendRoomInfo();

                            //* 채널 선택 창을 DirectMode로 갱신
                            scene012.OnWaitRoomMode(true);
                            scene012.TcpConnectInit();
                            MBGlobal.Instance().m_aiChatData.Init();
                        }
                        else if (scene012.m_eState == WAIT_ROOM_MODE.eWaitRoom)
                        {
                            MBGlobal.Instance().m_MainFrame.DisConnectLoadingPopup(true, FMINGAME_PACKET_ERROR.JOINROOM, ChangeEffect.Fade_Out);

                            scene012.ClearRoomInfo();

                            SendRoomInfo();

                            //* 채널 선택 창을 DirectMode로 갱신
                            scene012.OnWaitRoomMode(true);
                            scene012.TcpConnectInit();
                            MBGlobal.Instance().m_aiChatData.Init();
                        }
                    }
				}
		}
	}
	
	public static void ReceiveLastPlay(MBTcpPacket obj_Packet)
	{
        int itmpPos = 0;

        // The first byte says whether an unfinished game exists. The board size byte is read to
        // keep the cursor in step but is then replaced with 9, so only the exists flag decides the
        // branch.
        bool bRet = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos) == 1;	Debug.Log1("bExitst : " + bRet);
        byte byBoardSize = MBUtil.GetUInt8(obj_Packet.byte_Body, ref itmpPos);
		
        byBoardSize = 9;// 이 값은 무시한다.

        if (bRet == false || byBoardSize == 0)
        {
            // With no game to resume during a resume, the socket is dropped, the flag is cleared
            // and a game-end loading popup is shown. After 2 seconds the state is set to NULL, the
            // main menu opens, a ranking/friend sync is requested and the popup closes. Outside a
            // resume the socket is simply dropped.
            if (MBGlobal.Instance().ReGameStart)
            {
                MBNetworkTcpManager.Instance().Init();
                MBNetworkTcpManager.Instance().Disconnect();

                MBGlobal.Instance().ReGameStart = false;
                MBGlobal.Instance().m_MainFrame.DisConnectLoadingPopup(true, FMINGAME_PACKET_ERROR.GAME_END, ChangeEffect.None);

                MBGlobal.Instance().DelayFunc(2.0f
                    , delegate()
                    {
                        Debug.Log("# ChangeGame State - NULL (2)");
                        MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.NULL, MB_GAME_ACTION.NONE);

                        //* main menu
                        MBSceneManager.Instance().ChangeScene(MB_SCENE._010_MAIN_MENU, null);

                  		MBUserInfo.Instance.NeedToSynRankingFriend = 1;
                        MBGlobal.Instance().m_MainFrame.DisConnectLoadingPopup(false, FMINGAME_PACKET_ERROR.NULL, ChangeEffect.None);
                    }
                );
            }
            else
            {
                MBNetworkTcpManager.Instance().Init();
                MBNetworkTcpManager.Instance().Disconnect();
            }
		}
		else
		{
			// When a game exists, the board size written here is the fixed 9, not the byte sent by
			// the server.
			MBConst.BOARD_SIZE = byBoardSize;
		}


	    // Card info is reset at the end on every path, including after the delayed move to the
	    // menu has been scheduled.
	    MBCardManager.Instance().InitUserCardInfo();
	}

    //* Request -> Response
	public static void ReceiveExitRoom(MBTcpPacket obj_Packet)
	{
		// From the game or result scene, the socket is closed if still open and the scene stored
		// in m_eSceneMoveResultToOther is opened, or the main menu when none is stored; the stored
		// scene is then set back to NULL, so the next exit goes to the menu by default.
		if( MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._017_RESULT ||
			MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME)
		{
			if(MBNetworkTcpManager.Instance().IsConnected())
			{
				MBNetworkTcpManager.Instance().Init();
				MBNetworkTcpManager.Instance().Disconnect();
			}
			
			if(MBSceneManager.Instance().m_eSceneMoveResultToOther == MB_SCENE.NULL)
			{
				MBSceneManager.Instance().m_eSceneMoveResultToOther = MB_SCENE.NULL;
				MBSceneManager.Instance().ChangeScene(MB_SCENE._010_MAIN_MENU,null);
			}
			else
			{
				MBSceneManager.Instance().ChangeScene(MBSceneManager.Instance().m_eSceneMoveResultToOther,null);
				
				if(MBSceneManager.Instance().m_eSceneMoveResultToOther == MB_SCENE._021_CARD_DECK)
				{					
					// Moving to the card deck also starts loading the common UI as a coroutine on
					// the main frame.
					MBGlobal.Instance().m_MainFrame.StartCoroutine(MBCommonUIManager.LoadUI(null));
				}
				
				MBSceneManager.Instance().m_eSceneMoveResultToOther = MB_SCENE.NULL;
			}
		}
		else if( MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM ) 
		{
			// notify 보다 늦게 온 경우 para가 없으므로..
			float passTimeEnd = MBNetworkTcpManager.Instance().GetPassTime(SendTimeCheckType.Exit_Room);
			// The elapsed time has to be read before this removal, because the check it is
			// measured from is discarded here.
			MBNetworkTcpManager.Instance().RemoveTimeCheck(SendTimeCheckType.Exit_Room);
			// The exit reaction is held until at least 0.3 seconds have passed since the exit
			// request: after 0.1 s have elapsed the wait is 0.2 s, and after 0.5 s it is clamped
			// to 0.
			float exitMinWaitTime = 0.3f - passTimeEnd;
			exitMinWaitTime = (exitMinWaitTime < 0) ? 0 : exitMinWaitTime;			//* 음수면, 0으로 강제한다.

            // The wait room handles the exit only when PopScene returns false. Its RecvExitRoom
            // runs after the delay, and only when the channel window is closed.
            if( MBSceneManager.Instance().PopScene() == false )
            {
                Scene012WaitRoom waitRoom = MBUtil.GetScene012WaitRoom();
                //* 채널 선택창이 open 되었을때, 기본 2채널 유저가 로그 아웃 한 후, 방장이 점프업, 로그인 할 때, 골라 폭발 하는 현상이 있어 수정한다.
                if (!waitRoom.IsOpenSelectChannel())
                {
                    MBGlobal.Instance().DelayFunc(exitMinWaitTime, delegate()
                    {
                        waitRoom.RecvExitRoom();
                    });

                }
                float m_fDelayWaitTimeExit = 0;
                if(!waitRoom.IsOpenSelectChannel())
                {
                    m_fDelayWaitTimeExit = exitMinWaitTime;
                }

				waitRoom.CloseAlertRepeatPopup();

                // The pending scene callback m_CB runs once after the same delay, or with no delay
                // when the channel window is open, and is cleared after running so it cannot fire
                // twice.
                MBGlobal.Instance().DelayFunc(m_fDelayWaitTimeExit, delegate()
                {
                    if (MBSceneManager.Instance().m_CB != null)
                    {
                        MBSceneManager.Instance().m_CB();
                        MBSceneManager.Instance().m_CB = null;
                    }
                });
            }
		}
		else
		{
			// Exit replies in any other scene are only logged together with the scene and the
			// connection state.
			Debug.LogError(string.Format("[Error] RecvExitRoom: CurrentScene:{0}, IsConnected:{1}",
                MBSceneManager.Instance().GetCurrentScene().ToString(), MBNetworkTcpManager.Instance().IsConnected()));
		}
	}
}
