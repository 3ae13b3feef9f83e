/// <summary>
/// One step of the friend mission (FuncFriendMission "step_n"/"step_n_data"): the step, its
/// mission data id and state (0 in progress, 1 complete, 2 rewarded), and when the mission ends
/// (unix seconds).
/// </summary>
public class MBInfoFriendMission
{
	public int m_nStep;

	public int m_dataId;

	public int m_nState;

	public bool m_isRewarded;

	public long endtime;

	public MBInfoFriendMission(int nStep, int nDataId, int nState)
	{
		m_nStep = nStep;
		m_dataId = nDataId;
		m_nState = nState;
		m_isRewarded = nState >= 2;
	}

	public bool IsComplete
	{
		get
		{
			return m_nState >= 1;
		}
	}
}
