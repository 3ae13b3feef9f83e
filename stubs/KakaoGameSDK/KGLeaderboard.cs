// Stand-in for the Kakao game SDK (namespace Kakaogame.SDK): leaderboards. Scores come from the
// "leaderboard" list of kakao-user.json; the answer comes on the next frame, as the service's does.
using System;
using System.Collections.Generic;

namespace Kakaogame.SDK
{
	public static class KGLeaderboard
	{
		public class KGScore
		{
			public string leaderboardKey;
			public string playerId;
			public long score;
			public int rank;
		}

		// The scores of the given players on one leaderboard, best first, ranked from 1.
		public static void LoadScores(string leaderboardKey, List<string> playerIds, Action<KGResult<List<KGScore>>> callback)
		{
			List<KGScore> list = new List<KGScore>();
			KGResult error = KGSession.CheckLoggedIn();
			if (error == null)
			{
				foreach (KGScore s in KGSession.Settings.scores)
				{
					if (s.leaderboardKey == leaderboardKey && (playerIds == null || playerIds.Contains(s.playerId)))
						list.Add(new KGScore { leaderboardKey = s.leaderboardKey, playerId = s.playerId, score = s.score });
				}
				list.Sort((a, b) => b.score.CompareTo(a.score));
				for (int i = 0; i < list.Count; i++)
					list[i].rank = i + 1;
			}
			// The service answers on a later frame.
			UnityEngine.EngineHost.Post(() => KGSession.Answer(callback, error, list));
		}
	}
}
