/*
 * Runs the battle tactics menu with two windows: a top window showing each member's tactics and a
 * change window listing the choices. Begin starts loading both windows. UpdateStatus waits until
 * both are loaded and then created, shows the top window, sets the title bar and unlocks input. A
 * per-member or bulk button locks input, records targetPlayer and switches to the change window in
 * One or All mode. PressDecide applies the tactic, and Back cancels; either way the flow returns
 * through an End status to Begin, which re-runs Init and shows the top window again.
 */
using UnityEngine;


public class StrategyChange : StateFieldFlowBase<StrategyChange, StrategyChangeStatus> {
	public StrategyChangeTopWindow windowControl;
	public StrategyChangeWindow changeWindowControl;

	/// <summary>
	/// Party order (0 to 3) set by the PressChangeOfIndex handlers. It is read only in One mode.
	/// </summary>
	private int targetPlayer = 0;

	private void Awake() {
		InitInstance(this);
	}

	public override void StartMenu() {
		FieldGUIManager.GUIMenu.SetStateFlow((GetType().FullName), this,
											 new StateFlowBase.BackMethod(BackButton), 
											 new StateFlowBase.CloseMethod(CloseButton),
											 new StateFlowBase.BringBackMethod(BringInBack));

		Begin();
	}

	public override void Begin() {
		base.Begin();

		LockInputFieldFlow();

		windowControl.Load();
		changeWindowControl.Load();

		oldStatus = StrategyChangeStatus.Idling;
		currentStatus = StrategyChangeStatus.Init;
		updateStatus = true;

		EnableUIPanel(true);
	}

	public override void End() {
		base.End();

		this.updateStatus = false;
	}

	protected override void UpdateStatus() {
		switch (currentStatus) {
		case StrategyChangeStatus.Idling:
			break;

		// ウィンドウをロードする.
		case StrategyChangeStatus.Init:
			if (!windowControl.IsLoaded || !changeWindowControl.IsLoaded) {
				// Returning skips ChangeNextStatus, so the flow stays in Init until both windows
				// have loaded.
				return;
			}

			if (!windowControl.IsCreateWindow) {
				windowControl.CreateStart();
			}

			if (!changeWindowControl.IsCreateWindow) {
				changeWindowControl.CreateStart();
			}

			SetNextStatus(StrategyChangeStatus.Begin);
			break;

		// ウィンドウを作成する.
		case StrategyChangeStatus.Begin:
			// This branch is also re-entered from the EndChangeOf statuses, so both windows run
			// Init again and the top window's texts are refreshed after each change.
			if (windowControl.IsCreateWindow && changeWindowControl.IsCreateWindow) {
				windowControl.Init();
				changeWindowControl.Init();
				windowControl.MoveWindow(true);

				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled(false);
				StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().EnableCommonTitleBar(true);
				StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().SetCommonTitleBarText(61020);

				UnlockInputFieldFlow();

				SetNextStatus(StrategyChangeStatus.WaitCommand);
			}
			break;

		// ユーザー入力待ちのステータス
		case StrategyChangeStatus.WaitCommand:
			break;

		case StrategyChangeStatus.BeginChangeOfOne:
			SetCharacterTab(targetPlayer);
			windowControl.MoveWindow(false);
			changeWindowControl.changeMode = StrategyChangeWindow.Mode.One;
			changeWindowControl.ChangeList(targetPlayer);
			changeWindowControl.MoveWindow(true);

			UnlockInputFieldFlow();
			SetNextStatus(StrategyChangeStatus.ChangeOfOne);
			break;

		case StrategyChangeStatus.ChangeOfOne:
			break;

		case StrategyChangeStatus.EndChangeOfOne:
			UnSetCharacterTab();
			changeWindowControl.MoveWindow(false);

			// Input is released under the SetStrategy key on both the decide path and the back
			// path.
			UICamera.UnlockInput("SetStrategy");
			SetNextStatus(StrategyChangeStatus.Begin);
			break;

		case StrategyChangeStatus.BeginChangeOfAll:
			SetCharacterTabAll();
			windowControl.MoveWindow(false);
			changeWindowControl.changeMode = StrategyChangeWindow.Mode.All;
			changeWindowControl.ChangeList(4);
			changeWindowControl.MoveWindow(true);

			UnlockInputFieldFlow();
			SetNextStatus(StrategyChangeStatus.ChangeOfAll);
			break;

		case StrategyChangeStatus.ChangeOfAll:
			break;

		case StrategyChangeStatus.EndChangeOfAll:
			UnSetCharacterTabAll();
			changeWindowControl.MoveWindow(false);

			UICamera.UnlockInput("SetStrategy");
			SetNextStatus(StrategyChangeStatus.Begin);
			break;

		case StrategyChangeStatus.End:
			break;

		// 終了状態.
		case StrategyChangeStatus.Finish:
			windowControl.MoveWindow(false);
			SetNextStatus(StrategyChangeStatus.Exit);
			break;

		// 終了処理.
		case StrategyChangeStatus.Exit:
			if (!isRunFinishDelegate) {
				if (null != finishDelegate) {
					finishDelegate();
				}
				isRunFinishDelegate = true;
			}
			break;
		}

		ChangeNextStatus();
	}

	public override void BackButton() {
		switch (currentStatus) {
		case StrategyChangeStatus.WaitCommand:
			// Back in WaitCommand leaves the menu directly, without passing through the End,
			// Finish or Exit statuses.
			windowControl.MoveWindowAndDisablePanel(false);
			FieldGUIManager.GUIMenu.BackStateFlow();
			break;

		case StrategyChangeStatus.ChangeOfOne:
			SetNextStatus(StrategyChangeStatus.EndChangeOfOne);
			break;

		case StrategyChangeStatus.ChangeOfAll:
			SetNextStatus(StrategyChangeStatus.EndChangeOfAll);
			break;
		}
	}

	protected override void Quit() {
		windowControl.MoveWindowAndDestroy();
		changeWindowControl.MoveWindowAndDestroy();
	}

	public override void CloseButton() {
		base.CloseButton();
	}

	public override void BringInBack(int type) {
		windowControl.MoveWindow(true);
	}

	private void PressChangeOfAll() {
		UIDebug.Log("All");
		LockInputFieldFlow();
		SetNextStatus(StrategyChangeStatus.BeginChangeOfAll);
	}

	private void PressChangeOfIndex0() {
		UIDebug.Log("Index0");
		LockInputFieldFlow();
		targetPlayer = 0;
		SetNextStatus(StrategyChangeStatus.BeginChangeOfOne);
	}

	private void PressChangeOfIndex1() {
		UIDebug.Log("Index1");
		LockInputFieldFlow();
		targetPlayer = 1;
		SetNextStatus(StrategyChangeStatus.BeginChangeOfOne);
	}

	private void PressChangeOfIndex2() {
		UIDebug.Log("Index2");
		LockInputFieldFlow();
		targetPlayer = 2;
		SetNextStatus(StrategyChangeStatus.BeginChangeOfOne);
	}

	private void PressChangeOfIndex3() {
		UIDebug.Log("Index3");
		LockInputFieldFlow();
		targetPlayer = 3;
		SetNextStatus(StrategyChangeStatus.BeginChangeOfOne);
	}

	private void PressDecide() {
		UIDebug.Log("Decide");
		PLAYER_AI_TYPE tactics = changeWindowControl.GetDecideTactics();

		if (StrategyChangeWindow.Mode.One == changeWindowControl.changeMode) {
			GUIUtility.SetTacticsByOrder(targetPlayer, tactics);
		} else if (StrategyChangeWindow.Mode.All == changeWindowControl.changeMode) {
			int partyNum = GUIUtility.GetCurrentPartyPlayerNum();
			// The same tactic is set for every current member in party order; with three members,
			// orders 0, 1 and 2 are changed.
			for (int orderIndex = 0; orderIndex < partyNum; orderIndex++) {
				GUIUtility.SetTacticsByOrder(orderIndex, tactics);
			}
		}
		
		// Adding one moves from ChangeOfOne or ChangeOfAll to its End status, provided the enum
		// declares them next to each other.
		SetNextStatus(currentStatus + 1);
	}

	private void SetCharacterTab(int index) {
        StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled(false);
	    // Input on the character tab stays off while a single member's tab is highlighted.
	    StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.EnableCharacterTab(index);
	}

	private void UnSetCharacterTab() {
        StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.InputEnabled(false);
        StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.DisableCharacterTab();
        StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ResetCharacterTabDefaultColor();
	}

	private void SetCharacterTabAll() {
        StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.EnableAllModeOn();
	}

	private void UnSetCharacterTabAll() {
        StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.EnableAllModeOff();
	}
}
