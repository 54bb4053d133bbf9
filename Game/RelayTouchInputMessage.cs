using UnityEngine;

/// <summary>
/// Passes the touches a button receives on to another object (target), so that object also sees
/// the press and the release.
/// </summary>
public class RelayTouchInputMessage : MonoBehaviour
{
	public GameObject target;

	private void OnPress(bool isPressed)
	{
		if (target != null)
		{
			target.SendMessage("OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
		}
	}
}
