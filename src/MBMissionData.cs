using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The design data of one mission (daily, weekly or achievement): id, kind of content, title,
/// target count and reward. Read from the data table "missionlist" (bundle Data) when it has the
/// mission; otherwise made from the mission's server row.
/// </summary>
public class MBMissionData
{
	private static Dictionary<int, MBMissionData> s_dicMission;

	public int m_nDataId;

	public int m_nContentsId;

	public string m_strTitle = string.Empty;

	public int m_nMaxCount;

	public MB_SHOP_TYPE_ITEM m_rewardType;

	public double m_rewardAmount;

	/// <summary>
	/// Reads a mission row {id, type, title, max_count, reward_type, reward_amount}.
	/// </summary>
	public MBMissionData(JSONNode node)
	{
		m_nDataId = node["id"].AsInt;
		m_nContentsId = node["type"].AsInt;
		m_strTitle = node["title"].Value;
		m_nMaxCount = node["max_count"].AsInt;
		m_rewardType = (MB_SHOP_TYPE_ITEM)node["reward_type"].AsInt;
		m_rewardAmount = node["reward_amount"].AsDouble;
	}

	/// <summary>
	/// The mission of that id from the table, else the one the row describes; null for no id.
	/// </summary>
	public static MBMissionData GetData(int nDataId, JSONNode row)
	{
		if (s_dicMission == null)
		{
			s_dicMission = new Dictionary<int, MBMissionData>();
			JSONNode table = MBCommonData.JsonParseBundle(MBResConst.data, "missionlist");
			JSONArray array = (table != null) ? table["mission"].AsArray : null;
			for (int i = 0; array != null && i < array.Count; i++)
			{
				MBMissionData data = new MBMissionData(array[i]);
				s_dicMission[data.m_nDataId] = data;
			}
		}
		MBMissionData mission;
		if (s_dicMission.TryGetValue(nDataId, out mission))
		{
			return mission;
		}
		if (nDataId <= 0 || row == null)
		{
			return null;
		}
		return new MBMissionData(row);
	}
}
