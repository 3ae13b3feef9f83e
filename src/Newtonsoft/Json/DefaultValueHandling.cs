#region Using Directives

using System;

#endregion Using Directives

namespace Newtonsoft.Json
{
	/// <summary>
	/// [Flags]: IgnoreAndPopulate (3) is Ignore (1) | Populate (2), so test for a behaviour with a
	/// bit mask, not with equality.
	/// </summary>
	[Flags]
	public enum DefaultValueHandling
	{
		/// <summary>
		/// Include members where the member value is the same as the member's default value when serializing objects
		/// </summary>
		Include = 0,
		/// <summary>
		/// Ignores members where the member value is the same as the member's default value when serializing objects
		/// </summary>
		Ignore = 1,
		/// <summary>
		/// Populates members with the member's default value when deserializing objects
		/// </summary>
		Populate = 2,
		/// <summary>
		/// Ignores members where the member value is the same as the member's default value when serializing objects
		/// so that is is not written to JSON. In addition members with a the default value are populated when
		/// deserializing JSON text, otherwise ignored.
		/// </summary>
		IgnoreAndPopulate = 3,
	}
}
