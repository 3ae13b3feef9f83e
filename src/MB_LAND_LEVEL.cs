using UnityEngine;

public enum MB_LAND_LEVEL
{
	/// <summary>
	/// LANDMARK and PARK both equal 4, so a value of 4 matches both names and MAX is 5.
	/// </summary>
	NULL = -1,
	LEVEL_0,	// 일반 빌딩
	LEVEL_1,	// 고급 빌딩
	LEVEL_2,
	LEVEL_3,
	LANDMARK,	// 랜드마크
	PARK = 4,
	MAX
}
