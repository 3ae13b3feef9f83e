/// <summary>
/// Build mission types; they share m_nCurType with eChallengeType (1-9), so they start at 10.
/// </summary>
public enum M_MISSION_TYPE
{
	TRIANGLE_BUILD_5 = 10,
	BUILD_9,
	BUILD_10,
	BUILD_15,
}
