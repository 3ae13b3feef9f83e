/*
 * Shows a randomly chosen invitable friend on a button label and lets the player log in, reroll or
 * send that friend an invite. The active view is chosen by login state (view 0 when logged in,
 * view 1 when not), and a pick follows whenever the player becomes logged in. An invite runs in
 * order: a confirmation popup, the social message, a server log entry, m_onInvited, and then a
 * fresh pick. If no friend remains after an invite, the selection is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class MBRandomInviteButton : MonoBehaviour
{
	SocialUser m_selectedFriend;
	public UILabel m_text;

	public System.Action<SocialUser>		m_onInvited = null;
	public delegate bool ConditionCheckDelegate();
	public ConditionCheckDelegate		m_onConditionCheck = null;
	
	public UIButton			m_btnInvite;

	void Start()
	{
		GetComponent<MBUISelector>().SetActiveUI(MBUserInfo.Instance.IsCurrentSocialLogin() ? 0 : 1);
		RandomPick();
	}

	public void OnEnable()
	{
	}

	public void OnClickedLogin()
	{
		if (!MBUserInfo.Instance.IsCurrentSocialLogin())
		{
			StartCoroutine(MBNetworkHTTP.Instance().ProcessSNSLoginOnMainMenu(SocialExtension.BASE_SOCIAL_TYPE, () =>
			{
				GetComponent<MBUISelector>().SetActiveUI(0);
				RandomPick();
			}));
		}
	}

	public void OnClickedInvite()
	{
		if (m_selectedFriend == null)
		{
			MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_sns_title_invite, MBText.popup_sns_msg_invite_nofriend, 
				MBBasicBtn2Popup.MessageType.NOTICE_NOMAL, (int)E_DEPTH.PUPUP_TOP,
				false, false, false);
			return;
		}
		// The optional hook can veto the invite; returning false stops before the confirmation
		// popup appears, with no message shown.
		if(m_onConditionCheck != null && m_onConditionCheck() == false)
			return;
		MBBasicBtn2Popup popup = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.popup_sns_title_invite, string.Format(MBText.popup_sns_msg_invite, m_selectedFriend.NickName), false, false);
		popup.m_onBtn0 = () =>
		{
			MBGlobal.Instance().m_MainFrame.PushWaiting();
			SocialExtension.Instance.SendInviteMessage(m_selectedFriend, MBText.message_kakao_invite, (msgResult, bError) =>
			{
				MBGlobal.Instance().m_MainFrame.PopWaiting();

				if(msgResult)
				{
					StartCoroutine(MBNetworkHTTP.Instance().RequestFuncSNSMessageLog(m_selectedFriend, MB_SNS_MESSAGE_TYPE.INVITE, 0, new NetResponse((response) =>
					{
						if(m_onInvited != null)
							m_onInvited(m_selectedFriend);

						// After a logged invite, move on to another friend; if none remain,
						// clearing m_selectedFriend makes the next invite click show the no-friend
						// popup.
						if (!RandomPick())
						{
							m_selectedFriend = null;
							m_text.text = MBText.button_snsrequest_nofriend;
						}
					})));
				}
				else if (!RandomPick())
				{
					m_selectedFriend = null;
					m_text.text = MBText.button_snsrequest_nofriend;
				}
			});
		};
	}

	public void OnClickedRefresh()
	{
		if (!MBUserInfo.Instance.IsCurrentSocialLogin())
			return;

		if (!RandomPick())
		{
			MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_sns_title_invite, MBText.popup_sns_msg_invite_nofriend, 
				MBBasicBtn2Popup.MessageType.NOTICE_NOMAL, (int)E_DEPTH.PUPUP_TOP,
				false, false, false);
		}
	}

	public bool RandomPick()
	{
		if(! MBUserInfo.Instance.IsCurrentSocialLogin())
			return false;

		// The current selection is passed to the social layer, and the pick is drawn only from the
		// list it returns.
		List<SocialUser> list = SocialExtension.Instance.GetInvitableFriends(m_selectedFriend);
		if(list.Count == 0)
		{
			// The label shows the no-friend text, but m_selectedFriend keeps its old value;
			// callers that need it cleared do that themselves.
			m_text.text = MBText.button_snsrequest_nofriend;
			return false;
		}
		
		// The integer Random.Range excludes its upper bound, so the index always stays within the
		// list.
		int index = UnityEngine.Random.Range(0, list.Count);
		m_selectedFriend = list[index];

		string name = m_selectedFriend.NickName;
		// Long nicknames are cut to five characters, so "ABCDEFG" shows as "ABCDE..".
		if(name.Length > 5)
			name = name.Substring(0, 5) + "..";

		m_text.text = string.Format(MBText.button_snsrequest_friend, name);

		return true;
	}
}
