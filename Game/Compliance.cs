/*
 * Each LateUpdate snaps this object to target: rotation becomes target.rotation times
 * offset_rotation, and position becomes target.position plus offset_position in world axes. With
 * affect_display, renderers follow the target's active state.
 */
using UnityEngine;

/// <summary>
/// 親の位置を継承する
/// </summary>
public class Compliance : MonoBehaviour
{
	public Transform target;
	public Vector3 offset_position;
	public Quaternion offset_rotation;

	public bool affect_display;

	void LateUpdate()
	{
		if(target)
		{
			Transform me = this.transform;
			me.rotation = target.rotation * offset_rotation;
			me.position = target.position + offset_position;
			if(affect_display)
			{
				SetEnabledForAllRenderer(target.gameObject.activeInHierarchy);
			}
		}
	}

	public void SetEnabledForAllRenderer(bool enabled)
	{
		SetEnabledForAllRenderer(this.transform, enabled);
	}

	/// <summary>
	/// Recurses into every child, so renderers at any depth follow the flag.
	/// </summary>
	static private void SetEnabledForAllRenderer(Transform t, bool enabled)
	{
		Renderer renderer = t.renderer;
		if(renderer)
		{
			renderer.enabled = enabled;
		}
		foreach(Transform c in t)
		{
			SetEnabledForAllRenderer(c, enabled);
		}
	}
}
