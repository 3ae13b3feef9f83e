/// <summary>
/// Resource ids: CARD_FRAME_1 + grade (0-9) picks a card frame.
/// </summary>
public enum MBRES
{
	CARD_FRAME_1 = 0,
	CARD_FRAME_2,
	CARD_FRAME_3,
	CARD_FRAME_4,
	CARD_FRAME_5,
	CARD_FRAME_6,
	CARD_FRAME_7,
	CARD_FRAME_8,
	CARD_FRAME_9,
	CARD_FRAME_10,
}
