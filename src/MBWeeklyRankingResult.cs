using SimpleJSON;

/// <summary>
/// The player's result of last week's ranking (friend or world) that the login reply carries:
/// rank and reward.
/// </summary>
public class MBWeeklyRankingResult
{
	public static MBWeeklyRankingResult s_friendResult;

	public static MBWeeklyRankingResult s_worldResult;

	public long ranking;

	public MB_SHOP_TYPE_ITEM rewardType;

	public double rewardAmount;

	/// <summary>
	/// Reads {ranking, reward_type, reward_amount}; null when the reply has no result.
	/// </summary>
	private static MBWeeklyRankingResult Load(JSONNode node)
	{
		if (node == null || node["ranking"] == null)
		{
			return null;
		}
		MBWeeklyRankingResult result = new MBWeeklyRankingResult();
		result.ranking = node["ranking"].AsLong;
		result.rewardType = (MB_SHOP_TYPE_ITEM)node["reward_type"].AsInt;
		result.rewardAmount = node["reward_amount"].AsDouble;
		return result;
	}

	/// <summary>
	/// Keeps the friend ranking result of the reply ("weekly_friend_result").
	/// </summary>
	public static void LoadFriendData(JSONNode node)
	{
		s_friendResult = Load(node["weekly_friend_result"]);
	}

	/// <summary>
	/// Keeps the world ranking result of the reply ("weekly_world_result").
	/// </summary>
	public static void LoadWorldData(JSONNode node)
	{
		s_worldResult = Load(node["weekly_world_result"]);
	}
}
