/*
 * Downloads a versioned asset bundle manifest, sorts every bundle it lists into a to-download list
 * or an already-cached list, then loads the bundles of one list and hands each to
 * AssetBundleManager. StartDownloadAssetbundle must run first: it sets m_strDownloadPath, loads
 * the manifest, fills both lists through SetDownAndCacheList and then calls the caller's
 * completeAction. StartDownloadCoroutine or StartCacheCoroutine then walk one list one bundle at a
 * time, publishing progress, current index and name through the properties. Failed bundles collect
 * in m_listRetryAssetName and a retry popup restarts the pass. One instance lives on a holder
 * object kept across scene loads until AssetDestroy runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;

public class AssetBundleDownLoader : MonoBehaviour 
{
	public WWW patchFileAsset;

	/// <summary>
	/// Holder object created by Instance; AssetDestroy destroys it and clears _instance, so the
	/// next Instance access builds a new one.
	/// </summary>
	public static GameObject m_objBundle;

	private PatchAssetBundleInfo m_PatchInfo = null;

	private string m_strDownloadPath = string.Empty;
	/// <summary>
	/// Shared progress value: the current bundle's download fraction, or during a cache pass a
	/// value derived from the file index.
	/// </summary>
	private float m_fProgressValue = 0;

	private string m_strCurDownAssetName = string.Empty;
	private int m_nCurDownAssetIndex = 0;
	private bool m_bCompleteDownload = false;

	private AssetBundleManifest m_assetBundleManifest;

	/// <summary>
	/// Sum of the HEAD-reported sizes of uncached bundles; while above zero,
	/// StartDownloadAssetBundles asks the user to confirm instead of downloading.
	/// </summary>
	private float m_fTotalDownloadBytes = 0f;

	List<string> m_listDownAssetName = new List<string>();
	List<string> m_listCacheAssetName = new List<string>();

	/// <summary>
	/// Bundles that failed in the last pass; copied into m_listDownAssetName when a retry is
	/// offered.
	/// </summary>
	List<string> m_listRetryAssetName = new List<string>();

	static AssetBundleDownLoader _instance = null;
	/// <summary>
	/// Creates the holder object and its component on first access; DontDestroyOnLoad keeps them
	/// alive across scene changes.
	/// </summary>
	public static AssetBundleDownLoader Instance
	{
		get
		{
			if(_instance == null)
			{
				m_objBundle = new GameObject("AssetBundleDownLoader");
				m_objBundle.AddComponent<AssetBundleDownLoader>();

				_instance = m_objBundle.GetComponent<AssetBundleDownLoader>();
				DontDestroyOnLoad(m_objBundle);
			}

			return _instance;
		}
	}
	#region Unity
	void Start()
	{
	}
	#endregion
	#region asset delete
	/// <summary>
	/// Unloads the manifest bundle together with every object loaded from it, releases the request,
	/// destroys the manifest and the holder, and yields once at the end.
	/// </summary>
	public IEnumerator AssetDestroy()
	{
		if(patchFileAsset != null && patchFileAsset.assetBundle != null)
		{
			patchFileAsset.assetBundle.Unload(true);
			
			patchFileAsset.Dispose();
		}
		
		if(m_assetBundleManifest != null)
		{
			Destroy(m_assetBundleManifest);		
			m_assetBundleManifest = null;
		}

		Destroy(m_objBundle);

		_instance = null;

		yield return null;
	}
	#endregion
	#region Prop
	public int CurDownAssetIndex { get { return m_nCurDownAssetIndex; } }
	public int TotalDownAssetCount { get { return m_listDownAssetName.Count; } }
	public int TotalCacheAssetCount { get { return m_listCacheAssetName.Count; } }

	public string CurDownAssetName { get { return m_strCurDownAssetName; } }

	public float ProcessValue { get { return m_fProgressValue; } }

	public bool IsCompleteDownload { get { return m_bCompleteDownload; } }
	#endregion

	#region Asset Download with WWW
	public void StartDownloadAssetbundle(string strBaseUrl, int nNewVersion, Action completeAction)
	{
		// The version is padded to four digits, so base "X/" with version 12 gives the folder
		// "X/Android/AssetBundles0012".
		string strBundleVersion = string.Format("{0:0000}", nNewVersion);
		m_strDownloadPath = string.Format("{0}Android/AssetBundles{1}", strBaseUrl, strBundleVersion);
		
		StartCoroutine(StartDownloadPatchFile(nNewVersion, completeAction));
	}

	///인터넷에서 패치파일 확인
	IEnumerator StartDownloadPatchFile(int nNewVersion, Action completeAction)
	{
		Debug.Log5("### Start Download MainManifest~!");
		
		// Cache lookups and cached loads need the cache system ready, so this waits one frame at a
		// time.
		while (!Caching.ready)
		{
			yield return null;
		}

		Debug.Log5("### Caching Ready.");
		
		yield return StartCoroutine(DownloadPatchFile(nNewVersion));
		
		Debug.Log5("### Manifest Downloaded.");

		// A null manifest here means the manifest request failed, because DownloadPatchFile only
		// assigns it on success.
		if( m_assetBundleManifest == null )
		{
			// Retry asks the server for the version again and restarts the whole chain with the
			// returned version and the same completeAction; the shown handler acts only on a
			// successful reply.
			var retryPopup = MBUIStateManager.Instance.PushPopupBasic1Btn(MBText.http_error_title, MBText.popup_error_patchlist, MBText.button_retry);

			//재시도 버튼 클릭시 작동할 함수
			retryPopup.m_onBtn0 = () => {
				retryPopup.CloseStart();

				MBNetworkHTTP.VersionResponse response = new MBNetworkHTTP.VersionResponse();
				response.onDone = (result) => {
					if(response.isSuccess())
					{
						Scene002Title.m_nAssetBundleVersion = response.m_nAssetBundleVersion;
						StartDownloadAssetbundle(Scene002Title.m_strAssetBundleURL, Scene002Title.m_nAssetBundleVersion, completeAction);
					}
				};
				
				StartCoroutine(MBNetworkHTTP.Instance().RequestFuncAppVersionCheck(response));
			};

			// Ends this chain without calling completeAction; only the restarted chain can reach
			// it.
			yield break;
		}

		SetDownAndCacheList(nNewVersion);

		completeAction();
	}

	/// 패치파일 영역을 다운
	IEnumerator DownloadPatchFile(int nNewVersion) 
	{
		string strBundleVersion = string.Format("{0:0000}", nNewVersion);
		// The manifest bundle sits inside its own folder under the same name, e.g.
		// "X/Android/AssetBundles0012/AssetBundles0012".
		string strPatchListName = string.Format("{0}/AssetBundles{1}", m_strDownloadPath, strBundleVersion); 
		Debug.Log5(string.Format("### PatchFile Path: {0}", strPatchListName));

		// Paired with PopWaiting once the request finishes, on the error path as well as on
		// success.
		MBGlobal.Instance().m_MainFrame.PushWaiting();
			
		patchFileAsset = new WWW(strPatchListName);

		while (!patchFileAsset.isDone)
		{
			m_fProgressValue = patchFileAsset.progress;
			yield return null;
		}

		MBGlobal.Instance().m_MainFrame.PopWaiting();

		// On error the manifest stays null, which StartDownloadPatchFile turns into the retry
		// popup.
		if(patchFileAsset.error != null)
		{
			Debug.LogError("PATCH FILE LOAD FAILED : " + patchFileAsset.error + " :: " + strPatchListName);

			yield return null;

		}
		else if(m_assetBundleManifest == null )
		{
			m_assetBundleManifest = patchFileAsset.assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
		}
	}

	public void AssetInit()
	{
	}

	void SetDownAndCacheList(int nNewVersion)
	{
		m_fTotalDownloadBytes = 0;

		if(MBGlobal.Instance().m_MainFrame != null)
		{
			MBGlobal.Instance().m_MainFrame.ShowMainLoadingIcon(true);
		}
		
		foreach( string assetBundleName in m_assetBundleManifest.GetAllAssetBundles())
		{
			string strURL = m_strDownloadPath + "/" + assetBundleName; // nVersion 적용된 URL

			Hash128 assetKey = m_assetBundleManifest.GetAssetBundleHash( assetBundleName );

			// A bundle counts as cached only when this exact URL is cached with the manifest's
			// current hash, so a changed hash or a new version folder sends it to the download
			// list.
			if( !Caching.IsVersionCached(strURL, m_assetBundleManifest.GetAssetBundleHash(assetBundleName)) )
			{
				m_listDownAssetName.Add(assetBundleName);
				float fSize = 0f;

				// This synchronous HEAD request blocks the main thread once per bundle to be
				// downloaded; a network error leaves that bundle's size out of the total.
				try
				{
					System.Net.WebRequest req = System.Net.WebRequest.Create(strURL);

					req.Method = "HEAD";
					using(System.Net.WebResponse resp = req.GetResponse())
					{
						float.TryParse(resp.ContentLength.ToString(),out fSize);
					}
				}
				catch(Exception e)
				{
					Debug.LogError("### Bundle Size Check Error: " + e.Message + " :: " + strURL);
					fSize = 0f;
				}
				
				// Only uncached bundles add to the total, so a fully cached set leaves it at 0 and
				// skips the size prompt.
				m_fTotalDownloadBytes += fSize;				
			}

			else m_listCacheAssetName.Add(assetBundleName);
		}
		
		if(MBGlobal.Instance().m_MainFrame != null)
		{
			MBGlobal.Instance().m_MainFrame.ShowMainLoadingIcon(false);
		}
	}

	public void StartDownloadCoroutine(GameObject goTitleGuide = null)
	{
		m_bCompleteDownload = false;
		StartCoroutine(StartDownloadAssetBundles(true, goTitleGuide));
	}

	public void StartCacheCoroutine()
	{
		m_bCompleteDownload = false;
		StartCoroutine(StartDownloadAssetBundles(false));
	}

	/// <summary>
	/// With pending bytes the coroutine only shows a confirm popup and returns; Confirm zeroes the
	/// total and re-enters, so the second pass skips the prompt, while Cancel quits the
	/// application.
	/// </summary>
	IEnumerator StartDownloadAssetBundles(bool bDownAsset, GameObject goTitleGuide = null)
	{
		m_listRetryAssetName.Clear();

		if( m_fTotalDownloadBytes > 0)
		{			
			string strSize = string.Empty;

			// Decimal units: 1,240,000,000 bytes shows as "1.2GB", 45,600,000 bytes as "45.6MB",
			// and anything under a megabyte as e.g. "0.5MB".
			if( m_fTotalDownloadBytes >= 1000000000 )
			{
				strSize =  string.Format("{0:F1}GB", m_fTotalDownloadBytes/1000000000);
			}
			
			else
			{
				strSize =  string.Format("{0:F1}MB", m_fTotalDownloadBytes/1000000);
			}

			MBBasicBtn2Popup retryPopup = MBUIStateManager.Instance.PushPopupBasic2Btn(string.Empty, string.Format("게임 데이터를 다운로드 합니다.\n(Wifi 이용을 권장합니다.)\n[sub]다운로드 용량: {0}[/sub]", strSize), MBText.button_Confirm, MBText.button_Cancel, true, false);

			retryPopup.m_onBtn0 = () => 
			{
				retryPopup.CloseStart();

				m_fTotalDownloadBytes = 0f;
				StartCoroutine(StartDownloadAssetBundles(bDownAsset));
			};

			retryPopup.m_onBtn1 = () => 
			{
				retryPopup.CloseStart();

				m_fTotalDownloadBytes = 0f;
				Application.Quit();
			};

			yield break;
		}

		yield return StartCoroutine(DownloadAssetBundles(bDownAsset));

		// Only a pass with no failed bundle reaches m_bCompleteDownload = true.
		if(m_listRetryAssetName.Count != 0)
		{
			var retryPopup = MBUIStateManager.Instance.PushPopupBasic1Btn(MBText.http_error_title, MBText.popup_error_patchdown, MBText.button_retry);
			// ToList copies the list so the Clear at the start of the next pass does not empty it.
			// DownloadAssetBundles reads this copy only when bDownAsset is true; a cache pass
			// retries its whole cache list.
			m_listDownAssetName = m_listRetryAssetName.ToList();

			retryPopup.m_onBtn0 = () => 
			{
				retryPopup.CloseStart();
				
				StartCoroutine(StartDownloadAssetBundles(bDownAsset));
			};

			yield break;
		}

		m_bCompleteDownload = true;

		yield return null;
	}

	IEnumerator DownloadAssetBundles( bool bDownload )
	{
		List<string> listDownAsset = null;

		if( bDownload ) listDownAsset =  m_listDownAssetName;
		else listDownAsset = m_listCacheAssetName;
		
		int i = 0;
		// Bundles load strictly one after another; i counts from 0 within the chosen list and
		// feeds the index and progress values.
		foreach(string bundleName in listDownAsset)
		{
			yield return StartCoroutine(WWWDownloadAsset(bDownload, bundleName, i));
			i++;
		}
		
		yield return null;
	}

	/// <summary>
	/// Loads through the cache keyed by the manifest hash, so an unchanged bundle comes from the
	/// cache and a changed one downloads again.
	/// </summary>
	IEnumerator WWWDownloadAsset(bool bDownload, string bundleName, int nCurFileIndex)
	{		
		string strURL = m_strDownloadPath + "/" + bundleName;

		Hash128 hashKey = m_assetBundleManifest.GetAssetBundleHash(bundleName);

		WWW downLoadAsset = WWW.LoadFromCacheOrDownload(strURL, hashKey);

		while( !downLoadAsset.isDone )
		{			
			// Index and name are set only inside the wait loop, so a request that is already done
			// keeps the previous bundle's values.
			m_nCurDownAssetIndex = nCurFileIndex;

			if(bDownload)
			{
				m_fProgressValue = downLoadAsset.progress;

				// In download mode an error leaves the loop at once; the check below records it.
				if(downLoadAsset.error != null)
					break;
			}

			else
			{
				// Cache progress ignores the request and climbs by file index up to 0.8: index 5
				// of 10 cached bundles gives 0.4, the last index 9 gives 0.72.
				m_fProgressValue = (float)(nCurFileIndex*0.8f) / (float)m_listCacheAssetName.Count;			
			}

			m_strCurDownAssetName = bundleName;

			yield return null;
		}
		
		if(downLoadAsset.error != null)
		{
			Debug.LogError("### Bundle Download Error: " + downLoadAsset.error);

			// Failed bundles wait for the retry popup; the loop moves on to the next bundle.
			m_listRetryAssetName.Add(bundleName);

			yield return null;
		}
		
		else
		{
			// The bundle is registered under its URL and name with version 0, because this
			// overload is keyed by hash instead of a version number.
			AssetBundleManager.Instance.AddAssetBundleToMemory(strURL, 0, bundleName, downLoadAsset.assetBundle);
			yield return null;
		}
	}

	/// <summary>
	/// Variant driven by a PatchAssetInfo entry: the URL uses the versioned name from
	/// MBUtil.GetAssetName and the cache is keyed by the integer version instead of a hash.
	/// </summary>
	IEnumerator WWWDownloadAsset(bool bDownload, PatchAssetInfo assetInfo, int nCurFileIndex)
	{		
		string strAssetName = MBUtil.GetAssetName(assetInfo.strName, assetInfo.nVersion);
	
		string strURL = m_strDownloadPath + "/" + strAssetName;

		#region for Debug
		if(bDownload)
		{
			Debug.Log("+++++++++++ Download Asset : " + strURL + " :: " + assetInfo.nVersion);
		}
		
		else
		{
			Debug.Log("----------- Cache Asset : " + strURL + " :: " + assetInfo.nVersion);

			// A cache pass first marks the entry as used; a failure is only logged and the load
			// still runs.
			if(! Caching.MarkAsUsed(strURL, assetInfo.nVersion))
			{
				Debug.LogError("MarkAsUsed Error : " + strURL + " ver : " + assetInfo.nVersion);
			}
		}
		#endregion

		// 다운로드하기
		WWW downLoadAsset = WWW.LoadFromCacheOrDownload(strURL, assetInfo.nVersion);

		while( !downLoadAsset.isDone )
		{			
			m_nCurDownAssetIndex = nCurFileIndex;

			if(bDownload)
			{
				m_fProgressValue = downLoadAsset.progress;
			}
			
			else
			{
				// Cache progress here is the request's fraction scaled down: progress 0.6 with 4
				// cached entries gives 0.6 / 4 * 0.5 = 0.075.
				m_fProgressValue = (float)downLoadAsset.progress/m_listCacheAssetName.Count*0.5f;
			}

			m_strCurDownAssetName = assetInfo.strName;

			yield return null;
		}
		
		if(downLoadAsset.error != null)
		{
			Debug.LogError("### Bundle Download Error: " + downLoadAsset.error);
			
			// The retry list records the plain name while the URL used the versioned name.
			m_listRetryAssetName.Add(assetInfo.strName);
			
			yield return null;
		}
		
		else
		{
			AssetBundleManager.Instance.AddAssetBundleToMemory(strURL, assetInfo.nVersion, assetInfo.strName, downLoadAsset.assetBundle);			
			yield return null;
		}
	}
	#endregion
}
