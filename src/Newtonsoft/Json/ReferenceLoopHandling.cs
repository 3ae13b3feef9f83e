/*
 * Handling for reference loops: Error, Ignore, or Serialize the looping reference.
 */
#region Using Directives


#endregion Using Directives

namespace Newtonsoft.Json
{
	public enum ReferenceLoopHandling
	{
		Error = 0,
		Ignore = 1,
		Serialize = 2
	}
}
