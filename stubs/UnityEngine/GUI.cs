// Stand-in for the Unity engine: UnityEngine.GUI, the immediate-mode GUI of OnGUI. Nothing is drawn; buttons answer the mouse the host
// feeds (a click is the left button let go inside the control; GUI rectangles count y from the top of the screen).
namespace UnityEngine
{
    public static class GUI
    {
        public static Color color = new Color(1f, 1f, 1f, 1f);
        public static Color backgroundColor = new Color(1f, 1f, 1f, 1f);
        public static Color contentColor = new Color(1f, 1f, 1f, 1f);
        public static int depth;
        public static bool enabled = true;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static GUISkin skin { get; set; } = new GUISkin();

        /// <summary>The mouse in GUI space: y from the top, through the inverse of GUI.matrix.</summary>
        private static Vector2 MouseInGui()
        {
            Vector3 m = Input.mousePosition;
            return matrix.inverse.MultiplyPoint3x4(new Vector3(m.x, Screen.height - m.y, 0f));
        }

        public static void Label(Rect position, string text) { }

        public static void Label(Rect position, string text, GUIStyle style) { }

        public static void Box(Rect position, string text) { }

        /// <summary>True in the frame the left button is let go over the button.</summary>
        public static bool Button(Rect position, string text)
        {
            return enabled && Input.GetMouseButtonUp(0) && position.Contains(MouseInGui());
        }

        /// <summary>True while the left button is held over the button.</summary>
        public static bool RepeatButton(Rect position, string text)
        {
            return enabled && Input.GetMouseButton(0) && position.Contains(MouseInGui());
        }

        /// <summary>No keyboard reaches the GUI here: the text comes back as it was.</summary>
        public static string TextField(Rect position, string text) { return text; }

        public static string TextArea(Rect position, string text) { return text; }
    }
}
