// Stand-in for UnityEngine.Profiling.Profiler (Unity engine): memory totals from the .NET GC.
using System;

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		/// <summary>
		/// Counts only the managed .NET heap, unlike Unity, whose total covers the engine's own
		/// native allocations too.
		/// </summary>
		public static long GetTotalAllocatedMemoryLong() { return GC.GetTotalMemory(false); }
		public static long GetTotalReservedMemoryLong() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
		public static long GetTotalUnusedReservedMemoryLong()
		{
			return Math.Max(0L, GetTotalReservedMemoryLong() - GetTotalAllocatedMemoryLong());
		}

		public static uint GetTotalAllocatedMemory() { return (uint)Math.Min(uint.MaxValue, GetTotalAllocatedMemoryLong()); }
		public static uint GetTotalReservedMemory() { return (uint)Math.Min(uint.MaxValue, GetTotalReservedMemoryLong()); }
		public static uint GetTotalUnusedReservedMemory() { return (uint)Math.Min(uint.MaxValue, GetTotalUnusedReservedMemoryLong()); }
	}
}
