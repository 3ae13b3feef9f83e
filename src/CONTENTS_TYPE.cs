/// <summary>
/// Mission content ids; NAVIGATION_LUCKYBOX..CHAMPIONSHIP is the range that gets a ticker.
/// </summary>
public enum CONTENTS_TYPE
{
	NAVIGATION_LUCKYBOX = 1,
	CHAMPIONSHIP,
}
