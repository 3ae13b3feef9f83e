// Stand-in for the older Kakao Unity plug-in's request keys and actions (KakaoStringKeys, KakaoAction) that
// the game's KakaoParamBase.cs writes its JSON parameters with. The key values are the member names.
public enum KakaoAction
{
	Init,
	SendGameMessage,
	SendInviteGameMessage,
	UpdateMultipleResults,
	UpdateResult,
	UpdateUser,
	Test
}

public static class KakaoStringKeys
{
	public static class Params
	{
		public const string action = "action";
		public const string access_token = "access_token";
		public const string refresh_token = "refresh_token";
		public const string test = "test";

		public static class Leaderboard
		{
			public const string receiverId = "receiverId";
			public const string talkMessage = "talkMessage";
			public const string gameMessage = "gameMessage";
			public const string heart = "heart";
			public const string executeUrl = "executeUrl";
			public const string data = "data";
			public const string multipleLeaderboards = "multipleLeaderboards";
			public const string exp = "exp";
			public const string publicData = "publicData";
			public const string privateData = "privateData";
			public const string leaderboardKey = "leaderboardKey";
			public const string score = "score";
			public const string additionalHeart = "additionalHeart";
			public const string currentHeart = "currentHeart";
		}
	}
}
