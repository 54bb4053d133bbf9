// Stand-in for the Unity engine: the scenes Application.LoadLevel can build. The engine's scene files are not rebuilt;
// the host registers, by name, code that builds each scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class SceneRegistry
    {
        private static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();

        /// <summary>Registers (or replaces) the builder of the scene of that name; the build index is the order of first registration.</summary>
        public static void Register(string name, Action build)
        {
            int i = IndexOf(name);
            if (i >= 0) s_Scenes[i] = (name, build);
            else s_Scenes.Add((name, build));
        }

        public static void Clear() { s_Scenes.Clear(); }

        public static bool Contains(string name) { return IndexOf(name) >= 0; }

        public static int IndexOf(string name) { return s_Scenes.FindIndex(s => s.name == name); }

        internal static string NameAt(int index) { return index >= 0 && index < s_Scenes.Count ? s_Scenes[index].name : null; }

        internal static void Build(string name) { s_Scenes[IndexOf(name)].build?.Invoke(); }
    }
}
