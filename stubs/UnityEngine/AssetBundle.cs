// Stand-in for UnityEngine.AssetBundle, AssetBundleRequest and AssetBundleManifest (Unity engine).
// A bundle named N (the last segment of the URL or path it is loaded from, without extension) is
// the data folder's AssetBundles/N/ folder; its asset "x" is the file AssetBundles/N/x.* (as in
// AssetFiles). The manifest lists the folders under AssetBundles/ (less the manifest's own bundle),
// each with the Hash128 of its name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset { get { return m_Asset; } }
	}

	public class AssetBundleManifest : Object
	{
		readonly string m_OwnBundle;

		internal AssetBundleManifest(string ownBundle)
		{
			m_OwnBundle = ownBundle;
			name = "AssetBundleManifest";
		}

		public string[] GetAllAssetBundles()
		{
			var names = new List<string>();
			string root = AssetBundle.BundlesFolder;
			if (Directory.Exists(root))
			{
				foreach (string dir in Directory.GetDirectories(root))
				{
					string n = Path.GetFileName(dir);
					if (!string.Equals(n, m_OwnBundle, StringComparison.OrdinalIgnoreCase)) names.Add(n);
				}
			}
			names.Sort(StringComparer.Ordinal);
			return names.ToArray();
		}

		public Hash128 GetAssetBundleHash(string assetBundleName)
		{
			return Hash128.Compute(assetBundleName);
		}
	}

	public class AssetBundle : Object
	{
		readonly string m_Folder;

		AssetBundle(string bundleName, string folder)
		{
			name = bundleName;
			m_Folder = folder;
		}

		internal static string BundlesFolder { get { return Path.Combine(EngineHost.DataPath, "AssetBundles"); } }

		// The bundle name for a URL or file path: its last segment without query or extension.
		internal static string NameFromPath(string urlOrPath)
		{
			string s = urlOrPath ?? string.Empty;
			int cut = s.IndexOfAny(new[] { '?', '#' });
			if (cut >= 0) s = s.Substring(0, cut);
			s = s.Replace('\\', '/').TrimEnd('/');
			int slash = s.LastIndexOf('/');
			if (slash >= 0) s = s.Substring(slash + 1);
			return Path.GetFileNameWithoutExtension(s);
		}

		static string FolderOf(string bundleName)
		{
			if (string.IsNullOrEmpty(bundleName)) return null;
			string root = BundlesFolder;
			if (!Directory.Exists(root)) return null;
			string exact = Path.Combine(root, bundleName);
			if (Directory.Exists(exact)) return exact;
			foreach (string dir in Directory.GetDirectories(root))
				if (string.Equals(Path.GetFileName(dir), bundleName, StringComparison.OrdinalIgnoreCase)) return dir;
			return null;
		}

		internal static bool Exists(string bundleName) { return FolderOf(bundleName) != null; }

		// Null when the data folder has no bundle of that name.
		internal static AssetBundle LoadFromDataFolder(string bundleName)
		{
			string folder = FolderOf(bundleName);
			return folder == null ? null : new AssetBundle(Path.GetFileName(folder), folder);
		}

		public bool Contains(string name)
		{
			if (IsManifestName(name)) return true;
			return AssetFiles.FindTextFile(m_Folder, name) != null;
		}

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

		public Object LoadAsset(string name, Type type)
		{
			if (m_Destroyed || name == null) return null;
			if (type == typeof(AssetBundleManifest) || (IsManifestName(name) && type.IsAssignableFrom(typeof(AssetBundleManifest))))
				return new AssetBundleManifest(this.name);
			return AssetFiles.Load(m_Folder, name, type);
		}

		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

		// Loaded at once; the request reports done.
		public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			var request = new AssetBundleRequest();
			request.m_Asset = LoadAsset(name, type);
			request.SetDone();
			return request;
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

		// The bundle is gone afterwards (compares equal to null); loaded assets stay.
		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Destroyed = true;
		}

		static bool IsManifestName(string name)
		{
			return string.Equals(name, "AssetBundleManifest", StringComparison.OrdinalIgnoreCase);
		}
	}
}
