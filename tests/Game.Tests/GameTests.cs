using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>The board game: the in-game tutorial against the device AI; the networked game to its result.</summary>
[Collection("game")]
public class GameTests
{
	readonly GameFixture m_game;

	public GameTests(GameFixture game) { m_game = game; }

	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	// Main menu -> game start -> original mode (channel screen) -> "tutorial" -> confirm: the scripted game against the
	// device AI runs on the board built from the land table with no server: the player reads the explanations, rolls,
	// walks the scripted 3 lands and buys the land; the AI rolls onto it, pays the toll and goes bankrupt; the game
	// ends and (the player having played before) goes back to the main menu, with the tutorial's reward card.
	[Fact]
	public void IngameTutorialRunsToItsEnd()
	{
		Scene010MainMenu menu = Find<Scene010MainMenu>();
		menu.OnClickedGameStart();
		menu.OnClickedOriginalMode();
		Assert.True(m_game.RunUntil(() => Find<Scene011MakeRoom>() != null), "no channel screen");
		Find<Scene011MakeRoom>().OnClickedIngameTutorial();
		Find<MBBasicBtn2Popup>().OnBtn0();
		Assert.True(m_game.RunUntil(() => Find<Scene013Game>() != null), "no game scene");
		Assert.Equal(32, MBLandManager.Instance().GetLandList().Count);

		MBGamePlayManager gm = MBGamePlayManager.Instance();
		MB_CHESSMAN boughtOwner = MB_CHESSMAN.NULL;
		double aiCashBefore = 0, aiCashAfterToll = 0, toll = 0;
		bool aiBankrupt = false;
		Assert.True(m_game.RunUntil(() =>
		{
			MBChessMan ai = MBChessManManager.Instance().GetChessManByOrder(MB_CHESSMAN.ORDER_1);
			if (ai != null && gm.m_nTutoIdx <= 8) aiCashBefore = ai.GetMoneyCash();
			if (ai != null && gm.m_nTutoIdx == 10)
			{
				MBLand land = ai.GetCurrentLand();
				boughtOwner = land.e_Owner;
				toll = land.GetLandUIPassagePrice();
				aiCashAfterToll = ai.GetMoneyCash();
			}
			if (ai != null && ai.IsBankrupt) aiBankrupt = true;
			MBIngameTutorialManager tm = gm.m_objTutorialManager;
			if (tm != null && tm.m_bExplainVisible) tm.OnClickedNext();
			if (gm.obj_GameDiceButton != null && gm.obj_GameDiceButton.m_bEnable && gm.IsMyTurn()) gm.obj_GameDiceButton.DicePress(false, true);
			PopupBuyLand buy = Find<PopupBuyLand>();
			if (buy != null && buy.gameObject.activeInHierarchy && buy.m_land != null) buy.OnClickedBuy();
			return MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU && Find<Scene010MainMenu>() != null;
		}), "the tutorial did not end (step " + gm.m_nTutoIdx + ", state " + gm.e_GameState + ")");

		Assert.Equal(MB_CHESSMAN.ORDER_0, boughtOwner);
		Assert.True(toll > 0);
		Assert.Equal(aiCashBefore - toll, aiCashAfterToll);
		Assert.True(aiBankrupt);
		Assert.False(MBTutorialManager.Instance().IsIngameTutorial);
		// The end is kept, and the tutorial's reward card is given (once) by the server.
		Assert.Equal(1, PlayerPrefs.GetInt("InGameTutorialEnd", 0));
		Assert.True(m_game.RunUntil(() => m_game.Server.State.User["tutorial_rewarded"] != null));
		Assert.True(m_game.RunUntil(() => !Find<Scene010MainMenu>().isMainNoticeFlow));
	}

	static MBStack<MBUIState> Popups() => MBUIStateManager.Instance.m_sSceneState;

	// Main menu -> game start -> quick start -> the owner's start: the networked game against the server's AI seats.
	// Each turn the seat in turn rolls (the player through the dice button), the server's dice move the piece, a free
	// land is offered to the player (bought through the buy popup) and bought by an AI that can pay; after the server's
	// turn limit the game ends with the ranks and rewards, the result scene shows; its reward button gives the rewards
	// (server state) and the pack, whose done button goes back to the wait room, and leaving goes to the main menu.
	[Fact]
	public void NetworkedGameRunsFromTheOwnersStartToItsResult()
	{
		JsonObject tcp = m_game.Server.State.Root["tcp"].AsObject();
		lock (m_game.Server.State.Lock) tcp["turn_limit"] = 2;
		try
		{
			Scene010MainMenu menu = Find<Scene010MainMenu>();
			menu.OnClickedGameStart();
			menu.OnClickedOriginalMode();
			Scene011MakeRoom makeRoom = null;
			Assert.True(m_game.RunUntil(() =>
			{
				makeRoom = Find<Scene011MakeRoom>();
				if (makeRoom == null) return false;
				var open = GameFixture.Field<List<int>>(makeRoom, "m_listOpenPossible");
				return open != null && open.Contains(GameFixture.Field<int>(makeRoom, "m_selectChannel")) && !FMCoupleGuide.IsPossible();
			}), "no channel panel");
			FMCoupleGuide guide = Find<FMCoupleGuide>();
			if (guide != null) guide.OnClickClose();
			Assert.True(m_game.RunUntil(() => Popups().Count == 0));
			makeRoom.OnClickedDirectStart();
			Scene012WaitRoom waitRoom = Find<Scene012WaitRoom>();
			Assert.True(m_game.RunUntil(() => !waitRoom.IsOpenSelectChannel() && MBChessManManager.Instance().GetMyRoomInfo() != null
				&& MBChessManManager.Instance().GetMyRoomInfo().str_uid == MBUserInfo.Instance.strUID), "not in a room");
			waitRoom.OnClickedStart();
			Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME && Find<Scene013Game>() != null), "no game");

			MBGamePlayManager gm = MBGamePlayManager.Instance();
			int rolls = 0, offers = 0, owned = 0;
			MB_CHESSMAN me = MBChessManManager.Instance().e_LocalUserOrder;
			Assert.True(m_game.RunUntil(() =>
			{
				if (gm.obj_GameDiceButton != null && gm.obj_GameDiceButton.m_bEnable && gm.IsMyTurn()) { gm.obj_GameDiceButton.DicePress(false, true); rolls++; }
				PopupBuyLand buy = Find<PopupBuyLand>();
				if (buy != null && buy.gameObject.activeInHierarchy && buy.m_land != null && buy.m_land.e_Owner == MB_CHESSMAN.NULL && buy.m_land.n_Id >= 0)
				{
					offers++;
					buy.OnClickedBuy();
				}
				if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME) owned = Math.Max(owned, MBLandManager.Instance().GetLandList().Count(l => l.e_Owner == me));
				return MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._017_RESULT;
			}), "no result: state " + gm.e_GameState + " rolls " + rolls + " turn " + gm.e_ChessManCurrent + " me " + me);
			Assert.Equal(2, rolls);
			// Each offered land the player bought is the player's on the board.
			Assert.Equal(offers, owned);
			// The result shows every seat's rank from the server, and its reward.
			var ranks = ((List<MBResultData>)typeof(Scene017Result).GetField("datas", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))
				.Select(d => (int)d.m_rank).OrderBy(r => r).ToList();
			Assert.Equal(Enumerable.Range(0, MBGamePlayManager.Instance().n_ChessManNumber).ToList(), ranks);
			Assert.True(m_game.RunUntil(() => Find<Scene017Result>() != null), "no result scene");

			// The result's reward button: the server writes the game-end rewards into the user state; the pack opens,
			// and its done button takes the player back to the wait room.
			MBResultData mine = ((List<MBResultData>)typeof(Scene017Result).GetField("datas", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))
				.Single(d => d.order == me);
			Assert.True(mine.GetEarnEXP() > 0 && mine.GetEarnGold() > 0);
			double expBefore, goldBefore;
			lock (m_game.Server.State.Lock) { expBefore = GameServer.State.Num(m_game.Server.State.User["exp"]); goldBefore = GameServer.State.Num(m_game.Server.State.User["gold"]); }
			Scene017Result result = Find<Scene017Result>();
			Assert.True(m_game.RunUntil(() => result.m_btnGameReward.isEnabled), "no reward button");
			result.OnClickedReward();
			MBOpenPackPopup pack = null;
			Assert.True(m_game.RunUntil(() => (pack = Find<MBOpenPackPopup>()) != null && pack.gameObject.activeInHierarchy), "no reward pack");
			lock (m_game.Server.State.Lock)
			{
				Assert.Equal(expBefore + mine.GetEarnEXP(), GameServer.State.Num(m_game.Server.State.User["exp"]));
				Assert.Equal(goldBefore + mine.GetEarnGold(), GameServer.State.Num(m_game.Server.State.User["gold"]));
			}
			pack.OnClickedDone();
			Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM && Find<Scene012WaitRoom>() != null
				&& !Find<Scene012WaitRoom>().IsOpenSelectChannel()), "not back in the wait room: " + MBSceneManager.Instance().GetCurrentScene());

			// Back leaves the room for the channel panel; back again goes to the main menu.
			Scene012WaitRoom room = Find<Scene012WaitRoom>();
			room.OnClickedBackKey();
			Assert.True(m_game.RunUntil(() => room.IsOpenSelectChannel()), "no channel panel after leaving the room");
			room.OnClickedBackKey();
			Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU
				&& Find<Scene010MainMenu>() != null && !Find<Scene010MainMenu>().isMainNoticeFlow && Popups().Count == 0), "not back at the main menu: " + MBSceneManager.Instance().GetCurrentScene() + " " + GameFixture.Top());
		}
		finally { lock (m_game.Server.State.Lock) tcp.Remove("turn_limit"); }
	}
}
