// Stand-in for the game's servers: the in-game turn protocol of a started room (the game's own in-game
// server rules are not in the tree; this is the plainest working form). After every human asked for the
// in-game start, turns go in seat order from the first turn: the seat in turn rolls (a human by
// COMM_GAME_DICE_ROLL, an AI seat at once), the dice come from the server's random source, the piece
// moves, and the land it reaches gives its outcome. The board's lands have the types of the client's land
// table (tcp.board[].type: 0 start, 1 plain, 2 chance, 3 prison, 4 olympic, 5 travel); only plain lands have
// a price. A free land is offered to a human (its choice comes back as a choice echo) and bought by an AI
// seat that can pay; another's land costs the toll, paid to the owner. A seat whose cash does not cover the
// toll sells land first: a human gets the sell offer and picks the lands (echo), an AI sells its lands in
// board order; a seat that still cannot pay pays what it has and is bankrupt (its lands go back to the
// bank, its turns are skipped). One's own land gives nothing. The prison keeps a piece PRISON_TURNS turns:
// on each, a human chooses to pay tcp.special_prices."3" and roll, or to roll for a double (echo), an AI
// rolls for a double; a failed roll stays. On the turn after reaching the travel land the seat picks any
// other land (a human by echo, an AI at random) and flies there, with that land's outcome. On the olympic
// land a seat with land picks one (a human by echo, an AI its first) whose toll doubles, up to
// tcp.max_multy_olympic times a land. Every money
// change is sent as the seat's cash and total assets (cash and its lands' prices). After the turn limit
// (tcp.turn_limit in the state file), or when one seat is left, the game ends: COMM_GAME_EXIT with every
// seat's rank (by total assets) and rewards.
//
// Wire (server -> client), message COMM_GAME_ACTION = 82 (free in MB_TCP_MSG_TYPE):
//   [u8 action (MB_GAME_ACTION)][u8 order][payload]
//   TURN_START            (0x08): [u8 turn][u8 turn limit][u8 prison turns left]
//   PRISON_EXIT_SELECT    (0x09): [f64 exit price]   the seat in turn is in prison: pay or roll
//   TRAVEL_SELECT         (0x0a): (no payload)   the seat in turn picks the land to travel to
//   DICE_ROLL             (0x0b): [u8 dice 1][u8 dice 2][u8 land id reached] (the same land: still in prison)
//   TRAVEL_SELECT_RESULT  (0x5c): [u8 land id]   the piece flies there
//   LAND_ARRIVAL_OLYMPIC_SELECT (0x0f): (no payload)   only to the human who landed: the land to raise is picked
//   LAND_OLYMPIC_LAND_INFO (0x3a): [u8 land id][f64 toll]   the land's raised toll
//   LAND_ARRIVAL_NO_OWNER (0x10): [u8 land id][f64 price]   only to the human who landed: the buy offer
//   LAND_ARRIVAL_OTHERS_SELL_SELECT (0x13): [u8 land id][u8 owner order][f64 toll]   only to the human who must sell
//   LAND_ARRIVAL_OTHERS_PASSAGE_DIRECT (0x14): [u8 land id][u8 owner order][f64 toll paid]
//   USER_INFO_UPDATE      (0x37): [f64 cash][f64 total assets]
//   LAND_INFO_UPDATE      (0x39): [u8 land id][u8 owner order, 0xFF none]
//   BANKRUPT              (0x36): (no payload)   the seat could not pay the toll
// Client -> server: choice echoes (COMM_ECHO, [0][len][kind][order][choice]): 11 olympic ([1][land id]), 18 buy ([1 buy / 0 not]),
// 19 prison ([1 pay / 0 roll]), 20 travel ([land id]), 21 sell ([land id]... the lands to sell).
// After the end, the result's reward request (BIND_POINT_REWARD, 52) writes the player's game-end rewards
// (exp, gold) into the user state and is answered on 52: [u8 card count = 0] (no building cards are given).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using static GameServer.State;

namespace GameServer
{
	public static class TcpGame
	{
		public const byte MSG_GAME_ACTION = 82;
		public const byte TURN_START = 0x08, PRISON_SELECT = 0x09, TRAVEL_SELECT = 0x0a, DICE_ROLL = 0x0b, LAND_ARRIVAL_NO_OWNER = 0x10, SELL_SELECT = 0x13,
			PASSAGE = 0x14, BANKRUPT = 0x36, USER_INFO_UPDATE = 0x37, LAND_INFO_UPDATE = 0x39, TRAVEL_RESULT = 0x5c, OLYMPIC_SELECT = 0x0f, OLYMPIC_LAND = 0x3a;
		public const byte ECHO_OLYMPIC_SELECT = 11, ECHO_BUY_LAND_SELECT = 18, ECHO_PRISON_SELECT = 19, ECHO_TRAVEL_SELECT = 20, ECHO_SELL_SELECT = 21;
		const int TYPE_PRISON = 3, TYPE_OLYMPIC = 4, TYPE_TRAVEL = 5, PRISON_TURNS = 3;   // the client's MBConst.PRISON_STAY_NUM_MAX
		const byte MSG_GAME_EXIT = 40;
		public const byte MSG_REWARD_PACK = 52;

		sealed class Game
		{
			public readonly Dictionary<int, int> Pos = new Dictionary<int, int>();      // order -> board index
			public readonly Dictionary<int, double> Cash = new Dictionary<int, double>(); // order -> cash
			public readonly Dictionary<int, int> Owner = new Dictionary<int, int>();    // board index -> order
			public readonly Dictionary<int, int> Prison = new Dictionary<int, int>();   // order -> prison turns left
			public readonly Dictionary<int, int> Olympic = new Dictionary<int, int>();  // board index -> times raised
			public int TurnLimit, MaxOlympic, Pending, PendingPos = -1;                  // the echo kind awaited, and its land
			public double PrisonPrice;
			public readonly HashSet<int> Out = new HashSet<int>();                      // bankrupt orders
			public bool Over;
		}

		static readonly Dictionary<Room, Game> s_games = new Dictionary<Room, Game>();
		// Game-end rewards (exp, gold) of each human, kept from the end until the result's reward request.
		static readonly Dictionary<TcpSession, (int Exp, int Gold)> s_rewards = new Dictionary<TcpSession, (int, int)>();

		static void Broadcast(Room room, byte[] body)
		{
			foreach (var h in room.Humans) h.Send(MSG_GAME_ACTION, body);
		}

		static PacketWriter Action(byte action, int order) => new PacketWriter().U8(action).U8(order);

		static int Type(Room room, int pos) => Int(room.Board[pos]["type"], 1);
		static int LandId(Room room, int pos) => Int(room.Board[pos]["id"]);
		static List<int> Lands(Game g, int order) => g.Owner.Where(o => o.Value == order).Select(o => o.Key).OrderBy(p => p).ToList();

		/// <summary>The seat's cash and total assets (cash and the prices of its lands) to every human.</summary>
		static void Money(Room room, Game g, int order)
		{
			double total = g.Cash[order] + Lands(g, order).Sum(p => Num(room.Board[p]["price"]));
			Broadcast(room, Action(USER_INFO_UPDATE, order).F64(g.Cash[order]).F64(total).ToArray());
		}

		/// <summary>Called (under the state lock) once every human of a started room asked for the in-game start.</summary>
		public static void Begin(Room room, State st)
		{
			if (s_games.ContainsKey(room)) return;
			foreach (var gone in s_games.Keys.Where(r => !r.Humans.Any()).ToList()) s_games.Remove(gone);   // rooms their humans left
			var tcp = Obj(st.Root, "tcp");
			var g = new Game { TurnLimit = Math.Max(1, Int(tcp["turn_limit"], 20)), PrisonPrice = Num(Obj(tcp, "special_prices")["3"], 100000), MaxOlympic = Int(tcp["max_multy_olympic"], 5) };
			double cash = Num(tcp["start_cash"], 2000000);
			foreach (var s in room.Seats) { g.Pos[s.Order] = 0; g.Cash[s.Order] = cash; }
			s_games[room] = g;
			room.Turn = 1;
			room.CurrentOrder = room.FirstTurn;
			StartTurn(room, g, st);
		}

		/// <summary>
		/// The turn's start; then the seat in turn rolls, or, in prison, chooses to pay or to roll for a double,
		/// or, on the travel land, picks where to fly (an AI seat at once).
		/// </summary>
		static void StartTurn(Room room, Game g, State st)
		{
			int order = room.CurrentOrder, pos = g.Pos[order];
			g.Prison.TryGetValue(order, out int jail);
			Broadcast(room, Action(TURN_START, order).U8(room.Turn).U8(g.TurnLimit).U8(jail).ToArray());
			var seat = room.Seats.FirstOrDefault(s => s.Order == order);
			bool ai = seat == null || seat.Ai;
			if (jail == 0 && Type(room, pos) == TYPE_TRAVEL)
			{
				if (!ai) { g.Pending = ECHO_TRAVEL_SELECT; Broadcast(room, Action(TRAVEL_SELECT, order).ToArray()); return; }
				var to = Enumerable.Range(0, room.Board.Count).Where(p => p != pos && Type(room, p) != TYPE_TRAVEL).ToList();
				Travel(room, g, st, to[st.Rng.Next(to.Count)]);
			}
			else if (ai) Roll(room, g, st);
			else if (jail > 0) { g.Pending = ECHO_PRISON_SELECT; Broadcast(room, Action(PRISON_SELECT, order).F64(g.PrisonPrice).ToArray()); }
		}

		/// <summary>COMM_GAME_DICE_ROLL from a human: the roll of the seat in turn.</summary>
		public static void DiceRoll(Room room, TcpSession who, State st)
		{
			if (room == null || !s_games.TryGetValue(room, out var g) || g.Over || g.Pending != 0) return;
			var seat = room.Seats.FirstOrDefault(s => s.Order == room.CurrentOrder);
			if (seat == null || seat.Human != who) return;
			Roll(room, g, st);
		}

		static void Roll(Room room, Game g, State st)
		{
			int order = room.CurrentOrder;
			int d1 = st.Rng.Next(1, 7), d2 = st.Rng.Next(1, 7);
			if (g.Prison.TryGetValue(order, out int jail) && jail > 0 && d1 != d2)
			{
				g.Prison[order] = jail - 1;     // no double: the piece stays
				Broadcast(room, Action(DICE_ROLL, order).U8(d1).U8(d2).U8(LandId(room, g.Pos[order])).ToArray());
				NextTurn(room, g, st);
				return;
			}
			g.Prison.Remove(order);
			int pos = (g.Pos[order] + d1 + d2) % room.Board.Count;
			g.Pos[order] = pos;
			Broadcast(room, Action(DICE_ROLL, order).U8(d1).U8(d2).U8(LandId(room, pos)).ToArray());
			Arrive(room, g, st);
		}

		/// <summary>The piece in turn flies to the land at pos and takes that land's outcome.</summary>
		static void Travel(Room room, Game g, State st, int pos)
		{
			g.Pos[room.CurrentOrder] = pos;
			Broadcast(room, Action(TRAVEL_RESULT, room.CurrentOrder).U8(LandId(room, pos)).ToArray());
			Arrive(room, g, st);
		}

		/// <summary>The outcome of the land the piece in turn reached; the turn goes on unless a human's choice is awaited.</summary>
		static void Arrive(Room room, Game g, State st)
		{
			int order = room.CurrentOrder, pos = g.Pos[order];
			var land = (JsonObject)room.Board[pos];
			double price = Num(land["price"]);
			var seat = room.Seats.First(s => s.Order == order);
			if (Type(room, pos) == TYPE_PRISON) g.Prison[order] = PRISON_TURNS;
			var raise = Lands(g, order).Where(p => g.Olympic.GetValueOrDefault(p) < g.MaxOlympic).ToList();
			if (Type(room, pos) == TYPE_OLYMPIC && raise.Count > 0)
			{
				if (!seat.Ai) { g.Pending = ECHO_OLYMPIC_SELECT; seat.Human.Send(MSG_GAME_ACTION, Action(OLYMPIC_SELECT, order).ToArray()); return; }
				Olympic(room, g, raise[0]);
			}
			if (price > 0 && !g.Owner.ContainsKey(pos))
			{
				if (seat.Ai)
				{
					if (g.Cash[order] >= price) Buy(room, g, pos, order, price);
				}
				else
				{
					g.Pending = ECHO_BUY_LAND_SELECT;
					g.PendingPos = pos;
					seat.Human.Send(MSG_GAME_ACTION, Action(LAND_ARRIVAL_NO_OWNER, order).U8(LandId(room, pos)).F64(price).ToArray());
					return;     // the turn goes on with the player's choice
				}
			}
			else if (g.Owner.TryGetValue(pos, out int owner) && owner != order)
			{
				double toll = Num(land["toll"]);
				if (g.Cash[order] < toll && Lands(g, order).Count > 0)
				{
					if (!seat.Ai)
					{
						g.Pending = ECHO_SELL_SELECT;
						g.PendingPos = pos;
						seat.Human.Send(MSG_GAME_ACTION, Action(SELL_SELECT, order).U8(LandId(room, pos)).U8(owner).F64(toll).ToArray());
						return;     // the turn goes on with the lands the player sells
					}
					var sell = new List<int>();
					foreach (int p in Lands(g, order))
						if (g.Cash[order] + sell.Sum(s => Num(room.Board[s]["price"])) < toll) sell.Add(p);
					Sell(room, g, order, sell);
				}
				PayToll(room, g, pos, order);
			}
			NextTurn(room, g, st);
		}

		static void Buy(Room room, Game g, int pos, int order, double price)
		{
			g.Owner[pos] = order;
			g.Cash[order] -= price;
			Broadcast(room, Action(LAND_INFO_UPDATE, order).U8(LandId(room, pos)).U8(order).ToArray());
			Money(room, g, order);
		}

		/// <summary>The olympic doubles the toll of the land at pos.</summary>
		static void Olympic(Room room, Game g, int pos)
		{
			g.Olympic[pos] = g.Olympic.GetValueOrDefault(pos) + 1;
			room.Board[pos]["toll"] = Num(room.Board[pos]["toll"]) * 2;
			Broadcast(room, Action(OLYMPIC_LAND, g.Owner[pos]).U8(LandId(room, pos)).F64(Num(room.Board[pos]["toll"])).ToArray());
		}

		/// <summary>The seat's lands at these board indexes go back to the bank for their price.</summary>
		static void Sell(Room room, Game g, int order, IEnumerable<int> lands)
		{
			foreach (int pos in lands.Where(p => g.Owner.TryGetValue(p, out int o) && o == order).ToList())
			{
				g.Owner.Remove(pos);
				g.Cash[order] += Num(room.Board[pos]["price"]);
				Broadcast(room, Action(LAND_INFO_UPDATE, order).U8(LandId(room, pos)).U8(0xFF).ToArray());
			}
		}

		/// <summary>The toll of the land at pos goes to its owner; a seat whose cash does not cover it pays what it has and is bankrupt.</summary>
		static void PayToll(Room room, Game g, int pos, int order)
		{
			int owner = g.Owner[pos];
			double toll = Math.Min(Num(room.Board[pos]["toll"]), g.Cash[order]);
			bool broke = toll < Num(room.Board[pos]["toll"]);
			g.Cash[order] -= toll;
			g.Cash[owner] += toll;
			Broadcast(room, Action(PASSAGE, order).U8(LandId(room, pos)).U8(owner).F64(toll).ToArray());
			if (broke)
			{
				g.Out.Add(order);
				foreach (int lost in Lands(g, order)) g.Owner.Remove(lost);
			}
			Money(room, g, order);
			Money(room, g, owner);
			if (broke) Broadcast(room, Action(BANKRUPT, order).ToArray());
		}

		/// <summary>A choice echo from a human; true when it is a kind of choice this game takes (not relayed).</summary>
		public static bool Echo(Room room, TcpSession who, byte[] body, State st)
		{
			if (room == null || body.Length < 4 || (body[2] < ECHO_BUY_LAND_SELECT || body[2] > ECHO_SELL_SELECT) && body[2] != ECHO_OLYMPIC_SELECT || !s_games.TryGetValue(room, out var g)) return false;
			var seat = room.Seats.FirstOrDefault(s => s.Order == room.CurrentOrder);
			if (g.Pending != body[2] || seat == null || seat.Human != who || body[3] != room.CurrentOrder) return true;
			int order = seat.Order, pos = g.PendingPos, choice = body.Length > 4 ? body[4] : 0;
			g.Pending = 0;
			switch (body[2])
			{
				case ECHO_BUY_LAND_SELECT:
					double price = Num(room.Board[pos]["price"]);
					if (choice == 1 && g.Cash[order] >= price) Buy(room, g, pos, order, price);
					break;
				case ECHO_PRISON_SELECT:
					// Paid: out of prison, the roll that follows moves the piece; otherwise it rolls for a double.
					if (choice == 1 && g.Cash[order] >= g.PrisonPrice)
					{
						g.Cash[order] -= g.PrisonPrice;
						g.Prison.Remove(order);
						Money(room, g, order);
					}
					return true;
				case ECHO_TRAVEL_SELECT:
					int to = Enumerable.Range(0, room.Board.Count).FirstOrDefault(p => LandId(room, p) == choice && p != g.Pos[order], -1);
					if (to < 0 || Type(room, to) == TYPE_TRAVEL) { g.Pending = ECHO_TRAVEL_SELECT; return true; }
					Travel(room, g, st, to);
					return true;
				case ECHO_OLYMPIC_SELECT:
					int raised = Enumerable.Range(0, room.Board.Count).FirstOrDefault(p => body.Length > 5 && LandId(room, p) == body[5], -1);
					if (raised < 0 || !g.Owner.TryGetValue(raised, out int owner) || owner != order || g.Olympic.GetValueOrDefault(raised) >= g.MaxOlympic)
					{
						g.Pending = ECHO_OLYMPIC_SELECT;
						return true;
					}
					Olympic(room, g, raised);
					break;
				case ECHO_SELL_SELECT:
					Sell(room, g, order, body.Skip(4).Select(id => Enumerable.Range(0, room.Board.Count).FirstOrDefault(p => LandId(room, p) == id, -1)));
					PayToll(room, g, pos, order);
					break;
			}
			NextTurn(room, g, st);
			return true;
		}

		static void NextTurn(Room room, Game g, State st)
		{
			int next = room.CurrentOrder;
			do
			{
				next = (next + 1) % room.Seats.Count;
				if (next == room.FirstTurn) room.Turn++;
			} while (g.Out.Contains(next));
			if (room.Turn > g.TurnLimit || g.Out.Count >= room.Seats.Count - 1) { End(room, g, st); return; }
			room.CurrentOrder = next;
			StartTurn(room, g, st);
		}

		/// <summary>The game's end: COMM_GAME_EXIT with each seat's rank (most total assets first) and rewards.</summary>
		static void End(Room room, Game g, State st)
		{
			g.Over = true;
			s_games.Remove(room);
			room.Started = false;
			var ranked = room.Seats.OrderByDescending(s => g.Cash[s.Order] + Lands(g, s.Order).Sum(p => Num(room.Board[p]["price"]))).ToList();
			var w = new PacketWriter().U8(ranked.Count);
			for (int rank = 0; rank < ranked.Count; rank++)
			{
				var s = ranked[rank];
				int exp = (ranked.Count - rank) * 10, gold = (ranked.Count - rank) * 100;
				if (!s.Ai) s_rewards[s.Human] = (exp, gold);
				// order, rank, exp, gold, 4 more rewards, u8, 5 flags, u8, i32, 5 u8
				w.U8(s.Order).U8(rank).I32(exp).I32(gold).I32(0).I32(0).I32(0).I32(0).U8(0)
					.U8(0).U8(0).U8(0).U8(0).U8(0).U8(0).I32(0).U8(0).U8(0).U8(0).U8(0).U8(0);
			}
			foreach (var s in ranked) w.U8(s.Order).I32(0).I32(0).I32(0);
			foreach (var h in room.Humans) h.Send(MSG_GAME_EXIT, w.ToArray());
			foreach (var seat in room.Seats) seat.PlayerPos = seat.Ai ? Room.POS_PLAYREADY : Room.POS_ROOM;
		}

		/// <summary>BIND_POINT_REWARD (the result's reward button): the game-end rewards go to the user state, once.</summary>
		public static void RewardPack(TcpSession who, State st)
		{
			if (s_rewards.Remove(who, out var r))
			{
				st.User["exp"] = Int(st.User["exp"]) + r.Exp;
				st.AddMoney("gold", r.Gold);
			}
			who.Send(MSG_REWARD_PACK, new PacketWriter().U8(0).ToArray());
		}
	}
}
