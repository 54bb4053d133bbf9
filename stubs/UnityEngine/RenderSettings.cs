// Stand-in for the Unity engine: UnityEngine.RenderSettings, the scene's fog settings (kept, nothing is drawn).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity = 0.01f;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
    }
}
