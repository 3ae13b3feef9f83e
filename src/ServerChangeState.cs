/// <summary>
/// NULL is -1, so REQUEST_DISCONNECT is 0 and a zeroed field reads as a disconnect request.
/// </summary>
public enum ServerChangeState
{
	NULL = -1,
	
	REQUEST_DISCONNECT,		// 접속 종료 요청
	WAITING_DISCONNECT,		// 접속 종료 대기
	REQUEST_CONNECT,		// 접속 요청
	WAITING_CONNECT,		// 접속 대기
	COMPLETE_CONNECT,		// 접속 완료
	ERROR,					// 오류 발생
}
