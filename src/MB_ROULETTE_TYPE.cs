using UnityEngine;

public enum MB_ROULETTE_TYPE
{
	/// <summary>
	/// NORMAL is 0.
	/// </summary>
	NORMAL = 0,							//각각 다른 배경색
	SIMPLE,								//평범한 룰렛
}
