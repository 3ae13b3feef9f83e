using UnityEngine;

public enum MB_POPUP_INFO : int
{
	/// <summary>
	/// NULL is -1 and SALARY is 0, so every later value is its list position counted from 0;
	/// inserting a member shifts the ones after it.
	/// </summary>
	NULL = -1,
	SALARY = 0,				//월급 등록
	DEVELOPING,				//발전중입니다
	TRANSFER_SELECTING,		//강치 인수 선택중
	TRANSFERING_LAND,		//강제 인수중
	SHORTAGE_MONEY,			//돈 모자람
	BUILDING_MAX,			//건설이 최대치입니다.
	NO_CARD,				//공급 DEAD
	SHORTAGE_MONEY_TRANSFER,//강제 인수 돈부족
	OLYMPIC_IMPOSSIBLE,		//올림픽 개발 불가능
	START_EVENT_IMPOSSIBLE,	//스타트 보너스 맥스
	LAST_BOOM_EVENT,		//마지막 날에 강제 매각 이벤트 적용! 현찰을 모아보세요.
	TRAVEL_INFO,			//여행정보
	PRISON_INFO,			//감옥정보
	PRISON_FAILED,			//감옥 실패
	PRISON_SUCCESS,			//감옥 탈출

	/// <summary>
	/// These four messages are shown when a gold card finds no land to act on.
	/// </summary>
	NO_LAND_TO_OPEN,		//공개할 행정구역이 없습니다!
	NO_LAND_TO_EXCHANGE,	//교환할 행정구역이 없습니다
	NO_LAND_TO_BUY,			//강제인수할 행정구역이 없습니다
	NO_LAND_TO_SELL,		//강제매각할 행정구역이 없습니다
	PRISON_EXIT_BY_GOLDKEY,	//골드 카드로 인해 감옥 탈출
	OLYMPIC_SELECTING,		//올림픽 선택 대기
	START_SELECTING,		//도시락 선택 대기
	TRAVEL_SELECTING,		//여행 선택 대기
	PRISON_SELECTING,		//감옥 선택 대기
	PRISON_EXIT_GOLDKEY_IMPOSSIBLE,//감옥탈출 골드카드 사용 불가능
	BUILDING_SELECTING,		//건물 매각 선택 대기
	SELL_LAND_SELECTING,	//건물 강제 매각 선택 대기
	LAND_SELECTING,			//선택 대기
	THROW_SELECTING,		//무두적기 선택 대기
	THROW_TARGETING,		//무두적기 대상 선택 대기

	REPEAT_DOUBLE,			//행운의 더블 사용
	CARD_REFILL_NOGOLD,		//카드 공급 가능하지만 보유한 골드가 모자람
	CARD_REFILL,			//카드 공급 가능 하며 선택창으로 이동
	KINGKONG_IMPOSSIBLE,	//골드키 킹콩 사용 금지

	START_LOGO,				//1턴 로고
	MY_TURN_LOGO,			//내턴 로고

	BANKRUPT,				//파산
	BANK_ENTER,				//은행 입장 시
	TAXPAMENT,				//세금 입장 시
	TAXREFUND,				//환급궁 입장 시

	CASH_LACK_MINE,			
	CASH_LACK_YOURS,

	NO_OWNER_SELECTING,		//미개발지 선택중
	NOTICE_GOLDCARD,

	MY_TURN_LOGO_LAST,		//내턴 로고 라스트턴

	ALREADY_BURST,

	BANK_POPUP,

	ANGEL_SELECTING,
	ANGEL_SELECT,
	ANGEL_NOT_USE,
	ANGEL_GIVEUP,
    BLOCK,      //불운 방어
    SPEED_SELECT,
	MISSON_CON,
	MISSION_NO_OWNER,

	SPMISSION_SELECT,
	LAST_PANG_END,
	OLYMPIC_MAX,

    NATION_SKILL_SELECT,
    TRAVEL_LIMIT,
	MAX
}
