using UnityEngine;

public enum MB_LAND_COND
{
	/// <summary>
	/// NULL is 0, so a land condition that is left unset reads as NULL.
	/// </summary>
	NULL = 0,
	OTHERS_LACK_BANKRUPT,
	OTHERS_LACK_PASSAGE,
	OTHERS_LACK_TRANSFER,
	OTHERS_POSSIBLE_TRANSFER,
	SHORTAGE_BUY_MONEY,
	SHORTAGE_CARD_MONEY,
	LEVEL_MAX,
	TEAMS,
	NO_CARD,			//공급된 카드 없음
	/// <summary>
	/// OK_MINE and OK_NONE decide which cards are turned on: OK_MINE shows only the player's own
	/// card, while OK_NONE also allows a purchase.
	/// </summary>
	OK_MINE,	//내땅에 내카드가 있음		내카드만 켠다
	OK_NONE,	//공급된 카드 있음, 매수가능		내카드 켜주고
	START,	//출발지
	PRISON,	//감옥
	OLYMPIC,	//올림픽지역
	TRAVEL,	//여행지
	MAX
}
