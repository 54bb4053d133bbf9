/*
 * Writes str to the Unity log only when DebugDefs.UI_LOAD_LOG_OUT is set.
 */
using UnityEngine;

public static class NGUIResourceDebug
{
	public static void Log(string str)
	{
		if (DebugDefs.UI_LOAD_LOG_OUT) {
			Debug.Log (str);
		}
	}
}
