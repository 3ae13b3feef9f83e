// Stand-in for the older Kakao Unity plug-in's user objects (KakaoLocalUser, KakaoGameUserInfo), with the
// fields the game added (zinnyAccessToken, nzPlayerId). They hold what the game's own Kakao wrapper sets;
// Set(KGPlayer) copies the signed-in player of the SDK stand-in into the local user.
using Kakaogame.SDK;

public class KakaoLocalUser
{
	private static KakaoLocalUser s_instance;

	public static KakaoLocalUser Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new KakaoLocalUser();
			return s_instance;
		}
	}

	public string userId = string.Empty;
	public string nickName = string.Empty;
	public string profileImageUrl = string.Empty;
	public bool messageBlocked;
	public string uuid = string.Empty;
	public string serviceUserId = string.Empty;
	public string zinnyAccessToken = string.Empty;
	public string nzPlayerId = string.Empty;

	public void Set(KGPlayer player)
	{
		KGKakaoProfile profile = player.idpProfile as KGKakaoProfile;
		nzPlayerId = player.playerId;
		userId = player.idpProfile.idpUserId;
		if (profile != null)
		{
			nickName = profile.nickname;
			profileImageUrl = profile.thumbnailImageUrl;
			messageBlocked = !profile.isAllowedMessage;
			uuid = profile.uuid;
			serviceUserId = profile.serviceUserId.ToString();
			zinnyAccessToken = profile.idpAccessToken;
		}
	}
}

public class KakaoGameUserInfo
{
	private static KakaoGameUserInfo s_instance;

	public static KakaoGameUserInfo Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new KakaoGameUserInfo();
			return s_instance;
		}
	}

	public int heart;
}
