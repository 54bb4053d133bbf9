// Stand-in for the Unity engine: UnityEngine.Shader, a named shader (no GPU program behind it).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public int maximumLOD = -1;

        /// <summary>The shader of that name; every name gives one (shaders are not rebuilt here), the same object each time.</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (s_Shaders)
            {
                if (!s_Shaders.TryGetValue(name, out Shader s) || !IsAlive(s))
                {
                    s = new Shader();
                    s.name = name;
                    s_Shaders[name] = s;
                }
                return s;
            }
        }

        public bool isSupported { get { return true; } }

        /// <summary>The draw order its programs would declare: none are read here, so 3000 (transparent) for a shader named
        /// "...Transparent...", else 2000 (opaque geometry).</summary>
        public int renderQueue { get { return name.IndexOf("Transparent", System.StringComparison.OrdinalIgnoreCase) >= 0 ? 3000 : 2000; } }
    }
}
