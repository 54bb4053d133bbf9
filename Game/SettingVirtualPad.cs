/*
 * Runs the virtual pad size menu by driving a SettingVirtualPadWindow. Begin locks input and
 * starts the window's load. UpdateStatus waits in Init until the load finishes and starts window
 * creation, then waits in Begin until the window exists. After that it hides the character tab's
 * help and character, shows the window, hides the title bar, opens the size message and unlocks
 * input. The window calls DecidePadSize, which stores the chosen size. Back while waiting moves to
 * End, which closes the message and window and steps the menu back.
 */
using System;
using UnityEngine;


public class SettingVirtualPad : StateFieldFlowBase<SettingVirtualPad, SettingVirtualPadStatus> {
	private const int MES_SIZE_CHANGE	= 1140;	//!< パッドサイズの変更

	// 定数.
	private const int INVALID_INDEX		= -1;		//!< 無効なインデックス

	public SettingVirtualPadWindow windowControl;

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

		// The load has to start before Init is reached, because Init only checks IsLoaded.
		windowControl.Load();

		// ステータスの初期化は一番最後に行うこと.
		oldStatus = SettingVirtualPadStatus.Idling;
		currentStatus = SettingVirtualPadStatus.Init;
		updateStatus = true;

		EnableUIPanel(true);
	}

	public override void End() {
		base.End();

		updateStatus = false;
	}

	// プライベートメソッド.
	protected override void UpdateStatus() {
		switch (currentStatus) {
		case SettingVirtualPadStatus.Idling:
			break;

		// ウィンドウをロードする.
		case SettingVirtualPadStatus.Init:
			if (false == windowControl.IsLoaded) {
				// Returning here skips ChangeNextStatus, so the flow stays in Init and checks
				// again on the next update.
				return;
			}

			if (false == windowControl.IsCreateWindow) {
				windowControl.CreateStart();
			}

			SetNextStatus(SettingVirtualPadStatus.Begin);
			break;

		// ウィンドウを作成する.
		case SettingVirtualPadStatus.Begin:
			// With no else branch, the status stays Begin and this check repeats on each update
			// until creation finishes.
			if (true == windowControl.IsCreateWindow) {
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ChangeTabKind(false, false);	//操作ヘルプを消す
				StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ShowChar(false);
				windowControl.Init();
				windowControl.MoveWindow(true);

				StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().EnableCommonTitleBar(false);
				MessageWindowUtility.Open(MES_SIZE_CHANGE, MessageWindow.Style.Message, MessageWindow.Position.Upper);

				UnlockInputFieldFlow();

				SetNextStatus(SettingVirtualPadStatus.WaitCommand);
			}
			break;

		// ユーザー入力待ちのステータス.
		case SettingVirtualPadStatus.WaitCommand:
			break;

		// 選択したパッドのサイズを決定した後の処理.
		case SettingVirtualPadStatus.Decide:
			// This flow sets no next status from Decide, so it stays here after DecidePadSize.
			break;

		// ウィンドウを終了する.
		case SettingVirtualPadStatus.End:
			MessageWindowUtility.Close();
			windowControl.MoveWindowAndDisablePanel(false);
			// Only End steps the GUI menu back, and only BackButton in WaitCommand leads to End.
			FieldGUIManager.GUIMenu.BackStateFlow(FieldGUIMenu.FloorControl.Type.DeleteFloor13);

			SetNextStatus(SettingVirtualPadStatus.Finish);
			break;

		// 終了状態.
		case SettingVirtualPadStatus.Finish:
			SetNextStatus(SettingVirtualPadStatus.Exit);
			break;

		// 終了処理.
		case SettingVirtualPadStatus.Exit:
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

	// パブリックメソッド.
	public override void BackButton() {
		switch (currentStatus) {
		// Back is acted on only while waiting for input; in every other status it does nothing.
		case SettingVirtualPadStatus.WaitCommand:
			SetNextStatus(SettingVirtualPadStatus.End);
			break;
		}
	}

	protected override void Quit() {
		// Quit is the one place in this class that destroys the window; End only moves it out and
		// disables its panel.
		windowControl.MoveWindowAndDestroy();
	}

	public override void CloseButton() {
		MessageWindowUtility.Close();

		base.CloseButton();
	}

	public void DecidePadSize() {
		MessageWindowUtility.Close();

		// The window looks up its cursor index in its size table, so the stored size is whichever
		// row was last selected.
		VirtualPadWindow.VirtualPadSize padSizeType = windowControl.GetVirtualPadSize();
		FieldGUIManager.Get().SetVirtualPadSize(padSizeType);

		CMenuEventDriven menu_driver = dq_menu.GetMenuDriver();
		menu_driver.Drive(2, true);

		SetNextStatus(SettingVirtualPadStatus.Decide);
	}
}
