using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// Lobby jobs: missions and achievements, friends mission, lobby events and star points, refill money and
/// buy-in, gift box and roulette, VIP, special present and comeback messages. Each starts at the main menu
/// from the handler its button calls and comes back to the main menu with no popup open.
/// </summary>
[Collection("game")]
public class LobbyEventTests
{
	readonly GameFixture m_game;

	public LobbyEventTests(GameFixture game) { m_game = game; }

	bool RunUntil(Func<bool> condition) { return m_game.RunUntil(condition); }

	// The open (not closing) popup of that class.
	static T Open<T>() where T : MBPopupLayer
	{
		return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(p => p.gameObject.activeInHierarchy && !p.IsCloseStart());
	}

	// A copy of part of the server stand-in's state (or a change to it, under its lock).
	JsonNode Server(Func<JsonObject, JsonNode> read)
	{
		lock (m_game.Server.State.Lock) return GameServer.State.Clone(read(m_game.Server.State.Root));
	}

	void SetServer(Action<JsonObject> change)
	{
		lock (m_game.Server.State.Lock) change(m_game.Server.State.Root);
	}

	// Closes every popup and waits until none is left.
	void CloseAll()
	{
		MBPopupLayer.CloseAllPopup();
		Assert.True(RunUntil(() => MBPopupLayer.GetTopPopup() == null), "a popup stayed open");
		// The closed dialogs go at the end of the frame, before the player's next tap.
		int frame = Time.frameCount;
		Assert.True(RunUntil(() => Time.frameCount > frame));
	}

	static int MissionIndex(JsonArray list, long id)
	{
		for (int i = 0; i < list.Count; i++) if ((long)list[i]["id"] == id) return i;
		return -1;
	}

	// Left menu -> missions: the daily page lists the server's missions; a finished one is claimed once, its
	// reward reaches the top bar and a notice names the mission; the achievements tab does the same for an achievement.
	[Fact]
	public void MissionsClaimFinishedDailyMissionAndAchievement()
	{
		MBCommonUIManager.Instance.m_leftMenu.OnClickedMission();
		PopUpMission popup = null;
		int daily = Server(r => r["missions"]["daily"]).AsArray().Count;
		Assert.True(RunUntil(() => (popup = Open<PopUpMission>()) != null && popup.m_lbCount.text == daily.ToString()), "no daily list");
		Assert.Equal(daily, popup.m_grid.Elements.Count);

		MBInfoDailyMission mission = MBUserInfo.Instance.listDailyMission.Find(m => m.IsComplete && !m.m_isRewarded);
		Assert.NotNull(mission);
		int gold = MBUserInfo.Instance.nGold.Val;
		popup.OnClickedReward(MBUserInfo.Instance.listDailyMission.IndexOf(mission));
		Assert.True(RunUntil(() => mission.m_isRewarded && MBUserInfo.Instance.nGold.Val != gold), "not claimed");
		JsonArray serverDaily = Server(r => r["missions"]["daily"]).AsArray();
		Assert.Equal(1, (int)serverDaily[MissionIndex(serverDaily, mission.m_dataId)]["is_reward"]);
		Assert.True(MBUserInfo.Instance.nGold.Val >= gold + (int)mission.GetMissionData().m_rewardAmount);
		MBBasicBtnPopupWithIcon notice = null;
		Assert.True(RunUntil(() => (notice = Open<MBBasicBtnPopupWithIcon>()) != null), "no reward notice");
		Assert.Equal(string.Format(MBText.popup_mission_reward_descrition, mission.GetMissionData().m_strTitle), notice.m_lDesc.text);
		notice.OnBtn0();

		// The achievements tab.
		popup.SetPage(PopUpMission.PAGE_ACHIEVEMENT);
		int achieve = Server(r => r["missions"]["achieve"]).AsArray().Count;
		Assert.True(RunUntil(() => popup.m_nPage == PopUpMission.PAGE_ACHIEVEMENT && popup.m_lbCount.text == achieve.ToString()), "no achievements");
		MBInfoAchievement achievement = MBUserInfo.Instance.listAchievement.Find(m => m.IsComplete && !m.m_isRewarded);
		Assert.NotNull(achievement);
		int diamond = MBUserInfo.Instance.nDiamond.Val;
		popup.OnClickedReward(MBUserInfo.Instance.listAchievement.IndexOf(achievement));
		Assert.True(RunUntil(() => achievement.m_isRewarded && MBUserInfo.Instance.nDiamond.Val != diamond), "achievement not claimed");
		Assert.True(RunUntil(() => Open<MBBasicBtnPopupWithIcon>() != null), "no achievement notice");

		popup.OnClickClose();
		Assert.True(RunUntil(() => Open<PopUpMission>() == null));
		CloseAll();
	}

	// A mission finished since the last look (here on the server) is announced by the ticker after the missions'
	// sync; tapping the ticker clears it and opens the missions popup.
	[Fact]
	public void MissionTickerOpensTheMissions()
	{
		int saved = (int)Server(r => r["missions"]["daily"][MissionIndex(r["missions"]["daily"].AsArray(), 2)]["count"]);
		Action<int> count = n => SetServer(r => r["missions"]["daily"][MissionIndex(r["missions"]["daily"].AsArray(), 2)]["count"] = n);
		Action<bool> look = done =>
		{
			MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncDailyMissionList());
			Assert.True(RunUntil(() => MBUserInfo.Instance.listDailyMission.Exists(m => m.m_dataId == 2 && m.IsComplete == done)));
		};
		// A main menu that came back may still be syncing the missions in its start flow: that sync ends first.
		Assert.True(RunUntil(() => !MBMainFrame.s_bSyncMissions && MBMainFrame.s_bAddTickerMission && MBMissionTickerManager.Instance.isTickerOn), "the main menu's sync did not end");
		count(0);
		try
		{
			look(false);
			count(5);
			bool synced = false;
			MBUtil.SyncMissions(() => synced = true);
			MBMissionTickerManager ticker = MBMissionTickerManager.Instance;
			Assert.True(RunUntil(() => synced && ticker.m_current != null && ticker.m_current.nDataId == 2), "no ticker: synced " + synced + ", showing " + (ticker.m_current == null ? "none" : ticker.m_current.eType + " " + ticker.m_current.nDataId) + ", on " + ticker.isTickerOn + ", daily 2 complete " + MBUserInfo.Instance.listDailyMission.Exists(m => m.m_dataId == 2 && m.IsComplete));
			Assert.True(MBMissionTickerManager.s_ShowGoAchievement_MainMenu);
			MBGlobal.Instance().m_MainFrame.OnClickedGoAchievement();
			Assert.Null(ticker.m_current);
			Assert.True(RunUntil(() => Open<PopUpMission>() != null), "no missions popup");
		}
		finally { count(saved); }
		CloseAll();
		look(saved >= 5);
	}

	// A mission not finished yet is refused by the server with a code of that meaning (the client's plain error
	// popup with the code, not the text of another code): nothing is marked claimed.
	[Fact]
	public void UnfinishedMissionIsNotClaimed()
	{
		MBCommonUIManager.Instance.m_leftMenu.OnClickedMission();
		PopUpMission popup = null;
		Assert.True(RunUntil(() => (popup = Open<PopUpMission>()) != null && popup.m_lbCount.text == MBUserInfo.Instance.listDailyMission.Count.ToString() && popup.m_lbCount.text != "0"));
		MBInfoDailyMission open = MBUserInfo.Instance.listDailyMission.Find(m => !m.IsComplete);
		Assert.NotNull(open);
		int badge = MBUserInfo.Instance.iRewardCountDaily.Val;
		popup.OnClickedReward(MBUserInfo.Instance.listDailyMission.IndexOf(open));
		MBBasicBtn1Popup error = null;
		Assert.True(RunUntil(() => (error = Open<MBBasicBtn1Popup>()) != null && error.m_lDesc.text != ""), "no error shown");
		Assert.Equal(MBText.http_error_title + "\n(1006)", error.m_lDesc.text);
		Assert.False(open.m_isRewarded);
		Assert.Equal(badge, MBUserInfo.Instance.iRewardCountDaily.Val);
		CloseAll();
	}

	// The friends-mission icon shows the character's missions with their progress; a finished one offers its
	// reward, which takes the player to the character screen's mission popup once that screen's tutorial has been
	// shown on this device (the guide records it when its last step is left), where it is claimed and the reward is
	// the player's at once.
	[Fact]
	public void FriendsMissionIconListsAndClaimsTheCharactersMission()
	{
		FMFriendsMission_MainMenu icon = MBCommonUIManager.Instance.m_friendsMissionBtn_MainMenu;
		Func<FMFriendsMissionListItem> link = () =>
		{
			// A tap soon after the last one is not taken: tapped until the list is open.
			Assert.True(RunUntil(() =>
			{
				if (!icon.isOpen()) icon.onClickedFriendsMissionIcon();
				return icon.isOpen();
			}), "no mission list");
			return icon.m_FriendsMissionListItem[0];
		};
		FMFriendsMissionListItem row = link();
		Assert.Equal("Play 1 game(1/1)", row.m_lbInfo.text);
		Assert.True(row.m_goBtnReward.activeSelf);

		// A fresh device of a player below level 5: the link opens the character screen and its tutorial.
		string tutoKey = "CharacterTuto_" + (int)CharacterPart.CharacterScene;
		int tuto = PlayerPrefs.GetInt(tutoKey, 0), level = MBUserInfo.Instance.nLevel.Val;
		PlayerPrefs.SetInt(tutoKey, 0);
		MBUserInfo.Instance.nLevel.Val = 4;
		try
		{
			row.onClickedFriendsMissionList_Reward();
			Scene100CharacterManageNew scene = null;
			Assert.True(RunUntil(() => (scene = GameFixture.Find<Scene100CharacterManageNew>()) != null && MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._100_CHARACTER_MANAGE), "no character screen");
			Assert.Null(Open<Popup_FriendsMission>());
			scene.SetTab(0);
			FMEventGuide guide = GameFixture.Find<FMEventGuide>();
			Assert.NotNull(guide);
			Assert.True(RunUntil(() =>
			{
				guide.OnClickedBg();
				return PlayerPrefs.GetInt(tutoKey, 0) == 1;
			}), "the guide did not end");
			scene.OnClickedBackKey();
			Assert.True(RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU && MBPopupLayer.GetTopPopup() == null), "not back at the main menu");

			// Now the link opens the mission popup there, where the reward is claimed.
			link().onClickedFriendsMissionList_Reward();
			Popup_FriendsMission popup = null;
			Assert.True(RunUntil(() => (popup = Open<Popup_FriendsMission>()) != null), "no friends mission popup");
			int gold = MBUserInfo.Instance.nGold.Val;
			popup.m_FriendsMissionListItem[0].onClickedFriendsMissionList_Reward();
			Assert.True(RunUntil(() => Open<MBBasicBtnPopupWithIcon>() != null), "no reward notice");
			JsonArray missions = Server(r => r["missions"]["character"]).AsArray();
			Assert.Equal(1, (int)missions[MissionIndex(missions, 31)]["is_reward"]);
			Assert.True(popup.m_FriendsMissionListItem[0].m_goBtnComplete.activeSelf);
			Assert.Equal(gold + (int)missions[MissionIndex(missions, 31)]["reward_amount"], MBUserInfo.Instance.nGold.Val);
		}
		finally
		{
			PlayerPrefs.SetInt(tutoKey, tuto);
			MBUserInfo.Instance.nLevel.Val = level;
		}
		CloseAll();
		MBSceneManager.Instance().GetCurrentSceneState().OnClickedBackKey();
		Assert.True(RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU && MBPopupLayer.GetTopPopup() == null), "not back at the main menu");
		icon.FoldPopup();
	}

	// The star point icon shows the points collected and the rewards left (as the server counts them); a reached step
	// is rewarded once and the reward is the player's at once. The comeback icon shows the comeback event, whose reward
	// is taken once; after that there is no event and the server says so.
	[Fact]
	public void StarPointAndComebackRewardsReachThePlayer()
	{
		m_game.MainMenu.StarPointEvent2Popup();
		Popup_StarPoint star = null;
		Assert.True(RunUntil(() => (star = Open<Popup_StarPoint>()) != null), "no star point popup");
		double total = (double)Server(r => r["star_point"]["total"]);
		Assert.Equal(MBUtil.GetCommaNumber(total), star.m_lbTotal.text);

		bool stepDone = Server(r => r["star_point"]["rewarded_steps"]).AsArray().Any(n => (int)n == 1);
		Assert.Equal(stepDone ? "0" : "1", star.m_lbRewardCount.text);
		int gold = MBUserInfo.Instance.nGold.Val;
		if (!stepDone)
		{
			star.OnClickedReward(1);
			Assert.True(RunUntil(() => Open<Popup_StarPoint_result>() != null), "no reward result");
			Assert.Equal(gold + (int)Server(r => r["star_point"]["steps"][0]["reward_amount"]), MBUserInfo.Instance.nGold.Val);
			Assert.Equal("0", star.m_lbRewardCount.text);
		}
		Assert.Contains(1, Server(r => r["star_point"]["rewarded_steps"]).AsArray().Select(n => (int)n));
		CloseAll();

		JsonNode saved = Server(r => r["comeback_event"]);
		try
		{
			m_game.MainMenu.ReturnEvent2Popup();
			FMReturnPopup comeback = null;
			Assert.True(RunUntil(() => (comeback = Open<FMReturnPopup>()) != null), "no comeback popup");
			gold = MBUserInfo.Instance.nGold.Val;
			comeback.OnClickedReward();
			Assert.True(RunUntil(() => Open<FMReturnPopup>() == null), "the comeback reward was not taken");
			Assert.Equal(gold + (int)saved["reward_amount"], MBUserInfo.Instance.nGold.Val);
			Assert.Null(Server(r => r["comeback_event"]));

			m_game.MainMenu.ReturnEvent2Popup();
			MBBasicBtn1Popup none = null;
			Assert.True(RunUntil(() => (none = Open<MBBasicBtn1Popup>()) != null && none.m_lDesc.text != ""), "no refusal shown");
			Assert.Equal(MBText.http_error_title + "\n(1057)", none.m_lDesc.text);
			Assert.Null(Open<FMReturnPopup>());
		}
		finally { SetServer(r => r["comeback_event"] = GameServer.State.Clone(saved)); }
		CloseAll();
	}

	// With no star point event on the server (1062) the player is told it is over, and confirming removes
	// the icon; a step already received (1064) is told so and changes nothing.
	[Fact]
	public void StarPointEventOverAndStepAlreadyReceived()
	{
		JsonNode saved = Server(r => r["star_point"]);
		SetServer(r => r.Remove("star_point"));
		try
		{
			m_game.MainMenu.StarPointEvent2Popup();
			MBBasicBtn1Popup over = null;
			Assert.True(RunUntil(() => (over = Open<MBBasicBtn1Popup>()) != null && over.m_lDesc.text != ""), "no event-over notice");
			Assert.Equal(MBText.event_starpoint_date_over, over.m_lDesc.text);
			over.OnBtn0();
			GameObject icon;
			if (MBCommonUIManager.Instance.m_objEventIcon.TryGetValue(eRightIcon.kStarPoint, out icon) && icon != null)
				Assert.False(icon.activeSelf);
		}
		finally { SetServer(r => r["star_point"] = GameServer.State.Clone(saved)); }
		CloseAll();

		SetServer(r => { var done = r["star_point"]["rewarded_steps"].AsArray(); if (!done.Any(n => (int)n == 1)) done.Add(1); });
		m_game.MainMenu.StarPointEvent2Popup();
		Popup_StarPoint star = null;
		Assert.True(RunUntil(() => (star = Open<Popup_StarPoint>()) != null), "no star point popup");
		int gold = MBUserInfo.Instance.nGold.Val;
		star.OnClickedReward(1);
		MBBasicBtn1Popup already = null;
		Assert.True(RunUntil(() => (already = Open<MBBasicBtn1Popup>()) != null && already.m_lDesc.text != ""), "no already-received notice");
		Assert.Equal(MBText.evnet_starpoint_already_get, already.m_lDesc.text);
		Assert.Null(Open<Popup_StarPoint_result>());
		Assert.Equal(gold, MBUserInfo.Instance.nGold.Val);
		Assert.Single(Server(r => r["star_point"]["rewarded_steps"]).AsArray(), n => (int)n == 1);
		CloseAll();
	}

	// The top bar's money opens the refill offer: with enough money its charge button is off; with too
	// little the charge gives the day's refill and says so, and the main menu's start offers it.
	[Fact]
	public void RefillMoneyChargesOnlyWhenMoneyIsLow()
	{
		MBTopInfomation top = MBTopInfomation.Instance;
		top.onClickedRefillMoney();
		MBBasicBtn2Popup offer = null;
		Assert.True(RunUntil(() => (offer = Open<MBBasicBtn2Popup>()) != null && offer.m_lTitle.text != ""), "no refill offer");
		Assert.Equal(MBText.refill_popup_title, offer.m_lTitle.text);
		offer.OnBtn1();
		CloseAll();

		JsonNode savedMoney = Server(r => r["user"]["game_money"]);
		int count = (int)Server(r => r["user"]["game_money_charge_cnt"]);
		SetServer(r => r["user"]["game_money"] = 0);
		try
		{
			top.onClickedRefillMoney();
			Assert.True(RunUntil(() => (offer = Open<MBBasicBtn2Popup>()) != null), "no refill offer");
			Assert.Equal(0, MBUserInfo.Instance.dGame_Money);
			offer.OnBtn0();
			MBBasicBtn1Popup done = null;
			Assert.True(RunUntil(() => (done = Open<MBBasicBtn1Popup>()) != null && !(done is MBBasicBtn2Popup)), "no refill result");
			Assert.Equal(count + 1, (int)Server(r => r["user"]["game_money_charge_cnt"]));
			Assert.True((double)Server(r => r["user"]["game_money"]) > 0);
		}
		finally { SetServer(r => { r["user"]["game_money"] = GameServer.State.Clone(savedMoney); }); }
		CloseAll();

		// No refill left today: the notice says when they come back, and nothing is charged.
		SetServer(r => { r["user"]["game_money"] = 0; r["user"]["game_money_charge_cnt"] = 5; });
		try
		{
			top.onClickedRefillMoney();
			MBBasicBtn1Popup none = null;
			Assert.True(RunUntil(() => (none = Open<MBBasicBtn1Popup>()) != null && none.m_lDesc.text != ""), "no notice");
			Assert.False(none is MBBasicBtn2Popup);
			Assert.Equal(string.Format(MBText.refill_popup_fail, MBDesignData.refillMoneyResetData.game_money_cooltime), none.m_lDesc.text);
			Assert.Equal(0, (double)Server(r => r["user"]["game_money"]));
		}
		finally { SetServer(r => { r["user"]["game_money"] = GameServer.State.Clone(savedMoney); r["user"]["game_money_charge_cnt"] = count + 1; }); }
		CloseAll();

		// With the menu tutorial finished (the server's step), the main menu's start offers the refill itself when money is
		// low (once a game: a game's end clears the flag), and its start goes on once the offer is closed.
		MBGlobal.Instance().bViewRefillPopup = false;
		try
		{
			ReenterMainMenu(() =>
			{
				SetServer(r => r["user"]["game_money"] = 0);
				MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo(null));
				Assert.True(RunUntil(() => MBUserInfo.Instance.dGame_Money == 0));
			});
			Assert.True(RunUntil(() => (offer = Open<MBBasicBtn2Popup>()) != null && offer.m_lTitle.text == MBText.refill_popup_title), "no refill offer at the start");
			offer.OnBtn1();
			Assert.True(RunUntil(() => !m_game.MainMenu.isMainNoticeFlow), "the start did not go on");
		}
		finally { SetServer(r => { r["user"]["game_money"] = GameServer.State.Clone(savedMoney); }); }
		CloseAll();
		MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo(null));
		Assert.True(RunUntil(() => MBUserInfo.Instance.dGame_Money == (double)savedMoney));
	}

	// The channel screen's buy-in sets the share of money taken into games; the rest is kept safe.
	[Fact]
	public void BuyInSplitsTheMoneyBetweenGameAndSafe()
	{
		m_game.MainMenu.OnClickedGameStart();
		m_game.MainMenu.OnClickedOriginalMode();
		Scene011MakeRoom makeRoom = null;
		Assert.True(RunUntil(() => (makeRoom = UnityEngine.Object.FindObjectOfType<Scene011MakeRoom>()) != null && GameFixture.Field<System.Collections.Generic.List<int>>(makeRoom, "m_listOpenPossible").Count > 0 && !FMCoupleGuide.IsPossible()), "no channel screen");
		// The couple-event guide of the first visit is closed as the player does.
		FMCoupleGuide guide = UnityEngine.Object.FindObjectOfType<FMCoupleGuide>();
		if (guide != null) guide.OnClickClose();
		CloseAll();
		double total = MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money;
		makeRoom.OnClickedBuyin();
		Popup_BuyIn buyIn = null;
		Assert.True(RunUntil(() => (buyIn = Open<Popup_BuyIn>()) != null), "no buy-in");
		buyIn.OnClickedOption(1);
		Assert.True(RunUntil(() => Open<Popup_BuyIn>() == null), "buy-in stayed open");
		Assert.Equal(50, (int)Server(r => r["user"]["g_money_percent"]));
		Assert.True(RunUntil(() => MBUserInfo.Instance.dGame_Money == Math.Floor(total / 2)), "money not split");
		Assert.Equal(total, MBUserInfo.Instance.dGame_Money + MBUserInfo.Instance.dGame_Safe_Money);

		// Back to all of it.
		CloseAll();
		makeRoom.OnClickedBuyin();
		Assert.True(RunUntil(() => (buyIn = Open<Popup_BuyIn>()) != null), "no buy-in");
		buyIn.OnClickedOption(3);
		Assert.True(RunUntil(() => MBUserInfo.Instance.dGame_Money == total), "money not back");
		CloseAll();
		MBSceneManager.Instance().GetCurrentSceneState().OnClickedBackKey();
		Assert.True(RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU && MBPopupLayer.GetTopPopup() == null), "not back at the main menu");
	}

	// Goes to the channel screen and back to the main menu (its start flow runs again).
	// The channel screen checks for an offer and the safe money too: away runs once its safe-money check (the later
	// one) has its reply, which sets the channel that the check marks here.
	void ReenterMainMenu(Action away)
	{
		MBUserInfo.Instance.m_infoGameSafeMoney.current_ingame_channel = -1;
		m_game.MainMenu.OnClickedGameStart();
		m_game.MainMenu.OnClickedOriginalMode();
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<Scene011MakeRoom>() != null && !FMCoupleGuide.IsPossible()
			&& MBUserInfo.Instance.m_infoGameSafeMoney.current_ingame_channel != -1), "no channel screen");
		FMCoupleGuide guide = UnityEngine.Object.FindObjectOfType<FMCoupleGuide>();
		if (guide != null) guide.OnClickClose();
		CloseAll();
		away();
		MBSceneManager.Instance().GetCurrentSceneState().OnClickedBackKey();
		Assert.True(RunUntil(() => MBSceneManager.Instance().GetCurrentScene() == MB_SCENE._010_MAIN_MENU), "not back at the main menu");
	}

	// After going bankrupt (the server's all_in_care) the main menu offers the channel's restore item once: "cancel"
	// says when it can still be bought; a later bankruptcy, in a later session, is offered again and "buy" pays the
	// diamonds and restores the money.
	[Fact]
	public void BankruptPlayerIsOfferedARestoreOnTheMainMenu()
	{
		Action<long> bankrupt = time => SetServer(r => r["all_in_care"] = new JsonObject { ["channel"] = 1, ["time"] = time, ["items"] = new JsonArray(13801) });
		ReenterMainMenu(() => bankrupt(GameServer.State.Now));
		Popup_ChannelRestore offer = null;
		Assert.True(RunUntil(() => (offer = Open<Popup_ChannelRestore>()) != null), "no restore offer");
		Assert.Equal("Channel restore", offer.m_lbTitle.text);
		offer.OnClickedCancel();
		MBBasicBtn1Popup notice = null;
		Assert.True(RunUntil(() => (notice = Open<MBBasicBtn1Popup>()) != null && notice.m_lDesc.text != ""), "no notice");
		Assert.Equal(string.Format(MBText.popup_recovery_time_buy, "Channel restore"), notice.m_lDesc.text);
		CloseAll();

		SetServer(r => r.Remove("all_in_care"));
		MBGlobal.Instance().bViewRestorePopup = false; // a new session
		ReenterMainMenu(() => bankrupt(GameServer.State.Now + 1));
		Assert.True(RunUntil(() => (offer = Open<Popup_ChannelRestore>()) != null), "no second offer");
		double money = MBUserInfo.Instance.dGame_Money;
		int diamond = MBUserInfo.Instance.nDiamond.Val;
		offer.OnClickedBuy();
		Assert.True(RunUntil(() => MBUserInfo.Instance.dGame_Money == money + 1000000), "money not restored");
		Assert.Equal(diamond - 30, MBUserInfo.Instance.nDiamond.Val);
		Assert.Null(Server(r => r["all_in_care"]));
		Assert.True(RunUntil(() => MBPopupLayer.GetTopPopup() == null), "a popup stayed open");
		CloseAll();
	}

	// With a buy-in share below all, the server's safe-money check at the main menu moves the rest of the money into
	// the safe: the main menu shows the channel and the money and safe money before and after.
	[Fact]
	public void SafeMoneyMoveIsShownOnTheMainMenu()
	{
		double money = (double)Server(r => r["user"]["game_money"]), safe = (double)Server(r => r["user"]["game_safe_money"]);
		try
		{
			ReenterMainMenu(() => SetServer(r => r["user"]["g_money_percent"] = 50));
			Popup_ChannelSafeMoney popup = null;
			Assert.True(RunUntil(() => (popup = Open<Popup_ChannelSafeMoney>()) != null), "no safe-money popup");
			double inGame = Math.Floor((money + safe) / 2);
			Assert.Equal(Popup_ChannelSafeMoney.ePopupMode.eInSafeMoney, popup.m_eMode);
			Assert.Equal(MBUtil.GetChannelName((int)Server(r => r["user"]["open_best_channel"])), popup.m_lbChannel.text);
			Assert.Equal(MBUtil.GetMoneyStringTwoLayer(money) + " > " + MBUtil.GetMoneyStringTwoLayer(inGame), popup.m_lbMoney.text);
			Assert.Equal(MBUtil.GetMoneyStringTwoLayer(safe) + " > " + MBUtil.GetMoneyStringTwoLayer(money + safe - inGame), popup.m_lbSafeMoney.text);
			Assert.Equal(inGame, (double)Server(r => r["user"]["game_money"]));
			popup.OnClickClose();
			Assert.True(RunUntil(() => MBUserInfo.Instance.dGame_Money == inGame), "the money was not refreshed");
		}
		finally
		{
			SetServer(r => { r["user"]["g_money_percent"] = 100; r["user"]["game_money"] = money; r["user"]["game_safe_money"] = safe; });
		}
		CloseAll();
		MBGlobal.Instance().m_MainFrame.StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo(null));
		Assert.True(RunUntil(() => MBUserInfo.Instance.dGame_Money == money));
	}

	// A dice mission done on the server whose dice the player has not got is shown when the main menu checks the dice
	// missions at the end of its start flow: the dice and the mission's progress.
	[Fact]
	public void DoneDiceMissionIsShownOnTheMainMenu()
	{
		int diceId = MBUserInfo.Instance.listDice.Find(d => !d.IsRetain).m_dataId;
		try
		{
			ReenterMainMenu(() => SetServer(r => r["dice_missions"] = new JsonArray(new JsonObject { ["id"] = diceId, ["count"] = 5, ["max_count"] = 5, ["is_reward"] = 0 })));
			Popup_DiceMission popup = null;
			Assert.True(RunUntil(() => (popup = Open<Popup_DiceMission>()) != null), "no dice mission");
			Assert.Equal(MBDiceData.GetDiceById(diceId).m_strName, popup.m_lbName.text);
			Assert.Equal("5/5", popup.m_lbMission.text);
			popup.OnClickClose();
		}
		finally { SetServer(r => r["dice_missions"] = new JsonArray()); }
		CloseAll();
	}

	// The gift box (opened from its link) spends friend points for a box (five boxes' worth for the higher one) or
	// 10 diamonds, the same on the server and the client; the roulette shows the server's reward and stops on it, the
	// reward is the player's, and a tap closes it.
	[Fact]
	public void GiftBoxSpinsTheRouletteToTheReward()
	{
		m_game.MainMenu.TempDeepLink(6);
		MBGiftPopup gift = null;
		Assert.True(RunUntil(() => (gift = Open<MBGiftPopup>()) != null), "no gift box");
		MBUserInfo user = MBUserInfo.Instance;
		Func<string, double> money = k => (double)Server(r => r["user"][k]);
		// Opens a box and spins its roulette to the end; each figure has moved the same on server and client.
		Action<int, string> open = (box, reward) =>
		{
			double fp = money("fp"), diamond = money("diamond"), gold = money("gold"), energy = money("energy");
			int clientFp = user.nFriendPoint.Val, clientDiamond = user.nDiamond.Val, clientGold = user.nGold.Val, clientEnergy = user.nEnergy.Val;
			gift.OnClickedOpenBox(box);
			MBRoulettePopup roulette = null;
			Assert.True(RunUntil(() => (roulette = Open<MBRoulettePopup>()) != null), "no roulette");
			if (reward != null) Assert.Contains(reward, roulette.GetComponentsInChildren<UILabel>().Select(l => l.text));
			Assert.True(RunUntil(() => roulette.roulette.m_isDone), "the roulette did not stop");
			roulette.roulette.OnClicked();
			Assert.True(RunUntil(() => Open<MBRoulettePopup>() == null), "the roulette stayed open");
			Assert.Equal(money("fp") - fp, user.nFriendPoint.Val - clientFp);
			Assert.Equal(money("diamond") - diamond, user.nDiamond.Val - clientDiamond);
			Assert.Equal(money("gold") - gold, user.nGold.Val - clientGold);
			Assert.Equal(money("energy") - energy, user.nEnergy.Val - clientEnergy);
			Assert.Equal(MBUtil.GetCommaNumber(user.nFriendPoint.Val), gift.m_lbFriendPoint.text);
		};
		double before = money("fp");
		open(0, null);
		Assert.Equal(before - MBDesignData.friendPointMax, money("fp"));

		JsonNode rules = Server(r => r["rules"]["giftbox"]);
		SetServer(r =>
		{
			r["user"]["fp"] = 5 * MBDesignData.friendPointMax;
			r["rules"]["giftbox"]["2"]["rewards"] = new JsonArray(new JsonObject { ["select_group"] = 1, ["reward_type"] = 1, ["reward_amount"] = 5000 });
		});
		// The client reads the new friend points as the user info is read again.
		bool read = false;
		MBNetworkHTTP.Instance().StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo(new NetResponse(r => read = true)));
		Assert.True(RunUntil(() => read && user.nFriendPoint.Val == 5 * MBDesignData.friendPointMax), "the user info was not read");
		try
		{
			double gold = money("gold"), diamond = money("diamond");
			open(1, MBText.reward_gold_name + " 5000");
			Assert.Equal(0, money("fp"));
			open(2, MBText.reward_gold_name + " 5000");
			Assert.Equal(diamond - 10, money("diamond"));
			Assert.Equal(gold + 10000, money("gold"));
		}
		finally { SetServer(r => r["rules"]["giftbox"] = GameServer.State.Clone(rules)); }
		gift.OnClickClose();
		CloseAll();
	}

	// The VIP mark of a ranking row opens the VIP popup (not yet VIP: the "VIP on" mark is off).
	[Fact]
	public void VipMarkOpensTheVipPopup()
	{
		ElementRankUser row = UnityEngine.Object.FindObjectsOfType<ElementRankUser>().First();
		row.OnClickedVIP();
		Popup_VIP vip = null;
		Assert.True(RunUntil(() => (vip = Open<Popup_VIP>()) != null), "no VIP popup");
		Assert.Equal(MBGlobal.Instance().IsVIP, vip.m_objVIPOn.activeSelf);
		vip.OnClickClose();
		CloseAll();
	}

	// The special present goes to three friends who take messages: chosen in its list and sent, the server records
	// it and each gets the game message. With fewer such friends it closes at once.
	[Fact]
	public void SpecialPresentGoesToThreeFriendsAndNeedsThree()
	{
		var messages = Kakaogame.SDK.KGKakaoTalkMessage.SentMessages;
		int sent = messages.Count, events = m_game.Server.State.Root["social_events"]?.AsArray().Count ?? 0;
		m_game.MainMenu.TempDeepLink(99);
		Popup_SpecialPresent popup = null;
		Assert.True(RunUntil(() => (popup = Open<Popup_SpecialPresent>()) != null && GameFixture.Field<bool>(popup, "isResponseFuncSNSFriend")), "no special present");
		// A tap on a friend's row plays its invite animation, whose end ticks the friend.
		foreach (GameObject row in GameFixture.Field<MBGridOptimized>(popup, "m_InvitabelFriendsGrid").Elements.Take(3))
			EventDelegate.Execute(row.GetComponent<SelectInviteFriendElement>().m_inviteAni.onFinished);
		popup.OnClickedSendPresent();
		MBBasicBtn2Popup confirm = null;
		Assert.True(RunUntil(() => (confirm = Open<MBBasicBtn2Popup>()) != null), "no send confirmation");
		confirm.OnBtn0();
		Assert.True(RunUntil(() => Open<Popup_SpecialPresent>() == null), "the special present was not sent");
		Assert.Equal(sent + 3, messages.Count);
		Assert.Equal(events + 1, m_game.Server.State.Root["social_events"].AsArray().Count);
		CloseAll();

		SocialUser blocking = SocialExtension.Instance.IngameSocialFriends.First(u => u.isAllowedMessage);
		blocking.isAllowedMessage = false;
		try
		{
			m_game.MainMenu.TempDeepLink(99);
			Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<Popup_SpecialPresent>().Length > 0));
			Assert.True(RunUntil(() => Open<Popup_SpecialPresent>() == null), "the special present stayed open");
		}
		finally { blocking.isAllowedMessage = true; }
		CloseAll();
	}

	// The comeback list shows the friends the server names; the chosen one gets the message and the counters
	// go up.
	[Fact]
	public void ComebackMessageGoesToTheChosenFriend()
	{
		MBUIStateManager.Instance.PushPopupComeBackFriendsList();
		Popup_Event_02_List list = null;
		Assert.True(RunUntil(() => (list = Open<Popup_Event_02_List>()) != null && list.m_InvitabelFriendsGrid.Elements.Count == 1), "no comeback friend");
		int today = (int)Server(r => r["comeback"]["today_send_cnt"]);
		int sent = Kakaogame.SDK.KGKakaoTalkMessage.SentMessages.Count;
		GameObject element = list.m_InvitabelFriendsGrid.Elements[0];
		SelectInviteFriendElement row = element.GetComponent<SelectInviteFriendElement>();
		EventDelegate.Execute(row.m_inviteAni.onFinished);
		Assert.True(row.m_check.activeSelf);
		list.OnClickedSendComeBackEvent();
		MBBasicBtn2Popup confirm = null;
		Assert.True(RunUntil(() => (confirm = Open<MBBasicBtn2Popup>()) != null));
		confirm.OnBtn0();
		Assert.True(RunUntil(() => (int)Server(r => r["comeback"]["today_send_cnt"]) == today + 1), "not sent");
		Assert.True(RunUntil(() => Open<MBBasicBtn1Popup>() != null && !(Open<MBBasicBtn1Popup>() is MBBasicBtn2Popup)), "no sent notice");
		// The KakaoTalk message went to that friend.
		Assert.True(RunUntil(() => Kakaogame.SDK.KGKakaoTalkMessage.SentMessages.Count == sent + 1), "no message");
		Assert.Equal("local-uuid-100000003", Kakaogame.SDK.KGKakaoTalkMessage.SentMessages[sent].receiverUuid);
		CloseAll();
	}
}
