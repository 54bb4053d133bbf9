// Stand-in for the Unity engine: UnityEngine.YieldInstruction, the base of what a coroutine may yield to wait.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
