/*
 * Runs the same interval counter each frame as PerformanceCounter but without a GUIText, and can
 * report whether the camera manager shows black belts.
 */
using UnityEngine;

public class PerformanceCounterOnGUI : MonoBehaviour
{
	public float updateInterval = 0.2f;

	public Color textColor = new Color(1f, 1f, 1f);

	public float minMaxSpfRecordTime = 10f;

	public bool minmaxVisible = true;

	public bool memoryVisible = true;

	private PerformanceCounter.Counter counter = new PerformanceCounter.Counter();

	private void Start()
	{
		this.counter.Start(this.minMaxSpfRecordTime, this.updateInterval);
	}

	private void Update()
	{
		this.counter.Update(this.minmaxVisible, this.memoryVisible);
	}

	public void Visible(bool visible)
	{
		// Disabling the component stops Update, so the counter's Text stops changing.
		base.enabled = visible;
	}

	private bool IsBlackLine()
	{
		// Returns false when there is no camera manager; otherwise returns true only for a
		// positive belt width.
		return !(App.cameraManager == null) && App.cameraManager.GetBlackBeltWidth() > 0f;
	}
}
