/*
 * LINE_1 to LINE_4 hold values 1 to 4; NULL is 0, MAX 5.
 */
using UnityEngine;

public enum MB_LAND_LINE
{
	NULL = 0,
	LINE_1,	
	LINE_2,	
	LINE_3,	
	LINE_4,
    MAX,
}
