/*
 * Measures frame time over fixed intervals and shows it as text, with an optional min and max over
 * a sliding window and optional memory figures. Counter adds up real time per frame. Once an
 * interval's worth has passed, it averages, writes the mean into a ring buffer, rebuilds Text and
 * resets. The component feeds Counter each frame and copies Text to its GUIText only when Update
 * reports a new interval. Counter.Start must run before Update.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(GUIText))]
public class PerformanceCounter : MonoBehaviour
{
	public class Counter
	{
		private float updateInterval;

		private float minSpf;

		private float maxSpf;

		private float[] recordSPF;

		private int recordSPFNum;

		private int recordSPFIndex;

		private float accum;

		private int frames;

		private float beforeTime;

		public string Text { get; private set; }

		/// <summary>
		/// Sizes the ring as the record time divided by the interval, truncated: 10 s over 0.2 s
		/// gives 50 slots. The record time must be at least the interval, or the ring is empty and
		/// writing to it with min/max on throws.
		/// </summary>
		public void Start(float minMaxSpfRecordTime, float updateInterval)
		{
			this.updateInterval = updateInterval;
			this.recordSPFIndex = 0;
			this.recordSPFNum = (int)(minMaxSpfRecordTime / updateInterval);
			this.recordSPF = new float[this.recordSPFNum];
			for (int i = 0; i < this.recordSPF.Length; i++)
			{
				// Slots are seeded with 0.0333 s, so until the ring wraps once, that seed takes
				// part in the min and max.
				this.recordSPF[i] = 0.0333f;
			}
		}

		public bool Update(bool minmaxVisible, bool memoryVisible)
		{
			// beforeTime starts at zero, so the first interval also counts the time since startup.
			float frameTime = Time.realtimeSinceStartup - this.beforeTime;
			this.accum += frameTime;
			this.beforeTime = Time.realtimeSinceStartup;
			this.frames++;
			if (this.accum >= this.updateInterval)
			{
				// Example: 0.2 s over 10 frames gives 0.02 s, shown as "MSPF 20.00" and "FPS
				// 50.0".
				float meanSpf = this.accum / this.frames;
				if (minmaxVisible)
				{
					this.recordSPF[this.recordSPFIndex] = meanSpf;
					this.maxSpf = 0f;
					foreach (float spf in this.recordSPF)
					{
						this.maxSpf = Mathf.Max(this.maxSpf, spf);
					}
					// Starting at 8 caps the reported minimum at 8 s per frame.
					this.minSpf = 8f;
					foreach (float spf in this.recordSPF)
					{
						this.minSpf = Mathf.Min(this.minSpf, spf);
					}
					this.recordSPFIndex++;
					if (this.recordSPFIndex >= this.recordSPFNum)
					{
						this.recordSPFIndex = 0;
					}
				}
				this.Text = "MSPF " + (1000f * meanSpf).ToString("f2");
				if (minmaxVisible)
				{
					this.Text = this.Text + " MSPF Min:" + (1000f * this.minSpf).ToString("f1");
					this.Text = this.Text + " Max:" + (1000f * this.maxSpf).ToString("f1");
				}
				this.Text = this.Text + "\nFPS  " + (1f / meanSpf).ToString("f1");
				if (minmaxVisible)
				{
					// Frames per second invert the timing, so the longest frame time gives the
					// lowest FPS and the shortest gives the highest.
					this.Text = this.Text + " FPS Min:" + (1f / this.maxSpf).ToString("f1");
					this.Text = this.Text + " Max:" + (1f / this.minSpf).ToString("f1");
				}
				if (memoryVisible)
				{
					// Each memory figure is converted from bytes to megabytes by dividing by 1024
					// twice.
					float gcMB = GC.GetTotalMemory(false) / 1024f / 1024f;
					float profilerMB = Profiler.usedHeapSize / 1024f / 1024f;
					float processMB = MemoryReporter.GetProcessMemory() / 1024f / 1024f;
					float freeMB = MemoryReporter.GetFreeMemory() / 1024f / 1024f;
					float inactiveMB = MemoryReporter.GetInactiveMemory() / 1024f / 1024f;
					float wireMB = MemoryReporter.GetWireMemory() / 1024f / 1024f;
					this.Text += string.Format("\n GC            {0:f1} MB", gcMB);
					this.Text += string.Format("\n Profiler      {0:f1} MB", profilerMB);
					this.Text += string.Format("\n PROC          {0:f1} MB", processMB);
					this.Text += string.Format("\n WIRE          {0:f1} MB", wireMB);
					this.Text += string.Format("\n FREE+INACT {0:f1} + {1:f1} MB", freeMB, inactiveMB);
					float cacheMaxMB = Caching.maximumAvailableDiskSpace / 1024f / 1024f;
					float cacheUsedMB = Caching.spaceOccupied / 1024f / 1024f;
					this.Text += string.Format("\nUnityCache   {0:f1} / {1:f1} MB", cacheUsedMB, cacheMaxMB);
				}
				// Resetting here starts the next interval from zero; the true return tells the
				// caller that Text changed.
				this.accum = 0f;
				this.frames = 0;
				return true;
			}
			return false;
		}
	}

	public float updateInterval = 0.2f;

	public Color textColor = new Color(1f, 1f, 1f);

	public float minMaxSpfRecordTime = 10f;

	public bool minmaxVisible = true;

	public bool memoryVisible = true;

	private PerformanceCounter.Counter counter = new PerformanceCounter.Counter();

	private void Start()
	{
		// Disables itself when no GUIText is attached, so Update never runs against a missing
		// component.
		if (!base.guiText)
		{
			print("PerformanceCounter needs a GUIText component!");
			base.enabled = false;
			return;
		}
		this.counter.Start(this.minMaxSpfRecordTime, this.updateInterval);
	}

	private void Update()
	{
		if (this.counter.Update(this.minmaxVisible, this.memoryVisible))
		{
			base.guiText.material.color = this.textColor;
			base.guiText.text = this.counter.Text;
		}
	}

	public void Visible(bool visible)
	{
		base.enabled = visible;
		base.guiText.enabled = visible;
		// Also toggles the attached camera, which must exist when this is called.
		base.camera.enabled = visible;
	}
}
