// Stand-in for the game's servers: a game room of the TCP room protocol. A room holds its seats
// (the humans who joined, empty seats filled by AI seats), its board and the turn state; it builds
// the bodies of the room messages (room info, game start, land info, user info). The in-game turn
// protocol (dice, moves, land arrival, AI turns, game end) is not part of this stand-in yet: it
// would be added here, on Board/Turn/CurrentOrder, driven from TcpServer's dispatch.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using static GameServer.State;

namespace GameServer
{
	public sealed class Seat
	{
		public int Slot;
		public TcpSession Human;       // null for an AI seat
		public int ServerId;
		public string Uid;             // "AI" for an AI seat
		public string Name;
		public string Pic = "";
		public int CharacterId, CharacterLevel = 1, DiceId, DiceLevel = 1, UserLevel = 1, Grade = 1;
		public int Team, PlayerPos, Order;
		public double Money;
		public bool Ai => Human == null;
	}

	public sealed class Room
	{
		public const int POS_ROOM = 4, POS_PLAYREADY = 5;

		public int No;
		public int PlayType = 1, Channel, Couple, Speed, TeamRanking, Competition;
		public bool Private;           // made with "make room": quick joins do not enter it
		public readonly List<Seat> Seats = new List<Seat>();
		public readonly int[] SeatState = { 1, 1, 1, 1 };
		public bool Started;
		public int FirstTurn;
		public readonly HashSet<TcpSession> InGameReady = new HashSet<TcpSession>();
		// Board and turn state, for the in-game protocol.
		public JsonArray Board = new JsonArray();
		public int Turn, CurrentOrder;

		public Seat Owner => Seats.FirstOrDefault(s => !s.Ai);
		public IEnumerable<TcpSession> Humans => Seats.Where(s => !s.Ai).Select(s => s.Human);

		/// <summary>A seat for a human: the user's deck character and dice and money from the state file.</summary>
		public static Seat HumanSeat(TcpSession who, State st)
		{
			var deckChar = st.Characters.OfType<JsonObject>().FirstOrDefault(c => Int(c["deck"]) == 1);
			var deckDice = st.Dice.OfType<JsonObject>().FirstOrDefault(d => Int(d["deck"]) == 1);
			return new Seat
			{
				Human = who, ServerId = who.ServerUserId, Uid = who.Uid, Name = who.Name, Pic = State.Str(st.User, "profile_url", ""),
				CharacterId = Int(deckChar?["character_id"], 1), CharacterLevel = Int(deckChar?["level"], 1),
				DiceId = Int(deckDice?["dice_id"], 1), DiceLevel = Int(deckDice?["level"], 1),
				UserLevel = Int(st.User["user_lv"], 1), Money = Num(st.User["game_money"]), PlayerPos = POS_ROOM
			};
		}

		/// <summary>An AI seat from the state file's tcp.ai list.</summary>
		public static Seat AiSeat(int slot, State st, int serverId)
		{
			var list = Arr(Obj(st.Root, "tcp"), "ai");
			var ai = list.Count > 0 ? (JsonObject)list[slot % list.Count] : new JsonObject();
			return new Seat
			{
				ServerId = serverId, Uid = "AI", Name = State.Str(ai, "name", "AI " + slot), CharacterId = Int(ai["character_id"], 1),
				CharacterLevel = Int(ai["level"], 1), DiceId = Int(ai["dice_id"], 1), DiceLevel = 1, UserLevel = Int(ai["level"], 1),
				Money = Num(ai["money"], 1000000), PlayerPos = POS_PLAYREADY
			};
		}

		public void Renumber()
		{
			for (int i = 0; i < Seats.Count; i++)
			{
				Seats[i].Slot = i;
				Seats[i].Order = i;
				Seats[i].Team = PlayType == 2 ? (i < Seats.Count / 2 ? 0 : 1) : i;
			}
		}

		/// <summary>COMM_ROOM_INFO body (players in slot order, slot == index).</summary>
		public byte[] RoomInfo()
		{
			var w = new PacketWriter().I32(No).U8(Seats.Count).U8(PlayType).U8(Seats.Count).U8(Channel).U8(Private ? 1 : 0);
			foreach (var s in Seats)
			{
				// The level is the seat's character's as the client shows it (its 0-based level + 1), out of 10.
				w.U8(s.Slot).I32(s.ServerId).U8(s == Owner ? 1 : 2).Str(s.Name, Wire.NAME).U8(s.Team).U8(s.PlayerPos)
					.I32(s.CharacterId).I32(s.DiceId).U8(s.Slot).U8(s.Ai ? 1 : 0).Str(s.Uid, Wire.UID)
					.U8(s.CharacterLevel + 1).U8(s.Grade + 1).U8(10).U8(0).U8(0).F64(s.Money);
			}
			w.U8(Seats.Count);
			foreach (var s in Seats) w.Str(s.Pic, Wire.PIC);
			foreach (int st in SeatState) w.U8(st);
			w.U8(Couple).U8(0).U8(Speed).U8(TeamRanking).U8(Competition);
			w.U8(Seats.Count);
			foreach (var s in Seats) w.I32(0).I32(0).I32(0);
			w.I32(0);
			foreach (var s in Seats) w.I32(0).U8(0);
			return w.ToArray();
		}

		/// <summary>COMM_ROOM_GAMESTART body: first turn, then one block per seat.</summary>
		public byte[] GameStart(double startCash, Random rng)
		{
			var w = new PacketWriter().U8(FirstTurn);
			foreach (var s in Seats)
			{
				w.I32(s.ServerId).U8(s.Order).U8(rng.Next(1, 7)).U8(s.Ai ? 1 : 0).U8(0).F64(startCash).F64(startCash)
					.I32(s.CharacterId).I32(s.DiceId).U8(s.DiceLevel).U8(s.Team)
					.Str("", Wire.NAME).Str("", Wire.PIC).U8(0).Str(s.Pic, Wire.PIC);
			}
			return w.ToArray();
		}

		/// <summary>COMM_GAME_LAND_INFO body: every land of the board (25 bytes each).</summary>
		public byte[] LandInfo()
		{
			var w = new PacketWriter().U8(Board.Count).U8(0);
			foreach (var l in Board.OfType<JsonObject>())
				w.U8(Int(l["data"], Int(l["id"]))).U8(Int(l["id"])).U8(0).U8(0).F64(Num(l["price"])).F64(Num(l["toll"]))
					.I32(Int(l["multiple"], 1)).U8(Int(l["event"]));
			return w.ToArray();
		}

		/// <summary>User info body (COMM_GAME_USER_INFO_V2).</summary>
		public static byte[] UserInfo(Seat s, State st)
		{
			var w = new PacketWriter().U8(s.Order).I32(s.CharacterId).U8(s.CharacterLevel).U8(0).U8(20);
			for (int i = 0; i < 20; i++) w.U8(0);
			w.I32(s.DiceId).U8(s.DiceLevel).U8(0).Str(s.Pic, Wire.PIC).U8(s.UserLevel);
			var win = Obj(Obj(st.Root, "win_info"), "total");
			if (s.Ai) win = new JsonObject();
			w.F64(Num(win["top_win_point"])).F64(Num(win["sum_win_point"])).I32(Int(win["win"])).I32(Int(win["defeat"]));
			var deck = s.Ai ? new List<JsonObject>() : st.Cards.OfType<JsonObject>().Where(c => Int(c["deck"]) == 1).ToList();
			w.U8(deck.Count == 0 ? 0 : (int)Math.Round(deck.Average(c => Num(c["grade"])))).I32(s.Ai ? 0 : st.Cards.Count).I32(deck.Count);
			var byNation = deck.GroupBy(c => Int(c["deck_nation"])).ToList();
			w.U8(byNation.Count);
			foreach (var g in byNation)
			{
				w.U8(g.Key).U8(g.Count());
				foreach (var c in g) w.I32(Int(c["card_id"])).U8(Int(c["grade"]) + 1).U8(Int(c["level"])).F64(Num(c["price"]));
			}
			w.F64(deck.Sum(c => Num(c["price"]))).Str(s.Uid, Wire.UID);
			for (int i = 0; i < 5; i++) w.I32(0);
			w.U8(0).U8(0);
			return w.ToArray();
		}
	}
}
