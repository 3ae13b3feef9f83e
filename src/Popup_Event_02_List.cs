/*
 * Shows the player's social friends who can receive a comeback message, lets the player tick some
 * of them within daily and total send limits, and sends the request to the server. Start clears
 * the shared comeback state in SocialExtension, builds the list, then rebuilds it after the
 * comeback request succeeds when SNS is connected. SetData filters friends into m_Friends and
 * refills the grid, and the grid binds each row through UpdateFriend. Tapping a row toggles the
 * selection through SetCheckBox, which refreshes the button and counters through UpdateSelectInfo.
 * Sending maps the selection to game UIDs and, on success, updates the counters and rebuilds the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class Popup_Event_02_List : MBPopupLayer
{
	private static Action bot;
	public static string StateName = $"{MBResConst.UI_POPUP_PATH}Popup_Event_05_List";
	public static string StateName_01 = $"{MBResConst.UI_POPUP_PATH}Popup_Event_06_List";
	
	[Header("[Popup_Event_05_List]")]
	public UIScrollView      m_friendScrollView;
	public MBGridOptimized        m_InvitabelFriendsGrid;
	public GameObject         m_goSendPresentOn;
	public GameObject         m_goSendPresentOff;
	public GameObject     	  m_goBtnTextOn;
	public GameObject     	  m_goBtnTextOff;
	public UILabel            m_lbTodayCount;
	public UILabel            m_lbTotalCount;
	
	
	/// <summary>
	/// Rows shown in the grid, where the grid index is the position in this list; SetData only
	/// appends to it, so a rebuild that must drop friends has to clear it first.
	/// </summary>
	List<SocialUser> m_Friends = new List<SocialUser>();
	/// <summary>
	/// Friends ticked by the player; a subset of m_Friends, emptied on every SetData because row
	/// indices may shift.
	/// </summary>
	List<SocialUser> m_selectFriends = new List<SocialUser>();
	
	public override void OnBackground()
	{
		base.OnBackground();
	}
	
	protected override void Start()
	{
		base.Start();

		// With the eligible UID list emptied, the first SetData keeps no friends, so the grid
		// starts empty; today's counters are zeroed here, but the total counters are not.
		SocialExtension.ComebackFriends_sns_uid.Clear();
		SocialExtension.ComebackFriendKs_succeeded_uid.Clear();
		SocialExtension.ComebackMsgTodaySendCount_Cur = 0;
		SocialExtension.ComebackMsgTodaySendCount_Max = 0;
		
		SetData();
		
		// Without an SNS connection no request is made, the list stays empty and no notice is
		// shown; a failed request also shows nothing.
		if (Kakao3.IS_SNS_CONNECT == true)
		{
			MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncComebackMsg(new NetResponse((ret) =>
			{
				if (ret.isSuccess() == true)
				{
					// A non-empty eligible list triggers a rebuild; if no buffered friend matched
					// it, or the list is empty, a notice is shown and closing that notice also
					// closes this popup.
					if (SocialExtension.ComebackFriends_sns_uid.Count > 0)
					{
						SetData();
						if (m_Friends.Count <= 0)
						{
							MBBasicBtn1Popup popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.event_201803_null_friend);
							popup.m_onBtn0 = delegate ()
							{
								CloseStart();
							};
						}
					}
					else
					{
						MBBasicBtn1Popup popup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, MBText.event_201803_null_friend);
						popup.m_onBtn0 = delegate ()
						{
							CloseStart();
						};
					}
				}
			})));
		}
	}

	public override void OnClickedBackKey()
	{
		this.OnClickClose();
	}

	public void OnClickClose()
	{
		CloseStart();
	}
	
	void OnEnable()
	{
		if (m_friendScrollView != null)
		{
			m_friendScrollView.ResetPosition();
		}
	}
	
	void SetData()
	{
		// The loop reads s_listSocialUserBuffer after the sort call. A friend is kept only if
		// messages are allowed, their UserID is in the eligible list, and they are not already in
		// m_Friends, so repeated calls add no duplicate rows.
		MBUtil.Sort_Name(SocialExtension.Instance.IngameSocialFriends);
		for (int i = 0; i < MBUtil.s_listSocialUserBuffer.Count; i++)
		{
			if (MBUtil.s_listSocialUserBuffer[i].isAllowedMessage == true && FindSendComeBackMsgFriends(MBUtil.s_listSocialUserBuffer[i].UserID) == true && !m_Friends.Contains(MBUtil.s_listSocialUserBuffer[i]))
			{
				m_Friends.Add(MBUtil.s_listSocialUserBuffer[i]);
			}
		}
		
		// The grid gets one slot per m_Friends index, and UpdateFriend turns each slot index back
		// into a friend.
		m_InvitabelFriendsGrid.OnElementUpdate = UpdateFriend;  
		m_selectFriends.Clear();
		m_InvitabelFriendsGrid.RemoveAll();
		for (int i=0;i<m_Friends.Count;i++)
		{
			m_InvitabelFriendsGrid.InsertObject(i);
		}

		//데이터 입력이 끝나면 스크롤을 0으로
		m_InvitabelFriendsGrid.SetScroll();
		m_friendScrollView.ResetPosition();
		m_InvitabelFriendsGrid.resetPosAll();
		
		UpdateSelectInfo();

		if (SocialExtension.ComebackMsgTotalSendCount_Cur < SocialExtension.ComebackMsgTotalSendCount_Max)
		{
			MBUtil.SetTextMultiLabel(m_goBtnTextOff, string.Format(MBText.event_201803_event2_count_btn, 0));
		}
		else
		{
			MBUtil.SetTextMultiLabel(m_goBtnTextOff, MBText.event_201803_event2_max_count);
		}
	}

	/// <summary>
	/// Linear, case-sensitive search of the shared eligible SNS UID list; returns false when the
	/// list is empty.
	/// </summary>
	private bool FindSendComeBackMsgFriends(string sns_uid)
	{
		for (int i = 0; i < SocialExtension.ComebackFriends_sns_uid.Count; i++)
		{
			if (SocialExtension.ComebackFriends_sns_uid[i].Equals(sns_uid) == true) 
			{
				return true;
			}
		}

		return false;
	}

	void UpdateFriend(int index, int type, GameObject obj)
	{
		// Guards slots whose index is past the current list, for example after the list shrinks.
		if (m_Friends.Count <= index)
			return;
		
		SocialUser friendInfo = m_Friends[index];
		SelectInviteFriendElement element = obj.GetComponent<SelectInviteFriendElement>();
		
		/// 프로파일 이미지는 재사용하는 텍스쳐에 다시 다운로드 해줌
		string url = friendInfo.ImageURL;
		// Grid elements are reused, so the profile image is loaded again into the element's own
		// texture at 128x128 RGB565.
		element.m_downLoader.RequestProfileFromURLOrCache(element.m_profileTex, 128, 128, TextureFormat.RGB565, url, null, true);
		
		element.m_favoriteFrame.SetActive(false);
		element.m_check.SetActive(m_selectFriends.Contains(friendInfo));
		
		element.m_nameLabel.text = friendInfo.NickName;
		
		// SetData keeps only friends who allow messages, so this tag is normally hidden; the tap
		// handler below still checks it and shows an error instead of selecting.
		element.m_goMessageBlockTag.SetActive(!friendInfo.isAllowedMessage);

		// Set replaces any earlier handler, so a reused element only toggles the friend it
		// currently shows.
		EventDelegate.Set(element.m_inviteAni.onFinished, delegate ()
		{
			if (element.m_goMessageBlockTag.activeInHierarchy == true)
			{
				MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, MBText.errormsg_kakao_16);
			}
			else
			{
				SetCheckBox(element.m_check, friendInfo);
			}
		});
	}

	/// <summary>
	/// The send button is enabled only while the total limit is not reached and the selection holds
	/// between 1 and today's maximum; for example, with today's maximum at 5, selecting 0 or 6
	/// friends disables it.
	/// </summary>
	private void UpdateSelectInfo()
	{
		if (SocialExtension.ComebackMsgTotalSendCount_Cur < SocialExtension.ComebackMsgTotalSendCount_Max)
		{
			if (m_selectFriends.Count > 0 && m_selectFriends.Count <= SocialExtension.ComebackMsgTodaySendCount_Max)
			{
				m_goSendPresentOn.SetActive(true);
				m_goSendPresentOff.SetActive(false);
			}
			else
			{
				m_goSendPresentOn.SetActive(false);
				m_goSendPresentOff.SetActive(true);
			}

			MBUtil.SetTextMultiLabel(m_goBtnTextOff, string.Format(MBText.event_201803_event2_count_btn, 0));
		}
		else
		{
			m_goSendPresentOn.SetActive(false);
			m_goSendPresentOff.SetActive(true);
			MBUtil.SetTextMultiLabel(m_goBtnTextOff, MBText.event_201803_event2_max_count);
		}

		MBUtil.SetTextMultiLabel(m_goBtnTextOn, string.Format(MBText.event_201803_event2_count_btn, m_selectFriends.Count));
		m_lbTodayCount.text = string.Format(MBText.event_201803_event2_today_count, SocialExtension.ComebackMsgTodaySendCount_Cur);
		m_lbTotalCount.text = string.Format(MBText.event_201803_event2_count, SocialExtension.ComebackMsgTotalSendCount_Cur);
	}
	
	/// <summary>
	/// Tapping a selected friend removes them. Adding one passes four limit checks in order, and
	/// each failed check shows its own notice and leaves the selection unchanged.
	/// </summary>
	private void SetCheckBox(GameObject checkMark, SocialUser user)
	{
		if (m_selectFriends.Contains(user))
		{
			m_selectFriends.Remove(user);
			checkMark.SetActive(false);
		}
		else
		{
			if (SocialExtension.ComebackMsgTotalSendCount_Cur >= SocialExtension.ComebackMsgTotalSendCount_Max)
			{
				MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, MBText.event_201803_popup_max);
				return;
			}

			// The selection plus the sent count must stay below the maximum before another friend
			// is added: with a total maximum of 10 and 8 already sent, a third pick gives 2+8=10
			// and is refused, so at most 2 can be picked.
			if ((m_selectFriends.Count + SocialExtension.ComebackMsgTotalSendCount_Cur) >= SocialExtension.ComebackMsgTotalSendCount_Max)
			{
				MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, MBText.event_201803_popup_max_member);
				return;
			}

			if (SocialExtension.ComebackMsgTodaySendCount_Cur >= SocialExtension.ComebackMsgTodaySendCount_Max)
			{
				MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, MBText.event_201803_popup_today_max);
				return;
			}

			// Same rule for today: with a maximum of 5 and 3 sent today, the player can pick 2
			// friends.
			if ((m_selectFriends.Count + SocialExtension.ComebackMsgTodaySendCount_Cur) >= SocialExtension.ComebackMsgTodaySendCount_Max)
			{
				MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, MBText.event_201803_popup_max_member);
				return;
			}
			
			m_selectFriends.Add(user);
			checkMark.SetActive(true);
		}
		
		UpdateSelectInfo();
	}

	public void OnClickedSendComeBackEvent()
	{
		if (m_selectFriends.Count == 0)
			return;
		
		MBBasicBtn2Popup popup = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(string.Empty, string.Format(MBText.event_201803_event2_send, m_selectFriends.Count), true, false);
		popup.m_onBtn1 = delegate()
		{
		};
		
		// The response handler is built before confirmation; PopWaiting runs whether or not the
		// request succeeds, balancing the PushWaiting after the request starts.
		NetResponse result = new NetResponse((ret) =>
		{
			if (ret.isSuccess() == true)
			{
				// The succeeded IDs are game UIDs, and each one is mapped back to a selected
				// friend before the game message is sent; IDs without a match are skipped.
				for (int i = 0; i < SocialExtension.ComebackFriendKs_succeeded_uid.Count; i++)
				{
					SocialUser socialInfo = FindSelectFriends(SocialExtension.ComebackFriendKs_succeeded_uid[i]);
					if (socialInfo != null)
					{
						Kakao3.SendGameMessage(Kakao3.eGameMsg.GameMsg_ComeBack, socialInfo);
					}
				}
				
				MBUIStateManager.Instance.PushPopupBasic1BtnOk(string.Empty, string.Format(MBText.event_201803_event2_send_success, SocialExtension.ComebackFriendKs_succeeded_uid.Count));
				// Counters grow by the number of successful sends, not by the selection size.
				SocialExtension.ComebackMsgTodaySendCount_Cur += SocialExtension.ComebackFriendKs_succeeded_uid.Count;
				SocialExtension.ComebackMsgTotalSendCount_Cur += SocialExtension.ComebackFriendKs_succeeded_uid.Count;
				
				for (int i = 0; i < SocialExtension.ComebackFriendKs_succeeded_uid.Count; i++)
				{
					string strMyUid = GetSnsUidFromUid(SocialExtension.ComebackFriendKs_succeeded_uid[i]);
					if (!string.IsNullOrEmpty(strMyUid))
					{
						SocialExtension.ComebackFriends_sns_uid.Remove(strMyUid);
					}
				}

				// Sent friends are no longer in the eligible list, and clearing first lets SetData
				// drop their rows.
				m_Friends.Clear();
				SetData();
				MBUserInfo.Instance.MailAdd();
			}
			
			MBGlobal.Instance().m_MainFrame.PopWaiting();
		});
		
		popup.m_onBtn0 = delegate()
		{
			// A selected friend with no matching game friend is left out, so the request can hold
			// fewer IDs than the count shown in the confirmation.
			List<string> pid_list = new List<string>();
			for (int i=0;i<m_selectFriends.Count;i++)
			{
				string strUID = GetUIDFromSocialUser(m_selectFriends[i]);
				if (!string.IsNullOrEmpty(strUID))
				{
					pid_list.Add(strUID);
				}
			}
			
			MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncComebackMsg(pid_list, result));
			popup.CloseStart();
			MBGlobal.Instance().m_MainFrame.PushWaiting();
		};
	}
	
	/// <summary>
	/// Converts the game UID to an SNS UserID and returns the first selected friend with that ID;
	/// returns null when nothing matches or the conversion gives an empty string.
	/// </summary>
	private SocialUser FindSelectFriends(string uid)
	{
		for (int i = 0; i < m_selectFriends.Count; i++)
		{
			string snsUid = GetSnsUidFromUid(uid);
			if (!string.IsNullOrEmpty(snsUid))
			{
				if (m_selectFriends[i].UserID.Equals(snsUid))
				{
					return m_selectFriends[i];
				}
			}
		}

		return null;
	}
	
	/// <summary>
	/// Searches the game friend list for an entry with the same social UserID and skips entries
	/// without social info; returns an empty string when none is found.
	/// </summary>
	private string GetUIDFromSocialUser(SocialUser socialUser)
	{
		for (int i = 0; i < MBUserInfo.Instance.listGameFriends.Count; i++)
		{
			if (MBUserInfo.Instance.listGameFriends[i].socialInfo != null
				&& MBUserInfo.Instance.listGameFriends[i].socialInfo.UserID.Equals(socialUser.UserID))
			{
				return MBUserInfo.Instance.listGameFriends[i].strUID;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Reverse of GetUIDFromSocialUser: returns the social UserID of the first game friend with
	/// this UID, or an empty string.
	/// </summary>
	private string GetSnsUidFromUid(string uid)
	{
		for (int i = 0; i < MBUserInfo.Instance.listGameFriends.Count; i++)
		{
			if (MBUserInfo.Instance.listGameFriends[i].socialInfo != null
				&& MBUserInfo.Instance.listGameFriends[i].strUID.Equals(uid))
			{
				return MBUserInfo.Instance.listGameFriends[i].socialInfo.UserID;
			}
		}

		return string.Empty;
	}
}
