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
}
