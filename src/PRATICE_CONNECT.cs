/// <summary>
/// Each SEND_* attempt state comes just before the state it leads to.
/// </summary>
public enum PRATICE_CONNECT
{
	NULL,				// 초기값

	SEND_CONNECT,		// 연결 시도
	CONNECT,			// 연결 상태

	SEND_MAKE_ROOM,		// 방생성 시도
	MAKE_ROOM,			// 방생성 상태

	GAME_START,			// 방에서 게임 시작

	DIRECT_GAME_START,	// 방생성 없이 바로 게임시작
};
