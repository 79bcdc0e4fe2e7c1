// Stands in for UnityEngine.Profiling.Profiler: memory figures taken from the .NET runtime.
using System;

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetTotalAllocatedMemoryLong()
        {
            return GC.GetTotalMemory(false);
        }

        /// <summary>
        /// Unity includes native memory here, but this stub reports only the managed GC heap.
        /// </summary>
        public static long GetTotalReservedMemoryLong()
        {
            return GC.GetGCMemoryInfo().HeapSizeBytes;
        }

        public static long GetTotalUnusedReservedMemoryLong()
        {
            return Math.Max(0L, GC.GetGCMemoryInfo().HeapSizeBytes - GC.GetTotalMemory(false));
        }

        public static long GetMonoHeapSizeLong()
        {
            return GC.GetGCMemoryInfo().HeapSizeBytes;
        }

        public static long GetMonoUsedSizeLong()
        {
            return GC.GetTotalMemory(false);
        }
    }
}
