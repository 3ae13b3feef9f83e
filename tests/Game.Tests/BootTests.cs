using System.Collections.Generic;
using System.Text.Json.Nodes;
using Xunit;

[Collection("game")]
public class BootTests
{
	readonly GameFixture m_game;

	public BootTests(GameFixture game) { m_game = game; }

	// Logo -> restart -> common -> title (version check, patch, sign-in, game-server login, data) -> main menu,
	// whose start flow ends by asking for the mail count: the state holds unread mail, so the left menu shows "N".
	[Fact]
	public void StartAndLoginReachTheMainMenu()
	{
		Assert.Equal("u0001", MBUserInfo.Instance.strUID);
		UILabel mailMark = GameFixture.Field<UILabel>(MBCommonUIManager.Instance.m_leftMenu, "m_MailCount");
		Assert.True(mailMark.gameObject.activeSelf);
		Assert.Equal("N", mailMark.text);
	}

	// The notices of the version check and the login, each shown once with the server's values on the way in: the
	// emergency notice at the title, then at the first visit of the main menu the attendance, the image notice,
	// last week's ranking and the achievement reached (the fixture closes them as the player does).
	[Fact]
	public void ServerNoticesShowOnTheWayIn()
	{
		JsonNode version, login, achievement;
		lock (m_game.Server.State.Lock)
		{
			version = GameServer.State.Clone(m_game.Server.State.Root["version"]);
			login = GameServer.State.Clone(m_game.Server.State.Root["login"]);
			achievement = GameServer.State.Clone(m_game.Server.State.Root["missions"]["achieve"][0]);
		}
		List<string> seen = m_game.StartPopups;
		Assert.Contains("MBBasicBtn1Popup m_lBtn0=OK m_lTitle=" + version["emergency_list"][0]["title"] + " m_lDesc=" + version["emergency_list"][0]["message"], seen);
		Assert.Contains("MBDailyBonusPopup m_lbDay=" + login["attend"]["day"], seen);
		Assert.Contains("MBImageNoticePopup m_texImage=" + m_game.Server.HttpUrl + version["notice_list"][0]["image_link"], seen);
		JsonNode friend = login["weekly_friend_result"], world = login["weekly_world_result"];
		Assert.Contains(string.Format("MBWeeklyRankingResultPopup labelRanking={0} labelRewardAmount=x{1} labelRanking={2} labelRewardAmount=x{3}",
			friend["ranking"], friend["reward_amount"], world["ranking"], world["reward_amount"]), seen);
		Assert.Contains(string.Format("Popup_Achievement m_lbTitle={0} m_lbReward={1} x{2}", achievement["title"], (MB_SHOP_TYPE_ITEM)(int)achievement["reward_type"], achievement["reward_amount"]), seen);
	}

	// The sign-in's option events (the Kakao stand-in's appOption) are taken at sign-in and switch the main menu's
	// event-2 and slot icons and the competition mode's event mark on.
	[Fact]
	public void SignInOptionEventsSwitchTheEventIconsOn()
	{
		JsonObject options = JsonNode.Parse(System.IO.File.ReadAllText(Kakaogame.SDK.KGSession.SettingsPath))["appOption"].AsObject();
		foreach (var option in options)
			Assert.True(MBUtil.IsKaKaoEventOnOff(System.Enum.Parse<eKaKaoEventType>(option.Key)), option.Key);
		Assert.False(MBUtil.IsKaKaoEventOnOff(eKaKaoEventType.delete_main_competition_btn));
		Assert.Equal((int)options["review_link"]["review"]["lv_min"], MBUtil.GetKakaoParamsForReview(eKaKaoEventType.review_link).nLvMin);

		Assert.True(MBCommonUIManager.Instance.m_objEventIcon.ContainsKey(eRightIcon.kEmoticon));
		Assert.True(MBCommonUIManager.Instance.m_objEventIcon.ContainsKey(eRightIcon.kWorldCup));
		Assert.True(GameFixture.Field<UnityEngine.GameObject>(m_game.MainMenu, "m_startEventCompetition").activeSelf);
	}
}
