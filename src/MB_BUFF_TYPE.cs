/// <summary>
/// MAX counts the buffs (buff_icon1..6 follow this order).
/// </summary>
public enum MB_BUFF_TYPE
{
	MONEY_BONUS = 0,
	EXP_BONUS,
	POINT_BONUS,
	SALARY_BONUS,
	FIRST_BONUS,
	GEM_BONUS,
	MAX,
}
