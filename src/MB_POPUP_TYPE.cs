using UnityEngine;

public enum MB_POPUP_TYPE : int
{
	/// <summary>
	/// NULL is -1 and OK is 0, so before the pin at 40 every value is its list position from 0.
	/// </summary>
	NULL = -1,
	OK = 0,				//확인버튼
	YES_OR_NO,			//No OR Yes
	LAND_INFO,			//땅 정보 확인
	TRANSFER_SELECT,	//땅 인수 확인
	OLYMPIC_SELECT,		//올림픽 선택
	PRISON_SELECT,		//감옥 선택
	START_SELECT,		//출발지 선택
	TRAVEL_SELECT,		//여행 선택
	SELL_SELECT,		//건물 매각
	SELL_SELECT_LACK,	//건물 매각
	WARNING_MONOPOLY,	//독점 경고
	WARNING_LAST_BOOM,	//마지막턴 강제매각 경고
	RESULT_WIN_2,		//우승 결과
	RESULT_WIN_3,		//우승 결과
	RESULT_WIN_4,		//우승 결과
	RESULT_LOSE_2,		//실패 결과
	RESULT_LOSE_3,		//실패 결과
	RESULT_LOSE_4,		//실패 결과
	INFO,				//가끔 튀어나오는 정보

	SALARY,				//정보 : 월급
	GOLDKEY_INFO,		//골드키

	LOAN_SELECT,		//대출 선택

	NETWORK_DELAY,		//네트워크 딜레이 체크
	PACKET_DELAY,		//패킷 딜레이 체크

	TARGETUSER_SELECT,	//타겟 유저 선택

	USER_INFO,			//유저 1줄 정보

	GAME_REWARD_RESULT,	//게임 결과에 따른 보상 연출 팝업.

	RESULT_TEAM,

	WARNING_PRICE_RISE,		//건물 가격 상승.

	BUILD_SKILL,		//건물 스킬로 인한 경고 사용자마다 다르게 나옴

	MONOPOLY_CHANCE,
	MONOPOLY_WIN,
	MONOPOLY_LOSE,

	LOADING,
	REMAIN_TURN,
	ERROR,				//의도하지 않은 에러
	EVENT_LAND_INFO,	//에러 전용 팝업

	/// <summary>
	/// GOLD_REWARD is pinned to 40. The entries before it reach only 38 (EVENT_LAND_INFO), so 39 is
	/// unused, and adding more than one entry above this line would collide with the pinned values.
	/// </summary>
	GOLD_REWARD = 40,	//광고보상 지급 팝업

	CON_HOUSE_ENTER,
	TRAVEL_ENTER,
	BANK_ENTER,
	BAD_INFO,			//불운의 저주 정보 팝업
	START_LOGO,			//1턴 로고
	MY_TURN_LOGO,		//내턴 로고
	NOTICE_NO_SELECT,
	NOTICE_LACK_YOURS,
	GOLDKEY_TRANSFER_SELECT,	//골드키 강제인수 선택

	TAX_PAYMENT,
	CON_HOUSE_BAD,		//불운의 저주
	BUSTMODE,			//파산팝업
	PRISON_ESCAPE,		//감옥팝업
	BANKRUPT,			//파산
	PRISON_SUCCESS,		//감옥 성공

	TAXREFUND,


	BUY_LAND,	
	BUILD_SKILL_SELECT,

	LADDER_GAME,	//사다리 게임
	PREVIEW_LANDMARK,	//랜드마크 건설 전 보기.
    DICE_NUM_SELECT,    //주사위 숫자 선택.
	NOTICE_GOLD_CARD,	//골드카드 고+ 의 상황에 나오는 팝업.

	LAST_PANG, //마지막 날 폭탄 관련

	GOLDKEY_MOVE_FESTIVAL_SELECT, //축제로 이동하기 선택

	MY_TURN_LOGO_LAST,		//라스트날 내 턴로고 날짜 보여줌.

	ALREADY_BURST,	//이미 파산함
	PRISON_FAILED,			//감옥 실패
	BANK_POPUP,

	ANGEL_SELECTING_OTHER,	//내가 파산 방어중이지만 남이 하고 싶을 때
	ANGEL_SELECTING_HELPER,	//나한테 타겟이 걸렸을 때 
	ANGEL_SELECTING_HELPMAN,	//내가 도우미로 설정됬을때

	ANGEL_SELECT,
	ANGEL_NOT_USE,
	ANGEL_GIVEUP,			//도우미에게 양도받아 보낸 경우
	BLOCK,

	SPEED_SELECT,
	MISSON_CON,
	MISSION_NO_OWNER,
	SPMISSION_SELECT,

	LAST_PANG_END,
	OLYMPIC_MAX,

    NATION_SKILL_SELECT,
    REASON_OF_END,
    LINKMAKE,
    
    TRAVEL_LIMIT,

    MAX,
}
