using SimpleJSON;

/// <summary>
/// The player's progress on one mission, as a mission list of the server gives it: {id, type,
/// count, max_count, reward_type, reward_amount, is_reward}. The daily, weekly and achievement
/// missions are kinds of it.
/// </summary>
public class MBInfoMission
{
	public int m_dataId;

	public int m_nContentsId;

	public int m_nCount;

	public int m_nMaxCount;

	public MB_SHOP_TYPE_ITEM m_rewardType;

	public double m_rewardAmount;

	public bool m_isRewarded;

	private JSONNode m_row;

	public MBInfoMission(JSONNode node)
	{
		m_row = node;
		m_dataId = node["id"].AsInt;
		m_nContentsId = node["type"].AsInt;
		m_nCount = node["count"].AsInt;
		m_nMaxCount = node["max_count"].AsInt;
		m_rewardType = (MB_SHOP_TYPE_ITEM)node["reward_type"].AsInt;
		m_rewardAmount = node["reward_amount"].AsDouble;
		m_isRewarded = node["is_reward"].AsInt == 1;
	}

	/// <summary>
	/// The count reached the target.
	/// </summary>
	public bool IsComplete
	{
		get
		{
			return m_nCount >= m_nMaxCount;
		}
	}

	public MBMissionData GetMissionData()
	{
		return MBMissionData.GetData(m_dataId, m_row);
	}
}
