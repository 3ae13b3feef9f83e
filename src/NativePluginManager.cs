/*
 * Defines the shared native-plugin layer for purchases, push and local notifications, and platform
 * subclasses fill in the abstract members. Purchase, product-info and init calls each keep one
 * pending callback in a field. The base virtual methods claim that slot and return false when it
 * is taken, and the result methods fire the stored callback and clear it. Product details are
 * cached in dicProductInfo by product id. Push payloads arrive as JSON strings and become
 * NotificationInfo objects, which are either passed to m_onNotification or kept as the start
 * notification.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using SimpleJSON;

//* 디바에서 Native 플러그인을 사용하기 위한 인터페이스입니다 *//
public abstract class NativePluginManager : MonoBehaviour
{
    public class LocalPushInfo
    {
        public string title;
        public string msg;
        public string ticker;
        public long when;
    }

    public enum PushMsgType
    {
        ENERGY = 0,
        WAKE = 1,
        HELP = 2,
        FRIEND = 3,
        EVENT = 4,

        VIP = 99
    }
    public class NotificationInfo {
        public PushMsgType pushType;
        public string title;
        public string alertBody;
        public int applicationIconBadgeNumber;
        public string soundName;

        public string senderUid;
        public string senderPic;
        public string senderNick;
    }

    /// <summary>
    /// Set only by OnClickedNotification and read through m_startNotification; it is kept instead
    /// of being sent to m_onNotification.
    /// </summary>
    protected NotificationInfo _startNotification;
    public NotificationInfo m_startNotification { get { return _startNotification; } }
    public System.Action<NotificationInfo> m_onNotification;
    public class ProductInfo
    {
        public string pid;
        public string title;
        public string description;
        public string locale;
        public string strPrice;
        public double price;
        public long itemId;
    }

    public Dictionary<string, ProductInfo> dicProductInfo = new Dictionary<string, ProductInfo>();
    /// <summary>
    /// Returns null for an unknown id instead of throwing.
    /// </summary>
    public ProductInfo GetProductInfo(string productId)
    {
        if(dicProductInfo.ContainsKey(productId))
        {
            return dicProductInfo[productId];
        }
        return null;
    }

    protected IAPDelegate m_IAPDelegate;
    protected System.Action<List<IAPReceipt>> m_onRestoreItem;
    protected System.Action m_onIAPInfo;
    protected System.Action<bool> m_onIAPInit;
    public bool isInAppInit;

    protected NativePluginManager() { }
    /// <summary>
    /// Always resolves to AndroidPluginManager.Instance, whatever other subclass exists.
    /// </summary>
    public static NativePluginManager Instance
    {
        get
        {
            return AndroidPluginManager.Instance;
        }
    }
    
    public abstract void RegisterPushNotifications();
    public abstract void UnregisterNotifications();
    public abstract void ClearNotification();
    public abstract void SetAppIconBadge(int cnt);

    // A local notification the phone shows at info.when (unix seconds), by id (a new one of an id
    // replaces the old), and its cancel. A device without them ignores both.
    public virtual void AddLocalNotification(int id, LocalPushInfo info) { }
    public virtual void CancelLocalNotification(int id) { }

    public abstract void InAppInit(System.Action<bool> onIAPInit = null
                                                , System.Action<List<IAPReceipt>> onRestore = null);
    /// <summary>
    /// The platform reports "1" for success and anything else for failure; the callback is cleared
    /// after firing, so it runs once per InAppInit.
    /// </summary>
    public void InAppInitResult(string result)
    {
        if (result.Equals("1"))
            isInAppInit = true;
        else
            isInAppInit = false;
        if (m_onIAPInit != null)
            m_onIAPInit(isInAppInit);
        m_onIAPInit = null;
    }
    public abstract void InAppFinish(IAPReceipt info);

    /// <summary>
    /// Only one purchase can be in flight: while a delegate is held, the call refuses with false.
    /// Passing null stores nothing, so the next call is not blocked. The subclass must clear
    /// m_IAPDelegate when the purchase ends.
    /// </summary>
    public virtual bool InAppBuyItem(string productId, IAPDelegate iapDelegate = null)
    {
        if (m_IAPDelegate != null)
        {
            return false;
        }
        m_IAPDelegate = iapDelegate;
        return true;
    }

    /// <summary>
    /// Returns true only when the subclass should fetch details. A pending request gives false
    /// without calling onInfo. An already filled cache calls onInfo at once and gives false, so a
    /// filled cache is not fetched again.
    /// </summary>
    public virtual bool InAppRequestProductInfo(List<string> ProductIdList, System.Action onInfo)
    {
        if (m_onIAPInfo != null)
        {
            return false;
        }

        if (dicProductInfo.Count > 0)
        {
            if (onInfo != null) onInfo();
            m_onIAPInfo = null;
            return false;
        }

        m_onIAPInfo = onInfo;
        return true;
    }

    public void LogScreen(string log)
    {
        MBUtil.LogScreen(log, LogType.Log);
    }

    public System.Action<string> m_onRegisteredNotificationDeviceToken;

    /// <summary>
    /// Builds a NotificationInfo from the push JSON and hands it to m_onNotification; empty or
    /// non-object input is dropped silently.
    /// </summary>
    public virtual void OnRemoteNotification(string strMsg)
    {
        if (string.IsNullOrEmpty(strMsg))
        {
            return;
        }

        Debug.Log("OnRemoteNotification:" + strMsg);

        // notificationInfo 의 type 값만 int 로 받아지므로 JSONClass 로 파싱한다.
        JSONClass json = JSON.Parse(strMsg).AsObject;
        if (json == null)
        {
            return;
        }

        NotificationInfo notificationInfo = new NotificationInfo
        {
            pushType = (PushMsgType)json["pushtype"].AsInt,
            title = json["title"],
            alertBody = json["msg"],
            applicationIconBadgeNumber = json["badge"].AsInt,
            soundName = json["sound"]
        };
        
        // The hidden field carries a JSON object encoded as a string, so it is parsed a second
        // time to read the sender fields; each one is copied only when present.
        if (json["hidden"] != null)
        {
            JSONClass hidden = JSON.Parse((string)json["hidden"]).AsObject;
            if (hidden != null)
            {
                if (hidden["sender_uid"] != null)
                {
                    notificationInfo.senderUid = hidden["sender_uid"];
                }
                if (hidden["sender_pic"] != null)
                {
                    notificationInfo.senderPic = hidden["sender_pic"];
                }
                if (hidden["sender_nick"] != null)
                {
                    notificationInfo.senderNick = hidden["sender_nick"];
                }
            }
        }

        if (m_onNotification != null)
        {
            m_onNotification(notificationInfo);
        }
    }

    /// <summary>
    /// Parses the same format as OnRemoteNotification but stores the result as the start
    /// notification without invoking m_onNotification; an empty or invalid message leaves the
    /// previous value in place.
    /// </summary>
    public virtual void OnClickedNotification(string strMsg)
    {
        if (string.IsNullOrEmpty(strMsg))
        {
            return;
        }

        // notificationInfo 의 type 값만 int 로 받아지므로 JSONClass 로 파싱한다.
        JSONClass json = JSON.Parse(strMsg).AsObject;
        if (json == null)
        {
            return;
        }

        _startNotification = new NotificationInfo
        {
            pushType = (PushMsgType)json["pushtype"].AsInt,
            title = json["title"],
            alertBody = json["msg"],
            applicationIconBadgeNumber = json["badge"].AsInt,
            soundName = json["sound"]
        };

        if (json["hidden"] != null)
        {
            JSONClass hidden = JSON.Parse((string)json["hidden"]).AsObject;
            if (hidden != null)
            {
                if (hidden["sender_uid"] != null)
                {
                    _startNotification.senderUid = hidden["sender_uid"];
                }
                if (hidden["sender_pic"] != null)
                {
                    _startNotification.senderPic = hidden["sender_pic"];
                }
                if (hidden["sender_nick"] != null)
                {
                    _startNotification.senderNick = hidden["sender_nick"];
                }
            }
        }
    }

    /// <summary>
    /// Default codes for subclasses that do not override these.
    /// </summary>
    public virtual string GetCountryCode()
    {
        return "KOR";
    }
    public virtual string GetLangagueCode()
    {
        return "KO";
    }

    public static void SetLocalNotification()
    {
    }
}
