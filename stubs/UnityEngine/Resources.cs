// Stand-in for the Unity engine: UnityEngine.Resources, loads assets from the "Resources" folder under Application.dataPath.
// A prefab with a layout file (Layout.cs) is built from it; a data file comes back as a TextAsset; art that has no file (textures, meshes, materials, prefabs ...) is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        private static readonly string[] s_TextExtensions = { ".bytes", ".txt", ".xml", ".json", ".csv", ".htm", ".html", ".yaml", ".fnt" };
        private static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga" };

        public static string folder { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        /// <summary>The asset at the path (no extension) as the type asked for (any type: one already loaded there first); the same object each time until unloaded.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            var key = (path, systemTypeInstance);
            if (s_Loaded.TryGetValue(key, out Object have) && have) return have;
            if (systemTypeInstance == typeof(Object))
                foreach (var pair in s_Loaded)
                    if (pair.Key.Item1 == path && pair.Value) return pair.Value;
            Object asset = LoadFile(Path.Combine(folder, path), Path.GetFileName(path), systemTypeInstance);
            if (asset != null) s_Loaded[key] = asset;
            return asset;
        }

        /// <summary>Forgets a loaded asset so that the next Load reads it again.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var pair in new List<KeyValuePair<(string, Type), Object>>(s_Loaded))
                if (ReferenceEquals(pair.Value, assetToUnload)) s_Loaded.Remove(pair.Key);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            s_Loaded.Clear();
            GC.Collect();
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        /// <summary>The asset for a file path without extension (any of the known extensions, or the exact name).</summary>
        internal static Object LoadFile(string pathNoExt, string name, Type type)
        {
            if ((type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && File.Exists(pathNoExt + Layout.Extension))
            {
                GameObject prefab = Layout.Load(pathNoExt + Layout.Extension);
                prefab.name = name;
                return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
            }
            string file = FindFile(pathNoExt, type);
            return MakeAsset(name, type, file != null ? File.ReadAllBytes(file) : null, file != null ? Path.GetExtension(file) : null);
        }

        private static string FindFile(string pathNoExt, Type type)
        {
            if (File.Exists(pathNoExt)) return pathNoExt;
            string[] exts = typeof(Texture).IsAssignableFrom(type) ? s_ImageExtensions : s_TextExtensions;
            foreach (string e in exts)
                if (File.Exists(pathNoExt + e)) return pathNoExt + e;
            if (type == typeof(Object))
                foreach (string e in s_ImageExtensions)
                    if (File.Exists(pathNoExt + e)) return pathNoExt + e;
            return null;
        }

        /// <summary>An asset of the type from a file's bytes (null bytes: no file). Data with no file is null; art with no file is a blank placeholder.</summary>
        internal static Object MakeAsset(string name, Type type, byte[] bytes, string extension)
        {
            bool image = extension != null && Array.IndexOf(s_ImageExtensions, extension.ToLowerInvariant()) >= 0;
            if (type == typeof(TextAsset) || (type == typeof(Object) && bytes != null && !image))
                return bytes != null ? new TextAsset(name, bytes) : null;
            if (type == typeof(Object)) type = image ? typeof(Texture2D) : null;
            if (type == null) return null;
            return Placeholder(name, type, image ? bytes : null);
        }

        /// <summary>An asset of the type: a texture (the PNG's pixels when there is one, else blank), or a blank mesh, material, clip, or a prefab holding the component.</summary>
        internal static Object Placeholder(string name, Type type, byte[] image)
        {
            Object asset;
            if (type == typeof(Texture2D) || type == typeof(Texture))
                asset = Texture2D.FromPng(image) ?? new Texture2D(1, 1);
            else if (type == typeof(Material)) asset = new Material(Shader.Find("Diffuse"));
            else if (type == typeof(Shader)) asset = Shader.Find(name);
            else if (type == typeof(GameObject)) asset = GameObject.CreateAsset(name);
            else if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = GameObject.CreateAsset(name);
                asset = type == typeof(Transform) ? go.transform : go.AddComponent(type);
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type)) asset = ScriptableObject.CreateInstance(type);
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) asset = (Object)Activator.CreateInstance(type);
            else return null;
            asset.name = name;
            return asset;
        }
    }
}
