// Stand-in for the game's servers: the TCP wire format shared with the client's MBNetworkTcpManager.
// Frame = u16 big-endian body length | u8 message type | body. Inside bodies numbers are big-endian,
// "int64" money fields are big-endian IEEE doubles, strings are fixed-width NUL-padded UTF-8.
// The message codes are the server's own copy of the client's MB_TCP_MSG_TYPE numbers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
	/// <summary>Message codes (same numbers as the client's MB_TCP_MSG_TYPE; client alias names in comments).</summary>
	public static class Msg
	{
		public const byte CONNECT = 0, PING = 1, DISCONNECT = 2, ERROR = 3;
		public const byte JOIN_ROOM = 5;              // SND_ROOM
		public const byte EXIT_ROOM = 6;              // REQ_EXIT_ROOM
		public const byte ROOM_GAMESTART = 7;         // ST_ROUND
		public const byte ROOM_INFO = 8;              // HST_PING_ROOM_INFO
		public const byte ROOM_DATA_ECHO = 9;         // SERVER_LOG (chat, emoticons, chat on/off)
		public const byte ROOM_INGAME_START = 11;     // REQ_INGAME_START
		public const byte ROOM_EXIT_OTHER = 13;
		public const byte GAME_LAND_INFO = 15;        // REQ_LAND
		public const byte GAME_DICE_ROLL = 16;        // DICE_ROLL
		public const byte GAME_BONUS_REWARD = 23;     // GAME_BONUS_REWARD
		public const byte GAME_AUTOPLAY_CHANGE = 29;  // ROUND_AUTO_CHANGE
		public const byte GAME_LAST_PLAY = 32;        // LASTPLAY
		public const byte GAME_USER_INFO = 43;        // INGAME_USER_INFO
		public const byte RE_WAIT_ROOM = 44;          // HST_PONG_REWAIT
		public const byte GAME_SPECIAL_LAND_INFO = 46;// EVENT_LAND_INFO
		public const byte GAME_GET_ROUND_KEY = 66;    // GAME_CHAT_ROUND_KEY
		public const byte ROOM_INVITE_REQ = 35;       // INVITE_FRIEND
		public const byte ROOM_INVITE_RES = 36;       // INVITE_RESPOND
		public const byte COMPETITION_MATCH_CANCEL = 73; // COMPETITION_CANCEL
		public const byte GAME_SPECIAL_LAND_INFO_NEW = 79;
		public const byte GAME_USER_INFO_V2 = 80;
		public const byte ECHO = 200;                 // HST_PACKET_ECHO_DATA (in-game choice echoes)
	}

	/// <summary>Fixed string field widths (bytes); the client's MBConst.NETWORK_* lengths must be the same.</summary>
	public static class Wire
	{
		public const int NAME = 50;    // NETWORK_UERNAME_LENGTH
		public const int UID = 32;     // NETWORK_UID_LENGTH
		public const int PIC = 100;    // NETWORK_PICURL_LENGTH
		public const int SERVER_VERSION = 190101; // >= 181228: V2 user info, new rules, alliance blocks
	}

	/// <summary>Builds a message body.</summary>
	public sealed class PacketWriter
	{
		readonly MemoryStream m_buf = new MemoryStream();

		public PacketWriter U8(int v) { m_buf.WriteByte((byte)v); return this; }

		public PacketWriter I32(int v)
		{
			m_buf.WriteByte((byte)(v >> 24)); m_buf.WriteByte((byte)(v >> 16)); m_buf.WriteByte((byte)(v >> 8)); m_buf.WriteByte((byte)v);
			return this;
		}

		public PacketWriter F64(double v)
		{
			byte[] b = BitConverter.GetBytes(v);
			if (BitConverter.IsLittleEndian) Array.Reverse(b);
			m_buf.Write(b, 0, 8);
			return this;
		}

		public PacketWriter Str(string s, int width)
		{
			byte[] field = new byte[width];
			byte[] b = Encoding.UTF8.GetBytes(s ?? "");
			Array.Copy(b, field, Math.Min(b.Length, width));
			m_buf.Write(field, 0, width);
			return this;
		}

		public byte[] ToArray() => m_buf.ToArray();

		/// <summary>A whole frame: u16 BE length, u8 type, body.</summary>
		public static byte[] Frame(byte type, byte[] body)
		{
			var f = new byte[3 + body.Length];
			f[0] = (byte)(body.Length >> 8);
			f[1] = (byte)body.Length;
			f[2] = type;
			Array.Copy(body, 0, f, 3, body.Length);
			return f;
		}
	}

	/// <summary>Reads a message body; reading past the end gives zeros (as the client's readers do).</summary>
	public sealed class PacketReader
	{
		readonly byte[] m_data;
		int m_pos;
		public PacketReader(byte[] data) { m_data = data ?? new byte[0]; }
		public int U8() => m_pos < m_data.Length ? m_data[m_pos++] : Skip(1);
		public string Str(int width)
		{
			int n = Math.Max(0, Math.Min(width, m_data.Length - m_pos));
			string s = Encoding.UTF8.GetString(m_data, m_pos, n).TrimEnd('\0');
			m_pos += width;
			return s;
		}
		int Skip(int n) { m_pos += n; return 0; }
	}
}
