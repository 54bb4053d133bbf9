/*
 * Holds the atlas, the source renderers and the strip option for a combine step, and reports
 * whether any renderers are listed.
 */
using UnityEngine;

public class CombineTarget : MonoBehaviour
{
	public AtlasTexture atlasTexture;

	public Renderer[] sourceRenderers;

	public bool generateTriangleStrips = true;

	public bool isCombined
	{
		get
		{
			// Null and empty arrays both count as not combined.
			return this.sourceRenderers != null && this.sourceRenderers.Length > 0;
		}
	}
}
