// Stand-in for the game's servers: the in-game turn protocol of a started room (the game's own in-game
// server rules are not in the tree; this is the plainest working form). After every human asked for the
// in-game start, turns go in seat order from the first turn: the seat in turn rolls (a human by
// COMM_GAME_DICE_ROLL, an AI seat at once), the dice come from the server's random source, the piece
// moves, and the land it reaches gives its outcome: a free land is offered to a human (its choice comes
// back as a choice echo) and bought by an AI seat that can pay; another's land costs the toll, paid to the
// owner, and a seat whose cash does not cover it pays what it has and is bankrupt (its lands go back to the
// bank, its turns are skipped); one's own land gives nothing. After the turn limit (tcp.turn_limit in the
// state file), or when one seat is left, the game ends: COMM_GAME_EXIT with every seat's rank (by cash) and rewards.
//
// Wire (server -> client), message COMM_GAME_ACTION = 82 (free in MB_TCP_MSG_TYPE):
//   [u8 action (MB_GAME_ACTION)][u8 order][payload]
//   TURN_START            (0x08): [u8 turn][u8 turn limit]
//   DICE_ROLL             (0x0b): [u8 dice 1][u8 dice 2][u8 land id reached]
//   LAND_ARRIVAL_NO_OWNER (0x10): [u8 land id][f64 price]   only to the human who landed: the buy offer
//   LAND_INFO_UPDATE      (0x39): [u8 land id][u8 owner order, 0xFF none][f64 cash of the order]   bought
//   LAND_ARRIVAL_OTHERS_PASSAGE_DIRECT (0x14): [u8 land id][u8 owner order][f64 toll][f64 payer cash][f64 owner cash]
//   BANKRUPT              (0x36): (no payload)   the seat could not pay the toll
// Client -> server: the buy choice is a choice echo (COMM_ECHO, [0][len][18][order][1 buy / 0 not]).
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
		public const byte TURN_START = 0x08, DICE_ROLL = 0x0b, LAND_ARRIVAL_NO_OWNER = 0x10, PASSAGE = 0x14, LAND_INFO_UPDATE = 0x39, BANKRUPT = 0x36;
		public const byte ECHO_BUY_LAND_SELECT = 18;
		const byte MSG_GAME_EXIT = 40;
		public const byte MSG_REWARD_PACK = 52;

		sealed class Game
		{
			public readonly Dictionary<int, int> Pos = new Dictionary<int, int>();      // order -> board index
			public readonly Dictionary<int, double> Cash = new Dictionary<int, double>(); // order -> cash
			public readonly Dictionary<int, int> Owner = new Dictionary<int, int>();    // board index -> order
			public int TurnLimit, PendingBuy = -1;                                      // board index offered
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

		/// <summary>Called (under the state lock) once every human of a started room asked for the in-game start.</summary>
		public static void Begin(Room room, State st)
		{
			if (s_games.ContainsKey(room)) return;
			foreach (var gone in s_games.Keys.Where(r => !r.Humans.Any()).ToList()) s_games.Remove(gone);   // rooms their humans left
			var tcp = Obj(st.Root, "tcp");
			var g = new Game { TurnLimit = Math.Max(1, Int(tcp["turn_limit"], 20)) };
			double cash = Num(tcp["start_cash"], 2000000);
			foreach (var s in room.Seats) { g.Pos[s.Order] = 0; g.Cash[s.Order] = cash; }
			s_games[room] = g;
			room.Turn = 1;
			room.CurrentOrder = room.FirstTurn;
			StartTurn(room, g, st);
		}

		static void StartTurn(Room room, Game g, State st)
		{
			Broadcast(room, Action(TURN_START, room.CurrentOrder).U8(room.Turn).U8(g.TurnLimit).ToArray());
			var seat = room.Seats.FirstOrDefault(s => s.Order == room.CurrentOrder);
			if (seat == null || seat.Ai) Roll(room, g, st);
		}

		/// <summary>COMM_GAME_DICE_ROLL from a human: the roll of the seat in turn.</summary>
		public static void DiceRoll(Room room, TcpSession who, State st)
		{
			if (room == null || !s_games.TryGetValue(room, out var g) || g.Over || g.PendingBuy >= 0) return;
			var seat = room.Seats.FirstOrDefault(s => s.Order == room.CurrentOrder);
			if (seat == null || seat.Human != who) return;
			Roll(room, g, st);
		}

		static void Roll(Room room, Game g, State st)
		{
			int order = room.CurrentOrder;
			int d1 = st.Rng.Next(1, 7), d2 = st.Rng.Next(1, 7);
			int pos = (g.Pos[order] + d1 + d2) % room.Board.Count;
			g.Pos[order] = pos;
			var land = (JsonObject)room.Board[pos];
			Broadcast(room, Action(DICE_ROLL, order).U8(d1).U8(d2).U8(Int(land["id"])).ToArray());

			double price = Num(land["price"]);
			var seat = room.Seats.First(s => s.Order == order);
			if (price > 0 && !g.Owner.ContainsKey(pos))
			{
				if (seat.Ai)
				{
					if (g.Cash[order] >= price) Buy(room, g, pos, order, price);
				}
				else
				{
					g.PendingBuy = pos;
					seat.Human.Send(MSG_GAME_ACTION, Action(LAND_ARRIVAL_NO_OWNER, order).U8(Int(land["id"])).F64(price).ToArray());
					return;     // the turn goes on with the player's choice
				}
			}
			else if (g.Owner.TryGetValue(pos, out int owner) && owner != order)
			{
				double toll = Math.Min(Num(land["toll"]), g.Cash[order]);
				bool broke = toll < Num(land["toll"]);
				g.Cash[order] -= toll;
				g.Cash[owner] += toll;
				Broadcast(room, Action(PASSAGE, order).U8(Int(land["id"])).U8(owner).F64(toll).F64(g.Cash[order]).F64(g.Cash[owner]).ToArray());
				if (broke)
				{
					g.Out.Add(order);
					foreach (int lost in g.Owner.Where(o => o.Value == order).Select(o => o.Key).ToList()) g.Owner.Remove(lost);
					Broadcast(room, Action(BANKRUPT, order).ToArray());
				}
			}
			NextTurn(room, g, st);
		}

		static void Buy(Room room, Game g, int pos, int order, double price)
		{
			g.Owner[pos] = order;
			g.Cash[order] -= price;
			Broadcast(room, Action(LAND_INFO_UPDATE, order).U8(Int(room.Board[pos]["id"])).U8(order).F64(g.Cash[order]).ToArray());
		}

		/// <summary>A choice echo from a human; true when it was the buy choice this game waits for (not relayed).</summary>
		public static bool Echo(Room room, TcpSession who, byte[] body, State st)
		{
			if (room == null || body.Length < 5 || body[2] != ECHO_BUY_LAND_SELECT || !s_games.TryGetValue(room, out var g)) return false;
			var seat = room.Seats.FirstOrDefault(s => s.Order == room.CurrentOrder);
			if (g.PendingBuy < 0 || seat == null || seat.Human != who || body[3] != room.CurrentOrder) return true;
			int pos = g.PendingBuy;
			g.PendingBuy = -1;
			double price = Num(room.Board[pos]["price"]);
			if (body[4] == 1 && g.Cash[seat.Order] >= price) Buy(room, g, pos, seat.Order, price);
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

		/// <summary>The game's end: COMM_GAME_EXIT with each seat's rank (most cash first) and rewards.</summary>
		static void End(Room room, Game g, State st)
		{
			g.Over = true;
			s_games.Remove(room);
			room.Started = false;
			var ranked = room.Seats.OrderByDescending(s => g.Cash[s.Order]).ToList();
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
