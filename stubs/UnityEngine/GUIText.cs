// Stand-in for the Unity engine: UnityEngine.GUIText, a line of screen text (kept, not drawn).
namespace UnityEngine
{
    public class GUIText : Behaviour
    {
        public string text = "";
        public Material material;
        public Font font;
        public int fontSize;
        public Color color = new Color(1f, 1f, 1f, 1f);
        public Vector2 pixelOffset;
    }
}
