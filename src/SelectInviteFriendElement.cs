/*
 * One row of an invite-friend list. SetData binds a friend and that friend's online-status record,
 * fills the name, profile image and favourite mark, and starts a coroutine that redraws the status
 * marks every second from the record. Tapping invite opens a confirm popup whose text depends on
 * how the channel the friend's money qualifies for compares with the player's own channel. Its Yes
 * button closes the popup and runs the onFinished callback given to SetData. A static flag shared
 * by every row stops a second confirm popup from opening until the first starts closing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SelectInviteFriendElement : MonoBehaviour
{
    /// <summary>
    /// Shared by all rows; it is set when a confirm popup opens and cleared in that popup's
    /// onCloseStart.
    /// </summary>
    [HideInInspector]
    public static bool m_bClicked = false;

    public UILabel m_nameLabel;
    public UITexture m_profileTex;
    public UIButton m_favoriteBT;
    public GameObject m_favoriteOn;
    public GameObject m_favoriteFrame;
    public GameObject m_on;
    public GameObject m_sended;
    public GameObject m_inGame;
    public GameObject m_joined;
    public GameObject m_check;
    public UIPlayAnimation m_inviteAni;

    /// <summary>
    /// Set by SetData; the handlers below read these, so they rely on SetData having run with a
    /// non-null info.
    /// </summary>
    MBFriendInfo m_friendInfo;
    InviteFriendUID m_onAirFriendInfo;
    Action m_onFinished;

    public ImageDownloader m_downLoader;

    //초대 추천친구
    public GameObject m_goRecommendTag; //추천친구 태그
    public GameObject m_goMessageBlockTag; //메세지 수신거부 태그
    public GameObject m_goInviteEndTag; //초대함 태그
    
    /// <summary>
    /// When not assigned, it is found by path in SetData; it is always hidden there.
    /// </summary>
    public GameObject m_goLock; //차단(맞고 고도화 이전까지 사용하지 않음)

    public void SetData(MBFriendInfo info, InviteFriendUID onAirFriendInfo, Action onFinished)
    {
        // A null info returns at once and leaves the row as it was. Otherwise every status mark
        // and tag is turned off first, so a reused row shows no stale state before UpdateState
        // redraws it.
        if (info == null)
            return;

        m_onAirFriendInfo = onAirFriendInfo;
        m_friendInfo = info;
        m_onFinished = onFinished;

        m_nameLabel.gameObject.SetActive(true);
        m_profileTex.gameObject.SetActive(true);
        m_favoriteBT.gameObject.SetActive(true);
        m_inviteAni.enabled = false;
        m_favoriteOn.SetActive(false);
        m_on.gameObject.SetActive(false);
        m_sended.SetActive(false);
        m_inGame.SetActive(false);
        m_joined.SetActive(false);
        //초대 추천친구
        if (null != m_goRecommendTag)
            m_goRecommendTag.SetActive(false);
        if (null != m_goMessageBlockTag)
            m_goMessageBlockTag.SetActive(false);
        if (null != m_goInviteEndTag)
            m_goInviteEndTag.SetActive(false);

        if (m_check != null)
            m_check.SetActive(false);


        // Name priority: the nickname from GetKakaoFriend when a match is found, else strNickname,
        // else strOriNickname when strNickname is empty.
        MBFriendInfo kakaoInfo = LeaderBoardForKakao.GetKakaoFriend(m_friendInfo);
        string strUserName = info.strNickname;

        if (string.IsNullOrEmpty(strUserName))
            strUserName = info.strOriNickname;

        m_nameLabel.text = kakaoInfo == null? strUserName : kakaoInfo.socialInfo.NickName;

        MBFriendInfo MyInfo = LeaderBoardForKakao.GetRankInfoKakaoAndGameFriend(m_friendInfo.strUID);

        // A missing rank entry yields a single space, which fails the length check below, so the
        // texture is hidden instead of requesting an image.
        string url = (MyInfo != null) ? MyInfo.ProfileURL : " ";
        if(url != null && url.Length > 2)
        {
            m_profileTex.enabled = true;
            MBImageDownload.Instance.SetProfileFromCache(m_profileTex, url, MBImageDownload.Instance.GetDefaultProfile(), true);
        }
        else
        {
            m_profileTex.enabled = false;
        }
     
        m_favoriteOn.SetActive(FavoriteManager.Contains(info.strUID));

        if (null == m_goLock)
        {
            Transform ButtonLock = transform.Find("Button/Lock");
            if (null != ButtonLock)
                m_goLock = ButtonLock.gameObject;
        }

        if (null != m_goLock)
            m_goLock.SetActive(false);

        // UpdateState draws the status at once and then again every second.
        StartCoroutine(UpdateState());
    }

    /// <summary>
    /// 프로필 이미지 강제로 갱신
    /// </summary>
    public void UpdateProfile()
    {
        // Requests the image through m_downLoader at 128x128 rather than through the cache helper
        // used by SetData; it does nothing without a friend or a downloader.
        if (m_friendInfo == null)
            return;

        if (m_downLoader == null)
        {
            return;
        }

        MBFriendInfo MyInfo = LeaderBoardForKakao.GetRankInfoKakaoAndGameFriend(m_friendInfo.strUID);

        string url = (MyInfo != null) ? MyInfo.ProfileURL : " ";
        m_downLoader.RequestProfileFromURLOrCache(m_profileTex, 128, 128, TextureFormat.ARGB32, url, MBImageDownload.Instance.GetDefaultProfile(), true);
    }

    IEnumerator UpdateState()
    {
        // Re-arms itself by starting a fresh coroutine after each one-second wait, and keeps going
        // until Unity stops the row's coroutines, e.g. when the object is disabled or destroyed.
        SetState();
        yield return new WaitForSeconds(1f);
        StartCoroutine(UpdateState());
    }

    void SetState()
    {
        // With no record, or with an offline friend, the marks keep whatever they last showed.
        if (m_onAirFriendInfo == null)
        {
            return;
        }

        if (m_onAirFriendInfo.location == InviteFriendUID.eOnlineInfo.kOFFLINE)
        {
            return;
        }

        m_sended.SetActive(false);
        m_inGame.SetActive(false);
        m_joined.SetActive(false);
        m_inviteAni.enabled = false;
        
        MBSelectInviteFriendPopup.UpdateJoinRoomFriends();

        // Any friend who is not offline gets the online mark, and exactly one of joined, sent, in
        // game or the invite animation is then shown.
        m_on.SetActive(true);
        if (m_onAirFriendInfo.isSameRoom)
        {
            m_joined.SetActive(true);
        }
        else
        {
            // Only in the wait room does a pending invite to this UID show the sent mark; it
            // returns before the in-game and animation checks.
            if(MBSceneManager.Instance().GetCurrentSceneState().m_eScene == MB_SCENE._012_WAIT_ROOM)
            {
                Scene012WaitRoom scene = MBUtil.GetScene012WaitRoom();
                if (scene != null)
                {
                    if (scene.IsInviteWaiting(m_onAirFriendInfo.uid))
                    {
                        m_sended.SetActive(true);
                        return;
                    }
                }
            }

            if (m_onAirFriendInfo.location == InviteFriendUID.eOnlineInfo.kGAME_PLAY ||
                m_onAirFriendInfo.location == InviteFriendUID.eOnlineInfo.kGAME_REWARD)
            {
                m_inGame.SetActive(true);
            }
            else
            {
                m_inviteAni.enabled = true;
            }
        }
    }

    public void OnClickedInviteFriend()
    {
        // Blocks re-entry while a confirm popup from any row is open.
        if (m_bClicked)
            return;

        MBSelectInviteFriendPopup.UpdateJoinRoomFriends(); //초대눌렀을 때 실시간 체크되도록

        string strNickName = "";

        MBFriendInfo kakaoInfo = LeaderBoardForKakao.GetKakaoFriend(m_friendInfo);
        // In speed mode, friends below level 5 get a notice that closes after 3 seconds instead of
        // an invite. Its sortingOrder is set directly so it draws above other popups.
        if (MBGlobal.Instance().IsSpeed && m_onAirFriendInfo.level < 5)
        {
            MBBasicBtn0Popup popup = MBUIStateManager.Instance.PushPopupBasic0BtnAutoClose(string.Empty, MBText.waitroom_invite_speed_under_lv5, 3f, true);
            if (null != popup)
            {
                UIPanel uiPanel = popup.gameObject.GetComponent<UIPanel>();
                if (null != uiPanel)
                {
                    uiPanel.sortingOrder = 5; // 다른 팝업보다 우선해야 하므로 set_UISorting() 대신에 바로 적용
                }
            }
        }
        else if(m_onAirFriendInfo.isSameRoom)
        {
            // A friend already in the same room only gets the joined mark; no popup opens.
            m_joined.SetActive(true);
            return;
        }
        else
        {
            strNickName = (kakaoInfo == null) ? m_friendInfo.strNickname : kakaoInfo.socialInfo.NickName;

            string strMsg = string.Empty;

            //추가설명 마힉은 서버 찿아서 분기
            InviteFriendUID yMatgoFriend = MBUserInfo.Instance.listInviteFriendUids.Find(findObj => findObj.uid == m_friendInfo.strUID);
            // The friend's game money plus safe money decides which channel they qualify for.
            double money = yMatgoFriend.game_money + yMatgoFriend.game_safe_money;
            int setChannel = MBDesignData.GetChannelFromMoney(money);
            int minChannel = 0;    
            List<int> channelList = new List<int>();
            foreach (var item in MBDesignData.m_ChannelInfoManager.ChannelList)
            {
                // Only channels whose opening money type is not NEW_CHALLENGER are candidates.
                int nChannel = (int)item.ID;
                int nOpenMoneyChannel = MBGamePlayManager.Instance().GetOpenGameMoneyChannel(nChannel);
                if (nOpenMoneyChannel != (int)CustomEnum.MB_GAME_MONEY_ID.NEW_CHALLENGER)
                {
                    channelList.Add(nChannel);
                }
            }
            if (channelList.Count > 0)
            {
                channelList.Sort((int x, int y) => {
                    if (x > y)
                        return 1;
                    else if (x < y)
                        return -1;
                    else
                        return 0;
                });

                // After sorting ascending, minChannel becomes the highest candidate not above
                // setChannel, or the lowest candidate when setChannel is below all of them. For
                // example, candidates 1, 2 and 4 with setChannel 3 give 2, and setChannel 0 gives
                // 1. With no candidates it stays 0.
                minChannel = (int)channelList[0];

                for (int i = 0; i < channelList.Count; i++)
                {
                    if (setChannel == (int)channelList[i])
                    {
                        minChannel = (int)channelList[i];
                        break;
                    }
                    else if (setChannel > (int)channelList[i])
                    {
                        minChannel = (int)channelList[i];
                    }
                    else
                        break;
                }
            }

            int myChannel = (int)MBGamePlayManager.Instance().m_eTypeChannel;
            int chanelGap = myChannel - minChannel;
            // The different-channel text, naming both channels, is used only when the player's
            // channel is above the friend's and the friend's is not CHANNEL_1; otherwise the plain
            // invite text is used.
            if (chanelGap > 0 && minChannel != (int)CustomEnum.CHANNEL_ID.CHANNEL_1)
            {
                strMsg = string.Format(MBText.invite_game_friends_different, strNickName,
                                                                            MBUtil.GetChannelName(myChannel),
                                                                            MBUtil.GetChannelName(minChannel));
            }
            else
            {
                strMsg = string.Format(MBText.invite_game_kakao1, strNickName);
            }

            // The flag is set before the popup is pushed; onCloseStart clears it, so the next
            // invite is allowed once this popup begins closing.
            m_bClicked = true;
            MBBasicBtn2Popup popup = MBUIStateManager.Instance.PushPopupBasic2Btn(MBText.ingame_invite, strMsg, MBText.button_Yes, MBText.button_No);
            popup.GetComponent<UIPanel>().sortingOrder = 10;

            popup.m_onBtn0 = delegate()
            {
                // If the row has lost its friend, Yes does nothing and the popup stays open;
                // otherwise it closes the popup and then runs onFinished.
                if (m_friendInfo == null)
                {
                    return;
                }

                popup.CloseStart();

                if (m_onFinished != null)
                    m_onFinished();

                if (m_friendInfo != null)
                {
                    string strTemp = string.Empty;
                    MBFriendInfo info = null;
                    if (LeaderBoardForKakao.FriendRanksGameServer != null)
                    {
                        foreach (var it in LeaderBoardForKakao.FriendRanksGameServer)
                        {
                            if (it.Value.strUID == m_friendInfo.strUID)
                            {
                                strTemp = it.Key;
                                info = it.Value;
                                break;
                            }
                        }
                    }

                    if (info == null && !string.IsNullOrEmpty(strTemp))
                        LeaderBoardForKakao.FriendRanksGameServer.Add(strTemp, m_friendInfo);
                }
            };

            popup.onCloseStart = delegate()
            {
                m_bClicked = false;
            };
        }
    }

    public void OnClickedFavorite()
    {
        // Taps are ignored without a friend or UID; otherwise the UID's membership in
        // FavoriteManager flips and m_favoriteOn follows it.
        if (m_friendInfo == null || m_friendInfo.strUID == null)
        {
            return;
        }

        if (FavoriteManager.Contains(m_friendInfo.strUID))
        {
            FavoriteManager.Delete(m_friendInfo.strUID);
            m_favoriteOn.SetActive(false);
        }
        else
        {
            FavoriteManager.Add(m_friendInfo.strUID);
            m_favoriteOn.SetActive(true);
        }
    }
}
