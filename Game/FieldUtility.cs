using UnityEngine;

public static class FieldUtility
{
	private const float DefaultSearchOffset = 2f;

	/// <summary>
	/// Starts the ray offset above the point so ground slightly above it is still hit; the ray
	/// reaches 100 units down and returns negative infinity on a miss.
	/// </summary>
	public static float GetGroundHeight(Vector3 position, float offset = 2f)
	{
		position.y += offset;
		RaycastHit hitInfo;
		float result = float.NegativeInfinity;
		int layerMask = 12582912;
		if (Physics.Raycast(position, Vector3.down, out hitInfo, 100f, layerMask))
		{
			result = hitInfo.point.y;
		}
		return result;
	}

	/// <summary>
	/// Keeps x and z; y becomes negative infinity when no ground is found.
	/// </summary>
	public static Vector3 GetGroundPosition(Vector3 position, float offset = 2f)
	{
		position.y = GetGroundHeight(position, offset);
		return position;
	}

	/// <summary>
	/// Ignores height; identical x and z give a zero vector.
	/// </summary>
	public static Vector3 XZDirection(Vector3 from, Vector3 to)
	{
		Vector3 vector = to - from;
		vector.y = 0f;
		return vector.normalized;
	}

	public static float XZSqrDistance(Vector3 a, Vector3 b)
	{
		Vector3 vector = a - b;
		vector.y = 0f;
		return vector.sqrMagnitude;
	}

	public static float XZLength(Vector3 a)
	{
		a.y = 0f;
		return a.magnitude;
	}
}
