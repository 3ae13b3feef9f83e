/*
 * BANK is 1, and MAX is set to 2, one past BANK.
 */
using UnityEngine;

public enum MB_LAND_SUB_OPEN_TYPE : int
{
	NULL = 0,
	BANK,		//랜드마크
	MAX = 2,
}
