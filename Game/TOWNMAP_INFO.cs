/*
 * Public field container with no behaviour: float values, several Vector3 positions and rotations,
 * one bool and two sbyte fields.
 */
using UnityEngine;

public class TOWNMAP_INFO : CppClass
{
	public float TownDebugFov;

	public float TownDbgScale;

	public float MapNorthRot;

	public Vector3 TownDbgPos;

	public Vector3 TownDbgRot;

	public Vector3 TownCamPos;

	public Vector3 TownCamRef;

	public Vector3 TownCompasRot;

	public Vector3 TownOrderPosition;

	public bool TownOrderPositionFlag;

	public sbyte Interior;

	public sbyte ResetProj;

	public float SubRot;
}
