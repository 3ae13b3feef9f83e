/*
 * Chooses whether deserialization reuses existing objects, replaces them, or lets Auto decide.
 */
#region Using Directives


#endregion Using Directives

namespace Newtonsoft.Json
{
	public enum ObjectCreationHandling
	{
		Auto = 0,
		Reuse = 1,
		Replace = 2
	}
}
