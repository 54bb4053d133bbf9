/*
 * Asks the player whether to return to the game title and then carries out the answer. Begin
 * changes the character tab's close setting, dims the screen and locks field input. UpdateStatus
 * then resets talk messages, unlocks input and opens a two-choice message window. On Yes, the
 * screen fades to black while sceneEnvVol ramps the environment sound down; once the fade
 * completes, the auto-save slot is deleted and the title scene is requested. On No,
 * BackButtonInner undoes Begin's changes and the menu steps back to the previous flow.
 */
using UnityEngine;


public class FieldReturnTitle : StateFieldFlowBase<FieldReturnTitle, FieldReturnTitleStatus> {
	public const float BLACK_FADE_START	= 1f;
	public const float BLACK_FADE_END		= 0f;
	public const float BLACK_FADE_TIME	= 1.5f;

	private const int MsgOffset				=  600;
	private const int MsgIDReturnGameTitle	=  600;		// ゲームタイトルに戻りますか？

	/// <summary>
	/// Environment sound volume during the return-to-title fade. It is set to BLACK_FADE_START (1)
	/// when the fade starts and is clamped at 0 while it ramps down.
	/// </summary>
	private float sceneEnvVol = 0f;

	private void Awake() {
		InitInstance(this);
	}

	public override void StartMenu() {
		FieldGUIManager.GUIMenu.SetStateFlow((gameObject.name), this,
											new StateFlowBase.BackMethod(BackButton),
											new StateFlowBase.CloseMethod(CloseButton),
											new StateFlowBase.BringBackMethod(BringInBack));

		Begin();
	}

	public override void Begin() {
		base.Begin();

		// BackButtonInner makes the matching SetOutCloseInBackClose call on the No path, which
		// puts the tab back.
		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();

		DownScreenBrightness();

		LockInputFieldFlow();

		oldStatus = FieldReturnTitleStatus.Idling;
		currentStatus = FieldReturnTitleStatus.Init;
		this.updateStatus = true;

		EnableUIPanel(true);
	}

	public override void End() {
		base.End();

		this.updateStatus = false;
	}

	protected override void UpdateStatus() {
		switch (currentStatus) {
		case FieldReturnTitleStatus.Idling:
			break;

		case FieldReturnTitleStatus.Init:
			TalkMsgManager.Exit();
			TalkMsgManager.Init(TalkMsgManager.PlaceID.Church);
			SetNextStatus(FieldReturnTitleStatus.Begin);
			break;

		case FieldReturnTitleStatus.Begin:
			SetNextStatus(FieldReturnTitleStatus.InitWaitContinueCommand);
			break;

		case FieldReturnTitleStatus.WaitCommand:
			break;

		case FieldReturnTitleStatus.InitWaitContinueCommand:
			// Input stays locked from Begin until the confirmation window is about to open.
			UnlockInputFieldFlow();

			MessageWindowUtility.Open(MsgIDReturnGameTitle, MessageWindow.Style.MessageWithSelect2, MessageWindow.Position.Upper);

			SetNextStatus(FieldReturnTitleStatus.WaitContinueCommand);
			break;

		case FieldReturnTitleStatus.WaitContinueCommand: {
			// The result is polled on every update. Any result other than Yes or No leaves the
			// status unchanged, so the window keeps waiting.
			MessageWindowUtility.InputResult result = MessageWindowUtility.GetInputResult();
			if (result == MessageWindowUtility.InputResult.Yes) {
				LockInputFieldFlow();
				SetNextStatus(FieldReturnTitleStatus.InitReturnTitle);
			} else if (result == MessageWindowUtility.InputResult.No) {
				LockInputFieldFlow();
				SetNextStatus(FieldReturnTitleStatus.ReturnFieldMenu);
			}
		}
		break;

		case FieldReturnTitleStatus.ReturnFieldMenu:
			UIDebug.Log("Return Field Menu");
			// BackButtonInner must run before BackStateFlow so that brightness, the tab and input
			// are restored before the previous flow resumes.
			BackButtonInner();
			FieldGUIManager.GUIMenu.BackStateFlow();
			SetNextStatus(FieldReturnTitleStatus.End);
			break;

		case FieldReturnTitleStatus.InitReturnTitle:
			sceneEnvVol = BLACK_FADE_START;
			// The black screen fade and a BLACK_FADE_TIME (1.5 second) stream volume fade start on
			// the same pass.
			mloop.GetMainScene().FadeOut(FADE.FULL.BLACK, 0f, 0f, 0f);
			snd_strm.VolFadeOut(mloop.GetMainScene(), BLACK_FADE_TIME);
			SetNextStatus(FieldReturnTitleStatus.ReturnTitle);
			break;

		case FieldReturnTitleStatus.ReturnTitle:
			// Lowering by 0.025 per update takes the volume from 1.0 to 0 in about 40 updates. The
			// clamp holds it at 0 if the fade takes longer than that.
			sceneEnvVol -= 0.025f;
			if (sceneEnvVol < 0.0f) {
				sceneEnvVol = 0.0f;
			}
			// 環境音の更新.
			mloop.GetMainScene().SetEnvBGMVol(sceneEnvVol);

			// Until the fade reports completion, the status stays at ReturnTitle and only the
			// volume step runs.
			if (mloop.GetMainScene().FadeCheck()) {
				UIDebug.Log("Return Title");

				SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.AutoSlot);

				UnlockInputFieldFlow();

				SetNextStatus(FieldReturnTitleStatus.End);

				SaveCommonProcess.ReturnTitleScene();
				//更新切り替えを止める
				dq_menu.GetMenuDriver().Drive(22, true);
				//物理画面消去
				dq_main.GetMainDrawInfo().SetBit(0x4, false);

				// Brightness, lowered in Begin, is reset here on the Yes path, as BackButtonInner
				// does on the No path.
				ForceResetScreenBrightness();
			}
			break;

		case FieldReturnTitleStatus.End:
			SetNextStatus(FieldReturnTitleStatus.Finish);
			break;

		case FieldReturnTitleStatus.Finish:
			UIDebug.Log("Finish!" + gameObject.name);
			SetNextStatus(FieldReturnTitleStatus.Exit);
			break;

		case FieldReturnTitleStatus.Exit:
			if (!isRunFinishDelegate) {
				if (finishDelegate != null) {
					finishDelegate();
				}
				isRunFinishDelegate = true;
			}
			break;
		}

		ChangeNextStatus();
	}

	public override void BackButton() {
	}

	private void BackButtonInner() {
		// Talk messages were set up for the Church place in Init; here they are set up again for
		// the Shop place.
		TalkMsgManager.Exit();
		TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);

		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseInBackClose();

		ForceResetScreenBrightness();

		UnlockInputFieldFlow();
	}

	protected override void Quit() {
	}

	public override void CloseButton() {
		base.CloseButton();
	}

	public override void BringInBack(int type) {
	}

	/// <summary>
	/// クラスが削除されるタイミングで呼んで欲しい関数
	/// </summary>
	private void MoveWindowAndDestroyFinish() {
		EnableUIPanel(false);
	}
}
