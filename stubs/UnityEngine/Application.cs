// Stand-in for the Unity engine: UnityEngine.Application, the folders the game reads and writes, level loading from the
// scenes the host registers (SceneRegistry), the frame rate and quitting.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string s_PendingLevel;
        private static bool s_PendingAdditive;
        private static AsyncOperation s_PendingOperation;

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

        /// <summary>The name of the last level loaded.</summary>
        public static string loadedLevelName { get; private set; } = "";

        public static int loadedLevel { get { return SceneRegistry.IndexOf(loadedLevelName); } }

        /// <summary>Replaces the scene with the level of that name at the start of the next frame.</summary>
        public static void LoadLevel(string name) { Queue(name, false); }

        public static void LoadLevel(int index) { Queue(SceneRegistry.NameAt(index), false); }

        /// <summary>Adds the objects of the level of that name to the scene at the start of the next frame.</summary>
        public static void LoadLevelAdditive(string name) { Queue(name, true); }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            Queue(name, true);
            s_PendingOperation = new AsyncOperation();
            return s_PendingOperation;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            Queue(name, false);
            s_PendingOperation = new AsyncOperation();
            return s_PendingOperation;
        }

        private static void Queue(string name, bool additive)
        {
            if (name == null || !SceneRegistry.Contains(name))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_PendingLevel = name;
            s_PendingAdditive = additive;
        }

        /// <summary>The player loop builds the level queued by LoadLevel*.</summary>
        internal static void LoadPendingLevel()
        {
            if (s_PendingLevel == null) return;
            string name = s_PendingLevel;
            bool additive = s_PendingAdditive;
            AsyncOperation op = s_PendingOperation;
            s_PendingLevel = null;
            s_PendingOperation = null;
            if (!additive) EngineLoop.ClearScene();
            SceneRegistry.Build(name);
            loadedLevelName = name;
            if (!additive) Time.levelLoadTime = Time.time;
            if (op != null) op.Complete();
            int index = SceneRegistry.IndexOf(name);
            foreach (GameObject root in EngineLoop.Roots())
                root.BroadcastMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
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
            s_PendingLevel = null;
            s_PendingOperation = null;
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
