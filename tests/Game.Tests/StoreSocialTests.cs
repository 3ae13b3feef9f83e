using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static GameFixture;

/// <summary>
/// Store (gold and diamond purchases, unpaid store billing), friends (invites, gifts) and ranking from the main menu.
/// </summary>
[Collection("game")]
public class StoreSocialTests
{
	readonly GameFixture m_game;

	public StoreSocialTests(GameFixture game) { m_game = game; }



	T WaitTop<T>() where T : MBUIState
	{
		Assert.True(m_game.RunUntil(() => Top() is T), "no " + typeof(T).Name + " on top (top: " + Top()?.GetType().Name + ")");
		return (T)Top();
	}

	/// <summary>Closes the open popups, as the player does, until the main menu is bare again.</summary>
	void CloseAll()
	{
		Assert.True(m_game.RunUntil(() =>
		{
			if (Top() is MBPopupLayer layer && !layer.IsCloseStart()) layer.OnClickedBackKey();
			return Top() == null;
		}), "a popup stays open");
	}

	static string Text(MBUIState popup) { return GameFixture.Field<UILabel>(popup, "m_lDesc").text; }

	/// <summary>Waits for the message popup on top to show its text (it does so when it starts).</summary>
	void AssertMessage<T>(string text) where T : MBBasicBtn0Popup
	{
		T popup = WaitTop<T>();
		m_game.RunUntil(() => Text(popup) == text);
		Assert.Equal(text, Text(popup));
	}

	JsonObject ServerUser { get { return m_game.Server.State.User; } }

	static MBTopInfomation TopBar { get { return MBCommonUIManager.Instance.m_topInfomation; } }

	/// <summary>Opens a store page from the top bar and waits for its items.</summary>
	MBShopPopup OpenShop(Action tap, string itemName)
	{
		tap();
		MBShopPopup shop = WaitTop<MBShopPopup>();
		Assert.True(m_game.RunUntil(() => shop.m_listItems.Any(i => i.sName == itemName)), "no " + itemName + " on the page");
		return shop;
	}

	static int Index(MBShopPopup shop, string itemName) { return shop.m_listItems.FindIndex(i => i.sName == itemName); }

	// Store, gold page: the gold item costs diamonds; the top bar shows both balances changed as the server changed them.
	[Fact]
	public void StoreBuysGoldWithDiamonds()
	{
		MBShopPopup shop = OpenShop(() => TopBar.OnClickedBtnGold(), "Gold 10000");
		Assert.Equal(MBShopPopup.StorePopupType.Gold, shop.CurrentStore);
		int gold = MBUserInfo.Instance.nGold.Val, diamond = MBUserInfo.Instance.nDiamond.Val;
		double serverDiamond = m_game.Server.State.Money("diamond");

		shop.OnClickedBuy(Index(shop, "Gold 10000"));
		Assert.True(m_game.RunUntil(() => MBUserInfo.Instance.nGold.Val != gold), "gold did not change");

		Assert.Equal(MBUtil.NumberFormat(gold + 10000), TopBar.m_lableGold.text);
		Assert.Equal(MBUtil.NumberFormat(diamond - 10), TopBar.m_lableDiamond.text);
		Assert.Equal(serverDiamond - 10, m_game.Server.State.Money("diamond"));
		CloseAll();
	}

	// Store, building pack page: the pack costs gold; the card it holds joins the player's cards
	// (a card of a kind already held takes its place in the client's list) and shows in the pack popup.
	[Fact]
	public void StoreBuysABuildingPackWithGold()
	{
		MBShopPopup shop = OpenShop(() => TopBar.OnClickedBtnBuildingPack(), "Building pack");
		int gold = MBUserInfo.Instance.nGold.Val, cards = m_game.Server.State.Cards.Count;

		shop.OnClickedBuy(Index(shop, "Building pack"));
		Assert.True(m_game.RunUntil(() => MBUserInfo.Instance.nGold.Val != gold), "gold did not change");

		Assert.Equal(MBUtil.NumberFormat(gold - 5000), TopBar.m_lableGold.text);
		Assert.Equal(cards + 1, m_game.Server.State.Cards.Count);
		long newCard = (long)m_game.Server.State.Cards[cards]["mycard_id"];
		Assert.Contains(MBUserInfo.Instance.listCard, c => c.m_i64InvenId == newCard);
		MBOpenPackPopup pack = WaitTop<MBOpenPackPopup>();
		Assert.True(m_game.RunUntil(() => pack.m_listCard.Count > 0), "the pack shows no card");
		Assert.Equal(newCard, pack.m_listCard.Single().m_i64InvenId);
		pack.OnClickedDone();
		CloseAll();
	}

	// Too few diamonds for a pack: nothing is sent; the prompt's OK leads to the gem page, which knows the price.
	[Fact]
	public void StoreWithTooFewDiamondsOffersTheGemShop()
	{
		var state = m_game.Server.State;
		double diamond = state.Money("diamond");
		lock (state.Lock) ServerUser["diamond"] = 5;
		try
		{
			MBShopPopup shop = OpenShop(() => TopBar.OnClickedBtnCharacterPack(), "Character pack");
			Assert.Equal(5, MBUserInfo.Instance.nDiamond.Val);
			int characters = state.Characters.Count;

			shop.OnClickedBuy(Index(shop, "Character pack"));
			AssertMessage<MBBasicBtn2Popup>(MBText.popup_lack_dia_text);
			WaitTop<MBBasicBtn2Popup>().OnBtn0();

			Assert.True(m_game.RunUntil(() => shop.CurrentStore == MBShopPopup.StorePopupType.Gem), "no gem page");
			Assert.Equal(30, shop.m_nNeedPrice);
			Assert.Equal(5, state.Money("diamond"));
			Assert.Equal(characters, state.Characters.Count);
		}
		finally
		{
			lock (state.Lock) ServerUser["diamond"] = diamond;
		}
		CloseAll();
		NetResponse info = new NetResponse();
		MBNetworkHTTP.Instance().StartCoroutine(MBNetworkHTTP.Instance().RequestFuncUserInfo(info));
		Assert.True(m_game.RunUntil(() => info.isSuccess() && MBUserInfo.Instance.nDiamond.Val == (int)diamond));
	}

	// Diamonds are sold for cash: store billing answers unpaid, the player is told and gets nothing. A purchase
	// that a test completes sends its receipt, which the server refuses: again the player is told, nothing is granted.
	[Fact]
	public void StoreCashPurchaseIsUnpaid()
	{
		AndroidPluginManager store = AndroidPluginManager.Instance;
		MBShopPopup shop = OpenShop(() => TopBar.OnClickedBtnDiamond(), "Diamonds 100");
		int diamond = MBUserInfo.Instance.nDiamond.Val;
		int requests = store.PurchaseRequests.Count;

		shop.OnClickedBuy(Index(shop, "Diamonds 100"));
		AssertMessage<MBBasicBtn1Popup>(MBText.competition_shop_buy_fail_text);
		Assert.Equal("diamond_100", store.PurchaseRequests[requests]);
		WaitTop<MBBasicBtn1Popup>().OnBtn0();
		Assert.True(m_game.RunUntil(() => Top() == shop));

		store.CompleteNextPurchaseForTest();
		shop.OnClickedBuy(Index(shop, "Diamonds 100"));
		AssertMessage<MBBasicBtn1Popup>(MBText.popup_IAP_fail_text);
		Assert.Empty(store.FinishedReceipts);

		Assert.Equal(diamond, MBUserInfo.Instance.nDiamond.Val);
		Assert.Equal(MBUtil.NumberFormat(diamond), TopBar.m_lableDiamond.text);
		Assert.Equal(diamond, (int)m_game.Server.State.Money("diamond"));
		CloseAll();
	}

	/// <summary>Opens the friends popup from the bottom menu and waits for its invite tab to be filled.</summary>
	PopUpInviteFriends OpenFriends()
	{
		MBCommonUIManager.Instance.m_bottomMenu.OnClickedFriend();
		PopUpInviteFriends popup = WaitTop<PopUpInviteFriends>();
		m_game.RunUntil(() => GameFixture.Field<MBUiTab>(popup, "m_tabObj") != null);
		SelectTab(popup, 0);
		Assert.True(m_game.RunUntil(() => Top() == popup && Invitable(popup).Count > 0 && PopUpInviteFriends.m_today_available_invite_cnt > 0
			&& GameFixture.Field<MBGridOptimized>(popup, "m_InvitabelFriendsGrid").Elements.Count == Invitable(popup).Count), "no invitable friends: top " + Top() + " invitable " + Invitable(popup).Count
			+ " available " + PopUpInviteFriends.m_today_available_invite_cnt + " rows " + GameFixture.Field<MBGridOptimized>(popup, "m_InvitabelFriendsGrid").Elements.Count);
		return popup;
	}

	/// <summary>Taps a tab of the popup's tab bar; the tab's select event calls the popup's OnSelectTab.</summary>
	static void SelectTab(PopUpInviteFriends popup, int index)
	{
		MBUiTab tab = GameFixture.Field<MBUiTab>(popup, "m_tabObj");
		tab.OnClicked(tab.m_listElement[index]);
		popup.OnSelectTab(tab);
	}

	static System.Collections.Generic.List<SocialUser> Invitable(PopUpInviteFriends popup)
	{
		return GameFixture.Field<System.Collections.Generic.List<SocialUser>>(popup, "m_invitableFriends");
	}

	/// <summary>Taps the invitable friend's row (its animation's end toggles the check mark).</summary>
	static SelectInviteFriendElement TapInvitable(PopUpInviteFriends popup, string nickname)
	{
		int index = Invitable(popup).FindIndex(u => u.NickName == nickname);
		Assert.True(index >= 0, nickname + " is not invitable");
		var row = GameFixture.Field<MBGridOptimized>(popup, "m_InvitabelFriendsGrid").Elements[index].GetComponent<SelectInviteFriendElement>();
		EventDelegate.Execute(row.m_inviteAni.onFinished);
		return row;
	}

	// Friends, invite tab: pick a Kakao friend who does not play yet, invite, confirm. The Kakao stand-in records
	// the invitation, the server logs it (FuncSNSMessageLog), the player is told it went, and the row shows "invited".
	[Fact]
	public void FriendsInviteAKakaoFriend()
	{
		PopUpInviteFriends popup = OpenFriends();
		int sent = Kakaogame.SDK.KGKakaoTalkMessage.SentMessages.Count;
		var invite = m_game.Server.State.Root["invite"];
		int count = (int)invite["invite_cnt"];

		SelectInviteFriendElement row = TapInvitable(popup, "Invitable Four");
		Assert.True(row.m_check.activeSelf);
		popup.OnClickedInvite();
		AssertMessage<MBBasicBtn2Popup>(string.Format(MBText.popup_sns_msg_invite, "Invitable Four"));
		WaitTop<MBBasicBtn2Popup>().OnBtn0();

		AssertMessage<MBBasicBtn1Popup>(string.Format(MBText.popup_sns_msg_invite_success, "Invitable Four"));
		var message = Kakaogame.SDK.KGKakaoTalkMessage.SentMessages.Skip(sent).Single();
		Assert.True(message.isInvite);
		Assert.Equal(count + 1, (int)invite["invite_cnt"]);
		WaitTop<MBBasicBtn1Popup>().OnBtn0();
		Assert.True(m_game.RunUntil(() => Top() == popup));
		Assert.True(Invitable(popup).Single(u => u.NickName == "Invitable Four").isInvitedFriend);
		CloseAll();
	}

	// A friend who blocks messages cannot be picked: tapping the row only says so, and nothing is selected.
	[Fact]
	public void FriendsInviteRefusesAFriendWhoBlocksMessages()
	{
		PopUpInviteFriends popup = OpenFriends();
		SelectInviteFriendElement row = TapInvitable(popup, "Invitable Five");
		Assert.True(row.m_goMessageBlockTag.activeSelf);
		Assert.False(row.m_check.activeSelf);
		MBBasicBtn6Popup notice = WaitTop<MBBasicBtn6Popup>();
		m_game.RunUntil(() => Text(notice) == MBText.errormsg_kakao_16);
		Assert.Equal(MBText.errormsg_kakao_16, Text(notice));
		int sent = Kakaogame.SDK.KGKakaoTalkMessage.SentMessages.Count;
		Assert.True(m_game.RunUntil(() => Top() == popup));
		popup.OnClickedInvite();
		Assert.Equal(popup, Top());
		Assert.Equal(sent, Kakaogame.SDK.KGKakaoTalkMessage.SentMessages.Count);
		CloseAll();
	}

	/// <summary>The rows of the main menu's friend ranking, in the order shown, once the server's ranking has come.</summary>
	ElementRankUser[] RankRows()
	{
		MBRankViewTab view = m_game.MainMenu.m_viewRank;
		Assert.True(m_game.RunUntil(() => LeaderBoardForKakao.FriendRanksGameServer.Count == ServerFriends.Length), "no friend ranking");
		view.RefreshRankView();
		return view.m_gridRanking.Elements.Select(e => e.GetComponent<ElementRankUser>()).ToArray();
	}

	JsonObject[] ServerFriends { get { return m_game.Server.State.Root["friends"].AsArray().OfType<JsonObject>().ToArray(); } }

	static string Label(ElementRankUser row, string name) { return GameFixture.Field<UILabel>(row, name).text; }

	// Ranking: the main menu's rank view shows the server's friend ranking (FuncFriendsListWorld): the friends and the
	// player by score with the ranks and scores it gave, the player's row marked; a friend's row opens that friend's
	// profile with the server's figures (FuncFriendUserInfo_v3).
	[Fact]
	public void RankingShowsTheServersRanksAndAFriendsProfile()
	{
		ElementRankUser[] rows = RankRows();
		JsonObject[] ranked = ServerFriends.Append(ServerUser).OrderByDescending(f => (double)f["score"]).ToArray();
		Assert.Equal(ranked.Select(f => (string)f["uid"] ?? m_game.Server.State.Uid), rows.Select(r => r.GetUserInfo().strUID));
		for (int i = 0; i < rows.Length; i++)
		{
			Assert.Equal((i + 1).ToString(), Label(rows[i], "m_rankNum"));
			Assert.Equal(MBUtil.GetMoneyStringTwoLayer((double)ranked[i]["score"], false), Label(rows[i], "m_score"));
		}
		Assert.True(GameFixture.Field<GameObject>(rows.Single(r => r.GetUserInfo() == MBUserInfo.Instance), "m_me").activeSelf);

		JsonObject friend = ranked.First(f => f != ServerUser);
		UIButton picture = GameFixture.Field<UIButton>(rows.First(r => r.GetUserInfo().strUID == (string)friend["uid"]), "m_userpopBT");
		Assert.True(m_game.RunUntil(() => picture.onClick.Count > 0), "the row's picture takes no tap");
		picture.SendMessage("OnClick");
		Popup_UserInfo profile = m_game.MainMenu.m_viewRank.m_userInfo;
		Assert.True(m_game.RunUntil(() => profile != null && profile.IsOpen() && profile.m_friendInfo?.strUID == (string)friend["uid"]), "no profile");
		JsonObject figures = m_game.Server.State.Root["profiles"]["default"].AsObject();
		Assert.Equal((string)friend["nickname"], profile.m_lbNickname.text);
		Assert.Equal(figures["win_rate"] + "%", profile.m_lbWinLose.text);
		Assert.False(profile.m_bMe);
		profile.OnClickClose();
		Assert.False(profile.gameObject.activeSelf);
	}

	// Friend gift: a ranking row's send button sends a ticket to that friend (FuncSNSMessageLog); the server stamps the
	// send, the player is told, and the row's button is off. A second send the same day is refused with a notice.
	[Fact]
	public void RankingRowSendsAFriendATicketOnceADay()
	{
		var state = m_game.Server.State;
		JsonObject friend = state.Root["friends"].AsArray().OfType<JsonObject>().First(f => (string)f["uid"] == "u0003");
		lock (state.Lock) friend["energy_send_time"] = "0";
		ElementRankUser row = RankRows().Single(r => r.GetUserInfo().strUID == "u0003");
		MBFriendInfo info = row.GetUserInfo();
		info.lSendEnergyTimeStamp = 0;

		row.OnClickedSendTicket();
		WaitTop<MBBasicBtn2Popup>().OnBtn0();
		WaitTop<MBBasicBtn1Popup>();
		AssertMessage<MBBasicBtn1Popup>(string.Format(MBText.popup_friendpoint_request_txt, info.socialInfo.NickName, MBMainFrame.s_nTodaySendTicketCount));
		Assert.NotEqual("0", (string)friend["energy_send_time"]);
		Assert.NotEqual(0, info.lSendEnergyTimeStamp);
		CloseAll();

		row = RankRows().Single(r => r.GetUserInfo().strUID == "u0003");
		row.OnClickedSendTicket();
		WaitTop<MBBasicBtn2Popup>().OnBtn0();
		AssertMessage<MBBasicBtn1Popup>(MBText.popup_friendpoint_fail_txt);
		CloseAll();
	}

	// Overtaking: the "you passed a friend" popup (opened by the game result) boasts to the friend passed: the server
	// logs it (FuncOverTake), the Kakao stand-in records the game message, and a notice names the friend.
	[Fact]
	public void RankingUpBoastsToThePassedFriend()
	{
		Popup_RankingUp popup = MBUIStateManager.Instance.PushPopupRankingUp();
		MBFriendInfo passed = MBUserInfo.Instance.listGameFriends.First(f => f.socialInfo != null);
		popup.SetData(MBUserInfo.Instance, passed);
		var events = m_game.Server.State.Root["social_events"]?.AsArray();
		int logged = events == null ? 0 : events.Count, sent = Kakaogame.SDK.KGKakaoTalkMessage.SentMessages.Count;

		popup.OnClickBoast();
		WaitTop<MBBasicBtn2Popup>().OnBtn0();
		AssertMessage<MBBasicBtn6Popup>(string.Format(MBText.RankingUp_msg, passed.socialInfo.NickName));

		Assert.Equal(logged + 1, m_game.Server.State.Root["social_events"].AsArray().Count);
		Assert.False(Kakaogame.SDK.KGKakaoTalkMessage.SentMessages.Skip(sent).Single().isInvite);
		CloseAll();
	}
}
