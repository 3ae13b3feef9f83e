/// <summary>
/// Backed by byte, so every code must lie in 0–255, and a larger value does not compile. The
/// numbers are the codes carried in TCP messages, so renumbering a member changes what the other
/// side receives.
/// </summary>
public enum MB_TCP_MSG_TYPE : byte
{
	/// <summary>
	/// COMM_NULL takes 0xFF (255), the byte maximum, because 0 is already COMM_CONNECT. A field
	/// that was never set therefore reads as a connect message, not as null, so set COMM_NULL
	/// explicitly when no message is meant.
	/// </summary>
	COMM_NULL = 0xFF,

	 /// <summary>
	 /// Codes run 0–81 in order, except that 51 has no member, and then jump to 198 and 200.
	 /// Casting an unnamed number such as 51 or 199 gives an unnamed value, not an error.
	 /// </summary>
	 COMM_CONNECT					= 0	//	클라이언트 서버 접속
	,COMM_PING						= 1	//	Ping
	,COMM_DISCONNECT				= 2	//	클라이언트 서버 접속 종료
	,COMM_ERROR						= 3	//	서버 에러
	,COMM_ZOMBIE					= 4	//	방없이 유저 넘버 존재 (비정상)
	,COMM_JOIN_ROOM					= 5	//	방 입장
	,COMM_EXIT_ROOM					= 6	//	방 퇴장
	,COMM_ROOM_GAMESTART			= 7	//	방에서 게임 시작
	,COMM_ROOM_INFO					= 8	//	방 정보 (방 설정 정보, 방내 유저 정보)
	,COMM_ROOM_DATA_ECHO			= 9	//	방 양방향 데이터 전송
	,COMM_ROOM_GAME_END				= 10 // 완전한 종료
	,COMM_ROOM_INGAME_START			= 11 // 게임 내 시작 메시지 (모든 유저가 게임 시작을 눌러야 전달이 됨)
	,COMM_ROOM_SELECT_FIRST			= 12 // 순서 결정 게임 정보 전달
	,COMM_ROOM_EXIT_OTHER			= 13 // 서버에서 다른 플레이어 접속 종료 처리
	,COMM_USER_CARD_DECK			= 14 // 유저 카드팩 구매시
	,COMM_GAME_LAND_INFO			= 15 // 게임 서버로 클라이언트에서 땅 매입/ 건설시 처리 용도
	,COMM_GAME_DICE_ROLL			= 16 // 주사위 굴림
	,COMM_GAME_READY				= 17 // 게임 레디
	,COMM_GAME_READY_CANCEL			= 18 // 게임 레디 취소
	,COMM_GAME_CHANGE_TEAM			= 19 // 팀 변경
	,COMM_ROOM_SIZE_CHANGE			= 20 // 방인원 변경
	,COMM_ROOM_FRIEND_LIST			= 21 // 친구 리스트
	,COMM_ROOM_FRIEND_SELECT		= 22 // 친구 선택
	,COMM_GAME_BONUS_REWARD			= 23 // 보상
	,COMM_GAME_BONUS_REWARD_SELECT	= 24 // 보상 선택
	,COMM_GAME_BONUS_REWARD_ITEM	= 25 // 보상 아이템
	,COMM_GAME_BONUS_REWARD_ADD_TICKET  = 26 // 보상 티켓 추가
	,COMM_ROOM_BUY_ITEM				= 27 // 방 아이템 구매
	,COMM_ROOM_STATUS_CHANGE		= 28 // 방 상태 변경 (OPEN/CLOSE)
	,COMM_GAME_AUTOPLAY_CHANGE 		= 29 // 변경된 오토 플레이 상태가 전달됨
	,COMM_GAME_OPENCARD_CHANGE 		= 30 // 변경된 슬롯 카드 오픈 방식
	,COMM_GAME_ALL_LAND_INFO 		= 31 // 턴 게임 결과 데이터 전송 세션에 존재하는 유저에게 전달
	,COMM_GAME_LAST_PLAY 			= 32 // 라스트 팡 게임 시작
	,COMM_GAME_LAST_PLAY_RESTART 	= 33 // 라스트 팡 게임 꼴찌팀 다시시작 요청
	,COMM_ROOM_INVITE_FRIEND_LIST   = 34 // 초대 받을 수 있는 친구 리스트를 요청
	,COMM_ROOM_INVITE_REQ   		= 35 // 초대하기 
	,COMM_ROOM_INVITE_RES   		= 36 // 초대 받아들이기
	,COMM_ROOM_INVITE_RES_FAIL  	= 37 // 초대 받았을때 실패	
	,COMM_GAME_LAST_CARD_DECK		= 38 // 라스트팡 카드 배분
	,COMM_ROOM_OPEN_STATUS_CHANGE  	= 39 // 방 상태를 open 으로 바꿈
	
	,COMM_GAME_EXIT                 = 40 // 게임 넘어가기 전에 무조건 날리는 exit 
	,COMM_ROOM_DEBUG				= 41 // 디버그용 메시지
	,COMM_GAME_TUTORIAL				= 42 // 튜토리얼 관련 전송 (1 = 보상 중 티켓이 나옴 -> 건물을 나오게 만들기 2 = 조건 맞지만 주사위 못굴린 상황 주사위 굴리기)
	,COMM_GAME_USER_INFO			= 43 // 유저 인포
	,COMM_RE_WAIT_ROOM				= 44 // 직전의 대기방으로 돌아옴
	,COMM_DUPLICATE_PLAYER			= 45 // 월드 카드팩 전용
	,COMM_GAME_SPECIAL_LAND_INFO	= 46 // GAME AREA를 체크해야하는 스페셜 땅정보를 서버에게 알림
	,COMM_GAME_DAY_EVENT			= 47 // 데이 이벤트
	,COMM_GAME_RESERVATION_EXIT     = 48 // 보상 받는 동안 접속 종료 처리
	,COMM_GAME_CHECK_START          = 49 // 시작버튼 유무 체크
	,COMM_MATCHING_START            = 50 // 매칭 시작
	,COMM_GAME_RESULT_REWORD_BD_PACK= 52 // 결과창 건설 카드팩 보상
	,COMM_GAME_USER_BD_LIST			= 53 // 유저 건물 벡터값
	,COMM_USER_INFO_NOT_HAVE		= 54 // 유저 정보 없음
	,COMM_GAME_SLOT_DEFALT_LIST		= 55 // 슬롯 기본 입력 값
	,COMM_WAITROOM_USER_INFO		= 56 // 대기창 유저 인포
    ,COMM_GAME_END_WAIT_BAN			= 57 // 연타 방지 
	,COMM_RESTART_LADDER_INFO       = 58 // 찬스카드 종류
	,COMM_GAME_USER_SET_GAGETIME    = 59 // 유저 게이지 타임(방장만 접근 가능)
	,COMM_GAME_GAGE_TIMEOUT         = 60 // 게임 게이지 타임아웃
	,COMM_ROOM_INVITE_CANCEL        = 61 // 초대 취소
	,COMM_GAME_ALL_LAND_INFO_DETAIL = 62
	,COMM_ROOM_ITEM_REPURCHASE      = 63 // 오토 구매 했을 경우 결과 메시지
	,COMM_ROOM_ITEM_FREE            = 64 // 무료 아이템
	,COMM_GAME_CHAT_INFO            = 65 // 채팅 제한, 비방
	,COMM_GAME_GET_ROUND_KEY		= 66 // 골든키 다음판 유지
	,COMM_ROOM_MATCHING_FORCEJOIN   = 67 // 진입중인 방에 강제 매칭 요청 (본인 기준)
	,COMM_GAME_USER_IS_AI			= 68 // 유저가 AI인지 판단 (서버에서 보냄)
	,COMM_GAME_LAND_EVENT			= 69 // 건물 이벤트
	,COMM_ROOM_EXIT_TIMEOUT         = 70 // 아이템 버프 시 하나라도 충족하지 못해서 대기실(방)으로 바로 나갈 경우
	,COMM_ROOMITEM_BUFF             = 71 // 아이템 버프 올렸을 시
	,COMM_GAME_ALL_LAND_INFO_NATIONITEM = 72 // 국가 아이템 저금통
	,COMM_COMPETITION_MATCH_CANCEL	= 73 // 컴페티션 매칭 중이면 매칭 취소처리
	
	,COMM_COMPETITION_ORDER_INFO	= 74 	// 게임 순서 서버에서 만들어줌
	,COMM_COMPETITION_ORDER_SELECT	= 75 	// 게임 선택
	,COMM_COMPETITION_ORDER_RESULT	= 76	// 게임 순서 출력
	,COMM_GAME_LAND_INFO_DETAIL		= 77 // 땅의 등급 정보
	,COMM_GAME_TIME_OVER_SEC		= 78 // 게임 1초 종료
	,COMM_GAME_SPECIAL_LAND_INFO_NEW = 79 // 랜드마크 등급이 재정의 됨
	,COMM_GAME_USER_INFO_V2			= 80 // 유저인포 데이테
	,COMM_WAITROOM_USER_INFO_V2		= 81 // 대기창 유저인포 데이터
	,COMM_DESTROY_ROOM				= 198 // 방을 날리겟다
	,COMM_ECHO						= 200 // 에코 서버
	// Names the senders use, as aliases of the codes they stand for.
	,SND_ROOM = COMM_JOIN_ROOM, REQ_EXIT_ROOM = COMM_EXIT_ROOM, ST_ROUND = COMM_ROOM_GAMESTART, HST_PING_ROOM_INFO = COMM_ROOM_INFO, SERVER_LOG = COMM_ROOM_DATA_ECHO, HST_PACKET_ECHO_DATA = COMM_ECHO
	,REQ_INGAME_START = COMM_ROOM_INGAME_START, REQ_LAND = COMM_GAME_LAND_INFO, DICE_ROLL = COMM_GAME_DICE_ROLL, REQ_READY = COMM_GAME_READY, REQ_NOT_READY = COMM_GAME_READY_CANCEL, REQ_CHANGE_WAITINGROOM_TEAM = COMM_GAME_CHANGE_TEAM
	,REQ_ROOM_CHANGE = COMM_ROOM_SIZE_CHANGE, ST_FRIEND_LIST = COMM_ROOM_FRIEND_LIST, FRIEND_INVITE = COMM_ROOM_FRIEND_SELECT, GAME_BONUS_REWARD = COMM_GAME_BONUS_REWARD, GAME_SELECT_BONUS_REWARD = COMM_GAME_BONUS_REWARD_SELECT
	,GAME_SELECT_BONUS_REWARD_EXPAND = COMM_GAME_BONUS_REWARD_ITEM, GAME_SELECT_ADD_TICKET_CYCLE = COMM_GAME_BONUS_REWARD_ADD_TICKET, GAME_SHOP_BUY = COMM_ROOM_BUY_ITEM, ST_STATUS = COMM_ROOM_STATUS_CHANGE
	,ROUND_AUTO_CHANGE = COMM_GAME_AUTOPLAY_CHANGE, TYPE_CHANGE_OPENCARDWAY = COMM_GAME_OPENCARD_CHANGE, ALL_LAND_INFO = COMM_GAME_ALL_LAND_INFO, LASTPLAY = COMM_GAME_LAST_PLAY, REQ_RE_CONNECT = COMM_GAME_LAST_PLAY_RESTART
	,REQ_FRIEND_INVITE_LIST = COMM_ROOM_INVITE_FRIEND_LIST, INVITE_FRIEND = COMM_ROOM_INVITE_REQ, INVITE_RESPOND = COMM_ROOM_INVITE_RES, OPEN_ROOM_SET = COMM_ROOM_OPEN_STATUS_CHANGE, GAME_BANKRUPT_GAMEEXIT = COMM_GAME_EXIT
	,REQ_GM_CIRCUMSTANCE = COMM_ROOM_DEBUG, Ingame_EventTutorialState = COMM_GAME_TUTORIAL, INGAME_USER_INFO = COMM_GAME_USER_INFO, HST_PONG_REWAIT = COMM_RE_WAIT_ROOM, EVENT_LAND_INFO = COMM_GAME_SPECIAL_LAND_INFO
	,RESERVATIONEXIT = COMM_GAME_RESERVATION_EXIT, STARTER = COMM_GAME_CHECK_START, AUTOSTART = COMM_MATCHING_START, BIND_POINT_REWARD = COMM_GAME_RESULT_REWORD_BD_PACK, GAME_USERDB = COMM_GAME_USER_BD_LIST
	,Slot_Reel_DB_List = COMM_GAME_SLOT_DEFALT_LIST, WAITROOM_USER_INFO = COMM_WAITROOM_USER_INFO, TIME_GAUGE = COMM_GAME_USER_SET_GAGETIME, REQ_CANCEL_INVITE_WAITINGROOM = COMM_ROOM_INVITE_CANCEL
	,GAME_SHOP_REPURCHASE = COMM_ROOM_ITEM_REPURCHASE, AI_CHAT = COMM_GAME_CHAT_INFO, GAME_CHAT_ROUND_KEY = COMM_GAME_GET_ROUND_KEY, COMPETITION_CANCEL = COMM_COMPETITION_MATCH_CANCEL
	,INGAME_SELECT_ORDER_SELECT = COMM_COMPETITION_ORDER_SELECT, COMPETITION_REMAIN_TIME = COMM_GAME_TIME_OVER_SEC, GAME_DESTROY = COMM_DESTROY_ROOM



};
