/// <summary>
/// 슬롯 스피드 타입
/// </summary>
public enum ROULETTE_SPEED
{
	/// <summary>
	/// Speeds 0–4 rise from slowest to fastest, and CUSTOM is 5.
	/// </summary>
	NORMAL = 0,			// 기본
	NORMAL_MIDDLE,		// 중약
	MIDDLE,				// 중
	MIDDLE_FAST,		// 중상
	FAST,				// 상
	CUSTOM,				// (사용하지 말 것) 커스텀
}
