/*
 * Builds the popup for choosing a friend to invite into a wait-room seat, with an optional second
 * list of recommended players. InitSetting filters and sorts MBUserInfo's game friends, adds one
 * grid row per friend, and in recommend mode starts SettingRecommendFriends on the main frame
 * object. SettingRecommendFriends starts a new random couple search only when the cooldown
 * measured from fInputTime has run out, and it then copies the static recommendation list into the
 * second grid. fInputTime is saved to PlayerPrefs in OnDestroy, loaded again in Awake, and checked
 * in LateUpdate to show or hide a disabled-button overlay. Closing the popup without a successful
 * invite sends a request to reopen seat m_slotNum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MBSelectInviteFriendPopup : MBPopupLayer
{
    public enum Key
    {
        // InviteFriend는 없어짐
        InviteFriend = 0,
    }

    /// <summary>
    /// The two resource paths share the same popup path prefix and differ only in the prefab name.
    /// </summary>
    public static string StateName = string.Format("{0}{1}", MBResConst.UI_POPUP_PATH, "Popup_SelectInviteFriend_170428");
    public static string StateName_Recommend = string.Format("{0}{1}", MBResConst.UI_POPUP_PATH, "Popup_SelectInviteCouple");

    const float WAITTIME = 30.0f;

    [Header("[MBSelectInviteFriendPopup]")]
    public MBGridOptimized m_gridFriend;

    /// <summary>
    /// This is the seat index passed to the wait-room scene, both for invites and for the seat-open
    /// request sent on close.
    /// </summary>
    public int m_slotNum;

    /// <summary>
    /// This becomes true only in an invite's success callback, so that CloseStart does not reopen
    /// the seat the friend was invited to.
    /// </summary>
    bool IsClickElement = false;
    public System.Action m_successCB;

    GameObject m_objTextNoMessage = null;
    UILabel m_lbCoupleNotify = null;
    public GameObject m_objBetaIcon = null;

    /// <summary>
    /// These are the filtered and sorted friends, and the grid row index is used directly as the
    /// index into this list.
    /// </summary>
    List<MBFriendInfo> listGameFriends = new List<MBFriendInfo>();

    #region Recommend Friend
    [Header("[Recommend Friends]")]
    public UIScrollView m_scrollView;
    public MBGridOptimized m_gridRecommendFriends = null;
    public GameObject m_recommendEmpty;
    public GameObject m_friendEmpty;
    public UISprite m_imgFriendGender;
    public UIButton m_btnRefresh = null;
    public GameObject m_objCurtains = null;
    public GameObject m_imgBtnDiable = null;
    public GameObject m_recommendEmpty_2 = null;
    /// <summary>
    /// This is a copy of FMRecommandCouple.s_listRecommandCouple, and entries are removed from it
    /// when an invite to them fails.
    /// </summary>
    List<FMRecommandCoupleInfo> listRecommendFriends = new List<FMRecommandCoupleInfo>();

    bool isRecommend = false;
    bool bFriendEmpty = false;

    /// <summary>
    /// This holds the Time.time of the last random couple search request, with 0 meaning none. It
    /// drives the nCoupleRandomSearchTime cooldown.
    /// </summary>
    float fInputTime = 0f;
    #endregion

    private void Awake()
    {
        // The value saved in OnDestroy under this key is read back, so the cooldown start can
        // carry over between popup instances.
        fInputTime = PlayerPrefs.GetFloat("RequestFuncCoupleRandomSearch_Time", 0); //게임 껏다켜도 유지

        if (fInputTime <= 0f)
            fInputTime = 0f;

        // Time.time counts from the start of the current run, so a saved value above the current
        // clock came from an earlier run and is discarded. For example, if 500 was saved and
        // Time.time is now 3, fInputTime becomes 0.
        if (fInputTime > 0f)
            if (Time.time < fInputTime)
                fInputTime = 0f;

        // If the cooldown is still running, the overlay is shown. For example, with fInputTime
        // 100, Time.time 130 and a 60-second cooldown, 30 < 60, so the overlay is turned on.
        if (fInputTime > 0f && ((Time.time - fInputTime) < FMRecommandCouple.nCoupleRandomSearchTime))
            if (m_imgBtnDiable != null)
                m_imgBtnDiable.SetActive(true);
    }

    private void OnDestroy()
    {
        // The cooldown start is saved so the next Awake can restore it.
        PlayerPrefs.SetFloat("RequestFuncCoupleRandomSearch_Time", fInputTime);
    }

    /// <summary>
    /// genderType ALL means no gender filter. A specific gender, in couple mode, limits the list to
    /// friends whose invite entry has that gender_type.
    /// </summary>
    public void InitSetting(int genderType, bool recommend = false)
    {
        if (genderType == (int)GENDER_TYPE.ALL)
        {
            if (m_objTextNoMessage == null)
            {
                // The no-message label is looked up only once and only for the ALL case, and a
                // missing child is tolerated.
                Transform trs = transform.Find("popup/textNoMessage");

                if(trs != null)
                    m_objTextNoMessage = trs.gameObject;
            }

            if (m_objTextNoMessage != null)
                m_objTextNoMessage.SetActive(false);
        }

        if( m_objBetaIcon != null)
            m_objBetaIcon.SetActive(false);

        // The beta icon is hidden first and shown again only in couple mode with a specific
        // gender.
        if (MBGamePlayManager.Instance().IsCouple == true && genderType != (int)GENDER_TYPE.ALL &&
            m_objBetaIcon != null)
        {
            m_objBetaIcon.SetActive(true);
        }
        
        listGameFriends.Clear();

        // 모집단은 다른 쪽에서 정보 불러와서 설정함.
        if (MBGamePlayManager.Instance().IsCouple == true && genderType != (int)GENDER_TYPE.ALL)
        {
            // In couple mode, friends with no ProfileURL are dropped. A friend is kept only if its
            // invite entry exists and matches the gender, and the other cases are only logged.
            for (int i = 0; i < MBUserInfo.Instance.listGameFriends.Count; ++i)
            {
                if (string.IsNullOrEmpty(MBUserInfo.Instance.listGameFriends[i].ProfileURL) == true)
                    continue;

                // This is a linear search by uid, and it gives null when the friend has no invite
                // entry.
                var inviteUid = MBUserInfo.Instance.listInviteFriendUids.Find(findObj => findObj.uid == MBUserInfo.Instance.listGameFriends[i].strUID);

                if (inviteUid != null && inviteUid.gender_type == genderType)
                {
                    Debug.Log(string.Format("Couple Add Friend: {0}, {1}", inviteUid.uid, inviteUid.gender_type));
                    listGameFriends.Add(MBUserInfo.Instance.listGameFriends[i]);
                }
                else if (inviteUid != null)
                {
                    Debug.Log(string.Format("Couple Add Failed Friend: {0}, {1}", inviteUid.uid, inviteUid.gender_type));
                }
                else
                {
                    Debug.Log(string.Format("Couple Uids Null Friend: {0}", MBUserInfo.Instance.listGameFriends[i].strUID));
                }
            }
        }
        else
        {
            // Outside couple mode, a friend is dropped only when ProfileURL, strNickname and
            // strOriNickname are all empty.
            for (int i = 0; i < MBUserInfo.Instance.listGameFriends.Count; ++i)
            {
                // ProfileURL이 없을수도 있지만, 없는 경우는 비활성화 표시가 안되는 오류가 발생함. 리스트 미리 추려야겠음
                if (string.IsNullOrEmpty(MBUserInfo.Instance.listGameFriends[i].ProfileURL) == true
                    && string.IsNullOrEmpty(MBUserInfo.Instance.listGameFriends[i].strNickname) == true
                    && string.IsNullOrEmpty(MBUserInfo.Instance.listGameFriends[i].strOriNickname) == true  // 게임 닉네임과 SNS 닉네임 둘다 없으면 비정상으로 넘김
                    )
                    continue;

                listGameFriends.Add(MBUserInfo.Instance.listGameFriends[i]);
            }
        }

        isRecommend = recommend;
        bFriendEmpty = false;

        // bFriendEmpty records an empty filtered list so the empty-state objects below and in
        // SettingRecommendFriends can be shown.
        int count = listGameFriends.Count;
        if (count <= 0)
        {
            bFriendEmpty = true;
        }
        else
        {
            // One row is added per friend before sorting. The rows are bound by index later, so
            // each row shows the friend at that position in the sorted list.
            for (int i = 0; i < count; ++i)
            {
                m_gridFriend.InsertObject();
            }

            // 리스트 정렬 (상단에 노출되는 간격을 차곡차곡 쌓이게 정렬)
            listGameFriends.Sort(CompareFriend);
        }

        // The element callback is set after the rows are inserted, and it reads listGameFriends by
        // index.
        m_gridFriend.OnElementUpdate = UpdateFriendElement;

        #region Recommend Friend
        // Only MALE and FEMALE change the gender icon, so other values keep the sprite already
        // set.
        if (genderType == (int)GENDER_TYPE.MALE)
            m_imgFriendGender.spriteName = "icon_male";
        else if (genderType == (int)GENDER_TYPE.FEMALE)
            m_imgFriendGender.spriteName = "icon_female";
        #endregion

        if (isRecommend)
        {
            // The coroutine runs on the main frame object, so its lifetime follows that object and
            // not this popup.
            MBGlobal.Instance().m_MainFrame.StartCoroutine(SettingRecommendFriends(bFriendEmpty));
        }
        else 
        {
            if (genderType == (int)GENDER_TYPE.ALL)
            {
                if (bFriendEmpty == true)
                {
                    if (m_objTextNoMessage != null)
                        m_objTextNoMessage.SetActive(true);
                }
            }
            else
            {
                // Outside recommend mode, a specific gender shows the recommendation-empty state,
                // hides the refresh button and curtains, and shows the friend-empty object only
                // when no friends passed the filter.
                m_btnRefresh.gameObject.SetActive(false);
                m_recommendEmpty.SetActive(true);
                m_recommendEmpty_2.SetActive(false);
                m_objCurtains.SetActive(false);
                m_friendEmpty.SetActive(bFriendEmpty);
            }
        }
    }

    public void RefreshRecommendSearch()
    {
        if (isRecommend)
        {
            #region Recommend Friend
            // The search is refused while the cooldown is running. For example, with fInputTime
            // 100, a 60-second cooldown and Time.time 150, the elapsed 50 < 60, so it only logs
            // and returns.
            if (fInputTime > 0f)
                if ((Time.time - fInputTime) < FMRecommandCouple.nCoupleRandomSearchTime)
                {
                    Debug.LogRed(string.Format("[{0}] Time: {1}", FMRecommandCouple.nCoupleRandomSearchTime, (Time.time - fInputTime)));
                    return;
                }

            // The bFriendEmpty value from the last InitSetting is reused for the empty-friend
            // indicator.
            MBGlobal.Instance().m_MainFrame.StartCoroutine(SettingRecommendFriends(bFriendEmpty));
            #endregion
        }
    }

    private void LateUpdate()
    {
        // This only checks while the overlay is active, and it turns the overlay off once the
        // cooldown has run out.
        if (m_imgBtnDiable != null)
            if (m_imgBtnDiable.activeInHierarchy == true)
            {
                // A start time of zero or below means no request is pending, so the overlay is
                // hidden and the value is normalized to 0.
                if (fInputTime <= 0f)
                {
                    m_imgBtnDiable.SetActive(false);
                    fInputTime = 0f;
                }
                else
                {
                    // With fInputTime 100 and a 60-second cooldown, the overlay is hidden from
                    // Time.time 160 on.
                    if ((Time.time - fInputTime) >= FMRecommandCouple.nCoupleRandomSearchTime)
                        m_imgBtnDiable.SetActive(false);
                }
            }
    }

    IEnumerator SettingRecommendFriends(bool friendEmpty)
    {
        // The list and grid are emptied before anything else, so they are emptied even when no new
        // request is made.
        listRecommendFriends.Clear();

        if (m_gridRecommendFriends != null)
            m_gridRecommendFriends.RemoveAll();

        #region Recommend Friend
        // A new request is made if none was ever made, the cooldown has run out, or the cached
        // recommendation list is empty. The last condition can bypass the cooldown.
        if (fInputTime == 0f || (Time.time - fInputTime) >= FMRecommandCouple.nCoupleRandomSearchTime || FMRecommandCouple.s_listRecommandCouple.Count <= 0)
        {
            // The cooldown starts when the request is sent, not when it finishes, and the overlay
            // turns on right away.
            fInputTime = Time.time;
            m_imgBtnDiable.SetActive(true);

            // This waits for the nested request coroutine to finish before the shared static list
            // is read.
            yield return MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncCoupleRandomSearch(FMRecommandCouple.s_MyData, null));
        }

        if (m_gridRecommendFriends != null)
        {
            // Whatever s_listRecommandCouple holds at this point is copied, whether it came from a
            // new request or an earlier one.
            listRecommendFriends.AddRange(FMRecommandCouple.s_listRecommandCouple);

            m_recommendEmpty.SetActive(false);
            m_objCurtains.SetActive(true);
            m_btnRefresh.gameObject.SetActive(true);
            // friendEmpty is the value passed in when the coroutine started, not the current
            // bFriendEmpty.
            m_friendEmpty.SetActive(friendEmpty);

            int count = listRecommendFriends.Count;
            if (count > 0)
            {
                m_recommendEmpty_2.SetActive(false);

                // 추천 리스트 생성
                for (int i = 0; i < count; ++i)
                {
                    m_gridRecommendFriends.InsertObject();
                }
            }
            else
            {
                m_recommendEmpty_2.SetActive(true);
            }

            // After the rows are added, the callback is set, the rows are refreshed, and the
            // scroll view is moved back to its start.
            m_gridRecommendFriends.OnElementUpdate = UpdateRecommendFriendElement;
            m_gridRecommendFriends.RefreshScrollElement();
            m_gridRecommendFriends.resetPosAll();
            m_scrollView.ResetPosition();
            m_scrollView.UpdatePosition();
        }
        #endregion
    }

    /// <summary>
    /// Entries are ordered in this sequence: favorites first, then invitable friends that are not
    /// offline, then non-empty names before empty ones, then names starting with Hangul, then names
    /// starting with an ASCII letter, then names not starting with an ASCII digit, and finally
    /// string CompareTo.
    /// </summary>
    int CompareFriend(MBFriendInfo a, MBFriendInfo b)
    {
        string strCompareA = string.Empty;
        string strCompareB = string.Empty;

        InviteFriendUID uidA = MBUserInfo.Instance.listInviteFriendUids.Find(findObj => findObj.uid == a.strUID);
        InviteFriendUID uidB = MBUserInfo.Instance.listInviteFriendUids.Find(findObj => findObj.uid == b.strUID);

        // A friend is a favorite when FavoriteManager has a PlayerPrefs key equal to its strUID.
        bool bFavA = FavoriteManager.Contains(a.strUID);
        bool bFavB = FavoriteManager.Contains(b.strUID);
        bool bValidA = false;
        bool bValidB = false;
        // A friend counts as valid only if it has an invite entry that is invitable and whose
        // location is not kOFFLINE.
        bValidA = uidA != null && uidA.is_inviteable == true && uidA.location != InviteFriendUID.eOnlineInfo.kOFFLINE;
        bValidB = uidB != null && uidB.is_inviteable == true && uidB.location != InviteFriendUID.eOnlineInfo.kOFFLINE;

        if (a == null && b == null)
            return 0;
        else if (a != null && b == null)
            return -1;
        else if (a == null && b != null)
            return 1;

        // Favorite status is checked before validity, so an offline favorite still sorts above an
        // online friend that is not a favorite.
        if (bFavA == true && bFavB == false) return -1;
        if (bFavA == false && bFavB == true) return 1;

        if (bValidA == true && bValidB == false) return -1;
        if (bValidA == false && bValidB == true) return 1;

        MBFriendInfo objKakaoFriendA = LeaderBoardForKakao.GetKakaoFriend(a);
        MBFriendInfo objKakaoFriendB = LeaderBoardForKakao.GetKakaoFriend(b);

        // When the social lookup finds the friend, the name used is the friend's socialInfo
        // nickname. Otherwise it is strNickname.
        if (objKakaoFriendA == null)
            strCompareA = a.strNickname;
        else
            strCompareA = a.socialInfo.NickName;

        if (objKakaoFriendB == null)
            strCompareB = b.strNickname;
        else
            strCompareB = b.socialInfo.NickName;

        // Two empty names compare as equal. A non-empty name sorts before an empty one.
        if (string.IsNullOrEmpty(strCompareA) && string.IsNullOrEmpty(strCompareB))
			return 0;
        else if (string.IsNullOrEmpty(strCompareA) == false && string.IsNullOrEmpty(strCompareB))
            return -1;
        else if (string.IsNullOrEmpty(strCompareA) && string.IsNullOrEmpty(strCompareB) == false)
            return 1;

        // Only the first character of each name decides the script groups below. For example, "가나"
        // sorts before "Abc" here.
        bool bKorA = IsKorean(strCompareA[0]);
        bool bKorB = IsKorean(strCompareB[0]);

        if (bKorA == true && bKorB == false) return -1;
        if (bKorA == false && bKorB == true) return 1;

        bool bEngA = IsEnglish(strCompareA[0]);
        bool bEngB = IsEnglish(strCompareB[0]);

        if (bEngA == true && bEngB == false) return -1;
        if (bEngA == false && bEngB == true) return 1;

        bool bNumA = IsNum(strCompareA[0]);
        bool bNumB = IsNum(strCompareB[0]);

        // Digits are checked the other way round: a name starting with a digit sorts after one
        // that does not. For example, "#a" sorts before "7x".
        if (bNumA == false && bNumB == true) return -1;
        if (bNumA == true && bNumB == false) return 1;

        // Names in the same group are ordered by string.CompareTo, which uses the current
        // culture's rules.
        return strCompareA.CompareTo(strCompareB);
    }

    /// <summary>
    /// These are the Unicode Hangul Syllables range U+AC00–U+D7A3 and the Hangul Compatibility Jamo
    /// range U+3131–U+318E.
    /// </summary>
    bool IsKorean(char ch)
    {
        if ((((int)ch >= 0xAC00) && ((int)ch <= 0xD7A3)) ||
                    (((int)ch >= 0x3131) && ((int)ch <= 0x318E)))
            return true;
        else
            return false;
    }

    /// <summary>
    /// These are the ASCII codes for 'a'–'z' (97–122) and 'A'–'Z' (65–90).
    /// </summary>
    bool IsEnglish( char ch )
    {
        if ((((int)ch >= 97) && ((int)ch <= 122)) ||
            (((int)ch >= 65) && ((int)ch <= 90)))
            return true;
        else
            return false;
    }

    /// <summary>
    /// These are the ASCII codes for '0'–'9'.
    /// </summary>
    bool IsNum(char c)
    {
        if ((int)c >= 48 && (int)c <= 57)
            return true;
        else
            return false;
    }

    public override void CloseStart()
    {
        // Unless the popup is closing after a successful invite, closing it in the wait room asks
        // the scene to set seat m_slotNum back to eOpen.
        if (IsClickElement == false)
        {
            if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
            {
                Scene012WaitRoom scene012 = MBUtil.GetScene012WaitRoom();

                if (scene012 != null)
                {
                    List<object> param = new List<object>();
                    // The request reads its parameters by position: the seat slot first, then the
                    // new seat state.
                    param.Insert(0, m_slotNum);
                    param.Insert(1, SEAT_STATE.eOpen);

                    scene012.SendNetworkReq(WAIT_ROOM_NETWORK.eSeatState, param);
                }
            }
        }

        // The flag is reset so the next close of this popup reopens the seat again, unless a new
        // invite succeeds.
        IsClickElement = false;

        // base.CloseStart runs only if closing has not already started, so repeated calls do not
        // start a second close.
        if (!IsCloseStart())
        {
            base.CloseStart();
        }
    }

    /// <summary>
    /// Sets isSameRoom on each invite entry: it becomes true when its uid matches the str_uid of
    /// any entry in l_ChessManRoomInfo.
    /// </summary>
    public static void UpdateJoinRoomFriends()
    {
        // All flags are cleared first, so entries that have left the room lose their mark.
        for( int i = 0; i < MBUserInfo.Instance.listInviteFriendUids.Count; ++i )
        {
            MBUserInfo.Instance.listInviteFriendUids[ i ].isSameRoom = false;
        }

        for( int i = 0; i < MBChessManManager.Instance().l_ChessManRoomInfo.Count; ++i )
        {
            MBChessManRoomInfo chessManRoomInfo_Temp = MBChessManManager.Instance().l_ChessManRoomInfo[ i ];

            for (int index = 0; index < MBUserInfo.Instance.listInviteFriendUids.Count; ++index)
            {
                // CompareTo returning 0 means the two strings are equal. This inner loop checks
                // every invite entry against each room entry.
                if (MBUserInfo.Instance.listInviteFriendUids[index].uid.CompareTo(chessManRoomInfo_Temp.str_uid) == 0)
                {
                    MBUserInfo.Instance.listInviteFriendUids[index].isSameRoom = true;
                }
            }
        }
    }

    /// <summary>
    /// Binds a friend row to its element. The element's click handler asks the wait-room scene to
    /// invite that friend into m_slotNum.
    /// </summary>
    void UpdateFriendElement(int index, int type, GameObject obj)
    {
        if (listGameFriends.Count <= index)
            return;

        var friendInfo = listGameFriends[index];
        if (friendInfo == null)
            return;

        SelectInviteFriendElement element = obj.GetComponent<SelectInviteFriendElement>();
        if (element == null)
            return;

        // This can be null when the friend has no invite entry, and it is passed to SetData as
        // null in that case.
        var inviteUid = MBUserInfo.Instance.listInviteFriendUids.Find(findObj => findObj.uid == friendInfo.strUID);
        element.SetData(friendInfo, inviteUid, () =>
        {
            // A new click first resets the success flag, so only this invite's success callback
            // can set it.
            IsClickElement = false;

            if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
            {
                Scene012WaitRoom scene012 = MBUtil.GetScene012WaitRoom();

                if ( scene012 != null)
                {
                    // The success callback sets the flag and then closes, so CloseStart leaves the
                    // seat as it is. The failure callback only shows an error popup.
                    scene012.OnClickedInviteFriend(friendInfo, m_slotNum, () =>
                    {
                        IsClickElement = true;

                        CloseStart();
                    }, () =>
                    {
                        // 초대 실패
                        MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, "초대장 발송에 실패했습니다.", 2, 34, false, false, false);
                    });
                }
            }
        });

        // The profile is refreshed right after the data is set.
        UpdateRankElementImage(index, type, obj);
    }

    /// <summary>
    /// This uses the same bounds check as UpdateFriendElement and then only calls the element's
    /// UpdateProfile.
    /// </summary>
    void UpdateRankElementImage(int index, int type, GameObject obj)
    {
        if (listGameFriends.Count <= index)
            return;

        SelectInviteFriendElement element = obj.GetComponent<SelectInviteFriendElement>();
        if (element == null)
            return;

        element.UpdateProfile();
    }

    #region Recommend Friend
    /// <summary>
    /// Binds a recommended player's row. When an invite to that player fails, the player is marked
    /// ignored and removed from the list and grid.
    /// </summary>
    void UpdateRecommendFriendElement(int index, int type, GameObject obj)
    {
        if (listRecommendFriends.Count <= index)
            return;

        FMRecommandCoupleInfo recommendInfo = listRecommendFriends[index];
        if (recommendInfo == null)
            return;

        SelectInviteRecommendElement element = obj.GetComponent<SelectInviteRecommendElement>();
        if (element == null)
            return;

        // The element passes the user's input and its own failure callback. Both are forwarded to
        // the scene together with this seat.
        element.SetUIView(recommendInfo, (input, onFailed) =>
        {
            if (MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
            {
                Scene012WaitRoom scene012 = MBUtil.GetScene012WaitRoom();

                if (scene012 != null)
                {
                    // 초대 성공
                    scene012.OnClickedRecommendFriend(recommendInfo, m_slotNum, input, () =>
                    {
                        // As with friend invites, setting the flag before closing stops CloseStart
                        // from reopening the seat.
                        IsClickElement = true;

                        CloseStart();
                    }, () =>
                    {
                        // 초대 실패
                        MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.waitroom_invite_error_offline, 2, 34, false, true, false);

                        // This marks the shared recommendation entry itself, because the list
                        // holds the same objects as s_listRecommandCouple.
                        recommendInfo.ignore = true;    // 초대 실패한 유저는 리스트에서 제외

                        if (onFailed != null)
                        {
                            onFailed();
                        }

                        // After this removal, the list is one entry shorter than the number of
                        // grid rows.
                        listRecommendFriends.Remove(recommendInfo);

                        // This removes one grid row so the row count again matches the list, and
                        // then the remaining rows are refreshed from the list by index.
                        m_gridRecommendFriends.RemoveObject(0, false);
                        m_gridRecommendFriends.RefreshScrollElement();
                        m_gridRecommendFriends.resetPosAll();
                        m_scrollView.ResetPosition();
                        m_scrollView.UpdatePosition();
                    });
                }
            }
        });
    }
    #endregion
}
