/*
 * Static helpers for field positioning: a downward physics raycast finds the ground height, and
 * the XZ helpers measure direction and distance with height ignored.
 */
using UnityEngine;

public static class FieldUtility
{
	private const float DefaultSearchOffset = 2f;

	public static float GetGroundHeight(Vector3 position, float offset = DefaultSearchOffset)
	{
		position.y += offset;
		RaycastHit hitInfo;
		// Stays negative infinity on a miss. For example, from y=5 with offset 2 the ray starts at
		// 7 and reaches down to -93, hitting only the layers in layerMask.
		float height = float.NegativeInfinity;
		int layerMask = 12582912;
		if (Physics.Raycast(position, Vector3.down, out hitInfo, 100f, layerMask))
		{
			height = hitInfo.point.y;
		}
		return height;
	}

	public static Vector3 GetGroundPosition(Vector3 position, float offset = DefaultSearchOffset)
	{
		position.y = GetGroundHeight(position, offset);
		return position;
	}

	public static Vector3 XZDirection(Vector3 from, Vector3 to)
	{
		Vector3 direction = to - from;
		direction.y = 0f;
		return direction.normalized;
	}

	public static float XZSqrDistance(Vector3 a, Vector3 b)
	{
		Vector3 delta = a - b;
		delta.y = 0f;
		return delta.sqrMagnitude;
	}

	public static float XZLength(Vector3 a)
	{
		a.y = 0f;
		return a.magnitude;
	}
}
