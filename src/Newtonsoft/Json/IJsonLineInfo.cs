/*
 * Exposes source line and position, and HasLineInfo tells whether those values exist.
 */
#region Using Directives


#endregion Using Directives

namespace Newtonsoft.Json
{
	public interface IJsonLineInfo
	{
		bool HasLineInfo();
		int LineNumber { get; }
		int LinePosition { get; }
	}
}
