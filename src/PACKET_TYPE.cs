/// <summary>
/// 패킷 타입
/// </summary>
public enum PACKET_TYPE
{
	/// <summary>
	/// NULL is 0, the value of a field that was never set.
	/// </summary>
	NULL	= 0,	// 초기값

	CHEAT	= 1,	// 치트패킷
}
