/*
 * Flags enum: Objects and Arrays are separate bits, and All (3) combines both.
 */
#region Using Directives

using System;

#endregion Using Directives

namespace Newtonsoft.Json
{
	[Flags]
	public enum PreserveReferencesHandling
	{
		None = 0,
		Objects = 1,
		Arrays = 2,
		All = 3
	}
}
