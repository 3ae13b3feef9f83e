/*
 * Flags enum: All is Objects|Arrays (3) and leaves out Auto, which is bit 4.
 */
#region Using Directives

using System;

#endregion Using Directives

namespace Newtonsoft.Json
{
	[Flags]
	public enum TypeNameHandling
	{
		None = 0,
		Objects = 1,
		Arrays = 2,
		Auto = 4,
		All=Objects|Arrays
	}
}
