/*
 * A stopwatch shown through GUIText and reached through a static instance set in Awake. WatchStart
 * and WatchStop move it through WAIT, START and STOP, and Update redraws the text each frame from
 * the current state.
 */
using UnityEngine;

public class StopWatchDisplay : MonoBehaviour
{
	private enum TASK
	{
		WAIT,
		START,
		STOP
	}

	private float totalTime;

	private float startTime;

	private float stopTime;

	private StopWatchDisplay.TASK task;

	public Color textColor = new Color(1f, 1f, 1f);

	public static StopWatchDisplay instance { get; private set; }

	private void Awake()
	{
		// The last instance to wake replaces any earlier one.
		StopWatchDisplay.instance = this;
	}

	private void Start()
	{
		this.task = StopWatchDisplay.TASK.WAIT;
		if (!base.guiText)
		{
			print("PerformanceCounter needs a GUIText component!");
			base.enabled = false;
			return;
		}
	}

	private void Update()
	{
		switch (this.task)
		{
		case StopWatchDisplay.TASK.WAIT:
			base.guiText.text = "Stop Watch : Ready For Start";
			break;
		case StopWatchDisplay.TASK.START:
			// While running, the text shows live elapsed real time; 0.25 s after start it reads
			// "Start : 250.00 ms".
			base.guiText.text = "Start : " + (1000f * (Time.realtimeSinceStartup - this.startTime)).ToString("f2") + " ms";
			break;
		case StopWatchDisplay.TASK.STOP:
			base.guiText.text = "Stop : " + (1000f * this.totalTime).ToString("f2") + " ms";
			break;
		}
	}

	public void Clear()
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, so calls
		// through a stale instance do nothing.
		if (this == null)
		{
			return;
		}
		this.task = StopWatchDisplay.TASK.WAIT;
	}

	public void WatchStart()
	{
		if (this == null)
		{
			return;
		}
		this.startTime = Time.realtimeSinceStartup;
		this.task = StopWatchDisplay.TASK.START;
	}

	public void WatchStop()
	{
		if (this == null)
		{
			return;
		}
		this.stopTime = Time.realtimeSinceStartup;
		// Calling stop without a prior start measures from startTime's previous value, or from
		// zero if none was recorded.
		this.totalTime = this.stopTime - this.startTime;
		this.task = StopWatchDisplay.TASK.STOP;
	}

	public void Visible(bool visible)
	{
		base.enabled = visible;
		base.guiText.enabled = visible;
	}
}
