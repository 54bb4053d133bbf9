/*
 * A serializable status sequence with explicit values from None (0) to Exit (7).
 */
using System;

/// <summary>
/// ステータス.
/// </summary>
[Serializable]
public enum FieldAlchemyPotStatus
{
	None		= 0,
	Idling		= 1,
	Init		= 2,
	Begin		= 3,
	WaitCommand	= 4,
	End			= 5,
	Finish		= 6,
	Exit		= 7
}
