/// <summary>
/// The server's mail_type: 1 a mail from the game, 2 a mail from a friend.
/// </summary>
public enum MAIL_TYPE
{
	ADMIN = 1,
	KAKAO_MAIL = 2,
}
