/*
 * Nine tile IDs valued 0 to 8; MAX is 9, their count.
 */
using UnityEngine;

public enum MB_LAND_TILE : int
{
	ID_0,
	ID_1,
	ID_2,
	ID_3,
	ID_4,
	ID_5,
	ID_6,
	ID_7,
	ID_8,
	MAX,
}
