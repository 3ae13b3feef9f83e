/// <summary>
/// A card book milestone: the number of different cards to collect, its reward and reward id.
/// </summary>
public class MBCardBookReward
{
	public int rewardId;

	public int progress;

	public MBRewardInfo reward = new MBRewardInfo();
}
