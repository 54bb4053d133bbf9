using UnityEngine;

namespace cpp
{
    /// <summary>
    /// The ported code's log and assert calls. Logs go to the engine's log; a failed assert is
    /// logged as an error with its message and play goes on, as the engine's own asserts do.
    /// </summary>
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return UnityEngine.Debug.isDebugBuild; }
        }

        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        /// <summary>Warns when the expected condition does not hold.</summary>
        public static void LogWarning(bool condition, string message)
        {
            if (!condition)
            {
                UnityEngine.Debug.LogWarning(message);
            }
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                UnityEngine.Debug.LogError("Assertion failed");
            }
        }

        /// <summary>The message is a format string when arguments follow it.</summary>
        public static void AssertMsg(bool condition, string format, params object[] args)
        {
            if (!condition)
            {
                UnityEngine.Debug.LogError("Assertion failed: " + (args != null && args.Length > 0 ? string.Format(format, args) : format));
            }
        }

        /// <summary>A debug line between two field positions, drawn in the scene view only.</summary>
        public static void DQ8DrawLine(Vector3 start, Vector3 end, Color color)
        {
            UnityEngine.Debug.DrawLine(start, end, color);
        }
    }
}
