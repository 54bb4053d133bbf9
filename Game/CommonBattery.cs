/*
 * Shows the device battery as a five-bar gauge with a charging mark and a low-charge warning
 * color, each drawn by a tween found through ListIndex. PostCreate draws once and then hides the
 * window. Enable and EnableImmediate slide it in or out with the move tween and redraw when
 * showing. While shown, UpdateInner polls BatteryAPI once per second, and UpdateBatteryInfo
 * redraws only when the state or bar level differs from the last drawn reading kept in oldInfo.
 */
using UnityEngine;

public class CommonBattery : GUIDelayWindow
{
	/// <summary>
	/// Values are positions in windowPrefabTag.tweenList; the five bar tweens must stay consecutive
	/// because SetBatteryBar reaches them by offset from BatteryBar1Tween.
	/// </summary>
	private enum ListIndex : int {
		BatteryFrameColorTween	= 0,
		BatteryBar1Tween,
		BatteryBar2Tween,
		BatteryBar3Tween,
		BatteryBar4Tween,
		BatteryBar5Tween,
		MoveTween,
		BatteryChargeTween,
		BatteryBar1ColorTween,
	};

	private const float UpdateInterval = 1.0f;
	private const int MaxBarNum = 5;

	private bool dispInScreen;
	private float lastTime;

	private BatteryInfo currentInfo = new BatteryInfo();
	private BatteryInfo oldInfo = new BatteryInfo();
	private bool holdOldInfo;


	public CommonBattery() {}

	protected override void PostCreate()
	{
		// Set true first so the EnableImmediate(false) below sees a change and actually plays the
		// hide tween.
		dispInScreen = true;
		lastTime = 0.0f;

		// Clearing holdOldInfo forces the first UpdateBatteryInfo to redraw whatever oldInfo
		// holds.
		holdOldInfo = false;
		UpdateBatteryInfo(0.0f);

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
			int tweenIndex = (int)ListIndex.MoveTween;
			this.SetPrefabTagTweenWhinished(tweenIndex, null, string.Empty);
			// The move tween is played with the opposite of sw, so showing plays it with false and
			// hiding with true.
			windowPrefabTag.tweenList[tweenIndex].Play(!sw);
			if(sw) {
				UpdateBatteryInfo(Time.realtimeSinceStartup);
			}
			else {
				// Dropping the held reading makes the next showing redraw everything.
				holdOldInfo = false;
			}
			dispInScreen = sw;
		}
	}

	public void EnableImmediate(bool sw)
	{
		if(dispInScreen != sw) {
			int tweenIndex = (int)ListIndex.MoveTween;
			this.SetPrefabTagTweenWhinished(tweenIndex, null, string.Empty);
			windowPrefabTag.tweenList[tweenIndex].PlayImmediate(!sw);
			if(sw) {
				UpdateBatteryInfo(Time.realtimeSinceStartup);
			}
			dispInScreen = sw;
		}
	}

	protected override void UpdateInner()
	{
		if(dispInScreen && windowInstance != null) {
			float ftime = Time.realtimeSinceStartup;
			// Every UpdateBatteryInfo call sets lastTime, so a redraw triggered by Enable also
			// restarts the one-second wait.
			if((ftime - lastTime) >= UpdateInterval) {
				UpdateBatteryInfo(ftime);
			}
		}
	}

	private void UpdateBatteryInfo(float ftime)
	{
		if(windowInstance != null) {
			currentInfo = BatteryAPI.GetBatteryInfo();

			bool change = false;
			// A state change always redraws; with the same state, a level change redraws only when
			// not charging, e.g. 0.81 to 0.79 maps 5 bars to 4 and redraws.
			if(holdOldInfo) {
				if(currentInfo.state != oldInfo.state) {
					change = true;
				}
				else if(currentInfo.state != (int)BatteryState.CHARGING && GetBatteryLevel(oldInfo.level) != GetBatteryLevel(currentInfo.level)) {
					change = true;
				}
			}
			else {
				change = true;
			}
			if(change) {
				switch(currentInfo.state)
				{
				case (int)BatteryState.CHARGING : {	// 充電中
					SetCharging(true);
					break;
				}
				case (int)BatteryState.UNKNOWN :	// 不明
				default: {	// バッテリ容量表示
					SetCharging(false);

					int barNum = GetBatteryLevel(currentInfo.level);
					SetBatteryBar(barNum);
					// At one bar (below 0.2) the frame and first bar switch to the warning color;
					// SetBatteryColor(false) is reached only through the charging branch.
					if(barNum <= 1) {	// 残り少ないので警告表示
						SetBatteryColor(true);
					}
					break;
				}
				}
				oldInfo = currentInfo;
				holdOldInfo = true;
			}
		}

		// Set even without a window instance, so polling still waits a full interval before trying
		// again.
		lastTime = ftime;
	}

	// 充電中
	private void SetCharging(bool sw)
	{
		if(sw) {
			SetBatteryColor(false);

			// ステータスバー表示クリア
			SetBatteryBar(0);

			SetChargeMark(true);
		}
		else {
			SetChargeMark(false);
		}
	}

	// バッテリ枠色を低電力状態にする
	private void SetBatteryColor(bool sw)
	{
		if(sw) {
			// 枠色変更(赤)
			windowPrefabTag.tweenList[(int)ListIndex.BatteryFrameColorTween].PlayImmediate(true);
			windowPrefabTag.tweenList[(int)ListIndex.BatteryBar1ColorTween].PlayImmediate(true);
		}
		else {
			// 枠色クリア(白)
			windowPrefabTag.tweenList[(int)ListIndex.BatteryFrameColorTween].PlayImmediate(false);
			windowPrefabTag.tweenList[(int)ListIndex.BatteryBar1ColorTween].PlayImmediate(false);
		}
	}

	// 充電中マーク表示
	private void SetChargeMark(bool sw)
	{
		if(sw) {
			// 充電中マーク表示
			windowPrefabTag.tweenList[(int)ListIndex.BatteryChargeTween].PlayImmediate(true);
		}
		else {
			// 表示クリア
			windowPrefabTag.tweenList[(int)ListIndex.BatteryChargeTween].PlayImmediate(false);
		}
	}

	// バッテリ容量バー表示
	private void SetBatteryBar(int barNum)
	{
		// Negative counts light nothing and counts above five light all five; e.g. 3 plays bar
		// tweens 1 to 3 with false (lit) and 4 to 5 with true (cleared).
		if(barNum < 0) {
			barNum = 0;
		}
		int num = (barNum > MaxBarNum)? MaxBarNum : barNum;

		// 点灯部
		for(int i = 0; i < num; i++) {
			windowPrefabTag.tweenList[i + (int)ListIndex.BatteryBar1Tween].PlayImmediate(false);
		}

		// クリア部
		for(int i = num; i < MaxBarNum; i++) {
			windowPrefabTag.tweenList[i + (int)ListIndex.BatteryBar1Tween].PlayImmediate(true);
		}
	}

	// バッテリ容量レベル(5～1)取得
	private int GetBatteryLevel(float batLevel)
	{
		// Thresholds are inclusive lower bounds: 0.8 gives 5, 0.55 gives 3, and anything below
		// 0.2, negative readings included, gives 1, so the result is never 0.
		int level = 0;

		if(batLevel >= 0.8f) {
			level = 5;
		}
		else if(batLevel >= 0.6f) {
			level = 4;
		}
		else if(batLevel >= 0.4f) {
			level = 3;
		}
		else if(batLevel >= 0.2f) {
			level = 2;
		}
		else {
			level = 1;
		}

		return(level);
	}
};
