// Stand-in for the Unity engine: UnityEngine.LODGroup, picks a level of detail; here it only keeps the forced level.
namespace UnityEngine
{
    public class LODGroup : Component
    {
        /// <summary>The forced level, or -1 for automatic.</summary>
        public int forcedLOD { get; private set; } = -1;

        public void ForceLOD(int index) { forcedLOD = index; }
    }
}
