/*
 * Acts as the native plugin on desktop. Push, badge and finish calls do nothing, while init,
 * purchases and product queries complete synchronously inside the call, so callers receive their
 * callbacks before the call returns. The component is a scene singleton that survives scene loads.
 * Product details come from a fixed JSON string parsed into the base class cache.
 */
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class PCPluginManager : NativePluginManager
{
    private static PCPluginManager _instance;
    /// <summary>
    /// Reuses an existing PCPluginManager in the scene, or else creates a GameObject named
    /// PCPluginManager with the component attached.
    /// </summary>
    public static PCPluginManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(PCPluginManager)) as PCPluginManager;
                if (_instance == null)
                {
                    GameObject go = new GameObject("PCPluginManager");
                    _instance = go.AddComponent<PCPluginManager>();
                }
            }
            return _instance;
        }
    }

    public void DestroyPluginManager()
    { 
        DestroyImmediate(gameObject);
    }

    public void Awake()
    {
        // Keeps the singleton alive across scene changes; DestroyPluginManager is the way to
        // remove it.
        DontDestroyOnLoad(gameObject);
    }

	public override void RegisterPushNotifications()
	{
        return;
	}

	public override void UnregisterNotifications()
	{
        return;
	}

	public override void ClearNotification()
	{
        return;
	}

    public override void SetAppIconBadge(int cnt)
    {
        return;
    }

	/// <summary>
	/// Ignores the call while an init callback is still stored. InAppInitResult("1") fires
	/// onIAPInit with true and clears it straight away. onRestore is kept but not called here.
	/// </summary>
	public override void InAppInit(System.Action<bool> onIAPInit = null
                                                                , System.Action<List<IAPReceipt>> onRestore = null)
    {
        if (m_onIAPInit != null) return;
        m_onIAPInit = onIAPInit;
        m_onRestoreItem = onRestore;

        InAppInitResult("1");
        return;
    }

    /// <summary>
    /// Reports success immediately with a receipt holding only the product id, then frees the
    /// purchase slot so the next InAppBuyItem call is accepted.
    /// </summary>
    public override bool InAppBuyItem(string productId, IAPDelegate iapDelegate = null)
    {
        if (!base.InAppBuyItem(productId, iapDelegate))
            return false;

        if (iapDelegate != null)
            iapDelegate.OnInAppSuccess(new IAPReceipt(string.Empty, productId, string.Empty, string.Empty));

        m_IAPDelegate = null;
        return true;
    }

	public override void InAppFinish(IAPReceipt info)
	{
        return;
	}

	/// <summary>
	/// The base check stops a second fill. This matters because ResultProductInfo uses
	/// Dictionary.Add, which would throw on a pid already cached.
	/// </summary>
	public override bool InAppRequestProductInfo(List<string> ProductIdList, System.Action onInfo)
    {
        if (!base.InAppRequestProductInfo(ProductIdList, onInfo))
            return false;

        // 여기서는 로컬에서 처리한다
        string result = @"{""com.teldelor.mybuilding.diamond100.20003"":{""description"":""보석 100개 테스트"",""price"":9.99,""pid"":""com.teldelor.mybuilding.diamond100.20003"",""localePrice"":""US$9.99"",""locale"":""KR"",""title"":""보석100개""},""com.teldelor.mybuilding.diamond300.20004"":{""description"":""보석 300개 테스트"",""price"":29.99,""pid"":""com.teldelor.mybuilding.diamond300.20004"",""localePrice"":""US$29.99"",""locale"":""KR"",""title"":""보석300개""},""com.teldelor.mybuilding.diamond1000.20006"":{""description"":""보석 1000개 테스트"",""price"":99.99,""pid"":""com.teldelor.mybuilding.diamond1000.20006"",""localePrice"":""US$99.99"",""locale"":""KR"",""title"":""보석1000개""},""com.teldelor.mybuilding.diamond500.20005"":{""description"":""보석 500개 테스트"",""price"":49.99,""pid"":""com.teldelor.mybuilding.diamond500.20005"",""localePrice"":""US$49.99"",""locale"":""KR"",""title"":""보석500개""},""com.teldelor.mybuilding.diamond50.20002"":{""description"":""보석 50개 테스트"",""price"":4.99,""pid"":""com.teldelor.mybuilding.diamond50.20002"",""localePrice"":""US$4.99"",""locale"":""KR"",""title"":""보석 50개""},""com.teldelor.mybuilding.diamond30.20001"":{""description"":""보석 30개를 테스트"",""price"":2.99,""pid"":""com.teldelor.mybuilding.diamond30.20001"",""localePrice"":""US$2.99"",""locale"":""KR"",""title"":""보석 30개""},""com.teldelor.mybuilding.package1.20007"":{""description"":""패키지1 테스트"",""price"":25,""pid"":""com.teldelor.mybuilding.package1.20007"",""localePrice"":""US$25"",""locale"":""KR"",""title"":""패키지""}}";
        // The string holds seven product objects keyed by pid.
        ResultProductInfo(result);
        return true;
    }

    private readonly string[] itemIds =
    {
        "com.teldelor.mybuilding.diamond30",
        "com.teldelor.mybuilding.diamond50",
        "com.teldelor.mybuilding.diamond100",
        "com.teldelor.mybuilding.diamond300",
        "com.teldelor.mybuilding.diamond500",
        "com.teldelor.mybuilding.diamond1000",
    };

    /// <summary>
    /// Each top-level key maps to one product object; itemId is not filled, so it stays 0. The
    /// stored info callback fires after the whole cache is built and is then cleared.
    /// </summary>
    public void ResultProductInfo(string result)
    {
        JSONClass jsonRet = SimpleJSON.JSONNode.Parse(result).AsObject;
        var keys = jsonRet.GetDictinary().Keys;
        foreach(var key in keys)
        {
            var node = jsonRet[key].AsObject;
            ProductInfo info = new ProductInfo();
            info.pid = node["pid"];
            info.title = node["title"];
            info.description = node["description"];
            info.price = node["price"].AsDouble;
            info.locale = node["locale"];
            info.strPrice = node["localePrice"];
            dicProductInfo.Add(info.pid, info);
        }
        if (m_onIAPInfo != null)
            m_onIAPInfo();
        m_onIAPInfo = null;

        return;
    }
}
