// Stand-in for the Kakao game SDK (namespace Kakaogame.SDK): players and their Kakao profiles, as read from
// the local settings file (kakao-user.json, see KGSession).
using System;
using System.Collections.Generic;

namespace Kakaogame.SDK
{
	public class KGIdpProfile
	{
		public string idpCode { get; internal set; }
		public string idpUserId { get; internal set; }
	}

	public class KGKakaoProfile : KGIdpProfile
	{
		public string nickname { get; internal set; }
		public string thumbnailImageUrl { get; internal set; }
		public bool isAllowedMessage { get; internal set; }
		public string uuid { get; internal set; }
		public long serviceUserId { get; internal set; }
		public string idpAccessToken { get; internal set; }
		public bool isRecommended { get; internal set; }

		// The Kakao friends of the signed-in user who do not play the game yet (the invite list).
		public static void LoadInvitableFriendProfiles(Action<KGResult<List<KGKakaoProfile>>> callback)
		{
			List<KGKakaoProfile> list = new List<KGKakaoProfile>();
			KGResult error = KGSession.CheckLoggedIn();
			if (error == null)
			{
				foreach (KGPlayer friend in KGSession.Settings.friends)
				{
					if (string.IsNullOrEmpty(friend.playerId))
						list.Add((KGKakaoProfile)friend.idpProfile);
				}
			}
			KGSession.Answer(callback, error, list);
		}
	}

	public class KGPlayer
	{
		// Empty for a Kakao friend who does not play the game.
		public string playerId { get; internal set; }
		public KGIdpProfile idpProfile { get; internal set; }

		// The friends of the signed-in user who play the game (app friends).
		public static void LoadFriendPlayers(Action<KGResult<List<KGPlayer>>> callback)
		{
			List<KGPlayer> list = new List<KGPlayer>();
			KGResult error = KGSession.CheckLoggedIn();
			if (error == null)
			{
				foreach (KGPlayer friend in KGSession.Settings.friends)
				{
					if (!string.IsNullOrEmpty(friend.playerId))
						list.Add(friend);
				}
			}
			KGSession.Answer(callback, error, list);
		}
	}
}
