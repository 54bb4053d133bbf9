/*
 * Global static switches, all false by default, that other code can read.
 */
using UnityEngine;

public static class NGUICalletiaDebug
{
	public static bool	InstantiateLog = false;
	public static bool	RecreateDrawCallLog_SortByDepth;
	public static bool	TweenColorDisabled;
}
