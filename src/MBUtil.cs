/*
 * Loads Unity assets and instantiates prefabs, and also holds small game-side helpers. Most
 * loaders turn a relative path into a bundle name and an asset name. They prefix
 * MBResConst.LOCAL_ASSET_BUNDLE_PATH, split the path on '/', and ask AssetBundleManager for the
 * asset; if that yields null, they fall back to Resources using the caller's original path. The
 * instantiate wrappers then parent the copy, may copy the parent's layer, and either keep the
 * prefab's local transform or reset it. Coroutine variants run on MBGlobal's main frame or on a
 * caller-given MonoBehaviour, and they report results only through callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

/// <summary>
/// 편의성 클래스
/// </summary>
public static partial class MBUtil
{
    public static int RoomSerVersion
    {
        get { return m_roomSerVersion; }
        set { m_roomSerVersion = value; }
    }

    public static bool AddNewFucntion
    {
        get { return m_addNewFuction; }
        set { m_addNewFuction = value; }
    }

    /// <summary>
    /// Returns the T already on obj, or adds one, so callers get an existing or fresh component;
    /// obj must be non-null.
    /// </summary>
    public static T GetComponent<T>(GameObject obj) where T : Component
    {
        var result = obj.GetComponent<T>();
        if (result == null)
            result = obj.AddComponent<T>();

        return result;
    }

    /// <summary>
    /// Ranks nWaitPos among every chess piece's wait position in ascending order. Example: pieces
    /// at 3, 1, 2 sort to [1,2,3], so nWaitPos 3 gives slot 2. It returns -1 when no piece holds
    /// nWaitPos. A piece without room info contributes -1, which sorts first and pushes every other
    /// rank up by one.
    /// </summary>
    public static int GetSlotIdx(int nWaitPos)
    {
        int nSlotIdx = -1;
        List<MBChessMan> listChessMan = MBChessManManager.Instance().GetChessManList();
        List<int> listInt = new List<int>();

        for (int i = 0; i < listChessMan.Count; i++)
        {
            int nWaitPosition = MBUtil.GetWaitPosition(listChessMan[i].nUserInfoIndex);
            listInt.Add(nWaitPosition);
        }

        // Plain ascending integer order, the same order List.Sort uses by default.
        Comparison<int> sizeComparison = (int obj_1, int obj_2) =>
        {
            return obj_1.CompareTo(obj_2);
        };

        listInt.Sort(sizeComparison);

        // The break keeps the lowest index when several pieces share the same wait position.
        for (int i = 0; i < listInt.Count; i++)
        {
            if (listInt[i] == nWaitPos)
            {
                nSlotIdx = i;
                break;
            }
        }

        Debug.Log1("nSlotIdx : " + nSlotIdx);

        return nSlotIdx;
    }


    /// <summary>
    /// Maps 0–255 channel values to Unity's 0–1 range, e.g. (255, 128, 0, 255) becomes (1, about
    /// 0.502, 0, 1). Nothing is clamped, so inputs above 255 give components above 1.
    /// </summary>
    public static Color ColorBy256(float f_R, float f_G, float f_B, float f_A)
    {
        return new Color(f_R / 255f, f_G / 255f, f_B / 255f, f_A / 255f);
    }

    /// <summary>
    /// 대기번호 구하기
    /// </summary>
    /// <param name="userInfoIndex"></param>
    /// <returns></returns>
    public static int GetWaitPosition(int userInfoIndex)
    {
        // Returns the byWaitPosition of the room-info entry at userInfoIndex; -1 covers a missing
        // list, an index out of range and a null entry alike.
        if (MBChessManManager.Instance().l_ChessManRoomInfo == null)
            return -1;

        // Both bounds are checked, so negative or too-large indexes return -1 instead of throwing.
        if (MBChessManManager.Instance().l_ChessManRoomInfo.Count > userInfoIndex && userInfoIndex >= 0)
        {
            MBChessManRoomInfo char_info = MBChessManManager.Instance().l_ChessManRoomInfo[userInfoIndex];
            if (char_info != null)
                return char_info.byWaitPosition;
        }

        return -1;
    }
    /// <summary>
    /// 게임 버전
    /// </summary>
    /// <param name="gameVersion"></param>
    /// <returns></returns>
    public static int GetGameVersionAndOver(string gameVersion)
    {
        // Compares the build's GAME_VERSION with gameVersion part by part as integers. It returns
        // 1 when gameVersion is higher, -1 when it is lower and 0 otherwise. Example: current
        // "1.2.10" against "1.3.0" has equal first parts, then 3 > 2, so the result is 1. Because
        // the parts are numeric, "1.10" ranks above "1.9". A part that is not a number makes
        // Convert.ToInt32 throw.
        string[] currentArray = MBBuildSetting.GAME_VERSION.Split('.');
        string[] compareArray = gameVersion.Split('.');

        // Strings with different part counts, such as "1.2" against "1.2.0", skip the loop and are
        // reported as the same (0).
        if (currentArray.Length > 0 && compareArray.Length > 0 && currentArray.Length == compareArray.Length)
        {
            for (int i = 0; i < currentArray.Length; ++i)
            {
                int curValue = Convert.ToInt32(currentArray[i]);
                int checkValue = Convert.ToInt32(compareArray[i]);

                // The first unequal part decides the result; equal parts move on to the next one.
                if (checkValue > curValue)
                {
                    Debug.DeviceLog(string.Format("++ GameVersion Under. Current:{0} Check:{1} Values:{2}:{3}", MBBuildSetting.GAME_VERSION, gameVersion, curValue, checkValue));
                    return 1;
                }
                else
                {
                    if (checkValue < curValue)
                    {
                        Debug.DeviceLog(string.Format("++ GameVersion Over. Current:{0} Check:{1} Values:{2}:{3}", MBBuildSetting.GAME_VERSION, gameVersion, curValue, checkValue));
                        return -1;
                    }
                }
            }
        }
        Debug.DeviceLog(string.Format("++ GameVersion Same. Current:{0} Check:{1}", MBBuildSetting.GAME_VERSION, gameVersion));
        return 0;

    }

    /// <summary>
    /// 카드 특별 보상 연출 색상 설정
    /// </summary>
    /// <param name="grade"></param>
    /// <returns></returns>
    public static Color GetGradeSpecialCircleColor(MB_CARD_GRADE grade)
    {
        // Every switch branch, including default, overwrites this white, so grades that are not
        // listed get the LV_1 color. The three-argument Color constructor sets alpha to 1.
        Color ResultColor = new Color(1f, 1f, 1f);

        switch (grade)
        {
            case MB_CARD_GRADE.LV_1:
                ResultColor = new Color(10f/255f, 124 / 255f, 148f / 255f);
                break;
            case MB_CARD_GRADE.LV_2:
                ResultColor = new Color(20f / 255f, 81f / 255f, 144f / 255f);
                break;
            case MB_CARD_GRADE.LV_3:
                ResultColor = new Color(188f/255f, 29/255f, 35f / 255f);
                break;
            case MB_CARD_GRADE.LV_4:
                ResultColor = new Color(101f / 255f, 24f / 255f, 126f / 255f);
                break;
            case MB_CARD_GRADE.LV_5:
                ResultColor = new Color(191f / 255f, 80f / 255f, 14 / 255f);
                break;
            case MB_CARD_GRADE.LV_6:
                ResultColor = new Color(171f / 255f, 101f / 255f, 35f / 255f);
                break;
            default:
                ResultColor = new Color(10f / 255f, 124 / 255f, 148f / 255f);
                break;
        }

        return ResultColor;
    }

    /// <summary>
    /// 한글인지 체크하는 거지롱
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public static bool _isCheckCharacterName(char c)
    {
        // Accepts a name character when it is a precomposed Hangul syllable (U+AC00–U+D7AF), a
        // digit, or an ASCII letter in either case after lowercasing. Hangul compatibility jamo
        // (U+3130–U+318F) and everything else are rejected. Example: '가' gives true, 'ㄱ' false,
        // 'A' true and '_' false. The \d pattern in .NET regex also matches non-ASCII Unicode
        // decimal digits.
        string strCheck = "abcdefghijklmnopqrstuvwxyz";
        if (c >= 0xAC00 && c <= 0xD7AF)
            return true;
        else if ( c >= 0x3130 && c <= 0x318F)
            return false;
        else if (System.Text.RegularExpressions.Regex.IsMatch(c.ToString(), @"^\d+$"))
            return true;
        else if(strCheck.Contains(c.ToString().ToLower()))
            return true;
        else
            return false;

    }

    /// <summary>
    /// Builds a bundle name from the folders just above the file. Depth 1 or less takes the
    /// immediate folder; depth n joins the n folders ending there with '/'. Example:
    /// "a/Prefab/ch/x" at depth 2 splits into [a, Prefab, ch, x]. The loop reads index 1
    /// ("Prefab"), then index 2 ("ch"), giving "Prefab/ch". When the path has fewer than depth+1
    /// segments, the result is empty and callers treat that as a load failure.
    /// </summary>
    private static string GetBundleName(string fullPath, int bundleNameDepth = 1)
    {
        string strBudleName = string.Empty;
        var array = fullPath.Split(new char[] { '/' });

        if (array.Length >= bundleNameDepth + 1)
        {
            if (bundleNameDepth <= 1)//현재폴더명인 경우
            {
                strBudleName = array[array.Length - 2];
            }
            else
            {
                // Counting i down walks from the outermost folder inward, so the joined name reads
                // in path order.
                for (int i = bundleNameDepth - 1; i >= 0; --i)
                {
                    int depth = (array.Length - 2) - i;
                    strBudleName += array[depth];
                    if (i != 0)
                        strBudleName += "/";
                }
            }
        }
        return strBudleName;
    }

    /// <summary>
    /// Takes the text after the last '/'. A path with no '/' gives an empty name, and so does a
    /// path ending in '/'; callers report either as a failed load.
    /// </summary>
    private static string GetAssetName(string fullPath)
    {
        string strAssetName = string.Empty;
        var array = fullPath.Split(new char[] { '/' });

        if (array.Length >= 2)
        {
            strAssetName = array[array.Length - 1];
        }

        return strAssetName;
    }

    /// <summary>
    /// Coroutine form of the prefab lookup. It resolves the bundle and asset names the same way as
    /// the synchronous loader, then waits on AssetBundleManager.LoadAssetAsync. If that produces
    /// null, it falls back to Resources.LoadAsync on the unprefixed fullPath, polling once per
    /// frame. complet receives the loaded object, or null when both sources fail. The bundle path
    /// accepts any Object type, while the Resources fallback asks only for a GameObject.
    /// </summary>
    public static IEnumerator GetPrefabBundleOrPath_Async(string fullPath, Action<UnityEngine.Object> complet, int bundleNameDepth = 1)
    {
        UnityEngine.Object orgObj = null;
        string strPath = string.Empty;

        int nDepth = bundleNameDepth;
        // Paths that already contain the bundle root are used as given, so full and relative paths
        // both work; the Resources fallback still uses fullPath.
        if (!fullPath.Contains(MBResConst.LOCAL_ASSET_BUNDLE_PATH))
        {
            strPath = MBResConst.LOCAL_ASSET_BUNDLE_PATH + fullPath;
        }
        else
            strPath = fullPath;

        // Paths under Prefab/ or effects/ always use a two-folder bundle name, whatever depth was
        // passed. For segments [..., Prefab, Ch_Character, x], the bundle is
        // "Prefab/Ch_Character".
        if (strPath.Contains(MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/"))//Prefab/Ch_Character
        {
            nDepth = 2;
        }

        if (strPath.Contains(MBResConst.LOCAL_ASSET_BUNDLE_PATH + "effects/"))
        {
            nDepth = 2;
        }

        string strBudleName = GetBundleName(strPath, nDepth);
        string strAssetName = GetAssetName(strPath);
        if (string.IsNullOrEmpty(strBudleName) || string.IsNullOrEmpty(strAssetName))
        {
            Debug.LogError("### Load Fail..." + strPath);
        }
        else
        {
            Debug.Log5(string.Format("### Bundle:{0} Asset:{1}", strBudleName, strAssetName));
            // Yielding the IEnumerator makes this coroutine wait for the load, and the callback
            // has stored orgObj before execution resumes.
            yield return AssetBundleManager.Instance.LoadAssetAsync(strBudleName, strAssetName, typeof(UnityEngine.Object), (asset) =>
            {
                orgObj = asset;
            });
        }

        // A null result covers empty names, missing bundles and missing assets alike, and each of
        // these falls through to Resources.
        if (null == orgObj)
        {
            ResourceRequest loadObj = Resources.LoadAsync(fullPath, typeof(GameObject));
            while (!loadObj.isDone)
            {
                yield return null;
            }
            orgObj = loadObj.asset;
        }
        else
            yield return null;

        if (complet != null)
        {
            complet(orgObj);
        }
    }

    /// <summary>
    /// Synchronous loader behind the instantiate helpers. It uses the same path resolution and
    /// two-folder rule as the coroutine form, calls AssetBundleManager.LoadAsset, and then falls
    /// back to Resources.Load on fullPath. It returns the prefab itself, not an instance.
    /// </summary>
    private static GameObject GetPrefabBundleOrPath(string fullPath, int bundleNameDepth = 1)
    {
        GameObject orgObj = null;
        string strPath = string.Empty;
        int nDepth = bundleNameDepth;
        if (!fullPath.Contains(MBResConst.LOCAL_ASSET_BUNDLE_PATH))
        {
            strPath = MBResConst.LOCAL_ASSET_BUNDLE_PATH + fullPath;
        }
        else
            strPath = fullPath;

        if (strPath.Contains(MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/"))//Prefab/Ch_Character
        {
            nDepth = 2;
        }

        if (strPath.Contains(MBResConst.LOCAL_ASSET_BUNDLE_PATH + "effects/"))
        {
            nDepth = 2;
        }

        string strBudleName = GetBundleName(strPath, nDepth);
        string strAssetName = GetAssetName(strPath);
        if(string.IsNullOrEmpty(strBudleName) || string.IsNullOrEmpty(strAssetName))
        {
            Debug.LogError("### Load Fail..." + strPath);
        }
        else
        {
            Debug.Log5(string.Format( "### Bundle:{0} Asset:{1}",strBudleName,strAssetName));

            // The Popup_Shop prefab is kept in the static MBMainFrame.s_goPopupShopCache after the
            // first load and reused afterwards. A destroyed or cleared cache compares equal to
            // null under Unity's overloaded ==, so the prefab is loaded again.
            if (strAssetName.Equals("Popup_Shop"))
            {
                if (null == MBMainFrame.s_goPopupShopCache)
                {
                    MBMainFrame.s_goPopupShopCache = AssetBundleManager.Instance.LoadAsset(
                        strBudleName, strAssetName, typeof(GameObject)) as GameObject;
                }
                orgObj = MBMainFrame.s_goPopupShopCache;
            }
            else
            {
                orgObj = AssetBundleManager.Instance.LoadAsset(
                    strBudleName, strAssetName, typeof(GameObject)) as GameObject;
            }
        }

        // The fallback uses the caller's original fullPath, not the prefixed strPath.
        if (null == orgObj)
            orgObj = Resources.Load(fullPath, typeof(GameObject)) as GameObject;

        return orgObj;
    }

	/// <summary>
	/// Puts a bundle texture on textureSrc. If the bundle has already finished loading, the texture
	/// is assigned immediately. Otherwise LoadCardImg is started on the main frame, and mainTexture
	/// changes on a later frame once the bundle is ready.
	/// </summary>
	public static void LoadCardImgTextureBundleOrPath(UITexture textureSrc, string strName, string strBundle = "")
	{
        // The bundle name is lowercased both for the ready check and for the load, so callers may
        // pass any case.
        if (AssetBundleManager.Instance.IsLoadCompletBundle(strBundle.ToLower()))
        {
            Texture2D orgObj = AssetBundleManager.Instance.LoadAsset(strBundle.ToLower(), strName, typeof(Texture2D)) as Texture2D;
            if (textureSrc != null)
            {
                textureSrc.mainTexture = orgObj;
            }
        }
        else
        {
            MBGlobal.Instance().m_MainFrame.StartCoroutine(LoadCardImg(textureSrc, strName, strBundle.ToLower()));
        }
    }

    /// <summary>
    /// Polls every frame until the bundle reports complete; there is no timeout, so it waits until
    /// the bundle arrives or the hosting MonoBehaviour stops its coroutines.
    /// </summary>
    static IEnumerator LoadCardImg(UITexture textureSrc, string strName, string strBundle)
    {
        while (!AssetBundleManager.Instance.IsLoadCompletBundle(strBundle))
        {
            yield return null;
        }
        // LoadAssetAsync is yielded here, so it runs as part of this coroutine. The callback writes
        // textureSrc without a null check, unlike the synchronous path.
        yield return AssetBundleManager.Instance.LoadAssetAsync(strBundle, strName, typeof(Texture2D), (obj)=>
        {
            textureSrc.mainTexture = obj as Texture2D;
        });
    }

	/// <summary>
	/// Reads only from the asset bundle, with no Resources fallback; the as cast yields null when
	/// the asset is missing or is not a TextAsset.
	/// </summary>
	public static TextAsset LoadTextAssetBundleOrPath(string bundleName, string strName)
	{
		TextAsset orgObj = AssetBundleManager.Instance.LoadAsset (bundleName, strName, typeof(TextAsset)) as TextAsset;
		return orgObj;
	}

	/// <summary>
	/// Reads only from the asset bundle, with no Resources fallback; the as cast yields null when
	/// the asset is missing or is not an AudioClip.
	/// </summary>
	public static AudioClip LoadSoundBundleOrPath(string bundleName, string strName)
	{
        AudioClip orgObj = AssetBundleManager.Instance.LoadAsset(bundleName, strName, typeof(AudioClip)) as AudioClip;
		return orgObj;
	}

	/// <summary>
	/// Loads the prefab synchronously and instantiates it. It then parents the copy while keeping
	/// the prefab's authored local position, scale and rotation. On a failed load it logs the error
	/// and returns null.
	/// </summary>
	public static GameObject LoadPrefabOrigTransform(string strPrefabPath, GameObject parent, bool bChangeLayer = true, int bundleNameDepth = 1)
	{
		GameObject orgObj = GetPrefabBundleOrPath(strPrefabPath, bundleNameDepth);
		if( orgObj == null ) {
			Debug.LogError( strPrefabPath + " Load Failed!!" );
			return null;
		} else {
            Debug.Log5(string.Format("### load object: {0}", orgObj.name));
        }

		GameObject returnObj = UnityEngine.Object.Instantiate(orgObj) as GameObject;
		// The local values are captured before parenting because setting transform.parent keeps
		// the world pose and rewrites the local values. Restoring them afterwards places the copy
		// relative to its new parent as authored.
		Vector3 vOrgPos = returnObj.transform.localPosition;
		Vector3 vOrgScale = returnObj.transform.localScale;
		Quaternion qOrgRot = returnObj.transform.localRotation;
		if(parent != null)
		{
			if(bChangeLayer)
				SetLayerIncludeChild(returnObj, parent.layer);
			returnObj.transform.parent = parent.transform;
		}

		returnObj.transform.localPosition = vOrgPos;
		returnObj.transform.localScale = vOrgScale;
		returnObj.transform.localRotation = qOrgRot;

		return returnObj;
	}
	/// <summary>
	/// Without a parent, the instance stays at the scene root, keeps its own layer and uses bundle
	/// depth 1.
	/// </summary>
	public static GameObject LoadPrefabOrigTransform(string strPrefabPath)
	{
		GameObject returnObj = LoadPrefabOrigTransform(strPrefabPath, null);
		
		return returnObj;
	}
	
	/// <summary>
	/// Same load as the layer-aware overload with bundle depth 1, followed by a rename only when
	/// the instance exists.
	/// </summary>
	public static GameObject LoadPrefabOrigTransform(string strPrefabPath, GameObject parent, string strGameObjectName, bool bChangeLayer  = true)
	{
		GameObject returnObj;
		returnObj = LoadPrefabOrigTransform(strPrefabPath, parent, bChangeLayer);
		if(returnObj != null)
			returnObj.name = strGameObjectName;
		
		return returnObj;
	}

    /// <summary>
    /// Coroutine form of LoadPrefabOrigTransform. It runs GetPrefabAsync on coroutineRoot, or on
    /// MBGlobal's main frame when none is given, and waits for it. It then instantiates the prefab
    /// and parents it with the same local-transform restore. complet is the only way to receive the
    /// result: the instance on success, null after a failed load.
    /// </summary>
    public static IEnumerator LoadPrefabAsync(string strPrefabPath, GameObject parent, bool bChangeLayer = true, int bundleNameDepth = 1, Action<GameObject> complet = null, MonoBehaviour coroutineRoot = null)
    {
        GameObject loadObj = null;
        if (coroutineRoot == null)
        {
            // The chosen MonoBehaviour hosts the nested load; if that object is destroyed or
            // disabled mid-load, the coroutine stops and complet is never called.
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(GetPrefabAsync(strPrefabPath, bundleNameDepth, (go)=> 
            {
                loadObj = go;
            }));
        }
        else
        {
            yield return coroutineRoot.StartCoroutine(GetPrefabAsync(strPrefabPath, bundleNameDepth, (go) =>
            {
                loadObj = go;
            }));
        }

        // A failed load still calls complet with null, so callers waiting on the callback are not
        // left hanging.
        if (loadObj == null)
        {
            LogError(strPrefabPath + " Load Failed!!");
            if (complet != null)
            {
                complet(null);
            }
            yield break;
        }

        Debug.Log5(string.Format("### load object: {0}", loadObj.name));

        GameObject returnObj = UnityEngine.Object.Instantiate(loadObj) as GameObject;
        Vector3 vOrgPos = returnObj.transform.localPosition;
        Vector3 vOrgScale = returnObj.transform.localScale;
        Quaternion qOrgRot = returnObj.transform.localRotation;
        if (parent != null)
        {
            if (bChangeLayer)
                SetLayerIncludeChild(returnObj, parent.layer);
            returnObj.transform.parent = parent.transform;
        }

        returnObj.transform.localPosition = vOrgPos;
        returnObj.transform.localScale = vOrgScale;
        returnObj.transform.localRotation = qOrgRot;

        if (complet != null)
        {
            complet(returnObj);
        }
    }

    /// <summary>
    /// Resolves the path like the other loaders and loads the bundle asset in a coroutine that
    /// always runs on the main frame. If that fails, it falls back to a synchronous Resources.Load
    /// on fullPath. complet receives the prefab itself or null, not an instance, and one extra
    /// frame is yielded afterwards.
    /// </summary>
    public static IEnumerator GetPrefabAsync(string fullPath, int bundleNameDepth = 1, Action<GameObject> complet = null)
    {
        GameObject orgObj = null;
        string strPath = string.Empty;

        int nDepth = bundleNameDepth;
        if (!fullPath.Contains(MBResConst.LOCAL_ASSET_BUNDLE_PATH))
        {
            strPath = MBResConst.LOCAL_ASSET_BUNDLE_PATH + fullPath;
        }
        else
            strPath = fullPath;

        if (strPath.Contains(MBResConst.LOCAL_ASSET_BUNDLE_PATH + "Prefab/"))//Prefab/Ch_Character
        {
            nDepth = 2;
        }

        if (strPath.Contains(MBResConst.LOCAL_ASSET_BUNDLE_PATH + "effects/"))
        {
            nDepth = 2;
        }

        string strBudleName = GetBundleName(strPath, nDepth);
        string strAssetName = GetAssetName(strPath);
        if (string.IsNullOrEmpty(strBudleName) || string.IsNullOrEmpty(strAssetName))
        {
            Debug.LogRed("### Load Fail..." + strPath);
            orgObj = null;
        }
        else
        {
            Debug.Log5(string.Format("### Bundle:{0} Asset:{1}", strBudleName, strAssetName));
         
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine( AssetBundleManager.Instance.LoadAssetAsync(strBudleName, strAssetName, typeof(GameObject), (_obj) =>
            {
                orgObj = _obj as GameObject;
            }));
        }

        // Unlike GetPrefabBundleOrPath_Async, this fallback blocks inside the frame instead of
        // polling a ResourceRequest.
        if (null == orgObj)
            orgObj = Resources.Load(fullPath, typeof(GameObject)) as GameObject;

        if (complet != null)
        {
            complet(orgObj);
        }

        yield return null;
    }

    /// <summary>
    /// Instantiates the common building-card prefab under parent. When isPanel is set, it makes
    /// sure the InfoFrame child has a UIPanel and applies depth and sortingOrder to it. It also
    /// makes sure a T component sits on the root. It returns the GameObject, not T. The prefab must
    /// load, and it must contain an InfoFrame child when isPanel is true.
    /// </summary>
    public static GameObject LoadCardPrefab<T>(GameObject parent, bool isPanel, int depth = 0, int sortOrder = 0) where T : Component
    {
        GameObject returnObj = LoadPrefabOrigTransform(string.Format("{0}Building_Card_00_0614", MBResConst.UI_COMMON_PATH), parent);

        if (isPanel)
        {
            GameObject innerObj = returnObj.transform.Find("InfoFrame").gameObject;
            UIPanel panel = innerObj.gameObject.GetComponent<UIPanel>();
            if (panel == null)
                panel = innerObj.gameObject.AddComponent<UIPanel>();
            panel.depth = depth;
            panel.sortingOrder = sortOrder;
        }

        T component = returnObj.GetComponent<T>();
        if (component == null)
        {
            returnObj.AddComponent<T>();
        }

        return returnObj;
    }

	/// <summary>
	/// Builds the model path from MBResConst.chessman with the lowercased model name, appends "f/"
	/// and the model name, and loads it with bundle depth 2, synchronously or asynchronously. If
	/// that fails, it retries with a fallback model chosen by collection type. It then configures
	/// the piece and passes it, or null, to OnComplet. The method is a coroutine even when bAsync
	/// is false, so callers must run or iterate it for anything to load.
	/// </summary>
	public static IEnumerator LoadChessmanObject(MBCharacterData characterData, GameObject parent, Action<MBChessMan> OnComplet = null, bool bAsync = false)
	{
        string strPrefabName = string.Format(MBResConst.chessman, characterData.m_strModel.ToLower()) + "f/";
        strPrefabName = string.Format("{0}{1}", strPrefabName, characterData.m_strModel);
        GameObject chessManObj = null;
        if (bAsync)
        {
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBUtil.LoadPrefabAsync(strPrefabName, parent, true, 2, (go)=>
            {
                chessManObj = go;
            }));
        }
        else
        {
            chessManObj = MBUtil.LoadPrefabOrigTransform(strPrefabName, parent, true, 2);
        }

        if (chessManObj == null)
        {
            // The hundreds digit of m_nCollectionSort picks the fallback model; e.g. 312 gives 3,
            // which maps to "M07". Values outside 1–7 keep the default character's model.
            int nType = characterData.m_nCollectionSort / 100;
            string strModel = MBCharacterData.GetDefaultChar().m_strModel;
            if (nType == 1)
            {
                strModel = "M05";
            }
            else if (nType == 2)
            {
                strModel = "M06";
            }
            else if (nType == 3)
            {
                strModel = "M07";
            }
            else if (nType == 4)
            {
                strModel = "M08";
            }
            else if (nType == 5)
            {
                strModel = "M09";
            }
            else if (nType == 6)
            {
                strModel = "M10";
            }
            else if (nType == 7)
            {
                strModel = "M11";
            }

            strPrefabName = string.Format(MBResConst.chessman, strModel.ToLower()) + "f/";
            strPrefabName = string.Format("{0}{1}", strPrefabName, strModel);
            if (bAsync)
            {
                yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBUtil.LoadPrefabAsync(strPrefabName, parent, true, 2, (go) =>
                {
                    chessManObj = go;
                }));
            }
            else
            {
                chessManObj = MBUtil.LoadPrefabOrigTransform(strPrefabName, parent, true, 2);
            }
        }
        if (chessManObj != null)
        {
            // The loaded prefab must carry both MBChessMan and Animator, since neither lookup is
            // null-checked.
            MBChessMan chessManComp = chessManObj.GetComponent<MBChessMan>();
            var animator = chessManComp.gameObject.GetComponent<Animator>();
            // AlwaysAnimate keeps the animator updating even when none of the piece's renderers
            // are visible.
            animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            chessManComp.SetCharacterData(characterData);

            if (OnComplet != null)
            {
                OnComplet(chessManComp);
            }
        }
        else
        {
            if (OnComplet != null)
            {
                OnComplet(null);
            }
        }

        yield return null;
    }

	/// <summary>
	/// Instantiates with bundle depth 1 and always copies the parent's layer. It keeps the prefab's
	/// local x, y and rotation, sets local z to fZPos minus 50, and multiplies the local scale
	/// component by component by vSize. Example: fZPos 10, prefab scale (1,2,1) and vSize (2,2,2)
	/// give z of -40 and scale (2,4,2).
	/// </summary>
	public static GameObject LoadBuildingSkillObject(string strPrefabPath, GameObject parent, float fZPos, Vector3 vSize)
	{
		GameObject orgObj = GetPrefabBundleOrPath(strPrefabPath);
		if( orgObj == null ) {
			LogError( strPrefabPath + " Load Failed!!" );
			return null;
		}

		GameObject returnObj = UnityEngine.Object.Instantiate(orgObj) as GameObject;
		Vector3 vOrgPos = returnObj.transform.localPosition;
		Vector3 vOrgScale = returnObj.transform.localScale;
		Quaternion qOrgRot = returnObj.transform.localRotation;
		
		if(parent != null)
		{
			SetLayerIncludeChild(returnObj, parent.layer);
			returnObj.transform.parent = parent.transform;
		}

		fZPos = fZPos - 50.0f;
		vOrgPos.z = fZPos;
		returnObj.transform.localPosition = vOrgPos;
		returnObj.transform.localScale = Vector3.Scale(vOrgScale, vSize);
		returnObj.transform.localRotation = qOrgRot;
		
		return returnObj;
	}

	/// <summary>
	/// Instantiates, parents with the parent's layer copied, and resets the local pose to zero
	/// position, unit scale and identity rotation. It returns null on a failed load.
	/// </summary>
	public static GameObject LoadPrefabInitTransform(string strPrefabPath,GameObject parent, int bundleNameDepth)
	{
		GameObject orgObj = GetPrefabBundleOrPath(strPrefabPath, bundleNameDepth);
		if( orgObj == null ) {
			LogError( strPrefabPath + " Load Failed!!" );
			return null;
		}

		GameObject returnObj = UnityEngine.Object.Instantiate(orgObj) as GameObject;
		if(parent != null)
		{
			SetLayerIncludeChild(returnObj, parent.layer);
			returnObj.transform.parent = parent.transform;
		}

		returnObj.transform.position = Vector3.zero ;
		returnObj.transform.localPosition = Vector3.zero;
		returnObj.transform.localScale = Vector3.one;
		returnObj.transform.rotation = Quaternion.identity;
		returnObj.transform.localRotation = Quaternion.identity;

		return returnObj;
	}
	
    /// <summary>
    /// Delegates to the flag overload with a reset transform, no prefab transform reapplied, the
    /// parent's layer copied and bundle depth 1, which matches the depth overload above.
    /// </summary>
    public static GameObject LoadPrefabInitTransform(string strPrefabPath, GameObject parent)
    {
        return LoadPrefabInitTransform(strPrefabPath, parent, true, false, true, 1);
    }

    /// <summary>
    /// Flag-driven instantiate: bInitTrans resets the pose, applyPrefabTrans reapplies the prefab
    /// root's authored local values, and applyParentLayer copies the parent's layer. Layer copying
    /// and parenting happen only when parent is non-null.
    /// </summary>
    public static GameObject LoadPrefabInitTransform(string strPrefabPath, GameObject parent, bool bInitTrans, bool applyPrefabTrans, bool applyParentLayer, int bundleNameDepth = 1)
	{
		GameObject orgObj = GetPrefabBundleOrPath(strPrefabPath, bundleNameDepth);
		if( orgObj == null ) {
			LogError( strPrefabPath + " Load Failed!!" );
			return null;
		}

		GameObject returnObj = UnityEngine.Object.Instantiate(orgObj) as GameObject;
		if(parent != null)
		{
            if (applyParentLayer)
                SetLayerIncludeChild(returnObj, parent.layer);
			returnObj.transform.parent = parent.transform;
		}
		if(bInitTrans)
		{

			returnObj.transform.position = Vector3.zero ;
            returnObj.transform.localPosition = Vector3.zero;
            returnObj.transform.localScale = Vector3.one;
            returnObj.transform.rotation = Quaternion.identity;
            returnObj.transform.localRotation = Quaternion.identity;
		}

        // This step runs after the reset, so when both flags are set, the prefab's local position,
        // scale and rotation win.
        if (applyPrefabTrans)
        {
            returnObj.transform.localPosition = orgObj.transform.localPosition;
            returnObj.transform.localScale = orgObj.transform.localScale;
            returnObj.transform.localRotation = orgObj.transform.localRotation;
        }
		return returnObj;
	}

	/// <summary>
	/// Instantiates without a parent, gives the whole hierarchy go's layer and moves the copy to
	/// go's world position. Rotation and scale stay as in the prefab, and go must be non-null.
	/// </summary>
	public static GameObject LoadResourcesTargetPosition(string strPrefabPath, GameObject go, int bundleDepth = 1)
	{
		GameObject orgObj = GetPrefabBundleOrPath(strPrefabPath, bundleDepth);
		if (orgObj == null) {
			LogError( strPrefabPath + " Load Failed!!" );
			return null;
		}

		GameObject returnObj = UnityEngine.Object.Instantiate(orgObj) as GameObject;

		SetLayerIncludeChild(returnObj, go.layer);
		returnObj.transform.position = go.transform.transform.position;

		return returnObj;
	}

	/// <summary>
	/// Loads only from the asset bundle, using the immediate folder as the bundle name. The bundle
	/// root is always prefixed, even when the path already contains it. There is no Resources
	/// fallback, so a failed load returns null.
	/// </summary>
	public static Texture LoadTexture(string strTexturePath)
	{
		Texture orgObj = null;
		
		string strPath = MBResConst.LOCAL_ASSET_BUNDLE_PATH + strTexturePath;
		string strBudleName = GetBundleName(strPath);
		string strAssetName = GetAssetName(strPath);
		if(string.IsNullOrEmpty(strBudleName) || string.IsNullOrEmpty(strAssetName))
		{
			Debug.LogError("### Load Fail..." + strPath);
		}
		else
		{
			Debug.Log5(string.Format( "### Bundle:{0} Asset:{1}",strBudleName,strAssetName));
			orgObj = AssetBundleManager.Instance.LoadAsset(
				strBudleName,strAssetName,typeof(Texture)) as Texture;
		}

		return orgObj;
	}

    /// <summary>
    /// Spawns an effect prefab under targetObject that depends on the card grade; LV_1 and grades
    /// not listed get none. The effect's NcCurveAnimation duration is set to 0.8 s and the effect
    /// is centered. On the player's own turn, a sound is played: a tiered chance sound for bonus or
    /// super cards, and the normal sound otherwise. A ChanceEffect prefab is also added for bonus
    /// or super cards. A bonus card of LV_1 to LV_3 gets the ChanceEffect but no sound.
    /// </summary>
    public static void LoadCardEffect(MBInfoCard infoCard, GameObject targetObject, bool isMyTurn)
    {
        GameObject cardEffectObject = null;

        switch (infoCard.grade)
        {
            case MB_CARD_GRADE.LV_1:
                break;
            case MB_CARD_GRADE.LV_2:
            case MB_CARD_GRADE.LV_3:
                cardEffectObject = LoadPrefabOrigTransform(string.Format("{0}/buildingcard123", MBResConst.effects_common), targetObject);
                break;
            case MB_CARD_GRADE.LV_4:
            case MB_CARD_GRADE.LV_5:
                cardEffectObject = LoadPrefabOrigTransform(string.Format("{0}/buildingcard4", MBResConst.effects_common), targetObject);
                break;
            case MB_CARD_GRADE.LV_6:
            case MB_CARD_GRADE.LV_7:
                cardEffectObject = LoadPrefabOrigTransform(string.Format("{0}/buildingcard5", MBResConst.effects_common), targetObject);
                break;
            case MB_CARD_GRADE.LV_8:
            case MB_CARD_GRADE.LV_9:
                cardEffectObject = LoadPrefabOrigTransform(string.Format("{0}/buildingcard6", MBResConst.effects_common), targetObject);
                break;
            case MB_CARD_GRADE.LV_10:
                cardEffectObject = LoadPrefabOrigTransform(string.Format("{0}/buildingcard10", MBResConst.effects_common), targetObject);
                break;
        }

        if(cardEffectObject != null)
        {
            // Each effect prefab chosen above must carry an NcCurveAnimation. The position is
            // zeroed here because LoadPrefabOrigTransform restores the prefab's authored offset.
            cardEffectObject.GetComponent<NcCurveAnimation>().m_fDurationTime = 0.8f;
            cardEffectObject.transform.localPosition = Vector3.zero;
        }


        if (isMyTurn)
        {
            if (IsBonusANDSuperCard(infoCard))
            {
                switch (infoCard.grade)
                {
                    case MB_CARD_GRADE.LV_4:
                    case MB_CARD_GRADE.LV_5:
                    case MB_CARD_GRADE.LV_6:
                    case MB_CARD_GRADE.LV_7:
                        {
                            MBSoundManager.Instance().PlayOneShot("roulett_3_card_chance1", 1);
                        }
                        break;
                    case MB_CARD_GRADE.LV_8:
                    case MB_CARD_GRADE.LV_9:
                        {
                            MBSoundManager.Instance().PlayOneShot("roulett_3_card_chance2", 1);
                        }
                        break;
                    case MB_CARD_GRADE.LV_10:
                        {
                            MBSoundManager.Instance().PlayOneShot("roulett_3_card_chance3", 1);
                        }
                        break;
                }
            }
            else
            {
                MBSoundManager.Instance().PlayOneShot("Roulett_3_card_normal2", 1);
            }
        }

        if (IsBonusANDSuperCard(infoCard) && isMyTurn)
        {
            // bChangeLayer is false, so ChanceEffect keeps its own layer instead of taking
            // targetObject's.
            MBUtil.LoadPrefabOrigTransform(MBResConst.effects_common + "/ChanceEffect", targetObject, false);
        }
    }

	/// <summary>
	/// Builds a versioned bundle file name: name "ui" with version 3 gives "ui_AND_VER_3" followed
	/// by MBConst.ASSETBUNDLE_EXTENSION. This overload is separate from the private path-splitting
	/// GetAssetName.
	/// </summary>
	public static string GetAssetName(string strAssetName, int nVersion)
	{
        return string.Format("{0}{1}_VER_{2}{3}", strAssetName, "_AND", nVersion, MBConst.ASSETBUNDLE_EXTENSION);	
	}

    /// <summary>
    /// Turns the two-character sequences backslash-n and backslash-r, as stored in text data, into
    /// real newline and carriage-return characters. str_Text must be non-null.
    /// </summary>
    public static string ConvertText(string str_Text)
    {
        return str_Text.Replace("\\n", "\n").Replace("\\r", "\r");
    }

    /// <summary>
    /// Formats value as a whole-number percent of Max using N0, which rounds and adds the current
    /// culture's group separators. Example: 2 of 3 gives 66.67, shown as "67%". A Max of 0 is
    /// treated as 1, so 5 gives "500%".
    /// </summary>
    public static string GetPerCentByString(int value, int Max)
    {
        if(Max == 0)
        {
            Max = 1;
        }

        return string.Format("{0:N0}%", 100.0f * value / Max );
    }
}
