/// <summary>
/// Bundle states with ascending values, and USER_BUNDLE_MAX is 5001, one above USER_BUNDLE_RICH.
/// </summary>
public enum USER_BUNDLE_STATE
{
	NONE					= 0,
	USER_BUNDEL_MONEY		= 100,
	USER_BUNDLE_GOLD_MONEY	= 1000,
	USER_BUNDLE_GOLD		= 2000,
	USER_BUNDLE_RICH		= 5000,
	USER_BUNDLE_MAX			= 5001,
}
