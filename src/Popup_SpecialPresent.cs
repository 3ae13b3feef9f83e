/*
 * Lets the player pick exactly three friends to receive a special gift, then sends it. Start
 * builds m_appFriends from MBUtil.s_listSocialUserBuffer, friends who accept messages first, and
 * closes at once if fewer than three accept messages. The recycled grid calls UpdateFriend for
 * each row index. The row's invite animation then toggles the pick through SetCheckBox, which caps
 * picks at three. Sending waits for the SNS friend coroutine, confirms, requests the gift with
 * game UIDs, and on success messages each picked friend. Closing asks first, and on OK sends a
 * type-2 gift request with no list.
 */
using UnityEngine;
using System.Collections.Generic;
using Kakaogame.SDK;

public class Popup_SpecialPresent : MBPopupLayer
{
	public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_SpecialPresent";
	
	public UIScrollView m_friendScrollView;
	public MBGridOptimized m_InvitabelFriendsGrid;

	public GameObject m_goSendPresentOn;
	public GameObject m_goSendPresentOff;

	public UILabel m_lbSelectCount;

	/// <summary>
	/// The row index in the grid is the index into m_appFriends; m_selectFriends holds at most
	/// three entries.
	/// </summary>
	List<SocialUser> m_appFriends      = new List<SocialUser>();
	List<SocialUser> m_selectFriends    = new List<SocialUser>();

	/// <summary>
	/// Stays false until co_RequestFuncSNSFriend finishes; OnClickedSendPresent does nothing before
	/// then.
	/// </summary>
	private bool isResponseFuncSNSFriend = false;

	/// <summary>
	/// Holds the most recent confirmation popup, for either close or send, so the back key closes
	/// it before opening another.
	/// </summary>
	private MBBasicBtn2Popup m_alretPopup;

	/// <summary>
	/// True from the send confirmation until the server answers; a tap in between only pushes the
	/// waiting indicator.
	/// </summary>
	private bool m_isRequestSpecialGift = false;

	public override void OnBackground()
	{
		base.OnBackground();
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();

		// The friend list is sorted by name first, and the loops below read
		// MBUtil.s_listSocialUserBuffer.
		MBUtil.Sort_Name(SocialExtension.Instance.IngameSocialFriends);

		for(int i = 0; i < MBUtil.s_listSocialUserBuffer.Count; ++i)
		{
			if( MBUtil.s_listSocialUserBuffer[i].isAllowedMessage )
				m_appFriends.Add( MBUtil.s_listSocialUserBuffer[i] );		
		}

        // With fewer than three friends who accept messages, three can never be picked, so the
        // popup closes and the grid is never filled.
        if (m_appFriends.Count < 3)
        {
            CloseStart();
            
            return; // close 처리 후 리턴.
        }


		// A second pass adds friends who block messages after the others. They are still shown,
		// but tapping one only shows a notice.
		for(int i = 0; i < MBUtil.s_listSocialUserBuffer.Count; ++i)
		{
			if( ! MBUtil.s_listSocialUserBuffer[i].isAllowedMessage )
				m_appFriends.Add( MBUtil.s_listSocialUserBuffer[i] );		
		}

		m_InvitabelFriendsGrid.OnElementUpdate = UpdateFriend;
		SetFriends();
		UpdateSelectInfo();

        StartCoroutine(co_RequestFuncSNSFriend());
		
		m_isRequestSpecialGift = false;
	}

    System.Collections.IEnumerator co_RequestFuncSNSFriend() {
        isResponseFuncSNSFriend = false;
        yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSNSFriend(SocialExtension.Instance.IngameSocialFriends, SocialExtension.Instance.InvitableFriends, null));
        isResponseFuncSNSFriend = true;
    }

    public override void OnClickedBackKey()
    {
		OnClickClose();
    }

	/// <summary>
	/// A back-key press while the confirmation is open closes only that confirmation. Otherwise
	/// this opens one whose OK sends the type-2 request before closing.
	/// </summary>
	public void OnClickClose()
    {
        // 팝업 by it's nature는 backKey가동시 
		// [OnClickedBackKey] 상단에서 Direct로 호출해서 중복 체크 삽입.
		if (m_alretPopup != null && m_alretPopup.gameObject.activeInHierarchy)
        {
			m_alretPopup.CloseStart();
            return;
        }

		m_alretPopup = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.popup_sns_title_invite, MBText.SpecialGifts_close_txt, true, false);
        m_alretPopup.m_onBtn1 = () =>
        {
        };

        m_alretPopup.m_onBtn0 = () =>
        {
            MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncKakaoUserSpecialGift(2, null, null));
            CloseStart();
        };
    }

	void OnEnable()
	{
		if (m_friendScrollView != null) {
			m_friendScrollView.ResetPosition();
		}
	}

	void SetFriends()
	{
		// Clearing the picks here keeps check marks and the counter in line with the rebuilt rows.
		m_selectFriends.Clear();
		m_InvitabelFriendsGrid.RemoveAll();

		for(int i = 0; i < m_appFriends.Count; ++i)
			((MBGrid)m_InvitabelFriendsGrid).InsertObject(i, 0, true);

		m_InvitabelFriendsGrid.SetScroll(0, false, false, 5.0f);
		
		m_friendScrollView.ResetPosition();
		m_InvitabelFriendsGrid.resetPosAll();
	}

	void UpdateFriend(int index, int type, GameObject obj)
	{
        // Rows past the end of the list are left as they are.
        if (m_appFriends.Count <= index) return;

        SocialUser friendInfo = m_appFriends[index];
        SelectInviteFriendElement element = obj.GetComponent<SelectInviteFriendElement>();

		string url = friendInfo.ImageURL;

		// Grid objects are reused, so every field, including the check mark taken from
		// m_selectFriends, is set again for the friend now at this index.
		element.m_downLoader.RequestProfileFromURLOrCache( element.m_profileTex, 128, 128, TextureFormat.RGB565, url, null, true );
        element.m_favoriteFrame.SetActive(false);
		element.m_check.SetActive(m_selectFriends.Contains(friendInfo));
		element.m_nameLabel.text = friendInfo.NickName;

        // The recommended tag comes from the Kakao invitable-friend profile when there is one,
        // otherwise from the friend's own flag.
        KGKakaoProfile profile = KakaoFriends.Instance.GetInvitableFriend(friendInfo);
        if (profile != null)
            element.m_goRecommendTag.SetActive(profile.isRecommended);
        else
            element.m_goRecommendTag.SetActive(friendInfo.isRecommendFriend);

        element.m_goMessageBlockTag.SetActive(!friendInfo.isAllowedMessage);

        // EventDelegate.Set replaces the previous handler, so a reused row never acts on the
        // friend it showed before.
        EventDelegate.Set(element.m_inviteAni.onFinished, () =>
            {
                if ( element.m_goMessageBlockTag.activeInHierarchy )
                {
                    MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, MBText.errormsg_kakao_16, true, 2.5f);
                }
                else
                {
                    SetCheckBox(element.m_check, friendInfo);
                }
            });
	}

	void UpdateSelectInfo()
	{
		// The send button art turns on only at exactly three picks; with 2 it stays off and the
		// counter shows 2.
		if ( m_selectFriends.Count == 3 )
		{
            m_goSendPresentOn.SetActive(true);
            m_goSendPresentOff.SetActive(false);
		}
        else
        {
			m_goSendPresentOn.SetActive(false);
			m_goSendPresentOff.SetActive(true);
        }

		m_lbSelectCount.text = string.Format(MBText.SpecialGifts_Selected_friends_Count, m_selectFriends.Count);
	}

	void SetCheckBox(GameObject checkMark, SocialUser user)
	{
		if (m_selectFriends.Contains(user))
		{
			m_selectFriends.Remove(user);
			checkMark.SetActive(false);
		}
		else
		{
			// A fourth pick is refused with a notice, and the list and check mark stay unchanged.
			if( m_selectFriends.Count >= 3 )
			{
				MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, MBText.text_friend_max_member, true, 2.5f);
				return;
			}

			m_selectFriends.Add(user);
			checkMark.SetActive(true);
		}

		UpdateSelectInfo();
	}


	public void OnClickedSendPresent()
	{
		// This guard asks only for at least one pick, not three.
		if( 0 == m_selectFriends.Count ||
            false == isResponseFuncSNSFriend )
			return;

		if (m_isRequestSpecialGift)
		{
			MBGlobal.Instance().m_MainFrame.PushWaiting();
			return;
		}


        MBBasicBtn2Popup popup = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.popup_sns_title_invite, MBText.SpecialGifts_Send_txt, true, false);
        popup.m_onBtn1 = () =>
        {
        };

		// After every response the waiting indicator is removed and the flag is cleared, whether
		// or not it succeeded. Only success sends the messages and closes.
		NetResponse result = new NetResponse((NetResponse ret) =>
			{
				if( ret.isSuccess() )
				{
                    for (int i = 0; i < m_selectFriends.Count; i++)
                    {
						Kakao3.SendGameMessage(Kakao3.eGameMsg.GameMsg_SpecialPresent, m_selectFriends[i]);

						LogDataForKakao logData = new LogDataForKakao();
						logData.label = m_selectFriends[i].socialType.ToString();
						LogForKakao.SendActionLog(LogForKakao.eActionLog.social_specialGift, logData);
                    }

					MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, MBText.SpecialGifts_Send_txt1, true, 2.5f);
					CloseStart();
				}

				MBGlobal.Instance().m_MainFrame.PopWaiting();
				m_isRequestSpecialGift = false;

			});

		popup.m_onBtn0 = () =>
        {
            // Each picked friend is mapped to a game UID; a friend with no matching game friend
            // adds "-1".
            List<string> pass = new List<string>();

            for (int i = 0; i < m_selectFriends.Count; i++)
            {
                string f = GetUIDFromSocialUser( m_selectFriends[i] );
                pass.Add(f);
            }

            MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncKakaoUserSpecialGift(1, pass, result));
            popup.CloseStart();

			// Paired with the PopWaiting in the response callback.
			MBGlobal.Instance().m_MainFrame.PushWaiting();
			m_isRequestSpecialGift = true;
		};

        m_alretPopup = popup;
    }

	string GetUIDFromSocialUser( SocialUser socialUser )
	{
		// Linear search of the game friends by social UserID. Entries without social info are
		// skipped, and "-1" is returned when none match.
		for( int i = 0; i < MBUserInfo.Instance.listGameFriends.Count; ++i )
		{
			if( MBUserInfo.Instance.listGameFriends[i].socialInfo != null &&
				MBUserInfo.Instance.listGameFriends[i].socialInfo.UserID.Equals( socialUser.UserID ) == true )
			{
				return MBUserInfo.Instance.listGameFriends[i].strUID;
			}
		}

		return "-1";
	}
}
