// Stand-in for the phone's native plug-in (the Android device bridge that NativePluginManager.Instance
// returns). Its device side is plain: push registration, badge and cleared notifications are recorded; the
// store connects (InAppInitResult("1")) but knows no products and takes no payment, so a purchase answers
// at once through the IAPDelegate as failed (unpaid). Only a test's own call to CompleteNextPurchaseForTest
// makes the next purchase succeed; nothing in the game or its settings reaches it.
// The local notifications that the game schedules are kept by id until cancelled.
using System.Collections.Generic;
using UnityEngine;

public class AndroidPluginManager : NativePluginManager
{
    private static AndroidPluginManager _instance;

    /// <summary>
    /// Reuses an AndroidPluginManager already in the scene, or creates one on a new GameObject.
    /// </summary>
    public static AndroidPluginManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AndroidPluginManager)) as AndroidPluginManager;
                if (_instance == null)
                {
                    GameObject go = new GameObject("AndroidPluginManager");
                    _instance = go.AddComponent<AndroidPluginManager>();
                }
            }
            return _instance;
        }
    }

    // What the device side was asked to do (read by tests).
    public bool PushRegistered { get; private set; }
    public int AppIconBadge { get; private set; }
    public int ClearedNotificationCount { get; private set; }
    public readonly List<string> PurchaseRequests = new List<string>();
    public readonly List<IAPReceipt> FinishedReceipts = new List<IAPReceipt>();
    public readonly Dictionary<int, LocalPushInfo> LocalNotifications = new Dictionary<int, LocalPushInfo>();

    private bool m_completeNextPurchase;
    private string m_testOrderId;
    private int m_testOrderCount;

    public void Awake()
    {
        // Keeps the object across scene loads so the cached instance stays valid.
        DontDestroyOnLoad(gameObject);
    }

    public override void RegisterPushNotifications()
    {
        PushRegistered = true;
    }

    public override void UnregisterNotifications()
    {
        PushRegistered = false;
    }

    public override void ClearNotification()
    {
        ClearedNotificationCount++;
    }

    public override void SetAppIconBadge(int cnt)
    {
        AppIconBadge = cnt;
    }

    public override void AddLocalNotification(int id, LocalPushInfo info)
    {
        LocalNotifications[id] = info;
    }

    public override void CancelLocalNotification(int id)
    {
        LocalNotifications.Remove(id);
    }

    /// <summary>
    /// Ignored while an earlier init callback is still pending. The store connects at once; there are
    /// no unfinished purchases to restore, so onRestore is kept but not called.
    /// </summary>
    public override void InAppInit(System.Action<bool> onIAPInit = null
                                   , System.Action<List<IAPReceipt>> onRestore = null)
    {
        if (m_onIAPInit != null) return;
        m_onIAPInit = onIAPInit;
        m_onRestoreItem = onRestore;

        InAppInitResult("1");
    }

    /// <summary>
    /// The store knows no products: the request is answered at once with no product info.
    /// </summary>
    public override bool InAppRequestProductInfo(List<string> ProductIdList, System.Action onInfo)
    {
        if (!base.InAppRequestProductInfo(ProductIdList, onInfo))
            return false;

        if (m_onIAPInfo != null)
            m_onIAPInfo();
        m_onIAPInfo = null;
        return true;
    }

    /// <summary>
    /// Takes no payment: the purchase fails through the delegate, unless a test armed this purchase with
    /// CompleteNextPurchaseForTest. The purchase slot is freed before the delegate is called.
    /// </summary>
    public override bool InAppBuyItem(string productId, IAPDelegate iapDelegate = null)
    {
        if (!base.InAppBuyItem(productId, iapDelegate))
            return false;

        PurchaseRequests.Add(productId);
        m_IAPDelegate = null;

        if (m_completeNextPurchase)
        {
            m_completeNextPurchase = false;
            string orderId = m_testOrderId ?? ("test-order-" + (++m_testOrderCount));
            m_testOrderId = null;
            if (iapDelegate != null)
                iapDelegate.OnInAppSuccess(new IAPReceipt(orderId, productId, string.Empty, string.Empty));
        }
        else if (iapDelegate != null)
        {
            iapDelegate.OnInAppFail();
        }
        return true;
    }

    public override void InAppFinish(IAPReceipt info)
    {
        FinishedReceipts.Add(info);
    }

    /// <summary>
    /// For tests only (internal: the tests see the game's internals, the player calls public methods only): the
    /// next store purchase succeeds with a receipt carrying this order id (or a generated one). Nothing in the game
    /// calls this.
    /// </summary>
    internal void CompleteNextPurchaseForTest(string orderId = null)
    {
        m_completeNextPurchase = true;
        m_testOrderId = orderId;
    }
}
