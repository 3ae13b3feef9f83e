using UnityEngine;

public enum MB_LAND_OPEN_TYPE : int
{
	/// <summary>
	/// NULL is 0; the other values give the reason a land was opened.
	/// </summary>
	NULL = 0,
	SELL,			//건물 판매
	FESTIVAL,		//주최
	GOLDKEY,		//골드키
	BUY,			//인수
	START_OPEN,		//스타트 매수
	MAX,
}
