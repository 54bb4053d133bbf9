/*
 * Serializable states in declared order, starting at None and ending with Finish and then Exit.
 */
using System;
[Serializable]
public enum MorryMemoStatus
{
	None,
	Idling,
	Init,
	Begin,
	WaitCommand,
	End,
	Finish,
	Exit
}
