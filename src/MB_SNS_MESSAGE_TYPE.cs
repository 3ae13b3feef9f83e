public enum MB_SNS_MESSAGE_TYPE
{
	INVITE = 0,
	SEND,
	WAKE,
	REQUEST,
}

/// <summary>
/// NULL (-1) is the initial value. MAX comes after SKILL_20, so it is 21 and counts the stats 0–20.
/// </summary>
public enum MB_STAT
{
	NULL					= -1,		// 초기값
	DICE_CONTROL			= 0,		// 주사위 조정 (기획 스킬 결과 적용됨 2016-07-29)
	CONSTRUCTION_PROBABILITY= 1,		// 건설 확률
	TAX_SALE				= 2,		// 세금 할인
	TRANSFER_SALE			= 3,		// 이전 할인
	JAIL_ESCAPE_SALE		= 4,		// 탈출 할인
	PASSAGE_SALE			= 5,		// 통행 할인
	DONATION_SALE			= 6,		// 기부 할인
	PURCHASE_COST_DISCOUNT	= 7,		// 인수비용할인
	EXP_BONUS				= 8,		// 경험치
	JAIL_ESCAPE_TICKET		= 9,		// 탈출권
	SALARY_BONUS			= 10,		// 월급 보너스
	CON_BONUS				= 11,		// 공사비용
	WORLD_TRAVEL_SALE		= 12,		// 세계여행
	CONSTRUCTION_LANDMARK	= 13,		// 랜드마크 건설확률 (랜드마크일때 건설확률 변경값 SKILL1값, 아닐 때 SKILL2값)
	INC_NATION_PASSAGE		= 14,		// 국가카드 보유 중에 타 플레이어가 내 땅에 도착하면 벌어들인 상금 증가
	SKILL_15				= 15,
	SKILL_16				= 16,
	SKILL_17				= 17,
	SKILL_18				= 18,
	SKILL_19				= 19,
	SKILL_20				= 20,
	MAX,

};
