using UnityEngine;
using System.Collections;

/// <summary>
/// Title scene: runs the steps between the logo and the main menu, in order.
/// 1. version check (FuncAppVersionCheck): a forced update stops here; the emergency notices
///    it carries are shown;
/// 2. patch: the asset bundles of the version the reply names are downloaded or taken from the
///    cache (AssetBundleDownLoader);
/// 3. sign-in (SocialExtension -> Kakao), logging in when there is no signed-in user;
/// 4. game-server login (FuncSNSLogin);
/// 5. the data the main menu reads: design data, the card / character / dice tables, nation skill
///    data, user info, characters, day events (the building inventory follows through
///    MBSceneProcess);
/// 6. a new user (no nickname yet) chooses a nickname;
/// 7. the main menu, or straight back into the running game when the login says one is running.
/// </summary>
public class Scene002Title : MBSceneUIState
{
	// Set by SceneRestart before the common scene reloads: the title runs from the start again.
	public static bool m_bReSetStart;
	// True once the title flow has started in this run.
	public static bool bLoaded;

	// Asset bundles of the running version (from the version check).
	public static int m_nAssetBundleVersion;
	public static string m_strAssetBundleURL = string.Empty;

	// The error popup of the nickname input that is open now (set by MBUtil.PushNickNamePopup).
	public static MBBasicBtn1Popup m_nickNameErrorPopup;

	private MBInputNamePopup m_nickNamePopup;

	protected override void Start()
	{
		base.Start();

		bLoaded = true;
		m_bReSetStart = false;

		StartCoroutine(CoTitle());
	}

	protected override void Update()
	{
		base.Update();
	}

	public bool IsOpenNickNamePopup()
	{
		return m_nickNamePopup != null && m_nickNamePopup.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Back key: closes the nickname error popup, else the nickname input; nothing else to leave
	/// to here (the main frame offers to quit).
	/// </summary>
	public override void OnClickedBackKey()
	{
		if (m_nickNameErrorPopup != null && m_nickNameErrorPopup.gameObject.activeInHierarchy)
		{
			m_nickNameErrorPopup.CloseStart();
			m_nickNameErrorPopup = null;
			return;
		}

		if (IsOpenNickNamePopup())
		{
			m_nickNamePopup.CloseStart();
		}
	}

	private IEnumerator CoTitle()
	{
		MBNetworkHTTP http = MBNetworkHTTP.Instance();

		// 1. Version check. NetCall shows the popups of a failed call and retries on request.
		MBNetworkHTTP.VersionResponse version = new MBNetworkHTTP.VersionResponse();
		yield return StartCoroutine(http.RequestFuncAppVersionCheck(version));

		if (!version.isSuccess())
			yield break;

		if (version.m_eNoticeType == MB_NOTICE_TYPE.FORCED)
		{
			MBBasicBtn1Popup popup = MBUIStateManager.Instance.PushPopupBasic1Btn(MBText.http_update_title,
				string.Format(MBText.http_forced_update, version.m_latest_version), MBText.button_Confirm);
			popup.m_onBtn0 = () =>
			{
				Application.OpenURL(version.m_downloadLink);
				Application.Quit();
			};
			yield break;
		}

		// The server's emergency notices, one after another; a forced one opens its link and quits.
		foreach (MBEmergencyInfo info in version.m_emergencies)
		{
			bool bRead = false;
			MBUIStateManager.Instance.PushNotice(info.type, info.title, info.message, () =>
			{
				Application.OpenURL(info.link_url);
				if (info.type == MB_NOTICE_TYPE.FORCED)
					Application.Quit();
				else
					bRead = true;
			}, () => { bRead = true; });
			while (!bRead)
				yield return null;
		}

		m_strAssetBundleURL = version.m_strAssetBundleURL;
		m_nAssetBundleVersion = version.m_nAssetBundleVersion;

		// 2. Patch.
		yield return StartCoroutine(CoPatch());

		// 3. Sign-in.
		SocialUser user = null;
		bool bDone = false;
		SocialExtension.Instance.Init(SocialType.Kakao, (result) => { user = result; bDone = true; });
		while (!bDone)
			yield return null;

		while (user == null)
		{
			bDone = false;
			SocialExtension.Instance.Login(true, SocialType.Kakao, (result) => { user = result; bDone = true; });
			while (!bDone)
				yield return null;
		}

		// The option events of the signed-in player switch the event icons and marks on.
		Kakao3.LoadEventOptions();

		// 4. Game-server login.
		Container<int> tcpType = new Container<int>(0);
		MBNetworkHTTP.SNSLoginResponse login = new MBNetworkHTTP.SNSLoginResponse();
		yield return StartCoroutine(http.RequestFuncSNSLogin(tcpType, login));

		if (!login.isSuccess())
			yield break;

		// The signed-in player's friends who play the game (gifts, special present, comeback messages).
		if (SocialExtension.Instance.IsLogin(SocialType.Kakao))
		{
			bool bFriends = false;
			SocialExtension.Instance.RequestFriends(() => { bFriends = true; });
			while (!bFriends)
				yield return null;
		}

		// 5. Data for the main menu, shown by the lobby's common UI (top bar), which is readied first
		//    (its left menu shows the fortune cookie's time).
		yield return StartCoroutine(PopupFortuneCookie.RequestFuncFortuneCookie());
		yield return StartCoroutine(MBCommonUIManager.LoadUI(null));
		NetResponse result = new NetResponse();
		yield return StartCoroutine(http.RequestFuncDesignData(result));
		yield return StartCoroutine(http.RequestFuncCardConfig(result));
		yield return StartCoroutine(http.RequestFuncCharacterConfig(result));
		yield return StartCoroutine(http.RequestFuncDiceConfig(result));
		yield return StartCoroutine(http.RequestFuncNationItemDesignData(result));
		yield return StartCoroutine(http.RequestFuncUserInfo(result));
		yield return StartCoroutine(http.RequestFuncCharacterInven(result, 0));
		// The lobby shows the character and the dice in use.
		yield return StartCoroutine(http.RequestFuncDiceInven(false, null, result));
		yield return StartCoroutine(http.RequestFuncDayEvent(result));

		// 6. A new user picks a nickname first.
		if (string.IsNullOrEmpty(MBUserInfo.Instance.strNickname))
			yield return StartCoroutine(CoNickname());

		// 7. On to the main menu (MBSceneProcess loads the building inventory on the way), or back
		// into the game that is still running.
		MBUserInfo.Instance.m_needToSync = true;

		if (tcpType.contents == 1)
		{
			MBGlobal.Instance().SetDirectLogin(true);
			MBNetworkTcpManager.Instance().Init();
			MBNetworkTcpManager.Instance().Connection();
			MBSceneManager.Instance().ChangeScene(MB_SCENE._013_GAME);
		}
		else
		{
			MBSceneManager.Instance().ChangeScene(MB_SCENE._010_MAIN_MENU);
		}
	}

	/// <summary>
	/// Loads the manifest of the bundle version, downloads the bundles that are not cached (the
	/// downloader asks before a download) and loads the cached ones.
	/// </summary>
	private IEnumerator CoPatch()
	{
		AssetBundleDownLoader downLoader = AssetBundleDownLoader.Instance;

		bool bListed = false;
		downLoader.StartDownloadAssetbundle(m_strAssetBundleURL, m_nAssetBundleVersion, () => { bListed = true; });
		while (!bListed)
			yield return null;

		if (downLoader.TotalDownAssetCount > 0)
		{
			downLoader.StartDownloadCoroutine();
			while (!downLoader.IsCompleteDownload)
				yield return null;
		}

		if (downLoader.TotalCacheAssetCount > 0)
		{
			downLoader.StartCacheCoroutine();
			while (!downLoader.IsCompleteDownload)
				yield return null;
		}
	}

	/// <summary>
	/// Asks for a nickname until the server takes one. The name checks of the input run in
	/// MBUtil.PushNickNamePopup; the server's refusals show their reason and ask again.
	/// </summary>
	private IEnumerator CoNickname()
	{
		Container<int> retCode = new Container<int>(0);

		while (string.IsNullOrEmpty(MBUserInfo.Instance.strNickname))
		{
			string nickName = null;
			m_nickNamePopup = MBUtil.PushNickNamePopup((name) => { nickName = name; });

			while (nickName == null)
				yield return null;

			m_nickNamePopup.CloseStart();
			m_nickNamePopup = null;

			retCode.contents = 0;
			NetResponse result = new NetResponse();
			yield return StartCoroutine(MBNetworkHTTP.Instance().RequestFuncChangeNickname(nickName, retCode, result));

			if (result.isSuccess() && retCode.contents == 1)
				yield break;

			string contents = MBText.popup_input_text_error_message_banned;
			switch (retCode.contents)
			{
				case 1100: contents = string.Format(MBText.popup_input_text_error_message_exist, nickName); break;
				case 1102: contents = MBText.popup_input_text_error_message_specialSymbol; break;
				case 1103: contents = MBText.popup_input_text_error_message_length; break;
			}

			bool bClosed = false;
			m_nickNameErrorPopup = MBUIStateManager.Instance.PushPopupBasic1BtnOk(MBText.popup_input_text_error_title, contents, true);
			m_nickNameErrorPopup.onCloseStart = () => { bClosed = true; };
			while (!bClosed)
				yield return null;

			m_nickNameErrorPopup = null;
		}
	}
}
