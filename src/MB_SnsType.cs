/// <summary>
/// MAX (4) counts the seats 0–3: TEAM_A uses 0–1 and TEAM_B uses 2–3.
/// </summary>
public enum MB_TEAM
{
	NULL = -1,
	TEAM_A_1 = 0,
	TEAM_A_2 = 1,
	TEAM_B_1 = 2,
	TEAM_B_2 = 3,
	MAX = 4,
	// Team A's first seat, under the names the team checks use.
	BASE = TEAM_A_1,
	TEAM_NULL = TEAM_A_1,
}

public enum MB_TYPE_CHANNEL
{
	NONE = -1,
	PRACTICE = 0,		// 초보자 훈련센터
	BEGINNER,			// 초보자 방
	NORMAL,				// 일반 방
	EXPERT,				// 고수 방
	FOUR,				// 4번방
	FIVE,				// 5번방
	SIX,				// 6번방
	SEVEN,				// 7번방
	CHANNEL_WEB,
};

public enum MB_TYPE_PLAY
{
	TYPE_NULL = -1,		// 널
	SINGLE		= 1,	// 1:1
	TEAM		= 2		// 팀전
};

public enum MB_USER_TYPE
{
    LOCAL = 0,
    NETWORK, // 서버 연결 플레이어
    DEVICE_AI, // AI
    MAX,
    OBSERVER,
    // The local player and the computer under the names the code also uses for them.
    PLAYER = LOCAL, HUMAN = LOCAL, MY = LOCAL, NORMAL = LOCAL, LOCAL_USER = LOCAL, AUTO_USER = LOCAL,
    TYPE_COM = DEVICE_AI,
};

public enum SocialType
{
	None = 0,
	Kakao = 1,
	Facebook = 2,
	Google = 3,
	MAX = 4,
}
