// Stand-in for the Kakao game SDK (namespace Kakaogame.SDK): the app options that the Kakao service hands the
// signed-in game (the game's option events). There is no service: the options are the "appOption" object of
// kakao-user.json (KGSession.SettingsPath), a value (any JSON) by key.
using System.IO;
using System.Text.Json;

namespace Kakaogame.SDK
{
	public static class KGAppOption
	{
		// The option of that key as JSON text; null when signed out or when the file has none.
		public static string GetValue(string key)
		{
			if (!KGSession.isLoggedIn)
				return null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(KGSession.SettingsPath)))
			{
				JsonElement options, value;
				return doc.RootElement.TryGetProperty("appOption", out options) && options.TryGetProperty(key, out value) ? value.GetRawText() : null;
			}
		}
	}
}
