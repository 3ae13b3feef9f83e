using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Profile pictures: downloads a picture url once through WWW, keeps it in a memory cache by url,
/// and puts it on a UITexture; until it has arrived (or when the url is empty or the download
/// fails) the texture shows the given default picture. Lives on its own object that survives
/// scene changes.
/// </summary>
public class MBImageDownload : MonoBehaviour
{
	private static MBImageDownload _instance;

	public static MBImageDownload Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject("MBImageDownload");
				DontDestroyOnLoad(obj);
				_instance = obj.AddComponent<MBImageDownload>();
			}
			return _instance;
		}
	}

	private const int PROFILE_SIZE = 128;

	private readonly Dictionary<string, Texture2D> m_dicCache = new Dictionary<string, Texture2D>();
	private readonly Dictionary<string, List<Action<Texture2D>>> m_dicLoading = new Dictionary<string, List<Action<Texture2D>>>();
	private readonly HashSet<string> m_setFailed = new HashSet<string>();

	private Texture2D m_texDefaultProfile;
	private Texture2D m_texManagerProfile;

	void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}

	// The picture of a player without one.
	public Texture2D GetDefaultProfile()
	{
		if (m_texDefaultProfile == null)
		{
			m_texDefaultProfile = new Texture2D(PROFILE_SIZE, PROFILE_SIZE, TextureFormat.RGB565, false);
			m_texDefaultProfile.name = "default_profile";
		}
		return m_texDefaultProfile;
	}

	// The picture of mail sent by the game's staff.
	public Texture2D GetManagerProfile()
	{
		if (m_texManagerProfile == null)
		{
			m_texManagerProfile = new Texture2D(PROFILE_SIZE, PROFILE_SIZE, TextureFormat.RGB565, false);
			m_texManagerProfile.name = "manager_profile";
		}
		return m_texManagerProfile;
	}

	private static bool IsUrl(string strUrl)
	{
		// Urls of two characters or fewer are placeholders for "no picture".
		return !string.IsNullOrEmpty(strUrl) && strUrl.Length > 2;
	}

	/// <summary>
	/// Shows the cached picture of the url, or the default one when it is not cached (nothing is
	/// downloaded). bSetDefault: also put the default on when the url is cached but empty.
	/// </summary>
	public void SetProfileFromCache(UITexture texTarget, string strUrl, Texture2D texDefault, bool bSetDefault = false)
	{
		if (texTarget == null)
			return;

		Texture2D cached;
		if (strUrl != null && m_dicCache.TryGetValue(strUrl, out cached) && cached != null)
			texTarget.mainTexture = cached;
		else if (texDefault != null || bSetDefault)
			texTarget.mainTexture = texDefault != null ? texDefault : GetDefaultProfile();
	}

	/// <summary>
	/// Puts the picture of the url on the texture: from the cache at once, else the default now and
	/// the picture when its download ends.
	/// </summary>
	public void RequestProfileFromURLOrCache(UITexture texTarget, int nWidth, int nHeight, TextureFormat eFormat, string strUrl, Texture2D texDefault)
	{
		if (texTarget == null)
			return;

		if (texDefault != null)
			texTarget.mainTexture = texDefault;

		Request(strUrl, nWidth, nHeight, eFormat, (tex) =>
		{
			if (tex != null && texTarget != null)
				texTarget.mainTexture = tex;
		});
	}

	/// <summary>
	/// Downloads the url's picture into the cache (the texture argument is not changed).
	/// </summary>
	public void _RequestProfileFromURLOrCache(Texture texTarget, int nWidth, int nHeight, TextureFormat eFormat, string strUrl, Texture2D texDefault)
	{
		Request(strUrl, nWidth, nHeight, eFormat, null);
	}

	/// <summary>
	/// Hands the url's picture to onLoaded: at once when cached, after the download otherwise, null
	/// when there is none. One download runs per url.
	/// </summary>
	public void Request(string strUrl, int nWidth, int nHeight, TextureFormat eFormat, Action<Texture2D> onLoaded)
	{
		if (!IsUrl(strUrl) || m_setFailed.Contains(strUrl))
		{
			if (onLoaded != null)
				onLoaded(null);
			return;
		}

		Texture2D cached;
		if (m_dicCache.TryGetValue(strUrl, out cached))
		{
			if (onLoaded != null)
				onLoaded(cached);
			return;
		}

		List<Action<Texture2D>> waiting;
		if (m_dicLoading.TryGetValue(strUrl, out waiting))
		{
			if (onLoaded != null)
				waiting.Add(onLoaded);
			return;
		}

		waiting = new List<Action<Texture2D>>();
		if (onLoaded != null)
			waiting.Add(onLoaded);
		m_dicLoading.Add(strUrl, waiting);
		StartCoroutine(Download(strUrl, nWidth, nHeight, eFormat));
	}

	private IEnumerator Download(string strUrl, int nWidth, int nHeight, TextureFormat eFormat)
	{
		WWW www = new WWW(strUrl);
		yield return www;

		Texture2D tex = null;
		if (string.IsNullOrEmpty(www.error))
		{
			tex = new Texture2D(nWidth > 0 ? nWidth : PROFILE_SIZE, nHeight > 0 ? nHeight : PROFILE_SIZE, eFormat, false);
			www.LoadImageIntoTexture(tex);
			tex.name = strUrl;
			m_dicCache[strUrl] = tex;
		}
		else
		{
			Debug.LogWarning(string.Format("### profile download failed: {0} ({1})", strUrl, www.error));
			m_setFailed.Add(strUrl);
		}
		www.Dispose();

		List<Action<Texture2D>> waiting;
		if (m_dicLoading.TryGetValue(strUrl, out waiting))
		{
			m_dicLoading.Remove(strUrl);
			foreach (Action<Texture2D> onLoaded in waiting)
				onLoaded(tex);
		}
	}

	public void ClearCache()
	{
		m_dicCache.Clear();
		m_setFailed.Clear();
	}
}
