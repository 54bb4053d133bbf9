using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Darkens 3D meshes through their material colour and restores them.
/// </summary>
public class ColorChanger3d
{
	private Dictionary<MeshRenderer, Color> originalColors = new Dictionary<MeshRenderer, Color>();

	public void ChangeBrightness(MeshRenderer[] renderers, float rate)
	{
		foreach (MeshRenderer mr in renderers)
		{
			Color original;
			if (!originalColors.TryGetValue(mr, out original))
			{
				original = mr.material.color;
				originalColors.Add(mr, original);
			}
			mr.material.color = new Color(original.r * rate, original.g * rate, original.b * rate, original.a);
		}
	}

	public void Revert(MeshRenderer[] renderers)
	{
		foreach (MeshRenderer mr in renderers)
		{
			Color original;
			if (originalColors.TryGetValue(mr, out original))
			{
				mr.material.color = original;
				originalColors.Remove(mr);
			}
		}
	}
}
