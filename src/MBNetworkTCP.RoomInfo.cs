/*
 * Static receive handlers on the partial MBNetworkTCP class turn TCP packet bodies into client
 * state. Each handler walks obj_Packet.byte_Body with one running offset, nIndex, that the MBUtil
 * getters advance, so fields are consumed strictly in wire order and any added or removed field
 * shifts every later read. Parsed values go into singleton state held by MBChessManManager (the
 * l_ChessManRoomInfo slots), MBGamePlayManager and MBGlobal. The wait room or competition scene is
 * then refreshed from that state. The two restart handlers share one layout, and
 * ReceiveGameLastPlayRestart hands the whole packet to ReceiveReGameLastPlayRestart when a regame
 * is flagged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public partial class MBNetworkTCP
	{
		#region RECEIVE
		// ROOM 
		public static void ReceiveRoomInfo(MBTcpPacket obj_Packet)
		{
			// ReceiveRoomInfo first rebuilds Scene012WaitRoom.m_charDataBefore from the slots as
			// they stand before this packet, mapping wait position to uid. Clearing it first means
			// only the state from just before this call is kept, because the player loop below
			// overwrites these same slots.
			Scene012WaitRoom.m_charDataBefore.Clear();

			for (int i = 0; i < MBChessManManager.Instance().l_ChessManRoomInfo.Count; i++)
			{

				// Null slots and slots with an empty user name are left out, so empty seats never
				// appear in the snapshot.
				if (MBChessManManager.Instance().l_ChessManRoomInfo[i] != null && !string.IsNullOrEmpty(MBChessManManager.Instance().l_ChessManRoomInfo[i].str_UserName))
				{
					// If two occupied slots report the same wait position, the first one in list
					// order keeps the key and each later one is only logged.
					if (!Scene012WaitRoom.m_charDataBefore.ContainsKey((int)MBChessManManager.Instance().l_ChessManRoomInfo[i].byWaitPosition))
					{
						Scene012WaitRoom.m_charDataBefore.Add((int)MBChessManManager.Instance().l_ChessManRoomInfo[i].byWaitPosition, MBChessManManager.Instance().l_ChessManRoomInfo[i].str_uid);
					}
					else
					{
						Debug.Log("### ReceiveRoomInfo - l_ChessManRoomInfo contains key = false.");
					}
				}

			}

			//### START GET VALUE FROM PACKET ############################################
			int nIndex = 0;

			// ROOM NUMBER --------------------------------------------------------------
			int nRoomNumber		= MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);

			// PLAYER COUNT ------------------------------------------------------------
			int nPlayerCount		= MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
			// The player count is a single byte checked against the slot list capacity. For
			// example, 5 players against 4 slots aborts here, before any manager state except the
			// snapshot has changed.
			if (nPlayerCount > MBChessManManager.Instance().l_ChessManRoomInfo.Count)
			{
				Debug.Log("### ReceiveRoomInfo - player count out of range = " + nPlayerCount);
				return;
			}

			// The room change is detected by comparing against the stored index before it is
			// overwritten just below. Moving that assignment above this check would always yield
			// false.
			bool bRoomChange = false;
				if(MBGamePlayManager.Instance().n_NetworkRoomIdx != nRoomNumber)
				{
					bRoomChange = true;
				}

			MBGamePlayManager.Instance().n_NetworkRoomIdx = nRoomNumber;
			MBGamePlayManager.Instance().m_nNetworkPlayerNumber = nPlayerCount;

			// This copies every slot's position before the player loop overwrites it. The copy is
			// what lets the loop tell a fresh switch to ready apart from a slot that was already
			// ready.
			List<MB_PLAYER_POSITION> enterPlayer = new List<MB_PLAYER_POSITION>();
			for (int i = 0; i < MBChessManManager.Instance().l_ChessManRoomInfo.Count; i++)
			{

				enterPlayer.Add(MBChessManManager.Instance().l_ChessManRoomInfo[i].e_PlayerPos);
			}
			// PLAY TYPE ------------------------------------------------------------
			MBGamePlayManager.Instance().SetPlayType((MB_TYPE_PLAY)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex));

			// ROOM INFO NUMBER -----------------------------------------------------
			int nNumber = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
			// The same room info number is passed again to RecvWaitPositionStateInfo once parsing
			// is finished.
			MBChessManManager.Instance().SetRoomInfoNumber(nNumber);

			// These flags track whether the first member of team A and of team B has been seen in
			// this packet. They start true on every call, so team numbering restarts each time.
			bool isFirstAllyA = true;
			bool isFirstAllyB = true;

			// CHANNEL --------------------------------------------------------------
			int channel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
			// The channel byte indexes ChannelList a few lines below, so it is range-checked
			// first. Returning here leaves the room index, player count, play type and room info
			// number already updated, and skips the scene refresh and join-state update.
			if (channel >= MBDesignData.m_ChannelInfoManager.ChannelList.Count())
			{
				Debug.Log("### ReceiveRoomInfo - channel out of range = " + channel);
				return;
			}

			MB_TYPE_CHANNEL eTypeChannel = (MB_TYPE_CHANNEL)channel;

			bool bChannelChange = false;
			if (MBGamePlayManager.Instance().m_eTypeChannel != eTypeChannel)
			{
				bChannelChange = true;
			}

			MBGamePlayManager.Instance().m_eTypeChannel = (MB_TYPE_CHANNEL)channel;
			// The card buff comes from the channel's CardBuff and is clamped to at least 1. For
			// example, 0 or any negative value becomes 1, while 3 stays 3.
			MBGamePlayManager.Instance().m_bdcard_buff = MBDesignData.m_ChannelInfoManager.ChannelList[(int)MBGamePlayManager.Instance().m_eTypeChannel].CardBuff;
			if (MBGamePlayManager.Instance().m_bdcard_buff < 1)
				MBGamePlayManager.Instance().m_bdcard_buff = 1;

			// The room counts as private only when the byte is exactly 1.
			MBGamePlayManager.Instance().m_bPrivateRoom = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex) == 1;

			bool isChangeMaster = false;

			// orderList records slot indexes in packet order. Picture URLs and point blocks later
			// in the body are matched to players by their position in this list, not by slot
			// number.
			List<int> orderList = new List<int>();

			for (int i = 0; i < nPlayerCount; i++)
			{
				// Each player record starts with its slot index. An out-of-range slot aborts
				// mid-loop, so earlier players' updates stay applied and nothing after this record
				// is read.
				int nPlayerIndex = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
				if (nPlayerIndex >= MBChessManManager.Instance().l_ChessManRoomInfo.Count)
				{
					Debug.Log("### ReceiveRoomInfo - player index out of range = " + nPlayerIndex);
					return;
				}
				orderList.Add(nPlayerIndex);

				// ID ------------------------------------------------------------------
				int nUserId = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);

				//  ROOM USER TYPE ------------------------------------------------------

				int nLocalIndexUserType = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);

				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].n_ServerId = nUserId;
				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].e_RoomUserType = (MB_ROOM_UER_TYPE)nLocalIndexUserType;

				// Name ------------------------------------------------------------------
				byte[] byte_UserName = new byte[MBConst.NETWORK_UERNAME_LENGTH + 1];
				// The name is a fixed-width field of NETWORK_UERNAME_LENGTH bytes. The extra
				// buffer byte stays zero, and TrimEnd strips the zero padding, so "abc" followed
				// by zeros becomes "abc".
				for (int j = 0; j < MBConst.NETWORK_UERNAME_LENGTH; j++)
				{
					byte_UserName[j] = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
				}
				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].str_UserName	= System.Text.Encoding.UTF8.GetString(byte_UserName).TrimEnd('\0');

				// 팀 타입 ------------------------------------------------------------------
				int nTeamType = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);

				// 플레이어 포지션 ------------------------------------------------------------------
				MB_PLAYER_POSITION nPlayerPos = (MB_PLAYER_POSITION)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);

				// The ready voice plays only in the wait room and only when a slot moves from a
				// non-ready position to POS_PLAYREADY. A repeated packet with the same ready state
				// stays silent.
				if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM)
				{
					if (enterPlayer.Count > nPlayerIndex)
					{
						if (enterPlayer[nPlayerIndex] != MB_PLAYER_POSITION.POS_PLAYREADY && nPlayerPos == MB_PLAYER_POSITION.POS_PLAYREADY)
						{
							MBSoundManager.Instance().PlayOneVoice("nar_ready", false, null, 1.0f, true);
						}
					}
				}

				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].e_PlayerPos = nPlayerPos;

				// In TEAM play, team byte 0 maps to A and 1 maps to B, ranked by packet order. For
				// example, bytes 0,1,0,1 give TEAM_A_1, TEAM_B_1, TEAM_A_2, TEAM_B_2. Any other
				// byte leaves the slot's previous team in place. Outside team play, the byte is
				// cast directly to MB_TEAM.
				if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
				{
					if (nTeamType == 0)
					{
						if (isFirstAllyA)
						{
							MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].e_TeamType = MB_TEAM.TEAM_A_1;
							isFirstAllyA = false;
						}
						else
						{
							MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].e_TeamType = MB_TEAM.TEAM_A_2;
						}
					}
					else if (nTeamType == 1)
					{
						if (isFirstAllyB)
						{
							MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].e_TeamType = MB_TEAM.TEAM_B_1;
							isFirstAllyB = false;
						}
						else
						{
							MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].e_TeamType = MB_TEAM.TEAM_B_2;
						}
					}




				}
				else
					MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].e_TeamType = (MB_TEAM)nTeamType;

				// 캐릭터 인덱스 ------------------------------------------------------------------
				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].nCharacterIndex = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
				// The character index and the dice index are each a 4-byte integer read back to
				// back.
				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].nDiceIndex = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);

				// 대기 포지션 ------------------------------------------------------------------
				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].byWaitPosition = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
				string waitChar = string.Empty;
				switch (MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].byWaitPosition)
				{
					case 0:
						{
							waitChar = "빨강";
						}
						break;
					case 1:
						{
							waitChar = "분홍";
						}
						break;
					case 2:
						{
							waitChar = "파랑";
						}
						break;
					case 3:
						{
							waitChar = "하늘";
						}
						break;

				}


				// AI인지? ------------------------------------------------------------------
				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].bAI = (0x01 == MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex));

				// UID ------------------------------------------------------------------
				byte[] byte_UserUID = new byte[MBConst.NETWORK_UID_LENGTH + 1];
				// The UID is a fixed-width field read exactly like the name. The AI byte read just
				// before it still has to be consumed to keep the offset aligned.
				for (int j = 0; j < MBConst.NETWORK_UID_LENGTH; j++)
				{
					byte_UserUID[j] = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
				}
				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].str_uid = System.Text.Encoding.UTF8.GetString(byte_UserUID).TrimEnd('\0');

				// The final AI flag depends only on whether the uid equals "AI", replacing the
				// byte read earlier. An AI slot's uid is then rebuilt from its name, so a name
				// "Bot1" gives the uid "xai_Bot1".
				if (MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].str_uid == "AI")
				{
					MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].bAI = true;
				}
				else
				{
					MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].bAI = false;

				}

				if (MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].bAI)
				{
					MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].str_uid = "xai_"+ MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].str_UserName;

				}
				int nUserLevel		= MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
				// The level is stored one higher than sent, so a wire value of 0 becomes level 1.
				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].nLevel	= nUserLevel + 1;

				// The grade is stored one lower than sent, so a wire value of 3 is kept as 2.
				byte nUserGrade			= MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
				nUserGrade--;
				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].byGrade	= nUserGrade;

				byte nUserMaxLevel			= MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].byMaxLevel = nUserMaxLevel;

				byte nUserNation			= MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].byNation	= nUserNation;

				byte nUserNationStat			= MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].byNationStat	= nUserNationStat;

				// Money arrives as a 64-bit integer and is held in a double field.
				double money		= MBUtil.GetInt64(obj_Packet.byte_Body, ref nIndex);
				MBChessManManager.Instance().l_ChessManRoomInfo[nPlayerIndex].dGame_Money = money;
			}


			// The picture count byte is consumed, but the loop runs over nPlayerCount instead. The
			// i-th URL goes to the slot of the i-th player record, through orderList.
			byte user_pic_cnt = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
			for (int i = 0; i < nPlayerCount; i++)
			{
				MBChessManManager.Instance().l_ChessManRoomInfo[orderList[i]].cUserPicUrl = MBUtil.GetString(obj_Packet.byte_Body, ref nIndex, MBConst.NETWORK_PICURL_LENGTH);
			}

			Dictionary<int, byte> charDic = new Dictionary<int, byte>();
			// Four wait-position bytes keyed 0 to 3 are kept only when the wait room is current.
			// Otherwise the same 4 bytes are skipped by advancing nIndex, so the reads that follow
			// stay aligned.
			if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
			{
				charDic.Add(0, MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex));
				charDic.Add(1, MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex));
				charDic.Add(2, MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex));
				charDic.Add(3, MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex));
			}
			else
				nIndex += 4;

			// The couple, master-change, speed and fog-share flags are read here but applied to
			// global state only after the point and ally blocks. isFogShare ends up in
			// isTeamRankingMatch.
			byte isCouple = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);

			bool isMasterChangeRecv = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex) == 1;

			bool isSpeed;
			isSpeed = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex) == 1;


			bool isFogShare = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex) == 1;
			// IsCompetition is written at once, unlike the flags around it, and is checked later
			// in this method.
			MBGlobal.Instance().IsCompetition = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex) == 1;

			int npacketLen = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
			// The point block count may not exceed the players read, because each block indexes
			// orderList. Each block holds three int32 values: the win point, the if-win point and
			// the if-defeat point.
			if (npacketLen > orderList.Count)
			{
				Debug.Log("### ReceiveRoomInfo - point count out of range = " + npacketLen);
				return;
			}
			for (int i = 0; i < npacketLen; i++)
			{
				MBChessManManager.Instance().l_ChessManRoomInfo[orderList[i]].nWinPoint = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
				MBChessManManager.Instance().l_ChessManRoomInfo[orderList[i]].nIfwinPoint = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
				Debug.Log1("MBChessManManager.Instance().l_ChessManRoomInfo[orderList[i]].nIfwinPoint" + MBChessManManager.Instance().l_ChessManRoomInfo[orderList[i]].nIfwinPoint);
				MBChessManManager.Instance().l_ChessManRoomInfo[orderList[i]].nIfdefeatpoint = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
				Debug.Log1("MBChessManManager.Instance().l_ChessManRoomInfo[orderList[i]].nIfdefeatpoint" + MBChessManManager.Instance().l_ChessManRoomInfo[orderList[i]].nIfdefeatpoint);
			}



			int iCompetitionCnt = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
			MBGlobal.Instance().CompetitionCardBuffCnt = iCompetitionCnt;





			// There is one ally block per player: an int32, a count byte, then that many nation
			// bytes. The blocks fill slots 0, 1, 2 and so on by position, not through orderList.
			// Each list is created if null and cleared otherwise, so nations from an earlier
			// packet do not pile up.
			for (int i = 0; i < nPlayerCount; i++)
			{
				int AllyIdx = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
				int nAllyNationCnt = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
				if (MBChessManManager.Instance().l_ChessManRoomInfo[i].listAllyNation == null)
				{
					MBChessManManager.Instance().l_ChessManRoomInfo[i].listAllyNation = new List<int>();
				}
				else
				{
					MBChessManManager.Instance().l_ChessManRoomInfo[i].listAllyNation.Clear();
				}
				Debug.Log1("nAllyNationCnt" + nAllyNationCnt);
				for (int j = 0; j < nAllyNationCnt; j++)
				{
					int nAllyNation = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].listAllyNation.Add(nAllyNation);
				}
			}

			// In a competition room whose current scene is the competition scene, the TCP connect
			// view is switched off once room info arrives.
			if (MBGlobal.Instance().IsCompetition)
			{
				if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._030_COMPETITION)
				{
					Scene030Competition scene030 = MBSceneManager.Instance().GetCurrentSceneState() as Scene030Competition;
					if (scene030 != null)
					{
						scene030.SetTcpConnectView(false);
					}

				}
			}



			// Couple mode is on only when the byte is exactly 1.
			MBGamePlayManager.Instance().IsCouple = isCouple == 1;
			MBGlobal.Instance().IsSpeed = isSpeed;
			MBGlobal.Instance().isTeamRankingMatch = isFogShare;

			Debug.Log1("MBGlobal.Instance().isTeamRankingMatch : "+ MBGlobal.Instance().isTeamRankingMatch);
			// wait room 에만 들어왔을때.
			if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
			{
				Scene012WaitRoom scene012 = MBUtil.GetScene012WaitRoom();

				if (scene012 != null)
				{
					// The new team seat layout is enabled only when the play is TEAM, the room is
					// a team ranking match and the room is private. Every other combination passes
					// false.
					if (MBGamePlayManager.Instance().ePlayType == MB_TYPE_PLAY.TEAM)
					{
						if (MBGlobal.Instance().isTeamRankingMatch && MBGamePlayManager.Instance().m_bPrivateRoom)
						{
							scene012.SetNewTeamSeatReady(true);
						}
						else
						{
							scene012.SetNewTeamSeatReady(false);
						}
					}
					else
					{
						scene012.SetNewTeamSeatReady(false);
					}
					// These wait room calls run only after all parsing, because they read the
					// state written above. They update team types in the UI, then wait positions
					// with the room info number and charDic, then a refresh with the channel and
					// master change flags, then the finished step with the room change flag, then
					// matching info.
					scene012.ChangeTeamTypeToWaitCharacterUI();
					scene012.RecvWaitPositionStateInfo(nNumber, charDic);
					scene012.RefreshRoomPlayerInfo(true, bChannelChange, isMasterChangeRecv);
					scene012.RecvCommRoomInfo_Finished(bRoomChange);
					scene012.SetMatchingInfo();

				}
			}

			//###            END GET VALUE FROM PACKET            ############################################


			if (bRoomChange)
			{
				Debug.LogWarning("========= 상태변화 : ===============================");
	            if (bRoomChange)
				{
					Debug.LogWarning("방바뀜");

				}  
	            if (isChangeMaster)
	            {
		            Debug.LogWarning("방장 바뀜!");

				}
			}
			

			// The join state is set to complete in every scene. It is reached only when no range
			// check returned early.
			MBGlobal.Instance().SetDirectConnectState(DirectConnectState.COMPLETE_JOIN_ROOM);

			// 재시작할때는 자동으로 게임 시작...
			if (MBGlobal.Instance().ReGameStart)
			{
				// When a regame is flagged, the restart request is sent at once after joining.
				SendGameRestart();
			}
		}


		public static void ReceiveRoomFriendList(MBTcpPacket obj_Packet)
		{
			// ReceiveRoomFriendList parses friend blocks, then master blocks, into one list that
			// the wait room receives.
			int nIndex = 0;
			List<WaitRoomFriendInfo> roomFriendsInfo = new List<WaitRoomFriendInfo>();

			byte user_count = 0;
			// Each friend block holds a fixed-width UID, a card count byte and that many card
			// records.
			byte FriendCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex); // 1개 
			//friend Card
			for (int i = 0; i < FriendCount; i++)
			{
				// 없다면 uid안에 공백문자밖에 없다. 없다면
				WaitRoomFriendInfo wait = new WaitRoomFriendInfo();
				//친구의 UID
				var uid = MBUtil.GetString(obj_Packet.byte_Body, ref nIndex, (int)MBConst.NETWORK_UID_LENGTH);
				wait.strUID = uid;

				//친구의 카드수
				user_count = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);

				for (int j = 0; j < user_count; j++)
				{
					// Each card record is laid out as follows: an int64 id truncated to int, a
					// level byte, an int64 total price, a slot byte, then a skill byte and a level
					// byte for each entry in m_cardSkill. That entry count comes from the
					// MBInfoCard instance, so it must match what the sender writes.
					MBInfoCard temp = new MBInfoCard((int)MBUtil.GetInt64(obj_Packet.byte_Body, ref nIndex));
					temp.m_nLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
					temp.m_totalPrice = MBUtil.GetInt64(obj_Packet.byte_Body, ref nIndex);                      //8
					temp.m_nSlotNum = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);                        //1

					for (int k = 0; k < temp.m_cardSkill.Length; k++)
					{
						temp.m_cardSkill[k].InitCard();
						temp.m_cardSkill[k].m_nSkill = Convert.ToInt32(MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex));
						temp.m_cardSkill[k].m_nLv = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
					}
					wait.friendCards.Add(temp);
				}
				// Each card list is sorted with CardSortByGradeIngoreReverse before the block is
				// stored.
				wait.friendCards.Sort(MBSort.CardSortByGradeIngoreReverse);
				roomFriendsInfo.Add(wait);
			} // for

			// Each master block holds a number byte, a 50-byte name, a 100-byte image URL, then
			// the same card records. Masters are appended after friends, so the list holds friends
			// first.
			byte MasterCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex); // 1개 
			//Master Card
			for (int i = 0; i < MasterCount; i++)
			{
				WaitRoomFriendInfo wait = new WaitRoomFriendInfo();
				wait.iMasterNumber = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
				wait.strMasterName = MBUtil.GetString(obj_Packet.byte_Body, ref nIndex, 50);
				wait.strMasterImgUrl = MBUtil.GetString(obj_Packet.byte_Body, ref nIndex, 100);

				//마스터의 카드수
				user_count = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);

				for (int j = 0; j < user_count; j++)
				{
					MBInfoCard temp = new MBInfoCard((int)MBUtil.GetInt64(obj_Packet.byte_Body, ref nIndex));
					temp.m_nLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
					temp.m_totalPrice = MBUtil.GetInt64(obj_Packet.byte_Body, ref nIndex);                      //8
					temp.m_nSlotNum = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);                        //1

					for (int k = 0; k < temp.m_cardSkill.Length; k++)
					{
						temp.m_cardSkill[k].InitCard();
						temp.m_cardSkill[k].m_nSkill = Convert.ToInt32(MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex));
						temp.m_cardSkill[k].m_nLv = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
					}
					wait.friendCards.Add(temp);
				}
				wait.friendCards.Sort(MBSort.CardSortByGradeIngoreReverse);
				roomFriendsInfo.Add(wait);
			} // for


			// The list reaches the wait room only when that scene is current. Otherwise it is
			// parsed and dropped.
			if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
			{
				Scene012WaitRoom scene012 = MBUtil.GetScene012WaitRoom();
				if (scene012 != null)
				{
					scene012.SetFriendListinfo(roomFriendsInfo);
				}
			}
		}


		// 퀵플레이에서 이전에 플레이 하던 게임이 있을때
		public static void ReceiveReGameLastPlayRestart(MBTcpPacket obj_Packet)
		{
			// ReceiveReGameLastPlayRestart restores in-game state for a resumed quick play
			// session. Its first byte is the result.
			int nIndex = 0;
			int nEndIndex = 0;
			byte ret = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);



			// A result of 0 resets and disconnects the TCP manager, turns direct login off and
			// returns to the main menu, without reading the rest of the body.
			if (ret == 0) // 실패
			{
				// 실패처리 -> MAIN으로 전환							
				MBNetworkTcpManager.Instance().Init();
				MBNetworkTcpManager.Instance().Disconnect();
				MBGlobal.Instance().SetDirectLogin(false);
				MBSceneManager.Instance().ChangeScene(MB_SCENE._010_MAIN_MENU, null);
			}

			else // 성공
			{
				// Max turn is one byte.
				MBGamePlayManager.Instance().m_nMaxTurn = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);

				// One record is read for every slot in l_ChessManRoomInfo, so the slot count must
				// match the sender. Each record holds a local flag, server id, order, building
				// card count, cash, total money, dice level, friend name, friend picture URL,
				// first-play flag and user picture URL.
				for (int i = 0; i < MBChessManManager.Instance().l_ChessManRoomInfo.Count; i++)
				{
					if (MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex) == 1)
					{
						// The local user is the last slot whose flag byte is 1. If no slot is
						// flagged, index 0 is used.
						nEndIndex = i;
					}
					MBChessManManager.Instance().l_ChessManRoomInfo[i].n_ServerId = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].eOrder = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].nBuilingCardCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].dCash = MBUtil.GetInt64(obj_Packet.byte_Body, ref nIndex);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].dTotalMoney = MBUtil.GetInt64(obj_Packet.byte_Body, ref nIndex);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].byDiceLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].friendNickName = MBUtil.GetString(obj_Packet.byte_Body, ref nIndex, MBConst.NETWORK_UERNAME_LENGTH);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].friendPicURL = MBUtil.GetString(obj_Packet.byte_Body, ref nIndex, MBConst.NETWORK_PICURL_LENGTH);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].bFisrtPlay = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex) == 1;
					MBChessManManager.Instance().l_ChessManRoomInfo[i].cUserPicUrl = MBUtil.GetString(obj_Packet.byte_Body, ref nIndex, MBConst.NETWORK_PICURL_LENGTH);

				}
				// The local order can only be set after the loop, because it is looked up through
				// the final nEndIndex.
				MBChessManManager.Instance().SetLocalUserOrder(MBChessManManager.Instance().l_ChessManRoomInfo[nEndIndex].eOrder);
				MBGamePlayManager.Instance().n_RoomInfoMyIdx = nEndIndex;

				//황금열쇠 보유


				int nGoldKeyCnt = 0;
				MB_CHESSMAN chessmanName = MB_CHESSMAN.NULL;
				MBChessManRoomInfo roomInfo = null;
				// There is one gold key block per slot: a flag byte, an int32, a chessman order
				// byte, a key count and that many key bytes. A block is attached to the slot whose
				// eOrder matches the order byte, and the last match wins.
				for (int i = 0; i < MBChessManManager.Instance().l_ChessManRoomInfo.Count; i++)
				{
					if (MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex) == 1)
					{
						nEndIndex = i;
					}

					int nHaveGoldKeyCnt = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
					chessmanName = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);

					for (int j = 0; j < MBChessManManager.Instance().l_ChessManRoomInfo.Count; j++)
					{
						if (MBChessManManager.Instance().l_ChessManRoomInfo[j].eOrder == chessmanName)
						{
							roomInfo = MBChessManManager.Instance().l_ChessManRoomInfo[j];
						}
					}
					// For a matched block, a new key list replaces the old one, and roomInfo is
					// reset to null so the next block needs its own match. For an unmatched block,
					// only the key bytes are skipped, which keeps the offset aligned.
					if (roomInfo != null)
					{
						roomInfo.l_goldKeyIdx = new List<int>();
						nGoldKeyCnt = (int)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
						for (int j = 0; j < nGoldKeyCnt; j++)
						{
							roomInfo.l_goldKeyIdx.Add(MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex));
						}
						roomInfo = null;
					}
					else
					{
						nGoldKeyCnt = (int)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
						nIndex += nGoldKeyCnt;
					}
				}
				for (int i = 0; i < MBChessManManager.Instance().l_ChessManRoomInfo.Count; i++)
				{
					// Each slot's chessman first has its three gold key flags and reserve marks
					// cleared. If the slot has keys and its eOrder equals the chessman's e_Order,
					// key 4 sets PRISONEXIT with reserve 101, key 27 sets TRANSFERFREE with
					// reserve 103, and key 25 sets DOUBLEDICE with reserve 102. Other keys are
					// ignored, so keys [25,4] leave TRANSFERFREE false.
					MBChessMan tempChessMan = MBChessManManager.Instance().GetChessManByIndex(i);
					roomInfo = MBChessManManager.Instance().l_ChessManRoomInfo[i];

					if (tempChessMan != null)
					{
						if (tempChessMan.m_dIcGoldKeySkill != null)
						{
							tempChessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.PRISONEXIT] = false;
							tempChessMan.obj_UserInfo.SetPrisonExitReserve(false, 101);
							tempChessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.TRANSFERFREE] = false;
							tempChessMan.bFreePassTransfer = false;
							tempChessMan.obj_UserInfo.SetPrisonExitReserve(false, 103);
							tempChessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.DOUBLEDICE] = false;
							tempChessMan.bDoubleDiceNum = false;
							tempChessMan.obj_UserInfo.SetPrisonExitReserve(false, 102);
						}
					}

					if (roomInfo.l_goldKeyIdx != null)
					{
						if (roomInfo.l_goldKeyIdx.Count > 0)
						{
							if (tempChessMan != null)
							{
								if (roomInfo.eOrder == tempChessMan.e_Order)
								{
									if (tempChessMan.m_dIcGoldKeySkill != null)
									{
										if (roomInfo != null)
										{
											if (roomInfo.l_goldKeyIdx != null)
											{
												tempChessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.PRISONEXIT] = false;
												tempChessMan.obj_UserInfo.SetPrisonExitReserve(false, 101);
												tempChessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.TRANSFERFREE] = false;
												tempChessMan.bFreePassTransfer = false;
												tempChessMan.obj_UserInfo.SetPrisonExitReserve(false, 103);
												tempChessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.DOUBLEDICE] = false;
												tempChessMan.bDoubleDiceNum = false;
												tempChessMan.obj_UserInfo.SetPrisonExitReserve(false, 102);

												for (int j = 0; j < roomInfo.l_goldKeyIdx.Count; j++)
												{
													int key = roomInfo.l_goldKeyIdx[j];

													if (key == 4)
													{
														tempChessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.PRISONEXIT] = true;
														tempChessMan.obj_UserInfo.SetPrisonExitReserve(true, 101);
													}

													else if (key == 27)
													{
														tempChessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.TRANSFERFREE] = true;
														tempChessMan.bFreePassTransfer = true;
														tempChessMan.obj_UserInfo.SetPrisonExitReserve(true, 103);
													}
													else if (key == 25)
													{
														tempChessMan.m_dIcGoldKeySkill[MB_SKILL_GOLDKEY.DOUBLEDICE] = true;
														tempChessMan.bDoubleDiceNum = true;
														tempChessMan.obj_UserInfo.SetPrisonExitReserve(true, 102);
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}

				// reload all land datas
				MBLandData.LoadLandData();

				// Land data is reloaded before OnLoadDataLoaded runs, and the game state then
				// switches to RECONNECT_LOAD.
				OnLoadDataLoaded();
				// 현재 게임 리로드 스태이트로 바꿈.
				MBGamePlayManager.Instance().ChangeGameState(MB_GAME_STATE.RECONNECT_LOAD, MB_GAME_ACTION.NONE);
			}
		}





		// 게임시작전 리턴
		public static void ReceiveGameLastPlayRestart(MBTcpPacket obj_Packet)
		{
			// ReceiveGameLastPlayRestart handles the same reply before a game starts. A result of
			// 0 takes the same main menu path.
			int nIndex = 0;
			int nEndIndex = 0;
			byte ret = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
			

			if (ret == 0) // 실패
			{
				// 실패처리 -> MAIN으로 전환							
				MBNetworkTcpManager.Instance().Init();
				MBNetworkTcpManager.Instance().Disconnect();
				MBGlobal.Instance().SetDirectLogin(false);
				MBSceneManager.Instance().ChangeScene(MB_SCENE._010_MAIN_MENU, null);
			}

			else // 성공
			{
				// For a regame, the whole packet is passed on. The other handler starts its own
				// offset at 0, re-reads the result byte and then parses the same layout. The
				// return keeps the body from being parsed twice.
				if (MBGlobal.Instance().ReGameStart)
				{
					ReceiveReGameLastPlayRestart(obj_Packet);
					return;
				}
				MBGamePlayManager.Instance().m_nMaxTurn = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);

				for (int i = 0; i < MBChessManManager.Instance().l_ChessManRoomInfo.Count; i++)
				{
					if (MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex) == 1)
					{
						nEndIndex = i;
					}
					MBChessManManager.Instance().l_ChessManRoomInfo[i].n_ServerId = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].eOrder = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].nBuilingCardCount = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].dCash = MBUtil.GetInt64(obj_Packet.byte_Body, ref nIndex);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].dTotalMoney = MBUtil.GetInt64(obj_Packet.byte_Body, ref nIndex);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].byDiceLevel = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].friendNickName = MBUtil.GetString(obj_Packet.byte_Body, ref nIndex, MBConst.NETWORK_UERNAME_LENGTH);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].friendPicURL = MBUtil.GetString(obj_Packet.byte_Body, ref nIndex, MBConst.NETWORK_PICURL_LENGTH);
					MBChessManManager.Instance().l_ChessManRoomInfo[i].bFisrtPlay = MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex) == 1;

					MBChessManManager.Instance().l_ChessManRoomInfo[i].cUserPicUrl = MBUtil.GetString(obj_Packet.byte_Body, ref nIndex, MBConst.NETWORK_PICURL_LENGTH);
				}
				MBChessManManager.Instance().SetLocalUserOrder(MBChessManManager.Instance().l_ChessManRoomInfo[nEndIndex].eOrder);
				MBGamePlayManager.Instance().n_RoomInfoMyIdx = nEndIndex;

				//황금열쇠 보유


				int nGoldKeyCnt = 0;
				MB_CHESSMAN chessmanName = MB_CHESSMAN.NULL;
				MBChessManRoomInfo roomInfo = null;
				for (int i = 0; i < MBChessManManager.Instance().l_ChessManRoomInfo.Count; i++)
				{
					if (MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex) == 1)
					{
						nEndIndex = i;
					}

					int nHaveGoldKeyCnt = MBUtil.GetInt32(obj_Packet.byte_Body, ref nIndex);
					chessmanName = (MB_CHESSMAN)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);

					for (int j = 0; j < MBChessManManager.Instance().l_ChessManRoomInfo.Count; j++)
					{
						if (MBChessManManager.Instance().l_ChessManRoomInfo[j].eOrder == chessmanName)
						{
							roomInfo = MBChessManManager.Instance().l_ChessManRoomInfo[j];
						}
					}
					if (roomInfo != null)
					{
						roomInfo.l_goldKeyIdx = new List<int>();
						nGoldKeyCnt = (int)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
						for (int j = 0; j < nGoldKeyCnt; j++)
						{
							roomInfo.l_goldKeyIdx.Add(MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex));
						}
						roomInfo = null;
					}
					else
					{
						nGoldKeyCnt = (int)MBUtil.GetUInt8(obj_Packet.byte_Body, ref nIndex);
						nIndex += nGoldKeyCnt;
					}
				}

				// reload all land datas
				MBLandData.LoadLandData();

				// Unlike the regame path, this path stores gold key lists without applying them to
				// chessmen and leaves the game state unchanged.
				OnLoadDataLoaded();
			}
		}

		#endregion
}
