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
}
