/// <summary>
/// An in-game mission reward kind (m_nRewardType).
/// </summary>
public enum MB_MISSION_REWARD_TYPE
{
	BUY_LAND = 1,
}
