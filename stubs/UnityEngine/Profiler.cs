// Stand-in for the Unity engine: UnityEngine.Profiler, memory figures taken from the .NET runtime and the render textures.
using System;

namespace UnityEngine
{
    public static class Profiler
    {
        /// <summary>Bytes the managed heap holds.</summary>
        public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }

        /// <summary>No native memory is kept for an object here: 0.</summary>
        public static int GetRuntimeMemorySize(Object o) { return 0; }

        /// <summary>Bytes the graphics driver holds: the created render textures' (nothing else is kept on the GPU here).</summary>
        public static long GetAllocatedMemoryForGraphicsDriver() { return RenderTexture.AllocatedBytes; }
    }
}
