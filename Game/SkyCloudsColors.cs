/*
 * Just before rendering, blends the weighted colours, multiplies the sum by lightColor and passes
 * the result to the renderer as _TintColor through a reused property block.
 */
using UnityEngine;

public class SkyCloudsColors : MonoBehaviour 
{
	[System.Serializable]
	public class ColorAndWeight
	{
		public Color color;
		public float weight;
	}
	
	public ColorAndWeight[] colorAndWeight;
	
	public Color lightColor { get; set; }
	public MaterialPropertyBlock propertyBlock  { get; set; }
	
	void OnWillRenderObject() 
	{
		Renderer myRenderer = transform.renderer;
		
		if (!myRenderer)
			return;

		Color col = Color.clear;

		if (colorAndWeight != null) {
			foreach (var cw in colorAndWeight) {
				// Entries with zero or negative weight are skipped. Weights are not normalised, so
				// white at 0.6 plus white at 0.6 sums to 1.2 per channel.
				if (cw.weight > 0.0f) {
					col += cw.color * cw.weight;
				}
			}
		}
		col *= lightColor;
		
		if (propertyBlock == null) {
			propertyBlock = new MaterialPropertyBlock();
		}
		propertyBlock.Clear();
		propertyBlock.AddColor("_TintColor", col);
		myRenderer.SetPropertyBlock(propertyBlock);
	}
}
