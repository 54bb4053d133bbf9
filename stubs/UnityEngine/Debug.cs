// Stand-in for the Unity engine: UnityEngine.Debug prints the game's log to the console and checks its asserts.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Whether this is a development build (the setting GAME_DEBUG_BUILD=1).</summary>
        public static bool isDebugBuild
        {
            get { return Environment.GetEnvironmentVariable("GAME_DEBUG_BUILD") == "1"; }
        }

        public static void Log(object message) { Console.WriteLine(message); }

        public static void Log(object message, Object context) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogWarning(object message, Object context) { LogWarning(message); }

        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }

        /// <summary>A failed condition is logged as an assertion error (the game goes on, as the engine's does).</summary>
        public static void Assert(bool condition)
        {
            if (!condition) LogError("Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) LogError("Assertion failed: " + message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
