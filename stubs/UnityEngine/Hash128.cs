// Stand-in for UnityEngine.Hash128 (Unity engine): a 128-bit hash shown as 32 hex digits.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public struct Hash128 : IEquatable<Hash128>
	{
		readonly ulong m_U64_0;
		readonly ulong m_U64_1;

		Hash128(ulong u64_0, ulong u64_1)
		{
			m_U64_0 = u64_0;
			m_U64_1 = u64_1;
		}

		// The MD5 of the string's UTF-8 bytes.
		public static Hash128 Compute(string data)
		{
			// Unity computes this hash with SpookyHash rather than MD5, so the same string gives a
			// different value here than in Unity.
			byte[] md5 = MD5.HashData(Encoding.UTF8.GetBytes(data ?? string.Empty));
			return new Hash128(BitConverter.ToUInt64(md5, 0), BitConverter.ToUInt64(md5, 8));
		}

		public override string ToString()
		{
			byte[] bytes = new byte[16];
			BitConverter.GetBytes(m_U64_0).CopyTo(bytes, 0);
			BitConverter.GetBytes(m_U64_1).CopyTo(bytes, 8);
			return Convert.ToHexString(bytes).ToLowerInvariant();
		}

		public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }
		public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
		public override bool Equals(object obj) { return obj is Hash128 && Equals((Hash128)obj); }
		public bool Equals(Hash128 other) { return m_U64_0 == other.m_U64_0 && m_U64_1 == other.m_U64_1; }
		public override int GetHashCode() { return m_U64_0.GetHashCode() ^ m_U64_1.GetHashCode(); }
	}
}
