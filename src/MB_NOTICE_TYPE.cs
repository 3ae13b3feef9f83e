using UnityEngine;

public enum MB_NOTICE_TYPE
{
	/// <summary>
	/// NONE is 0.
	/// </summary>
	NONE = 0,	//없음
	NOTICE,		//공지
	INDUCE,		//유도
	FORCED,		//강제
}
