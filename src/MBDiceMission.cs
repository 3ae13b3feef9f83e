using SimpleJSON;

/// <summary>
/// The player's progress on a dice mission: {id, count, max_count, is_reward}.
/// </summary>
public class MBDiceMission
{
	public int m_nId;

	public int m_nCount;

	public int m_nMaxCount;

	public bool m_isRewarded;

	public void SetData(JSONNode node)
	{
		m_nId = node["id"].AsInt;
		m_nCount = node["count"].AsInt;
		m_nMaxCount = node["max_count"].AsInt;
		m_isRewarded = node["is_reward"].AsInt == 1;
	}
}
