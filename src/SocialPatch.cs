/*
 * Keeps the signed-in social account and its friend lists for each social type, and wraps the
 * Kakao SDK calls for init, login, logout, unregister, friend fetching and messaging.
 * SocialExtension is a lazily created MonoBehaviour singleton whose m_dicSocialUser maps a
 * SocialType to a SocialUserData, and IsLogin counts a type as logged in only when it has an entry
 * there (for Kakao, the SDK must also report a login). Most friend-list and send methods check
 * IsLogin first, so they do nothing until Init or Login has run LoadInfo, which adds the entry.
 * SDK callbacks fill the lists with SocialUser objects, and GetInvitableFriends orders them for
 * display using the expire list kept in SocialLogInfo. Kakao error codes become popups whose OK
 * button runs the caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Holds one account's own profile plus its three friend lists; both constructors start with empty,
/// non-null lists, so callers can Clear and Add without null checks.
/// </summary>
internal class SocialUserData
{
    /// <summary>
    /// Null when built with the parameterless constructor; GetSocialUserInfo returns this field as
    /// is.
    /// </summary>
    public SocialUser userInfo;
    /// <summary>
    /// Filled by RequestInvitableFriends and cleared again at the start of each
    /// RequestInvitableFriends or RequestFriends call.
    /// </summary>
    public List<SocialUser> m_invitableFriends;
    /// <summary>
    /// Filled from the SDK's app friends by RequestFriends.
    /// </summary>
    public List<SocialUser> ingameSocialFriends;
    public List<SocialUser> invitedAcceptFriends;

    public SocialUserData()
    {
        userInfo = null;
        m_invitableFriends = new List<SocialUser>();
        ingameSocialFriends = new List<SocialUser>();
        invitedAcceptFriends = new List<SocialUser>();
    }
    public SocialUserData(SocialUser user)
    {
        userInfo = user;
        m_invitableFriends = new List<SocialUser>();
        ingameSocialFriends = new List<SocialUser>();
        invitedAcceptFriends = new List<SocialUser>();
    }
}
/// <summary>
/// Social log state; m_listExpireUID holds friend uuids that GetInvitableFriends treats as already
/// invited.
/// </summary>
internal class SocialLogInfo
{
    public List<string> m_listExpireUID = new List<string>();
    public int m_PerFriend = 0;
    public bool m_bShowBuildMix;
    public bool m_bShowBuildUpgrade;
    public bool m_bShowCharacterLevelup;
    public bool m_bShowCharacterMix;
    public bool m_bShowIngameItem;
    /// <summary>
    /// CheckSocialLog compares this against MBUtil.UnixTimeNow(); at its initial 0, any positive
    /// current time counts as expired, so the first check requests the log.
    /// </summary>
    public long m_lExpireTime = 0;
    public long m_lSendEnergyTime = 0;
    public long m_lWakeEnergyTime = 0;
    public long m_lHelpEnergyTime = 0;

    public SocialLogInfo()
    {
    }
    /// <summary>
    /// Empties the expire list, so GetInvitableFriends will again put those friends in their normal
    /// groups.
    /// </summary>
    public void ResetExpire()
    {
        m_listExpireUID.Clear();
    }
    /// <summary>
    /// Logs every call, duplicate or not, but the list gets each uuid at most once; for example,
    /// adding "a", "b", "a" leaves [a, b].
    /// </summary>
    public void AddExpireInfo(string kUuid, string strNickName = "")
    {
        Debug.LogRed(" Expire kUuid : " + kUuid + "\n");

        if (!m_listExpireUID.Contains(kUuid))
        {
            m_listExpireUID.Add(kUuid);
        }
    }
}

/// <summary>
/// The static lists and counters here are shared across the process, while the per-account state
/// lives in the instance returned by Instance.
/// </summary>
internal class SocialExtension : MonoBehaviour
{
    /// <summary>
    /// When true, SendInviteMessage reports success straight away, without checking login, and
    /// sends nothing.
    /// </summary>
    public static bool s_fakeinvite = false;
    /// <summary>
    /// Set by Init's Kakao callbacks for both the logged-in and the not-a-member outcomes, but not
    /// on failure.
    /// </summary>
    public static bool s_isInit = false;

    /// <summary>
    /// Fixed to Kakao, so IsKakao always returns true and the friend-list properties always read
    /// the Kakao entry.
    /// </summary>
    public static readonly SocialType BASE_SOCIAL_TYPE = SocialType.Kakao;
    public static List<SocialUser> m_sendSuccessList = new List<SocialUser>();
    public static List<SocialUser> m_sendFailList1 = new List<SocialUser>();
    public static List<SocialUser> m_sendFailList2 = new List<SocialUser>();
    public static List<SocialUser> m_sendFailList3 = new List<SocialUser>();
    public static List<SocialUser> m_sendFailList4 = new List<SocialUser>();

    /// <summary>
    /// Scratch buffers used by GetInvitableFriends; being static they are shared, and its connected
    /// path clears all four before refilling them.
    /// </summary>
    private static List<SocialUser> InvitableRecommendFriendsBuff = new List<SocialUser>();
    private static List<SocialUser> InvitableFriendsBuff = new List<SocialUser>();
    private static List<SocialUser> InvitedFriendsBuff = new List<SocialUser>();
    private static List<SocialUser> MessageBlockedFriends = new List<SocialUser>();
    public static List<string> ComebackFriends_sns_uid = new List<string>();
    public static List<string> ComebackFriendKs_succeeded_uid = new List<string>();

    public static int ComebackMsgTodaySendCount_Cur = 0;
    public static int ComebackMsgTodaySendCount_Max = 0;

    public static int ComebackMsgTotalSendCount_Cur = 0;
    public static int ComebackMsgTotalSendCount_Max = 0;

    public SocialLogInfo m_SocialLogInfo = new SocialLogInfo();

    private long m_lInvitibleTime;

    /// <summary>
    /// Only SocialUserAdd adds entries, called from LoadInfo; Logout and Unregister remove them.
    /// IsLogin depends on this map.
    /// </summary>
    private Dictionary<SocialType, SocialUserData> m_dicSocialUser = new Dictionary<SocialType, SocialUserData>();

    /// <summary>
    /// Set either by Awake of the first component or by the Instance getter.
    /// </summary>
    private static SocialExtension _instance = null;

    /// <summary>
    /// Returns null rather than throwing when the type has no entry, so callbacks can pass null to
    /// onResult for a non-member.
    /// </summary>
    private SocialUser GetSocialUserInfo(SocialType type)
    {
        if (false == m_dicSocialUser.ContainsKey(type))
        {
            return null;
        }
        else
        {
            return m_dicSocialUser[type].userInfo;
        }
    }

    public static bool IsKakao()
    {
        return SocialExtension.BASE_SOCIAL_TYPE == SocialType.Kakao;
    }

    /// <summary>
    /// For Kakao, both the SDK login and a stored entry are needed. Google and Facebook return
    /// false whatever the map holds. Any other type falls through to the map check alone.
    /// </summary>
    public bool IsLogin(SocialType type)
    {
        switch (type)
        {
            case SocialType.Kakao:
                if (Kakao3.IsLoggedIn() == false)
                {
                    return false;
                }
                break;

            case SocialType.Google:
                return false;

            case SocialType.Facebook:
                return false;
        }
        return m_dicSocialUser.ContainsKey(type);
    }

    /// <summary>
    /// When no Kakao entry exists, returns a fresh empty list, so adding to it changes nothing
    /// stored; otherwise returns the stored list itself, and changes made by callers persist.
    /// </summary>
    public List<SocialUser> InvitableFriends
    {
        get
        {
            if (m_dicSocialUser.ContainsKey(BASE_SOCIAL_TYPE) == false)
            {
                return new List<SocialUser>();
            }
            return m_dicSocialUser[BASE_SOCIAL_TYPE].m_invitableFriends;
        }
    }

    /// <summary>
    /// Same empty-list fallback as InvitableFriends.
    /// </summary>
    public List<SocialUser> InvitedAcceptFriends
    {
        get
        {
            if (m_dicSocialUser.ContainsKey(BASE_SOCIAL_TYPE) == false)
            {
                return new List<SocialUser>();
            }
            return m_dicSocialUser[BASE_SOCIAL_TYPE].invitedAcceptFriends;
        }
    }
    /// <summary>
    /// Same empty-list fallback as InvitableFriends.
    /// </summary>
    public List<SocialUser> IngameSocialFriends
    {
        get
        {
            if (m_dicSocialUser.ContainsKey(BASE_SOCIAL_TYPE) == false)
            {
                return new List<SocialUser>();
            }
            return m_dicSocialUser[BASE_SOCIAL_TYPE].ingameSocialFriends;
        }
    }

    /// <summary>
    /// Created on first access: attached to the main frame object when it is loaded, otherwise to a
    /// new GameObject; later accesses return the same component.
    /// </summary>
    public static SocialExtension Instance
    {
        get
        {
            if (_instance == null)
            {
                if (MBGlobal.Instance().IsMainFrameLoaded())
                {
                    _instance = MBGlobal.Instance().m_MainFrame.gameObject.AddComponent<SocialExtension>();
                }
                else
                {
                    GameObject go = new GameObject("SocialExtension");
                    _instance = go.AddComponent<SocialExtension>();
                }
            }
            return _instance;
        }
    }

    public void SetInvitibleTime(long time)
    {
        m_lInvitibleTime = time;
    }

    /// <summary>
    /// Keeps the first instance; a second component added later does not replace _instance.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    /// <summary>
    /// Overwrites any existing entry for the type, so a repeated LoadInfo replaces the profile and
    /// starts again with empty friend lists.
    /// </summary>
    private void SocialUserAdd(SocialType type, SocialUserData userData)
    {
        if (true == m_dicSocialUser.ContainsKey(type))
        {
            m_dicSocialUser[type] = userData;
        }
        else
        {
            m_dicSocialUser.Add(type, userData);
        }
    }

    /// <summary>
    /// The popup's single OK button runs action, which is how callers get their callback after an
    /// error. code must be numeric text, since Convert.ToInt32 here and int.Parse in
    /// GetKakaoErrorMessage throw FormatException otherwise.
    /// </summary>
    private void KakaoAlertErrorMessage(string code, string message, Action action)
    {
        int errorCode = Convert.ToInt32(code);
        string errorMessage = GetKakaoErrorMessage(code, message);

        MBBasicBtn1Popup popup1 = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.http_session_error_title, errorMessage, true);
        popup1.m_onBtn0 = action;
    }

    /// <summary>
    /// Works like KakaoAlertErrorMessage, but code 7202 gets its own text and sets
    /// MBUserInfo.Instance.m_is7202, which Init and Login reset to false before each attempt.
    /// </summary>
    private void KakaoAlertErrorMessageForTalkUser(string code, string message, Action action)
    {
        int errorCode = Convert.ToInt32(code);

        string errorMessage = string.Empty;
        if (int.Parse(code) == 7202)
        {
            errorMessage = MBText.sdk_error_7202;
            MBUserInfo.Instance.m_is7202 = true;
        }
        else
        {
            errorMessage = GetKakaoErrorMessage(code, message);
        }

        MBBasicBtn1Popup popup1 = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.http_session_error_title, errorMessage, true);
        popup1.m_onBtn0 = action;
    }


    /// <summary>
    /// Returns without a popup when strError is null, so action is not run in that case.
    /// </summary>
    private void FacebookAlertErrorMessage(string strError, Action action)
    {
        if (strError == null)
        {
            return;
        }
        Debug.LogError("-- FacebookAlertErrorMessage : " + strError);
        MBBasicBtn1Popup popup1 = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_facebook_error_title, MBText.popup_facebook_error_msg + "\n" + strError, 2, 34, false, false, false);
        popup1.m_onBtn0 = action;
    }

    /// <summary>
    /// If already logged in, reports the stored user synchronously. Otherwise Kakao's CheckLogin
    /// decides: on success LoadInfo stores the profile before onResult runs; on the not-a-member
    /// path onResult gets whatever entry exists, null if none; on failure onResult is not called.
    /// Facebook does nothing and does not call onResult.
    /// </summary>
    public void Init(SocialType socialType, System.Action<SocialUser> onResult)
    {
        if (IsLogin(socialType))
        {
            if (onResult != null)
            {
                onResult(GetSocialUserInfo(socialType));
            }
            return;
        }

        switch (socialType)
        {
            case SocialType.Kakao:
                {
                    // Cleared before each attempt so the flag reflects only this attempt's errors.
                    MBUserInfo.Instance.m_is7202 = false;

                    Kakao3.CheckLogin(() =>
                    {
                        Debug.DeviceLog("kakao3 SocialExtension Success\n");
                        s_isInit = true;
                        // 카카오앱으로 바로 갔다왔을 때
                        LoadInfo(SocialType.Kakao, () =>
                        {
                            onResult(GetSocialUserInfo(SocialType.Kakao));
                        });
                    }, () =>
                    {
                        // 비회원일 때
                        Debug.DeviceLog("kakao3 SocialExtension authorizedFail\n");
                        s_isInit = true;
                        onResult(GetSocialUserInfo(SocialType.Kakao));
                    }, () =>
                    {
                        Debug.DeviceLog("kakao3 SocialExtension Fail\n");
                    }
                    );
            }
                break;
            case SocialType.Facebook:
                break;
        }
    }

    /// <summary>
    /// On Kakao success, onResult waits for LoadInfo, while saving the last-login time and sending
    /// the Login event run after LoadInfo is started, without waiting on its callback. On failure,
    /// the popup's OK passes null to onResult. Facebook and Google do nothing.
    /// </summary>
    public void Login(bool isConnectSNS, SocialType type, Action<SocialUser> onResult)
    {
        switch (type)
        {
            case SocialType.Kakao:
                {
                    MBUserInfo.Instance.m_is7202 = false;

                    Kakao3.Login(isConnectSNS,
                        () =>
                    {
                        Debug.DeviceLog("Login 성공");
                        LoadInfo(SocialType.Kakao, () =>
                        {
                            Debug.DeviceLog("Login onResult");
                            onResult(GetSocialUserInfo(SocialType.Kakao));
                        });

                        // Unix time from MBUtil.ConvertDateToUnixTime_hh, stored as text under
                        // lastLoginTime.
                        long nowTime = MBUtil.ConvertDateToUnixTime_hh(DateTime.UtcNow);
                        LeaderBoardForKakao.SetInfo("lastLoginTime", nowTime.ToString());
                        Debug.Log(string.Format("lastLoginHour : {0} Date : {1}", nowTime, MBUtil.ConvertDateToUnixTime_hh(nowTime).ToString()));

                        SingularSDK.Event("Login");
                    },
                        (status, message) =>
                    {
                        KakaoAlertErrorMessageForTalkUser(status, message, () =>
                        {
                            onResult(null);
                        });
                    }
                    
                    );
                }
                break;
            case SocialType.Facebook:
                break;
            case SocialType.Google:
                break;
        }
    }

    /// <summary>
    /// On success, replaces the stored Kakao entry with a new SocialUserData for the local user,
    /// then calls onComplete. On error, no entry is added and onComplete runs only after the
    /// popup's OK, so IsLogin stays false if there was no entry before.
    /// </summary>
    private void LoadInfo(SocialType type, Action onComplete)
    {
        switch (type)
        {
            case SocialType.Kakao:
                Kakao3.LocalUser(() =>
                {
                    SocialUserAdd(type, new SocialUserData(SocialUser.CreateKakaoUser(KakaoLocalUser.Instance)));
                    onComplete();
                },
                    (status, message) =>
                {
                    KakaoAlertErrorMessage(status, message, onComplete);
                }
                );
                break;
            case SocialType.Facebook:
                break;
        }
    }

    /// <summary>
    /// For Kakao, first starts an online-check request on the main frame, then removes the entry
    /// only if the SDK logout succeeds; on failure the entry stays and onResult runs from the
    /// popup. Facebook just drops its entry and calls onResult.
    /// </summary>
    public void Logout(SocialType type, Action onResult)
    {
        switch (type)
        {
            case SocialType.Kakao:
                {
                    MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncClientOnlineCheck(0, null));

                    Kakao3.Logout
                    (
                        () =>
                        {
                            Debug.DeviceLog("Logout Success");

                            m_dicSocialUser.Remove(type);
                            onResult();
                        },
                        (status, message) =>
                        {
                            Debug.DeviceLog(string.Format("Logout Failed. {0},{1}", status, message));

                            KakaoAlertErrorMessage(status, message, onResult);
                        }
                    );
                }
                break;
            case SocialType.Facebook:
                {
                    m_dicSocialUser.Remove(type);

                    onResult();
                }
                break;
        }
    }

    /// <summary>
    /// Shows a waiting indicator that both callbacks pop. On success it removes the entry, clears
    /// the user's social link, restarts the game and resets two static flags; on failure state is
    /// left as it was.
    /// </summary>
    public void Unregister(SocialType type)
    {
        switch (type)
        {
            case SocialType.Kakao:
                MBGlobal.Instance().m_MainFrame.PushWaiting();
                Kakao3.Unregister
                (
                    () =>
                    {
                        Debug.DeviceLog("Unregister Success");

                        m_dicSocialUser.Remove(type);
                        MBUserInfo.Instance.SetSocialUser(null);
                        MBUtil.RestartGame();
                        MBMainFrame.s_bRestartKakaoLogin = true;
                        Kakao3.s_bOnceRegisterOnlinePushListerner = false;
                        MBGlobal.Instance().m_MainFrame.PopWaiting();
                    },
                    () =>
                    {
                        Debug.DeviceLog("Unregister Failed");
                        MBGlobal.Instance().m_MainFrame.PopWaiting();
                    }
                );
                break;
            case SocialType.Facebook:
                break;
        }
    }

    /// <summary>
    /// Does nothing and calls neither callback when Kakao is not logged in. The stored list is
    /// cleared first; then the complete and not_complete paths both append every non-null friend
    /// from KakaoFriends.Instance.friends, differing only in which callback runs. On error, the
    /// popup's OK runs complete, not not_complete.
    /// </summary>
    public void RequestInvitableFriends(bool bInit, System.Action complete,System.Action not_complete)
    {
        if (IsLogin(SocialType.Kakao))
        {
            m_dicSocialUser[SocialType.Kakao].m_invitableFriends.Clear();

            // Kakao friends
            Kakao3.InvitableFriends(bInit,
                () =>
                {
                    Debug.Log("KakaoFriends.Instance.friends: " + KakaoFriends.Instance.friends.Count + "\n");
                    foreach (KakaoFriends.Friend kakao_friend in KakaoFriends.Instance.friends)
                    {
                        SocialUser friendData = SocialUser.CreateKakaoFriend(kakao_friend);
                        if (friendData != null)
                        {
                            m_dicSocialUser[SocialType.Kakao].m_invitableFriends.Add(friendData);
                        }
                    }
                    complete();
                },
                ()=>
                {
                    Debug.Log("KakaoFriends.Instance.friends: " + KakaoFriends.Instance.friends.Count + "\n");
                    foreach (KakaoFriends.Friend kakao_friend in KakaoFriends.Instance.friends)
                    {
                        SocialUser friendData = SocialUser.CreateKakaoFriend(kakao_friend);
                        if (friendData != null)
                        {
                            m_dicSocialUser[SocialType.Kakao].m_invitableFriends.Add(friendData);
                        }
                    }
                    not_complete();
                },
                (status, message) =>
                {
                    KakaoAlertErrorMessage(status, message, complete);
                }
            );
        }
    }

    /// <summary>
    /// Clears both the invitable and in-game lists, then refills only the in-game list from
    /// KakaoFriends.Instance.appFriends, so after this call the invitable list stays empty until
    /// RequestInvitableFriends runs again. The Facebook branch only clears lists and does not call
    /// onResult.
    /// </summary>
    public void RequestFriends(Action onResult)
    {
        if (IsLogin(SocialType.Kakao))
        {
            m_dicSocialUser[SocialType.Kakao].m_invitableFriends.Clear();
            m_dicSocialUser[SocialType.Kakao].ingameSocialFriends.Clear();

            Kakao3.Friends
            (
                () =>
                {
                    Debug.Log("KakaoFriends.Instance.appFriends: " + KakaoFriends.Instance.appFriends.Count + "\n");
                    foreach (KakaoFriends.Friend kakao_friend in KakaoFriends.Instance.appFriends)
                    {
                        SocialUser friendData = SocialUser.CreateKakaoFriend(kakao_friend);
                        if (friendData != null)
                        {
                            m_dicSocialUser[SocialType.Kakao].ingameSocialFriends.Add(friendData);
                        }
                    }
                    onResult();
                },
                (status, message) =>
                {
                    KakaoAlertErrorMessageForTalkUser(status, message, onResult);
                }
            );
        }
        else if (IsLogin(SocialType.Facebook))
        {
            m_dicSocialUser[SocialType.Facebook].m_invitableFriends.Clear();
            m_dicSocialUser[SocialType.Facebook].ingameSocialFriends.Clear();
        }
    }

    /// <summary>
    /// Wraps a single user in an MBFriendInfo list so both overloads share one send path.
    /// </summary>
    public void SendInviteMessage(SocialUser reciver, string strMessage, Action<bool, bool> onResult)
    {
        List<MBFriendInfo> recivers = new List<MBFriendInfo>();

        MBFriendInfo info = new MBFriendInfo();
        info.SetSocialUser(reciver);

        recivers.Add(info);

        SendInviteMessage(recivers, strMessage, onResult);
    }

    /// <summary>
    /// For Kakao with sending enabled, each non-null receiver goes to Kakao3.SendInvite with no
    /// callback, and onResult is not called on that path. With
    /// MBBuildSetting.IS_DoNotSendSNSMessage set, nothing is sent: each receiver's UserID is
    /// overwritten with MBUtil.StringToTempNumber of its nickname, and onResult gets (true, false).
    /// </summary>
    public void SendInviteMessage(List<MBFriendInfo> recivers, string strMessage, Action<bool, bool> onResult)
    {
        if (s_fakeinvite)
        {
            if (onResult != null)
            {
                onResult(true, false);
            }
            return;
        }

        if (IsLogin(SocialType.Kakao))
        {
            if (MBBuildSetting.IS_DoNotSendSNSMessage == false)
            {
                string[] messageBlockedFriendUserIds = new string[recivers.Count];
                for (int i = 0; i < recivers.Count; i++)
                {
                    if (recivers[i] == null || recivers[i].socialInfo == null)
                        continue;

                    Kakao3.SendInvite(recivers[i].socialInfo, null);
                }
            }
            else
            {
                for (int i = 0; i < recivers.Count; i++)
                {
                    recivers[i].socialInfo.UserID = MBUtil.StringToTempNumber(recivers[i].socialInfo.NickName).ToString();
                }
                onResult(true, false);
            }
        }
        else if (IsLogin(SocialType.Facebook))
        {
            if (MBBuildSetting.IS_DoNotSendSNSMessage)
            {
                for (int i = 0; i < recivers.Count; i++)
                {
                    recivers[i].socialInfo.UserID = MBUtil.StringToTempNumber(recivers[i].socialInfo.NickName).ToString();
                }
                onResult(true, false);
            }
        }
    }

    /// <summary>
    /// Sends a link message to reciver.UserID only when Kakao is logged in; otherwise returns
    /// without calling onResult. Results come back as (true, null, null) or (false, the fixed fail
    /// title text, the mapped Kakao error text).
    /// </summary>
    public void SendKakaoMessage(SocialUser reciver, string messageID, string ImagePath, string executeURL, string popupTitle, Dictionary<string, string> dicMeta, Action<bool, string, string> onResult)
    {
        if (IsLogin(SocialType.Kakao))
        {
            // The default nickname goes in first, so any "nickname" in dicMeta overwrites it; for
            // example, dicMeta {nickname: X, score: 5} yields {nickname: X, score: 5}, and a null
            // dicMeta yields only the default.
            Dictionary<string, string> metaData = new Dictionary<string, string>();
            metaData.Add("nickname", "A Good Friend");
            if (dicMeta != null)
            {
                foreach (KeyValuePair<string, string> item in dicMeta)
                {
                    metaData[item.Key] = item.Value;
                }
            }

            KakaoNativeExtension.Instance.SendLinkMessage
                (
                    messageID,
                    reciver.UserID,
                    ImagePath,
                    executeURL,
                    metaData,
                    () =>
                    {
                        if (onResult != null)
                        {
                            onResult(true, null, null);
                        }
                    },
                    (status, errorMessage) =>
                    {
                        if (onResult != null)
                        {
                            onResult(false, MBText.errortype_sns_fail_message, GetKakaoErrorMessage(status, errorMessage));
                        }
                    }
                );
        }
    }

    public void SendFacebookMessage(List<SocialUser> recivers, string message, string popupTitle, Action<bool> onResult)
    {
        if (recivers == null)
        {
            return;
        }

        if (IsLogin(SocialType.Facebook))
        {
            string[] recivers_id = new string[recivers.Count];
            for (int i = 0; i < recivers.Count; i++)
            {
                recivers_id[i] = recivers[i].UserID;
            }
        }
    }

    /// <summary>
    /// Maps six known codes to their own texts and every other code to the unknown-error text,
    /// always appending the code in parentheses on a new line; for example, "2001" gives the server
    /// timeout text, a newline, then "(2001)".
    /// </summary>
    string GetKakaoErrorMessage(string code, string message)
    {
        switch (int.Parse(code))
        {
            case 1001:
                return string.Format("{0}\n({1})", MBText.network_failure, code);
            case 2001:
                return string.Format("{0}\n({1})", MBText.server_timeout, code);
            case 2002:
                return string.Format("{0}\n({1})", MBText.server_exception, code);
            case 2004:
                return string.Format("{0}\n({1})", MBText.connection_failed, code);
            case 3000:
                return string.Format("{0}\n({1})", MBText.initialization_failed, code);
            case 4010:
                return string.Format("{0}\n({1})", MBText.idp_auth_failure, code);
            default:
                return string.Format("{0}\n({1})", MBText.unknown_error, code);
        }
    }

    /// <summary>
    /// Pushes the tokens into the native extension's cache and only logs whether that cache then
    /// reports a valid token.
    /// </summary>
    void Kakao_onTokens(string accessToken, string refreshToken)
    {
        KakaoNativeExtension.Instance.updateTokenCache(accessToken, refreshToken);
        if (KakaoNativeExtension.Instance.hasValidTokenCache())
        {
            Debug.Log("hasValidTokenCache");
        }
        else
        {
            Debug.Log("no ValidTokenCache!!!");
        }
    }

    private static System.Action chs;
    private static System.Action cht;

    /// <summary>
    /// Requests the social log when bInit is set, the log info is null, or m_lExpireTime is earlier
    /// than now; otherwise onResult runs at once. On the request path, onResult runs from the
    /// response handler whatever the response holds. With m_lExpireTime at its default 0, the first
    /// check makes the request.
    /// </summary>
    public void CheckSocialLog(Action onResult, bool bInit = false)
    {
        if (bInit || (m_SocialLogInfo == null || m_SocialLogInfo.m_lExpireTime < MBUtil.UnixTimeNow()))
        {
            StartCoroutine(MBNetworkHTTP.Instance().RequestSNSSocialLog
                (
                    new NetResponse
                        (
                            delegate(NetResponse response)
                            {
                                onResult();
                            }
                        )
                )
            );
        }
        else
        {
            onResult();
        }
    }

    /// <summary>
    /// When Kakao3.IS_SNS_CONNECT is true, each invitable friend goes into one of four groups, and
    /// the result is recommended friends, then other invitable friends, then already-invited
    /// friends, then message-blocked friends, with the last three sorted by name. Otherwise the
    /// result is the invitable list minus expired uuids, in stored order.
    /// </summary>
    public List<SocialUser> GetInvitableFriends(SocialUser exceptFriend = null)
    {
        List<SocialUser> invitableFriends = new List<SocialUser>();

        if (Kakao3.IS_SNS_CONNECT == true)
        {
            InvitableRecommendFriendsBuff.Clear();
            InvitableFriendsBuff.Clear();
            InvitedFriendsBuff.Clear();
            MessageBlockedFriends.Clear();

            foreach (SocialUser item in InvitableFriends)
            {
                // Cleared for every friend on each call; only a profile from
                // KakaoFriends.Instance.GetInvitableFriend with isRecommended set puts the friend
                // in the recommended group.
                item.isRecommendFriend = false;

                // Expired uuids take priority: such a friend is marked invited and goes to the
                // invited group even if messages are blocked or the profile is recommended.
                if (m_SocialLogInfo.m_listExpireUID.Contains(item.kUuid) == true)
                {
                    item.isInvitedFriend = true;
                    InvitedFriendsBuff.Add(item);
                    Debug.Log(string.Format("GetInvitableFriends - InvitedFriendsBuff.Add(), {0}, name:{1}, kserviceid:{2}"
                        , InvitableFriendsBuff.Count.ToString(), item.NickName, item.kserviceUserId));

                    continue;
                }

                if (item.isAllowedMessage == true)
                {
                    Kakaogame.SDK.KGKakaoProfile friendInfo = KakaoFriends.Instance.GetInvitableFriend(item);

                    if (friendInfo != null)
                    {
                        if (friendInfo.isRecommended == true)
                        {
                            InvitableRecommendFriendsBuff.Add(item);

                            Debug.Log(string.Format("GetInvitableFriends - InvitableRecommendFriendsBuff.Add(), {0}, name:{1}, kserviceid:{2}"
                        , InvitableRecommendFriendsBuff.Count.ToString(), item.NickName, item.kserviceUserId));
                        }
                        else
                        {
                            InvitableFriendsBuff.Add(item);

                            Debug.Log(string.Format("GetInvitableFriends - InvitableFriendsBuff.Add(), {0}, name:{1}, kserviceid:{2}"
                        , InvitableFriendsBuff.Count.ToString(), item.NickName, item.kserviceUserId));
                        }
                    }
                    else if (item.isRecommendFriend == true)
                    {
                        InvitableRecommendFriendsBuff.Add(item);

                        Debug.Log(string.Format("GetInvitableFriends - InvitableRecommendFriendsBuff.Add(), {0}, name:{1}, kserviceid:{2}"
                        , InvitableRecommendFriendsBuff.Count.ToString(), item.NickName, item.kserviceUserId));
                        continue;
                    }
                    else
                    {
                        InvitableFriendsBuff.Add(item);

                        Debug.Log(string.Format("GetInvitableFriends - InvitableFriendsBuff.Add(), {0}, name:{1}, kserviceid:{2}"
                        , InvitableFriendsBuff.Count.ToString(), item.NickName, item.kserviceUserId));
                    }
                }
                else
                {
                    MessageBlockedFriends.Add(item);

                    Debug.Log(string.Format("GetInvitableFriends - MessageBlockedFriends.Add(), {0}, name:{1}"
                        , MessageBlockedFriends.Count.ToString(), item.NickName));
                }
            }
            // Recommended friends are added first and unsorted, in the order they appear in
            // InvitableFriends.
            foreach (var item in InvitableRecommendFriendsBuff)
            {
                invitableFriends.Add(item);

                Debug.Log(string.Format("GetInvitableFriends - invitableFriends.Add(InvitableRecommendFriendsBuff), {0}, name:{1}"
                        , InvitableRecommendFriendsBuff.Count.ToString(), item.NickName));
            }

            // Each group is read back from the shared MBUtil.s_listSocialUserBuffer right after
            // its own Sort_Name call, not from the group list itself, so keep each sort directly
            // before its loop.
            MBUtil.Sort_Name(InvitableFriendsBuff);
            foreach (var item in MBUtil.s_listSocialUserBuffer)
            {
                invitableFriends.Add(item);

                Debug.Log(string.Format("GetInvitableFriends - invitableFriends.Add(InvitableFriendsBuff), {0}, name:{1}"
                        , InvitableFriendsBuff.Count.ToString(), item.NickName));
            }

            MBUtil.Sort_Name(InvitedFriendsBuff);
            foreach (var item in MBUtil.s_listSocialUserBuffer)
            {
                invitableFriends.Add(item);

                Debug.Log(string.Format("GetInvitableFriends - invitableFriends.Add(InvitedFriendsBuff), {0}, name:{1}"
                        , InvitedFriendsBuff.Count.ToString(), item.NickName));
            }

            MBUtil.Sort_Name(MessageBlockedFriends);
            foreach (var item in MBUtil.s_listSocialUserBuffer)
            {
                invitableFriends.Add(item);

                Debug.Log(string.Format("GetInvitableFriends - invitableFriends.Add(MessageBlockedFriends), {0}, name:{1}"
                        , MessageBlockedFriends.Count.ToString(), item.NickName));
            }
        }
        else
        {
            // Without the connect flag, no grouping, sorting or flag changes happen, and the
            // static buffers keep their previous contents.
            foreach (var item in InvitableFriends)
            {
                if (m_SocialLogInfo.m_listExpireUID.Contains(item.kUuid) == true)
                {
                    continue;
                }
                else
                {
                    invitableFriends.Add(item);
                }
            }
        }

        return invitableFriends;
    }

    /// <summary>
    /// Shows the Kakao login button and hides the Facebook one under socialLayer; a missing button
    /// is skipped.
    /// </summary>
    public static void SetLoginBT(GameObject socialLayer)
    {
        GameObject btnKakaoLogin = MBUtil.GetChildByName(socialLayer, "btnKakaoLogin");
        GameObject btnFacebookLogin = MBUtil.GetChildByName(socialLayer, "btnFacebookLogin");

        if (btnKakaoLogin != null)
        {
            btnKakaoLogin.SetActive(true);
        }

        if (btnFacebookLogin != null)
        {
            btnFacebookLogin.SetActive(false);
        }
    }

    /// <summary>
    /// Same pattern for the logout buttons: Kakao shown, Facebook hidden, missing ones skipped.
    /// </summary>
    public static void SetLogoutBT(GameObject socialLayer)
    {
        GameObject btnKakaoLogout = MBUtil.GetChildByName(socialLayer, "btnKakaoLogout");
        GameObject btnFacebookLogout = MBUtil.GetChildByName(socialLayer, "btnFacebookLogout");

        if (btnKakaoLogout != null)
        {
            btnKakaoLogout.SetActive(true);
        }

        if (btnFacebookLogout != null)
        {
            btnFacebookLogout.SetActive(false);
        }
    }

    /// <summary>
    /// Empties all three Kakao lists but keeps the profile entry, so IsLogin is unchanged; does
    /// nothing if Kakao is not logged in.
    /// </summary>
    public void ClearAllFriendsData()
    {
        if ( IsLogin( SocialType.Kakao ) )
        {
            m_dicSocialUser[SocialType.Kakao].m_invitableFriends.Clear();
            m_dicSocialUser[SocialType.Kakao].ingameSocialFriends.Clear();
            m_dicSocialUser[SocialType.Kakao].invitedAcceptFriends.Clear();
        }

    }
}

/// <summary>
/// Data for one social account or friend; string fields default to empty rather than null, and
/// kUuid is the key GetInvitableFriends matches against the expire list.
/// </summary>
public class SocialUser
{
    public SocialType socialType;
    public bool isRecommendFriend;
    public bool isInvitedFriend;

    public string UserID = string.Empty;
    public string InviteToken = string.Empty;
    public string NickName = string.Empty;
    public string ImageURL = string.Empty;
    public bool isAllowedMessage = true;

    public string kUuid = string.Empty;
    public string kserviceUserId = string.Empty;
    public string kAccessToken = string.Empty;
    public string NzPlayerId = string.Empty;

    /// <summary>
    /// isInvitedFriend always starts false, and GetInvitableFriends sets it later; the optional
    /// string parameters default to empty strings, matching the field defaults.
    /// </summary>
    public SocialUser(SocialType type, string id, string nickName, string imageUrl, bool allowedMessage, bool recommendFriend = false, string uuid = "", string serviceUserid = "", string accessToken = "", string playerId = "")
    {
        socialType = type;
        UserID = id;
        NickName = nickName;
        ImageURL = imageUrl;
        isAllowedMessage = allowedMessage;

        kUuid = uuid;
        kserviceUserId = serviceUserid;
        kAccessToken = accessToken;
        NzPlayerId = playerId;

        isRecommendFriend = recommendFriend;
        isInvitedFriend = false;

    }

    // for Kakao
    public SocialUser(Kakaogame.SDK.KGPlayer player)
    {
        // A profile of another type throws InvalidCastException here; serviceUserId is stored as
        // text.
        Kakaogame.SDK.KGKakaoProfile kakaoProfile = (Kakaogame.SDK.KGKakaoProfile)player.idpProfile;
        socialType = SocialType.Kakao;
        UserID = kakaoProfile.idpUserId;
        NickName = kakaoProfile.nickname;
        ImageURL = kakaoProfile.thumbnailImageUrl;
        isAllowedMessage = kakaoProfile.isAllowedMessage;
        kUuid = kakaoProfile.uuid;
        kserviceUserId = kakaoProfile.serviceUserId.ToString();
        kAccessToken = kakaoProfile.idpAccessToken;
        NzPlayerId = player.playerId;
        isRecommendFriend = kakaoProfile.isRecommended;
        isInvitedFriend = false;

        Debug.Log(string.Format("SocialUser(2), socialType:{0}, UserID:{1}, NickName:{2}, ImageURL:{3}, isAllowedMessage:{4}, kUuid:{5}, kserviceUserId:{6}, NzPlayerId:{7}, isRecommendFriend:{8}"
            , socialType, UserID, NickName, ImageURL, isAllowedMessage, kUuid, kserviceUserId, NzPlayerId, isRecommendFriend.ToString()));
    }

    // for kakao
    public static SocialUser CreateKakaoFriend(KakaoFriends.Friend kakaoUser)
    {
        // Returns null for a null friend, and callers skip nulls; the allowed-message flag is the
        // inverse of the friend's messageBlocked, and recommended starts false.
        SocialUser user = null;
        if (kakaoUser != null)
        {
            user = new SocialUser(SocialType.Kakao, kakaoUser.userid, kakaoUser.nickname, kakaoUser.profileImageUrl, !kakaoUser.messageBlocked, false
                , kakaoUser.kUuid, kakaoUser.kserviceUserId, kakaoUser.kAccessToken, kakaoUser.NzPlayerId);
        }

        return user;
    }
    /// <summary>
    /// Returns null for a null local user; LoadInfo stores the result as the account's userInfo.
    /// </summary>
    public static SocialUser CreateKakaoUser(KakaoLocalUser kakaoUser)
    {
        SocialUser user = null;
        if (kakaoUser != null)
        {
            user = new SocialUser(SocialType.Kakao, kakaoUser.userId, kakaoUser.nickName, kakaoUser.profileImageUrl, kakaoUser.messageBlocked, false
                , kakaoUser.uuid, kakaoUser.serviceUserId, kakaoUser.zinnyAccessToken, kakaoUser.nzPlayerId);
        }

        return user;
    }

    /// <summary>
    /// Writes each field to the device log on its own line, printing kAccessToken as *** when it is
    /// set and as empty otherwise.
    /// </summary>
    public void ToString()
    {
        Debug.DeviceLog("=========================SocialUser=========================\n");
        Debug.DeviceLog("UserID: " + UserID + "\n");
        Debug.DeviceLog("InviteToken: " + InviteToken + "\n");
        Debug.DeviceLog("NickName: " + NickName + "\n");
        Debug.DeviceLog("ImageURL: " + ImageURL + "\n");
        Debug.DeviceLog("isAllowedMessage: " + isAllowedMessage + "\n");
        Debug.DeviceLog("kUuid: " + kUuid + "\n");
        Debug.DeviceLog("kserviceUserId: " + kserviceUserId + "\n");
        Debug.DeviceLog("kAccessToken: " + (string.IsNullOrEmpty(kAccessToken) ? string.Empty : "***") + "\n");
        Debug.DeviceLog("NzPlayerId: " + NzPlayerId + "\n");
        Debug.DeviceLog("=============================================================\n");
    }
}
