/// <summary>
/// The in-game tutorial step kinds, as TutoData.m_nTutoType holds them in the tutorial data table.
/// </summary>
public enum TutorialStatus
{
	NONE = 0,
	TUTO_START_EFT,
	TUTORIAL_DIALOGUE,
	TURN_CHANGING_CUTSCENE,
	LAND_ARRIVAL,
	TAKE_ON_CARD_INFO,
	TAKE_ON_CARD_EFT,
	TAKE_ON_CARD_EFT_END,
	TUTO_RENT_OPEN,
	RENT_RESULT_OPEN,
	SELECT_FORCED_BUILDING_PART,
	SET_OLYMPIC_SLOT,
	CALL_GOLD_KEY,
	GAME_RESULT,
	END_TUTO,
}
