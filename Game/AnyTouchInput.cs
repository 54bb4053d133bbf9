using UnityEngine;

/// <summary>
/// Tap-anywhere input: its collider takes touches while any requester holds it enabled.
/// </summary>
public class AnyTouchInput : MonoBehaviour
{
	public enum TouchType
	{
		Balloon = 0,
	}

	private int enableBit = 0;

	public void EnableAnyTouchInput(bool enable, TouchType type)
	{
		if (enable)
		{
			enableBit |= (1 << (int)type);
		}
		else
		{
			enableBit &= ~(1 << (int)type);
		}
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null)
		{
			box.enabled = (enableBit != 0);
		}
	}
}
