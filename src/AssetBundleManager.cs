using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The asset bundles downloaded by the patch (AssetBundleDownLoader registers each with
/// AddAssetBundleToMemory), kept in memory by lower-case bundle name, and the loads of assets from
/// them. A bundle that is not in memory is read from the copy shipped in Resources.
/// </summary>
public class AssetBundleManager
{
	private static AssetBundleManager _instance;

	public static AssetBundleManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new AssetBundleManager();
			}
			return _instance;
		}
	}

	public class BundleInfo
	{
		public string		strUrl;
		public int			nVersion;
		public string		strName;
		public AssetBundle	bundle;
	}

	private readonly Dictionary<string, BundleInfo> m_dicBundle = new Dictionary<string, BundleInfo>();

	private static string Key(string strBundleName)
	{
		return string.IsNullOrEmpty(strBundleName) ? string.Empty : strBundleName.ToLower();
	}

	/// <summary>
	/// Keeps a downloaded bundle; a bundle of the same name loaded before is unloaded first.
	/// </summary>
	public void AddAssetBundleToMemory(string strUrl, int nVersion, string strBundleName, AssetBundle bundle)
	{
		if (bundle == null || string.IsNullOrEmpty(strBundleName))
		{
			Debug.LogError(string.Format("### AssetBundleManager: no bundle for {0} ({1})", strBundleName, strUrl));
			return;
		}

		string key = Key(strBundleName);
		BundleInfo old;
		if (m_dicBundle.TryGetValue(key, out old) && old.bundle != null && old.bundle != bundle)
			old.bundle.Unload(false);

		m_dicBundle[key] = new BundleInfo { strUrl = strUrl, nVersion = nVersion, strName = strBundleName, bundle = bundle };
	}

	public bool IsLoadCompletBundle(string strBundleName)
	{
		BundleInfo info;
		return m_dicBundle.TryGetValue(Key(strBundleName), out info) && info.bundle != null;
	}

	private AssetBundle GetBundle(string strBundleName)
	{
		BundleInfo info;
		if (m_dicBundle.TryGetValue(Key(strBundleName), out info))
			return info.bundle;
		return null;
	}

	/// <summary>
	/// The asset of that name and type from the bundle; null when the bundle is not loaded or does
	/// not hold it.
	/// </summary>
	public UnityEngine.Object LoadAsset(string strBundleName, string strAssetName, Type type)
	{
		AssetBundle bundle = GetBundle(strBundleName);
		if (string.IsNullOrEmpty(strAssetName))
			return null;
		// A bundle not downloaded yet is read from the copy that ships with the game.
		if (bundle == null)
			return Resources.Load(MBResConst.LOCAL_ASSET_BUNDLE_PATH + strBundleName + "/" + strAssetName, type != null ? type : typeof(UnityEngine.Object));
		return bundle.LoadAsset(strAssetName, type != null ? type : typeof(UnityEngine.Object));
	}

	/// <summary>
	/// Starts loading the asset and hands it (or null) to onLoaded; a load that ends at once calls
	/// onLoaded before returning, otherwise the returned routine (to be yielded or started) waits
	/// for it.
	/// </summary>
	public IEnumerator LoadAssetAsync(string strBundleName, string strAssetName, Type type, Action<UnityEngine.Object> onLoaded)
	{
		AssetBundle bundle = GetBundle(strBundleName);
		if (bundle == null || string.IsNullOrEmpty(strAssetName))
		{
			if (onLoaded != null)
				onLoaded(null);
			return Done();
		}

		AssetBundleRequest request = bundle.LoadAssetAsync(strAssetName, type != null ? type : typeof(UnityEngine.Object));
		if (request.isDone)
		{
			if (onLoaded != null)
				onLoaded(request.asset);
			return Done();
		}
		return WaitRequest(request, onLoaded);
	}

	private static IEnumerator Done()
	{
		yield break;
	}

	private static IEnumerator WaitRequest(AssetBundleRequest request, Action<UnityEngine.Object> onLoaded)
	{
		while (!request.isDone)
			yield return null;
		if (onLoaded != null)
			onLoaded(request.asset);
	}

	/// <summary>
	/// Unloads every bundle (when the game shuts down or restarts).
	/// </summary>
	public IEnumerator DestroyBundleManager()
	{
		foreach (BundleInfo info in m_dicBundle.Values)
		{
			if (info.bundle != null)
				info.bundle.Unload(false);
		}
		m_dicBundle.Clear();
		yield return null;
	}
}
