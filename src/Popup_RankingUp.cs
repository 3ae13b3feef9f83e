/*
 * Shows the local player and a friend side by side after a ranking change, and lets the player
 * send that friend a boast. SetData fills both rows and resets the request flag. The top row takes
 * its picture and name from the local user, and its rank and score from infoUp. OnClickBoast opens
 * a confirmation popup. Accepting it starts the server request on the main frame. On success, the
 * callback sends a Kakao game message to the friend, logs it, shows a notice and closes. Update
 * re-applies cached profile pictures every frame.
 */
using UnityEngine;

public class Popup_RankingUp : MBPopupLayer
{
	public static string StateName = MBResConst.UI_POPUP_PATH + "Popup_RankingUp";

	/// <summary>
	/// Set when the boast is confirmed and cleared only by SetData, so a failed request also blocks
	/// further boasts until new data arrives.
	/// </summary>
	private bool m_bRequestBoast = false;

	public UITexture m_profileTexUp;
	public GameObject m_goRankUp;
	public UILabel m_lbNickNameUp;
	public UILabel m_lbTopMoneyUp;

	public UITexture m_profileTexDown;
	public GameObject m_goRankDown;
	public UILabel m_lbNickNameDown;
	public UILabel m_lbTopMoneyDown;

	/// <summary>
	/// These start as empty objects so Update has something to check before SetData replaces them.
	/// </summary>
	private MBFriendInfo m_infoUp   = new MBFriendInfo();
	private MBFriendInfo m_infoDown = new MBFriendInfo();

	public override void OnBackground()
	{
		base.OnBackground();
	}

	protected override void Start ()
	{
		base.Start ();
	}

	public void OnClickClose() 
	{
		CloseStart();
	}

	public void OnClickBoast()
	{
		if (m_bRequestBoast)
			return;

		MBBasicBtn2Popup popup = MBUIStateManager.Instance.PushPopupBasic2BtnOkOrCancel(MBText.popup_sns_title_invite, MBText.RankingUp_Send_txt, true, false);
		popup.m_onBtn1 = () =>
        {
        };

		// Acts only on success; a failed response leaves the popup open and m_bRequestBoast set.
		NetResponse result = new NetResponse((NetResponse ret) =>
			{
				if( ret.isSuccess() )
				{
					Kakao3.SendGameMessage(Kakao3.eGameMsg.GameMsg_Boast, m_infoDown.socialInfo);

					LogDataForKakao logData = new LogDataForKakao();
					logData.label = m_infoDown.socialInfo.socialType.ToString();
					LogForKakao.SendActionLog(LogForKakao.eActionLog.social_rankBoast, logData);
					
					MBUIStateManager.Instance.PushPopupBasic6BtnAutoClose(MBText.popup_sns_title_invite, string.Format(MBText.RankingUp_msg ,m_infoDown.socialInfo.NickName), true, 4.5f);
					CloseStart();
				}
			});

		popup.m_onBtn0 = () =>
		{
			m_bRequestBoast = true;
			// The coroutine runs on the main frame rather than on this popup, so it keeps running
			// after the confirmation popup and this one close.
			MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncOverTake(m_infoUp, m_infoDown, result));
			popup.CloseStart();
		};
	}

	void Update()
    {
        // A URL counts only when it is longer than two characters, the same test SetData uses, so
        // an empty or near-empty URL keeps the texture as it is.
        if (m_infoUp != null && m_infoUp.ProfileURL != null && m_infoUp.ProfileURL.Length > 2)
        {
            MBImageDownload.Instance.SetProfileFromCache(m_profileTexUp, m_infoUp.ProfileURL, MBImageDownload.Instance.GetDefaultProfile(),true);
        }

		if (m_infoDown != null && m_infoDown.ProfileURL != null && m_infoDown.ProfileURL.Length > 2)
        {
            MBImageDownload.Instance.SetProfileFromCache(m_profileTexDown, m_infoDown.ProfileURL, MBImageDownload.Instance.GetDefaultProfile(),true);
        }
    }

	public void SetData(MBFriendInfo infoUp, MBFriendInfo infoDown)
	{
		// If either input is null, an error is logged and the previous data and flag stay as they
		// were.
		if (infoUp == null || infoDown == null)
		{
			Debug.LogError("Popup_RankingUp::SetData(), (null == infoUp || null == infoDown)");
			return;
		}

		m_infoUp   = infoUp;
		m_infoDown = infoDown;

        // The top row's picture comes from the local user's own profile URL, not from infoUp. If
        // there is no usable URL, the texture is hidden.
        string strProfileUp = MBUserInfo.Instance.ProfileURL;
        if (strProfileUp != null && strProfileUp.Length > 2)
        {
            m_profileTexUp.enabled = true;
			MBImageDownload.Instance.RequestProfileFromURLOrCache(m_profileTexUp, 128, 128, TextureFormat.RGB565, strProfileUp, MBImageDownload.Instance.GetDefaultProfile());
        }
        else
        {
            m_profileTexUp.enabled = false;
        }
		
		MBUtil.SetTextMultiLabel(m_goRankUp, string.Format(MBText.Ranking_num, infoUp.nFriendRanking));
        // SNS 닉네임으로 처리하도록 수정됨
		m_lbNickNameUp.text = MBUserInfo.Instance.socialInfo == null ? MBUserInfo.Instance.strNickname : MBUserInfo.Instance.socialInfo.NickName;
		
		m_lbTopMoneyUp.text  = MBUtil.GetMoneyStringTwoLayer(infoUp.dScore);

		strProfileUp = infoDown.ProfileURL;
        if (strProfileUp != null && strProfileUp.Length > 2)
        {
            m_profileTexDown.enabled = true;
            MBImageDownload.Instance.RequestProfileFromURLOrCache(m_profileTexDown, 128, 128, TextureFormat.RGB565, strProfileUp, MBImageDownload.Instance.GetDefaultProfile());
        }
        else
        {
            m_profileTexDown.enabled = false;
        }

		MBUtil.SetTextMultiLabel(m_goRankDown, string.Format(MBText.Ranking_num, infoDown.nFriendRanking));
		// Looks up the friend's Kakao entry; with no match, the row falls back to infoDown's
		// stored nickname.
		MBFriendInfo socialInfo = LeaderBoardForKakao.GetKakaoFriend(infoDown);
		
        // SNS 닉네임으로 처리하도록 수정됨
		m_lbNickNameDown.text = socialInfo == null ? infoDown.strNickname : socialInfo.socialInfo.NickName;
		m_lbTopMoneyDown.text  = MBUtil.GetMoneyStringTwoLayer(infoDown.dScore);

		m_bRequestBoast = false;
	}
}
