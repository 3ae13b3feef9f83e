/*
 * Chooses whether null-valued members are written or left out when serializing.
 */
#region Using Directives


#endregion Using Directives

namespace Newtonsoft.Json
{
	public enum NullValueHandling
	{
		Include,
		Ignore,
	}
}
