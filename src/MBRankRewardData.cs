using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The world ranking reward tiers by grade (index 0 = lowest), from the data table
/// "worldrankreward" (bundle Data): {"reward":[{user_percentage, condition, item_type, amount}]}.
/// </summary>
public static class MBRankRewardData
{
	private static List<MBRankReward> _listWorldRankRewards;

	public static List<MBRankReward> s_listWorldRankRewards
	{
		get
		{
			if (_listWorldRankRewards == null)
			{
				_listWorldRankRewards = new List<MBRankReward>();
				JSONNode table = MBCommonData.JsonParseBundle(MBResConst.data, "worldrankreward");
				JSONArray array = (table != null) ? table["reward"].AsArray : null;
				for (int i = 0; array != null && i < array.Count; i++)
				{
					MBRankReward reward = new MBRankReward();
					reward.userPercentage = array[i]["user_percentage"].AsInt;
					reward.conditionNum = array[i]["condition"].AsInt;
					reward.reward.itemType = (MB_SHOP_TYPE_ITEM)array[i]["item_type"].AsInt;
					reward.reward.amount = array[i]["amount"].AsDouble;
					_listWorldRankRewards.Add(reward);
				}
			}
			return _listWorldRankRewards;
		}
	}

	/// <summary>
	/// The tier of a grade; null outside the table.
	/// </summary>
	public static MBRankReward getWorldRankReward(int nGrade)
	{
		if (nGrade < 0 || nGrade >= s_listWorldRankRewards.Count)
		{
			return null;
		}
		return s_listWorldRankRewards[nGrade];
	}
}
