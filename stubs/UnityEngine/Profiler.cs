// Stand-in for UnityEngine.Profiler (Unity 5's, before UnityEngine.Profiling): the managed heap's sizes.
namespace UnityEngine
{
	public sealed class Profiler
	{
		public static uint GetMonoUsedSize()
		{
			return (uint)System.GC.GetTotalMemory(false);
		}

		public static uint GetMonoHeapSize()
		{
			return (uint)System.GC.GetGCMemoryInfo().HeapSizeBytes;
		}

		public static uint GetTotalAllocatedMemory()
		{
			return (uint)System.GC.GetTotalMemory(false);
		}

		public static uint GetTotalReservedMemory()
		{
			return (uint)System.Diagnostics.Process.GetCurrentProcess().WorkingSet64;
		}
	}
}
