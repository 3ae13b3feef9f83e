/// <summary>
/// 패킷 에코
/// </summary>
public enum PACKET_ECHO_TYPE : byte
{
	NULL			= 0,	// 초기값

	SPEED_SELECT	= 1,	// 스피드
	SPMISSION_SELECT= 2,	// 스페셜미션
	SKILL_SELECT	= 3,	// 스킬

	/// <summary>
	/// MAX uses 0xFF, the top byte value, not one past SKILL_SELECT.
	/// </summary>
	MAX				= 0xFF,
}
