// Stand-in for the older Kakao Unity plug-in's friend lists (KakaoFriends with nested Friend), with the
// fields the game added (kUuid, kserviceUserId, kAccessToken, NzPlayerId, AcceptListFail,
// GetInvitableFriend). The lists hold what the game's own Kakao wrapper puts there: SetInvitableFriends and
// SetAppFriends fill them from the SDK stand-in's answers.
using System.Collections.Generic;
using System.Reflection;
using Kakaogame.SDK;

public class KakaoFriends
{
	public class Friend
	{
		public string userid = string.Empty;
		public string nickname = string.Empty;
		public string profileImageUrl = string.Empty;
		public bool messageBlocked;
		public string kUuid = string.Empty;
		public string kserviceUserId = string.Empty;
		public string kAccessToken = string.Empty;
		public string NzPlayerId = string.Empty;

		public Friend()
		{
		}

		public Friend(string playerId, KGIdpProfile idpProfile)
		{
			KGKakaoProfile profile = idpProfile as KGKakaoProfile;
			NzPlayerId = playerId ?? string.Empty;
			userid = idpProfile.idpUserId;
			if (profile != null)
			{
				nickname = profile.nickname;
				profileImageUrl = profile.thumbnailImageUrl;
				messageBlocked = !profile.isAllowedMessage;
				kUuid = profile.uuid;
				kserviceUserId = profile.serviceUserId.ToString();
				kAccessToken = profile.idpAccessToken;
			}
		}
	}

	private static KakaoFriends s_instance;

	public static KakaoFriends Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = new KakaoFriends();
			return s_instance;
		}
	}

	// Invitable Kakao friends (not playing the game yet).
	public List<Friend> friends = new List<Friend>();
	// Kakao friends who play the game.
	public List<Friend> appFriends = new List<Friend>();
	// Set when loading the list of friends who accepted an invitation failed.
	public bool AcceptListFail;

	private readonly List<KGKakaoProfile> m_invitableProfiles = new List<KGKakaoProfile>();

	public void SetInvitableFriends(List<KGKakaoProfile> profiles)
	{
		m_invitableProfiles.Clear();
		friends.Clear();
		foreach (KGKakaoProfile profile in profiles)
		{
			m_invitableProfiles.Add(profile);
			friends.Add(new Friend(string.Empty, profile));
		}
	}

	public void SetAppFriends(List<KGPlayer> players)
	{
		appFriends.Clear();
		foreach (KGPlayer player in players)
			appFriends.Add(new Friend(player.playerId, player.idpProfile));
	}

	// The SDK profile of an invitable friend, found by the game's SocialUser (a type of the game itself, so it
	// is taken as object): matched on its kUuid field, else on its UserID field. Null when not invitable.
	public KGKakaoProfile GetInvitableFriend(object socialUser)
	{
		if (socialUser == null)
			return null;
		string uuid = ReadField(socialUser, "kUuid");
		string userId = ReadField(socialUser, "UserID");
		foreach (KGKakaoProfile profile in m_invitableProfiles)
		{
			if (!string.IsNullOrEmpty(uuid) && profile.uuid == uuid)
				return profile;
		}
		foreach (KGKakaoProfile profile in m_invitableProfiles)
		{
			if (!string.IsNullOrEmpty(userId) && profile.idpUserId == userId)
				return profile;
		}
		return null;
	}

	private static string ReadField(object target, string name)
	{
		FieldInfo field = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
		return field != null ? field.GetValue(target) as string : null;
	}
}
