/*
 * Fills one row of a ranking list with a player's data. SetFriendRank or SetWorldRank first call
 * SetDefault, which sets the name, score text, rank text, medal, profile picture and click
 * callback. The friend path then sets the ticket-gift button state through SetSendBT. SetSendBT
 * passes the state to SetTicketTime, which stores it in m_stateBuffer and runs a once-per-second
 * countdown to local midnight while sending is disabled. OnEnable replays the stored state so the
 * countdown resumes after the row is hidden and shown again. OnClickedSendTicket checks the daily
 * send limit, asks for confirmation in a popup and sends the request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the last-bound player back through GetUserInfo and UpdateProfile, so SetFriendRank or
/// SetWorldRank must run first.
/// </summary>
public class ElementRankUser : MonoBehaviour
{
    //소유주 정보시작-------------------------------
    [SerializeField]
    UILabel m_name;
    [SerializeField]
    UILabel m_rankNum;
    [SerializeField]
    UILabel m_score;
    [SerializeField]
    UITexture m_profile;
    [SerializeField]
    UIButton m_userpopBT;
    [SerializeField]
    UILabel m_giftEvent;
    //선물 상태 표시
    [SerializeField]
    UnityEngine.GameObject[] m_giftState = new UnityEngine.GameObject[3];
    [SerializeField]
    UISprite m_medal;

    [SerializeField]
    GameObject m_me;
    [SerializeField]
    GameObject m_online;

    public GameObject m_goTicketTime;
    public UILabel m_lbTicketTime;
    public GameObject m_goMsgBlockMark;
    /// <summary>
    /// Set by SetDefault and read later by the click handlers. It stays null until a row is bound,
    /// and the handlers return early on null.
    /// </summary>
    MBFriendInfo m_userInfo;


    //소유주 정보 끝----------------------------

    public enum eGiftState {
        kNone = -1,
        kAble = 0,
        kDisable,
        kDetailView
    }
    /// <summary>
    /// Holds the last gift state so OnEnable can restart or stop the countdown. A coroutine started
    /// by this component stops when the object is disabled.
    /// </summary>
    eGiftState m_stateBuffer;
    public ImageDownloader m_downLoader;
    public GameObject m_objBadge;  // 명예의 전당 진입바
    /// <summary>
    /// Found lazily under m_userpopBT by the child name "OptionKeyEvent" and cached. It can stay
    /// null if no such child exists.
    /// </summary>
    GameObject m_objOptionKeyEvent;
    public GameObject m_objKakaoIcon;
    public GameObject m_objVipIcon;
    public GameObject m_objNoneVipIcon;
    /// <summary>
    /// h, m and s hold the hours, minutes and seconds left until local midnight, as last computed
    /// by the parameterless SetTicketTime.
    /// </summary>
    int h;
    int m;
    int s;


    /// <summary>
    /// Shared setup for both ranking kinds. rank is the position to show, cb runs when the row's
    /// button is clicked, isFriend allows the social nickname, and isShowVIP allows the VIP icons.
    /// </summary>
    private void SetDefault(MBFriendInfo userInfo,long rank, System.Action cb, bool isFriend, bool isShowVIP)
    {
        //세팅
        MBFriendInfo kakaoFriend = null;
        m_userInfo = userInfo;
        m_userInfo.SetSocialUser(userInfo.socialInfo);
        if (LeaderBoardForKakao.FriendRanks != null && userInfo.socialInfo != null)
        {
            // Matches on the social UserID. A match means the player is also in the social friend
            // list, which changes the shown name, the icon and later the send-ticket message.
            kakaoFriend = LeaderBoardForKakao.FriendRanks.Find(friend => friend.socialInfo != null && friend.socialInfo.UserID == m_userInfo.socialInfo.UserID);
        }

        if (m_objKakaoIcon != null)
            m_objKakaoIcon.SetActive(false);
        // The social nickname is used only for a friend-ranking row that is not the local player
        // and is found in the social friend list. Every other case falls back to strNickname.
        if (isFriend && userInfo.socialInfo != null && !string.IsNullOrEmpty(userInfo.socialInfo.NickName))
        {
            if (MBUserInfo.Instance.strUID.Equals(userInfo.strUID))
            {
                m_name.text = userInfo.strNickname;
            }
            else if (kakaoFriend != null)
            {
                m_name.text = kakaoFriend.socialInfo.NickName;
                if (m_objKakaoIcon != null)
                    m_objKakaoIcon.SetActive(true);
            }
            else
            {
                m_name.text = userInfo.strNickname;
            }
        }
        else
        {
            m_name.text =  userInfo.strNickname;
        }

        bool bMyRank = false;
        // && binds tighter than ||. The row counts as the local player's either when both
        // non-empty player IDs match or when the UIDs match.
        bMyRank = !string.IsNullOrEmpty(userInfo.KakaoPlayerID) && userInfo.KakaoPlayerID.Equals(MBUserInfo.Instance.KakaoPlayerID) || userInfo.strUID == MBUserInfo.Instance.strUID;
        m_me.SetActive(bMyRank);
        // VIP icons appear only on the local player's own row: the VIP icon if the player is VIP,
        // otherwise the non-VIP icon. Other rows hide both.
        if (MBGlobal.Instance().IsOpenVIP && isShowVIP)
        {
            if (bMyRank)
            {
                if (m_objVipIcon != null)
                    m_objVipIcon.SetActive(MBGlobal.Instance().IsVIP);
                if (m_objNoneVipIcon != null)
                    m_objNoneVipIcon.SetActive(!MBGlobal.Instance().IsVIP);
            }
            else
            {
                if (m_objVipIcon != null)
                    m_objVipIcon.SetActive(false);
                if (m_objNoneVipIcon != null)
                    m_objNoneVipIcon.SetActive(false);
            }
        }
        else
        {
            if (m_objVipIcon != null)
                m_objVipIcon.SetActive(false);
            if (m_objNoneVipIcon != null)
                m_objNoneVipIcon.SetActive(false);
        }
        // The own row's score is drawn in yellow (255,226,32); all other rows are white.
        m_score.color = bMyRank ? new Color32((byte)255, (byte)226, (byte)32, (byte)255) : new Color32((byte)255, (byte)255, (byte)255, (byte)255);

        // 현재 주간 순위에 없으면
        if (!userInfo.bPlayThisWeek) {

            // No play this week. The label then shows how long ago the player last logged in
            // instead of a score, and the rank label gets the no-score text.
            if( bMyRank )
            {
                m_score.text = MBText.rankingboard_rank_No_score_text_today;
            }
            // 마지막 접속 기록이 없으면
            else if( string.IsNullOrEmpty( userInfo.strLastLoginTime ) )
            {
                m_score.text = MBText.rankingboard_rank_No_score_text_4week;
            }
            else
            {
                // strLastLoginTime is parsed as a long and compared with the current time from
                // ConvertDateToUnixTime_hh. The thresholds 24, 168, 336, 504 and 672 match one day
                // and one to four weeks in hours, per the existing comments. A non-numeric string
                // makes Convert.ToInt64 throw.
                long userLastPlayDate = System.Convert.ToInt64(userInfo.strLastLoginTime);
                long curDate = MBUtil.ConvertDateToUnixTime_hh(System.DateTime.UtcNow);
                
                if (curDate - userLastPlayDate > 672L)        // 4주
                {
                    m_score.text = MBText.rankingboard_rank_No_score_text_4week;
                }
                else if (curDate - userLastPlayDate > 504L)  // 3주
                {
                    m_score.text = MBText.rankingboard_rank_No_score_text_3week;
                }
                else if (curDate - userLastPlayDate > 336L)   // 2주
                {
                    m_score.text = MBText.rankingboard_rank_No_score_text_2week;
                }
                else if (curDate - userLastPlayDate > 168L)   // 1주
                {
                    m_score.text = MBText.rankingboard_rank_No_score_text;

                }
                else if (curDate - userLastPlayDate > 24L)        // 1주~하루
                {
                    // Between 24 and 168 hours. Example: a 100-hour gap gives ts.Days 4, shown as
                    // "4 days ago" via the before-format. A 30-hour gap gives ts.Days 1, shown as
                    // yesterday.
                    DateTime dateTime = MBUtil.ConvertDateToUnixTime_hh(curDate);
                    DateTime lastLoginDateTime = MBUtil.ConvertDateToUnixTime_hh(userLastPlayDate);
                    TimeSpan ts = dateTime - lastLoginDateTime;
                    int beforeDay = ts.Days;                        /// 몇일 전인지 저장
                    // Caps the day count at 6 so the text stays under a week even if the hour
                    // difference and the DateTime difference disagree.
                    if (beforeDay > 6)
                    {
                        Debug.Log("### 랭킹 날짜표시: " + beforeDay);
                        beforeDay = 6;
                    }

                    // 오늘, 어제, -MBText.rankingboard_rank_No_score_text_before 
                    if (beforeDay > 1)  // -2일부터
                    {
                        m_score.text = string.Format(MBText.rankingboard_rank_No_score_text_before, beforeDay);
                        
                    }
                    else
                        m_score.text = MBText.rankingboard_rank_No_score_text_yesterday;
                }
                else
                {
                    DateTime dateTime = MBUtil.ConvertDateToUnixTime_hh(curDate);
                    DateTime lastLoginDateTime = MBUtil.ConvertDateToUnixTime_hh(userLastPlayDate);

                    // 오늘 여부
                    if (dateTime.Day == lastLoginDateTime.Day)   // 오늘 접속
                    {
                        m_score.text = MBText.rankingboard_rank_No_score_text_today;
                    }
                    else  // 어제 접속
                    {
                        m_score.text = MBText.rankingboard_rank_No_score_text_yesterday;
                    }
                }
            }
            MBUtil.SetTextMultiLabel(m_rankNum.gameObject, MBText.rankingboard_rank_No_score);
        }
        else
        {
            // Nonzero scores smaller than 10000 in magnitude are shown as 1 or -1 before
            // formatting. Example: 4200 is displayed as 1 and -50 as -1. Exactly 0 and larger
            // magnitudes pass through unchanged.
            if (userInfo.dScore < 10000.0 && userInfo.dScore > 0.0)
            {
                m_score.text = MBUtil.GetMoneyStringTwoLayer(1.0, false);
            }
            else if (userInfo.dScore > -10000.0 && userInfo.dScore < 0.0)
            {
                m_score.text = MBUtil.GetMoneyStringTwoLayer(-1.0, false);
            }
            else
            {
                m_score.text = MBUtil.GetMoneyStringTwoLayer(userInfo.dScore, false);
            }

            // 만명이상이면 전체 인원 대비 퍼센트로 표시한다.
            if ( rank > 9999 && LeaderBoardForKakao.rankTotalCnt > 0 )
            {
                int displayRank = (int)( (rank * 100) / LeaderBoardForKakao.rankTotalCnt);
                if( 1 > displayRank) displayRank = 1;
                MBUtil.SetTextMultiLabel(m_rankNum.gameObject, string.Format(MBText.rankingboard_rank_10000, displayRank));
            }
            else
            {
                MBUtil.SetTextMultiLabel(m_rankNum.gameObject, rank.ToString());
            }
        }

        //startcoroutine로 download
        string downStr = userInfo.ProfileURL;

        // A URL of two characters or fewer counts as absent. The texture is then hidden and the
        // downloader reset, so a recycled row does not keep the previous player's picture.
        if (downStr != null && downStr.Length > 2)
        {
            m_profile.enabled = true;
            m_downLoader.RequestProfileFromURLOrCache(m_profile, 128, 128, TextureFormat.RGB565, downStr, null, true);
        }
        else
        {
            m_profile.enabled = false;
            m_downLoader.Reset();
        }
        // A zero score always gets the default picture, even at ranks 1 to 3. Otherwise ranks 1, 2
        // and 3 get their own sprite and every other rank gets the default one.
        if (userInfo.dScore == 0.0)
        {
            m_medal.spriteName = "img_picture_04";
        }
        else
        {
            if (rank >= 1 && rank <= 3)
            {
                switch (rank - 1)
                {
                    case 0:
                        m_medal.spriteName =  "img_picture_01";
                        break;
                    case 1:
                        m_medal.spriteName = "img_picture_02";
                        break;
                    case 2:
                        m_medal.spriteName = "img_picture_03";
                        break;
                }
            }
            else
            {
                m_medal.spriteName = "img_picture_04";
            }
        }

        if (m_objBadge != null)
            m_objBadge.SetActive(false);

        // The event marker is looked up only once. It is hidden here, and SetSendBT may show it
        // again for friend rows.
        if (m_objOptionKeyEvent == null)
        {
            Transform tfKey = m_userpopBT.transform.Find("OptionKeyEvent");
            if (tfKey != null)
                m_objOptionKeyEvent = tfKey.gameObject;
        }
        if (m_objOptionKeyEvent != null)
            m_objOptionKeyEvent.SetActive(false);

        // Clears old handlers so a reused row does not run the previous player's callback. The new
        // callback is registered through DelayFunc with a zero delay rather than immediately.
        m_userpopBT.onClick.Clear();
        MBGlobal.Instance().DelayFunc(0.0f, () =>
        {
            MBNGUIUtil.SetButtonCallback(m_userpopBT, new EventDelegate.Callback(() =>
            {
                if (cb != null)
                {
                    cb();
                }
            }));
        });
    }
    public void OnclickBadge()
    {
    }

    /// <summary>
    /// 홀오브 진입 보기전 데이터 저장용
    /// </summary>
    /// <returns></returns>
    public MBFriendInfo GetUserInfo()
    {
        return m_userInfo;
    }

    /// <summary>
    /// 친구 랭킹에서 세팅(주고받기 갯수도 세팅)
    /// </summary>
    /// <param name="userInfo"></param>
    /// <param name="cb"></param>
    public void SetFriendRank(MBFriendInfo userInfo, System.Action cb)
    {
        // A null player leaves the row as it was, with no defaults applied.
        if(userInfo == null)
        {
            return;
        }

        // Friend rows use nFriendRanking as the rank and allow both the social nickname and the
        // VIP icons.
        SetDefault(userInfo, userInfo.nFriendRanking, cb, true, true);

        long sendEnergy = 0;
        sendEnergy = userInfo.lSendEnergyTimeStamp;
        // 주고받기 처리
        bool isMe = userInfo.strUID == MBUserInfo.Instance.strUID;
        if (isMe)
        {
            // The player's own row hides the gift button, the online mark and the message-block
            // mark.
            SetSendBT(eGiftState.kNone);
            m_online.SetActive(false);
            m_goMsgBlockMark.SetActive(false);
        }
        else
        {         
            DateTime dbTimeStamp = MBUtil.ToDateTimeFromEpoch(sendEnergy).ToLocalTime();
            DateTime curTime = MBUtil.ToDateTimeFromNow().ToLocalTime();

            // Sending is allowed when no stamp exists or the stamp's local date differs from
            // today. The day check is followed by a year/month check, so kDisable is set only when
            // day, month and year all match today.
            if (sendEnergy == 0 || dbTimeStamp.Day != curTime.Day)
            {
                SetSendBT(eGiftState.kAble);
            }
            else if (dbTimeStamp.Year != curTime.Year || dbTimeStamp.Month != curTime.Month)
            {
                SetSendBT(eGiftState.kAble);
            }
            else
            {
                SetSendBT(eGiftState.kDisable);
            }

            // Any nonzero online_location counts as online.
            if (userInfo.online_location == 0)
            {
                m_online.SetActive(false);
            }
            else
            {                
                m_online.SetActive(true);
            }

            // The block mark is shown only when social data exists and isAllowedMessage is false.
            bool bMsgBlock = userInfo.socialInfo != null && !isMe ? !userInfo.socialInfo.isAllowedMessage : false;
            m_goMsgBlockMark.SetActive(bMsgBlock);
        }
    }

    /// <summary>
    /// 티켓보내기버튼 눌럿을시
    /// </summary>
    public void OnClickedSendTicket()
    {
        if(m_userInfo == null)
        {
            return;
        }

        // Stops and shows a failure popup when isSendTicketToday reports that the daily limit has
        // been reached.
        if(!isSendTicketToday())
        {
            MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.popup_friendpoint_fail_txt, true);
            return;
        }

        MBFriendInfo kakaoFriend = null;
        if (LeaderBoardForKakao.FriendRanks != null && m_userInfo.socialInfo != null)
        {
            kakaoFriend = LeaderBoardForKakao.FriendRanks.Find(friend => friend.socialInfo != null && friend.socialInfo.UserID == m_userInfo.socialInfo.UserID);
        }

        string message = string.Empty;
        if (kakaoFriend != null)
        {
            // Uses the blocked-message text when the block mark set by SetFriendRank is visible.
            // This reads the UI state rather than socialInfo directly.
            if (m_goMsgBlockMark.activeInHierarchy)
            {
                message = string.Format(MBText.popup_kakao_ticket_send_Interception, kakaoFriend.socialInfo == null ? m_userInfo.strNickname : kakaoFriend.socialInfo.NickName);
            }
            else
            {
                message = string.Format(MBText.popup_kakao_ticket_send, kakaoFriend.socialInfo == null ? m_userInfo.strNickname : kakaoFriend.socialInfo.NickName);
            }
        }
        else
        {
            message = string.Format(MBText.popup_friends_ticket_send, m_userInfo.strNickname);
        }
        

        // The popup's first button confirms. Only then is the request coroutine started, and it
        // runs on this row.
        MBBasicBtn2Popup popup = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(message, message, true, false);
        popup.m_onBtn0 = new System.Action(() =>
        {
            //티켓보내기 진행
            int nMessageType = kakaoFriend != null && m_userInfo.socialInfo != null && m_userInfo.socialInfo.isAllowedMessage ? 0 : 1;     // 0 : 카카오톡 메시지, 1 : 게임 DB
            StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSNSMessageLog(m_userInfo, MB_SNS_MESSAGE_TYPE.SEND, nMessageType,
                new NetResponse((NetResponse logResponse) =>
            {          
                // On success the row switches to kDisable, which starts the midnight countdown. A
                // game message is sent only when the friend allows messages, and the action log's
                // label records whether the recipient was a social friend or a game friend.
                if (logResponse.isSuccess())
                {
                    SetSendBT(eGiftState.kDisable);
                    //카카오 친구로 티켓전송 성공
                    if (kakaoFriend != null)
                    {
                        //게임메세지 보낸것 처럼 보이기
                        if (m_userInfo.socialInfo != null && m_userInfo.socialInfo.isAllowedMessage)
                        {
                            Kakao3.SendGameMessage(Kakao3.eGameMsg.GameMsg_Ticket, m_userInfo.socialInfo, null);
                        }

                        //액션로그 전달
                        LogDataForKakao logData = new LogDataForKakao();
                        logData.label = "Kakao";

                        LogForKakao.SendActionLog(LogForKakao.eActionLog.social_ticketGift, logData);
                    }
                    else
                    {
                        //액션로그 전달
                        LogDataForKakao logData = new LogDataForKakao();
                        logData.label = "Game";

                        LogForKakao.SendActionLog(LogForKakao.eActionLog.social_ticketGift, logData);
                    }                   
                }
            })));
        });

        // 옵션 키값이 적용되어 있으면.....
        if (MBUtil.IsKaKaoEventTimeForEvent(eKaKaoEventType.social_Event_Icon))
        {
            KakaoOptionParam optionParam = MBUtil.GetKakaoParamsForEvent(eKaKaoEventType.social_Event_Icon);
            if (optionParam != null)
            {
                if (optionParam.keyUrl.ContainsKey("POPUP_OK") && optionParam.mapData.ContainsKey("POPUP_OK"))
                {
                    string format_path = MBResConst.UI_COMMON_PATH + "OptionKeyEventImg";
                    GameObject copiedItem = MBUtil.LoadPrefabOrigTransform(format_path, popup.m_lBtn0.gameObject.transform.parent.parent.gameObject, true, 1);
                    if (copiedItem != null)
                    {
                        UITexture img_keyEvent = copiedItem.transform.Find("img_event").GetComponent<UITexture>();
                        MBGlobal.Instance().m_MainFrame.StartCoroutine(MBUtil.co_ImageDownLoad(img_keyEvent, optionParam.keyUrl["POPUP_OK"]));

                        UILabel lb_keyText = copiedItem.transform.Find("text").GetComponent<UILabel>();
                        lb_keyText.text = optionParam.mapData["POPUP_OK"];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the VIP popup only while VIP is open globally. Otherwise the click does nothing.
    /// </summary>
    public void OnClickedVIP()
    {
        if (MBGlobal.Instance().IsOpenVIP)
            MBUIStateManager.Instance.PushVIPPopup(false, 11);
    }

    /// <summary>
    /// 월드 랭킹에서 세팅(주고받기는 숨김)
    /// </summary>
    /// <param name="userInfo"></param>
    /// <param name="cb"></param>
    public void SetWorldRank(MBFriendInfo userInfo, System.Action cb)
    {
        // World rows use nGlobalRankingCurrent and suppress the social name and the VIP icons.
        // They also always hide the gift, online and block marks.
        SetDefault(userInfo, userInfo.nGlobalRankingCurrent, cb, false, false);
        SetSendBT(eGiftState.kNone);
        m_online.SetActive(false);
        m_goMsgBlockMark.SetActive(false);
    }
    
    private void SetRank(string rankStr)
    {
        // Writes the same text to every UILabel under the rank object, including the object itself
        // if it has one.
        UILabel[] lbRanks = m_rankNum.gameObject.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < lbRanks.Length; ++i)
        {
            lbRanks[i].text = rankStr;
        }
    }

    /// <summary>
    /// 선물 보내기 버튼 SetState
    /// </summary>
    /// <param name="state"></param>
    public void SetSendBT(eGiftState state)
    {
        // The countdown state is updated first, so the remaining time shows whenever the state is
        // kDisable.
        SetTicketTime(state);
        if (m_objOptionKeyEvent != null)
        {
            bool bKakaoEventTimeForEvent = false;
            KakaoOptionParam kakaoOptionParamEvent = null;
            // The event flag and parameters are read only from the main menu's rank view. In any
            // other scene the marker stays hidden.
            if (MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU)
            {
                Scene010MainMenu mainMenu = MBSceneManager.Instance().GetCurrentSceneState() as Scene010MainMenu;
                if (mainMenu != null && mainMenu.m_viewRank != null)
                { 
                    bKakaoEventTimeForEvent = mainMenu.m_viewRank.m_isKakaoEventTimeForEvent;
                    kakaoOptionParamEvent = mainMenu.m_viewRank.m_kakaoOptionParamEvent;
                }
            }

            m_objOptionKeyEvent.SetActive(false);
            // The marker is shown only for a sendable button during the event when the parameters
            // have a "TICKET" image URL and the object has a UITexture.
            if (state == eGiftState.kAble && bKakaoEventTimeForEvent && kakaoOptionParamEvent != null && kakaoOptionParamEvent.keyUrl.ContainsKey("TICKET"))
            {
                UITexture tex_Key = m_objOptionKeyEvent.GetComponent<UITexture>();
                if (tex_Key != null)
                {
                    MBGlobal.Instance().m_MainFrame.StartCoroutine(MBUtil.co_ImageDownLoad(tex_Key, kakaoOptionParamEvent.keyUrl["TICKET"]));
                    m_objOptionKeyEvent.SetActive(true);
                }
            }
        }

        

        FMDayEvent evt = FMDayEvent.GetDayEvent(FMDayEvent.DAY_EVENT_TYPE.EVENT_TICKET);
        // All state objects and the event multiplier label are hidden first, so exactly one state
        // object ends up active. kNone leaves all of them hidden.
        for(int i = 0; i < m_giftState.Length; ++i)
        {
            m_giftState[i].SetActive(false);
        }
        m_giftEvent.gameObject.SetActive(false);
        if(state == eGiftState.kNone)
        {
            return;
        }
        else if(state == eGiftState.kAble)
        {
            // For a sendable button, an active ticket day event adds an "x" multiplier label
            // showing the event's Value.
            if(evt != null && evt.IsAvaible())
            {
                m_giftEvent.gameObject.SetActive(true);
                m_giftEvent.text = string.Format("x{0}", evt.Value);
            }
        }
        m_giftState[(int)state].SetActive(true);
    }

    /// <summary>
    /// Reloads the picture for the player already bound to the row, using the same rule as
    /// SetDefault.
    /// </summary>
    public void UpdateProfile()
    {
        if (m_userInfo == null)
        {
            return;
        }
        string downStr = m_userInfo.ProfileURL;

        if (downStr != null && downStr.Length > 2)
        {
            m_profile.enabled = true;
            m_downLoader.RequestProfileFromURLOrCache(m_profile, 128, 128, TextureFormat.RGB565, downStr, null, true);
        }
        else
        {
            m_profile.enabled = false;
            m_downLoader.Reset();
        }
    }

    /// <summary>
    /// 선물보내기 카운트 셋팅
    /// </summary>
    /// <param name="state"></param>
    void SetTicketTime(eGiftState state)
    {
        // kDisable shows the time label, draws it at once and starts the per-second update. Any
        // other state hides it and stops the update.
        m_stateBuffer = state;
        if (state == eGiftState.kDisable)
        {
            m_goTicketTime.SetActive(true);
            SetTicketTime();
            // The coroutine is started by its string name so the string-based StopCoroutine calls
            // can stop it.
            StartCoroutine("co_TicketTimeUpdate");
        }
        else
        {
            m_goTicketTime.SetActive(false);
            StopCoroutine("co_TicketTimeUpdate");
        }
    }

    void OnEnable()
    {
        // Replays the stored state because disabling the object ended the coroutine. This restarts
        // the countdown if the row was still in kDisable.
        SetTicketTime(m_stateBuffer);
    }

    void OnDisable()
    {
        StopCoroutine("co_TicketTimeUpdate");
    }

    IEnumerator co_TicketTimeUpdate()
    {
        if (null == this)
        {
            yield break;
        }

        // Loops until it is stopped by name, the object is disabled or SetTicketTime leaves
        // kDisable.
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            SetTicketTime();
        }
    }

    /// <summary>
    /// 에너지 티켓시간 설정
    /// </summary>
    void SetTicketTime()
    {        
        // Computes the time until the next local midnight. Example: at 22:30:15, h = 1, m = 29 and
        // s = 45, so hours and minutes are shown. At 23:59:10, h and m are 0 and s is 50, so only
        // seconds are shown.
        DateTime nowTime = MBUtil.ToDateTimeFromNow().ToLocalTime();
        h = 23-nowTime.Hour;
        m = 59-nowTime.Minute;
        s = 60-nowTime.Second;
        // Seconds are shown only in the last hour, and minutes are dropped when zero. When hours,
        // minutes and seconds are all zero or less, the state is reset to kNone, which hides the
        // label and stops the countdown.
        if (h > 0)
        {
            if(m > 0)
            {                
                m_lbTicketTime.text = string.Format("{0}{1}", string.Format(MBText.time_hour_a, h), string.Format(MBText.time_minute, m));                                
            }
            else
            {
                m_lbTicketTime.text = string.Format("{0}", string.Format(MBText.time_hour_a, h));                                
            }
        }
        else if(m > 0)
        {
            if(s > 0)
            {
                m_lbTicketTime.text = string.Format("{0}{1}", string.Format(MBText.time_minute, m), string.Format(MBText.time_second, s));                
            }
            else
            {
                m_lbTicketTime.text = string.Format("{0}", string.Format(MBText.time_minute, m));                
            }
        }
        else if(s > 0)
        {
            m_lbTicketTime.text = string.Format("{0}", string.Format(MBText.time_second, s));;            
        }
        else
        {
            SetTicketTime(eGiftState.kNone);
        }
    }

    /// <summary>
    /// 보낸 티켓 수
    /// </summary>
    /// <returns></returns>
    bool isSendTicketToday()
    {
        // Returns true while more tickets may be sent today.
        bool ret = true;
        int cnt = 0;

        // 28003 티켓 보내기 수량 카운팅이 카카오 친구 랭킹과 리스트가 다르면 전체 데이터로 보낸다.          
        if (MBMainFrame.s_nTodaySendTicketCount >= 0)
        {
            if (Kakao3.IS_SNS_CONNECT)
                cnt = 30 - MBMainFrame.s_nTodaySendTicketCount;
            else
                cnt = 20 - MBMainFrame.s_nTodaySendTicketCount;
        }
        else if (LeaderBoardForKakao.FriendRanksGameServer != null)
        {
            Dictionary<string, MBFriendInfo>.Enumerator iter = LeaderBoardForKakao.FriendRanksGameServer.GetEnumerator();
            while (iter.MoveNext())
            {
                MBFriendInfo friend = iter.Current.Value;
                if (friend != null)
                {
                    if (!isSendTicket(friend))
                        cnt++;
                }
            }
        }
        
        // The limit is 30 when the SNS is connected and 20 otherwise. Example without SNS: a cnt
        // of 20 or more returns false.
        if (Kakao3.IS_SNS_CONNECT)
            ret = cnt >= 30 ? false : true;
        else
            ret = cnt >= 20 ? false : true;

        return ret;
    }

    /// <summary>
    /// Returns true when a ticket can still be sent to this friend, meaning there is no stamp or
    /// the stamp is not on today's local date. It returns false for a null friend.
    /// </summary>
    bool isSendTicket(MBFriendInfo friend)
    {
        if (friend == null)
            return false;

        long sendEnergy = friend.lSendEnergyTimeStamp;
        
        DateTime dbTimeStamp = MBUtil.ToDateTimeFromEpoch(sendEnergy).ToLocalTime();
        DateTime curTime = MBUtil.ToDateTimeFromNow().ToLocalTime();

        if (sendEnergy == 0 || dbTimeStamp.Day != curTime.Day)
            return true;
        else if (dbTimeStamp.Year != curTime.Year || dbTimeStamp.Month != curTime.Month)
            return true;
        return false;
    }
}
