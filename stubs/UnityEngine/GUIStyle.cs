// Stand-in for the Unity engine: UnityEngine.GUIStyle, the look of an immediate-mode GUI control (kept, not drawn).
namespace UnityEngine
{
    public class GUIStyle
    {
        public Font font;
        public int fontSize;
        public string name = "";

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            font = other.font;
            fontSize = other.fontSize;
            name = other.name;
        }
    }
}
