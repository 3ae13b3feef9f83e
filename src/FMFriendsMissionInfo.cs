using SimpleJSON;

/// <summary>
/// A character's friends mission as the server keeps it: mission id, progress count and whether
/// its reward was taken (FuncCharacterMissionList).
/// </summary>
public class FMFriendsMissionInfo
{
	public enum CountStatus
	{
		NONE = 0,
		REWARD = 1,
	}

	public int m_nID;

	public int m_nCount;

	public int m_nReward;

	public FMFriendsMissionInfo()
	{
	}

	/// <summary>
	/// Reads {id, count, is_reward}.
	/// </summary>
	public FMFriendsMissionInfo(JSONNode node)
	{
		m_nID = node["id"].AsInt;
		m_nCount = node["count"].AsInt;
		m_nReward = node["is_reward"].AsInt;
	}

	public FMFriendsMissionInfo(FMFriendsMissionInfo info)
	{
		SetData(info);
	}

	public void SetData(FMFriendsMissionInfo info)
	{
		m_nID = info.m_nID;
		m_nCount = info.m_nCount;
		m_nReward = info.m_nReward;
	}
}
