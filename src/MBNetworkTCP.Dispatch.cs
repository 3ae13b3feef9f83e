using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The receive dispatcher, the session state the other MBNetworkTCP parts share, and the senders
/// of the player's in-game choices. MBNetworkTcpManager queues each received frame with
/// AddRecvPacket; Update (called every frame by MBMainFrame) hands the queued packets, oldest
/// first, to the reader for their message type.
/// </summary>
public partial class MBNetworkTCP
{
	// Received packets not handled yet (filled by AddRecvPacket, emptied by Update and InitPacket).
	public static List<MBTcpPacket>		l_RecvedPacket		= new List<MBTcpPacket>();

	// The id the server gave this user in its COMM_CONNECT reply.
	public static int					n_UserServerId		= 0;

	// Where the land-info request of the current room stands.
	public static MB_LAND_DATA_STATE	e_LandDataState		= MB_LAND_DATA_STATE.NULL;

	// While set, the manager sends a keep-alive ping every few seconds.
	public static bool					m_enablePing		= false;

	// Set while a scene change was started by a TCP message.
	public static bool					m_bTcpChangeScene	= false;

	/// <summary>
	/// Kinds of the choice echoes below. They extend PACKET_ECHO_TYPE (1-3) in the same
	/// HST_PACKET_ECHO_DATA body: [0][payload length][kind][payload].
	/// </summary>
	public const byte ECHO_BUILD_SKILL_SELECT		= 10;	// order, skill, land
	public const byte ECHO_OLYMPIC_SELECT			= 11;	// order, select, land
	public const byte ECHO_GOLDKEY_MOVE_SELECT		= 12;	// order, select, land
	public const byte ECHO_GOLDKEY_PRE_SELECT		= 13;	// key type, order, select, land, step
	public const byte ECHO_GOLDKEY_OPEN_SELECT		= 14;	// order, select, land
	public const byte ECHO_GOLDKEY_INVITE_SELECT	= 15;	// sender order, receiver order
	public const byte ECHO_SELECT_CARD				= 16;	// order, card id
	public const byte ECHO_LASTPANG_SELECT			= 17;	// order, 1 accept / 0 decline
	public const byte ECHO_BUY_LAND_SELECT			= 18;	// order, 1 buy / 0 not (answer to a buy offer)
	public const byte ECHO_PRISON_SELECT			= 19;	// order, 1 pay the exit price / 0 roll for a double
	public const byte ECHO_TRAVEL_SELECT			= 20;	// order, land to fly to
	public const byte ECHO_SELL_SELECT				= 21;	// order, the lands sold to pay a toll (none: bankrupt)

	/// <summary>
	/// In-game actions of the room server (code free in MB_TCP_MSG_TYPE; the server side is
	/// stubs/GameServer/TcpGame.cs): [u8 action (MB_GAME_ACTION)][u8 order][payload], each queued as
	/// an MBAction and run in turn by MBGamePlayManager.RunNetworkAction.
	///   TURN_START            [u8 turn][u8 turn limit][u8 prison turns left]
	///   PRISON_EXIT_SELECT    [f64 exit price]    in prison: pay and roll, or roll for a double
	///   TRAVEL_SELECT         (none)    on the travel land: the land to fly to is picked
	///   DICE_ROLL             [u8 dice 1][u8 dice 2][u8 land id reached]    (the same land: still in prison)
	///   TRAVEL_SELECT_RESULT  [u8 land id]    the piece flies there
	///   LAND_ARRIVAL_OLYMPIC_SELECT (none)    to the player who landed: the land whose toll the olympic raises is picked
	///   LAND_OLYMPIC_LAND_INFO [u8 land id][f64 toll]    the raised toll
	///   LAND_ARRIVAL_NO_OWNER [u8 land id][f64 price]    buy offer to the player who landed
	///   LAND_ARRIVAL_OTHERS_SELL_SELECT [u8 land id][u8 owner][f64 toll]    too little cash: sell offer to the payer
	///   LAND_ARRIVAL_OTHERS_PASSAGE_DIRECT [u8 land id][u8 owner][f64 toll paid]
	///   USER_INFO_UPDATE      [f64 cash][f64 total assets]
	///   LAND_INFO_UPDATE      [u8 land id][u8 owner order, 255 none]    land bought or sold
	///   BANKRUPT              (none)
	/// The game ends with COMM_GAME_EXIT (RecvBankruptGameExit).
	/// </summary>
	public const MB_TCP_MSG_TYPE COMM_GAME_ACTION = (MB_TCP_MSG_TYPE)82;

	/// <summary>
	/// Hands every queued packet to its reader, oldest first. A reader may disconnect or empty the
	/// queue (InitPacket); the loop then stops. A packet is taken off the queue before its reader
	/// runs, so a reader that throws does not see it again.
	/// </summary>
	public static void Update()
	{
		while (l_RecvedPacket.Count > 0)
		{
			MBTcpPacket packet = l_RecvedPacket[0];
			l_RecvedPacket.RemoveAt(0);

			if (packet == null)
				continue;

			Dispatch(packet);
		}
	}

	private static void Dispatch(MBTcpPacket obj_Packet)
	{
		switch (obj_Packet.e_Type)
		{
			case MB_TCP_MSG_TYPE.COMM_CONNECT:						ReceiveComConnect(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_PING:							ReceivePing(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_DISCONNECT:					ReceiveDisconnect(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ERROR:						ReceiveError(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ZOMBIE:						ReceiveZombie(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_JOIN_ROOM:					ReceiveJoinRoom(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_EXIT_ROOM:					ReceiveExitRoom(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_GAMESTART:				ReceiveGameStart(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_INFO:					ReceiveRoomInfo(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_INGAME_START:			ReceiveIngameStart(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_SELECT_FIRST:			ReceiveSelectFirst(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_EXIT_OTHER:				ReceiveRoomExitOther(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_USER_CARD_DECK:				ReceiveCardInfo(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_LAND_INFO:				ReceiveGameLandInfo(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_FRIEND_LIST:				ReceiveRoomFriendList(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_BONUS_REWARD:			ReceiveGameEndReward(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_BONUS_REWARD_SELECT:		ReceiveGameEndRewardSelect(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_BONUS_REWARD_ITEM:		ReceiveBonusRewardItem(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_BONUS_REWARD_ADD_TICKET:	RecvGameBonusRewardAddTicket(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_BUY_ITEM:				RecvRoomBuyItem(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_AUTOPLAY_CHANGE:			RecvGameAutoPlayChange(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_ALL_LAND_INFO:			RecvGameAllLandInfo(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_LAST_PLAY:				ReceiveLastPlay(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_LAST_PLAY_RESTART:		ReceiveGameLastPlayRestart(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_INVITE_FRIEND_LIST:		RecvRoomInviteFriendList(obj_Packet); break;
			// The reader names are the other way round: 35 brings an invitation, 36 the answer to ours.
			case MB_TCP_MSG_TYPE.COMM_ROOM_INVITE_REQ:				RecvInviteRespond(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_INVITE_RES:				RecvInviteRequest(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_INVITE_RES_FAIL:			RecvInviteFailed(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_LAST_CARD_DECK:			ReceiveLastCardInfo(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_OPEN_STATUS_CHANGE:		RecvRoomOpenStatChange(obj_Packet); break;
			// In the game, the end waits for the actions before it (see COMM_GAME_ACTION).
			case MB_TCP_MSG_TYPE.COMM_GAME_EXIT:
				if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME)
					MBGamePlayManager.Instance().AddGameNetworkPacket(new MBAction(MB_GAME_ACTION.GAME_RESULT, MB_CHESSMAN.NULL, obj_Packet.byte_Body));
				else
					RecvBankruptGameExit(obj_Packet);
				break;
			case MB_TCP_MSG_TYPE.COMM_GAME_USER_INFO:				ReceiveUserInfo(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_RE_WAIT_ROOM:					ReceiveReWaitInfo(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_SPECIAL_LAND_INFO:		ReceiveEventLandInfo(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_WAITROOM_USER_INFO:			ReceiveUserInfoInWaitRoom(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_END_WAIT_BAN:			ReceiveUserRoomBAn(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_RESTART_LADDER_INFO:			ReceiveLadderInfo(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_GAGE_TIMEOUT:			ReceiveActionPass(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_INVITE_CANCEL:			RecvInviteCancel(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_ALL_LAND_INFO_DETAIL:	RecvGameAllLandInfoDeTail(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_ITEM_REPURCHASE:			RecvRoomItemRepurchase(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_ITEM_FREE:				RecvRoomItemFree(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_CHAT_INFO:				RecvRoomChatInfo(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_GET_ROUND_KEY:			RecvGetRoundKey(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_MATCHING_FORCEJOIN:		ReceiveForceJoin(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_USER_IS_AI:				ReceiveUserIsAi(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_LAND_EVENT:				ReceiveEventLand(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_EXIT_TIMEOUT:			ReceiveTimeOut(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOMITEM_BUFF:				ReceiveRoomItemBuff(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_ALL_LAND_INFO_NATIONITEM:	RecvGameAllLandNationSkill(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_COMPETITION_MATCH_CANCEL:		RecvCompetitionCancel(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_COMPETITION_ORDER_INFO:		ReceiveCompetitionOrderInfo(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_COMPETITION_ORDER_RESULT:		ReceiveCompetitionResult(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_TIME_OVER_SEC:			ReceiveComepetitonRemainTime(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_SPECIAL_LAND_INFO_NEW:	ReceiveEventLandInfoNew(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_USER_INFO_V2:			ReceiveUserInfoV2(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_WAITROOM_USER_INFO_V2:		ReceiveUserInfoInWaitRoomV2(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_ROOM_DATA_ECHO:				ReceiveRoomDataEcho(obj_Packet); break;
			case COMM_GAME_ACTION:									ReceiveGameAction(obj_Packet); break;
			case MB_TCP_MSG_TYPE.COMM_GAME_RESULT_REWORD_BD_PACK:	ReceiveGameResultRewardPack(obj_Packet); break;

			default:
				// No reader in the game for this type (e.g. the room echoes 9 and 200 relayed from
				// other players): dropped.
				Debug.Log(string.Format("### TCP {0} ({1} bytes) not handled", obj_Packet.e_Type, obj_Packet.byte_Body.Length));
				break;
		}
	}

	/// <summary>
	/// A SERVER_LOG payload the room server relayed to everyone in the room, the sender too:
	/// [0][payload length][payload]. An emoticon (length 5: charIdx, type, idx, order, option) or a
	/// chat line (length NETWORK_CHAT_lENGTH + 2: order, option, text) is shown as a balloon at the
	/// sender's place (wait position in the wait room, order in the game); other payloads are the
	/// server's own.
	/// </summary>
	public static void ReceiveRoomDataEcho(MBTcpPacket obj_Packet)
	{
		byte[] body = obj_Packet.byte_Body;
		if (body.Length < 3)
			return;
		int nLength = (body[0] << 8) | body[1];
		int nCharIdx = 0, nEmoType = (int)FMChat.EmoticonType.kInputText, nIdx = 0, nOrder, nOption;
		string strChat = string.Empty;
		if (nLength == 5 && body.Length >= 7)
		{
			nCharIdx = body[2]; nEmoType = body[3]; nIdx = body[4]; nOrder = body[5]; nOption = body[6];
		}
		else if (nLength == MBConst.NETWORK_CHAT_lENGTH + 2 && body.Length >= 4)
		{
			nOrder = body[2]; nOption = body[3];
			strChat = System.Text.Encoding.UTF8.GetString(body, 4, Math.Min(MBConst.NETWORK_CHAT_lENGTH, body.Length - 4)).TrimEnd('\0');
		}
		else
			return;

		Scene012WaitRoom waitRoom = MBSceneManager.Instance().GetCurrentSceneState() as Scene012WaitRoom;
		Scene013Game game = MBSceneManager.Instance().GetCurrentSceneState() as Scene013Game;
		if (waitRoom != null && waitRoom.m_chat != null && waitRoom.m_chat.m_roomData != null)
			waitRoom.m_chat.PlayEmoTicon(nCharIdx, nEmoType, nIdx, (MB_CHESSMAN)nOrder, strChat, (FM_Chat_Option)nOption);
		else if (game != null)
			game.PlayEmoTicon(nCharIdx, nEmoType, nIdx, (MB_CHESSMAN)nOrder, strChat, (FM_Chat_Option)nOption);
	}

	/// <summary>Queues one in-game action of the server (layout at COMM_GAME_ACTION).</summary>
	public static void ReceiveGameAction(MBTcpPacket obj_Packet)
	{
		byte[] body = obj_Packet.byte_Body;
		if (body.Length < 2)
			return;
		byte[] payload = new byte[body.Length - 2];
		Buffer.BlockCopy(body, 2, payload, 0, payload.Length);
		MBGamePlayManager.Instance().AddGameNetworkPacket(new MBAction((MB_GAME_ACTION)body[0], (MB_CHESSMAN)body[1], payload));
	}

	/// <summary>
	/// The answer to the result's reward request (SendGameResultRewardPack): [u8 card count] (the
	/// server stand-in gives none). The building pack opens on it; closing it asks for the game-end
	/// bonus rewards (GAME_BONUS_REWARD, none left: CheckOut) and goes back to the wait room
	/// (HST_PONG_REWAIT, answered by COMM_RE_WAIT_ROOM).
	/// </summary>
	public static void ReceiveGameResultRewardPack(MBTcpPacket obj_Packet)
	{
		MBOpenPackPopup pack = MBUIStateManager.Instance.PushOpenPackBuildingPopup(MBOpenPackPopup.receivePackType, new List<MBInfoCard>());
		if (pack == null)
			return;
		pack.CloseCallback = () =>
		{
			SendGameBonusReward();
			MBGamePlayManager.ExitGameScene();
		};
	}

	#region choice echoes

	// Sends one choice echo: [0][payload length][kind][payload] on HST_PACKET_ECHO_DATA.
	private static void SendChoiceEcho(byte byKind, params byte[] payload)
	{
		int nLength = payload.Length + 1;
		byte[] buffer = new byte[2 + nLength];
		buffer[0] = (byte)(nLength >> 8);
		buffer[1] = (byte)(nLength & 0xFF);
		buffer[2] = byKind;
		Buffer.BlockCopy(payload, 0, buffer, 3, payload.Length);

		MBNetworkTcpManager.Instance().Send(MB_TCP_MSG_TYPE.HST_PACKET_ECHO_DATA, buffer);
	}

	private static byte LocalOrder()
	{
		MBChessMan localUser = MBChessManManager.Instance().GetLocalUser();
		return (localUser != null) ? (byte)localUser.e_Order : (byte)0xFF;	// 0xFF: nobody
	}

	// Building-skill target picked on the board.
	public static void Send_RoomEcho_BuildSkillSelect(MB_CHESSMAN eOrder, GAME_SKILL_BUILDING_CARD eSkill, int nLandId)
	{
		SendChoiceEcho(ECHO_BUILD_SKILL_SELECT, (byte)eOrder, (byte)eSkill, (byte)nLandId);
	}

	// Olympic land picked on arrival.
	public static void Send_RoomEcho_LandArrivalOlympicSelect(MB_CHESSMAN eOrder, int nSelect, int nLandId)
	{
		SendChoiceEcho(ECHO_OLYMPIC_SELECT, (byte)eOrder, (byte)nSelect, (byte)nLandId);
	}

	// Gold key: land to move to.
	public static void Send_RoomEcho_GoldKeyMoveSelect(MB_CHESSMAN eOrder, int nSelect, int nLandId)
	{
		SendChoiceEcho(ECHO_GOLDKEY_MOVE_SELECT, (byte)eOrder, (byte)nSelect, (byte)nLandId);
	}

	// Gold key of the given type (MB_GOLDKEY_TYPE value): target land, with the step of a
	// two-step pick (exchange: 0 own land, 1 other land).
	public static void Send_RoomEcho_GoldKeyPreSelect(int nKeyType, MB_CHESSMAN eOrder, int nSelect, int nLandId, int nStep)
	{
		SendChoiceEcho(ECHO_GOLDKEY_PRE_SELECT, (byte)nKeyType, (byte)eOrder, (byte)nSelect, (byte)nLandId, (byte)nStep);
	}

	// Gold key: land to open.
	public static void Send_RoomEcho_GoldKeyOpenSelect(MB_CHESSMAN eOrder, int nSelect, int nLandId)
	{
		SendChoiceEcho(ECHO_GOLDKEY_OPEN_SELECT, (byte)eOrder, (byte)nSelect, (byte)nLandId);
	}

	// Gold key: player invited (sender and receiver orders).
	public static void Send_RoomEcho_GoldKeyInviteSelect(MB_CHESSMAN eSendOrder, MB_CHESSMAN eRecvOrder)
	{
		SendChoiceEcho(ECHO_GOLDKEY_INVITE_SELECT, (byte)eSendOrder, (byte)eRecvOrder);
	}

	// Roulette/slot: the card the local player picked.
	public static void Send_RoomEcho_SelectCard(int nCardId)
	{
		SendChoiceEcho(ECHO_SELECT_CARD, LocalOrder(), (byte)nCardId);
	}

	// Last pang: 1 takes it, 0 declines.
	public static void Send_LastPang_Select(int nSelect)
	{
		SendChoiceEcho(ECHO_LASTPANG_SELECT, LocalOrder(), (byte)nSelect);
	}

	// Buy offer on a free land: 1 buys, 0 does not.
	public static void Send_BuyLandSelect(bool bBuy)
	{
		SendChoiceEcho(ECHO_BUY_LAND_SELECT, LocalOrder(), (byte)(bBuy ? 1 : 0));
	}

	// Prison: 1 pays the exit price, 0 rolls for a double.
	public static void Send_PrisonSelect(bool bPay)
	{
		SendChoiceEcho(ECHO_PRISON_SELECT, LocalOrder(), (byte)(bPay ? 1 : 0));
	}

	// Travel: the land to fly to.
	public static void Send_TravelSelect(int nLandId)
	{
		SendChoiceEcho(ECHO_TRAVEL_SELECT, LocalOrder(), (byte)nLandId);
	}

	// Sell offer: the lands sold to pay the toll (none gives up: bankrupt).
	public static void Send_SellSelect(List<MBLand> listLand)
	{
		List<byte> payload = new List<byte> { LocalOrder() };
		foreach (MBLand land in listLand) payload.Add((byte)land.n_Id);
		SendChoiceEcho(ECHO_SELL_SELECT, payload.ToArray());
	}

	#endregion
}
