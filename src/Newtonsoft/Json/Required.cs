/*
 * Requirement levels for a JSON member: Default, AllowNull, or Always.
 */
namespace Newtonsoft.Json
{
	public enum Required
	{
		Default,
		AllowNull,
		Always,
	}
}
