/*
 * Spins the object by composing angularVelocity onto localRotation in Update, a fixed step each
 * frame with no delta-time scaling.
 */
using UnityEngine;

public class SkyRotator : MonoBehaviour {
	
	/// angular velocity
	public Quaternion angularVelocity;
	
	
	/// update.
	private void Update()
	{
		// Rotation.
		this.transform.localRotation *= angularVelocity;
	}
}
