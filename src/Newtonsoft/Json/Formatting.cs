/*
 * JSON output layout: None writes compact text, and Indented adds indentation.
 */
#region Using Directives


#endregion Using Directives

namespace Newtonsoft.Json
{
	public enum Formatting
	{
		None,
		Indented,
	}
}
