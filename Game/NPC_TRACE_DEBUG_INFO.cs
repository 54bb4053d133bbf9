/*
 * Holds two Unity Vector3 points, p1 and p2, together as one value.
 */
using UnityEngine;

public struct NPC_TRACE_DEBUG_INFO
{
	public Vector3 p1;

	public Vector3 p2;
}
