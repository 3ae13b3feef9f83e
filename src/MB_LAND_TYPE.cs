using UnityEngine;

public enum MB_LAND_TYPE
{
	/// <summary>
	/// START is 0, and MAX (6) gives the number of land types.
	/// </summary>
	START = 0,
	NORMAL,	//빌드 가능한 땅
	CHANCE,	//찬스카드
	PRISON,	//감옥
	OLYMPIC,	//올림픽
	TRAVEL,	//여행가기
    MAX,
}
