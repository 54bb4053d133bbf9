/*
 * Each update runs one step of the suspend flow as a state machine: Begin dims the screen and
 * locks field input, and UpdateStatus then walks through preparing the talk messages, saving,
 * waiting for the save, asking the question and one of the two exits. The save is polled across
 * frames through SaveCommonProcess until it reports done. StoreSuspendData must run before
 * StartSave, since it fills the in-memory suspend record that the save writes. The Exit state
 * calls the finish delegate once and then stays idle.
 */
using UnityEngine;


/// <summary>
/// The field menu's suspend save: writes where the game stands (map, place, facing, the building
/// it is in, its music) into the suspend slot, then asks whether to go on:
/// Yes closes the menu back to the walk, No fades out to the title. The title's resume loads it.
/// </summary>
public class FieldSuspend : StateFieldFlowBase<FieldSuspend, FieldSuspendStatus> {
	private const int MsgIDContinueGame	=  601;		// 中断しました。冒険を続けますか？

	/// <summary>
	/// Environment music volume during the return to the title, lowered a little on each
	/// ReturnTitle update.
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

		StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();
		DownScreenBrightness();
		LockInputFieldFlow();

		oldStatus = FieldSuspendStatus.Idling;
		currentStatus = FieldSuspendStatus.Init;
		this.updateStatus = true;

		EnableUIPanel(true);
	}

	public override void End() {
		base.End();

		this.updateStatus = false;
	}

	/// <summary>
	/// Each case chooses its successor with SetNextStatus, and the ChangeNextStatus call at the end
	/// moves to it, so the flow advances at most one state per update.
	/// </summary>
	protected override void UpdateStatus() {
		switch (currentStatus) {
		case FieldSuspendStatus.Init:
			TalkMsgManager.Exit();
			TalkMsgManager.Init(TalkMsgManager.PlaceID.Church);
			SetNextStatus(FieldSuspendStatus.InitSuspendSave);
			break;

		case FieldSuspendStatus.InitSuspendSave:
			StoreSuspendData();
			SaveCommonProcess.StartSave(eSaveCommonProcess.SuspendSlot, eAutoSaveType.None, 0, true, true, 0);
			SetNextStatus(FieldSuspendStatus.WaitSuspendSave);
			break;

		case FieldSuspendStatus.WaitSuspendSave:
			// UpdateSave is polled every update while it returns true; EndSave runs once, on the
			// first update where it returns false.
			if (!SaveCommonProcess.UpdateSave()) {
				SaveCommonProcess.EndSave();
				SetNextStatus(FieldSuspendStatus.TermSuspendSave);
			}
			break;

		case FieldSuspendStatus.TermSuspendSave:
			// The game goes on from here: the suspend is only in its slot.
			dq_main.SaveData.SuspendData.Initialize();
			SetNextStatus(FieldSuspendStatus.InitWaitContinueCommand);
			break;

		case FieldSuspendStatus.InitWaitContinueCommand:
			UnlockInputFieldFlow();
			MessageWindowUtility.Open(MsgIDContinueGame, MessageWindow.Style.MessageWithSelect2, MessageWindow.Position.Upper);
			SetNextStatus(FieldSuspendStatus.WaitContinueCommand);
			break;

		case FieldSuspendStatus.WaitContinueCommand: {
			// Any result other than Yes or No leaves the status unchanged, so the answer is read
			// again on the next update.
			MessageWindowUtility.InputResult result = MessageWindowUtility.GetInputResult();
			if (result == MessageWindowUtility.InputResult.Yes) {
				SetNextStatus(FieldSuspendStatus.ExitFieldMenu);
			} else if (result == MessageWindowUtility.InputResult.No) {
				// Input is locked again so nothing reacts during the fade to black.
				LockInputFieldFlow();
				SetNextStatus(FieldSuspendStatus.InitReturnTitle);
			}
		}
		break;

		case FieldSuspendStatus.ExitFieldMenu:
			TalkMsgManager.Exit();
			TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
			ForceResetScreenBrightness();
			SetNextStatus(FieldSuspendStatus.End);
			// The status is set to End before the menu is closed through the same path as the
			// close button.
			FieldGUIManager.GUIMenu.EventCloseDelegate();
			break;

		case FieldSuspendStatus.InitReturnTitle:
			sceneEnvVol = FieldReturnTitle.BLACK_FADE_START;
			mloop.GetMainScene().FadeOut(FADE.FULL.BLACK, 0f, 0f, 0f);
			snd_strm.VolFadeOut(mloop.GetMainScene(), FieldReturnTitle.BLACK_FADE_TIME);
			SetNextStatus(FieldSuspendStatus.ReturnTitle);
			break;

		case FieldSuspendStatus.ReturnTitle:
			// For example, a volume of 0.5 reaches zero after 20 updates; Max keeps it from going
			// below zero.
			sceneEnvVol = Mathf.Max(sceneEnvVol - 0.025f, 0.0f);
			mloop.GetMainScene().SetEnvBGMVol(sceneEnvVol);
			// The title scene is only started once the fade has finished, which is also when input
			// is unlocked and the brightness reset.
			if (mloop.GetMainScene().FadeCheck()) {
				UnlockInputFieldFlow();
				SetNextStatus(FieldSuspendStatus.End);
				SaveCommonProcess.ReturnTitleScene();
				ForceResetScreenBrightness();
			}
			break;

		case FieldSuspendStatus.End:
			SetNextStatus(FieldSuspendStatus.Finish);
			break;

		case FieldSuspendStatus.Finish:
			SetNextStatus(FieldSuspendStatus.Exit);
			break;

		case FieldSuspendStatus.Exit:
			// The status stays at Exit, so this flag keeps the finish delegate from running on
			// every later update.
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

	// サスペンド情報: what dq_title's resume reads back.
	private static void StoreSuspendData() {
		dqCScene scene = mloop.GetMainScene();
		CSuspendData data = dq_main.SaveData.SuspendData;
		data.SuspendFlag = true;
		data.MapName = dq_mapinfo.GetMapName(dq_mapjump.GetMainMapNo());
		data.CharacterPosition = scene.GetControlChara().GetPosition();
		data.CharacterRotationY = scene.GetControlChara().GetRotation().y;
		dqCScene.BGM_STATUS bgm = new dqCScene.BGM_STATUS();
		scene.GetActiveBgmStatus(bgm);
		data.BgmNo = bgm.bgm_no;
		data.BgmPlay = bgm.play;
		// A negative sub map number means the character is not inside a building, so the interior
		// fields are then left untouched.
		if (0 <= dq_mapjump.GetSubMapNo()) {
			data.InteriorNowMapName = dq_mapinfo.GetMapName(dq_mapjump.GetSubMapNo());
			data.InteriorPrevMapName = data.MapName;
			data.InteriorCharacterPosition = guidmap.InteriorPos;
		}
	}

	/// <summary>
	/// Back is ignored here; leaving only happens through the yes/no answer.
	/// </summary>
	public override void BackButton() {
	}

	protected override void Quit() {
	}

	public override void CloseButton() {
		base.CloseButton();
	}

	public override void BringInBack(int type) {
	}
}
