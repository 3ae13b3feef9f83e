public enum MB_NETWORK_HTTP_ERROR : int
{
	/// <summary>
	/// Errors raised by the client itself are -100 and below, server error codes run from -5 to -1,
	/// and SUCESS is 1.
	/// </summary>
	CONDITION_FAIL	= -101,
	HTTP_ERROR		= -100,				//http 요청 error
	VERSION_CHECK	= -5,				//버전체크
	BAN_PLAYER		= -4,				//차단된 계정
	NET_INSPECTION	= -3,				//게임 점검
	PACKET_ERROR	= -2,				//패킷 에러
	SESSION_EXPIRE	= -1,				//세션만료
    UNKNOWN = 0,
    /// <summary>
    /// MAX follows SUCESS, so it is 2 and does not count the negative codes.
    /// </summary>
    SUCESS = 1,

//Sever Code Error Suc ('3'): 성공 + HTTP Code '200'
//Server Code Error Fail ('4'): 해킹 + HTTP Code '400'(BadRequest)
//Server Code Error Fail ('1'): 재전송 + HTTP Code '503(ServiceUnavailable)

	MAX,

	// Server error codes with a text of their own.
	USER_ADD = 1001,
	HASH_CHECK = 1002,
	COOKIE_ERROR = 1008,
	MAX_CHARACTERSLOT = 1020,
	MTOS_ERRORCODE_MISSING_INFO = 1230,
	MTOS_ERRORCODE_NATION_ITEM_SELL_INVALIDE_ITEM_IDX = 1231,
	MTOS_ERRORCODE_ATTACH_NATION_ITEM_NOT_OWNED_BY_USER = 1232,
	MTOS_ERRORCODE_GIVE_GOLD_FAILED = 1233,
	UNABLE_EVENT_USERMISSION_PERIOD = 1401,
	UNABLE_EVENT_USERMISSION_TARGET = 1402,
	COMP_ED_TICKET_MAX = 1501,
	COMP_ED_TROPHY_MAX = 1502,
	GIFTBOX_FP_MAX = 1601,
}
