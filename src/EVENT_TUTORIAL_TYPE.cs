/// <summary>
/// Sent as one byte.
/// </summary>
public enum EVENT_TUTORIAL_TYPE
{
	MULTI_CHANCE = 0,
	FRIEND_CARD,
	PARTS,
	TAKEOVER,
	SELL,
	LOAN,
	GETREWARD1,
	GETREWARD2,
	DICE_SKILL,
	CHARACTER_BONUS,
}
