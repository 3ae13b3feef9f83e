using UnityEngine;

public enum MB_REWARD_TYPE
{
	/// <summary>
	/// The trailing numbers in these comments are the implicit values; keep them in step if the
	/// order changes.
	/// </summary>
	GOLD,					// 0 골드
	ENERGY,					// 1 행동력
	DIAMOND,				// 2 되넌츠
	LUXURY_CARD,			// 3 고급 룬

	CHANCE_BUILDING,		// 4 건물확률 아이템

	NORMAL_CARD,			// 5 일반 룬
}
