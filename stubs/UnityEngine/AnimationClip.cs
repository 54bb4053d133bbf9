// Stand-in for the Unity engine: UnityEngine.AnimationClip, a named animation of some length (no curves are played here).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public float frameRate = 30f;
        public WrapMode wrapMode;
    }
}
