/*
 * Runs the battle-record submenu as a status machine. StartMenu registers this flow with the field
 * GUI menu, passing its back, close and bring-back handlers, and then calls Begin, which sets the
 * status to Init and turns on status updates. On the Init pass, UpdateStatus creates the record UI
 * from the prefab root and path held by SubMenuPrefabs. It then steps through Begin to WaitCommand
 * and stays there. BackButton and CloseButton only store the pressed button in PressBtn;
 * BackToMenu and CloseToField are the calls that leave the menu.
 */
using System;
using UnityEngine;


public class FieldRecordOfBattle : StateFieldFlowBase<FieldRecordOfBattle, FieldRecordOfBattleStatus> {
	private PressCommonButton pressBtn;		//!< 押されたボタンの記録

	public PressCommonButton PressBtn {
		get { return this.pressBtn; }
		set { this.pressBtn = value; }
	}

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

		// Idling as the old status and Init as the current one make the next update start from
		// Init.
		oldStatus = FieldRecordOfBattleStatus.Idling;
		currentStatus = FieldRecordOfBattleStatus.Init;
		this.updateStatus = true;

		EnableUIPanel(true);
	}

	public override void End() {
		base.End();

		this.updateStatus = false;
	}

	protected override void UpdateStatus() {
		switch (currentStatus) {
		case FieldRecordOfBattleStatus.Idling:
			break;

		case FieldRecordOfBattleStatus.Init:
			// This runs on a single pass, because the case immediately requests Begin.
			GUIUtility.CreatePrefabUI(
				SubMenuPrefabs.Instance.recordOfBattleRoot,
				SubMenuPrefabs.Instance.recordOfBattlePrefabPath);

			SetNextStatus(FieldRecordOfBattleStatus.Begin);
			break;

		case FieldRecordOfBattleStatus.Begin:
			SetNextStatus(FieldRecordOfBattleStatus.WaitCommand);
			break;

		case FieldRecordOfBattleStatus.WaitCommand:
			break;

		case FieldRecordOfBattleStatus.End:
			break;

		case FieldRecordOfBattleStatus.Finish:
			SetNextStatus(FieldRecordOfBattleStatus.Exit);
			break;

		case FieldRecordOfBattleStatus.Exit:
			// The flag limits the finish delegate to one call, however many later updates find the
			// status still at Exit.
			if (!isRunFinishDelegate) {
				if (finishDelegate != null) {
					finishDelegate();
				}
				isRunFinishDelegate = true;
			}
			break;
		}

		// Every case that breaks reaches this call, including the ones that requested no new
		// status.
		ChangeNextStatus();
	}

	public override void BackButton() {
		this.pressBtn = PressCommonButton.Back;
	}

	public void BackToMenu() {
		UIDebug.Log("PressBack:" + currentStatus);
		switch (currentStatus) {
		case FieldRecordOfBattleStatus.End:
			FieldGUIManager.GUIMenu.BackStateFlow(FieldGUIMenu.FloorControl.Type.DeleteFloor8);
			break;

		default:
			FieldGUIManager.GUIMenu.BackStateFlow(FieldGUIMenu.FloorControl.Type.DeleteFloor8);
			break;
		}
	}

	public override void CloseButton() {
		this.pressBtn = PressCommonButton.Close;
	}

	public void CloseToField() {
		// The base close behaviour runs first; after it, the field GUI menu is told through
		// EventCloseDelegate.
		base.CloseButton();

		FieldGUIManager.GUIMenu.EventCloseDelegate();
	}

	public override void BringInBack(int type) {
	}

	protected override void Quit() {
	}
}
