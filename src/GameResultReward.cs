/// <summary>
/// One reward of the game end (TCP game end reward): its kind, the player order it goes to, the
/// data id, the amount (gold, energy, diamonds) or the card it gives, and whether the player
/// picked it.
/// </summary>
public class GameResultReward
{
	public int byCardType;

	public MB_REWARD_TYPE emType;

	public byte nOrder;

	public int nDataID;

	public int nAmount;

	public MBInfoCard infoCard;

	public bool bSelected;
}
