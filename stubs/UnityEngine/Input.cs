// Stand-in for the Unity engine: UnityEngine.Input, the keys, mouse and touches the host feeds in (Feed* calls) and the game reads.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysBefore = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysFrame = new HashSet<KeyCode>();
        private static readonly bool[] s_Mouse = new bool[3];
        private static readonly bool[] s_MouseBefore = new bool[3];
        private static readonly bool[] s_MouseFrame = new bool[3];
        private static Touch[] s_Touches = new Touch[0];

        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition { get; private set; }

        // ---- fed by the host ----

        /// <summary>The host presses or releases a key.</summary>
        public static void FeedKey(KeyCode key, bool down)
        {
            if (down) s_Keys.Add(key); else s_Keys.Remove(key);
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2) s_Mouse[key - KeyCode.Mouse0] = down;
        }

        /// <summary>The host moves the mouse (screen pixels, origin bottom left) and sets a button (0 left, 1 right, 2 middle).</summary>
        public static void FeedMouse(Vector3 position, int button, bool down)
        {
            mousePosition = position;
            if (button >= 0 && button < 3) s_Mouse[button] = down;
        }

        /// <summary>The host sets the fingers on the screen for the coming frames.</summary>
        public static void FeedTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

        /// <summary>The player loop takes the fed state as this frame's state.</summary>
        internal static void NextFrame()
        {
            s_KeysBefore.Clear();
            s_KeysBefore.UnionWith(s_KeysFrame);
            s_KeysFrame.Clear();
            s_KeysFrame.UnionWith(s_Keys);
            for (int i = 0; i < 3; i++)
            {
                s_MouseBefore[i] = s_MouseFrame[i];
                s_MouseFrame[i] = s_Mouse[i];
            }
        }

        /// <summary>No key, button or finger down (a fresh start).</summary>
        internal static void Reset()
        {
            s_Keys.Clear();
            s_KeysBefore.Clear();
            s_KeysFrame.Clear();
            for (int i = 0; i < 3; i++) s_Mouse[i] = s_MouseBefore[i] = s_MouseFrame[i] = false;
            s_Touches = new Touch[0];
            mousePosition = Vector3.zero;
        }

        // ---- read by the game ----

        public static bool GetKey(KeyCode key) { return s_KeysFrame.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysFrame.Contains(key) && !s_KeysBefore.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_KeysFrame.Contains(key) && s_KeysBefore.Contains(key); }

        public static bool anyKey
        {
            get { return s_KeysFrame.Count > 0 || s_MouseFrame[0] || s_MouseFrame[1] || s_MouseFrame[2]; }
        }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_MouseFrame[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_MouseFrame[button] && !s_MouseBefore[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && !s_MouseFrame[button] && s_MouseBefore[button]; }

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }
    }
}
