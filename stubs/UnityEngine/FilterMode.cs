// Stand-in for the Unity engine: UnityEngine.FilterMode, how a texture is sampled.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }
}
