// Stand-in for the game's servers: the TCP room server. Accepts the client's connections on
// 127.0.0.1, reads frames (u16 BE length | u8 type | body) and answers the room messages: connect,
// ping, join/make room (empty seats filled by AI seats), room info, user info, game start,
// land info, special land prices, round key, in-game start, chat/emoticon/echo relay, friend invites,
// back to the wait room and exit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using static GameServer.State;

namespace GameServer
{
	public sealed class TcpSession
	{
		public TcpClient Client;
		public NetworkStream Stream;
		public int ServerUserId;
		public string Uid = "", Name = "";
		public Room Room;
		readonly object m_sendLock = new object();

		public void Send(byte type, byte[] body)
		{
			byte[] frame = PacketWriter.Frame(type, body ?? new byte[0]);
			lock (m_sendLock)
			{
				try { Stream.Write(frame, 0, frame.Length); }
				catch (Exception) { }
			}
		}
	}

	public sealed class TcpServer
	{
		readonly State m_state;
		readonly TcpListener m_listener;
		readonly List<TcpSession> m_sessions = new List<TcpSession>();
		readonly List<Room> m_rooms = new List<Room>();
		int m_nextUserId = 1000, m_nextRoomNo = 1, m_nextRoundKey = 1;
		volatile bool m_stopped;

		public int Port { get; }

		public TcpServer(State state, int port)
		{
			m_state = state;
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			new Thread(AcceptLoop) { IsBackground = true, Name = "tcp-accept" }.Start();
		}

		public void Stop()
		{
			m_stopped = true;
			m_listener.Stop();
			lock (m_state.Lock) foreach (var s in m_sessions.ToList()) s.Client.Close();
		}

		void AcceptLoop()
		{
			while (!m_stopped)
			{
				TcpClient client;
				try { client = m_listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				client.NoDelay = true;
				var session = new TcpSession { Client = client, Stream = client.GetStream() };
				lock (m_state.Lock) { session.ServerUserId = m_nextUserId++; m_sessions.Add(session); }
				new Thread(() => ReadLoop(session)) { IsBackground = true, Name = "tcp-session" }.Start();
			}
		}

		static bool ReadExactly(Stream s, byte[] buf)
		{
			int got = 0;
			while (got < buf.Length)
			{
				int n = s.Read(buf, got, buf.Length - got);
				if (n <= 0) return false;
				got += n;
			}
			return true;
		}

		void ReadLoop(TcpSession session)
		{
			try
			{
				var head = new byte[3];
				while (!m_stopped && ReadExactly(session.Stream, head))
				{
					var body = new byte[(head[0] << 8) | head[1]];
					if (!ReadExactly(session.Stream, body)) break;
					lock (m_state.Lock) Dispatch(session, head[2], body);
					if (!session.Client.Connected) break;
				}
			}
			catch (Exception) { }
			lock (m_state.Lock)
			{
				Leave(session, false);
				m_sessions.Remove(session);
			}
			session.Client.Close();
		}

		void Dispatch(TcpSession s, byte type, byte[] body)
		{
			var r = new PacketReader(body);
			Room room = s.Room;
			switch (type)
			{
				case Msg.CONNECT:
					s.Name = r.Str(Wire.NAME);
					s.Uid = r.Str(Wire.UID);
					Connected(s);
					break;
				case Msg.PING:
					s.Send(Msg.PING, null);
					break;
				case Msg.DISCONNECT:
					s.Client.Close();
					break;
				case Msg.JOIN_ROOM:
					Join(s, r.U8(), r.U8(), r.U8() == 1, r.U8(), r.U8(), r.U8(), r.U8(), r.U8());
					break;
				case Msg.ROOM_INFO:
					if (room != null) s.Send(Msg.ROOM_INFO, room.RoomInfo());
					break;
				case Msg.GAME_USER_INFO:
				{
					if (room == null) break;
					int order = r.U8();
					var seat = room.Seats.FirstOrDefault(x => x.Order == order);
					if (seat != null)
						s.Send(Msg.GAME_USER_INFO_V2, Room.UserInfo(seat, m_state));
					break;
				}
				case Msg.ROOM_GAMESTART:
					// Only the owner starts the round.
					if (room == null || room.Owner?.Human != s || room.Started) break;
					StartRound(room);
					break;
				case Msg.GAME_LAND_INFO:
					if (room != null && room.Started) s.Send(Msg.GAME_LAND_INFO, room.LandInfo());
					break;
				case Msg.GAME_SPECIAL_LAND_INFO:
					s.Send(Msg.GAME_SPECIAL_LAND_INFO_NEW, SpecialLand(r.U8()));
					break;
				case Msg.GAME_GET_ROUND_KEY:
					s.Send(Msg.GAME_GET_ROUND_KEY, new PacketWriter().I32(m_nextRoundKey++).Str(s.Uid, Wire.UID).ToArray());
					break;
				case Msg.ROOM_INGAME_START:
					// Sent to everyone once every human in the room has asked for it.
					if (room == null || !room.Started) break;
					room.InGameReady.Add(s);
					if (room.Humans.All(room.InGameReady.Contains)) { Broadcast(room, Msg.ROOM_INGAME_START, null); TcpGame.Begin(room, m_state); }
					break;
				case Msg.GAME_DICE_ROLL:
					TcpGame.DiceRoll(room, s, m_state);
					break;
				case Msg.ROOM_DATA_ECHO:
					// Chat and emoticons go to every human of the room, the sender too (its balloon shows on the relayed copy).
					if (room != null) Broadcast(room, type, body);
					break;
				case Msg.ECHO:
					// In-game choice echoes go to the other humans of the room.
					if (room != null && !TcpGame.Echo(room, s, body, m_state)) foreach (var h in room.Humans.Where(h => h != s)) h.Send(type, body);
					break;
				case Msg.GAME_AUTOPLAY_CHANGE:
					// A player's auto-play switch ([order][1 on / 0 off]) goes to every human of the room.
					if (room != null) Broadcast(room, type, body);
					break;
				case Msg.GAME_BONUS_REWARD:
					// [u8 building card inventory full][u8 bonus card count = 0] (no bonus cards are given).
					bool inventoryFull = m_state.Cards.Count >= Int(m_state.Root["bdinven_size"], 100);
					s.Send(Msg.GAME_BONUS_REWARD, new PacketWriter().U8(inventoryFull ? 1 : 0).U8(0).ToArray());
					break;
				case TcpGame.MSG_REWARD_PACK:
					TcpGame.RewardPack(s, m_state);
					break;
				case Msg.RE_WAIT_ROOM:
					if (room == null) break;
					room.Started = false;
					foreach (var seat in room.Seats) seat.PlayerPos = seat.Ai ? Room.POS_PLAYREADY : Room.POS_ROOM;
					s.Send(Msg.RE_WAIT_ROOM, new PacketWriter().U8(1).U8(0).ToArray());
					break;
				case Msg.GAME_LAST_PLAY:
					// No unfinished game is kept between connections: "none" (the client disconnects).
					s.Send(Msg.GAME_LAST_PLAY, new PacketWriter().U8(0).U8(9).ToArray());
					break;
				case Msg.ROOM_INVITE_REQ:
					Invite(s, r.Str(Wire.UID), r.U8());
					break;
				case Msg.EXIT_ROOM:
					Leave(s, true);
					s.Send(Msg.EXIT_ROOM, null);
					break;
				case Msg.COMPETITION_MATCH_CANCEL:
					Leave(s, true);
					s.Send(Msg.COMPETITION_MATCH_CANCEL, new PacketWriter().U8(1).ToArray());
					break;
				default:
					// Not answered by this stand-in (in-game turn protocol and the rest).
					Console.WriteLine("tcp: message {0} ({1} bytes) not handled", type, body.Length);
					break;
			}
		}

		void Connected(TcpSession s)
		{
			var tcp = Obj(m_state.Root, "tcp");
			var channels = Arr(tcp, "channels");
			var speed = Arr(tcp, "speed_channels");
			var w = new PacketWriter().I32(s.ServerUserId).Str(s.Uid, Wire.UID).U8(channels.Count);
			foreach (var c in channels) w.U8(Int(c));
			w.I32(Wire.SERVER_VERSION).U8(speed.Count);
			foreach (var c in speed) w.U8(Int(c));
			w.I32(Int(tcp["move_speed"], 100)).U8(0).U8(Int(tcp["max_multy_revisit"], 5)).U8(Int(tcp["max_multy_olympic"], 5));
			s.Send(Msg.CONNECT, w.ToArray());
		}

		static void Broadcast(Room room, byte type, byte[] body)
		{
			foreach (var h in room.Humans) h.Send(type, body);
		}

		/// <summary>
		/// Make a room (the caller is owner, the other seats AI), or join one: take an AI seat of a
		/// waiting room of the same kind, else make a new one.
		/// </summary>
		void Join(TcpSession s, int players, int playType, bool make, int channel, int couple, int speed, int teamRanking, int competition)
		{
			Leave(s, false);
			players = Math.Clamp(players, 2, 4);
			Room room = make ? null : m_rooms.FirstOrDefault(x => !x.Started && x.Seats.Count == players && x.PlayType == playType
				&& x.Channel == channel && x.Speed == speed && x.Competition == competition && !x.Private && x.Seats.Any(seat => seat.Ai));
			var mine = Room.HumanSeat(s, m_state);
			if (room == null)
			{
				room = new Room { No = m_nextRoomNo++, Private = make, PlayType = playType, Channel = channel, Couple = couple, Speed = speed, TeamRanking = teamRanking, Competition = competition };
				room.Seats.Add(mine);
				for (int i = 1; i < players; i++) room.Seats.Add(Room.AiSeat(i, m_state, m_nextUserId++));
				m_rooms.Add(room);
			}
			else
			{
				int i = room.Seats.FindIndex(seat => seat.Ai);
				room.Seats[i] = mine;
			}
			room.Renumber();
			s.Room = room;
			// ownerReadyWaitSec, guestReadyWaitSec, checkNum (1 = competition), estimated match seconds
			s.Send(Msg.JOIN_ROOM, new PacketWriter().U8(30).U8(30).U8(competition == 1 ? 1 : 0).I32(0).ToArray());
			Broadcast(room, Msg.ROOM_INFO, room.RoomInfo());
			// A competition match has no wait room: matched (AI fill the other seats), it starts at once.
			if (competition == 1) StartRound(room);
		}

		/// <summary>
		/// An invite into a seat of the room: a friend of the state file who is not dormant accepts and takes the
		/// seat (played like an AI seat, under the friend's uid and nickname); anyone else refuses. [u8 accepted].
		/// </summary>
		void Invite(TcpSession s, string uid, int slot)
		{
			var room = s.Room;
			var friend = Arr(m_state.Root, "friends").OfType<JsonObject>().FirstOrDefault(f => Str(f, "uid") == uid && f["dormant"]?.GetValue<bool>() != true);
			bool ok = room != null && !room.Started && friend != null && slot < room.Seats.Count && room.Seats[slot].Ai && !room.Seats.Any(x => x.Uid == uid);
			if (ok)
			{
				var seat = Room.AiSeat(slot, m_state, m_nextUserId++);
				seat.Uid = uid;
				seat.Name = Str(friend, "nickname", uid);
				seat.UserLevel = Int(friend["level"], 1);
				room.Seats[slot] = seat;
				room.Renumber();
			}
			s.Send(Msg.ROOM_INVITE_RES, new PacketWriter().U8(ok ? 1 : 0).ToArray());
			if (ok) Broadcast(room, Msg.ROOM_INFO, room.RoomInfo());
		}

		/// <summary>Starts the room's game: the first turn, the board, COMM_ROOM_GAMESTART to every human.</summary>
		void StartRound(Room room)
		{
			room.Started = true;
			room.FirstTurn = m_state.Rng.Next(room.Seats.Count);
			room.InGameReady.Clear();
			room.Board = (JsonArray)Clone(Arr(Obj(m_state.Root, "tcp"), "board"));
			room.Turn = 1;
			room.CurrentOrder = room.FirstTurn;
			Broadcast(room, Msg.ROOM_GAMESTART, room.GameStart(Num(Obj(m_state.Root, "tcp")["start_cash"], 2000000), m_state.Rng));
		}

		/// <summary>Takes the session out of its room: its seat goes back to AI; a room without humans closes.</summary>
		void Leave(TcpSession s, bool tellOthers)
		{
			var room = s.Room;
			if (room == null) return;
			s.Room = null;
			int i = room.Seats.FindIndex(x => x.Human == s);
			if (i >= 0) room.Seats[i] = Room.AiSeat(i, m_state, m_nextUserId++);
			room.Renumber();
			if (!room.Humans.Any()) { m_rooms.Remove(room); return; }
			if (room.Started) Broadcast(room, Msg.ROOM_EXIT_OTHER, System.Text.Encoding.UTF8.GetBytes(s.Name));
			else if (tellOthers) Broadcast(room, Msg.ROOM_INFO, room.RoomInfo());
		}

		/// <summary>COMM_GAME_SPECIAL_LAND_INFO_NEW: the price of a special land (map type); the bank adds its level prices.</summary>
		byte[] SpecialLand(int mapType)
		{
			var prices = Obj(Obj(m_state.Root, "tcp"), "special_prices");
			var w = new PacketWriter().U8(mapType).F64(Num(prices[mapType.ToString()]));
			if (mapType == 6)
				w.F64(Num(prices["8"])).F64(Num(prices["9"])).F64(Num(prices["10"])).U8(1).U8(1);
			return w.ToArray();
		}
	}
}
