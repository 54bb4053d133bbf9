/*
 * Holds a position and a Y rotation as two public fields, with no behaviour.
 */
using UnityEngine;
public class ShipResumeArg
{
	public UnityEngine.Vector3 position;
	public float rotationY;
}
