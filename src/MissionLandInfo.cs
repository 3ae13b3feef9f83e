/// <summary>
/// An in-game land mission: the (up to three) lands to own, who owns each, the reward (kind and
/// amount; for a land reward the amount is a land id) and who completed it.
/// </summary>
public class MissionLandInfo
{
	public int nLandId1;

	public int nLandId2;

	public int nLandId3;

	public int nLandOwner1;

	public int nLandOwner2;

	public int nLandOwner3;

	public int nRewardType;

	public double dRewardAmount;

	public int nResultOrder;
}
