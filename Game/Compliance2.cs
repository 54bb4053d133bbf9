/*
 * Each LateUpdate copies the target's rotation times offsetRotation, its position plus a
 * world-axis offsetPosition and its lossyScale, each only when its affect flag is set. With
 * affectDisplay, renderers show only while the target is active in the hierarchy.
 */
using UnityEngine;

/// <summary>
/// 親の位置を継承する
/// </summary>
public class Compliance2 : MonoBehaviour
{
	public Transform target;
	public Vector3 offsetPosition;
	public Quaternion offsetRotation = Quaternion.identity;

	public bool affectPosition = true;
	public bool affectRotation = true;
	public bool affectScale = true;

	public bool affectDisplay;
	public bool thisDestroyIfCutReference;
	
	void LateUpdate()
	{
		if(target)
		{
			Transform me = this.transform;
			if(affectRotation)
			{
				me.rotation = target.rotation * offsetRotation;
			}
			if(affectPosition)
			{
				me.position = target.position + offsetPosition;
			}
			if(affectScale)
			{
				me.localScale = target.lossyScale;
			}
			if(affectDisplay)
			{
				SetEnabledForAllRenderer(target.gameObject.activeInHierarchy);
			}
		}
		else
		{
			if(thisDestroyIfCutReference)
			{
				// Removes only this component, not its GameObject, once target is null or
				// destroyed.
				GameObject.Destroy(this);
			}
		}
	}
	
	public void SetEnabledForAllRenderer(bool enabled)
	{
		foreach(Transform t in Utility.EnumerateTransform(this.transform))
		{
			Renderer renderer = t.renderer;
			if(renderer)
			{
				renderer.enabled = enabled;
			}
		}
	}
}
