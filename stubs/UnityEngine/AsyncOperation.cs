// Stand-in for the Unity engine: UnityEngine.AsyncOperation, a level load that finishes when the player loop builds it.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        public float progress { get { return isDone ? 1f : 0f; } }

        internal void Complete() { isDone = true; }
    }
}
