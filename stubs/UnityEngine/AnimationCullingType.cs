// Stand-in for the Unity engine: UnityEngine.AnimationCullingType, when an Animation stops animating off screen.
namespace UnityEngine
{
    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1,
        BasedOnClipBounds = 2,
        BasedOnUserBounds = 3
    }
}
