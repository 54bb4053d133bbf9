/*
 * Runs a field state machine that lets the player pick a party member to talk to. Begin saves the
 * balloon state, turns on the balloon camera, sets the KILL_MAP_OBJECT draw bit, hides the
 * character tab and starts at Init. UpdateStatus then steps each frame through Init, Begin, Begin2
 * and SyncWaitCommand to WaitCommand; Begin2Proc places one touch collider per talkable slot and
 * wires it to a PlayTouchN handler. A touch stores targetIndex and passes through
 * TalkingPartyMember and WaitSyncFlow to RunTalkPartyMemberCmd, which sends the talk command and
 * comes back to WaitCommand when the talk ends. Back in WaitCommand slides the close button out;
 * once its tween calls UIMoveFinished, End and Finish restore everything and Exit runs
 * finishDelegate.
 */
using UnityEngine;

public class TalkPartyMember : StateFieldFlowBase<TalkPartyMember, TalkPartyMemberStatus> {

	public TalkPartyMemberCollider partyMemberCollider;

	/// <summary>
	/// Sizes partyTalkList, validMemberIndex and edataPT, and matches the six PlayTouch handlers.
	/// </summary>
	public const int MaxTalkPartyMember = 6;

	/// <summary>
	/// Set to this gameObject by Begin2Proc once colliders are placed, and cleared in Awake and
	/// FinishProc; PressTalkButton does nothing while it is null.
	/// </summary>
	static public GameObject talkPMGameObject = null;

	private PARTY_TALK_LIST[] partyTalkList;

	////////////////////////////////////////////////////////////

	private int talkablePartyMemberNum = -1;

	/// <summary>
	/// Holds the partyTalkList indices whose talk_flag is 1, in ascending order; only the first
	/// validMemberCount entries are meaningful.
	/// </summary>
	private int[]	validMemberIndex;
	private int		validMemberCount;
	/// <summary>
	/// Slot picked by the last touch; RunTalkPartyMemberCmd sends it as toTalkOrderIndex.
	/// </summary>
	private int		targetIndex;

	// 2011.11.25
	public CSceneEventData[] ptData;
	public class EData {
		public int charIndex;
		public int charaID;
		public Vector3 charaPos;
	};
	/// <summary>
	/// One entry per slot, rebuilt in Begin2Proc; charIndex and charaID are -1 for slots that
	/// cannot talk.
	/// </summary>
	public EData[] edataPT;

	// 2011.11.30 吹き出しマネージャの取得
	private TalkBalloonControl pBalloon;
	/// <summary>
	/// Balloon state captured in Begin and written back in FinishProc.
	/// </summary>
	private TalkBalloonControl.SaveParam[] saveParamBuf;

	private FieldNGUI fieldNGUI;

	/// <summary>
	/// First slot whose bounds reported riding, or -1 when none did; recomputed in Begin2Proc.
	/// </summary>
	private int ridingHorseIndex = -1;
	// ルロルモが居るかどうか
	private bool isRidingHorse = false;
	public bool IsRidingHorse { get { return isRidingHorse; } }
	// ルロルモの位置取得
	public int RidingHorseTorodeIndex { get { return ridingHorseIndex; } }

	public readonly Vector3 AdjustRidingHorseTorode = new Vector3(-97.18793f, 29.15643f, 0);

	/// <summary>
	/// Counts UIMoveFinished callbacks after Back; EndProc waits until it reaches 1.
	/// </summary>
	int UIMoveEndCount;
	/// <summary>
	/// Value returned by SetBalloonCameraDepth when the balloon camera is raised, handed back by
	/// RestoreBalloonCameraDepth.
	/// </summary>
	float depth;

	///////////////////////////////////////////////////////////////////////
	private void Awake() {
		InitInstance( this );

		// 次回のために初期化
		edataPT = null;
		// The field is static and outlives the instance, so it is cleared here and only points at
		// this instance after Begin2Proc sets it.
		talkPMGameObject = null;
	}

	public override void StartMenu() {
		// Registers the Back, Close and BringInBack callbacks with the GUI menu under this type's
		// full name before the flow starts.
		FieldGUIManager.GUIMenu.SetStateFlow( this.GetType().FullName, this, new StateFlowBase.BackMethod( BackButton ), new StateFlowBase.CloseMethod( CloseButton ), new StateFlowBase.BringBackMethod( BringInBack ) );
		Begin();
	}

	public override void Begin() {
		base.Begin();

		LockInputFieldFlow();

		// メッセージウィンドウが
		if (ScriptFunc.GetPartyTalkMesMan().GetOutlineFlag()) {
			// When the party talk message manager reports its outline flag, input is released at
			// once instead of waiting for SyncWaitCommandProc.
			UnlockInputFieldFlow();
		}

		// Balloon state must be saved before ResetForPartyTalk changes it, or FinishProc would
		// restore the reset state.
		SaveTalkPartyMemberPreviousEnviroment();
		SetTalkPartyMemberEnviroment();

		// 敵や他キャラクタの描画はさせない
		dq_main.GetMainDrawInfo().SetBit(dqCMainDrawInfo.DRAW_INFO_SET.KILL_MAP_OBJECT, true);
		FieldCharacterTab.Get().characterTab.ShowChar(false);

		// -1 means not yet counted; GetTalkablePartyMemberNum returns -1 until Begin2Proc fills
		// this.
		talkablePartyMemberNum = -1;
		// Starts loading the collider window; the Init case returns early each frame until
		// IsLoaded is true.
		partyMemberCollider.Load();
		oldStatus = TalkPartyMemberStatus.Idling;
		currentStatus = TalkPartyMemberStatus.Init;
		updateStatus = true;

		EnableUIPanel( true );
	}
	
	public override void End() {
		base.End();
		updateStatus = false;
	}	

	protected override void UpdateStatus() {
		switch ( currentStatus ) {
		case TalkPartyMemberStatus.Idling	:
			break;

		case TalkPartyMemberStatus.Init			:
			if (!partyMemberCollider.IsLoaded) {
				return;
			}
			// Window creation is started only once; later frames skip this if the window already
			// exists.
			if ( !partyMemberCollider.IsCreateWindow ) {
				partyMemberCollider.CreateStart();
			}
			SetNextStatus( TalkPartyMemberStatus.Begin );
			break;

		case TalkPartyMemberStatus.Begin		:
			// Waits for both the collider window and partytalk.ReadyPartyTalk before setting up
			// colliders and the close button.
			if ( partyMemberCollider.IsCreateWindow && IsReadyPS2Flow() ) {
				partyMemberCollider.Init();
				InitTalkPartyMemberUI();
				SetTalkPartyMemberCloseButton();
				SetNextStatus( TalkPartyMemberStatus.Begin2 );
			}
			break;
		case TalkPartyMemberStatus.Begin2:
			Begin2Proc();
			break;
		case TalkPartyMemberStatus.SyncWaitCommand:
			SyncWaitCommandProc();
			break;

		// Nothing to do here; this state is left only by a PlayTouch handler or by BackButton.
		case TalkPartyMemberStatus.WaitCommand	:
			break;

		case TalkPartyMemberStatus.WaitSyncFlow				:
			// The key is ignored by WaitFlowSync, which only waits for navi_action to be 1.
			if ( WaitFlowSync( GetTargetActiveKey() ) ) {
				BranchFlow();
			}
			break;

		case TalkPartyMemberStatus.TalkingPartyMember		:
			SetScreenTalkPartyMemberCmd();
			break;

		case TalkPartyMemberStatus.TalkingPartyMemberEnd	:
			TalkPartyMemberCmdEnd();
			break;

		case TalkPartyMemberStatus.End			:
			EndProc();
			break;

		case TalkPartyMemberStatus.Finish			:
			FinishProc();
			// FinishProc runs once, because the state moves straight on to Exit.
			SetNextStatus( TalkPartyMemberStatus.Exit );
			break;

		case TalkPartyMemberStatus.Exit			:
			// Exit keeps being processed every frame, so isRunFinishDelegate keeps finishDelegate
			// from running more than once.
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
		UIDebug.Log( "PressBack:" + currentStatus );
		switch ( currentStatus ) {
		// Back acts only while waiting for a command; in every other state it is ignored.
		case TalkPartyMemberStatus.WaitCommand:
			LockInputFieldFlow();
			// The counter is reset before the tween starts, and the tween calls UIMoveFinished on
			// this gameObject when it ends.
			UIMoveEndCount = 0;
			// CloseButtonを閉じる
			FieldCloseButtonWindow fcbw = FieldCharacterTab.Get().closeBtn;
			fcbw.MoveWindowAndFinished(false, gameObject, "UIMoveFinished");

			// The balloon camera is switched off now, while the rest of the setup is restored
			// later in FinishProc.
			UnsetTalkPartyMemberEnviroment();
			SetNextStatus(TalkPartyMemberStatus.End);
			break;
		}
	}

	public override void CloseButton() {
		base.CloseButton();
	}

	/// <summary>
	/// No action is taken when the menu is brought back.
	/// </summary>
	public override void BringInBack(int type) {
	}

	///////////
	/// <summary>
	/// UpdateStatus() からサブコールされる
	/// </summary>
	private void Begin2Proc() {
		// Waits for party talk to be ready and for navi_action to be 1.
		if ( IsReadyPS2Flow() && IsRunningTalkControl() ) {
			// パーティ会話可能なキャラ情報を取得
			partyTalkList = ItemUtility.DimCreate<PARTY_TALK_LIST>( MaxTalkPartyMember );
			CScene scene = mloop.GetMainScene();
			// The list is filled through the ref argument, and the returned count is kept for
			// GetTalkablePartyMemberNum.
			talkablePartyMemberNum = partytalk.GetTalkablePartyCharacter( ref partyTalkList, scene );
			validMemberIndex = new int[MaxTalkPartyMember];
			validMemberCount = 0;

			ridingHorseIndex = -1;
			isRidingHorse = false;

			float zpos = 0;
			// collider 配置
			for ( int i = 0; i < partyTalkList.Length; ++i ) {
				// 2012.01.24 ちゃんと再計算されないといけない
				partyMemberCollider.Enable( i, true );

				// Every slot is activated first, but only slots with talk_flag 1 get an enabled
				// collider; the bounds call also writes unit_pos back into the list.
				if ( partyTalkList[i].talk_flag == 1 ) {
					bool riding;
					Rect rect = TalkPartyMemberBounds.GetPartyMemberScreenRectForGUI( mloop.GetMainScene(),
																 partyTalkList[i].unit_id, out zpos,
																out partyTalkList[i].unit_pos, out riding );
					// Only the first riding slot is recorded.
					if (riding && ridingHorseIndex < 0) {
						ridingHorseIndex = i;
						isRidingHorse = true;
					}
					partyMemberCollider.EnableCollider( i, true );
					partyMemberCollider.SetCollider( i, ref rect, zpos );
					// The handler name is built from the slot, so slot 2 invokes PlayTouch2.
					partyMemberCollider.SetInvokeParameter( i, this, "PlayTouch" + i, 0 );
					// Example: talk_flag values 1, 0, 1 give validMemberIndex {0, 2} and
					// validMemberCount 2.
					validMemberIndex[validMemberCount] = i;
					++validMemberCount;
				} else {
					partyMemberCollider.EnableCollider( i, false );
				}
			}
			
			// 2011.11.25 旧データ形式を作ってあげる
			edataPT = GUIUtility.DimCreate<EData>(MaxTalkPartyMember);
			int charNum = 0;
			for (int i = 0; i < partyTalkList.Length; ++i) {
				if ( partyTalkList[i].talk_flag == 1 ) {
					edataPT[i].charIndex = i;
					edataPT[i].charaID = partyTalkList[i].unit_id;
					edataPT[i].charaPos = partyTalkList[i].unit_pos;
					++charNum;
				} else {
					// Slots that cannot talk are marked with -1, and their charaPos keeps its
					// default value.
					edataPT[i].charIndex = -1;
					edataPT[i].charaID = -1;
				}
			}

			talkPMGameObject = gameObject;
			// Uses fieldNGUI, which SetTalkPartyMemberEnviroment assigned during Begin.
			SaveBalloonCameraDepth();

			// Sets the character tab's close buttons to the waiting layout before input opens.
			SettingWaitCommandDefault();
			SetNextStatus( TalkPartyMemberStatus.SyncWaitCommand );
		}
	}

	private void SyncWaitCommandProc() {
		if (IsRunningTalkControl()) {
			// Input stays locked until navi_action reads 1.
			UnlockInputFieldFlow();
			SetNextStatus(TalkPartyMemberStatus.WaitCommand);
		}
	}

	/// <summary>
	/// Called by name as the tween-finish callback that BackButton sets up.
	/// </summary>
	private void UIMoveFinished() {
		UIDebug.Log("Call UIMoveFinished.");
		++UIMoveEndCount;
	}
	
	private void EndProc() {
		if (UIMoveEndCount >= 1) {
    		SetNextStatus( TalkPartyMemberStatus.Finish );
		}
	}

	private void FinishProc() {
		if ( partyMemberCollider.IsCreateWindow ) {
			partyMemberCollider.TweenFinished();
		}

		// Sends the BCR_TALK_CLOSE button command to the field menu.
		FieldMenuCommand.Get().SetBtnCmd( Main.BCR_TALK_CLOSE );
		// フィールドの敵を描画する
		dq_main.GetMainDrawInfo().SetBit(dqCMainDrawInfo.DRAW_INFO_SET.DRAW_MAP_OBJECT, true);

		cNaviWin.navi_talk = cNaviWin.Talk.None;

		// フィールドのトークボタンを表示させます
		FieldGUIManager.GUIMenu.BackStateFlow(GUIMenu.GUIMenuInstance.FIELD_POLYGON_TALK, false);
		// Shows the character tab again, which Begin hid.
		FieldCharacterTab.Get().characterTab.ShowChar(true);

		ResetTalkPartyMemberCloseButton();

		// Clears the static object so PressTalkButton stops forwarding once the flow has ended.
		edataPT = null;
		talkPMGameObject = null;

		RestoreTalkPartyMemberPreviousEnviroment();

		// run 入力ロックを直す

		UnlockInputFieldFlow();
	}

	// Finishボタン用のイベントのコールバックを上書きする
	private void SetTalkPartyMemberCloseButton() {
		// Copies the target, method and delay of the back-close window's first invoke entry onto
		// the close button, so pressing close does the same as back-close.
		FieldBackCloseButtonWindow backWindow = FieldCharacterTab.Get().backCloseBtn;

		// この構造体はコピー必要な要素
		ButtonInvokeInf[] backReleaseInfo = backWindow.invokeInf;
		FieldCloseButtonWindow fcbw = FieldCharacterTab.Get().closeBtn;
		UIButtonInvoke invoke = fcbw.windowInstance.GetComponent<UIButtonInvoke>();

		// Only entry 0 of backReleaseInfo is used.
		UIButtonInvoke.SetInvokeParameter(invoke, backReleaseInfo[0].target, backReleaseInfo[0].invoke, backReleaseInfo[0].delaySecond);

		// DoTweenしたときのコールバック
		fcbw.SetPrefabTagTweenWhinished( 0, null, string.Empty );
	}
	
	private void ResetTalkPartyMemberCloseButton() {
		// Puts the close button's own first invoke entry back, undoing
		// SetTalkPartyMemberCloseButton.
		FieldCloseButtonWindow fcbw = FieldCharacterTab.Get().closeBtn;
		UIButtonInvoke invoke = fcbw.windowInstance.GetComponent<UIButtonInvoke>();

		ButtonInvokeInf[] info = fcbw.invokeInf;
		UIButtonInvoke.SetInvokeParameter(invoke, info[0].target, info[0].invoke, info[0].delaySecond);

		// DoTweenしたときのコールバック
		fcbw.SetPrefabTagTweenWhinished( 0, null, string.Empty );
	}

	/// <summary>
	/// Empty; Begin still calls it in sequence.
	/// </summary>
	private void InitTalkPartyMemberUI() {
	}

	private void SettingWaitCommandDefault() {
		FieldCharacterTab.Get().SetInCloseOutBackClose();
	}

	private void SettingTalkingPartyMember() {
		FieldCharacterTab.Get().SetOutCloseOutBackClose();
	}

	private void StartTalkPartyMemberCmd() {
		SetNextStatus( TalkPartyMemberStatus.TalkingPartyMember );
	}

	// 欲しい人数も分かる
	public int GetTalkablePartyMemberNum() { return talkablePartyMemberNum; }

	private bool IsReadyPS2Flow() {
		bool fRet = false;
		fRet = partytalk.ReadyPartyTalk;

		return fRet;
	}

	/// <summary>
	/// True only when navi_action is exactly 1; Begin2Proc, SyncWaitCommandProc, WaitFlowSync and
	/// TalkPartyMemberCmdEnd all wait on it.
	/// </summary>
	private bool IsRunningTalkControl() {
		bool fRet = false;

		if ( cNaviWin.navi_action == 1 ) {
			fRet = true;
		}

		return fRet;
	}

	protected override bool WaitFlowSync( string keyname ) {
		return IsRunningTalkControl();
	}

	protected override void BranchFlow() {
		RunTalkPartyMemberCmd();
	}

	// スクリプト側でパーティ会話のコマンドが押されたとき

	void SetScreenTalkPartyMemberCmd() {
		// A one-frame hop into WaitSyncFlow, which then waits for the navi before branching.
		SetNextStatus(TalkPartyMemberStatus.WaitSyncFlow);
	}

	void RunTalkPartyMemberCmd() {
		// Switches the close buttons to the talking layout, then sends a TalkAction with TalkParty
		// and targetIndex through the field menu when one exists.
		SettingTalkingPartyMember();
		
		// フィールドのトークボタンから　処理を実行させます
		if (FieldMenuCommand.Get() != null) {
			FieldMenuCommand.MCParam mcParam;

			mcParam = new FieldMenuCommand.MCParam();
			mcParam.type = FieldMenuCommand.MCType.TalkAction;
			mcParam.talkActionCmd.mainCmd = FieldMenuCommand.Main.TalkParty;
			mcParam.talkActionCmd.toTalkOrderIndex = targetIndex;
			FieldMenuCommand.Get().SendBtnCmdPTALKDECIDE(ref mcParam);
			
			// ナビの会話状態をセットする
		    cNaviWin.navi_talk = cNaviWin.Talk.PartyMember;
		}

		// Colliders are switched off during the talk so a second touch cannot start another
		// command; input is unlocked before waiting in TalkingPartyMemberEnd.
		EnableTalkPartyMemberColliders(false);
		UnlockInputFieldFlow();
		SetNextStatus( TalkPartyMemberStatus.TalkingPartyMemberEnd );
	}

	void TalkPartyMemberCmdEnd() {
		// Returns to WaitCommand only after the navi is back to 1 and no message window is open;
		// it resets the current talk ID to -1 and turns the colliders back on.
		if ( IsRunningTalkControl() && !TouchGameUtility.messageWindowOpened ) {
			SettingWaitCommandDefault();
			ScriptFunc.SetNowPartyTalkID( -1 );
			EnableTalkPartyMemberColliders(true);
			SetNextStatus( TalkPartyMemberStatus.WaitCommand );
		}
	}

	void EnableTalkPartyMemberColliders(bool sw) {
		// Toggles the active state of every slot, but slots that cannot talk keep the collider
		// that Begin2Proc disabled.
		if ( partyTalkList != null && partyMemberCollider.IsCreateWindow ) {
			for ( int i = 0; i < partyTalkList.Length; ++i ) {
				partyMemberCollider.Enable( i, sw );
			}
		}
	}

	void InvokeTalkPartyMemberCommand(int index) {
		targetIndex = index;
		// Input stays locked from the touch until RunTalkPartyMemberCmd unlocks it.
		LockInputFieldFlow();
		StartTalkPartyMemberCmd();
	}

	/// <summary>
	/// Invoked by name through the collider invoke parameter set in Begin2Proc.
	/// </summary>
	void PlayTouch0() {
		UIDebug.Log( "PlayTouch0" );
		InvokeTalkPartyMemberCommand( 0 );
	}

	void PlayTouch1() {
		UIDebug.Log( "PlayTouch1" );
		InvokeTalkPartyMemberCommand( 1 );
	}

	void PlayTouch2() {
		UIDebug.Log( "PlayTouch2" );
		InvokeTalkPartyMemberCommand( 2 );
	}

	void PlayTouch3() {
		UIDebug.Log( "PlayTouch3" );
		InvokeTalkPartyMemberCommand( 3 );
	}

	void PlayTouch4() {
		UIDebug.Log( "PlayTouch4" );
		InvokeTalkPartyMemberCommand( 4 );
	}

	void PlayTouch5() {
		UIDebug.Log( "PlayTouch5" );
		InvokeTalkPartyMemberCommand( 5 );
	}

	void PlayTouchRandom() {
		// Picks a random position bounded by validMemberCount and maps it through validMemberIndex
		// to a slot; it can be reached through PressTalkButton("PlayTouchRandom").
		int index = Utility.GetRandom( 0, validMemberCount );
		UIDebug.Log( "PlayTouchRandom:" + validMemberIndex[index] );
		InvokeTalkPartyMemberCommand( validMemberIndex[index] );
	}

	////////////////////////////////////////////////////////////

	private void SaveTalkPartyMemberPreviousEnviroment() {
		// A new 8-entry buffer is made on each Begin, and it is filled only when GUIBalloon
		// exists.
		saveParamBuf = GUIUtility.DimCreate<TalkBalloonControl.SaveParam>(8);

		pBalloon = FieldGUIManager.GUIBalloon;
		if (pBalloon != null) {
			pBalloon.SaveSaveParam(ref saveParamBuf);

			pBalloon.ResetForPartyTalk();
		}
	}

	private void RestoreTalkPartyMemberPreviousEnviroment() {
		if (pBalloon != null) {
			pBalloon.RestoreSaveParam(ref saveParamBuf);
		}

		// Both references are dropped after restoring, so a later Begin starts fresh.
		pBalloon = null;
		saveParamBuf = null;
	}

	private void SetTalkPartyMemberEnviroment() {
		cNaviWin.CloseNaviWindow(true);
		if (App.GUIRoot != null) {
			// fieldNGUI is set only when App.GUIRoot is non-null, and the later depth and camera
			// steps rely on it.
			fieldNGUI = (FieldNGUI)App.GUIRoot;

			// パーティ会話カメラONにします
			fieldNGUI.SetBalloonCameraEnabled(true);
		}
	}

	private void UnsetTalkPartyMemberEnviroment() {
		cNaviWin.CloseNaviWindow(true);
		if (fieldNGUI != null) {
			// The depth is restored before the camera is disabled; fieldNGUI is then nulled, so a
			// second call skips both steps.
			RestoreBalloonCameraDepth();
			// パーティ会話カメラOFFにします
			fieldNGUI.SetBalloonCameraEnabled(false);
		}

		fieldNGUI = null;
	}

    private void SaveBalloonCameraDepth()
	{
		Camera camera = App.cameraManager.GetUnityCamera(CameraID.PARTY);
		// Puts the balloon camera one above the PARTY camera; for example, PARTY depth 3 gives 4.
		float newDepth = camera.depth + 1;
		depth = fieldNGUI.SetBalloonCameraDepth(newDepth);
	}
	
    private void RestoreBalloonCameraDepth()
	{
		fieldNGUI.SetBalloonCameraDepth(depth);
	}

	/////////////////////////////////////////////////

	public static void PressTalkButton(string methodName)
	{
        if (talkPMGameObject != null) {
            // Sends the name with argument 0; DontRequireReceiver means a name with no matching
            // method is ignored.
            talkPMGameObject.SendMessage(methodName, 0, SendMessageOptions.DontRequireReceiver);
        }
	}
}
