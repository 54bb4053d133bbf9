// Stand-in for the Unity engine: UnityEngine.Font, a named font (no glyphs are drawn here).
namespace UnityEngine
{
    public class Font : Object
    {
        public Material material;
    }
}
