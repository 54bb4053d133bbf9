// Stand-in for the Unity engine: UnityEngine.RenderTextureFormat, the pixel layout of a RenderTexture.
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        Default = 7
    }
}
