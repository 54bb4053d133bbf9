// Stand-in for the Unity engine: UnityEngine.Coroutine, a running IEnumerator the player loop (EngineLoop) resumes.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        internal bool m_Done;
        /// <summary>What the routine last yielded and waits for (null: the next frame).</summary>
        internal object m_Wait;
        internal float m_WaitUntil;
        internal int m_StartFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
        }
    }
}
