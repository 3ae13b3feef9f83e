using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static GameFixture;

/// <summary>
/// Lobby and account jobs from the main menu: mailbox, fortune cookie, nickname change, profile, coupon,
/// options, log out and unregister.
/// </summary>
[Collection("game")]
public class LobbyAccountTests
{
	readonly GameFixture m_game;

	public LobbyAccountTests(GameFixture game) { m_game = game; }


	static MBStack<MBUIState> Popups => MBUIStateManager.Instance.m_sSceneState;


	/// <summary>Runs frames until the condition holds, for at most 20 s of wall time (replies take wall time).</summary>
	void Wait(Func<bool> condition, string what, int seconds = 20)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		m_game.RunUntil(() => condition() || clock.Elapsed.TotalSeconds > seconds);
		Assert.True(condition(), what);
	}

	T WaitTop<T>() where T : MBUIState
	{
		Wait(() => Top() != null && Top().GetType() == typeof(T), "no " + typeof(T).Name + " on top");
		return (T)Top();
	}

	/// <summary>Waits for a one-button notice on top and answers it (OK); returns its text.</summary>
	string AnswerNotice()
	{
		MBBasicBtn1Popup notice = WaitTop<MBBasicBtn1Popup>();
		Frames(1);
		string text = Text(notice);
		notice.OnBtn0();
		return text;
	}

	void RunCoroutine(System.Collections.IEnumerator routine)
	{
		bool done = false;
		MBGlobal.Instance().m_MainFrame.StartCoroutine(Then(routine, () => done = true));
		Wait(() => done, "the request did not end");
	}

	static System.Collections.IEnumerator Then(System.Collections.IEnumerator routine, Action after)
	{
		yield return routine;
		after();
	}

	/// <summary>Closes the open popups, as the player does, until the main menu is bare again.</summary>
	void CloseAll()
	{
		Wait(() =>
		{
			if (Top() is MBPopupLayer layer && !layer.IsCloseStart()) layer.CloseStart();
			return Top() == null;
		}, "a popup stays open");
		Frames(2); // closed popups are destroyed at the end of the frame
	}

	static void Frames(int n) { for (int i = 0; i < n; i++) EngineHost.Frame(); }

	static string Text(MBUIState popup) { return GameFixture.Field<UILabel>(popup, "m_lDesc").text; }

	JsonObject ServerUser { get { return m_game.Server.State.User; } }

	static JsonObject Mail(string id, int type, int amount, string title)
	{
		return new JsonObject
		{
			["mail_id"] = id, ["mail_type"] = 1, ["reward_item_type"] = type, ["reward_detail"] = "0", ["reward_amount"] = amount,
			["expire_check"] = 1, ["expire_time"] = "2000000000", ["send_uid"] = "0", ["title"] = title,
			["sender_profile_image"] = "none", ["sender_name"] = "system"
		};
	}

	PopUpMailBox OpenMailBox()
	{
		MBCommonUIManager.Instance.m_leftMenu.OnClickedMail();
		PopUpMailBox box = WaitTop<PopUpMailBox>();
		Wait(() => box.m_targetMail.Count > 0 && GameFixture.Field<MBGridOptimized>(box, "m_grid").Elements.Count == box.m_targetMail.Count, "no mail listed");
		return box;
	}

	// Mailbox: the receive button of one row takes that mail's gold; the mail leaves the list, the reward notice shows.
	[Fact]
	public void MailboxReceivesOneMail()
	{
		var basic = State(m_game.Server.State.Root, "mail", "basic");
		lock (m_game.Server.State.Lock) basic.Add(Mail("9001", 1, 700, "Gold for one"));
		int gold = MBUserInfo.Instance.nGold.Val;
		try
		{
			PopUpMailBox box = OpenMailBox();
			int row = box.m_targetMail.FindIndex(m => m.mailID == "9001");
			Assert.True(row >= 0);
			// Each row names its reward's kind from the design data's item_type_info.
			Assert.All(box.m_targetMail, m => Assert.True(MBGlobal.Instance().mDicItemTypeInfo.ContainsKey((int)m.reward.itemType)));
			ElementMail element = GameFixture.Field<MBGridOptimized>(box, "m_grid").Elements[row].GetComponent<ElementMail>();
			EventDelegate.Execute(element.m_recvBT.onClick);
			MBBasicBtnPopupWithIcon notice = WaitTop<MBBasicBtnPopupWithIcon>();
			Assert.Equal(MBUtil.GetMoneyStringTwoLayer(700, false), notice.m_lAmount.text);
			Assert.Equal(gold + 700, MBUserInfo.Instance.nGold.Val);
			Assert.DoesNotContain(box.m_targetMail, m => m.mailID == "9001");
			Assert.DoesNotContain(basic, m => (string)m["mail_id"] == "9001");
		}
		finally { CloseAll(); }
	}

	// Mailbox: "receive all" takes every mail of the tab that holds money and the like (cards and packs are opened one by
	// one); they leave the list, their rewards are added and the summary popup shows.
	[Fact]
	public void MailboxReceivesAll()
	{
		var basic = State(m_game.Server.State.Root, "mail", "basic");
		lock (m_game.Server.State.Lock) { basic.Add(Mail("9101", 1, 300, "Gold")); basic.Add(Mail("9102", 2, 4, "Diamonds")); }
		int gold = MBUserInfo.Instance.nGold.Val, diamond = MBUserInfo.Instance.nDiamond.Val;
		try
		{
			PopUpMailBox box = OpenMailBox();
			box.OnClickNormal();
			Func<MB_SHOP_TYPE_ITEM, int> sum = type => (int)box.m_targetMail.Where(m => m.reward.itemType == type).Sum(m => m.reward.amount);
			int addGold = sum(MB_SHOP_TYPE_ITEM.GOLD), addDiamond = sum(MB_SHOP_TYPE_ITEM.DIAMOND);
			Assert.True(addGold >= 300 && addDiamond >= 4);
			box.RecieveAll();
			MBReceiveAllResultPopup result = WaitTop<MBReceiveAllResultPopup>();
			Assert.Contains(MBUtil.GetCommaNumber(addGold), result.m_listAmount.Select(l => l.text));
			Assert.Contains(MBUtil.GetCommaNumber(addDiamond), result.m_listAmount.Select(l => l.text));
			Assert.DoesNotContain(box.m_targetMail, m => MBRewardInfo.CanRecieveAll(m.reward.itemType));
			Assert.DoesNotContain(basic, m => MBRewardInfo.CanRecieveAll((MB_SHOP_TYPE_ITEM)GameServer.State.Int(m["reward_item_type"])));
			Assert.Equal(gold + addGold, MBUserInfo.Instance.nGold.Val);
			Assert.Equal(diamond + addDiamond, MBUserInfo.Instance.nDiamond.Val);
		}
		finally { CloseAll(); }
	}

	// ---- fortune cookie ----

	/// <summary>Sets the server's cookie day and next time (its state is the input) and lets the game read them again.</summary>
	void SetCookie(int day, long nextTime = 0)
	{
		lock (m_game.Server.State.Lock)
		{
			var fortune = GameServer.State.Obj(m_game.Server.State.Root, "fortune");
			fortune["day_id"] = day;
			fortune["next_time"] = nextTime;
		}
		RunCoroutine(PopupFortuneCookie.RequestFuncFortuneCookie());
	}

	// Fortune cookie: the left menu's cookie opens the popup; cracking it gives the day's game money, shown on the popup,
	// and schedules the phone's reminder for ten minutes after the next cookie's cooldown.
	[Fact]
	public void FortuneCookieGivesTheDaysMoney()
	{
		try
		{
			SetCookie(2);
			double money = MBUserInfo.Instance.dGame_Money;
			MBCommonUIManager.Instance.m_leftMenu.OnCliedFortune();
			PopupFortuneCookie cookie = WaitTop<PopupFortuneCookie>();
			cookie.ClickedCookie();
			Wait(() => MBUserInfo.Instance.dGame_Money == money + 200000, "no cookie money");
			Assert.Equal(MBUtil.GetMoneyStringTwoLayer(200000), cookie.m_getReward.text);
			Assert.Equal(3, GameServer.State.Int(GameServer.State.Obj(m_game.Server.State.Root, "fortune")["day_id"]));
			long remind = MBUtil.UnixTimeNow() + MBUserInfo.Instance.fortuneCookie.GetCooltime() + 600;
			Assert.InRange(AndroidPluginManager.Instance.LocalNotifications[(int)LocalNotificationManager.eType.kCookie].when, remind - 60, remind + 60);
		}
		finally { CloseAll(); }
	}

	/// <summary>Taps the cookie expecting no popup but a short notice; returns its text.</summary>
	string CookieNotice()
	{
		MBCommonUIManager.Instance.m_leftMenu.OnCliedFortune();
		MBBasicBtn6Popup notice = WaitTop<MBBasicBtn6Popup>();
		Frames(1);
		Assert.Null(Find<PopupFortuneCookie>());
		string text = Text(notice);
		CloseAll();
		return text;
	}

	// Fortune cookie before its cooldown has passed, and after the last day: no popup, a short notice says why.
	[Fact]
	public void FortuneCookieWaitsForItsCooldownAndEndsAfterTheLastDay()
	{
		try
		{
			SetCookie(1, GameServer.State.Now + 3600);
			Assert.Equal(MBText.popup_cookie_cooltime_text, CookieNotice());
			SetCookie(99);
			Assert.Equal(MBText.popup_cookie_last_text2, CookieNotice());
		}
		finally { CloseAll(); SetCookie(1); }
	}

	// ---- nickname ----

	MBInputNameChangePopup OpenNickChange()
	{
		m_game.MainMenu.OnClickedNickChange();
		return WaitTop<MBInputNameChangePopup>();
	}

	// Nickname: the profile's name button asks the price, the input popup takes the new name; the server renames the
	// player (the first change is free, later ones cost diamonds) and the success notice shows the new name.
	[Fact]
	public void NicknameChangeRenamesThePlayer()
	{
		try
		{
			string name = "Nick" + (DateTime.UtcNow.Ticks % 100000);
			int diamonds = MBUserInfo.Instance.nDiamond.Val;
			bool free = GameServer.State.Int(ServerUser["nickname_changes"]) == 0;
			MBInputNameChangePopup input = OpenNickChange();
			input.m_input.value = name;
			input.OnBtn0();
			Assert.Equal(string.Format(MBText.popup_input_change_name_success, name), AnswerNotice());
			Assert.Equal(name, MBUserInfo.Instance.strNickname);
			Assert.Equal(name, (string)ServerUser["nickname"]);
			Assert.Equal(diamonds - (free ? 0 : 50), MBUserInfo.Instance.nDiamond.Val);
		}
		finally { CloseAll(); }
	}

	// Nickname errors: an empty name is refused by the game itself, a name another player has by the server; the name stays.
	[Fact]
	public void NicknameChangeRefusesEmptyAndTakenNames()
	{
		try
		{
			string before = MBUserInfo.Instance.strNickname;
			MBInputNameChangePopup input = OpenNickChange();
			input.m_input.value = "";
			input.OnBtn0();
			Assert.Equal(MBText.popup_input_text_error_message_novalue, AnswerNotice());

			input = OpenNickChange();
			input.m_input.value = "Rival";
			input.OnBtn0();
			Assert.Equal(string.Format(MBText.popup_input_text_error_message_exist, "Rival"), AnswerNotice());
			Assert.Equal(before, MBUserInfo.Instance.strNickname);
			Assert.Equal(before, (string)ServerUser["nickname"]);
		}
		finally { CloseAll(); }
	}

	// ---- profile ----

	// Profile: the top bar's avatar opens the player's own profile with the server's figures.
	[Fact]
	public void ProfileShowsTheOwnFigures()
	{
		MBTopInfomation.Instance.onClickedMyInfo();
		Popup_UserInfo info = null;
		Wait(() => (info = Find<Popup_UserInfo>()) != null && info.IsOpen() && info.m_bMe, "no profile; open popup " + MBCommonUIManager.m_curPopUp?.name + " " + MBCommonUIManager.m_curPopUp?.gameObject.activeInHierarchy + " top " + Top()?.name);
		Assert.Equal(MBUserInfo.Instance.strNickname, info.m_lbNickname.text);
		Assert.EndsWith("%", info.m_lbWinLose.text);
		info.OnClickClose();
		Wait(() => !info.gameObject.activeSelf, "the profile stays open");
	}

	// ---- options, coupon, account ----

	PopUpOption OpenOption()
	{
		MBTopInfomation.Instance.OnClickedOption();
		PopUpOption option = WaitTop<PopUpOption>();
		Frames(1);
		return option;
	}

	/// <summary>The game's own coupon input (the non-Kakao branch of OpenCouponPopup) with a code typed in.</summary>
	void EnterCoupon(PopUpOption option, string code)
	{
		MBUtil.PushCouponPopup(option.OpenCouponPopup_Result);
		MBInputCouponPopup input = WaitTop<MBInputCouponPopup>();
		input.m_input.value = code;
		input.OnBtn0();
	}

	// Coupon: in this Kakao build the option's coupon button opens the SDK's own coupon screen; the game's coupon input
	// sends the code, the server puts its rewards in the mailbox and the success notice shows; an unknown code and a code
	// already used are refused.
	[Fact]
	public void CouponSendsItsRewardsByMail()
	{
		try
		{
			string code = "TEST" + (DateTime.UtcNow.Ticks % 100000);
			var coupons = GameServer.State.Obj(m_game.Server.State.Root, "coupons");
			lock (m_game.Server.State.Lock) coupons[code] = new JsonArray(new JsonObject { ["type"] = 1, ["detail"] = "0", ["amount"] = 777 });
			var basic = State(m_game.Server.State.Root, "mail", "basic");
			PopUpOption option = OpenOption();
			option.OpenCouponPopup();
			Assert.Same(option, Top());

			EnterCoupon(option, code);
			Assert.Equal(MBText.popup_coupon_success_text, AnswerNotice());
			Assert.Contains(basic, m => GameServer.State.Int(m["reward_item_type"]) == 1 && GameServer.State.Int(m["reward_amount"]) == 777);
			Assert.False(coupons.ContainsKey(code));

			EnterCoupon(option, code);
			Assert.Equal(MBText.popup_coupon_fail_text, AnswerNotice());
			EnterCoupon(option, "NOSUCHCODE");
			Assert.Equal(MBText.popup_coupon_fail_text, AnswerNotice());
		}
		finally { CloseAll(); }
	}

	// Options: the sound toggle keeps the setting, the local push toggle takes the scheduled reminders off the phone and
	// puts them back, the day/night push toggles switch the Kakao push state (turning day off turns both off, turning
	// night on turns both on), the profile toggle saves the settings and language on the server.
	[Fact]
	public void OptionsChangeSoundPushAndProfile()
	{
		try
		{
			PopUpOption option = OpenOption();
			UIToggle[] toggles = GameFixture.Field<UIToggle[]>(option, "m_toggleOptions");
			bool bgm = MBGlobal.Instance().SettingData.m_bSoundBg;
			Assert.Equal(bgm, toggles[0].value);
			option.OnclickedOptionOn(toggles[0].gameObject);
			Assert.Equal(!bgm, MBGlobal.Instance().SettingData.m_bSoundBg);
			Assert.Equal(!bgm ? 1 : 0, PlayerPrefs.GetInt("LocalBGSoundOption"));
			option.OnclickedOptionOn(toggles[0].gameObject);
			Assert.Equal(bgm, toggles[0].value);

			var scheduled = AndroidPluginManager.Instance.LocalNotifications;
			const int cookie = (int)LocalNotificationManager.eType.kCookie;
			LocalNotificationManager.AddLocalNotification(LocalNotificationManager.eType.kCookie, LocalNotificationManager.eTimeType.kMinutes, 70);
			long when = scheduled[cookie].when;
			Assert.True(toggles[4].value);
			option.OnclickedOptionOn(toggles[4].gameObject);
			Assert.False(MBGlobal.Instance().SettingData.m_bNotification);
			Assert.False(scheduled.ContainsKey(cookie));
			option.OnclickedOptionOn(toggles[4].gameObject);
			Assert.True(MBGlobal.Instance().SettingData.m_bNotification);
			Assert.Equal(when, scheduled[cookie].when);

			if (!toggles[5].value) option.OnclickedOptionOn(toggles[5].gameObject);
			if (!toggles[6].value) option.OnclickedOptionOn(toggles[6].gameObject);
			Wait(() => Kakaogame.SDK.KGPush.GetEnableState(Kakaogame.SDK.KGPushOption.DAY) && Kakaogame.SDK.KGPush.GetEnableState(Kakaogame.SDK.KGPushOption.NIGHT), "push not on");
			option.OnclickedOptionOn(toggles[5].gameObject);
			Wait(() => !toggles[5].value && !toggles[6].value, "day push off leaves night push on");
			Assert.False(Kakaogame.SDK.KGPush.GetEnableState(Kakaogame.SDK.KGPushOption.NIGHT));
			option.OnclickedOptionOn(toggles[6].gameObject);
			Wait(() => toggles[5].value && toggles[6].value, "night push on leaves day push off");
			Assert.True(Kakaogame.SDK.KGPush.GetEnableState(Kakaogame.SDK.KGPushOption.DAY));

			bool open = MBGlobal.Instance().SettingData.m_bIsOpenProfile;
			option.OnclickedOptionOn(toggles[3].gameObject);
			Wait(() => MBGlobal.Instance().SettingData.m_bIsOpenProfile == !open, "profile setting not saved");
			var login = GameServer.State.Obj(m_game.Server.State.Root, "login");
			Assert.Equal(!open ? 1 : 0, GameServer.State.Int(GameServer.State.Obj(login, "game_setting_info")["pic_onoff"]));
			Assert.Equal((int)MBGlobal.Instance().SettingData.m_eLanguage, GameServer.State.Int(GameServer.State.Arr(ServerUser, "game_setting_info")[2]));
			option.OnclickedOptionOn(toggles[3].gameObject);
			Wait(() => MBGlobal.Instance().SettingData.m_bIsOpenProfile == open, "profile setting not restored");
		}
		finally { CloseAll(); }
	}

	// Character viewer: the option's developer button does nothing in a player's build; in a test build it asks, then
	// opens the viewer over the hidden main frame, which steps through the characters; exit brings the main menu back.
	[Fact]
	public void CharacterViewerStepsThroughTheCharactersInTestBuildsOnly()
	{
		PopUpOption option = OpenOption();
		option.OnClickedDEVCharacterViewer();
		Frames(2);
		Assert.Same(option, Top());
		MBBuildSetting.TEST_OPTION = true;
		try
		{
			option.OnClickedDEVCharacterViewer();
			WaitTop<MBBasicBtn2Popup>().OnBtn0();
			SceneCharacterViewer viewer = null;
			Func<string> name = () => GameFixture.Field<UnityEngine.UI.Text>(viewer, "m_textCharacterName").text;
			Wait(() => (viewer = Find<SceneCharacterViewer>()) != null && !string.IsNullOrEmpty(name()), "no character in the viewer");
			Assert.False(MBGlobal.Instance().m_MainFrame.gameObject.activeSelf);
			string first = name();
			viewer.OnClickedNextCharacter();
			Assert.NotEqual(first, name());
			viewer.OnClickedPrevCharacter();
			Assert.Equal(first, name());
			viewer.OnClickedNextAnimation();
			viewer.OnClickedExit();
			Wait(() => Find<SceneCharacterViewer>() == null && MBGlobal.Instance().m_MainFrame.gameObject.activeSelf, "the viewer stays");
		}
		finally { MBBuildSetting.TEST_OPTION = false; CloseAll(); }
	}

	/// <summary>
	/// After a restart: waits for the new main menu's start flow to end, closing the notices on the way as the
	/// fixture does at boot, and hands the fixture the new main menu for the tests after this one.
	/// </summary>
	void WaitForNewMainMenu(Scene010MainMenu old)
	{
		bool started = false;
		Scene010MainMenu menu = null;
		Wait(() =>
		{
			m_game.CloseStartPopup();
			menu = Find<Scene010MainMenu>();
			if (menu != null && !ReferenceEquals(menu, old) && menu.isMainNoticeFlow) started = true;
			return started && !menu.isMainNoticeFlow;
		}, "no main menu after the restart", 120);
		CloseAll();
	}

	// Log out: the option's logout asks first; on yes the Kakao session ends and the game restarts to the title, which
	// signs the player in again and comes back to the main menu, whose start flow reads the missions and leaves out
	// the notice already seen.
	[Fact]
	public void LogoutRestartsAndSignsInAgain()
	{
		Scene010MainMenu old = m_game.MainMenu;
		int seen = m_game.StartPopups.Count;
		MBUserInfo.Instance.listDailyMission.Clear();
		PopUpOption option = OpenOption();
		option.OnClickedLogout();
		MBBasicBtn2Popup confirm = WaitTop<MBBasicBtn2Popup>();
		confirm.OnBtn0();
		Wait(() => !Kakao3.IS_SNS_CONNECT, "still signed in");
		Wait(() => Find<Scene002Title>() != null, "no title after the logout", 60);
		WaitForNewMainMenu(old);
		Assert.True(Kakao3.IS_SNS_CONNECT);
		Assert.Equal(m_game.Server.State.Uid, MBUserInfo.Instance.strUID);
		Assert.Equal(State(m_game.Server.State.Root, "missions", "daily").Count, MBUserInfo.Instance.listDailyMission.Count);
		// The image notice shows once a device (its rule): seen at boot, it is not shown again.
		Assert.DoesNotContain(m_game.StartPopups.Skip(seen), p => p.StartsWith("MBImageNoticePopup"));
	}

	// Unregister: after the confirmation the server deletes the account's data (it starts again from the state file),
	// the Kakao account is unregistered and the game restarts; the new sign-in gets the fresh account.
	[Fact]
	public void UnregisterDeletesTheAccountAndRestarts()
	{
		Scene010MainMenu old = m_game.MainMenu;
		lock (m_game.Server.State.Lock) ServerUser["gold"] = GameServer.State.Int(ServerUser["gold"]) + 12345;
		PopUpOption option = OpenOption();
		option.OnClickedUnregister();
		MBBasicBtn2Popup confirm = WaitTop<MBBasicBtn2Popup>();
		confirm.OnBtn0();
		Wait(() => Find<Scene002Title>() != null, "no title after unregistering", 60);
		WaitForNewMainMenu(old);
		var original = JsonNode.Parse(System.IO.File.ReadAllText(GameServer.Server.DefaultStateFile));
		Assert.Equal(GameServer.State.Int(original["user"]["gold"]), MBUserInfo.Instance.nGold.Val);
	}

	static JsonArray State(JsonObject root, string obj, string arr) { return GameServer.State.Arr(GameServer.State.Obj(root, obj), arr); }
}
