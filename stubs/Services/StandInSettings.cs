// Settings of the stand-ins for the device and the outside services (package, battery, depth
// bits, storage state, campaign file ...): an environment variable of the same name, else a
// "KEY=value" line in device.ini in the data folder, else a default.
using System;
using System.IO;
using UnityEngine;

namespace StandIns
{
    public static class StandInSettings
    {
        public const string FileName = "device.ini";

        public static string Get(string key, string defaultValue)
        {
            string value = Environment.GetEnvironmentVariable(key);
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
            string file = Path.Combine(Application.dataPath, FileName);
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && line.Substring(0, eq).Trim() == key)
                    {
                        return line.Substring(eq + 1).Trim();
                    }
                }
            }
            return defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return int.TryParse(Get(key, null), out value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return float.TryParse(Get(key, null), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            string value = Get(key, null);
            if (value == null)
            {
                return defaultValue;
            }
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
