/*
 * Chooses whether deserialization may also use non-public default constructors.
 */
#region Using Directives


#endregion Using Directives

namespace Newtonsoft.Json
{
	public enum ConstructorHandling
	{
		Default,
		AllowNonPublicDefaultConstructor,
	}
}
