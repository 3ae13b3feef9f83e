/*
 * Chooses whether unmatched JSON members are skipped or raise an error when deserializing.
 */
#region Using Directives


#endregion Using Directives

namespace Newtonsoft.Json
{
	public enum MissingMemberHandling
	{
		Ignore,
		Error,
	}
}
