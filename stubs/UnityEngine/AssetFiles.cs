// Part of the Unity engine stand-in: how Resources and AssetBundle read assets from the data folder
// (EngineHost.DataPath). A text asset "A/B" is the file A/B.txt (.json, .bytes, .csv, .xml, ...);
// a prefab is a blank placeholder GameObject (one per path, made again once destroyed); any other
// asset kind is a blank object of that type named after the path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	internal static class AssetFiles
	{
		static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

		// The file behind "path" in "folder" (extension optional, letter case ignored if needed).
		internal static string FindTextFile(string folder, string path)
		{
			if (string.IsNullOrEmpty(path) || !Directory.Exists(folder)) return null;
			string rel = path.Replace('\\', '/').TrimStart('/');
			foreach (string ext in s_TextExtensions)
			{
				string f = FindIgnoringCase(folder, rel + ext);
				if (f != null) return f;
			}
			if (Path.HasExtension(rel))
				return FindIgnoringCase(folder, rel);
			return null;
		}

		static string FindIgnoringCase(string folder, string rel)
		{
			string exact = Path.Combine(folder, rel);
			if (File.Exists(exact)) return exact;
			string current = folder;
			string[] parts = rel.Split('/');
			for (int i = 0; i < parts.Length; i++)
			{
				bool last = i == parts.Length - 1;
				string match = null;
				IEnumerable<string> entries = last ? Directory.EnumerateFiles(current) : Directory.EnumerateDirectories(current);
				foreach (string entry in entries)
				{
					if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase))
					{
						match = entry;
						break;
					}
				}
				if (match == null) return null;
				current = match;
			}
			return current;
		}

		static string LastName(string path)
		{
			string p = (path ?? string.Empty).Replace('\\', '/').TrimEnd('/');
			int slash = p.LastIndexOf('/');
			string name = slash >= 0 ? p.Substring(slash + 1) : p;
			return Path.GetFileNameWithoutExtension(name);
		}

		internal static TextAsset LoadText(string folder, string path)
		{
			string file = FindTextFile(folder, path);
			if (file == null) return null;
			return new TextAsset(LastName(path), File.ReadAllBytes(file));
		}

		// The asset at "path" in "folder" as "type" (null: any kind).
		internal static Object Load(string folder, string path, Type type)
		{
			if (path == null) return null;
			if (type == null) type = typeof(Object);
			if (!typeof(Object).IsAssignableFrom(type)) return null;

			if (type == typeof(TextAsset)) return LoadText(folder, path);
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				TextAsset text = LoadText(folder, path);
				if (text != null) return text;
			}

			if (type.IsAssignableFrom(typeof(GameObject)))
				return Prefab(folder, path);
			if (typeof(Component).IsAssignableFrom(type))
				return Prefab(folder, path).GetComponent(type);
			return CreateBlank(type, LastName(path));
		}

		static GameObject Prefab(string folder, string path)
		{
			string key = folder + "|" + path.Replace('\\', '/').ToLowerInvariant();
			GameObject go;
			if (!s_Prefabs.TryGetValue(key, out go) || go == null)
			{
				go = GameObject.CreatePrefab(LastName(path));
				s_Prefabs[key] = go;
			}
			return go;
		}

		internal static Object CreateBlank(Type type, string name)
		{
			Object o;
			if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D();
			else if (type == typeof(RenderTexture)) o = new RenderTexture();
			else if (type == typeof(Material)) o = new Material();
			else if (type == typeof(Shader)) return Shader.Find(name);
			else if (type == typeof(AudioClip)) o = new AudioClip(name, 0f);
			else if (type == typeof(AnimationClip)) o = new AnimationClip(name, 0f);
			else if (type == typeof(Mesh)) o = new Mesh();
			else if (type == typeof(RuntimeAnimatorController)) o = new RuntimeAnimatorController();
			else if (type == typeof(TextAsset) || type == typeof(AssetBundle) || type == typeof(AssetBundleManifest)) return null;
			else if (!type.IsAbstract && type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				o = (Object)Activator.CreateInstance(type, true);
			else return null;
			o.name = name;
			return o;
		}

		// Forgets the prefabs (EngineHost.Reset).
		internal static void Reset()
		{
			s_Prefabs.Clear();
		}
	}
}
