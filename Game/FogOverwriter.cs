/*
 * Each LateUpdate overrides the scene's RenderSettings fog values whose matching Enabled flag is
 * set, leaving the rest as they are.
 */
using UnityEngine;

public class FogOverwriter : MonoBehaviour {
	public bool fogEnabled = false;
	public bool fog;
	public bool colorEnabled = false;
	public Color color;
	public bool densityEnabled = false;
	public float density;
	public bool startDistanceEnabled = false;
	public float startDistance = 0.0f;
	public bool endDistanceEnabled = false;
	public float endDistance;
	public bool modeEnabled = false;
	public FogMode mode;
	
	void LateUpdate () {
		if(fogEnabled)
		{
			RenderSettings.fog = fog;
		}
		// The remaining overrides apply only while fog is on, including when the fog override just
		// turned it on.
		if(RenderSettings.fog)
		{
			if(colorEnabled)
			{
				RenderSettings.fogColor = color;
			}
			if(densityEnabled)
			{
				RenderSettings.fogDensity = density;
			}
			if(endDistanceEnabled)
			{
				RenderSettings.fogEndDistance = endDistance;
			}
			if(startDistanceEnabled)
			{
				RenderSettings.fogStartDistance = startDistance;
			}
			if(modeEnabled)
			{
				RenderSettings.fogMode = mode;
			}
		}
	}
}
