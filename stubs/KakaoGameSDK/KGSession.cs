// Stand-in for the Kakao game SDK (namespace Kakaogame.SDK): sign-in. There is no Kakao service: sign-in
// always succeeds as the one local user described in kakao-user.json, which is read from beside this
// assembly (or from KGSession.SettingsPath when a test sets it). The same file gives the friends and the
// leaderboard scores. Callbacks are called right away (the leaderboard's on the next frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Kakaogame.SDK
{
	public static class KGSession
	{
		public const string SettingsFileName = "kakao-user.json";
		public const int NotLoggedIn = 401;

		internal class LocalSettings
		{
			public KGPlayer player;
			public List<KGPlayer> friends = new List<KGPlayer>();
			public List<KGLeaderboard.KGScore> scores = new List<KGLeaderboard.KGScore>();
		}

		private static string s_settingsPath;
		private static LocalSettings s_settings;
		private static KGPlayer s_currentPlayer;

		// Where the local user file is read from; defaults to kakao-user.json beside this assembly.
		public static string SettingsPath
		{
			get
			{
				if (string.IsNullOrEmpty(s_settingsPath))
				{
					string dir = Path.GetDirectoryName(typeof(KGSession).Assembly.Location);
					if (string.IsNullOrEmpty(dir))
						dir = AppContext.BaseDirectory;
					return Path.Combine(dir, SettingsFileName);
				}
				return s_settingsPath;
			}
			set
			{
				s_settingsPath = value;
				s_settings = null;
				s_currentPlayer = null;
			}
		}

		public static bool isLoggedIn
		{
			get { return s_currentPlayer != null; }
		}

		// The signed-in player, or null.
		public static KGPlayer currentPlayer
		{
			get { return s_currentPlayer; }
		}

		public static void Login(Action<KGResult> callback)
		{
			s_currentPlayer = Settings.player;
			Answer(callback, null);
		}

		public static void Logout(Action<KGResult> callback)
		{
			s_currentPlayer = null;
			Answer(callback, null);
		}

		public static void Unregister(Action<KGResult> callback)
		{
			// Unlike the SDK's unregister, which removes the player from the game service, this
			// only clears the local sign-in and push state, so the next Login signs in as the same
			// player from the file again.
			s_currentPlayer = null;
			KGPush.Reset();
			Answer(callback, null);
		}

		internal static LocalSettings Settings
		{
			get
			{
				if (s_settings == null)
					s_settings = Load(SettingsPath);
				return s_settings;
			}
		}

		internal static KGResult CheckLoggedIn()
		{
			return isLoggedIn ? null : new KGResult(NotLoggedIn, "not logged in");
		}

		internal static void Answer(Action<KGResult> callback, KGResult error)
		{
			if (callback != null)
				callback(error ?? new KGResult(KGResult.Success, "success"));
		}

		internal static void Answer<T>(Action<KGResult<T>> callback, KGResult error, T content)
		{
			if (callback == null)
				return;
			if (error != null)
				callback(new KGResult<T>(error.code, error.description, content));
			else
				callback(new KGResult<T>(KGResult.Success, "success", content));
		}

		private static LocalSettings Load(string path)
		{
			LocalSettings settings = new LocalSettings();
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				JsonElement root = doc.RootElement;
				settings.player = ReadPlayer(root.GetProperty("player"));
				JsonElement list;
				if (root.TryGetProperty("friends", out list))
				{
					foreach (JsonElement f in list.EnumerateArray())
						settings.friends.Add(ReadPlayer(f));
				}
				if (root.TryGetProperty("leaderboard", out list))
				{
					foreach (JsonElement s in list.EnumerateArray())
					{
						settings.scores.Add(new KGLeaderboard.KGScore
						{
							leaderboardKey = Text(s, "leaderboardKey"),
							playerId = Text(s, "playerId"),
							score = s.GetProperty("score").GetInt64()
						});
					}
				}
			}
			return settings;
		}

		private static KGPlayer ReadPlayer(JsonElement e)
		{
			KGKakaoProfile profile = new KGKakaoProfile
			{
				idpCode = "kakao",
				idpUserId = Text(e, "idpUserId"),
				nickname = Text(e, "nickname"),
				thumbnailImageUrl = Text(e, "thumbnailImageUrl"),
				isAllowedMessage = Flag(e, "isAllowedMessage", true),
				uuid = Text(e, "uuid"),
				serviceUserId = e.TryGetProperty("serviceUserId", out JsonElement id) ? id.GetInt64() : 0,
				idpAccessToken = Text(e, "idpAccessToken"),
				isRecommended = Flag(e, "isRecommended", false)
			};
			return new KGPlayer { playerId = Text(e, "playerId"), idpProfile = profile };
		}

		private static string Text(JsonElement e, string name)
		{
			JsonElement v;
			return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : string.Empty;
		}

		private static bool Flag(JsonElement e, string name, bool defaultValue)
		{
			JsonElement v;
			if (!e.TryGetProperty(name, out v))
				return defaultValue;
			return v.ValueKind == JsonValueKind.True;
		}
	}
}
