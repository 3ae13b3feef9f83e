/// <summary>
/// Board tile kinds numbered 0 to 12, so TYPE_MAX, at 13, equals the number of kinds.
/// </summary>
public enum eMAP_TYPE
{
	TYPE_START		= 0,
	TYPE_NORMAL		= 1,
	TYPE_CHANCE		= 2,
	TYPE_PRISON		= 3,
	TYPE_OLYMPIC	= 4,
	TYPE_TRAVEL		= 5,
	TYPE_BANK		= 6,
	TYPE_GIVE		= 7,
	TYPE_BANK_1LV	= 8,
	TYPE_BANK_2LV	= 9,
	TYPE_BANK_3LV	= 10,
	TYPE_GOLDKEY	= 11,
	TYPE_LUCKY		= 12,
	TYPE_MAX		= 13,
}
