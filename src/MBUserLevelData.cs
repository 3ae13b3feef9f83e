using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The user level table by level, read from the data file "userlevel" (bundle Data):
/// {"level":[{lv, exp, bg, reward:[{type, amount}]}]}. Loaded the first time it is read.
/// </summary>
public static class MBUserLevelData
{
	private static Dictionary<int, UserLevelData> s_dicUserLevelData;

	public static Dictionary<int, UserLevelData> dicUserLevelData
	{
		get
		{
			if (s_dicUserLevelData == null)
			{
				// A table that cannot be read yet (its bundle not ready) is read again next time.
				JSONNode node = MBCommonData.JsonParseBundle(MBResConst.data, "userlevel");
				if (node == null)
				{
					return new Dictionary<int, UserLevelData>();
				}
				LoadData(node);
			}
			return s_dicUserLevelData;
		}
	}

	public static void LoadData(JSONNode node)
	{
		s_dicUserLevelData = new Dictionary<int, UserLevelData>();
		JSONArray array = (node != null) ? node["level"].AsArray : null;
		if (array == null)
		{
			return;
		}
		for (int i = 0; i < array.Count; i++)
		{
			UserLevelData data = new UserLevelData();
			data.exp = array[i]["exp"].AsInt;
			data.bg = array[i]["bg"].AsInt;
			JSONArray rewards = array[i]["reward"].AsArray;
			if (rewards != null)
			{
				for (int j = 0; j < rewards.Count; j++)
				{
					data.rewardDic.Add(new KeyValuePair<int, int>(rewards[j]["type"].AsInt, rewards[j]["amount"].AsInt));
				}
			}
			s_dicUserLevelData[array[i]["lv"].AsInt] = data;
		}
	}
}
