// Stand-in for the native memory-report plugin: this machine's memory in bytes, the process's
// from the runtime and the rest from /proc/meminfo (0 where the machine does not say).
using System;
using System.Diagnostics;
using System.IO;

public static class MemoryReporter
{
    public static long GetProcessMemory()
    {
        return Process.GetCurrentProcess().WorkingSet64;
    }

    public static long GetFreeMemory() { return MemInfo("MemFree"); }

    public static long GetInactiveMemory() { return MemInfo("Inactive"); }

    /// <summary>Memory that cannot be paged out (locked).</summary>
    public static long GetWireMemory() { return MemInfo("Mlocked"); }

    private static long MemInfo(string key)
    {
        const string file = "/proc/meminfo";
        if (!File.Exists(file))
        {
            return 0;
        }
        foreach (string line in File.ReadAllLines(file))
        {
            if (line.StartsWith(key + ":", StringComparison.Ordinal))
            {
                string[] parts = line.Substring(key.Length + 1).Trim().Split(' ');
                long kb;
                return long.TryParse(parts[0], out kb) ? kb * 1024 : 0;
            }
        }
        return 0;
    }
}
