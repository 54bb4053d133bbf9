// Stand-in for the Unity engine: UnityEngine.Screen, the size of the game's screen (the host sets it).
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>Width in pixels (default 960).</summary>
        public static int width { get; private set; } = 960;

        /// <summary>Height in pixels (default 640).</summary>
        public static int height { get; private set; } = 640;

        public static bool fullScreen { get; set; }

        public static float dpi { get { return 160f; } }

        public static int sleepTimeout { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
