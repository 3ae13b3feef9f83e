/// <summary>
/// A world ranking reward tier: the top percentage of players it covers, the score needed for it
/// and its reward.
/// </summary>
public class MBRankReward
{
	public int userPercentage;

	public int conditionNum;

	public MBRewardInfo reward = new MBRewardInfo();
}
