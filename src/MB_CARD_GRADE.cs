/// <summary>
/// LV_1..LV_10 are 0..9 (the wire grade is one more); NULL (-1) is no grade; C and Ncommon are the
/// lowest grade; UNIQUE_3 is LV_4, from which rewards get the rare effect.
/// </summary>
public enum MB_CARD_GRADE
{
	NULL = -1,
	LV_1 = 0,
	LV_2,
	LV_3,
	LV_4,
	LV_5,
	LV_6,
	LV_7,
	LV_8,
	LV_9,
	LV_10,
	C = LV_1,
	Ncommon = LV_1,
	UNIQUE_3 = LV_4,
}
