// Stand-in for the Unity engine: UnityEngine.AssetBundle, a package of assets. The engine's package format is not read:
// a bundle file "x.unity3d" gives its assets from the files in the folder "x" beside it; art with no file is a blank placeholder.
// A streamed-scene bundle's levels are its layouts: while the bundle is loaded, Application.LoadLevel* of a name no scene
// registers builds the layout "<name>.layout" of the bundle's folder as the level.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly string m_Folder;
        private static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

        internal AssetBundle(string file)
        {
            name = Path.GetFileNameWithoutExtension(file ?? "");
            m_Folder = file != null ? Path.Combine(Path.GetDirectoryName(file) ?? "", name) : null;
            s_Loaded.Add(this);
        }

        /// <summary>The layout file of the level of that name in a loaded bundle, or null.</summary>
        internal static string LevelFile(string level)
        {
            foreach (AssetBundle b in s_Loaded)
                if (b.m_Folder != null && File.Exists(Path.Combine(b.m_Folder, level + Layout.Extension))) return Path.Combine(b.m_Folder, level + Layout.Extension);
            return null;
        }

        public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle(path) : null; }

        public Object mainAsset { get { return Load(name, typeof(GameObject)); } }

        public Object Load(string name) { return Load(name, typeof(Object)); }

        public Object Load(string name, Type type)
        {
            if (m_Destroyed) return null;
            string path = m_Folder != null ? Path.Combine(m_Folder, name) : name;
            return Resources.LoadFile(path, Path.GetFileName(name), type);
        }

        public bool Contains(string name) { return m_Folder != null && (File.Exists(Path.Combine(m_Folder, name)) || Directory.GetFiles(m_Folder, name + ".*").Length > 0); }

        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; s_Loaded.Remove(this); }
    }
}
