using UnityEngine;

/// <summary>
/// MAX is the member count (3) for ORIGIN, RAND and RAND_IN_LINE, and can be used as an array size
/// or loop bound.
/// </summary>
public enum MB_GAME_LAND
{
	ORIGIN	= 0,
	RAND,		// 무작위 랜드
    RAND_IN_LINE,

    MAX,
}
