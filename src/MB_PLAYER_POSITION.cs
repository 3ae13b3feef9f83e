using UnityEngine;

public enum MB_PLAYER_POSITION
{
	/// <summary>
	/// There is no MAX member; the values run from 0 to 8 in the order listed.
	/// </summary>
	POS_READY = 0,									// 아무일도 하지 않고 있을 때
	POS_CHARACTER,									// 캐릭터 선택 화면에서 준비중
	POS_CONNECTION,									// 대전은 :소켓 연결 중, 싱글은: << 시작하기 >> 버튼 클릭 후
	/// <summary>
	/// Once matching completes, the position moves on to POS_ROOM.
	/// </summary>
	POS_BATTLE_REQ,									// 대전결과 : << 멀티 1:1 대전, 멀티 1:4 대전 >> 버튼 클릭 후, 완료되면 POS_ROOM
	POS_ROOM,										// 대기실
	POS_PLAYREADY,									// 재경기 준비창
	POS_PLAYGAME,									// 게임 중일 때
	POS_GAMEEND,									//게임 끝났을 때.
	POS_SINGLE,										// 싱글플상태
};
