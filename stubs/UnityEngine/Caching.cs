// Stand-in for UnityEngine.Caching (Unity engine): the asset bundle cache, kept in memory. A bundle
// counts as cached once WWW.LoadFromCacheOrDownload has loaded it with that URL and hash/version.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Caching
	{
		static readonly HashSet<string> s_Cached = new HashSet<string>();
		static readonly object s_Lock = new object();

		public static bool ready { get { return true; } }

		public static bool IsVersionCached(string url, Hash128 hash)
		{
			lock (s_Lock) return s_Cached.Contains(Key(url, hash.ToString()));
		}

		public static bool IsVersionCached(string url, int version)
		{
			lock (s_Lock) return s_Cached.Contains(Key(url, "v" + version));
		}

		// True when the bundle with that URL and version is in the cache.
		public static bool MarkAsUsed(string url, int version)
		{
			return IsVersionCached(url, version);
		}

		public static bool ClearCache()
		{
			lock (s_Lock) s_Cached.Clear();
			return true;
		}

		internal static void MarkCached(string url, string versionKey)
		{
			lock (s_Lock) s_Cached.Add(Key(url, versionKey));
		}

		static string Key(string url, string version)
		{
			return url + "\n" + version;
		}
	}
}
