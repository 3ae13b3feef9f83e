/*
 * Sends game API requests to the web server as JSON over HTTP POST and turns each reply into a
 * NetResponse, showing error popups and retrying where the error allows it. Each RequestFunc
 * coroutine builds a body with WriteRequestHeder, which writes the shared header fields and opens
 * reqdata. It then yields on NetCall and, on success, copies fields from retdata into the user,
 * build and setting singletons. NetCall loops until the request succeeds or a popup or ignore rule
 * ends it, and on success passes retdata to ParseAchievementTicker. The flags isSessionExpired and
 * isVersionExpired link NetCall to Update: a version error makes Update run VersionCheck once,
 * while an expired session stalls every later NetCall and that re-check. Coroutines run on this
 * component, reached through Instance().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/**
 * @class MBNetworkHTTP
 * @brief HTTP 서버 통신
 */

public partial class MBNetworkHTTP : MonoBehaviour
{
    /// <summary>
    /// Set from Time.realtimeSinceStartup, which keeps counting while the game is paused or
    /// time-scaled, each time NetCall starts and each time Update launches a version re-check.
    /// </summary>
    private float m_netCallTime;
    /// <summary>
    /// Set by NetCall on a SESSION_EXPIRE error; while true, NetCall waits before sending anything
    /// and Update defers the pending version re-check.
    /// </summary>
    private bool isSessionExpired;
    /// <summary>
    /// Set by NetCall on a VERSION_CHECK error and consumed by Update, which clears it right after
    /// calling VersionCheck so that one error triggers one check.
    /// </summary>
    private bool isVersionExpired;
    /// <summary>
    /// Counts request headers written per api name: the first write of a name stores 1 and each
    /// later one adds 1, so three FuncGetUID requests leave FuncGetUID mapped to 3.
    /// </summary>
    public Dictionary<string, int> dicRequestFunc = new Dictionary<string, int>();
    /// <summary>
    /// Last HTTP error popup pushed by NetCall, kept so a new HTTP error can close the earlier one
    /// while it is still active instead of stacking them.
    /// </summary>
    private MBPopupLayer m_networkErrorPopup;

    /// <summary>
    /// Returns the shared instance, creating it lazily: when the main frame is loaded the component
    /// is attached to its GameObject, otherwise to a new GameObject named MBNetworkHTTP. The
    /// request coroutines run on that host, so they stop if it is destroyed.
    /// </summary>
    public static MBNetworkHTTP Instance()
    {
        if (_instance == null)
        {
            if (MBGlobal.Instance().IsMainFrameLoaded())
            {
                _instance = MBGlobal.Instance().m_MainFrame.gameObject.AddComponent<MBNetworkHTTP>();
            }
            else
            {
                GameObject obj = new GameObject("MBNetworkHTTP");
                _instance = obj.AddComponent<MBNetworkHTTP>();
            }
        }

        return _instance;
    }

    /// <summary>
    /// Registers a component added by other means as the shared instance, but only when none exists
    /// yet, so an earlier instance stays in place.
    /// </summary>
    [HideInInspector]
    private void Awake()
    {
        if (_instance == null)
            _instance = this;
    }

    public void StartVersionAndInspectionCheck()
    {
    }

    public void StopVersionAndInspectionCheck()
    {

    }

    /// <summary>
    /// Runs the version re-check flagged by NetCall on a later frame; while the session is expired
    /// the flag is left set and the check is deferred frame after frame.
    /// </summary>
    void Update()
    {
        if (isVersionExpired)
        {
            if (isSessionExpired)
                return;
            
            m_netCallTime = Time.realtimeSinceStartup;
            VersionCheck();
            // Cleared after VersionCheck has started its coroutine, so a VERSION_CHECK error from
            // that new request can set it again and schedule another check.
            isVersionExpired = false;
        }
    }

    /// <summary>
    /// Asks the server for the latest version and reports through onResult: false only when a
    /// successful reply marks the update as FORCED and the user confirms the popup, true in every
    /// other case, including a failed request.
    /// </summary>
    public void VersionCheck(Action<bool> onResult = null)
    {
        var version = new VersionResponse();
        version.onDone = (NetResponse result) =>
        {
            // Both conditions must hold; a failed reply falls through to the else branch and is
            // reported as true.
            if (version.isSuccess() && version.m_eNoticeType == MB_NOTICE_TYPE.FORCED)
            {
                var popup = MBUIStateManager.Instance.PushPopupBasic1Btn(MBText.http_update_title,
                    string.Format(MBText.http_forced_update, version.m_latest_version), MBText.button_Confirm,
                    PopupManeger.PopupLayerOrder.LAYER1, MBUISoundManager.FXSoundName.alert_open);

                popup.m_onBtn0 = delegate
                {
                    // The callback runs before the download link is opened and Application.Quit is
                    // requested, so the caller gets false while the app is still running.
                    if (onResult != null)
                    {
                        onResult(false);
                    }

                    Application.OpenURL(version.m_downloadLink);
                    Application.Quit();
                    Debug.LogError("APP_QUIT");
                };
            }
            else
            {
                if (onResult != null)
                {
                    onResult(true);
                }
            }
        };

        StartCoroutine(RequestFuncAppVersionCheck(version));
    }

    /// <summary>
    /// Writes the fields every request shares and leaves the writer ready for the request body:
    /// callers open the outer object, call this, then write reqdata as an object and close both
    /// objects, giving api, apiver, uid, sessionkey, ver, os and then reqdata holding the body.
    /// </summary>
    public void WriteRequestHeder(JsonWriterWrapper writer, string strRequestFunc)
    {
        // Stored globally so NetCall's timeout and error logs can name the request; it holds the
        // most recently written header, which is not the request being sent if several bodies are
        // built before sending.
        MBGlobal.Instance().strErrorWebPacketName = strRequestFunc;

        // Both paths add a missing name with count 1; the Count check only skips the key lookup on
        // an empty dictionary.
        if (dicRequestFunc.Count > 0)
        {
            if (dicRequestFunc.ContainsKey(strRequestFunc))
            {
                int count = dicRequestFunc[strRequestFunc];
                dicRequestFunc[strRequestFunc] = count + 1;
            }
            else
            {
                dicRequestFunc.Add(strRequestFunc, 1);
            }
        }
        else
        {
            dicRequestFunc.Add(strRequestFunc, 1);
        }

        writer.WritePair("api", strRequestFunc);
        writer.WritePair("apiver", MBBuildSetting.c_WEBAPIVer);
        // uid and sessionkey come from MBUserInfo, which FuncGetUID and FuncSNSLogin fill on
        // success, so a request built before login sends whatever values are stored at that
        // moment.
        writer.WritePair("uid", MBUserInfo.Instance.strUID);
        writer.WritePair("sessionkey", MBUserInfo.Instance.strSessionKey);
        writer.WritePair("ver", MBBuildSetting.GAME_VERSION);
        writer.WritePair("os", MBUserInfo.Instance.strPlatform);
        writer.WritePropertyName("reqdata");
    }

    /// <summary>
    /// Posts bytedata and fills result in place, repeating attempts until the request is done;
    /// callers read result after yielding on this coroutine. isAsync skips the waiting overlay, and
    /// isPopupSkip ends the call on any failure without a popup.
    /// </summary>
    public IEnumerator NetCall(byte[] bytedata, NetResponse result, bool isAsync = false, bool isPopupSkip = false, bool bRetry = false)
    {
        if (MBBuildSetting.IS_DEBUG_MODE)
        {
            Debug.Log("HTTP POST >> " + MBUtil.ByteArrayToStr(bytedata));
        }

        m_netCallTime = Time.realtimeSinceStartup;

        // After a SESSION_EXPIRE error every new call parks here, checking the flag only once per
        // hour of scaled game time.
        while (isSessionExpired)
        {
            yield return new WaitForSeconds(3600.0f);

        }

        bool isDone = false;
 

        while (!isDone)
        {
            // Each attempt pushes the waiting overlay for synchronous calls, and both ways out of
            // an attempt (the timeout branch and the normal path) pop it once, keeping pushes and
            // pops balanced.
            if (!isAsync)
                MBGlobal.Instance().m_MainFrame.PushWaiting();
            
            // Passing a byte array as post data makes WWW send a POST to the server URL.
            var www = new WWW(Kakao3.SERVER_URL, bytedata);

            // A null body is only recorded in the file log; the request object has already been
            // created and the attempt continues.
            if (bytedata == null)
            {
                MBLogFileManager.Instance().SetAddFileList("Web Error", MBGlobal.Instance().strErrorWebPacketName);
            }

            long WebStartTime = DateTime.Now.Ticks;
            bool bTimeOut = false;
 
            // Polls once per frame until the download finishes, WWW reports an error, or the
            // timeout passes.
            while (!www.isDone && www.error == null && !bTimeOut)
            {
                // DateTime ticks are 100 ns, so the limit of HTTP_PACKEY_DELAY * 10,000,000 ticks
                // is that many seconds of wall-clock time; a value of 10 gives 100,000,000 ticks,
                // or 10 s.
                if (DateTime.Now.Ticks - WebStartTime > (MBConst.HTTP_PACKEY_DELAY * 10000000L))
                    bTimeOut = true;

                yield return null;
            }


            // On timeout the attempt is abandoned: after the user confirms the popup and the file
            // log is saved, a nested NetCall repeats the whole request with the same result
            // object, and because isDone is already true this loop exits once the nested call
            // returns, so its outcome becomes this call's outcome.
            if (bTimeOut)
            {
                MBLogFileManager.Instance().SetAddFileList("TimeOut", MBGlobal.Instance().strErrorWebPacketName);
                Debug.LogError("HTTP Time Out");
                www.Dispose();

                if (!isAsync)
                    MBGlobal.Instance().m_MainFrame.PopWaiting();

                isDone = true;
                bTimeOut = false;

                string errorDelayText = MBText.http_error_Instability;

                var popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.http_session_error_title + "(2)", errorDelayText, true);
                bool bClickPopup = false;
                popup.m_onBtn0 = () =>
                {
                    MBLogFileManager.Instance().SaveList();
                    bClickPopup = true;
                };

                while (!bClickPopup)
                {
                    yield return null;
                }
                yield return StartCoroutine(NetCall(bytedata, result, isAsync, isPopupSkip, true));
                continue;
            }

            string HeaderCode = string.Empty;
            FM_WWW_ERRORTYPE wwwErrorType = FM_WWW_ERRORTYPE.NULL;

            // A status header looks like HTTP/1.1 200 OK, so the second space-separated token,
            // 200, becomes HeaderCode; with no status header HeaderCode stays empty and the reply
            // is handled as a non-200 error below.
            if (www.responseHeaders.Count > 0)
            {
                foreach (var item in www.responseHeaders)
                {
                    Debug.Log(item.Value + "=" + item.Key);

                    if (item.Key.ToLower().Equals("status"))
                    {
                        var stockValue = item.Value.Split(' ');
                        HeaderCode = stockValue[1];
                    }
                }
            }

            // A reply with no headers at all is classified as NOHEADERERROR, which the HTTP_ERROR
            // popup below treats like a WWW error.
            if (www.responseHeaders.Count == 0)
            {
                wwwErrorType = FM_WWW_ERRORTYPE.NOHEADERERROR;
            }

            if (MBBuildSetting.IS_DEBUG_MODE)
            {
                // Long bodies are cut to their first 10000 characters so a single log line stays
                // bounded.
                if (www.text.Length < 10000)
                {

                    Debug.Log("HTTP response << " + www.text);
                }
                else
                {
                    Debug.Log("www.text.Length:" + www.text.Length);
                    Debug.Log("HTTP response(Too long) << " + www.text.Substring(0, 10000));
                }
            }

            // Every transport or format failure below writes the same marker, retcode -100 with
            // api HTTP and the WWW error text, and they differ only in wwwErrorType, which selects
            // the popup caption later.
            if (wwwErrorType == FM_WWW_ERRORTYPE.NOHEADERERROR)
            {
                result.retcode = -100;
                result.api = "HTTP";
                result.retmsg = www.error;
                result.retdata = null;

            }
            else if (HeaderCode != "200")
            {
                wwwErrorType = FM_WWW_ERRORTYPE.CONTENTSERROR;
                result.retcode = -100;
                result.api = "HTTP";
                result.retmsg = www.error;
                result.retdata = null;
            }
            else if ((www.error == null))
            {
                // A 200 reply without a WWW error resets the reconnect counter before parsing, so
                // only failures since the last such reply count toward the caption switch below.
                result.ReconnectCnt = 0;

                JSONNode root = JSON.Parse(www.text);

                if (root != null)
                {
                    result.retcode = root["retcode"].AsInt;
                    result.api = (string)root["api"];
                    result.uid = (string)root["uid"];
                    result.retmsg = (string)root["retmsg"];
                    result.retdata = root["retdata"].AsObject;
                }

                // A body that is not JSON, or that lacks api, uid or retmsg, is turned into the
                // -100 marker even when retcode parsed.
                if ((result.api == null) || (result.uid == null) || (result.retmsg == null) || (root == null))
                {
                    wwwErrorType = FM_WWW_ERRORTYPE.CONTENTSERROR;
                    result.retcode = -100;
                    result.api = "HTTP";
                    result.retmsg = www.error;
                    result.retdata = null;
                }
            }
            else
            {
                wwwErrorType = FM_WWW_ERRORTYPE.WWWERROR;
                result.retcode = -100;
                result.api = "HTTP";
                result.retmsg = www.error;
                result.retdata = null;
            }

            if (!isAsync)
                MBGlobal.Instance().m_MainFrame.PopWaiting();
            

            // Success ends the loop; a failure logs details and then either ends the call,
            // retries, or waits on a popup.
            if (result.isSuccess())
            {
                isDone = true;
            }
            else
            {
                Debug.Log("-========================= HTTP ERROR ======================================");
                Debug.Log("Error HTTP POST >> " + MBGlobal.Instance().strErrorWebPacketName);
                if (result.errorCode() == MB_NETWORK_HTTP_ERROR.HTTP_ERROR)
                {
                    string ErrorCode = www.error;
                    Debug.Log("ErrorCode : " + ErrorCode + "  WebServerUrl : " + MBBuildSetting.c_WebServerUrl);
                }
                else
                {
                    Debug.Log(result.errorCode() + " : " + result.retmsg + "  WebServerUrl : " + MBBuildSetting.c_WebServerUrl);
                }
                Debug.Log("-===========================================================================");

                Debug.LogError(result.errorCode() + " : " + result.retmsg);
                Debug.DeviceLog(result.errorCode() + " : " + result.retmsg);

                // isPopupDone gates the wait at the bottom of this attempt, while isDone decides
                // whether another attempt follows; a button that sets only isPopupDone makes the
                // loop send the same bytedata again.
                bool isPopupDone = false;

                // Retcodes the caller listed in ignoreRetcodes end the call quietly, leaving the
                // failed result for the caller to inspect.
                if (result.ignoreRetcodes != null)
                {
                    foreach (int retcode in result.ignoreRetcodes)
                    {
                        if (result.retcode == retcode)
                        {
                            isDone = true;
                            isPopupDone = true;
                            break;
                        }
                    }
                }

                if (isPopupSkip)
                {
                    isDone = true;
                    isPopupDone = true;
                }

                if (!isPopupDone)
                {
                    switch (result.errorCode())
                    {
                        case MB_NETWORK_HTTP_ERROR.VERSION_CHECK:
                            // Only flags Update to run VersionCheck on a later frame; this case
                            // pushes no popup itself.
                            isVersionExpired = true;
                            break;

                        case MB_NETWORK_HTTP_ERROR.BAN_PLAYER:
                            var popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.http_ban_player_error_title,
                                MBText.http_ban_player_error_text, PopupManeger.PopupLayerOrder.LAYER1,
                                MBUISoundManager.FXSoundName.alert_open);
                            // Confirming ends the call with the failed result; the application
                            // keeps running.
                            popup.m_onBtn0 = delegate
                            {
                                isDone = true;
                                isPopupDone = true;
                            };
                            break;

                        case MB_NETWORK_HTTP_ERROR.SESSION_EXPIRE:
                            // Setting this stalls every later NetCall at its start and holds back
                            // Update's version re-check.
                            isSessionExpired = true;

                            // When m_bDuplecate is set, no popup is pushed in this case.
                            if (!MBGamePlayManager.Instance().m_bDuplecate)
                            {
                                var disPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(
                                    MBText.http_session_error_title + "(2)", MBText.http_session_error + "(2)", true);

                                disPopup.m_onBtn0 = delegate
                                {
                                    isDone = true;
                                    isPopupDone = true;
                                    Application.Quit();
                                };
                            }

                            break;
                        case MB_NETWORK_HTTP_ERROR.PACKET_ERROR:
                            {
                                var packetErrorPopup = MBUIStateManager.Instance.PushPopupBasic2Btn(MBText.http_error_title, MBText.http_packet_error + result.retmsg,
                                    MBText.button_retry, MBText.button_Cancel, false);

                                if (packetErrorPopup != null)
                                {
                                    // Retry resets the result and sets only isPopupDone, so the
                                    // outer loop sends the same bytes again; Cancel ends the call
                                    // and quits the application.
                                    packetErrorPopup.m_onBtn0 = delegate
                                    {
                                        result.reset();
                                        isPopupDone = true;
                                    };

                                    packetErrorPopup.m_onBtn1 = delegate
                                    {
                                        isDone = true;
                                        isPopupDone = true;
                                        Application.Quit();
                                    };
                                }
                            }
                            break;

                        case MB_NETWORK_HTTP_ERROR.NET_INSPECTION:
                            var inspectPopup = MBUIStateManager.Instance.PushPopupBasic1Btn(MBText.http_inspection_title,
                                MBText.http_inspection_message, MBText.button_Confirm, PopupManeger.PopupLayerOrder.LAYER1, MBUISoundManager.FXSoundName.alert_open);
                            inspectPopup.m_onBtn0 = delegate
                            {
                                isDone = true;
                                isPopupDone = true;
                                Application.Quit();
                            };
                            break;

                        case MB_NETWORK_HTTP_ERROR.HTTP_ERROR:
                            string url = www.error;
                            string strCaption = string.Empty;

                            // Transport failures (no headers or a WWW error) get the
                            // temporary-error caption; a bad status or bad content shows
                            // HeaderCode, using http_error_try while ReconnectCnt is below 3 and
                            // http_error_try_again from then on.
                            if (wwwErrorType == FM_WWW_ERRORTYPE.NOHEADERERROR || wwwErrorType == FM_WWW_ERRORTYPE.WWWERROR)
                            {
                                strCaption = MBText.http_error_temporary;
                            }
                            else
                            {
                                if (result.ReconnectCnt < 3)
                                {
                                    strCaption = string.Format(MBText.http_error_try, HeaderCode);
                                }
                                else
                                {
                                    strCaption = string.Format(MBText.http_error_try_again, HeaderCode);
                                }
                            }

                            // Closes the previous HTTP error popup if it is still showing, so
                            // repeated failures keep only one on screen.
                            if (m_networkErrorPopup != null && m_networkErrorPopup.gameObject.activeInHierarchy)
                            {
                                m_networkErrorPopup.CloseStart();
                            }

                            // When Kakao3.m_isInitErrorPopup is true, no popup is pushed in this
                            // case.
                            if (Kakao3.m_isInitErrorPopup == false)
                            {
                                var errorPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(
                                    MBText.http_error_title, strCaption, true);

                                // Confirming counts one reconnect, resets the result and retries
                                // the same request.
                                errorPopup.m_onBtn0 = delegate
                                {
                                    result.ReconnectCnt++;
                                    result.reset();
                                    isPopupDone = true;
                                };

                                m_networkErrorPopup = errorPopup;
                            }

                            break;
                        default:
                            {
                                // The default message is the MBErrorCode text for the code, a line
                                // break, then the numeric code in parentheses; the checks below
                                // replace it with a dedicated text for specific codes.
                                string strMessage = string.Format("{0}\n({1})", MBErrorCode.ToString((int)result.errorCode()), (int)result.errorCode());

                                if (result.errorCode() == MB_NETWORK_HTTP_ERROR.USER_ADD)
                                {
                                    strMessage = MBText.popup_error_addver;
                                }

                                if (result.errorCode() == MB_NETWORK_HTTP_ERROR.HASH_CHECK)
                                {
                                    strMessage = MBText.popup_get_money_fail;
                                }

                                if(result.errorCode() == MB_NETWORK_HTTP_ERROR.COOKIE_ERROR)
                                {
                                    strMessage = MBText.popup_cookie_error_1008;
                                }

                                if (result.errorCode() == MB_NETWORK_HTTP_ERROR.MAX_CHARACTERSLOT)
                                {
                                    strMessage = MBText.character_slot_max_text;
                                }

                                if (result.errorCode() == MB_NETWORK_HTTP_ERROR.UNABLE_EVENT_USERMISSION_PERIOD)
                                {
                                    strMessage = MBText.event_new_return_user_mission_event_period;
                                }

                                if (result.errorCode() == MB_NETWORK_HTTP_ERROR.UNABLE_EVENT_USERMISSION_TARGET)
                                {
                                    strMessage = MBText.event_new_return_user_mission_event_target;
                                }

                                if (result.errorCode() == MB_NETWORK_HTTP_ERROR.COMP_ED_TICKET_MAX)
                                {
                                    strMessage = MBText.competition_buy_ticket_max;
                                }

                                if (result.errorCode() == MB_NETWORK_HTTP_ERROR.COMP_ED_TROPHY_MAX)
                                {
                                    strMessage = MBText.competition_buy_trophy_max;
                                }

                                if (result.errorCode() == MB_NETWORK_HTTP_ERROR.GIFTBOX_FP_MAX)
                                {
                                    strMessage = MBText.giftbox_getFP_max;
                                }

                                var errorPopup = MBUIStateManager.Instance.PushPopupBasic1Btn(
                                        MBText.http_error_title, strMessage, MBText.button_Confirm,
                                        PopupManeger.PopupLayerOrder.LAYER1, MBUISoundManager.FXSoundName.alert_open, false, true);

                                // Confirming ends the call with the failed result.
                                errorPopup.m_onBtn0 = delegate
                                {
                                    isDone = true;
                                    isPopupDone = true;
                                };
                            }
                            break;
                    }
                }
                else if (result.retcode == 1201 || result.retcode == 1202 || result.retcode == 1203 || result.retcode == 1204)
                {
                    // Reached only when the failure was ignored or popup-skipped: for retcodes
                    // 1201 to 1204, if the current scene is the card deck scene, all of its decks
                    // are reloaded.
                    MBSceneUIState state = MBSceneManager.Instance().GetCurrentSceneState();
                    if(state is Scene021CardDeck)
                    {
                        Scene021CardDeck card = state as Scene021CardDeck;
                        if(card != null)
                        {
                            card.UpdateAllDeck();
                        }
                    }
                }

                // Waits frame by frame until a popup button or an ignore rule sets isPopupDone;
                // the outer loop then exits, or sends the request again while isDone is still
                // false.
                while (!isPopupDone)
                {
                    yield return null;
                }
            }
        }

        // Only a successful result reaches the ticker parser, including one produced by a nested
        // timeout retry.
        if (result.isSuccess())
        {
            ParseAchievementTicker(result.retdata);
        }

        yield break;
    }

    /// <summary>
    /// Adds the mission tickers named in a reply's retdata: daily_mission_ticker,
    /// week_mission_ticker and achieve_mission_ticker are arrays of ids, each passed to AddTicker.
    /// Each accepted id raises the matching reward counter, and accepted achievement ids are also
    /// queued in AchievementOnPopup. Missing arrays are skipped, and a null or non-object json
    /// returns before anything changes.
    /// </summary>
    private void ParseAchievementTicker(JSONNode json)
    {
        if (json == null || json.AsObject == null)
        {
            return;
        }

        var jsonDailyMission = json["daily_mission_ticker"];
        var jsonWeeklyMission = json["week_mission_ticker"];
        var jsonAchievement = json["achieve_mission_ticker"];

        // Ticker display is off while ids are added and switched back on at the end, unless the
        // gift slot UI is open, in which case it stays off.
        MBMissionTickerManager.Instance.isTickerOn = false;

        if (jsonDailyMission != null)
        {
            for (int i = 0; i < jsonDailyMission.Count; i++)
            {
                var id = jsonDailyMission[i].AsInt;
                if (MBMissionTickerManager.AddTicker(MissionType.dailyMission, id))
                {
                    MBUserInfo.Instance.iRewardCountDaily.Val++;
                }
            }
        }

        if (jsonWeeklyMission != null)
        {
            for (int i = 0; i < jsonWeeklyMission.Count; i++)
            {
                var id = jsonWeeklyMission[i].AsInt;
                if (MBMissionTickerManager.AddTicker(MissionType.weeklyMission, id))
                {
                    MBUserInfo.Instance.iRewardCountWeeklyMission.Val++;
                }
            }
        }

        if (jsonAchievement != null)
        {
            for (int i = 0; i < jsonAchievement.Count; i++)
            {
                var id = jsonAchievement[i].AsInt;
                if (MBMissionTickerManager.AddTicker(MissionType.Achivement, id))
                {
                    MBUserInfo.Instance.iRewardCountAchievement.Val++;
                    MBUserInfo.Instance.AchievementOnPopup.Add(id);
                }
            }
        }
        MBMissionTickerManager.Instance.isTickerOn = true;
        if (MBUIStateManager.Instance.isOpenGiftSlot() == true)
            MBMissionTickerManager.Instance.isTickerOn = false;
    }

    /// <summary>
    /// Asks the server for the uid tied to this device's deviceUniqueIdentifier and stores it in
    /// MBUserInfo on success; OnDone runs in both outcomes, so callers must check isSuccess
    /// themselves.
    /// </summary>
    public IEnumerator RequestFuncGetUID(NetResponse result = null, string uid = "")
    {
        if (result == null)
            result = new NetResponse();

        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();

        WriteRequestHeder(writer, "FuncGetUID");

        writer.WriteObjectStart();
        writer.WritePair("deviceid", UnityEngine.SystemInfo.deviceUniqueIdentifier);
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            MBUserInfo.Instance.strUID = (string)result.retdata["uid"];
        }


        result.OnDone();

        yield break;
    }

    /// <summary>
    /// Logs in through SocialExtension, then wipes local user data and restarts the main frame. If
    /// SocialExtension is not initialized, it only shows a popup and returns without calling
    /// onSuccess.
    /// </summary>
    public IEnumerator ProcessSNSLoginOnMainMenu(SocialType type, Action onSuccess)
    {
        if (!SocialExtension.s_isInit)
        {
            MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_facebook_error_title, MBText.popup_facebook_error_msg,
                PopupManeger.PopupLayerOrder.LAYER1, MBUISoundManager.FXSoundName.alert_open);
            yield break;
        }

        bool bKakaoDone = false;

        // 로그인요청 하는 동안 waiting창 띄워줌.
        MBGlobal.Instance().m_MainFrame.PushWaiting();

        bKakaoDone = false;
        
        // The callback pops the waiting overlay through DelayFunc with a delay of 0 and stores the
        // user even when it is null, but only a non-null user lets the coroutine continue; a null
        // result leaves it waiting.
        SocialExtension.Instance.Login(true, type, delegate(SocialUser result)
        {
            MBGlobal.Instance().DelayFunc(0, () =>
            {
                MBGlobal.Instance().m_MainFrame.PopWaiting();
            });

            MBUserInfo.Instance.SetSocialUser(result);

            if (result != null)
                bKakaoDone = true;
        });

        while (!bKakaoDone)
        {
            yield return null;
        }

        // Local data is cleared before onSuccess runs and before Restart, so onSuccess already
        // sees the cleared state.
        MBUserInfo.Instance.AllClear();
        MBUserInfo.Instance.AllRecordClear();
        MBEventQueue.ClearAppReview();

        onSuccess();
        MBGlobal.Instance().m_MainFrame.Restart();

        yield break;
    }

    /// <summary>
    /// Requests the game server address for matchmaking, sending level, money, equipped character
    /// and dice, and room settings. On success it stores the address in MBBuildSetting for the TCP
    /// connection, unless IS_UserSettingIP keeps a manually set one.
    /// </summary>
    public IEnumerator RequestFuncRoomServerInfo(MB_TYPE_PLAY ePlayType, Scene011MakeRoom.TYPE_PLAYER ePlayers, MB_TYPE_CHANNEL eChannel, NetResponse result = null)
    {
        MBUserInfo myInfo = MBUserInfo.Instance;
        JsonWriterWrapper writer = new JsonWriterWrapper();

        Scene011MakeRoom.FM_GAME_START_TYPE eJoinType = Scene011MakeRoom.FM_GAME_START_TYPE.NULL;

        // Private rooms request MAKE_ROOM; every other game requests JOIN_ROOM.
        if (MBGamePlayManager.Instance().m_bPrivateRoom)
        {
            eJoinType = Scene011MakeRoom.FM_GAME_START_TYPE.MAKE_ROOM;
        }
        else
        {
            eJoinType = Scene011MakeRoom.FM_GAME_START_TYPE.JOIN_ROOM;
        }

        int nChannel = 0;

        // eChannel is used only when joining from Scene011; otherwise the channel already held by
        // MBGamePlayManager is sent.
        if(MBGamePlayManager.Instance().ServerJoinState == MBGamePlayManager.FM_Join_State.Scene011)
        {
            nChannel = (int)eChannel;
        }
        else
        {
            nChannel = (int)MBGamePlayManager.Instance().m_eTypeChannel;
        }

        writer.WriteObjectStart();

        WriteRequestHeder(writer, "FuncRoomServerInfo");

        writer.WriteObjectStart();
        writer.WritePair("Lv", MBUserInfo.Instance.nLevel.Val);
        writer.WritePair("Money", MBUserInfo.Instance.dGame_Money);
        writer.WritePair("RoomType", (int)ePlayType);
        writer.WritePair("JoinType", (int)eJoinType);
        writer.WritePair("RoomMemberCnt", (int)ePlayers);
        writer.WritePair("bdCnt", MBUserInfo.Instance.listCard.Count);
        writer.WritePair("chGrade", (int)MBUserInfo.Instance.usingCharacter.m_objChar.m_eGrade);
        writer.WritePair("chLv", MBUserInfo.Instance.usingCharacter.m_nLevel);
        writer.WritePair("DiceId", MBUserInfo.Instance.usingDice.m_i64InvenId);
        writer.WritePair("DiceLv", MBUserInfo.Instance.usingDice.m_nLevel);
        writer.WritePair("Couple", MBGamePlayManager.Instance().IsClinetCouple ? 1 : 0);
        writer.WritePair("Speed", MBGlobal.Instance().IsSpeed ? 1 : 0);
        writer.WritePair("Gender", MBUserInfo.Instance.nGenderType);
        writer.WritePair("Born", MBUserInfo.Instance.nBornedYear);
        writer.WritePair("SelectChannel", nChannel);
        writer.WritePair("Competition", MBGlobal.Instance().IsCompetition ? 1 : 0);
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        // With no result passed in, an SNSLoginResponse serves as the container.
        if (result == null)
            result = new SNSLoginResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            if (!MBBuildSetting.IS_UserSettingIP)
            {
                if (result.retdata["tcp_server_info"].AsObject != null)
                {
                    var strIP = (string) result.retdata["tcp_server_info"]["server_domain"];
                    MBBuildSetting.NETWORK_TCP_IP = strIP.Replace("http://", string.Empty);
                    MBBuildSetting.NETWORK_TCP_PORT = result.retdata["tcp_server_info"]["server_port"].AsInt;
                    MBBuildSetting.NETWORK_TCP_SERVERNAME = (string) result.retdata["tcp_server_info"]["server_name"];
                }
            }
        }

        // OnDone runs whether or not the request succeeded.
        result.OnDone();
        yield break;
    }

    /// <summary>
    /// Logs the player into the game server with social account and device details. On success it
    /// stores the uid, session key, attendance, TCP server and settings, sets result.isChangeUID
    /// when the server returned a different uid, and writes tcp_type into tcpType when one is
    /// given.
    /// </summary>
    public IEnumerator RequestFuncSNSLogin(Container<int> tcpType = null, SNSLoginResponse result = null)
    {
        MBUserInfo myInfo = MBUserInfo.Instance;
        // The stored profile URL is keyed by uid; isUpdate becomes true when nothing is stored or
        // when it differs from the current profile URL.
        string lastProfileUrl = EncryptedPlayerPrefs.GetString(MBSettingData.GetStringWithUID("ProfileURL"));
        Kakao3.GetKakaoTalkProfile();
        bool isUpdate = string.IsNullOrEmpty(lastProfileUrl) ||
                        !MBUserInfo.Instance.EqualsProfileUrlFromKakao(lastProfileUrl);
        // Waits until the profile URL is set, because it is sent as profileURL below; until then
        // the request is not built.
        while (MBUserInfo.Instance.ProfileURL == null)
            yield return null;

        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();

        WriteRequestHeder(writer, "FuncSNSLogin");
        writer.WriteObjectStart();
        {
            // Without a social user or its UserID, empty identity fields and sns_type 0 are sent,
            // and the token fields are left out.
            if (myInfo.socialInfo != null && myInfo.socialInfo.UserID != null)
            {
                SocialUser socialUser = myInfo.socialInfo;
                writer.WritePair("sns_uid", socialUser.UserID);
                writer.WritePair("sns_type", (int) socialUser.socialType);
                writer.WritePair("username", socialUser.NickName);
                writer.WritePair("profileURL", MBUserInfo.Instance.ProfileURL);
                writer.WritePair("kUuid", socialUser.kUuid);
                writer.WritePair("kServiceId", socialUser.kserviceUserId);
                writer.WritePair("kAccessToken", socialUser.kAccessToken);
                writer.WritePair("nzPlayerId", socialUser.NzPlayerId);
                Debug.Log("socialUser.ImageURL: " + socialUser.ImageURL);
            }
            else
            {
                writer.WritePair("sns_uid", string.Empty);
                writer.WritePair("sns_type", 0);
                writer.WritePair("username", string.Empty);
                writer.WritePair("profileURL", string.Empty);
            }

            // IsKakaoGuest is 1 exactly when Kakao3.IS_SNS_CONNECT is false.
            writer.WritePair("IsKakaoGuest", Kakao3.IS_SNS_CONNECT ? 0 : 1);
            writer.WritePair("version", MBBuildSetting.GAME_VERSION);
            writer.WritePair("deviceid", UnityEngine.SystemInfo.deviceUniqueIdentifier);
            writer.WritePair("devicemodel", myInfo.strDeviceModel);
            writer.WritePair("os", myInfo.strPlatform);
            writer.WritePair("osversion", myInfo.strOS);
            writer.WritePair("appid", myInfo.strAppID);
            writer.WritePair("country", myInfo.strCountry);
            writer.WritePair("language", myInfo.strDeviceLanguage);
            writer.WritePair("updateProfileUrl", isUpdate ? 1 : 0);
        }
        writer.WriteObjectEnd();

        writer.WriteObjectEnd();

        if (result == null)
            result = new SNSLoginResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            string strUID = (string) result.retdata["uid"];

            // isChangeUID tells the caller that the stored uid was replaced by the server's.
            if (myInfo.strUID != strUID)
            {
                myInfo.strUID = strUID;
                result.isChangeUID = true;
            }

            // Every later request header sends this session key, so it has to be stored before
            // other requests are built.
            myInfo.strSessionKey = (string) result.retdata["sessionkey"];

            // attend and attend_2 are optional; their values are read only when the object is
            // present.
            if (result.retdata["attend"].AsObject != null)
            {
                myInfo.iAttendSet = result.retdata["attend"]["set"].AsInt;
                myInfo.iAttendDay = result.retdata["attend"]["day"].AsInt;
            }

            if (result.retdata["attend_2"].AsObject != null)
            {
                myInfo.iAttend2Day = result.retdata["attend_2"]["day"].AsInt;
            }

            if (!MBBuildSetting.IS_UserSettingIP)
            {
                if (result.retdata["tcp_server_info"].AsObject != null)
                {
                    var strIP = (string) result.retdata["tcp_server_info"]["server_domain"];
                    MBBuildSetting.NETWORK_TCP_IP = strIP.Replace("http://", string.Empty);
                    MBBuildSetting.NETWORK_TCP_PORT = result.retdata["tcp_server_info"]["server_port"].AsInt;
                    MBBuildSetting.NETWORK_TCP_SERVERNAME = (string) result.retdata["tcp_server_info"]["server_name"];
                    Debug.Log1("MBBuildSetting.NETWORK_TCP_SERVERNAME : " + MBBuildSetting.NETWORK_TCP_SERVERNAME);
                }
            }

            if (tcpType != null)
                tcpType.contents = result.retdata["tcp_type"].AsInt;

            Debug.Log("MBBuildSetting.NETWORK_TCP_IP : " + MBBuildSetting.NETWORK_TCP_IP);
            Debug.Log("MBBuildSetting.NETWORK_TCP_PORT : " + MBBuildSetting.NETWORK_TCP_PORT);
            Debug.Log("tcpType.contents: " + (tcpType != null ? tcpType.contents.ToString() : "null"));

            myInfo.dormantRewardType = result.retdata["dormant_reward_type"].AsInt;

            MBWeeklyRankingResult.LoadFriendData(result.retdata);
            MBWeeklyRankingResult.LoadWorldData(result.retdata);

            parseFreePackInfo(result.retdata);

            // pic_onoff feeds m_bIsOpenProfile and back_music feeds m_bIsAllowSearching, with any
            // nonzero value meaning true; LoadOpeion runs after both are set.
            var item = result.retdata["game_setting_info"]["pic_onoff"].AsInt;
            var item2 = result.retdata["game_setting_info"]["back_music"].AsInt;

            MBGlobal.Instance().SettingData.m_bIsOpenProfile = item == 0 ? false : true;
            MBGlobal.Instance().SettingData.m_bIsAllowSearching = item2 == 0 ? false : true;
            MBGlobal.Instance().SettingData.LoadOpeion();
        }

        result.OnDone();
        yield break;
    }

    /// <summary>
    /// Sends FuncUnRegister with an empty reqdata object. OnDone is called only on success, so a
    /// caller waiting on it gets no callback after a failure.
    /// </summary>
    public IEnumerator RequestFuncUnRegister(NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncUnRegister");
        writer.WriteObjectStart();
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            result.OnDone();
        }

        yield break;
    }

    /// <summary>
    /// Requests a game money charge and, on success, copies the new balance, charge count and
    /// charge reset time into MBUserInfo. The reset time is read as an int and widened to long.
    /// OnDone runs only on success; a failure is just logged.
    /// </summary>
    public IEnumerator RequestFuncGameMoneyCharge(NetResponse result = null)
    {
        JsonWriterWrapper writer = new JsonWriterWrapper();
        writer.WriteObjectStart();
        WriteRequestHeder(writer, "FuncGameMoneyCharge");
        writer.WriteObjectStart();
        writer.WriteObjectEnd();
        writer.WriteObjectEnd();

        if (result == null)
            result = new NetResponse();

        yield return StartCoroutine(NetCall(MBUtil.StrToByteArray(writer.ToString()), result));

        if (result.isSuccess())
        {
            MBUserInfo.Instance.dGame_Money = result.retdata["game_money"].AsDouble;
            MBUserInfo.Instance.nGame_Money_Charge_Cnt = result.retdata["game_money_charge_cnt"].AsInt;
            MBUserInfo.Instance.lGame_Money_Charge_Reset_Time = Convert.ToInt64(result.retdata["game_money_charge_reset_time"].AsInt);

            result.OnDone();
        }
        else
        {
            Debug.Log4("FuncGameMoneyCharge 실패.");
        }

        yield break;
    }
}
