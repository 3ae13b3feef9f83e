/// <summary>
/// What the last opened fortune cookie gave: its day, item type and amount.
/// </summary>
public class FMfortuneReward
{
	public int m_curRewardDayId;

	public int m_curRewardItemType;

	public double m_curRewardAmount;
}
