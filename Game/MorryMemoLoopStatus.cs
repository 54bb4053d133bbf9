/*
 * Serializable states in declared order: None, then asset bundle loading, Running, asset bundle
 * unloading and finally Exit.
 */
using System;
[Serializable]
public enum MorryMemoLoopStatus
{
	None,
	LoadAssetBundle,
	WaitLoadAssetBundle,
	Running,
	EndAssetBundle,
	UnloadAssetBundle,
	Exit
}
