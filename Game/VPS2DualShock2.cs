using UnityEngine;

/// <summary>
/// The on-screen pad (virtual stick): its direction, -1..1 on each axis (up is +y). Get() is the
/// one in the scene, or null.
/// </summary>
public class VPS2DualShock2 : MonoBehaviour
{
	private static VPS2DualShock2 instance;

	public Vector2 direction = Vector2.zero;

	public static VPS2DualShock2 Get()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}
}
