// Stand-in for the Unity engine: UnityEngine.GUISkin, the styles of the immediate-mode GUI's controls.
namespace UnityEngine
{
    public sealed class GUISkin : Object
    {
        public Font font;
        public GUIStyle label = new GUIStyle { name = "label" };
        public GUIStyle button = new GUIStyle { name = "button" };
        public GUIStyle box = new GUIStyle { name = "box" };
        public GUIStyle textField = new GUIStyle { name = "textfield" };
        public GUIStyle textArea = new GUIStyle { name = "textarea" };
    }
}
