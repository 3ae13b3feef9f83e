using UnityEngine;

public enum MB_POPUP_SUB_TYPE : int
{
	/// <summary>
	/// NULL is -1, so CARD_BUILDING_SELECT is 0.
	/// </summary>
	NULL = -1,
	CARD_BUILDING_SELECT = 0,
	CARD_REFILL_SELECT,
	NETWORK_TCP_ERROR,
	NETWORK_TCP_DELAY,

	RESULT_REWARD,
	RESULT_REWARD_ADD_TICKET,			// 게임결과 보상 추가지급
	RESULT_REWARD_ADD_TICKET_FAIL,		// 게임결과 보상 추가지급 실패
	MAX,
}
