// Stand-in for the Unity engine: UnityEngine.MeshRenderer, the renderer of a MeshFilter's mesh.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
