/// <summary>
/// Cast from the roulette data's m_nCardType, which holds MB_SLOT_REEL_TYPE numbers.
/// </summary>
public enum MB_CARD_TYPE
{
	BONUS = (int)MB_SLOT_REEL_TYPE.FREE_CARD,
	SUPER = (int)MB_SLOT_REEL_TYPE.SUPER_CARD,
	Multy = (int)MB_SLOT_REEL_TYPE.MULTY_CARD,
	Gold = (int)MB_SLOT_REEL_TYPE.GOLD_CARD,
}
