// Stand-in for the Unity engine: UnityEngine.Random, random numbers (seedable).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static int seed { set { s_Random = new System.Random(value); } }

        /// <summary>A number in [0, 1].</summary>
        public static float value { get { return (float)s_Random.NextDouble(); } }

        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }

        /// <summary>An int in [min, max): max is left out (min when they meet).</summary>
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
    }
}
