using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static GameFixture;

/// <summary>The board game: the in-game tutorial against the device AI; the networked game to its result.</summary>
[Collection("game")]
public class GameTests
{
	readonly GameFixture m_game;

	public GameTests(GameFixture game) { m_game = game; }


	// Main menu -> game start -> original mode (channel screen) -> "tutorial" -> confirm: the scripted game against the
	// device AI runs on the board built from the land table with no server: the player reads the explanations, rolls,
	// walks the scripted 3 lands and buys the land; the AI rolls onto it, pays the toll and goes bankrupt; the game
	// ends. A new player (no exp, no tutorial played) takes the result's reward and the pack, whose done button ends the
	// tutorial at the main menu, kept, with the tutorial's reward card; played again, it goes straight to the main menu.
	[Fact]
	public void IngameTutorialRunsToItsEnd()
	{
		int exp = MBUserInfo.Instance.nExp.Val;
		lock (m_game.Server.State.Lock) m_game.Server.State.User["exp"] = 0;
		MBUserInfo.Instance.nExp.Val = 0;
		PlayerPrefs.DeleteKey("InGameTutorialEnd");
		try
		{
			Assert.True(PlayTutorial());
			// The end is kept, and the tutorial's reward card is given (once) by the server.
			Assert.Equal(1, PlayerPrefs.GetInt("InGameTutorialEnd", 0));
			Assert.True(m_game.RunUntil(() => m_game.Server.State.User["tutorial_rewarded"] != null));
			Assert.True(m_game.RunUntil(() => !Find<Scene010MainMenu>().isMainNoticeFlow));
			Assert.False(PlayTutorial());
		}
		finally
		{
			lock (m_game.Server.State.Lock) m_game.Server.State.User["exp"] = exp;
			MBUserInfo.Instance.nExp.Val = exp;
		}
	}

	// The tutorial from the main menu back to it; whether the result showed (and its reward and pack were taken).
	bool PlayTutorial()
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
		bool aiBankrupt = false, result = false;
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
			MBResultPopup resultPopup = Find<MBResultPopup>();
			if (resultPopup != null && Field<bool>(resultPopup, "bResultTouchPossible")) { result = true; resultPopup.OnClickedReward(); }
			MBOpenPackPopup pack = Find<MBOpenPackPopup>();
			if (result && pack != null && pack.gameObject.activeInHierarchy) pack.OnClickedDone();
			return MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU && Find<Scene010MainMenu>() != null;
		}), "the tutorial did not end (step " + gm.m_nTutoIdx + ", state " + gm.e_GameState + ")");

		Assert.Equal(MB_CHESSMAN.ORDER_0, boughtOwner);
		Assert.True(toll > 0);
		Assert.Equal(aiCashBefore - toll, aiCashAfterToll);
		Assert.True(aiBankrupt);
		Assert.False(MBTutorialManager.Instance().IsIngameTutorial);
		return result;
	}

	static MBStack<MBUIState> Popups() => MBUIStateManager.Instance.m_sSceneState;

	// Main menu -> game start -> original mode (channel panel) -> quick start -> (beforeStart with the room's seat count)
	// -> the owner's start: the game scene of a networked game.
	void EnterGame(Action<int> beforeStart)
	{
		Scene011MakeRoom makeRoom = m_game.OpenChannels();
		makeRoom.OnClickedDirectStart();
		Scene012WaitRoom waitRoom = Find<Scene012WaitRoom>();
		Assert.True(m_game.RunUntil(() => !waitRoom.IsOpenSelectChannel() && MBChessManManager.Instance().GetMyRoomInfo() != null
			&& MBChessManManager.Instance().GetMyRoomInfo().str_uid == MBUserInfo.Instance.strUID), "not in a room");
		if (beforeStart != null) beforeStart(MBChessManManager.Instance().l_ChessManRoomInfo.Count);
		waitRoom.OnClickedStart();
		Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME && Find<Scene013Game>() != null), "no game");
	}

	// From the wait room after a game: back leaves the room for the channel panel; back again goes to the main menu.
	void BackToMenu()
	{
		Scene012WaitRoom room = Find<Scene012WaitRoom>();
		room.OnClickedBackKey();
		Assert.True(m_game.RunUntil(() => room.IsOpenSelectChannel()), "no channel panel after leaving the room");
		room.OnClickedBackKey();
		Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU
			&& Find<Scene010MainMenu>() != null && !Find<Scene010MainMenu>().isMainNoticeFlow && Popups().Count == 0), "not back at the main menu: " + MBSceneManager.Instance().GetCurrentScene() + " " + GameFixture.Top());
	}

	// Main menu -> game start -> quick start -> the owner's start: the networked game against the server's AI seats.
	// Each turn the seat in turn rolls (the player through the dice button), the server's dice move the piece, a free
	// land is offered to the player (bought through the buy popup) and bought by an AI that can pay; after the server's
	// turn limit the game ends with the ranks and rewards, the result scene shows; its reward button gives the rewards
	// (server state) and the pack, whose done button goes back to the wait room, and leaving goes to the main menu.
	// Each board shows its seat's character level as the character screens do: the player's deck character's, and
	// "MAX" for the AI seat whose character (server state) is at the top level.
	[Fact]
	public void NetworkedGameRunsFromTheOwnersStartToItsResult()
	{
		JsonObject tcp = m_game.Server.State.Root["tcp"].AsObject(), lee = tcp["ai"][1].AsObject();
		lock (m_game.Server.State.Lock) { tcp["turn_limit"] = 2; lee["level"] = 9; }
		try
		{
			EnterGame(null);
			MBChessMan local = null;
			Assert.True(m_game.RunUntil(() => (local = MBChessManManager.Instance().GetLocalUser()) != null && MBGamePlayManager.Instance().IsGamePlayReady));
			string Lv(MBChessMan c) => Field<GameObject>(c.obj_UserInfo, "obj_CharLvText").GetComponent<UILabel>().text;
			Assert.Equal("Lv." + (MBUserInfo.Instance.usingCharacter.m_nLevel + 1), Lv(local));
			Assert.Equal("Lv.MAX", Lv(MBChessManManager.Instance().GetChessManList().Single(c => c.str_Name == "AI Lee")));

			MBGamePlayManager gm = MBGamePlayManager.Instance();
			int rolls = 0, offers = 0, owned = 0;
			MB_CHESSMAN me = MBChessManManager.Instance().e_LocalUserOrder;
			Assert.True(m_game.RunUntil(() =>
			{
				if (gm.obj_GameDiceButton != null && gm.obj_GameDiceButton.m_bEnable && gm.IsMyTurn()) { gm.obj_GameDiceButton.DicePress(false, true); rolls++; }
				PopupPrisonSelect prison = Find<PopupPrisonSelect>();
				if (prison != null && prison.gameObject.activeInHierarchy) prison.OnClickedDice();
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

			BackToMenu();
		}
		finally { lock (m_game.Server.State.Lock) { tcp.Remove("turn_limit"); lee["level"] = 6; } }
	}

	// The server's random source for a rules test: the first turn goes to order 0 (the player, first seat of a new room),
	// then the given values: every seat's start die, then each roll's two dice in turn order.
	sealed class Dice : System.Random
	{
		readonly Queue<int> m_values;
		public Dice(IEnumerable<int> values) { m_values = new Queue<int>(values); }
		public override int Next(int maxValue) => 0;
		public override int Next(int minValue, int maxValue) => m_values.Count > 0 ? m_values.Dequeue() : minValue;
	}

	// Per turn, the player's two dice and the next seat's; the other seats roll 1 and 1.
	static List<int> Script(int seats, params int[] turns)
	{
		var values = Enumerable.Repeat(1, seats).ToList();
		for (int t = 0; t < turns.Length; t += 4)
		{
			values.AddRange(turns.Skip(t).Take(4));
			for (int s = 2; s < seats; s++) values.AddRange(new[] { 1, 1 });
		}
		return values;
	}

	// One server action as the player saw it: its kind and seat, and every seat's cash when it ran.
	record Seen(MB_GAME_ACTION Type, MB_CHESSMAN Order, double[] Cash, float Time);

	// Runs a networked game (each frame: eachFrame with the actions so far) to the result scene, recording each server action as it runs.
	List<Seen> PlayToResult(Action<List<Seen>> eachFrame)
	{
		MBGamePlayManager gm = MBGamePlayManager.Instance();
		var seen = new List<Seen>();
		MBAction last = null;
		Assert.True(m_game.RunUntil(() =>
		{
			if (gm.m_CurAction != null && gm.m_CurAction != last)
			{
				last = gm.m_CurAction;
				seen.Add(new Seen(last.e_Type, last.e_Order, Enumerable.Range(0, gm.n_ChessManNumber)
					.Select(o => MBChessManManager.Instance().GetChessManByOrder((MB_CHESSMAN)o).GetMoneyCash()).ToArray(), Time.time));
			}
			eachFrame(seen);
			return MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._017_RESULT;
		}), "no result: state " + gm.e_GameState + " turn " + gm.e_ChessManCurrent);
		return seen;
	}

	// The prison, the travel land and the olympic take the turn as the player chooses (dice set as above, the others rolling
	// 2 a turn): the player rolls 8 into the prison; on its next turn the dice stay off and the prison popup offers to roll
	// for a double or to pay: the roll (no double) leaves the piece there; on the turn after, the player pays the exit price
	// and rolls out to land 20 (bought), then to the travel land 24; on the next turn the dice stay off again, the player
	// taps the land to fly to (the travel land itself is refused) and confirms: the piece flies to the olympic land 16,
	// where the player taps its land 20, whose toll doubles.
	[Fact]
	public void PrisonTravelAndOlympicTakeTheTurnAsThePlayerChooses()
	{
		JsonObject tcp = m_game.Server.State.Root["tcp"].AsObject();
		lock (m_game.Server.State.Lock) tcp["turn_limit"] = 6;
		try
		{
			// me 8 (prison), 1 + 2 (no double), pay and 12 (land 20), 4 (land 24), the flight to 16, 2 (land 18).
			EnterGame(seats => { lock (m_game.Server.State.Lock) m_game.Server.State.Rng = new Dice(Script(seats, 4, 4, 1, 1, 1, 2, 1, 1, 6, 6, 1, 1, 2, 2, 1, 1)); });
			MBChessMan mine = null;
			Assert.True(m_game.RunUntil(() => (mine = MBChessManManager.Instance().GetLocalUser()) != null));
			MBGamePlayManager gm = MBGamePlayManager.Instance();
			var offers = new List<int>();
			var turnLands = new List<int>();
			int prisonOffers = 0, refused = 0;
			double tollBefore = 0, tollAfter = 0, travelGaugeFrames = 0;
			List<Seen> seen = PlayToResult(sofar =>
			{
				if (sofar.Count(a => a.Type == MB_GAME_ACTION.TURN_START && a.Order == MB_CHESSMAN.ORDER_0) > turnLands.Count) turnLands.Add(mine.n_LandId);
				if (gm.obj_GameDiceButton.m_bEnable && gm.IsMyTurn()) gm.obj_GameDiceButton.DicePress(false, true);
				PopupBuyLand buy = Find<PopupBuyLand>();
				if (buy != null && buy.gameObject.activeInHierarchy) { offers.Add(buy.m_land.n_Id); buy.OnClickedBuy(); }
				PopupPrisonSelect prison = Find<PopupPrisonSelect>();
				if (prison != null && prison.gameObject.activeInHierarchy && ++prisonOffers == 1) prison.OnClickedDice();
				else if (prison != null && prison.gameObject.activeInHierarchy) prison.OnClickedPay();
				PopupTravelSelect travel = Find<PopupTravelSelect>();
				if (travel != null && travel.gameObject.activeInHierarchy && gm.IsTravelSelect)
				{
					travelGaugeFrames = (1 - Field<UISprite>(mine.obj_UserInfo, "turnGaugeSprite").transform.localScale.x) * MBConst.DICE_ROLL_SELECT_TIME / Time.deltaTime;
					MBLandManager.Instance().GetLandById(24).Clicked();
					if (travel.m_nLandId == -1) refused++;
					MBLandManager.Instance().GetLandById(16).Clicked();
					travel.OnClickedOk();
				}
				MBLand land20 = MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME ? MBLandManager.Instance().GetLandById(20) : null;
				if (gm.e_GameState == MB_GAME_STATE.OLYMPIC_SELECT && gm.IsMyTurn() && tollBefore == 0) { tollBefore = land20.GetLandPassagePrice(); land20.Clicked(); }
				if (land20 != null && land20.OlympicCnt == 1) tollAfter = land20.GetLandPassagePrice();
			});
			Assert.Equal(new[] { 0, 8, 8, 20, 24, 16 }, turnLands);
			Assert.Equal(2, prisonOffers);
			Assert.Equal(1, refused);
			// The travel choice has its own time: the turn gauge starts again with it (a frame gone as it shows).
			Assert.Equal(1, Math.Round(travelGaugeFrames));
			Assert.Equal(new[] { 20 }, offers);
			Assert.True(tollBefore > 0);
			Assert.Equal(2 * tollBefore, tollAfter);
			var mineSeen = seen.Where(a => a.Order == MB_CHESSMAN.ORDER_0).ToList();
			Assert.Equal(5, mineSeen.Count(a => a.Type == MB_GAME_ACTION.DICE_ROLL));
			Assert.Single(mineSeen, a => a.Type == MB_GAME_ACTION.TRAVEL_SELECT_RESULT);
			// The exit price (the server state's price of the prison) and land 20 were paid between the third and fourth turns.
			var starts = mineSeen.Where(a => a.Type == MB_GAME_ACTION.TURN_START).ToList();
			Assert.Equal(starts[2].Cash[0] - 100000 - 300000, starts[3].Cash[0]);
			LeaveResult();
		}
		finally { lock (m_game.Server.State.Lock) { tcp.Remove("turn_limit"); m_game.Server.State.Rng = new System.Random(); } }
	}

	// Games of the server state's 20 turns with the server's own dice (seeded), on auto-play from the start: every turn goes
	// on (rolls, buy offers, prison, travel, tolls and sales) and each game reaches its result.
	[Fact]
	public void TwentyTurnGamesOnAutoPlayReachTheirResult()
	{
		for (int game = 1; game <= 3; game++)
		{
			try
			{
				EnterGame(seats => { lock (m_game.Server.State.Lock) m_game.Server.State.Rng = new System.Random(game); });
				MBChessMan mine = null;
				Assert.True(m_game.RunUntil(() => (mine = MBChessManManager.Instance().GetLocalUser()) != null && MBGamePlayManager.Instance().IsGamePlayReady));
				Find<Scene013Game>().OnChangeAutoStateOff();
				List<Seen> seen = PlayToResult(_ => { });
				if (!mine.IsBankrupt) Assert.Equal(20, seen.Count(a => a.Type == MB_GAME_ACTION.TURN_START && a.Order == mine.e_Order));
				LeaveResult();
			}
			finally { lock (m_game.Server.State.Lock) m_game.Server.State.Rng = new System.Random(); }
		}
	}

	// Every player's board in seat order: cash, total assets and rank, as its labels show them.
	static string Boards() => string.Concat(Enumerable.Range(0, MBGamePlayManager.Instance().n_ChessManNumber).Select(o =>
	{
		MBGameUserInfo board = MBChessManManager.Instance().GetChessManByOrder((MB_CHESSMAN)o).obj_UserInfo;
		return string.Join("|", new[] { "obj_MoneyPossess", "obj_MoneyAll", "obj_Rank" }.Select(f => GameFixture.Field<GameObject>(board, f).GetComponent<UILabel>().text)) + ";";
	}));

	static string Board(double cash, double total, int rank) => MBUtil.GetMoneyStringTwoLayer(cash, false) + "|+" + MBUtil.GetMoneyStringTwoLayer(total, false) + "|" + rank + ";";

	// The result's reward button, the pack's done button (back to the wait room), then back to the main menu.
	void LeaveResult()
	{
		Assert.True(m_game.RunUntil(() => Find<Scene017Result>() != null && Find<Scene017Result>().m_btnGameReward.isEnabled), "no reward button");
		Find<Scene017Result>().OnClickedReward();
		MBOpenPackPopup pack = null;
		Assert.True(m_game.RunUntil(() => (pack = Find<MBOpenPackPopup>()) != null && pack.gameObject.activeInHierarchy), "no reward pack");
		pack.OnClickedDone();
		Assert.True(m_game.RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._012_WAIT_ROOM && Find<Scene012WaitRoom>() != null
			&& !Find<Scene012WaitRoom>().IsOpenSelectChannel()), "not back in the wait room");
		BackToMenu();
	}

	// A networked game with the server's dice set (the player first, the next seat second): the player buys land 3; the
	// next seat buys land 5, where the player pays the toll to it (the owner's cash rises by what the player's falls);
	// the player declines lands 17 and 29 and, round the board past the start, stops on its own land 3, which costs
	// nothing and offers nothing. The piece walks every land on the way, one at a time. Each turn starts with every
	// player's board showing its cash and total assets (cash and lands), and the ranks by total assets.
	[Fact]
	public void TollsAndOwnLandAsTheServerDecidesWithThePieceWalkingLandByLand()
	{
		JsonObject tcp = m_game.Server.State.Root["tcp"].AsObject();
		lock (m_game.Server.State.Lock) tcp["turn_limit"] = 5;
		try
		{
			// me 3 (buy), 2 (toll), 12 (decline 17), 12 (decline 29), 6 (own land 3, past the start); the next seat 5 (buy), then 2 a turn.
			EnterGame(seats => { lock (m_game.Server.State.Lock) m_game.Server.State.Rng = new Dice(Script(seats, 1, 2, 2, 3, 1, 1, 1, 1, 6, 6, 1, 1, 6, 6, 1, 1, 3, 3, 1, 1)); });
			MBChessMan mine = null;
			Assert.True(m_game.RunUntil(() => (mine = MBChessManManager.Instance().GetLocalUser()) != null));
			Assert.Equal(MB_CHESSMAN.ORDER_0, mine.e_Order);
			MBGamePlayManager gm = MBGamePlayManager.Instance();
			var offers = new List<int>();
			var walk = new List<int> { mine.n_LandId };
			double toll = 0;
			var boards = new List<string>();
			List<Seen> seen = PlayToResult(sofar =>
			{
				if (mine.n_LandId != walk[walk.Count - 1]) walk.Add(mine.n_LandId);
				MBLand land5 = MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._013_GAME ? MBLandManager.Instance().GetLandById(5) : null;
				if (land5 != null) toll = land5.GetLandPassagePrice();
				if (gm.m_CurAction != null && gm.m_CurAction.e_Type == MB_GAME_ACTION.TURN_START && boards.Count < sofar.Count(a => a.Type == MB_GAME_ACTION.TURN_START))
					boards.Add(Boards());
				if (gm.obj_GameDiceButton.m_bEnable && gm.IsMyTurn()) gm.obj_GameDiceButton.DicePress(false, true);
				PopupBuyLand buy = Find<PopupBuyLand>();
				if (buy != null && buy.gameObject.activeInHierarchy)
				{
					offers.Add(buy.m_land.n_Id);
					if (buy.m_land.n_Id == 3) buy.OnClickedBuy(); else buy.OnClickedCancel();
				}
			});
			Assert.Equal(new[] { 3, 17, 29 }, offers);
			// Each seat's cash when its turn started: the player's turn t is the change up to the next seat's turn t.
			var starts = seen.Where(a => a.Type == MB_GAME_ACTION.TURN_START).ToList();
			Seen Start(MB_CHESSMAN order, int turn) => starts.Where(a => a.Order == order).ElementAt(turn - 1);
			Assert.True(toll > 0);
			Assert.Equal(-toll, Start(MB_CHESSMAN.ORDER_1, 2).Cash[0] - Start(MB_CHESSMAN.ORDER_0, 2).Cash[0]);
			Assert.Equal(toll, Start(MB_CHESSMAN.ORDER_1, 2).Cash[1] - Start(MB_CHESSMAN.ORDER_0, 2).Cash[1]);
			Assert.Equal(Start(MB_CHESSMAN.ORDER_0, 5).Cash[0], Start(MB_CHESSMAN.ORDER_1, 5).Cash[0]);
			// 3 + 2 + 12 + 12 + 6 lands, one step each, through the start (31, 0, 1, 2, 3).
			Assert.Equal(35, walk.Count - 1);
			for (int i = 1; i < walk.Count; i++) Assert.Equal((walk[i - 1] + 1) % 32, walk[i]);
			// The boards as each turn started: the first with the start cash, the next seat's second turn after the toll.
			double start = seen[0].Cash[0];
			Assert.StartsWith(Board(start, start, 1), boards[0]);
			int second = seen.Where(a => a.Type == MB_GAME_ACTION.TURN_START).ToList().IndexOf(Start(MB_CHESSMAN.ORDER_1, 2));
			double mineCash = start - 50000 - toll, nextCash = start - 100000 + toll;
			Assert.StartsWith(Board(mineCash, mineCash + 50000, 3) + Board(nextCash, nextCash + 100000, 1), boards[second]);
			LeaveResult();
		}
		finally { lock (m_game.Server.State.Lock) { tcp.Remove("turn_limit"); m_game.Server.State.Rng = new System.Random(); } }
	}

	// Too little money for a toll: the player buys land 9 (150,000 of its 200,000), the next seat land 12; the player
	// stops on 12 and its 50,000 do not cover the toll of 100,000: the sell offer opens, measured against the toll (lacking
	// 50,000). Sell (the player taps its land 9 on the board): the land goes back to the bank for its price, the toll is
	// paid from it and the game goes on. Give up (nothing sold): the server takes what the player has and the player is
	// bankrupt: the board shows the bankrupt mark, the player's land goes back to the bank and its turns are skipped.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TooLittleMoneyForATollOffersToSellLandElseIsBankrupt(bool sell)
	{
		JsonObject tcp = m_game.Server.State.Root["tcp"].AsObject();
		lock (m_game.Server.State.Lock) { tcp["turn_limit"] = 3; tcp["start_cash"] = 200000; }
		try
		{
			EnterGame(seats => { lock (m_game.Server.State.Lock) m_game.Server.State.Rng = new Dice(Script(seats, 4, 5, 6, 6, 1, 2, 1, 1)); });
			MBChessMan mine = null;
			Assert.True(m_game.RunUntil(() => (mine = MBChessManManager.Instance().GetLocalUser()) != null));
			MBGamePlayManager gm = MBGamePlayManager.Instance();
			bool markShown = false, owned9 = false;
			MB_CHESSMAN owner9 = MB_CHESSMAN.ORDER_3;
			string offer = null;
			double ownerCash = 0;
			List<Seen> seen = PlayToResult(_ =>
			{
				if (gm.obj_GameDiceButton.m_bEnable && gm.IsMyTurn()) gm.obj_GameDiceButton.DicePress(false, true);
				PopupBuyLand buy = Find<PopupBuyLand>();
				if (buy != null && buy.gameObject.activeInHierarchy) { if (buy.m_land.n_Id == 9) buy.OnClickedBuy(); else buy.OnClickedCancel(); }
				MBLand land9 = MBLandManager.Instance().GetLandById(9);
				owned9 |= land9 != null && land9.e_Owner == mine.e_Order;
				PopupSellLand popup = Find<PopupSellLand>();
				if (popup != null && popup.gameObject.activeInHierarchy)
				{
					offer = string.Join("|", popup.m_listElement.Select(e => e.m_GameObj.GetComponent<UILabel>().text));
					ownerCash = MBChessManManager.Instance().GetChessManByOrder(MB_CHESSMAN.ORDER_1).GetMoneyCash();
					if (sell) land9.Clicked();
					if (sell) Assert.Equal(0, mine.GetLackMoneyAfterCurrentLandSell());
					if (sell) popup.OnClickedSell(); else popup.OnClickedBankrupt();
				}
				if (land9 != null && (mine.IsBankrupt || offer != null)) owner9 = land9.e_Owner;
				if (mine.IsBankrupt && land9 != null) markShown |= GameFixture.Field<GameObject>(mine.obj_UserInfo, "obj_Bankrupt").activeSelf;
			});
			Assert.True(owned9);
			Assert.Equal(MBUtil.GetMoneyStringTwoLayer(100000, false) + "|" + MBUtil.GetMoneyStringTwoLayer(50000, false), offer);
			Assert.Equal(MB_CHESSMAN.NULL, owner9);
			int toll = seen.FindIndex(a => a.Type == MB_GAME_ACTION.LAND_ARRIVAL_OTHERS_PASSAGE_DIRECT && a.Order == MB_CHESSMAN.ORDER_0);
			if (sell)
			{
				// 50,000 + 150,000 for the land - 100,000 toll; the owner has the toll; the player plays on.
				Assert.False(mine.IsBankrupt);
				Assert.Equal(100000, seen.Last(a => a.Type == MB_GAME_ACTION.TURN_START).Cash[0]);
				Assert.Equal(ownerCash + 100000, seen.Last(a => a.Type == MB_GAME_ACTION.TURN_START).Cash[1]);
				Assert.Contains(seen.Skip(toll), a => a.Type == MB_GAME_ACTION.TURN_START && a.Order == MB_CHESSMAN.ORDER_0);
				LeaveResult();
				return;
			}
			Assert.True(mine.IsBankrupt);
			Assert.Equal(0, mine.GetMoneyCash());
			Assert.True(markShown);
			int bankrupt = seen.FindIndex(a => a.Type == MB_GAME_ACTION.BANKRUPT && a.Order == MB_CHESSMAN.ORDER_0);
			Assert.True(bankrupt > 0);
			Assert.DoesNotContain(seen.Skip(bankrupt), a => a.Type == MB_GAME_ACTION.TURN_START && a.Order == MB_CHESSMAN.ORDER_0);
			LeaveResult();
		}
		finally { lock (m_game.Server.State.Lock) { tcp.Remove("turn_limit"); tcp.Remove("start_cash"); m_game.Server.State.Rng = new System.Random(); } }
	}

	// The player leaves the dice alone: when the turn's gauge runs out the client asks for auto-play (the server echoes
	// it: the auto button shows) and rolls for the player; on auto-play the next turn is rolled at once, and the free
	// lands offered are answered; the auto button's release takes it back in the game.
	[Fact]
	public void AnIdleTurnGoesToAutoPlayUntilThePlayerTakesItBack()
	{
		JsonObject tcp = m_game.Server.State.Root["tcp"].AsObject();
		lock (m_game.Server.State.Lock) tcp["turn_limit"] = 2;
		try
		{
			EnterGame(null);
			MBChessMan mine = null;
			Assert.True(m_game.RunUntil(() => (mine = MBChessManManager.Instance().GetLocalUser()) != null));
			Scene013Game scene = Find<Scene013Game>();
			bool autoShown = false, released = false, releasedInGame = false;
			List<Seen> seen = PlayToResult(sofar =>
			{
				if (MBSceneManager.Instance().GetCurrentScene() != MB_SCENE._013_GAME) return;
				autoShown |= mine.IsAutoPlay && scene.m_objAutoOn.activeSelf;
				if (!released && sofar.Count(a => a.Type == MB_GAME_ACTION.DICE_ROLL && a.Order == mine.e_Order) == 2)
				{
					scene.OnChangeAutoStateOn();
					released = true;
				}
				releasedInGame |= released && !mine.IsAutoPlay && !scene.m_objAutoOn.activeSelf;
				PopupBuyLand buy = Find<PopupBuyLand>();
				if (released && buy != null && buy.gameObject.activeInHierarchy) buy.OnClickedCancel();
			});
			Assert.True(autoShown);
			Assert.True(releasedInGame);
			var mineSeen = seen.Where(a => a.Order == mine.e_Order).ToList();
			var turns = mineSeen.Where(a => a.Type == MB_GAME_ACTION.TURN_START).ToList();
			var rolls = mineSeen.Where(a => a.Type == MB_GAME_ACTION.DICE_ROLL).ToList();
			Assert.Equal(2, rolls.Count);
			// The first roll waited for the gauge; the second, on auto-play, did not.
			Assert.True(rolls[0].Time - turns[0].Time >= MBConst.DICE_ROLL_SELECT_TIME);
			Assert.True(rolls[1].Time - turns[1].Time < MBConst.DICE_ROLL_SELECT_TIME);
			LeaveResult();
		}
		finally { lock (m_game.Server.State.Lock) tcp.Remove("turn_limit"); }
	}
}
