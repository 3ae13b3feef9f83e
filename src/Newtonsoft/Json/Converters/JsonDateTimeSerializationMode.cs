/*
 * Date-time conversion modes: Local, Utc, Unspecified, or keep the value's original kind.
 */
#region Using Directives


#endregion Using Directives

namespace Newtonsoft.Json.Converters
{
	public enum JsonDateTimeSerializationMode
	{
		Local,
		Utc,
		Unspecified,
		RoundtripKind,
	}
}
