using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static GameFixture;

/// <summary>Make or join a room (the wait room), competition mode, chat and emoticons in the wait room.</summary>
[Collection("game")]
public class RoomTests
{
	readonly GameFixture m_game;

	public RoomTests(GameFixture game) { m_game = game; }


	static MBStack<MBUIState> Popups() => MBUIStateManager.Instance.m_sSceneState;


	void BackToMainMenu(Scene011MakeRoom makeRoom)
	{
		makeRoom.OnClickedBackKey();
		Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU
			&& Find<Scene010MainMenu>() != null && !Find<Scene010MainMenu>().isMainNoticeFlow && Popups().Count == 0), "not back at the main menu: " + MBSceneManager.Instance().GetCurrentScene() + " " + Top());
	}

	Scene012WaitRoom WaitForRoom()
	{
		Scene012WaitRoom waitRoom = Find<Scene012WaitRoom>();
		Assert.True(m_game.RunUntil(() => !waitRoom.IsOpenSelectChannel() && MBChessManManager.Instance().GetMyRoomInfo() != null
			&& MBChessManManager.Instance().GetMyRoomInfo().str_uid == MBUserInfo.Instance.strUID), "not in a room");
		return waitRoom;
	}

	// Channel panel -> "make room": the server makes a private room with the player as its owner and AI players
	// (from the state file) in the other seats; back leaves the room for the channel panel, back again the scene.
	[Fact]
	public void MakeRoomFillsTheOtherSeatsWithAiAndBackLeavesIt()
	{
		Scene011MakeRoom makeRoom = m_game.OpenChannels();
		makeRoom.OnClickedMakeRoom();
		Scene012WaitRoom waitRoom = WaitForRoom();

		List<MBChessManRoomInfo> seats = MBChessManManager.Instance().l_ChessManRoomInfo;
		Assert.True(MBGamePlayManager.Instance().m_bPrivateRoom);
		Assert.Equal(makeRoom.nRoomMaxPlayer, seats.Count);
		Assert.Equal(MB_ROOM_UER_TYPE.OWNER, MBChessManManager.Instance().GetMyRoomInfo().e_RoomUserType);
		Assert.Equal(MBUserInfo.Instance.strNickname, MBChessManManager.Instance().GetMyRoomInfo().str_UserName);
		var aiNames = Obj(m_game.Server.State.Root, "tcp")["ai"].AsArray().Select(a => (string)a["name"]).ToList();
		foreach (var seat in seats.Where(s => s.str_uid != MBUserInfo.Instance.strUID))
		{
			Assert.True(seat.bAI);
			Assert.Contains(seat.str_UserName, aiNames);
		}
		Assert.True(MBGamePlayManager.Instance().IsEchoServerRole());

		waitRoom.OnClickedBackKey();
		Assert.True(m_game.RunUntil(() => waitRoom.IsOpenSelectChannel() && !MBNetworkTcpManager.Instance().IsConnected()), "still in the room");
		BackToMainMenu(makeRoom);
	}

	// An open seat's button asks the server for the friends who can be invited and lists them; inviting one (yes in the
	// confirmation) sends the invite, the friend takes the seat and the list closes.
	[Fact]
	public void FriendInvitedIntoAnOpenSeatTakesIt()
	{
		Scene011MakeRoom makeRoom = m_game.OpenChannels();
		makeRoom.OnClickedMakeRoom();
		Scene012WaitRoom waitRoom = WaitForRoom();
		int slot = MBChessManManager.Instance().l_ChessManRoomInfo.First(s => s.bAI).byWaitPosition;
		waitRoom.OnClickedSeat(slot);
		Assert.True(m_game.RunUntil(() => Top() is MBSelectInviteFriendPopup), "no friend list");
		var popup = (MBSelectInviteFriendPopup)Top();
		Assert.Equal((byte)SEAT_STATE.eInviteSelecting, waitRoom.m_dicSeatState[slot]);
		JsonArray friends = (JsonArray)GameServer.State.Clone(m_game.Server.State.Root["friends"]);
		Assert.Equal(friends.Count, popup.m_gridFriend.Elements.Count);

		var row = popup.m_gridFriend.Elements[0].GetComponent<SelectInviteFriendElement>();
		Assert.True(m_game.RunUntil(() => GameFixture.Field<InviteFriendUID>(row, "m_onAirFriendInfo") != null), "the row shows no friend");
		MBFriendInfo friend = GameFixture.Field<MBFriendInfo>(row, "m_friendInfo");
		row.OnClickedInviteFriend();
		Assert.True(m_game.RunUntil(() => Top() is MBBasicBtn2Popup), "no invite confirmation");
		((MBBasicBtn2Popup)Top()).OnBtn0();
		Assert.True(m_game.RunUntil(() => Popups().Count == 0 && MBChessManManager.Instance().l_ChessManRoomInfo.Exists(s => s.byWaitPosition == slot && s.str_uid == friend.strUID)), "the friend did not come");
		Assert.Equal((string)friends.First(f => (string)f["uid"] == friend.strUID)["nickname"], MBChessManManager.Instance().l_ChessManRoomInfo.First(s => s.byWaitPosition == slot).str_UserName);

		waitRoom.OnClickedBackKey();
		Assert.True(m_game.RunUntil(() => waitRoom.IsOpenSelectChannel() && !MBNetworkTcpManager.Instance().IsConnected()), "still in the room");
		BackToMainMenu(makeRoom);
	}

	// Channel panel -> "quick start" joins a room; the owner's start (ST_ROUND) makes the server start the game:
	// the game scene loads with one piece a seat and the channel's energy is paid.
	[Fact]
	public void QuickStartJoinsARoomAndTheOwnersStartLoadsTheGame()
	{
		Scene011MakeRoom makeRoom = m_game.OpenChannels();
		makeRoom.OnClickedDirectStart();
		Scene012WaitRoom waitRoom = WaitForRoom();
		Assert.False(MBGamePlayManager.Instance().m_bPrivateRoom);
		int energy = MBUserInfo.Instance.nEnergy.Val;
		int seats = MBChessManManager.Instance().l_ChessManRoomInfo.Count;

		waitRoom.OnClickedStart();
		Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME && Find<Scene013Game>() != null), "no game");
		int needs = MBDesignData.GetRoomLevelNeedsEnergy((int)MBGamePlayManager.Instance().m_eTypeChannel);
		Assert.True(m_game.RunUntil(() => energy - MBUserInfo.Instance.nEnergy.Val == needs), "the room's energy was not spent");
		Assert.Equal(seats, MBChessManManager.Instance().l_ChessManRoomInfo.Select(s => s.eOrder).Distinct().Count());
		Assert.Contains(MBChessManManager.Instance().l_ChessManRoomInfo, s => s.str_uid == MBUserInfo.Instance.strUID && s.eOrder == MBChessManManager.Instance().e_LocalUserOrder);

		// Leaving the game (REQ_EXIT_ROOM) takes the player back to the main menu.
		MBNetworkTCP.SendExitRoom();
		Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU
			&& Find<Scene010MainMenu>() != null && !Find<Scene010MainMenu>().isMainNoticeFlow && Popups().Count == 0), "not back at the main menu: " + MBSceneManager.Instance().GetCurrentScene() + " " + Top());
	}

	// A channel whose entry money the player's money does not reach is refused with a notice (no connection);
	// a room server with no room (tcp_type 3 on every retry) ends in the "no room" popup, whose button frees the panel.
	[Fact]
	public void ChannelEntryIsRefusedWithoutMoneyOrRoom()
	{
		Scene011MakeRoom makeRoom = m_game.OpenChannels();
		int expert = (int)MB_TYPE_CHANNEL.EXPERT;
		Assert.True(MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money < MBDesignData.GetRoomNeedsInitMoney(expert));
		makeRoom.OnSelectChannelID(expert);
		Assert.True(m_game.RunUntil(() => GameFixture.Field<int>(makeRoom, "m_selectChannel") == expert));
		makeRoom.OnClickedDirectStart();
		var notice = Assert.IsAssignableFrom<MBBasicBtn0Popup>(Top());
		Assert.True(m_game.RunUntil(() => notice.m_lDesc.text == MBText.channel_enter_fail2), notice.m_lDesc.text);
		Assert.False(makeRoom.ClickJoinRoom);
		Assert.True(m_game.RunUntil(() => Popups().Count == 0 && GameFixture.Field<int>(makeRoom, "m_selectChannel") != expert));

		JsonObject tcp = Obj(m_game.Server.State.Root, "tcp");
		lock (m_game.Server.State.Lock) tcp["room_server_tcp_type"] = 3;
		try
		{
			makeRoom.OnClickedDirectStart();
			Assert.True(m_game.RunUntil(() => Top() is MBBasicBtn1Popup), "no popup");
		}
		finally { lock (m_game.Server.State.Lock) tcp.Remove("room_server_tcp_type"); }
		var noRoom = (MBBasicBtn1Popup)Top();
		Assert.True(m_game.RunUntil(() => noRoom.m_lDesc.text == MBText.popup_error_no_room), noRoom.m_lDesc.text);
		Assert.False(MBNetworkTcpManager.Instance().IsConnected());
		noRoom.OnBtn0();
		Assert.False(makeRoom.ClickJoinRoom);
		Assert.True(m_game.RunUntil(() => Popups().Count == 0));
		BackToMainMenu(makeRoom);
	}

	// In the wait room the player's emoticon goes to the room server (SERVER_LOG), which relays it to the whole room;
	// the relayed copy shows the emoticon's balloon at the player's seat.
	[Fact]
	public void WaitRoomEmoticonShowsItsBalloonAtThePlayersSeat()
	{
		Scene011MakeRoom makeRoom = m_game.OpenChannels();
		makeRoom.OnClickedMakeRoom();
		Scene012WaitRoom waitRoom = WaitForRoom();
		FMChat chat = waitRoom.m_chat;
		Assert.True(m_game.RunUntil(() => chat.m_roomData != null), "no chat");
		var mySeat = (MB_CHESSMAN)MBChessManManager.Instance().GetMyRoomInfo().byWaitPosition;
		Transform face = null;
		for (int i = 0; i < chat.m_emoticonParent.transform.childCount; i++)
			if (chat.m_emoticonParent.transform.GetChild(i).name.EndsWith("_0_0")) face = chat.m_emoticonParent.transform.GetChild(i);
		Assert.NotNull(face);

		chat.OnClickEmotiCon(face.gameObject);
		Assert.True(m_game.RunUntil(() => chat.m_dicEmoticon.ContainsKey(mySeat) && chat.m_dicEmoticon[mySeat] != null
			&& chat.m_dicEmoticon[mySeat].gameObject.activeInHierarchy), "no balloon");

		waitRoom.OnClickedBackKey();
		Assert.True(m_game.RunUntil(() => waitRoom.IsOpenSelectChannel() && !MBNetworkTcpManager.Instance().IsConnected()), "still in the room");
		BackToMainMenu(makeRoom);
	}

	// In the wait room a custom phrase typed into the chat and submitted goes to the room server as a chat line
	// (SERVER_LOG), which relays it to the room: the relayed line shows as a text balloon at the player's seat and
	// joins the chat history.
	[Fact]
	public void WaitRoomChatLineShowsInTheBalloonAndTheHistory()
	{
		Scene011MakeRoom makeRoom = m_game.OpenChannels();
		makeRoom.OnClickedMakeRoom();
		Scene012WaitRoom waitRoom = WaitForRoom();
		FMChat chat = waitRoom.m_chat;
		Assert.True(m_game.RunUntil(() => chat.m_roomData != null && !chat.EmoTiconDelay), "no chat");
		var mySeat = (MB_CHESSMAN)MBChessManManager.Instance().GetMyRoomInfo().byWaitPosition;
		EmoticonText custom = null;
		for (int i = 0; i < chat.m_emoticonParent.transform.childCount; i++)
			if (chat.m_emoticonParent.transform.GetChild(i).name.EndsWith("_" + (int)FMChat.EmoticonType.kInputText + "_0"))
				custom = chat.m_emoticonParent.transform.GetChild(i).GetComponent<EmoticonText>();
		Assert.NotNull(custom);

		string line = "hello room " + DateTime.UtcNow.Ticks % 1000;
		custom.m_input.value = line;
		custom.m_input.Submit();
		Assert.True(m_game.RunUntil(() => chat.m_dicEmoticon.TryGetValue(mySeat, out FMChatBalloon b) && b != null
			&& b.m_strText == line && b.gameObject.activeInHierarchy), "no text balloon");
		Assert.Contains(line, FMChatHistory.Instance().GetChatHistory());

		waitRoom.OnClickedBackKey();
		Assert.True(m_game.RunUntil(() => waitRoom.IsOpenSelectChannel() && !MBNetworkTcpManager.Instance().IsConnected()), "still in the room");
		BackToMainMenu(makeRoom);
	}

	// In the game, an AI player's block button on its board opens the report popup; its report sends FuncChatReport
	// (recorded by the server with the player's chat history), blocks that player (its chat is off) and shows the
	// confirmation.
	[Fact]
	public void InGameReportIsRecordedAndConfirmed()
	{
		Scene011MakeRoom makeRoom = m_game.OpenChannels();
		makeRoom.OnClickedDirectStart();
		Scene012WaitRoom waitRoom = WaitForRoom();
		waitRoom.OnClickedStart();
		MBChessMan ai = null;
		Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME && Find<Scene013Game>() != null
			&& (ai = MBChessManManager.Instance().GetChessManList().FirstOrDefault(c => c.str_uid != MBUserInfo.Instance.strUID
				&& c.obj_UserInfo != null && c.obj_UserInfo.UserChessMan == c)) != null), "no game with the players' boards");
		int reports;
		lock (m_game.Server.State.Lock) reports = m_game.Server.State.Root["reports"]?.AsArray().Count ?? 0;
		FMChatHistory.Instance().AddChat("a line before the report");

		ai.obj_UserInfo.OnclickedBlockBtn();
		FMPopupBlock block = MBPopupManager.Instance().GetGamePopupUi(MB_POPUP_TYPE.BLOCK).GetComponent<FMPopupBlock>();
		try
		{
			block.OnclickedReport();
			var done = Assert.IsType<MBBasicBtn6Popup>(Top());
			Assert.True(m_game.RunUntil(() => done.m_lDesc.text == string.Format(MBText.ingame_report_complete, ai.str_Name)), done.m_lDesc.text);
			Assert.True(m_game.RunUntil(() => { lock (m_game.Server.State.Lock) return (m_game.Server.State.Root["reports"]?.AsArray().Count ?? 0) > reports; }), "no report");
			string sent;
			lock (m_game.Server.State.Lock) sent = m_game.Server.State.Root["reports"].AsArray().Last().ToJsonString();
			Assert.Contains(ai.str_uid, sent);
			Assert.Contains("a line before the report", sent);
			Assert.Null(FMChatHistory.Instance().GetChatHistory());
			Assert.True(Singleton<FMChatBanData>.Instance.IsReportPlayer(ai.str_uid));
			Assert.False(MBChessManManager.Instance().GetChattingOn(ai.str_uid));
		}
		finally { Singleton<FMChatBanData>.Instance.RemoveBanList(ai.str_uid); }

		MBNetworkTCP.SendExitRoom();
		Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU
			&& Find<Scene010MainMenu>() != null && !Find<Scene010MainMenu>().isMainNoticeFlow && Popups().Count == 0), "not back at the main menu: " + MBSceneManager.Instance().GetCurrentScene() + " " + Top());
	}

	// Main menu -> competition mode: the competition scene with the ticket count the server gave.
	Scene030Competition OpenCompetition(int tickets)
	{
		Find<Scene010MainMenu>().OnClickedCompetitionMode();
		Scene030Competition competition = null;
		string ticketText = null;
		Assert.True(m_game.RunUntil(() => (competition = Find<Scene030Competition>()) != null && MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._030_COMPETITION
			&& (ticketText = GameFixture.Field<UILabel>(competition, "m_lbTicket").text) == string.Format(MBText.competition_actionpoint, tickets, MBDesignData.m_CompetitionDesign.max_ticket)
			&& !FMCompetitionGuide.IsPossibleOpen()), "no competition scene: " + ticketText);
		FMCompetitionGuide guide = Find<FMCompetitionGuide>();
		if (guide != null) guide.OnClickClose();
		Assert.True(m_game.RunUntil(() => Popups().Count == 0), "open: " + Top());
		// The player's ranking comes from the leaderboard a frame later; then the screen's wait ends.
		Assert.True(m_game.RunUntil(() => GameFixture.Field<int>(MBGlobal.Instance().m_MainFrame, "m_nWaitPopupCnt") == 0), "still waiting");
		return competition;
	}

	static JsonObject UserCompetition(GameFixture game) { return Obj(Obj(Obj(game.Server.State.Root, "design"), "FuncCompetitionDesign"), "user_info"); }

	// Competition mode -> start: the room server matches the player with an AI player and starts the match at once
	// (no wait room); the game scene loads as a competition game of two, whose pieces play (here on auto-play) to
	// the result.
	[Fact]
	public void CompetitionMatchPlaysToItsResult()
	{
		JsonObject tcp = m_game.Server.State.Root["tcp"].AsObject();
		lock (m_game.Server.State.Lock) tcp["turn_limit"] = 3;
		try
		{
			MBGamePlayManager.Instance().n_ChessManNumber = 0;	// as after the start, before any room was made
			Scene030Competition competition = OpenCompetition((int)UserCompetition(m_game)["challenge_ticket"]);
			competition.OnClickedGameStart();
			Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME && Find<Scene013Game>() != null
				&& MBChessManManager.Instance().GetLocalUser() != null && MBGamePlayManager.Instance().IsGamePlayReady), "no game");
			Assert.True(MBGlobal.Instance().IsCompetition);
			List<MBChessManRoomInfo> seats = MBChessManManager.Instance().l_ChessManRoomInfo;
			Assert.Equal(2, seats.Count);
			Assert.Contains(seats, s => s.str_uid == MBUserInfo.Instance.strUID);
			Assert.Contains(seats, s => s.bAI);
			Assert.Equal(2, MBChessManManager.Instance().GetChessManCnt());
			Find<Scene013Game>().OnChangeAutoStateOff();
			Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._017_RESULT && Find<Scene017Result>() != null), "no result");
		}
		finally { lock (m_game.Server.State.Lock) tcp.Remove("turn_limit"); }

		MBNetworkTCP.SendExitRoom();
		Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU
			&& Find<Scene010MainMenu>() != null && !Find<Scene010MainMenu>().isMainNoticeFlow && Popups().Count == 0), "not back at the main menu: " + MBSceneManager.Instance().GetCurrentScene() + " " + Top());
	}

	// Without a ticket the start button opens the ticket shop instead of matching; back leaves for the main menu.
	[Fact]
	public void CompetitionWithoutTicketsOpensTheTicketShop()
	{
		JsonObject user = UserCompetition(m_game);
		int tickets = (int)user["challenge_ticket"];
		lock (m_game.Server.State.Lock) user["challenge_ticket"] = 0;
		Scene030Competition competition;
		try { competition = OpenCompetition(0); }
		finally { lock (m_game.Server.State.Lock) user["challenge_ticket"] = tickets; }
		competition.OnClickedGameStart();
		var shop = Assert.IsType<FMCompetitionBuyTicket>(Top());
		Assert.True(shop.IsIntentionToGamePlay);
		Assert.False(MBNetworkTcpManager.Instance().IsConnected());
		shop.OnClickClose();
		Assert.True(m_game.RunUntil(() => Popups().Count == 0 && shop == null));
		// Back closes what is still shown (the top-100 panel) one press at a time, then leaves.
		for (int i = 0; i < 3 && MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._030_COMPETITION; i++)
		{
			competition.OnClickedBackKey();
			EngineHost.Frame();
		}
		Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU
			&& Find<Scene010MainMenu>() != null && !Find<Scene010MainMenu>().isMainNoticeFlow && Popups().Count == 0), "not back at the main menu: " + MBSceneManager.Instance().GetCurrentScene() + " " + Top());
	}

	static JsonObject Obj(JsonObject o, string key) { return o[key].AsObject(); }
}
