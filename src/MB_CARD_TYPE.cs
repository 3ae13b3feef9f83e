/// <summary>
/// Cast from the roulette data's m_nCardType, which holds MB_SLOT_REEL_TYPE numbers.
/// </summary>
public enum MB_CARD_TYPE
{
	BONUS = MB_SLOT_REEL_TYPE.FREE_CARD,
	SUPER = MB_SLOT_REEL_TYPE.SUPER_CARD,
	Multy = MB_SLOT_REEL_TYPE.MULTY_CARD,
	Gold = MB_SLOT_REEL_TYPE.GOLD_CARD,
}
