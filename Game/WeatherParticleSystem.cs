using UnityEngine;

/// <summary>
/// Component of the weather particle prefabs (rain, snow, blizzard, glitter): keeps the
/// particles distance units in front of the target they follow (usually the camera).
/// </summary>
public class WeatherParticleSystem : MonoBehaviour
{
	public Transform complianceTarget;
	public float distance;
	public ParticleSystem particleSystem;

	private void LateUpdate()
	{
		if (complianceTarget == null)
		{
			return;
		}
		transform.position = complianceTarget.position + complianceTarget.forward * distance;
	}
}
