using UnityEngine;

public enum MB_ROOM_UER_TYPE {

	/// <summary>
	/// ERROR is 0, so an unset room user type reads as ERROR.
	/// </summary>
	ERROR = 0,								//에러
	OWNER = 1,								// 방장
	NORMAL = 2,								//일반
	MAX,

}
