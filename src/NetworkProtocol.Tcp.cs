/*
 * Decodes incoming TCP packets for room invites, wait-room item purchases, in-room and in-game AI
 * chat lines, the round sync key and end-of-game rewards, then passes the results to scene
 * objects, popups and singletons. Each handler reads obj_Packet.byte_Body in order through MBUtil
 * getters that share one index passed by ref, so the order of the reads is the packet layout. Most
 * handlers check that the current scene is the wait room before they fetch Scene012WaitRoom, and
 * do nothing otherwise. The invite handlers connect to each other: failure notices clear the
 * pending invite state and lock main-UI touch until their popup closes.
 */
using System.Collections.Generic;

public partial class MBNetworkTCP{

	/// <summary>
	/// Handles an invite. It continues only when the sender's UID is in listGameFriends and the
	/// wait room is the current scene. It then shows a yes/no popup, and either answer is reported
	/// back through SendInviteRespond with the room index.
	/// </summary>
	public static void RecvInviteRespond(MBTcpPacket obj_Packet)
	{
		if(obj_Packet == null)
			return;
		
		int nIndex = 0;
		
		// Body layout: int32 room index, then channel, play-type and random-flag bytes, then a UID
		// string of NETWORK_UID_LENGTH. Each getter moves nIndex past the field it reads.
		int nRoomIndex = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
		byte byChannel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);	// 채널 타입
		byte byPlayType = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);	// 플레이 할 맵
		byte byIsRandom = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);	// 팀전, 개인전
		
		string strUID = MBUtil.GetString(obj_Packet.byte_Body, ref nIndex, MBConst.NETWORK_UID_LENGTH);
		
		if(MBUserInfo.Instance.listGameFriends == null)
			return;
		
		// Find returns null when no friend has a matching UID, so an invite from someone outside
		// the friend list is dropped without any popup or reply.
		MBFriendInfo friendInfo = MBUserInfo.Instance.listGameFriends.Find((findObj) =>
		{
			return findObj.strUID == strUID;
		});
		
		if(friendInfo == null)
			return;

		string strChannel = "";
		// Channel 0 maps to level 1 and 1 maps to level 2. Every other value, 2 or higher, falls
		// through to level 3.
		if(byChannel == 0)
		{
			strChannel = MBText.make_room_channel_lv_1;
		}
		else if(byChannel == 1)
		{
			strChannel = MBText.make_room_channel_lv_2;
		}
		else
		{
			strChannel = MBText.make_room_channel_lv_3;
		}
		
		
		string strPlayType = "";
		
		// 개인전이면..
		if(byIsRandom == 1)
		{
			// This concatenates the byte's numeric value with the mode-number text, so a play type
			// of 4 produces "4" followed by make_room_play_mode_number.
			strPlayType = byPlayType + MBText.make_room_play_mode_number;
		}
		else // 팀전
		{
			strPlayType = MBText.make_room_play_mode_team;
		}

		// The delay stays 0 unless HideInviteFailPopup reports that it hid a popup. In that case
		// the new popup is pushed 0.2 s later.
		float delayTime = 0f;		
		// In any other scene nothing is shown and no reply is sent, so the inviter gets no answer
		// from this client.
		if(MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
		{
			Scene012WaitRoom sceneObj = MBUtil.GetScene012WaitRoom();
			if(sceneObj != null && sceneObj.HideInviteFailPopup())
			{
				delayTime = 0.2f;
			}
										
			// The lambda captures friendInfo, both built strings, nRoomIndex and nIndex. Reading
			// can therefore resume later from where the UID ended.
			MBGlobal.Instance().DelayFunc(delayTime,()=>
			{
				string strText = friendInfo.strNickname+string.Format(MBText.make_room_invite_friend, strChannel, strPlayType);
				MBBasicBtn2Popup obj = MBUIStateManager.Instance.PushPopupBasic2BtnYesOrNo(MBText.make_room_invite, strText, true);
				obj.m_onBtn0 = () => 
				{
					// 서버 체인지 타나? 
					bool bServerChange = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex) == 1 ? true : false;
					if(bServerChange == true)
					{
						string serverIp = MBUtil.GetString(obj_Packet.byte_Body, ref nIndex, MBConst.NETWORK_UID_LENGTH);
						int serverPort = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
						// Here the acceptance is sent from the completion callback, after the
						// server change has run, and not right away.
						MBNetworkTcpManager.Instance().StartServerChangeProcess(serverIp, serverPort, () => 
						{
							SendInviteRespond(true, nRoomIndex);
						});
					}
					else
					{
						SendInviteRespond(true, nRoomIndex);
					}
				};
				obj.m_onBtn1 = () => 
				{
					SendInviteRespond(false, nRoomIndex);
				};
			});
		}
		
	}
	/// <summary>
	/// Reads a single reason byte and hands it to RecvInviteFailedNotify. That method can also be
	/// called directly with a reason when there is no packet.
	/// </summary>
	public static void RecvInviteFailed(MBTcpPacket obj_Packet)
	{
		int nIndex = 0;
		byte failReason = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);	// 실패 사유
		MBNetworkTCP.RecvInviteFailedNotify(failReason);
	}
	/// <summary>
	/// Clears the pending invite UID, turns inviting touch back on and disables main-UI touch.
	/// Main-UI touch is restored only by the popup's close callback below.
	/// </summary>
	public static void RecvInviteFailedNotify(byte failReason)
	{
		MBEventQueueIngameInvite.invitePlayerUID = string.Empty;
		MBEventQueueIngameInvite.EnableTouchInInviting(true);//강제 이벤트 실행 완료
		
		if(MBCommonUIManager.Instance != null)
			MBCommonUIManager.Instance.TouchEnableToMainUI(false);
		
		string message = null;
		
		// Reasons 0 to 4 select one of five failure texts. Any other value leaves message null
		// before the popup is pushed.
		switch(failReason)
		{
		case 0:
			message = MBText.invite_room_join_fail_text1;
			break;
		case 1:
			message = MBText.invite_room_join_fail_text2;
			break;
		case 2:
			message = MBText.invite_room_join_fail_text3;
			break;
		case 3:
			message = MBText.invite_room_join_fail_text4;
			break;
		case 4:
			message = MBText.invite_room_join_fail_text5;
			break;
		}
											   
		MBBasicBtn1Popup popup = MBUIStateManager.Instance.PushPopupBasic1Btn(MBText.make_room_invite, message,MBText.button_Confirm,MB_DEPTH.HIGHEST_BLOCK, MB_STATE.NONE, false, true, false);
		if(popup != null)
		{
			// Overrides the popup panel's sorting order to 11 and its depth to 4400 after it is
			// pushed at HIGHEST_BLOCK.
			popup.GetComponent<UIPanel>().sortingOrder = 11;
			popup.GetComponent<UIPanel>().depth = 4400;
			
			popup.CloseCallback = () => 
			{
				if(MBCommonUIManager.Instance != null)
					MBCommonUIManager.Instance.TouchEnableToMainUI(true);				
			};
		} 
		
	}
	
	/// <summary>
	/// Reads a result byte and an error code. Only a result of 0 in the wait room forwards the
	/// error code to ServerMatchingError. Any nonzero result is ignored.
	/// </summary>
	public static void RecvRoomOpenStatChange(MBTcpPacket obj_Packet)
	{
		if(obj_Packet == null)
			return;
		
		int nIndex = 0;
		
		byte requestResult = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
		byte errorCode = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
		
		if(requestResult == 0)
		{
			if(MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
			{
				Scene012WaitRoom sceneObj = MBUtil.GetScene012WaitRoom();
				if(sceneObj != null)
					sceneObj.ServerMatchingError(errorCode);
			}
		}
	}
	
	public static void RecvRoomInviteFriendList(MBTcpPacket obj_Packet)
	{

	}
	
	// 방에서 이극무기를 사용하기 위해 호출
	public static void RecvRoomBuyItem(MBTcpPacket obj_Packet)
	{
		// In the wait room, a null packet counts as a failed purchase and goes to
		// RecvResultRoomBuyItem_Failed. A packet is decoded as a success.
		if(MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
		{
			Scene012WaitRoom sceneObj = MBUtil.GetScene012WaitRoom();
			if(sceneObj != null)
			{
				if(obj_Packet != null)
				{
					int packetIndex = 0;
					
					// Layout: int32 money, then game-use, made-card, position and card-item bytes.
					// The two flags are true only for exactly 1, while any nonzero card-item byte
					// counts as true.
					int nMoney = MBUtil.GetInt32(obj_Packet.byte_Body, ref packetIndex);
					bool bGameUse = MBUtil.GetUInt8(obj_Packet.byte_Body, ref packetIndex) == 1 ? true : false;
					bool isMadeCard = MBUtil.GetUInt8(obj_Packet.byte_Body, ref packetIndex) == 1 ? true : false;
					byte pos = MBUtil.GetUInt8(obj_Packet.byte_Body, ref packetIndex);
					byte nCardItem = MBUtil.GetUInt8(obj_Packet.byte_Body, ref packetIndex);
					
					sceneObj.RecvResultRoomBuyItem(nMoney, pos, bGameUse, isMadeCard, (nCardItem == 0) ? false : true );
				}
				else
				{
					sceneObj.RecvResultRoomBuyItem_Failed();
				}
			}
		}
	}
	
	// 방에서 카드 재사용 시 호출
	public static void RecvRoomItemRepurchase(MBTcpPacket obj_Packet)
	{
		// Reads a position byte and a repeat flag, where only 1 means true. IsRepeatBuyItem is set
		// before RecvRoomItemRepurchase, so that method already sees the new value.
		if(MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
		{
			Scene012WaitRoom sceneObj = MBUtil.GetScene012WaitRoom();
			if(sceneObj != null && obj_Packet != null)
			{
				int packetIndex = 0;
				byte pos = MBUtil.GetUInt8(obj_Packet.byte_Body, ref packetIndex);
				bool bPossibleRepeat = MBUtil.GetUInt8(obj_Packet.byte_Body, ref packetIndex) == 1 ? true : false;
				
				
				Debug.Log1("bPossibleRepeat"+bPossibleRepeat);
				
				sceneObj.IsRepeatBuyItem = bPossibleRepeat;
				sceneObj.RecvRoomItemRepurchase(pos);
			}
		}
	}

	// 방에서 이청이화면 처리
	public static void RecvRoomChatInfo(MBTcpPacket obj_Packet)
	{
		// Runs in the wait room or in the game. The body is a user-count byte followed by four
		// bytes per user.
		if(MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM || MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._013_GAME )
		{
			if(obj_Packet != null)
			{
				int packetIndex = 0;
				
				int nusercount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref packetIndex);
				MB_CHESSMAN m_WinUser = MB_CHESSMAN.NULL;
				List<MB_CHESSMAN> m_midlleWin = new List<MB_CHESSMAN>();
				List<int> m_listWaitpos = new List<int>();
				
				// Each record is position, tech id, middle-win flag and winning-money byte. The
				// money byte is not used, but it must still be read to keep the next record
				// aligned.
				for(int i = 0 ; i < nusercount ; i++)
				{
					int pos = MBUtil.GetUInt8(obj_Packet.byte_Body, ref packetIndex);
					int techid = MBUtil.GetUInt8(obj_Packet.byte_Body, ref packetIndex);
					bool isMidleWin = MBUtil.GetUInt8(obj_Packet.byte_Body, ref packetIndex) == 1 ? true : false;
					int nWinningMoney = MBUtil.GetUInt8(obj_Packet.byte_Body, ref packetIndex); 
					// Flagged users add their position to m_midlleWin and their tech id to
					// m_listWaitpos. The first unflagged user becomes m_WinUser. For example,
					// records (2,5,1), (0,3,0), (1,4,0) give m_midlleWin [2], m_listWaitpos [5]
					// and m_WinUser 0.
					if (isMidleWin == true)
					{
						m_midlleWin.Add((MB_CHESSMAN)pos);
						m_listWaitpos.Add(techid);
					}
					else if(m_WinUser == MB_CHESSMAN.NULL)
					{
						m_WinUser = (MB_CHESSMAN)pos;
					}
				}

				// With no middle-win record the method ends without playing any chat.
				if(m_listWaitpos.Count > 0)
				{
				  if(MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
				  {
						// The upper bound of Range(int,int) is exclusive, so the result is already
						// 0 to Count-1. The check below only clamps in case it were not.
						int randomValue = UnityEngine.Random.Range(0, m_listWaitpos.Count);
						if (randomValue >= m_listWaitpos.Count)
							randomValue = m_listWaitpos.Count - 1;

						MBChessManRoomInfo room = null; 
						
						// The loop does not stop at a match, so the last room info whose
						// byWaitPosition equals the chosen tech id wins.
						for(int i = 0 ; i < MBChessManManager.Instance().l_ChessManRoomInfo.Count ; i++)
						{
							if (MBChessManManager.Instance().l_ChessManRoomInfo [i].byWaitPosition == m_listWaitpos [randomValue])
							{
								room = MBChessManManager.Instance().l_ChessManRoomInfo [i];
							}
						}

						if (room != null)
						{
							MBCharacterData target = MBCharacterData.GetCharById (room.nCharacterIndex);
							// The character's m_nParent minus one is the index passed to
							// PlayAiChatting, in the same form as in the in-game branches below.
							int temp_speccha = (int)target.m_nParent - 1;
							MBGlobal.Instance ().m_aiChatData.PlayAiChatting (room.byWaitPosition, FM_AI_CHATTINGTYPE.Normal, temp_speccha, MB_SCENE._012_WAIT_ROOM, string.Empty, 0, true);
						}
					  
				  }
				  else
				  {
						//자신과 관련된것만 받도록한다.
						if (m_WinUser != MBChessManManager.Instance ().e_LocalUserOrder)
						{
							// In the game scene, chat plays only when the first non-middle-win
							// user is the local player.
							return;
						}

						// Role, chat state and chat target all come from the shared m_aiChatData,
						// not from this packet. The packet only decides which users take part.
						MB_CHESSMAN Role = (MB_CHESSMAN)MBGlobal.Instance ().m_aiChatData.AiOrder;
						FM_INGAME_AICHAT_STATE aistat = MBGlobal.Instance ().m_aiChatData.Aistate;
						FM_INGAME_CHAT_TARGET target = MBGlobal.Instance ().m_aiChatData.AiTarget;
						string chatText = "";
						int cheatNum = 0;
						List<MB_CHESSMAN> Target_User = new List<MB_CHESSMAN> ();
						bool makeend = false;
						// flag4 is set when Role is among the middle winners. Role's own line in
						// each state plays only then.
						bool flag4 = false;
						for (int i = 0; i < m_midlleWin.Count; i++)
						{
							if (m_midlleWin [i] == Role)
							{
								flag4 = true;
								break;
							}
						}
						// Only MeAndOther and Other fill Target_User with the middle winners other
						// than Role. Any other target leaves it empty and makeend false, so only
						// Role can speak.
						switch (target)
						{
						case FM_INGAME_CHAT_TARGET.MeAndOther:
						case FM_INGAME_CHAT_TARGET.Other:

							for (int i = 0; i < m_midlleWin.Count; i++)
							{
								if (Role != m_midlleWin [i])
								{
									Target_User.Add(m_midlleWin [i]);
								}
							}
							if (Target_User.Count > 0)
								makeend = true;
							break;
						}
						List<string> chatstrlist = new List<string>();
						bool bEnd = false;
						MBChessMan temp_chessman = null;
						// Each state follows the same pattern. Role speaks first, then each other
						// target gets a line chosen by team relation. The last argument to
						// PlayAiChatting marks the final line of the sequence.
						switch (aistat)
						{
						case FM_INGAME_AICHAT_STATE.NoOwnerBuy:
							temp_chessman = MBChessManManager.Instance ().GetChessManByOrder (Role); 
							if (temp_chessman != null && flag4 == true) {
								MBCharacterData temp_use = temp_chessman.obj_UserInfo.m_usingCharacter.m_objChar;

						//넣을 문장 정해준다.========
								chatstrlist.Add ("빈땅 도착!!");
								// The list has one entry, so randomValue is always 0 here.
								int randomValue = UnityEngine.Random.Range (0, (int)chatstrlist.Count);
								chatText = chatstrlist [randomValue];
								cheatNum = 0;
								if (temp_use != null) {
									int temp_codnumb = (int)temp_use.m_nParent - 1;
									// The end flag is true only when no target-user lines will
									// follow Role's line.
									MBGlobal.Instance ().m_aiChatData.PlayAiChatting ((int)Role, FM_AI_CHATTINGTYPE.Normal, temp_codnumb, MB_SCENE._013_GAME, chatText, cheatNum, makeend == true ? false : true);
								}
							}
							if (makeend == true)
							{
								for (int i = 0; i < Target_User.Count; i++)
								{
									MBChessMan temp = MBChessManManager.Instance ().GetChessManByOrder (Target_User [i]);
									if (temp != null)
									{
										// bEnd is true only for the last index of Target_User, so
										// only the final target's line closes the sequence.
										if (i == Target_User.Count - 1)
										{
											bEnd = true;
										} else {
											bEnd = false;
										}
										//넣을 문장 정해준다.========

										chatstrlist.Clear ();
										//타팀이냐 같은 팀이냐
										if (MBUtil.IsSameTeam (Role, temp.e_Order))
										{
											chatstrlist.Add ("나이스");
											chatstrlist.Add ("화이팅");
											chatstrlist.Add ("랜드마크 걸려!");
										} else {
											chatstrlist.Add ("망해라");
											chatstrlist.Add ("꽝 나와라!!");
											chatstrlist.Add ("안돼! 돈걸려라!");
										}
										int randomValue = UnityEngine.Random.Range (0, (int)chatstrlist.Count);
										chatText = chatstrlist [randomValue];

										// Range(0, 2) returns 0 or 1. A same-team line always gets
										// cheatNum 0, and an opposing-team line gets 2 or 3.
										int cheatrandom = UnityEngine.Random.Range (0, 2);
										if (MBUtil.IsSameTeam (Role, temp.e_Order))
										{
											cheatNum = cheatrandom == 0 ? (int)0 : (int)0 ;
																						 
												
										} else {
											cheatNum = cheatrandom == 0 ? (int)2 : (int)3;
										}

										MBCharacterData temp_use = temp.obj_UserInfo.m_usingCharacter.m_objChar;

										if (temp_use != null)
										{
											int temp_codnumb = (int)temp_use.m_nParent - 1;
											MBGlobal.Instance ().m_aiChatData.PlayAiChatting ((int)Target_User [i], FM_AI_CHATTINGTYPE.Normal, temp_codnumb, MB_SCENE._013_GAME, chatText, cheatNum, bEnd);
										}
									}
								}
							}

							break;
						case FM_INGAME_AICHAT_STATE.OtherLandArrival:
							temp_chessman = MBChessManManager.Instance ().GetChessManByOrder (Role); 
							if (temp_chessman != null && flag4 == true) {
								MBCharacterData temp_use = temp_chessman.obj_UserInfo.m_usingCharacter.m_objChar;

								//넣을 문장 정해준다.========
								chatstrlist.Add ("젠장!!");
								chatstrlist.Add ("내돈..ㅠㅠ");
								int randomValue = UnityEngine.Random.Range (0, (int)chatstrlist.Count);
								chatText = chatstrlist [randomValue];
								// Role's own line in this state uses cheatNum 1, while in
								// NoOwnerBuy it uses 0.
								cheatNum = (int)1;
								if (temp_use != null)
								{
									int temp_codnumb = (int)temp_use.m_nParent - 1;
									MBGlobal.Instance ().m_aiChatData.PlayAiChatting ((int)Role, FM_AI_CHATTINGTYPE.Normal, temp_codnumb, MB_SCENE._013_GAME, chatText, cheatNum,  makeend == true ? false : true);
								}
							}	
							if (makeend == true)
							{
								// Here team relation is checked against the land owner from
								// LandOrder, not against Role, when choosing each target's lines.
								MB_CHESSMAN temp_LAND = (MB_CHESSMAN)MBGlobal.Instance ().m_aiChatData.LandOrder;
								for (int i = 0; i < Target_User.Count; i++)
								{
									MBChessMan temp = MBChessManManager.Instance ().GetChessManByOrder (Target_User [i]);
									if (temp != null)
									{
										if (i == Target_User.Count - 1)
										{
											bEnd = true;
										} else {
											bEnd = false;
										}
										//넣을 문장 정해준다.========
										chatstrlist.Clear ();
										//내가 통행료를 넣어준사람일때
										if (MBUtil.IsSameTeam (temp_LAND, temp.e_Order))
										{
											chatstrlist.Add ("감사합니다.");
											chatstrlist.Add ("ㄳㄳ");
											chatstrlist.Add ("호구 왔는가!");
											chatstrlist.Add ("잘쓸게!!");
										} else {
											chatstrlist.Add ("안타깝네");
											chatstrlist.Add ("밀어주지마!!");
										}
										int randomValue = UnityEngine.Random.Range (0, (int)chatstrlist.Count);
										chatText = chatstrlist [randomValue];
										int cheatrandom = UnityEngine.Random.Range (0, 2);
										if (MBUtil.IsSameTeam (temp_LAND, temp.e_Order))
										{
											// Both branches give 0, so every target line in this
											// state uses cheatNum 0 whatever the random draw.
											cheatNum = cheatrandom == 0 ? 0 : 0;
										} else {
											cheatNum = cheatrandom == 0 ? 0 : 0;
										}
										MBCharacterData temp_use = temp.obj_UserInfo.m_usingCharacter.m_objChar;
										if (temp_use != null)
										{
											int temp_codnumb = (int)temp_use.m_nParent - 1;
											MBGlobal.Instance ().m_aiChatData.PlayAiChatting ((int)Target_User [i], FM_AI_CHATTINGTYPE.Normal, temp_codnumb, MB_SCENE._013_GAME, chatText, cheatNum, bEnd);
										}
									}
								}
							}
							break;
						case FM_INGAME_AICHAT_STATE.BonusCard:
							temp_chessman = MBChessManManager.Instance ().GetChessManByOrder (Role); 
							// BonusCard uses the same flow as NoOwnerBuy. Role's line has cheatNum
							// 1, and every target line has cheatNum 0.
							if (temp_chessman != null && flag4 == true) {
								MBCharacterData temp_use = temp_chessman.obj_UserInfo.m_usingCharacter.m_objChar;

								//넣을 문장 정해준다.========
								chatstrlist.Add ("보너스 카드!!");
								int randomValue = UnityEngine.Random.Range (0, (int)chatstrlist.Count);
								chatText = chatstrlist [randomValue];
								cheatNum = (int)1;
								if (temp_use != null) {
									int temp_codnumb = (int)temp_use.m_nParent - 1;
									MBGlobal.Instance ().m_aiChatData.PlayAiChatting ((int)Role, FM_AI_CHATTINGTYPE.Normal, temp_codnumb, MB_SCENE._013_GAME, chatText, cheatNum, makeend == true ? false : true);
								}
							}

							if (makeend == true)
							{
								for (int i = 0; i < Target_User.Count; i++)
								{
									MBChessMan temp = MBChessManManager.Instance ().GetChessManByOrder (Target_User [i]);
									if (temp != null){
										if (i == Target_User.Count - 1)
										{
											bEnd = true;
										} else {
											bEnd = false;
										}
										chatstrlist.Clear ();
										//넣을 문장 정해준다.========
										if (MBUtil.IsSameTeam (Role, temp.e_Order))
										{
											chatstrlist.Add ("ㅊㅋㅊㅋ");
											chatstrlist.Add ("축하합니다.");
										} else {
											chatstrlist.Add ("부럽네요!!");
										}
										int randomValue = UnityEngine.Random.Range (0, (int)chatstrlist.Count);
										chatText = chatstrlist [randomValue];
										int cheatrandom = UnityEngine.Random.Range (0, 2);
										if (MBUtil.IsSameTeam (Role, temp.e_Order))
										{
											cheatNum = cheatrandom == 0 ? 0 : 0;
										} else {
											cheatNum = cheatrandom == 0 ? 0 : 0;
										}
										MBCharacterData temp_use = temp.obj_UserInfo.m_usingCharacter.m_objChar;
										if (temp_use != null) {
											int temp_codnumb = (int)temp_use.m_nParent - 1;
											MBGlobal.Instance ().m_aiChatData.PlayAiChatting ((int)Target_User [i], FM_AI_CHATTINGTYPE.Normal, temp_codnumb, MB_SCENE._013_GAME, chatText, cheatNum, bEnd);
										}
									}
								}
							}
							break;
						// LandAndMulty reuses BonusCard's target lines and cheatNum values, and
						// differs only in Role's text.
						case FM_INGAME_AICHAT_STATE.LandAndMulty:
							temp_chessman = MBChessManManager.Instance ().GetChessManByOrder (Role); 
							if (temp_chessman != null && flag4 == true) {
								MBCharacterData temp_use = temp_chessman.obj_UserInfo.m_usingCharacter.m_objChar;

								//넣을 문장 정해준다.========
								chatstrlist.Add ("랜드마크 & 배수!");
								int randomValue = UnityEngine.Random.Range (0, (int)chatstrlist.Count);
								chatText = chatstrlist [randomValue];
								cheatNum = (int)1;
								if (temp_use != null) {
									int temp_codnumb = (int)temp_use.m_nParent - 1;
									MBGlobal.Instance ().m_aiChatData.PlayAiChatting ((int)Role, FM_AI_CHATTINGTYPE.Normal, temp_codnumb, MB_SCENE._013_GAME, chatText, cheatNum, makeend == true ? false : true);
								}
							}

							if (makeend == true)
							{
								for (int i = 0; i < Target_User.Count; i++)
								{
									MBChessMan temp = MBChessManManager.Instance ().GetChessManByOrder (Target_User [i]);
									if (temp != null){
										if (i == Target_User.Count - 1)
										{
											bEnd = true;
										} else {
											bEnd = false;
										}
										chatstrlist.Clear ();
										//넣을 문장 정해준다.========
										if (MBUtil.IsSameTeam (Role, temp.e_Order))
										{
											chatstrlist.Add ("ㅊㅋㅊㅋ");
											chatstrlist.Add ("축하합니다.");
										} else {
											chatstrlist.Add ("부럽네요!!");
										}
										int randomValue = UnityEngine.Random.Range (0, (int)chatstrlist.Count);
										chatText = chatstrlist [randomValue];
										int cheatrandom = UnityEngine.Random.Range (0, 2);
										if (MBUtil.IsSameTeam (Role, temp.e_Order))
										{
											cheatNum = cheatrandom == 0 ? (int)0 : (int)0;
										} else {
											cheatNum = cheatrandom == 0 ? (int)0 : (int)0;
										}
										MBCharacterData temp_use = temp.obj_UserInfo.m_usingCharacter.m_objChar;
										if (temp_use != null) {
											int temp_codnumb = (int)temp_use.m_nParent - 1;
											MBGlobal.Instance ().m_aiChatData.PlayAiChatting ((int)Target_User [i], FM_AI_CHATTINGTYPE.Normal, temp_codnumb, MB_SCENE._013_GAME, chatText, cheatNum, bEnd);
										}
									}
								}
							}
							break;
						}
				  }//If end
					
				}//Count 가 0이상인경우
				else
				{
					return;
				}
			}
		}
	}
	//게임에 들어가서 생존자전원의 서버 동기화를 시키기 위한 SubKey요청 
	public static void RecvGetRoundKey(MBTcpPacket obj_Packet)
	{
		// Stores the int32 round key and the UID that follows it on MBGamePlayManager. A null
		// packet leaves the earlier values in place.
		if(obj_Packet != null)
		{
			int nIndex = 0;
			int nKey = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
			string strUID = MBUtil.GetString(obj_Packet.byte_Body, ref nIndex, MBConst.NETWORK_UID_LENGTH);
			
			MBGamePlayManager.Instance().n_RoundSubkey = nKey;
			MBGamePlayManager.Instance().c_RoundUid = strUID;
		}
		
	}
	
	// 무료 카드 받기.
	public static void RecvRoomItemFree(MBTcpPacket obj_Packet)
	{
		// A single byte where any nonzero value means true is passed to the wait room's
		// RecvRoomItemFree.
		if(MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
		{
			Scene012WaitRoom sceneObj = MBUtil.GetScene012WaitRoom();
			if(sceneObj != null && obj_Packet != null)
			{
				int packetIndex = 0;
				byte nType = MBUtil.GetUInt8(obj_Packet.byte_Body, ref packetIndex);
				sceneObj.RecvRoomItemFree(nType == 0 ? false : true);
			}
		}
	}
	
	// 보상 굴리고나서
	public static void ReceiveBonusRewardItem(MBTcpPacket obj_Packet)
	{
		// A result of 0 shows the expand-failed popup. Any other value sends the reward selection
		// using the m_curGameResultReward currently held by MBPopupManager.
		if(obj_Packet == null)
			return;

		int nIndex = 0;
		byte requestResult = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
		
		// 실패
		if(requestResult == 0)
		{
			MBPopupManager.Instance().AddPopup_ExpandFailed();
		}
		// 실행
		else
		{
			MBNetworkTCP.SendSelectGameBonusReward(MBPopupManager.Instance().m_curGameResultReward);
		}
	}
	
	// 게임 끝나고 보상.
	public static void ReceiveGameEndReward(MBTcpPacket  obj_Packet)
	{
		if(obj_Packet == null)
			return;
		
		int nIndex = 0;
		
		// Deck-full is true only for exactly 1. A count of 0 checks out of the game at once with
		// no reward popup.
		bool isDeckFull = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex) == 1 ? true : false;
		byte nCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
		
		if(nCount == 0)
		{
			Debug.Log5("### CheckOut - ReceiveGameEndReward");
			MBGamePlayManager.CheckOut();
		}
		else
		{
			// Each record holds a type byte, an order byte and an int32 data id, followed by a
			// tail whose layout depends on the type.
			GameResultReward[] gameResultRewardArray = new GameResultReward[nCount];
			
			for( int i = 0 ; i < nCount ; ++i)
			{
				gameResultRewardArray[i] = new GameResultReward();
				
				// 1. 타입
				gameResultRewardArray[i].byCardType = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
				// 2. 순서
				gameResultRewardArray[i].nOrder = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
				
				// 3. ID
				gameResultRewardArray[i].nDataID = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
				
				// Types 5 and 6 both become NORMAL_CARD, and 6 is told apart again below. Type
				// bytes outside 0 to 6 match no case.
				switch (gameResultRewardArray[i].byCardType)
				{
				case 0:
					gameResultRewardArray[i].emType = MB_REWARD_TYPE.GOLD;
					break;
				case 1:
					gameResultRewardArray[i].emType = MB_REWARD_TYPE.ENERGY;
					break;
				case 2:
					gameResultRewardArray[i].emType = MB_REWARD_TYPE.DIAMOND;
					break;
				case 3:
					gameResultRewardArray[i].emType = MB_REWARD_TYPE.LUXURY_CARD;
					break;
				case 4:
					gameResultRewardArray[i].emType = MB_REWARD_TYPE.CHANCE_BUILDING;
					break;
				case 5:
				case 6:
					gameResultRewardArray[i].emType = MB_REWARD_TYPE.NORMAL_CARD;
					break;
				}
				
			
						
				// Gold, energy and diamond carry one int32 amount. Every other type is read as
				// card data.
				if (gameResultRewardArray[i].emType == MB_REWARD_TYPE.GOLD ||
				    gameResultRewardArray[i].emType == MB_REWARD_TYPE.ENERGY || 
				    gameResultRewardArray[i].emType == MB_REWARD_TYPE.DIAMOND )
				{
					gameResultRewardArray[i].nAmount = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
					
				}
				else
				{
					//1. 아이디 
					
					gameResultRewardArray[i].infoCard = new MBInfoCard();
					gameResultRewardArray[i].infoCard.m_nId = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
					// The grade arrives as an int32 one higher than the enum value, so a 1 becomes
					// enum value 0.
					gameResultRewardArray[i].infoCard.grade = (MB_CARD_GRADE)(MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex)- 1);

					// A single int64 sets both the base price and the total price.
					gameResultRewardArray[i].infoCard.m_totalPrice
						= gameResultRewardArray[i].infoCard.m_basePrice = MBUtil.GetInt64(obj_Packet.byte_Body, ref nIndex);
					// A type 6 record ends after the price. Other card records add a slot byte and
					// then a skill byte and a level byte for each entry of m_cardSkill, so the
					// number of pairs read equals that array's length.
					if (gameResultRewardArray[i].byCardType != 6)
					{
						gameResultRewardArray[i].infoCard.m_nSlotNum = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);

						for (int j = 0; j < gameResultRewardArray[i].infoCard.m_cardSkill.Length; ++j)
						{
							gameResultRewardArray[i].infoCard.m_cardSkill[j].InitCard();
							gameResultRewardArray[i].infoCard.m_cardSkill[j].m_nSkill = System.Convert.ToInt32(MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex));
							gameResultRewardArray[i].infoCard.m_cardSkill[j].m_nLv = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
						}
					}
					
				}
			}
			
			// 강제 출력
			MBPopupManager.Instance().AddPopup_GameReward(isDeckFull, gameResultRewardArray);
			
		}
	}
	
	// 보상 하나 선택한 후 응답(게임결산 > 주사위 > 2배 혹은 그대로) 결과에 따른 메시지
	public static void ReceiveGameEndRewardSelect(MBTcpPacket  obj_Packet)
	{
		// PopWaiting runs before the null check, so the waiting indicator is removed even when no
		// packet arrives.
		MBGlobal.Instance().m_MainFrame.PopWaiting();
		
		if(obj_Packet == null)
			return;

		int nIndex = 0;
		byte requestResult = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
		byte showVideo = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
		
		
		// A result of 1 shows the lack-of-deck-space popup with video off, whatever showVideo
		// says. Any other result passes false, with video on only when showVideo is 1.
		if( requestResult == 1)
		{
			MBPopupManager.Instance().AddPopup_LackDeckSpace(true, false);
		}
		else
		{
			MBPopupManager.Instance().AddPopup_LackDeckSpace(false, showVideo == 1);
		}
	}

}
