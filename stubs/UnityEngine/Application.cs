// Stand-in for the Unity engine: UnityEngine.Application, the folders the game reads and writes.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The data folder: the setting GAME_DATA_PATH, else "Data" beside the program.</summary>
        public static string dataPath
        {
            get { return Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Data"); }
        }
    }
}
