// Stand-in for the Unity engine: UnityEngine.Application, the folders the game reads and writes, level loading from the
// scenes the host registers (SceneRegistry), the frame rate and quitting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Levels asked for, built in this order at the start of the next frame.</summary>
        private static readonly List<(string name, bool additive, AsyncOperation op)> s_Pending = new List<(string, bool, AsyncOperation)>();

        /// <summary>The data folder: the setting GAME_DATA_PATH, else "Data" beside the program.</summary>
        public static string dataPath
        {
            get { return Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        /// <summary>Files shipped as they are: the setting GAME_STREAMING_PATH, else "StreamingAssets" in the data folder.</summary>
        public static string streamingAssetsPath
        {
            get { return Environment.GetEnvironmentVariable("GAME_STREAMING_PATH") ?? Path.Combine(dataPath, "StreamingAssets"); }
        }

        /// <summary>Where the game keeps its saves: the setting GAME_PERSISTENT_PATH, else "Persistent" beside the program (made when missing).</summary>
        public static string persistentDataPath
        {
            get { return EnsureFolder(Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Persistent")); }
        }

        /// <summary>Scratch files: the setting GAME_CACHE_PATH, else "Cache" beside the program (made when missing).</summary>
        public static string temporaryCachePath
        {
            get { return EnsureFolder(Environment.GetEnvironmentVariable("GAME_CACHE_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Cache")); }
        }

        private static string EnsureFolder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>True while the player loop runs.</summary>
        public static bool isPlaying { get { return EngineLoop.Running; } }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The device language: the setting GAME_LANGUAGE (a culture name such as "ja"), else the system's culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string name = Environment.GetEnvironmentVariable("GAME_LANGUAGE") ?? CultureInfo.CurrentUICulture.Name;
                string lang = name.Split('-', '_')[0].ToLowerInvariant();
                switch (lang)
                {
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "zh": return SystemLanguage.Chinese;
                    case "fr": return SystemLanguage.French;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>The name of the last level loaded (not additively).</summary>
        public static string loadedLevelName { get; private set; } = "";

        public static int loadedLevel { get { return SceneRegistry.IndexOf(loadedLevelName); } }

        /// <summary>Replaces the scene with the level of that name at the start of the next frame.</summary>
        public static void LoadLevel(string name) { Queue(name, false, null); }

        public static void LoadLevel(int index) { Queue(SceneRegistry.NameAt(index), false, null); }

        /// <summary>Adds the objects of the level of that name to the scene at the start of the next frame.</summary>
        public static void LoadLevelAdditive(string name) { Queue(name, true, null); }

        /// <summary>Like LoadLevelAdditive; the operation is done once the level is built (at once, after the error, for an unknown level).</summary>
        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            if (!Queue(name, true, op)) op.Complete();
            return op;
        }

        private static bool Queue(string name, bool additive, AsyncOperation op)
        {
            if (name == null || !SceneRegistry.Contains(name) && AssetBundle.LevelFile(name) == null)
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            s_Pending.Add((name, additive, op));
            return true;
        }

        /// <summary>The player loop builds the level queued by LoadLevel*.</summary>
        internal static void LoadPendingLevel()
        {
            var levels = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var (name, additive, op) in levels)
            {
                if (!additive) EngineLoop.ClearScene();
                string levelFile = SceneRegistry.Contains(name) ? null : AssetBundle.LevelFile(name);
                if (levelFile == null) SceneRegistry.Build(name);
                else Object.Instantiate(Layout.Load(levelFile)).name = name;
                if (op != null) op.Complete();
                if (additive) continue;
                loadedLevelName = name;
                Time.levelLoadTime = Time.time;
                int index = SceneRegistry.IndexOf(name);
                foreach (GameObject root in EngineLoop.Roots())
                    root.BroadcastMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>Opens nothing: the address is only logged.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        /// <summary>Tells the behaviours (OnApplicationQuit) and stops the player loop.</summary>
        public static void Quit()
        {
            foreach (GameObject root in EngineLoop.Roots())
                root.BroadcastMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
            EngineLoop.Running = false;
            QuitRequested = true;
        }

        /// <summary>Set once the game has called Quit; the host ends its loop.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>No level pending or loaded, no quit asked (a fresh start).</summary>
        internal static void Reset()
        {
            s_Pending.Clear();
            loadedLevelName = "";
            QuitRequested = false;
        }

        /// <summary>Nothing is rendered: the shot is a blank picture of the screen's size, saved as PNG (relative paths go under persistentDataPath).</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            Texture2D shot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            File.WriteAllBytes(path, shot.EncodeToPNG());
        }
    }
}
