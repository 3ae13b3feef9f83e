using UnityEngine;

public enum MB_MENU_STATE
{
	/// <summary>
	/// NULL is -1, so NETWORK is 0.
	/// </summary>
	NULL = -1,
	NETWORK,		//패킷 보냄
	NUMBER_SELECT,	//넘버 선택
	IN_ROOM,		//입장
	MAX,
}
