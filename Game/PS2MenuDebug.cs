/// <summary>
/// PS2メニューのデバッグ: the menu's active key and its log, written while DebugDefs.UI_LOG_OUT is on.
/// </summary>
public static class PS2MenuDebug
{
	private static string activeKey;

	public static void SetActiveKey(ref string name)
	{
		activeKey = name;
	}

	public static void Log(string s)
	{
		if (DebugDefs.UI_LOG_OUT) { UnityEngine.Debug.Log("PS2MenuDebug[" + activeKey + "]: " + s); }
	}
}
