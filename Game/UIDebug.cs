using System.Diagnostics;

/// <summary>
/// Debug output of the UI code, in the manner of DebugDefs' area loggers: messages go to the log
/// only while the UI log switch is on; time measures report the milliseconds between Start and End.
/// </summary>
public static class UIDebug
{
	/// <summary>
	/// When set, windows check that they released their resources (memory-leak measuring).
	/// </summary>
	public static bool IsMeasuresMemoryLeak = false;

	private static Stopwatch measure = new Stopwatch();

	public static void Log(string s)
	{
		if (DebugDefs.UI_LOG_OUT) { UnityEngine.Debug.Log("UI: " + s); }
	}

	public static void LogWarning(string s)
	{
		if (DebugDefs.UI_LOG_OUT) { UnityEngine.Debug.LogWarning("UI: " + s); }
	}

	/// <summary>Warns when the expected condition does not hold.</summary>
	public static void LogWarning(bool condition, string s)
	{
		if (!condition) { LogWarning(s); }
	}

	public static void StartTimeMeasure()
	{
		measure.Reset();
		measure.Start();
	}

	/// <summary>
	/// Stops the measure and logs "label : n ms"; returns the milliseconds.
	/// </summary>
	public static long EndTimeMeasure(string label)
	{
		measure.Stop();
		long ms = measure.ElapsedMilliseconds;
		Log(label + " : " + ms + " ms");
		return ms;
	}
}
