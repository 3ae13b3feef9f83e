/*
 * Show rules valued NONE 0 through ONE_A_WEEK 4, with no MAX member.
 */
using UnityEngine;

public enum MB_NOTICE_SHOW_TYPE
{
	NONE = 0,
	ONCE,
	ONCE_OPTION,
	ONE_A_DAY,
	ONE_A_WEEK,
}
