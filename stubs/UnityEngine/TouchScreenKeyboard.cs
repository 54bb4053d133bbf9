// Stand-in for the Unity engine: UnityEngine.TouchScreenKeyboard, the on-screen keyboard; the host types into it (Type, Submit).
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        private static TouchScreenKeyboard s_Open;

        public static bool hideInput { get; set; }

        /// <summary>Whether a keyboard is open and not done.</summary>
        public static bool visible { get { return s_Open != null && s_Open.active; } }

        public string text { get; set; }
        public bool done { get; private set; }
        public bool active { get; set; }
        public TouchScreenKeyboardType type { get; private set; }

        private TouchScreenKeyboard(string text, TouchScreenKeyboardType type)
        {
            this.text = text ?? "";
            this.type = type;
            active = true;
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            s_Open = new TouchScreenKeyboard(text, keyboardType);
            return s_Open;
        }

        /// <summary>The host types into the open keyboard (replacing its text) and, when submit, closes it as done.</summary>
        public static void HostType(string text, bool submit)
        {
            if (s_Open == null || !s_Open.active) return;
            s_Open.text = text ?? "";
            if (submit)
            {
                s_Open.done = true;
                s_Open.active = false;
            }
        }
    }
}
