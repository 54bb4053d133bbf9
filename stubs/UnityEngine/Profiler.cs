// Stand-in for the Unity engine: UnityEngine.Profiler, memory figures taken from the .NET runtime.
using System;

namespace UnityEngine
{
    public static class Profiler
    {
        /// <summary>Bytes the managed heap holds.</summary>
        public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }

        /// <summary>No native memory is kept for an object here: 0.</summary>
        public static int GetRuntimeMemorySize(Object o) { return 0; }
    }
}
