using UnityEngine;

//게임 액션
public enum MB_GAME_ACTION : byte
{
    //초기화
    BLOCK_NUMBER					= 0x00,         //넘버 할당
    /// <summary>
    /// Each value is the one byte the server sends for a game action, so a value must never be
    /// renumbered or reused without the same change on the server.
    /// </summary>
    LOAD_FINISHED					= 0x01,         //로딩 완료
    USER_CARD_INFO					= 0x02,			//카드 인포 할당
    SELECT_ORDER_DICE				= 0x03,         //순서 결정하기 주사위
    SELECT_ORDER					= 0x04,         //순서 결정 결과
    LAND_OPEN						= 0x05,         //랜드 카드 타입 할당
    LAND_DATA						= 0x06,			//노드 데이터 할당
    LAND_OPEN_FINISHED				= 0x07,			//데이터 배포 완료
    //턴 시작
    TURN_START						= 0x08,			//턴사작 
    
    PRISON_EXIT_SELECT				= 0x09,			//감옥 탈출 선택
    TRAVEL_SELECT					= 0x0a,			//여행 탈출 선택
    //서버 다이스 값 숸에
    DICE_ROLL						= 0x0b,			//턴플레이어 주사위값 보내기
    //주사위 굴림
    //(이후) 본인
    LAND_ARRIVAL					= 0x0c,         //랜드 도착
    /// <summary>
    /// The LAND_ARRIVAL_* entries from 0x0d to 0x16 are the result variants sent to the player who
    /// landed; the matching *_SELECTING entries further down are for the other players waiting on
    /// that choice.
    /// </summary>
    LAND_ARRIVAL_INFOPOPUP_RESULT	= 0x0d,			//내 도착랜드에 대한 도착정보	
    LAND_ARRIVAL_START_SELECT		= 0x0e,			//도착시작랜드 선택				내 도착랜드에 대한 도착정보
    LAND_ARRIVAL_OLYMPIC_SELECT		= 0x0f,			//도착올림픽 선택				내 도착랜드에 대한 도착정보
    LAND_ARRIVAL_NO_OWNER			= 0x10,			//도착미개발 선택				내 도착랜드에 대한 도착정보
    LAND_ARRIVAL_MINE_BUILDING_SELECT = 0x11,		//도착개발, 내것 선택			내 도착랜드에 대한 도착정보
    LAND_ARRIVAL_OTHERS_BANKRUPT	= 0x12,			//도착파산						내 도착랜드에 대한 도착정보
    LAND_ARRIVAL_OTHERS_SELL_SELECT = 0x13,			//도착매수, 파산불가능 선택		내 도착랜드에 대한 도착정보
    LAND_ARRIVAL_OTHERS_PASSAGE_DIRECT = 0x14,		//도착통행료 직접결재			내 도착랜드에 대한 도착정보
    LAND_ARRIVAL_OTHERS_TO_MINE_SELECT = 0x15,		//도착이전 
    LAND_ARRIVAL_OTHERS_PASSAGE_BY_SELL = 0x16,		//도착매각되어 결재
    //(이후)양측 도착 1의 선택
    PRISON_EXIT_SELECTING			= 0x17,			//감옥 탈출 선택
    TRAVEL_SELECTING				= 0x18,			//여행 계속 선택
    LAND_ARRIVAL_START_SELECTING	= 0x19,			//도착시작 통행료 선택 대기
    LAND_ARRIVAL_OLYMPIC_SELECTING	= 0x1a,			//도착올림픽				선택 대기
    LAND_ARRIVAL_MINE_BUILDING_SELECTING = 0x1b,	//도착개발, 내것			선택 대기
    LAND_ARRIVAL_OTHERS_SELL_SELECTING = 0x1c,		//도착매수					선택 대기
    LAND_ARRIVAL_OTHERS_TO_MINE_SELECTING = 0x1d,	//도착이전 					선택 대기
    //다음 카드 이벤트가 2개 한번에 연속으로 나올 경우 경우
    //GOLD Card
    GOLDKEY_START					= 0x1e,			//골드 카드 사용 시작
    GOLDKEY_MOVE_SELECT				= 0x1f,			//골드 카드 동두천에 가기

    GOLDKEY_MOVE_FESTIVAL_SELECT	= 0x20,			//골드 카드 축제로 한칸이동

    GOLDKEY_LAND_OPEN_SELECT		= 0x21,			//골드 카드 랜드 삭제(Building도 포함) 주인있는것 선택
    GOLDKEY_OTHERS_LAND_BUY_SALE_SELECT = 0x22,		//골드 카드 강제 인수 인수자 선택

    GOLDKEY_EXCHANGE_SELECT			= 0x23,			//골드 카드 강제 교환자 랜드 선택

    GOLDKEY_MOST_EXPENSIVE_SELL_RESULT = 0x24,		//골드 카드 가장 땅값 비싼곳 매각 결과
    GOLDKEY_USE_MONEY_BY_LAND_SELL	= 0x25,			//골드 카드 돈이 마이너스일시(매각확인)

    GOLDKEY_CARD_THROW_SELECT		= 0x26,			//골드 카드 무두적기 및 사용한 골드키 선택
    GOLDKEY_CARD_THROW_COMPLETE     = 0x27,         //무두적기 결과
    GOLDKEY_KINGKONG_SELECT			= 0x28,			//골드키 킹콩 사용 선택
    GOLDKEY_KINGKONG_SELECTING		= 0x29,			//골드키 킹콩 사용 선택
    GOLDKEY_FINISH					= 0x2a,			//골드 카드 사용 끝
    //(이후) 양측 골드 카드 이후
    GOLDKEY_MOVE_SELECTING			= 0x2b,			//골드 카드 동두천에 가기
    GOLDKEY_MOVE_FESTIVAL_SELECTING	= 0x2c,			//골드 카드 축제로 한칸이동

    GOLDKEY_LAND_OPEN_SELECTING		= 0x2d,			//골드 카드 강제 매칩 매수 자 선택
    GOLDKEY_OTHERS_LAND_BUY_SALE_SELECTING = 0x2e,	//골드 카드 강제 인수 								선택 대기

    GOLDKEY_EXCHANGE_SELECTING		= 0x2f,			//골드 카드 강제 교환							선택 대기


    GOLDKEY_CARD_THROW_SELECTING	= 0x30,			//골드 카드 무두적기 								선택 대기

    //(이후) 본인
    LAND_OCCUPY_STATUS				= 0x31,			//서버에서 변환된 전점유율정보

    GAME_RESULT						= 0x32,			//게임 승리자
    USER_RANK_UPDATE				= 0x33,			//유저 순위

    //턴종료
    TURN_FINISHED					= 0x34,			//턴 완료
    TURN_PING						= 0x35,			//턴 넘기기 ping

    BANKRUPT						= 0x36,			//파산한 플레이어 플레이어 EXIT처리

    USER_INFO_UPDATE				= 0x37,			//유저 인포업데이트

    OPEN_CARD_INFO					= 0x38,			//카드 정보 업뎃
    LAND_INFO_UPDATE				= 0x39,			//랜드 정보 업뎃
    LAND_OLYMPIC_LAND_INFO			= 0x3a,			//올림픽 개발 랜드 정보

    CHANGE_AI						= 0x3b,			//AI 전환

    REPEAT_DOUBLE					= 0x3c,			//반복 사용 아이템 사용

    BUILD_SKILL						= 0x3d,			//빌드 스킬 사용
    BUILD_SKILL_MOVE				= 0x3e,			//빌드 스킬 선택한 위치로 이동
    BUILDING_ROULETTE_SELECT		= 0x3f,			//건물공급률 상승의 룰렛을 풀지말지 선택
    BUILDING_ROULETTE_SELECTING		= 0x40,			//건물공급률 상승페이스면 행동결과대기

    PRICE_RISE_VALUE					= 0x41,			//가격상승 수치 계산해서 보내줌.
    PRICE_RISE						= 0x42,			//가격 상승.
    BUILDING_REFILL_SELECT			= 0x43,			//건물 공급률 업뎃
    BUILDING_REFILL_SELECTING		= 0x44,			//건물 공급률 업뎃

    DICE_POINT_SELECT				= 0x45,			//주사위 점수 선택
    DICE_POINT_SELECTING			= 0x46,			//주사위 점수 선택 선택대기
    DICE_ODDEVEN_SELECT				= 0x47,			//주사위 홀짝 선택
    DICE_ODDEVEN_SELECTING			= 0x48,			//주사위 홀짝 선택 선택대기

    ROOM_ITEM						= 0x49,			//대기방입장시 넘겨줘야하는 아이템 정보들.

    INGAME_BUFF_ITEM				= 0x4a,			//인게임 버프 아이템

    ONLINE_AUTO_PLAY				= 0x4b,			//온라인 오토 플레이

    BD_SKILL_INFO_UPDATE			= 0x4c,

    GOLD_KEY_LAND_UPDATE            = 0x4d,			//골드키로 인한 토지 이벤트 결과

    SALARY_BONUS					= 0x4e,			//월급 보너스 금액

    BD_SKILL_RESERVATION			= 0x4f,
    BD_SKILL_MAGNET_MONEY			= 0x50,			//약한 자석
    GAME_COMBO_LAND					= 0x51,	
    USER_SKILL_ACTIVE				= 0x52,			//국가 스킬 발동

    BD_SKILL_MAGNET_ACTIVE			= 0x53,	        //강력한 자석 발동

    LAND_MISSION_ACTIVE				= 0x54,			//토지 미션 발동
    LAND_MISSION_ACTIVE_MOVE		= 0x55,			//토지 미션 발동후 도착지 위치로

    TURN_FINISHED_AND_NEXTPLAY		= 0x56,			//다음 턴 플레이어에게 턴 넘겨줌

    ROULLET_OPEN_CARD_INFO			= 0x57,			//카드 정보 업뎃(수치 설정)
    ADD_BD_PARTS					= 0x58,			//토지로부터 빌드스킬보석 보상.

    USER_CASH_UPDATE				= 0x59,			//현금 값 업데이트.

    DICE_READY						= 0x5A,
    CHARACTER_NATION_BONUS			= 0x5B,			//캐릭터 국가 보정에 띠른 돈 지급.

    TRAVEL_SELECT_RESULT			= 0x5C,			//턴플레이어의 여행 결과

    GOLDKEY_MOVE_SELECT_RESULT		= 0x5D,			//골드 카드 동두천에 가기
    GOLDKEY_MOVE_FESTIVAL_SELECT_RESULT	= 0x5E,		//골드 카드 축제로 한칸이동

    BURST_MODE						= 0x5F,			//파산으로 인한 돈이 없는 모드.

    SUPER_ROULLET_LAND_UPDATE		= 0x60,			//슈퍼 룰렛 카드 구조 업데이트
    SUPER_ROULLET_LAND_START		= 0x61,			//슈퍼 룰렛 카드 활성화

    BANK_LAND_ARRIVAL				= 0x62,			//은행 도착
    LAND_TAX_ADD_MONEY				= 0x63,			//은행 세금 추가금.
    LAND_REFUND_TAX_MONEY			= 0x64,			//은행 환급궁 환급할 금액.

    LAND_INFO_UPDATE_BURST			= 0x65,			//파산후 되돌려받는 토지

    USER_TOTAL_MONEY_UPDATE			= 0x66,			// 자유의여신상 데미지로 인한 총자산 업데이트

    GOLDKEY_DICE_DOUBLE_NEXT_TURN_ACTIVE	= 0x67,	//주사위 점수 2배 액티브 발동(플레이어가 다이나믹액션으로 멀리 이동하게 되면 본인한테만)
    
    GOLDKEY_FREE_PASSAGE_SELECTING			= 0x68,	//개런티 신청 확인
    GOLDKEY_FREE_PASSAGE_SELECT				= 0x69,
    USER_EMOTICON							= 0x6A,	//유저 이모지콘

    LAND_ARRIVAL_NO_OWNER_SELECTING		= 0x6B,		//토지에 도착했으나 선택 전 - 다른 플레이어
    LAND_ARRIVAL_NO_OWNER_SELECT		= 0x6C,		//토지에 도착 - 선택완료

    BD_SKILL_USER_LAND_SELECTING		= 0x6D,		//건물 개별수급 증가
    BD_SKILL_USER_LAND_SELECT			= 0x6E,

    ROULLET_OPEN_CARD_INFO_V2			= 0x6F,		//룰렛 한방 정보 받기.

    LADDER_GAME_INFO					= 0x70,
    LADDER_GAME_SELECT					= 0x71,
    LADDER_GAME_SELECT_FAIL				= 0x72,
    LADDER_GAME_RESULT					= 0x73,
    LADDER_CREATE						= 0x74,
    LAND_INFO_UPDATE_COMBO				= 0x75,		//콤보체인 받기 위해서 어쩔수없이 초기화로 사용.

    ROULLET_REEL_INFO					= 0x76,		// 릴게임 룰렛 정보

    GOLDKEY_GOLDKEY_MYLAND_INVITE_SELECTING	= 0x77,	// 높은금액 선택하는 플레이어 선택 active
    GOLDKEY_GOLDKEY_MYLAND_INVITE_SELECT	= 0x78,	// 높은금액 선택하는 플레이어 선택 결과
    GOLDKEY_GOLDKEY_MYLAND_INVITE_RESULT	= 0x79,	// 높은금액 결과 updatesysmsg
    GOLDKEY_TOP_GAMEMONEY_TAKE_RESULT		= 0x7A,	// 갈취에서 수익
    GOLDKEY_SAME_DICE_TURN_ACTIVE			= 0x7B,	// 주사위 같은 점수 3번 나옴

    INGAME_MISSION_INFO						= 0x7C, // 인게임 미션
    LAST_PANG_STATE							= 0x7D, // 마지막 날 폭탄 관련

    /// <summary>
    /// 0x7F is listed before 0x7E, so declaration order here does not follow value order; code that
    /// walks this enum in declaration order would meet them swapped.
    /// </summary>
    ROULLET_OPEN_CARD_INFO_V3				= 0x7F,	// 반값세일 있는 룰렛 정보 v3 추가
    LAST_PANG_ANSWER						= 0x7E, // 마지막 날 폭탄 정답 서버로
    LADDER_RETRY_SELECT						= 0x80,	// 사다리 '고' 유저가 또 시작함

    LADDER_GAME_DESTROY						= 0x81,	// 랜덤 캐릭터 중 강제로 사다리 자 제거

    GOLDKEY_PREV_SELECT						= 0x82,	// 이전칸 이동

    /// <summary>
    /// 0x83 is never assigned, so casting a received 0x83 gives a value that matches no named
    /// member.
    /// </summary>
    COUPLE_PAYFOR_SELECTING					= 0x84,
    COUPLE_PAYFOR_SELECT					= 0x85,
    COUPLE_PAYFOR_MONEY_FLOW				= 0x86,

    IS_FIRST_DICE							= 0x87,	// 2장 이상 이면 연속으로 주사위 사용하고 있는 지 여부 한개남았을때 false 오면 answer 안보냄

    SPEED_SELECTING							= 0x88,	// 배
    SPEED_SELECT							= 0x89,	// 배

    FEVER_GAUGE								= 0x8A,	// 피버 게이지
    FEVER_ACTION_REQ						= 0x8B, // 피버 행동 선택  REQ
    FEVER_ACTION_RES						= 0x8C, // 피버 행동 선택 res

    SPECAIL_MISSION_INFO					= 0x8D, // 특수미션 진행 정보
    SPECAIL_MISSION_ACTION_MOVE				= 0x8E, // 특수미션 진행 - 조건 달성 시 도착지 이동
    SPECAIL_MISSION_ACTION_MONEY			= 0x8F, // 특수미션 진행 - 조건 달성 시 현금 보상
    SPECAIL_MISSION_ACTION_FIN				= 0x90, // 특수미션 진행 - 완료
    LAND_BUILD_BUILDING                     = 0x91, // 토지 건물 건설

    SPECAIL_MISSION_ACTION_REWARD_NONE		= 0x92, // 특수미션 지급 보상 없음 - 플레이어 턴과 턴 넘기기 사이에
    SPECIAL_MISSION_SELECTING				= 0x93,
    SPECIAL_MISSION_SELECT					= 0x94,

    EVENT_COLLECTION_OBJECT					= 0x95, //이벤트 수집 목록 보여줄 때 사용
    LANDITEM_ACTION							= 0x96,
    LANDITEM_SELECTING						= 0x97,
    LANDITEM_SELECT							= 0x98,
    LANDITEM_PASSIVE_UPDATE					= 0x99,
    LANDITEM_PASSIVE_EXPIRE					= 0x9A,
    LANDITEM_ACTIVE_COUNT_INFO				= 0x9B, //사용가능 아이템 정보 보상받고 갱신.
    TAX_N_FINAL_INCOME						= 0x9C,
    NATION_LINK_INFO						= 0x9D, //국가 연결 정보
    NATION_LINK_ACTIVE						= 0x9E, //국가 연결에 의한 이동 처리
    COMPETITION_MISSION_INFO				= 0x9F,
    CHANGE_LAND_OWNER						= 0xA0, //땅 주인 바뀜
    GAME_RESULT_COMPETITION					= 0xA1, //공모전 전용 결과 화면
    COMPETITION_MISSION_INFO_COMBO			= 0xA2,
    ORDER_SHUFFLE_FINISHED                  = 0xA3,
    ORDER_CHOICE_CARD_GO                    = 0xA4,
    ACTION_MONEY_FLOW                       = 0xA5,
    LANDITEM_PASSIVE_EXPIRE_V2              = 0xA6,
    LAND_INFO_UPDATE_SYNC				    = 0xA7,    //싱크 맞추기
	/// <summary>
	/// PASS_ACTION tells the receiver to keep the current packet action rather than start a new
	/// one.
	/// </summary>
	PASS_ACTION					            = 0xFE,   //현재 패킷 유지 행동
	/// <summary>
	/// NONE and ERROR share 0xFF, so comparing against either matches both, and ToString on 0xFF
	/// may print either name.
	/// </summary>
	NONE										= 0xFF,   // NONE
    ERROR						= 0xFF,   // NONE
}
