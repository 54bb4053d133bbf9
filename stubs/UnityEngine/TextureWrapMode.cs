// Stand-in for the Unity engine: UnityEngine.TextureWrapMode, how a texture repeats past its edge.
namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }
}
