/*
 * Displays the local clock as hours and minutes in the first text label, rewriting it only when
 * the hour or minute changes; the window starts hidden, and showing it refreshes the text at once.
 */
using UnityEngine;
using System;

public class CommonCurrentTime : GUIDelayWindow
{
	private enum ListIndex : int {
		TimeLabel	= 0,
		MoveTween	= 0,
	};

	private bool dispInScreen;
	private int sHour;
	private int sMin;	// 前回チェック時間(分)


	public CommonCurrentTime() {}

	protected override void PostCreate()
	{
		dispInScreen = true;
		// -1 never matches a real hour or minute, so the first UpdateCurrentTime always writes the
		// label.
		this.sHour = -1;
		this.sMin = -1;
		UpdateCurrentTime();

		EnableImmediate(false);
	}

	public override void MoveWindow(bool sw)
	{
		Debug.LogError("Do not use this method.");
	}

	public override void MoveWindowAndDisablePanel(bool sw)
	{
		Enable(sw);
	}

	public void Enable(bool sw)
	{
		if(dispInScreen != sw) {
			base.MoveWindow(!sw);
			if(sw) {
				UpdateCurrentTime();
			}
			dispInScreen = sw;
		}
	}

	public void EnableImmediate(bool sw)
	{
		if(dispInScreen != sw) {
			base.MoveWindowImmediate(!sw);
			if(sw) {
				UpdateCurrentTime();
			}
			dispInScreen = sw;
		}
	}

	private void UpdateCurrentTime()
	{
		int hour = DateTime.Now.Hour;
		int min = DateTime.Now.Minute;
		if((sHour != hour) || (sMin != min)) {
			sHour = hour;
			sMin = min;
			if((windowPrefabTag != null) && (windowPrefabTag.textList[0] != null)) {
				// D2 pads each part to two digits, e.g. 9:05 becomes "09:05".
				windowPrefabTag.textList[0].text = sHour.ToString("D2") + ":" + sMin.ToString("D2");
			}
		}
	}

	protected override void UpdateInner()
	{
		if(dispInScreen) {
			UpdateCurrentTime();
		}
	}
}
