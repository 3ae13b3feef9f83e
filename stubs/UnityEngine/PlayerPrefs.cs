// Stand-in for UnityEngine.PlayerPrefs (Unity engine): int/float/string preferences kept in a JSON
// file. The file is GAME_PREFS_FILE, or <temp>/game-playerprefs.json; it is read on first use (and
// again when GAME_PREFS_FILE names another file) and written on Save and on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	/// <summary>
	/// Unity's DeleteAll is absent here.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly object s_Lock = new object();
		static Dictionary<string, object> s_Values;
		static string s_LoadedPath;

		internal static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_PREFS_FILE");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Path.GetTempPath(), "game-playerprefs.json");
				return path;
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (s_Values == null || s_LoadedPath != path)
				{
					s_Values = Load(path);
					s_LoadedPath = path;
				}
				return s_Values;
			}
		}

		static Dictionary<string, object> Load(string path)
		{
			var values = new Dictionary<string, object>();
			if (!File.Exists(path)) return values;
			JsonObject root;
			try
			{
				root = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
			}
			catch (JsonException)
			{
				return values;
			}
			if (root == null) return values;
			foreach (var pair in root)
			{
				var entry = pair.Value as JsonObject;
				if (entry == null) continue;
				string type = (string)entry["type"];
				JsonNode value = entry["value"];
				if (value == null) continue;
				switch (type)
				{
					case "int": values[pair.Key] = (int)value; break;
					case "float": values[pair.Key] = (float)value; break;
					case "string": values[pair.Key] = (string)value; break;
				}
			}
			return values;
		}

		static void Write()
		{
			var root = new JsonObject();
			foreach (var pair in Values)
			{
				var entry = new JsonObject();
				if (pair.Value is int i) { entry["type"] = "int"; entry["value"] = i; }
				else if (pair.Value is float f) { entry["type"] = "float"; entry["value"] = f; }
				else { entry["type"] = "string"; entry["value"] = (string)pair.Value; }
				root[pair.Key] = entry;
			}
			string path = FilePath;
			string dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(path, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
		}

		static void Set(string key, object value)
		{
			lock (s_Lock)
			{
				Values[key] = value;
				// Unity writes preferences to disk only on Save and when the application quits,
				// but this stub rewrites the whole file on every set.
				Write();
			}
		}

		static bool TryGet<T>(string key, out T value)
		{
			lock (s_Lock)
			{
				object o;
				if (key != null && Values.TryGetValue(key, out o) && o is T)
				{
					value = (T)o;
					return true;
				}
				value = default(T);
				return false;
			}
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return TryGet(key, out value) ? value : defaultValue;
		}
		public static int GetInt(string key) { return GetInt(key, 0); }

		public static float GetFloat(string key, float defaultValue)
		{
			float value;
			return TryGet(key, out value) ? value : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return TryGet(key, out value) ? value : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static bool HasKey(string key)
		{
			lock (s_Lock)
			{
				return key != null && Values.ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (s_Lock)
			{
				if (key != null && Values.Remove(key)) Write();
			}
		}

		public static void Save()
		{
			lock (s_Lock)
			{
				Write();
			}
		}
	}
}
