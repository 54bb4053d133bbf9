/*
 * Runs the church screen as a per-update state machine. UpdateStatus runs the handler of the
 * current status, clears the common button press and then calls ChangeNextStatus. Each activity
 * follows an Init, Command, Term pattern. For the top menu, pray and treat, the Command state
 * stores the controller's chosen destination in nextNextStatus, so the Term state can put its
 * windows away before moving on. Awake reads the priest type and the wipeout flag from the menu
 * call arguments and builds three controllers that share the windows, the tab's buttons and one
 * ColorChanger. Leaving the church, the after-wipeout messages and the return to title all lead to
 * Close, then Destroy, then Term.
 */
using nsChurch;

/// <summary>
/// It is the state flow for eChurchUIStatus and also receives the hardware back key and quit-dialog
/// queries through the two interfaces. Start pushes it as the UI input interface, and Term pops it
/// again.
/// </summary>
public class ChurchUI : StateFlowBaseTemplate<ChurchUI, nsChurch.eChurchUIStatus>, IControlPhysicalButton, IPhysicalBackButton
{
	// フェードのための定数
	public const float BLACK_FADE_START = 1.0f;	// 黒フェードイン開始
	/// <summary>
	/// InitToTitle fades brightness from BLACK_FADE_START down to BLACK_FADE_END.
	/// </summary>
	public const float BLACK_FADE_END = 0.0f;	// 黒フェードアウト開始
	/// <summary>
	/// This is the duration of both the brightness fade and the BGM fade-out, which start together
	/// in InitToTitle. The 0.025-per-update environment volume ramp in CommandToTitle runs
	/// separately from it.
	/// </summary>
	public const float BLACK_FADE_TIME = 1.5f;	// 黒フェードの時間
	
	/// <summary>
	/// The window references are used without null checks from the Load state on. Awake hands them
	/// to the controllers, so they must be set before Awake runs.
	/// </summary>
	public ChurchTopMenuWindow topMenuWindow;
	public ChurchTopExpWindow topExpWindow;
	public ChurchMoneyWindow moneyWindow;
	public ChurchTitleWindow titleWindow;
	public ChurchPrayWindow  prayWindow;
	public ChurchTreatWindow treatWindow;

	// private変数
	FieldCharacterTab	ctrlCharTab;					// キャラタブ部分制御クラス
	FieldCloseButtonWindow closeBtn;					// 閉じるボタン
	FieldBackCloseButtonWindow backCloseBtn;			// 戻る・閉じるボタン

	/// <summary>
	/// One instance is shared with the pray and treat controllers. BrightenScreenHideUI raises
	/// brightness through it, and InitReturnTitleMessage reverts it through MessageWindowUtility.
	/// </summary>
	ColorChanger colorChanger;

	/// <summary>
	/// There is one controller per activity. Each is driven by an Init call, a per-update call that
	/// returns the next status or None, and a Term call.
	/// </summary>
	nsChurch.ChurchCtrlTopMenu		ctrlTopMenu;
	nsChurch.ChurchCtrlPray			ctrlPray;
	nsChurch.ChurchCtrlTreat		ctrlTreat;

	/// <summary>
	/// Tracks whether this screen has the character tab open. It makes OpenCharTab and CloseCharTab
	/// do nothing when repeated, so the many CloseCharTab calls on exit paths end the tab only
	/// once.
	/// </summary>
	bool charTabFlg;
	/// <summary>
	/// The destination returned by the active controller in a Command state. It is held across the
	/// Term state, which applies it after teardown, and Command states only move on once it is not
	/// None.
	/// </summary>
	nsChurch.eChurchUIStatus nextNextStatus;

	int priestType;						// 神官種別（0～3）
	int msgPriestID;					// メッセージIDの神官専用分
	bool afterWipeout;					// 全滅後に開かれた

	public const int MSG_ID_CHAR_BASE = 60;	// メッセージID：デフォルト指定（全神官共通）
	const int MSG_ID_TITLE = 60605;		// メッセージID：タイトル文

	const int MSG_ID_BASE = 1000;		// メッセージID：基本値（全神官）
	const int MSG_ID_PRIEST_BASE = 100;	// メッセージID：神官専用基本値
	/// <summary>
	/// Sub-screen titles are consecutive from this value: +0 pray, +1 revive, +2 poison and +3
	/// curse, as the Init states open them.
	/// </summary>
	public const int MSG_ID_SUB_TITLE_BASE = 65000;	// メッセージID：サブタイトルメッセージ

	/// <summary>
	/// The environment volume passed to SetEnvBGMVol while fading to the title. It is 0 from Start
	/// and set to 1 in InitToTitle.
	/// </summary>
	float sceneEnvVol;
	/// <summary>
	/// The common back or close press, set by the UI buttons or the hardware back key. UpdateStatus
	/// sets it back to None after each state handler, so a press is visible to one handler run
	/// only.
	/// </summary>
	nsChurch.PressCmnBtn	pressCmnBtn;
	/// <summary>
	/// The setter lets code that holds this object set or clear the press outside the two button
	/// callbacks.
	/// </summary>
	public nsChurch.PressCmnBtn PressCmnBtn
	{
		get
		{
			return pressCmnBtn;
		}
		set
		{
			pressCmnBtn = value;
		}
	}

	/// <summary>
	/// Reads the menu call arguments and builds everything the states need. It runs before Start
	/// sets the first status.
	/// </summary>
	void Awake()
	{
		InitInstance(this);

		// Uses the shared character tab's own close and back buttons instead of buttons owned by
		// this screen.
		ctrlCharTab = StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get();
		closeBtn = ctrlCharTab.closeBtn;
		backCloseBtn = ctrlCharTab.backCloseBtn;
		
		colorChanger	= new ColorChanger();

		// init arg
		priestType = dq_menu.DQCmdArg.initvol[0];
		// Any value outside 0..3 falls back to 1, so msgPriestID always stays in the range
		// 1000..1300.
		if( priestType < 0 || 3 < priestType ){
			priestType = 1;
		}
		// Picks the priest's own block of message IDs. Example: priestType 2 gives 1000 + 2 * 100
		// = 1200. Later lines add a fixed offset to this base, such as +1 or +4 for the greeting,
		// +3 for leaving, +5 and +6 for reload, +29 for exit and +81 for the title prompt.
		msgPriestID = MSG_ID_BASE + priestType * MSG_ID_PRIEST_BASE;
		// The second value 1: opened after a wipeout (the map's program for it), the priest's after-wipeout lines instead
		// of his greeting and menu; taken once, as _GOTO_MENU writes only the values it is given.
		afterWipeout = dq_menu.DQCmdArg.initvol[1] == 1;
		dq_menu.DQCmdArg.initvol[1] = 0;

		// create controller
		ctrlTopMenu = new nsChurch.ChurchCtrlTopMenu( this, topMenuWindow, closeBtn );
		// The pray and treat controllers also receive priestType, msgPriestID and the shared
		// colorChanger. The top menu controller gets only its window and the close button.
		ctrlPray	= new nsChurch.ChurchCtrlPray( this, prayWindow, titleWindow, backCloseBtn, priestType, msgPriestID, colorChanger );
		// A single treat controller serves revive, poison and curse. Each treatment's Init state
		// passes the kind to ctrlTreat.Init.
		ctrlTreat	= new nsChurch.ChurchCtrlTreat( this, treatWindow, topExpWindow, titleWindow, moneyWindow, backCloseBtn,
												   priestType, msgPriestID, colorChanger );
	}

	/// <summary>
	/// Sets up the talk message cache for the church. TalkMsgManager.Exit in the Close state is its
	/// counterpart.
	/// </summary>
	void Start()
	{
		// 会話用メッセージのキャッシュデータを初期化
		TalkMsgManager.Init( TalkMsgManager.PlaceID.Church );

		// The state machine starts at Init, and the update loop is enabled here rather than in
		// Awake.
		currentStatus		= nsChurch.eChurchUIStatus.Init;
		// The volume is only used by the fade-to-title states.
		sceneEnvVol			= 0.0f;
		updateStatus		= true;

		// ＵＩ入力を切り替える設定
		UICamera.PushInterface( this );
	}

	/// <summary>
	/// Each call runs only the handler of the current status. A status with no case, such as None,
	/// does nothing apart from the clear and the ChangeNextStatus call that follow.
	/// </summary>
	protected override void UpdateStatus()
	{
		// ステータス毎の処理
		switch( currentStatus )
		{
			// 共通ステータス
			case nsChurch.eChurchUIStatus.Init					: ChurchUIStatusInit(); break;
			// Setup runs Init, Load and Create, then goes to InitPreMessage, or to
			// InitRetLoadMessage after a wipeout.
			case nsChurch.eChurchUIStatus.Load					: ChurchUIStatusLoad(); break;
			case nsChurch.eChurchUIStatus.Create				: ChurchUIStatusCreate(); break;
			// The greeting message is followed by the top menu.
			case nsChurch.eChurchUIStatus.InitPreMessage		: ChurchUIStatusInitPreMessage(); break;
			case nsChurch.eChurchUIStatus.CommandPreMessage		: ChurchUIStatusCommandPreMessage(); break;
			case nsChurch.eChurchUIStatus.TermPreMessage		: ChurchUIStatusTermPreMessage(); break;
			case nsChurch.eChurchUIStatus.InitTopMenu			: ChurchUIStatusInitTopMenu(); break;
			case nsChurch.eChurchUIStatus.CommandTopMenu		: ChurchUIStatusCommandTopMenu(); break;
			case nsChurch.eChurchUIStatus.TermTopMenu			: ChurchUIStatusTermTopMenu(); break;

			// 祈りステータス
			case nsChurch.eChurchUIStatus.InitPray				: ChurchUIStatusInitPray(); break;
			case nsChurch.eChurchUIStatus.CommandPray			: ChurchUIStatusCommandPray(); break;
			case nsChurch.eChurchUIStatus.TermPray				: ChurchUIStatusTermPray(); break;

			// 死人治療ステータス
			case nsChurch.eChurchUIStatus.InitTreatDeath		: ChurchUIStatusInitTreatDeath(); break;
			case nsChurch.eChurchUIStatus.CommandTreatDeath		: ChurchUIStatusCommandTreatDeath(); break;
			case nsChurch.eChurchUIStatus.TermTreatDeath		: ChurchUIStatusTermTreatDeath(); break;
			
			// 毒患治療ステータス
			case nsChurch.eChurchUIStatus.InitTreatPoison		: ChurchUIStatusInitTreatPoison(); break;
			case nsChurch.eChurchUIStatus.CommandTreatPoison	: ChurchUIStatusCommandTreatPoison(); break;
			case nsChurch.eChurchUIStatus.TermTreatPoison		: ChurchUIStatusTermTreatPoison(); break;
			
			// 呪い治療ステータス
			case nsChurch.eChurchUIStatus.InitTreatCurse		: ChurchUIStatusInitTreatCurse(); break;
			case nsChurch.eChurchUIStatus.CommandTreatCurse		: ChurchUIStatusCommandTreatCurse(); break;
			case nsChurch.eChurchUIStatus.TermTreatCurse		: ChurchUIStatusTermTreatCurse(); break;

			// 再読込のステータス
			case nsChurch.eChurchUIStatus.InitRetLoadMessage	: ChurchUIStatusInitRetLoadMessage(); break;
			// The after-wipeout path shows the +5 line, then the +6 line, then goes to Close.
			case nsChurch.eChurchUIStatus.CommandRetLoadMessage	: ChurchUIStatusCommandRetLoadMessage(); break;
			case nsChurch.eChurchUIStatus.TermRetLoadMessage	: ChurchUIStatusTermRetLoadMessage(); break;
			
			// 消滅のステータス
			case nsChurch.eChurchUIStatus.InitRetAnnihilationMessage	: ChurchUIStatusInitRetAnnihilationMessage(); break;
			case nsChurch.eChurchUIStatus.CommandRetAnnihilationMessage	: ChurchUIStatusCommandRetAnnihilationMessage(); break;
			case nsChurch.eChurchUIStatus.TermRetAnnihilationMessage	: ChurchUIStatusTermRetAnnihilationMessage(); break;

			// 教会を出るステータス
			case nsChurch.eChurchUIStatus.InitLeaveChurchMessage	: ChurchUIStatusInitLeaveChurchMessage(); break;
			case nsChurch.eChurchUIStatus.CommandLeaveChurchMessage	: ChurchUIStatusCommandLeaveChurchMessage(); break;
			case nsChurch.eChurchUIStatus.TermLeaveChurchMessage	: ChurchUIStatusTermLeaveChurchMessage(); break;
			
			// Teardown runs Close, then Destroy once the window animations stop, then Term.
			case nsChurch.eChurchUIStatus.Close					: ChurchUIStatusClose(); break;
			case nsChurch.eChurchUIStatus.Destroy				: ChurchUIStatusDestroy(); break;
			case nsChurch.eChurchUIStatus.Term					: ChurchUIStatusTerm(); break;

			// The exit path shows the +29 line, fades to black while requesting the title, deletes
			// the auto-save slot, then shows the +81 message box and a scene fade before Close.
			case nsChurch.eChurchUIStatus.InitExitMessage		: ChurchUIStatusInitExitMessage(); break;
			case nsChurch.eChurchUIStatus.CommandExitMessage	: ChurchUIStatusCommandExitMessage(); break;
			case nsChurch.eChurchUIStatus.TermExitMessage		: ChurchUIStatusTermExitMessage(); break;

			case nsChurch.eChurchUIStatus.InitToTitle			: ChurchUIStatusInitToTitle(); break;
			case nsChurch.eChurchUIStatus.CommandToTitle		: ChurchUIStatusCommandToTitle(); break;
			case nsChurch.eChurchUIStatus.TermToTitle			: ChurchUIStatusTermToTitle(); break;
			
			case nsChurch.eChurchUIStatus.InitReturnTitleMessage		: ChurchUIStatusInitReturnTitleMessage(); break;
			case nsChurch.eChurchUIStatus.CommandReturnTitleMessage		: ChurchUIStatusCommandReturnTitleMessage(); break;
			case nsChurch.eChurchUIStatus.TermReturnTitleMessage		: ChurchUIStatusTermReturnTitleMessage(); break;
		}
		
		// ボタン押下定義を初期化
		pressCmnBtn = nsChurch.PressCmnBtn.None;

		// ユーザーからの入力によるステータス遷移をチェック
		ChangeNextStatus();
	}

	/// <summary>
	/// Hides all field GUI. Term restores this same request, so the two calls must stay paired.
	/// </summary>
	void ChurchUIStatusInit()
	{
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);

		// カメラ取得
		var currentCamera = App.cameraManager.GetActiveUnityCamera();

		// マスクオブジェクトを無効化
		App.captureNGUI.Enable( currentCamera, false );

		SetNextStatus( nsChurch.eChurchUIStatus.Load );
	}

	/// <summary>
	/// Starts the prefab loads for all six windows and both buttons, then moves on at once. Create
	/// waits for the loads to finish.
	/// </summary>
	void ChurchUIStatusLoad()
	{
		//-----------------------------------------------------------
		// Prefabの遅延ロード
		//-----------------------------------------------------------
		topMenuWindow.Load();
		topExpWindow.Load();
		moneyWindow.Load();
		titleWindow.Load();
		prayWindow.Load();
		treatWindow.Load();
		
		backCloseBtn.Load();
		closeBtn.Load();

		SetNextStatus( nsChurch.eChurchUIStatus.Create );
	}

	/// <summary>
	/// Returns early on each update until every prefab has loaded, so this state repeats until
	/// then. Only after that are the windows created and the button callbacks bound.
	/// </summary>
	void ChurchUIStatusCreate()
	{
		//-----------------------------------------------------------
		// 表示物のPrefabデータを準備できるまで待つ
		//-----------------------------------------------------------
		if( !topMenuWindow.IsLoaded ){ return; }
		if( !topExpWindow.IsLoaded ){ return; }
		if( !moneyWindow.IsLoaded ){ return; }
		if( !titleWindow.IsLoaded ){ return; }
		if( !prayWindow.IsLoaded ){ return; }
		if( !treatWindow.IsLoaded ){ return; }

		if( !closeBtn.IsLoaded ){ return; }
		if( !backCloseBtn.IsLoaded ){ return; }


		// 作る
		topMenuWindow.CreateStart();
		topExpWindow.CreateStart();
		moneyWindow.CreateStart();
		titleWindow.CreateStart();
		prayWindow.CreateStart();
		treatWindow.CreateStart();
		
		closeBtn.CreateStart();
		backCloseBtn.CreateStart();

		// 作り終わるまで待つ
		while( !topMenuWindow.IsCreateWindow ){ }
		while( !topExpWindow.IsCreateWindow ){ }
		while( !moneyWindow.IsCreateWindow ){ }
		while( !titleWindow.IsCreateWindow ){ }
		while( !prayWindow.IsCreateWindow ){ }
		while( !treatWindow.IsCreateWindow ){ }
		
		while( !closeBtn.IsCreateWindow ){ }
		while( !backCloseBtn.IsCreateWindow ){ }

		// ボタンイベントをセットする
		UIButtonInvoke.SetInvokeParameter( backCloseBtn.windowPrefabTag.setInvokeList[0], this, "PressBackBtn", 0.0f );
		// Index 0 of the back-close button's invoke list goes to PressBackBtn and index 1 to
		// PressCloseBtn, and the close button's index 0 also closes. The methods are named by
		// string, so renaming them breaks the binding.
		UIButtonInvoke.SetInvokeParameter( backCloseBtn.windowPrefabTag.setInvokeList[1], this, "PressCloseBtn", 0.0f );
		UIButtonInvoke.SetInvokeParameter( closeBtn.windowPrefabTag.setInvokeList[0], this, "PressCloseBtn", 0.0f );

		// With afterWipeout set, the greeting and top menu are skipped and the screen goes
		// straight to the reload message chain, which ends in Close.
		SetNextStatus( afterWipeout ? nsChurch.eChurchUIStatus.InitRetLoadMessage : nsChurch.eChurchUIStatus.InitPreMessage );
	}

	void ChurchUIStatusInitPreMessage()
	{
		// 初期会話を神官時間帯で選択する
		bool isDay = mloop.GetMainScene().GetNowTimeBand() == 0;
		// Offset 1 is the day greeting and offset 4 is the night greeting. Only time band 0 counts
		// as day; every other band uses the night line.
		int dateNo = isDay ? 1 : 4;
		// These are the same open settings used by every message in this class: click to advance,
		// upper position, no end ID, and any older window closed first.
		const MessageWindow.Style style				= MessageWindow.Style.MessageClick;
		const MessageWindow.Position position		= MessageWindow.Position.Upper;
		const bool isSpecifyEndMessageID			= false;
		const bool closeOldWindow					= true;

		// Example: priest type 2 in a non-zero time band opens message 1200 + 4 = 1204.
		MessageWindowUtility.Open(
			msgPriestID + dateNo,
			style,
			position,
			isSpecifyEndMessageID,
			closeOldWindow
		);
		
		SetNextStatus( nsChurch.eChurchUIStatus.CommandPreMessage );
	}

	/// <summary>
	/// Polls on every update. Any result other than Window keeps the screen in this state.
	/// </summary>
	void ChurchUIStatusCommandPreMessage()
	{
		// 会話待ち
		var inputResult = MessageWindowUtility.GetInputResult();
		if( inputResult == MessageWindowUtility.InputResult.Window ){

			SetNextStatus( nsChurch.eChurchUIStatus.TermPreMessage );
		}
	}

	/// <summary>
	/// No teardown is done here. The flow goes straight to the top menu.
	/// </summary>
	void ChurchUIStatusTermPreMessage()
	{
		SetNextStatus( nsChurch.eChurchUIStatus.InitTopMenu );
	}

	/// <summary>
	/// Opens the top-level windows and closes the pray and treat windows, so it works whichever
	/// state it is entered from. Only the close button is shown here, and the back-close button is
	/// hidden.
	/// </summary>
	void ChurchUIStatusInitTopMenu()
	{
		// OpenCharTab does nothing if the tab is already open, so entering this state again does
		// not begin the tab twice.
		OpenCharTab();
		topMenuWindow.Open();
		topExpWindow.Open();
		moneyWindow.Open();
		titleWindow.Open(MSG_ID_TITLE);
		// Closes the pray window using mode 3, the same argument every other Close call on the
		// pray window passes.
		prayWindow.Close( 3 );
		treatWindow.Close();

		closeBtn.MoveWindow( true );
		backCloseBtn.MoveWindow( false );

		// 勇者情報書き換え
		topExpWindow.SetTextMessage();
		// The hero info is refreshed on every entry to the top menu, not only once at creation.
		topExpWindow.SetFontColor();

		// InitCommand must run before the first UpdateCommand call in CommandTopMenu.
		ctrlTopMenu.InitCommand();

		SetNextStatus( nsChurch.eChurchUIStatus.CommandTopMenu );
	}

	void ChurchUIStatusCommandTopMenu()
	{
		// The top menu reports the state it wants next. That target is stored here, the Term state
		// runs first, and only then does the flow move to the stored state.
		nextNextStatus = ctrlTopMenu.UpdateCommand();

		if( nextNextStatus != nsChurch.eChurchUIStatus.None ){

			SetNextStatus( nsChurch.eChurchUIStatus.TermTopMenu );
		}
	}

	void ChurchUIStatusTermTopMenu()
	{
		// Hides only the close button and the menu window. The hero info, money and title windows
		// stay open, and later states close them as they need.
		closeBtn.MoveWindow( false );
		topMenuWindow.Close();

		// TermCommand runs before SetNextStatus, so the controller is finished before the next
		// activity's Init state.
		ctrlTopMenu.TermCommand();

		// Goes to the destination chosen by the controller during the Command state, after the top
		// menu has been torn down.
		SetNextStatus( nextNextStatus );
	}

	/// <summary>
	/// Closes every window, both buttons, the character tab and the message window without waiting
	/// for animations. The Destroy state does the waiting.
	/// </summary>
	void ChurchUIStatusClose()
	{
		backCloseBtn.MoveWindow( false );
		closeBtn.MoveWindow( false );

		treatWindow.Close();
		prayWindow.Close( 3 );
		titleWindow.Close();
		moneyWindow.Close();
		topExpWindow.Close();
		topMenuWindow.Close();

		CloseCharTab();

		// Exits the talk message cache that Start set up.
		MessageWindowUtility.Close( true );
		TalkMsgManager.Exit();

		SetNextStatus( nsChurch.eChurchUIStatus.Destroy );
	}

	/// <summary>
	/// Returns early while any of the five checked windows is still moving, so this state repeats
	/// across updates until their close animations end.
	/// </summary>
	void ChurchUIStatusDestroy()
	{
		// アニメーション再生が終わるまで待ってから
		// ウィンドウ破棄
		if( prayWindow.IsMove){ return; }
		if( titleWindow.IsMove){ return; }
		if( moneyWindow.IsMove){ return; }
		if( topExpWindow.IsMove){ return; }
		if( topMenuWindow.IsMove){ return; }
		
		// The tab's buttons only get TweenFinished rather than Destroy. Only this screen's windows
		// are destroyed.
		backCloseBtn.TweenFinished();
		closeBtn.TweenFinished();
		prayWindow.Destroy();
		titleWindow.Destroy();
		moneyWindow.Destroy();
		topExpWindow.Destroy();
		topMenuWindow.Destroy();
		
		// 破棄終了まで待つ
		while( backCloseBtn.IsCreateWindow ){ }
		while( closeBtn.IsCreateWindow ){ }
		while( prayWindow.IsCreateWindow ){ }
		while( titleWindow.IsCreateWindow ){ }
		while( moneyWindow.IsCreateWindow ){ }
		while( topExpWindow.IsCreateWindow ){ }
		while( topMenuWindow.IsCreateWindow ){ }

		SetNextStatus( nsChurch.eChurchUIStatus.Term );
	}

	/// <summary>
	/// Undoes what Init and Start set up, then destroys this object.
	/// </summary>
	void ChurchUIStatusTerm()
	{
		// Restores the field GUI that was hidden in Init, but leaves the talk UI hidden.
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		FieldGUIManager.Get().HideRequest( FieldGUIManager.HideRequestPatturn.Talk );

		// マスクオブジェクトを有効化
		App.captureNGUI.Disable();

		// ＵＩ入力をもとに戻す
		UICamera.PopInterface( this );

		// Destroying this object is the final step, and no state follows it.
		NGUITools.Destroy( gameObject );
	}
	
	
	//---------------------------------------------------------
	// 祈り
	//---------------------------------------------------------
	void ChurchUIStatusInitPray()
	{
		// Pray hides the hero info, the top menu, the character tab and the back-close button. The
		// treat screens instead keep the hero info and show the back-close button.
		prayWindow.Close( 3 );
		titleWindow.Open( MSG_ID_SUB_TITLE_BASE );
		backCloseBtn.MoveWindow( false );
		topExpWindow.Close();
		topMenuWindow.Close();
		CloseCharTab();

		// Sets up the controller after the windows are arranged. Its Update is then driven from
		// CommandPray.
		ctrlPray.Init();
		
		SetNextStatus( nsChurch.eChurchUIStatus.CommandPray );
	}
	
	void ChurchUIStatusCommandPray()
	{
		// Same hand-off as the top menu: a non-None result is kept in nextNextStatus and reached
		// through TermPray.
		nextNextStatus = ctrlPray.Update();

		if( nextNextStatus != nsChurch.eChurchUIStatus.None ){

			SetNextStatus( nsChurch.eChurchUIStatus.TermPray );
		}
	}
	
	void ChurchUIStatusTermPray()
	{
		backCloseBtn.MoveWindow( false );
		prayWindow.Close( 3 );
		// The window and button go first, then the controller's Term, then the stored destination.
		ctrlPray.Term();

		SetNextStatus( nextNextStatus );
	}


	//---------------------------------------------------------
	// 死人治療
	//---------------------------------------------------------
	void ChurchUIStatusInitTreatDeath()
	{
		titleWindow.Open( MSG_ID_SUB_TITLE_BASE + 1 );
		// Unlike pray, the back-close button is shown, and the hero info and money windows stay on
		// from the top menu.
		backCloseBtn.MoveWindow( true );
		CloseCharTab();

		ctrlTreat.Init( nsChurch.ChurchCtrlTreat.eTreatKind.Death );
		
		SetNextStatus( nsChurch.eChurchUIStatus.CommandTreatDeath );
	}
	
	void ChurchUIStatusCommandTreatDeath()
	{
		nextNextStatus = ctrlTreat.Update();

		// In this state the hardware back key sets PressCmnBtn to Back.
		if( nextNextStatus != nsChurch.eChurchUIStatus.None ){

			SetNextStatus( nsChurch.eChurchUIStatus.TermTreatDeath );
		}
	}
	
	void ChurchUIStatusTermTreatDeath()
	{
		backCloseBtn.MoveWindow( false );
		treatWindow.Close();
		ctrlTreat.Term();

		SetNextStatus( nextNextStatus );
	}


	//---------------------------------------------------------
	// 毒患治療
	//---------------------------------------------------------
	void ChurchUIStatusInitTreatPoison()
	{
		// Poison shares the death flow's windows and controller. Only the title id (+2) and the
		// treat kind differ.
		titleWindow.Open( MSG_ID_SUB_TITLE_BASE + 2 );
		backCloseBtn.MoveWindow( true );
		CloseCharTab();

		ctrlTreat.Init( nsChurch.ChurchCtrlTreat.eTreatKind.Poison );
		
		SetNextStatus( nsChurch.eChurchUIStatus.CommandTreatPoison );
	}
	
	void ChurchUIStatusCommandTreatPoison()
	{
		nextNextStatus = ctrlTreat.Update();

		if( nextNextStatus != nsChurch.eChurchUIStatus.None ){

			SetNextStatus( nsChurch.eChurchUIStatus.TermTreatPoison );
		}
	}
	
	void ChurchUIStatusTermTreatPoison()
	{
		backCloseBtn.MoveWindow( false );
		treatWindow.Close();
		ctrlTreat.Term();

		SetNextStatus( nextNextStatus );
	}


	//---------------------------------------------------------
	// 呪い治療
	//---------------------------------------------------------
	void ChurchUIStatusInitTreatCurse()
	{
		// Uses title id +3 and the Curse kind; otherwise these states match the death and poison
		// ones.
		titleWindow.Open( MSG_ID_SUB_TITLE_BASE + 3 );
		backCloseBtn.MoveWindow( true );
		CloseCharTab();

		ctrlTreat.Init( nsChurch.ChurchCtrlTreat.eTreatKind.Curse );
		
		SetNextStatus( nsChurch.eChurchUIStatus.CommandTreatCurse );
	}
	
	void ChurchUIStatusCommandTreatCurse()
	{
		nextNextStatus = ctrlTreat.Update();

		if( nextNextStatus != nsChurch.eChurchUIStatus.None ){

			SetNextStatus( nsChurch.eChurchUIStatus.TermTreatCurse );
		}
	}
	
	void ChurchUIStatusTermTreatCurse()
	{
		backCloseBtn.MoveWindow( false );
		treatWindow.Close();
		ctrlTreat.Term();

		SetNextStatus( nextNextStatus );
	}


	//---------------------------------------------------------
	// 再読込
	//---------------------------------------------------------
	void ChurchUIStatusInitRetLoadMessage()
	{
		// This is entered right after Create when afterWipeout is set. No top menu, character tab
		// or other window is opened on this path.
		const MessageWindow.Style style				= MessageWindow.Style.MessageClick;
		const MessageWindow.Position position		= MessageWindow.Position.Upper;
		const bool isSpecifyEndMessageID			= false;
		const bool closeOldWindow					= true;

		// Example: priest type 1, which is also the fallback for out-of-range types, opens 1100 +
		// 5 = 1105.
		MessageWindowUtility.Open(
			msgPriestID + 5,
			style,
			position,
			isSpecifyEndMessageID,
			closeOldWindow
		);
		
		SetNextStatus( nsChurch.eChurchUIStatus.CommandRetLoadMessage );
	}
	
	void ChurchUIStatusCommandRetLoadMessage()
	{
		var inputResult = MessageWindowUtility.GetInputResult();
		if( inputResult == MessageWindowUtility.InputResult.Window ){

			SetNextStatus( nsChurch.eChurchUIStatus.TermRetLoadMessage );
		}
	}
	
	void ChurchUIStatusTermRetLoadMessage()
	{
		{
			// Advances only when the input result is Window on a later update. Until then it stays
			// in this state.
			var inputResult = MessageWindowUtility.GetInputResult();
			if( inputResult == MessageWindowUtility.InputResult.Window ){

				SetNextStatus( nsChurch.eChurchUIStatus.InitRetAnnihilationMessage );

				return;
			}
		}
	}

	void ChurchUIStatusInitRetAnnihilationMessage()
	{
		// Same settings, with offset +6. For example, priest type 3 opens 1306.
		const MessageWindow.Style style			= MessageWindow.Style.MessageClick;
		const MessageWindow.Position position	= MessageWindow.Position.Upper;
		const bool isSpecifyEndMessageID		= false;
		const bool closeOldWindow				= true;

		// ダメだったメッセージ表示
		MessageWindowUtility.Open(
			msgPriestID + 6,
			style,
			position,
			isSpecifyEndMessageID,
			closeOldWindow
		);
		
		SetNextStatus( nsChurch.eChurchUIStatus.CommandRetAnnihilationMessage );
	}
	
	void ChurchUIStatusCommandRetAnnihilationMessage()
	{
		var inputResult = MessageWindowUtility.GetInputResult();
		if( inputResult == MessageWindowUtility.InputResult.Window ){

			SetNextStatus( nsChurch.eChurchUIStatus.TermRetAnnihilationMessage );
		}
	}
	
	void ChurchUIStatusTermRetAnnihilationMessage()
	{
		// Goes straight to Close without BrightenScreenHideUI. Close shuts every window anyway.
		SetNextStatus( nsChurch.eChurchUIStatus.Close );
	}


	//---------------------------------------------------------
	// 教会を出る
	//---------------------------------------------------------
	void ChurchUIStatusInitLeaveChurchMessage()
	{
		// 画面を明るくする
		BrightenScreenHideUI();

		// Brightening runs before the +3 line opens. It also closes the menu windows and the
		// character tab, leaving only the message.
		const MessageWindow.Style style			= MessageWindow.Style.MessageClick;
		const MessageWindow.Position position	= MessageWindow.Position.Upper;
		const bool isSpecifyEndMessageID		= false;
		const bool closeOldWindow				= true;

		// Example: priest type 0 opens 1003.
		MessageWindowUtility.Open(
			msgPriestID + 3,
			style,
			position,
			isSpecifyEndMessageID,
			closeOldWindow
		);
		
		SetNextStatus( nsChurch.eChurchUIStatus.CommandLeaveChurchMessage );
	}
	
	void ChurchUIStatusCommandLeaveChurchMessage()
	{
		var inputResult = MessageWindowUtility.GetInputResult();
		if( inputResult == MessageWindowUtility.InputResult.Window ){

			SetNextStatus( nsChurch.eChurchUIStatus.TermLeaveChurchMessage );
		}
	}
	
	void ChurchUIStatusTermLeaveChurchMessage()
	{
		// Close also ends the character tab if it is still open.
		SetNextStatus( nsChurch.eChurchUIStatus.Close );
	}


	//---------------------------------------------------------
	// メニューを閉じるときメッセージ表示
	//---------------------------------------------------------
	void ChurchUIStatusInitExitMessage()
	{
		// Unlike leaving, the +29 line opens first and brightening follows, both in the same
		// update.
		const MessageWindow.Style style			= MessageWindow.Style.MessageClick;
		const MessageWindow.Position position	= MessageWindow.Position.Upper;
		const bool isSpecifyEndMessageID		= false;
		const bool closeOldWindow				= true;

		// Example: priest type 2 opens 1229.
		MessageWindowUtility.Open(
			msgPriestID + 29,
			style,
			position,
			isSpecifyEndMessageID,
			closeOldWindow
		);
		
		BrightenScreenHideUI();
		SetNextStatus( nsChurch.eChurchUIStatus.CommandExitMessage );
	}
	
	void ChurchUIStatusCommandExitMessage()
	{
		var inputResult = MessageWindowUtility.GetInputResult();
		if( inputResult == MessageWindowUtility.InputResult.Window ){

			SetNextStatus( nsChurch.eChurchUIStatus.TermExitMessage );
		}
	}
	
	void ChurchUIStatusTermExitMessage()
	{
		// The fade to the title begins on the next status without any further wait.
		SetNextStatus( nsChurch.eChurchUIStatus.InitToTitle );
	}


	//---------------------------------------------------------
	// タイトルに戻る前のフェードアウト
	//---------------------------------------------------------
	void ChurchUIStatusInitToTitle()
	{
		// Starts at full volume and drops by 0.025 on each update, so it reaches 0 after 40
		// updates. The clamp below keeps it from going negative.
		sceneEnvVol = 1.0f;

		// CommandToTitle calls FadeBrightness.Update on every update and waits on IsFading.
		FadeBrightness.Start(
			BLACK_FADE_START,
			BLACK_FADE_END,
			BLACK_FADE_TIME,
			isSpecification:false
		);
		
		// フェードアウト開始に合わせてBGMを落とす
		snd_strm.VolFadeOut(
			mloop.GetMainScene(),
			BLACK_FADE_TIME
		);

		SetNextStatus( nsChurch.eChurchUIStatus.CommandToTitle );
	}
	
	void ChurchUIStatusCommandToTitle()
	{
		// フェードアウト
		FadeBrightness.Update();

		// BGM・SEの音量を下げていく
		sceneEnvVol -= 0.025f;
		if( sceneEnvVol < 0.0f ){

			sceneEnvVol = 0.0f;
		}

		// The volume is applied on every update, including the updates after it has reached 0.
		mloop.GetMainScene().SetEnvBGMVol( sceneEnvVol );

		// フェードアウトが終わったらタイトルへ
		if( !FadeBrightness.IsFading() ){

			// This runs once, when the brightness fade has finished. The auto-save slot is deleted
			// in the next state.
			SaveCommonProcess.ReturnTitleScene();	// タイトルシーンへ

			SetNextStatus( nsChurch.eChurchUIStatus.TermToTitle );
		}
	}
	
	void ChurchUIStatusTermToTitle()
	{
		// Deletes the auto-save slot after the return to the title has been requested.
		SaveDataAccessor.ForNormal.delete( eSaveCommonProcess.AutoSlot );
		// The flow continues to the final message even though the title scene has already been
		// requested.
		SetNextStatus( nsChurch.eChurchUIStatus.InitReturnTitleMessage );
	}


	//---------------------------------------------------------
	// タイトルに戻るときのメッセージ表示
	//---------------------------------------------------------
	void ChurchUIStatusInitReturnTitleMessage()
	{
		// 画面を明るくする
		MessageWindowUtility.Revert( colorChanger );

		// Reverts the brightness that BrightenScreenHideUI set through the shared colorChanger.
		SetNextStatus( nsChurch.eChurchUIStatus.CommandReturnTitleMessage );
	}
	
	/// <summary>
	/// MessageBox is called on every update of this state until it returns true. Example: priest
	/// type 0 shows 1000 + 81 = 1081.
	/// </summary>
	void ChurchUIStatusCommandReturnTitleMessage()
	{
		// Waits until the message box reports that it is done, and only then starts the scene
		// fade.
		if( MessageWindowUtility.MessageBox( msgPriestID + 81 , false, end_style:MessageWindow.Style.None ) )
		{
			// ■シーンフェードを開始
			mloop.GetMainScene().FadeOut( 0 );

			SetNextStatus( nsChurch.eChurchUIStatus.TermReturnTitleMessage );
		}
	}
	
	void ChurchUIStatusTermReturnTitleMessage()
	{
		// Undoes the black fade before the windows close.
		FadeBrightness.Revert();
		// Close then shuts all windows, ends the character tab and leads to Term, which destroys
		// this screen.
		SetNextStatus( nsChurch.eChurchUIStatus.Close );
	}

	/**
	キャラタブを開く
	@return キャラタブを開くフラグを変化させたらtrue
	*/
	bool OpenCharTab()
	{
		if( charTabFlg == false ){

			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().BeginNoBtn();
			charTabFlg = true;
			return true;
		}

		return false;
	}

	/**
	キャラタブを閉じる
	@return キャラタブを閉じるフラグを変化させたらtrue
	*/
	bool CloseCharTab()
	{
		if( charTabFlg == true ){

			// End runs before CallQuit. Clearing the flag lets a later OpenCharTab, such as on a
			// return to the top menu, begin the tab again.
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().End();
			StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().CallQuit();
			charTabFlg = false;
			return true;
		}

		return false;
	}

	/**
	画面を明るくしてメニューを閉じる
	*/
	void BrightenScreenHideUI()
	{
		// 画面を背景文が読める明るさにする
		colorChanger.ChangeBrightnessAutoSearch( 1.0f, false );
		
		// Closes the pray, title, money, top menu and hero info windows and the back-close button.
		// The treat window and the close button are left as they are.
		prayWindow.Close( 3 );
		titleWindow.Close();
		backCloseBtn.MoveWindow( false );
		moneyWindow.Close();
		topMenuWindow.Close();
		topExpWindow.Close();

		CloseCharTab();
	}

	/// <summary>
	/// Create binds this by name to the back-close button's first entry, and the hardware back key
	/// calls it in the sub-screen Command states. The press is cleared after the next state handler
	/// runs.
	/// </summary>
	public void PressBackBtn()
	{
		pressCmnBtn = nsChurch.PressCmnBtn.Back;
	}

	/// <summary>
	/// This is bound to the back-close button's second entry and to the close button's only entry.
	/// The hardware back key also calls it on the top menu.
	/// </summary>
	public void PressCloseBtn()
	{
		pressCmnBtn = nsChurch.PressCmnBtn.Close;
	}
	
	/// <summary>
	/// Maps the hardware back button by state. On the top menu it acts as Close, and on the
	/// sub-screens it acts as Back. In every other state it is ignored, which includes message and
	/// fade states.
	/// </summary>
	virtual public void OnClickPhysicalBackButton()
	{
		switch( currentStatus )
		{
		case nsChurch.eChurchUIStatus.CommandTopMenu:
			PressCloseBtn ();
			break;
		case nsChurch.eChurchUIStatus.CommandPray:
		case nsChurch.eChurchUIStatus.CommandTreatDeath:
		case nsChurch.eChurchUIStatus.CommandTreatPoison:
		case nsChurch.eChurchUIStatus.CommandTreatCurse:
			PressBackBtn ();
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Always returns false, so no quit dialog opens from this screen.
	/// </summary>
	virtual public bool CanOpenQuitDialog()
	{
		return false;
	}
}
