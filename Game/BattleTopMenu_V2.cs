/*
 * Runs the top-level battle command screen as a per-frame state machine: it loads and creates its
 * windows, slides them in, waits for fight, run, threaten or a member's command, then passes the
 * choice to the shared BattleMenuProcess and reports it through IsDecideCommand and DecideMenu.
 * StartMenu registers with BattleGUIMenu and calls Begin, which loads the windows and sets Init.
 * UpdateStatus then steps through Init, Begin and WaitCommand, while button handlers pick the next
 * status. Run and threaten wait for isEndPlayMove, set when the slide-out finishes, before ending.
 * A monster-team battle shows the load window instead of the party windows.
 */
using UnityEngine;

public class BattleTopMenu_V2 : StateBattleFlowBase<BattleTopMenu_V2, BattleTopMenu_V2Status>
{
	#region Public

	public BattleTopMenu_V2_Window windowControl;
	public BattleCharacterTabPlayerStatusWindow characterTabStatus;
	public CharacterTabWindow characterTab;
	public BattleLoadWindow battleLoadWindow;

	#endregion

	#region Private
	/// <summary>
	/// Set in PressChangeActionCommon, together with playerNum: the first party order to edit and
	/// how many members from it onward the command menu covers.
	/// </summary>
	int beginPlayer;			
	int playerNum;

	/// <summary>
	/// Time.realtimeSinceStartup when WaitCommand was last scheduled; WaitCommand compares it with
	/// waitingTime to request the help message.
	/// </summary>
	private float startWaiting;
	/// <summary>
	/// True while the help message is shown; keeps WaitCommand from requesting it again each frame.
	/// </summary>
	private bool showMessage;
	/// <summary>
	/// Pending show or hide request, applied once at the end of UpdateStatus and then reset to
	/// None.
	/// </summary>
	private RequestShow reqShow;
	/// <summary>
	/// Holds 'G', 'A' or 'T' from a debug key, or '\0' for none; PressStartBattle reads and resets
	/// it.
	/// </summary>
	char _debugSemiautoCommand;

	/// <summary>
	/// False while windows slide out after a button press; Run and Threaten stay put until it is
	/// true again.
	/// </summary>
	bool isEndPlayMove;
	public float waitingTime = 3f;

	#endregion

	#region Function

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		this.InitInstance(this);
	}

	/// <summary>
	/// Loadに向けて必要そうなリソースを起動しておく
	/// </summary>
	public void PreLoad()
	{
		UIDebug.Log("BattleTopMenu_V2.PreLoad()");
		this.windowControl.Load();
		this.characterTabStatus.Load();
		this.characterTab.Load();
		// The load window is preloaded only in battle-road mode, while UnloadForPreLoad unloads it
		// in every mode.
		if (dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.BATTLEROAD) {
			this.battleLoadWindow.Load();
		}
		BattleCommandMenu_V2.Get().PreLoad();
	}

	public void UnloadForPreLoad()
	{
		UIDebug.Log("BattleTopMenu_V2.UnloadForPreLoad()");
		this.windowControl.Unload();
		this.characterTabStatus.Unload();
		this.characterTab.Unload();
		this.battleLoadWindow.Unload();
		BattleCommandMenu_V2.Get().UnloadForPreLoad();
	}

	/// <summary>
	/// 開始
	/// </summary>
	public override void StartMenu()
	{
		BattleGUIMenu.Get().SetStateFlow(this.gameObject.name, this, this.BackButton, this.CloseButton, this.BringInBack);
		this.Begin();
	}

	public override void Begin()
	{
		base.Begin();
		var view = this;
		view.windowControl.Load();
		view.characterTabStatus.Load();
		view.characterTab.Load();

		// Starting at Init makes the next UpdateStatus wait for the windows loaded just above.
		oldStatus = BattleTopMenu_V2Status.Idling;
		currentStatus = BattleTopMenu_V2Status.Init;
		updateStatus = true;

		EnableUIPanel(true);
	}

	public override void End()
	{
		base.End();
		updateStatus = false;
	}

	protected override void OnDestroyInner()
	{
		// References are dropped only when the memory-leak measurement flag is set.
		if (UIDebug.IsMeasuresMemoryLeak) {
			this.windowControl = null;
			this.characterTabStatus = null;
			this.characterTab = null;
			this.battleLoadWindow = null;
		}
		base.OnDestroyInner();
	}

	//--------------------------

	protected override void UpdateStatus()
	{
		DebugAutoMessage();

		switch (currentStatus) {
		case BattleTopMenu_V2Status.Idling:
			break;

		case BattleTopMenu_V2Status.Init:
			// Returning here also skips the help-message handling and ChangeNextStatus below, so
			// the status stays Init until all three windows are loaded.
			if (this.windowControl.IsLoaded == false || this.characterTabStatus.IsLoaded == false || this.characterTab.IsLoaded == false) {
				return;
			}
			if (this.windowControl.IsCreateWindow == false)
            {
				this.windowControl.CreateStart();
			}
			if (this.characterTabStatus.IsCreateWindow == false) {
				this.characterTabStatus.CreateStart();
			}
			if (this.characterTab.IsCreateWindow == false)
            {
				// The character tab is given the top window's charcterTabLink as its parent before
				// its creation starts.
				this.characterTab.parentGameObject = this.windowControl.charcterTabLink;
				this.characterTab.CreateStart();
			}
			this.characterTabStatus.UpdateDisp();
			// Each round starts undecided; InBattle, Run and Threaten set this to true.
			this.IsDecideCommand = false;
			SetNextStatus(BattleTopMenu_V2Status.Begin);
			break;

		case BattleTopMenu_V2Status.Begin:
			// In a monster-team battle only the load window is used: it is created once loaded,
			// then on a later frame updated and moved in.
			if (btl_monsterteam.IsMonsterTeamEnable() == true) {
				if (this.battleLoadWindow.IsCreateWindow) {
					this.battleLoadWindow.UpdateWindow();
					this.battleLoadWindow.MoveAll(true);
					// Only normal mode shows the run window here, with its label switched by
					// passing false.
					if (dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.NORMAL) {
						this.windowControl.ChangeLabelRunButton(false);
						this.windowControl.MoveRunWindow(true);
					}
					InitMonsterNameWindow();
					this.isEndPlayMove = true;
					SetNextStatus(BattleTopMenu_V2Status.WaitCommand);
				} else {
					if (this.battleLoadWindow.IsLoaded && this.battleLoadWindow.IsCreateWindow == false) {
						this.battleLoadWindow.CreateStart();
					}
				}
			} else {
				// May take several frames: nothing slides in until all three windows exist.
				if (this.windowControl.IsCreateWindow && this.characterTabStatus.IsCreateWindow && this.characterTab.IsCreateWindow) {
					BattleGUIMenu.Get().Process.SetActionTextUILabel(windowControl.GetActionText());
					this.windowControl.ChangeLabelRunButton(true);
					this.windowControl.MoveWindowDelay(true);
					this.windowControl.MoveRunWindow(true);
					this.windowControl.MoveSurpriseWindow(true);
					this.windowControl.UpdateDisp();
					this.characterTabStatus.MoveWindow(true);
					this.characterTab.MoveWindow(true);
					// Only current members get level, HP and MP refreshed, while the history loop
					// below covers four slots.
					for (int partyOrder = 0; partyOrder < GUIUtility.GetCurrentPartyPlayerNum(); partyOrder++) {
						this.characterTab.UpdateLvHpMp(partyOrder);
					}
					for (int partyOrder = 0; partyOrder < 4; partyOrder++) {	//コマンドテーブルが4つ確保された際に4を
						BattleCommandMenu_V2.Get().RestoreAttackHistory(partyOrder);
					}
					InitMonsterNameWindow();
					this.isEndPlayMove = true;
					SetNextStatus(BattleTopMenu_V2Status.WaitCommand);
				}
			}
			break;

		case BattleTopMenu_V2Status.WaitCommand:
			if (btl_monsterteam.IsMonsterTeamEnable() == false) {
				if (!this.showMessage) {
					// With the default waitingTime of 3, a startWaiting of 10.0 gives a show
					// request from 13.0 on; showMessage keeps it from repeating.
					if (Time.realtimeSinceStartup - this.startWaiting >= this.waitingTime) {	//数秒経過したら
						this.reqShow = RequestShow.On;
					}
				}
			}
			DebugSemiautoCommand();
			DebugAutoCommand();
			break;

		case BattleTopMenu_V2Status.BattleCommandMenu:
			break;

		case BattleTopMenu_V2Status.WaitingTopMenu1:
			{
				// Return from the command menu: windows slide back in, and WaitingTopMenu2 spends
				// one more update before WaitCommand.
				this.isEndPlayMove = false;
				this.windowControl.MoveWindowDelay(true);
				this.windowControl.MoveRunWindow(true);
				this.windowControl.MoveSurpriseWindow(true);

				SetNextStatus(BattleTopMenu_V2Status.WaitingTopMenu2);
			}
			break;

		case BattleTopMenu_V2Status.WaitingTopMenu2:
			SetNextStatus(BattleTopMenu_V2Status.WaitCommand);
			break;

		case BattleTopMenu_V2Status.WaitingStartBattle:
			SetNextStatus(BattleTopMenu_V2Status.InBattle);
			break;

		case BattleTopMenu_V2Status.InBattle:
			// Unlike Run and Threaten, battle start does not wait for isEndPlayMove.
			StateFlowBaseTemplate<BattleMonsterName, BattleMonsterNameStatus>.Get().windowControl.MoveWindow(false);
			this.IsDecideCommand = true;
			SetNextStatus(BattleTopMenu_V2Status.End);
			break;

		case BattleTopMenu_V2Status.WaitingStartRun:
			SetNextStatus(BattleTopMenu_V2Status.Run);
			break;

		case BattleTopMenu_V2Status.Run:
			// Held here until the slide-out started by PressRun ends and FinishPlayMove sets
			// isEndPlayMove.
			if (this.isEndPlayMove) {
				StateFlowBaseTemplate<BattleMonsterName, BattleMonsterNameStatus>.Get().windowControl.MoveWindow(false);
				BattleCommandMenu_V2.Get().ClearAttackHistory();
				this.IsDecideCommand = true;
				SetNextStatus(BattleTopMenu_V2Status.End);
			}
			break;

		case BattleTopMenu_V2Status.WaitingStartThreaten:
			SetNextStatus(BattleTopMenu_V2Status.Threaten);
			break;

		case BattleTopMenu_V2Status.Threaten:
			if (this.isEndPlayMove) {
				StateFlowBaseTemplate<BattleMonsterName, BattleMonsterNameStatus>.Get().windowControl.MoveWindow(false);
				BattleCommandMenu_V2.Get().ClearAttackHistory();
				this.IsDecideCommand = true;
				SetNextStatus(BattleTopMenu_V2Status.End);
			}
			break;

		case BattleTopMenu_V2Status.AfterBattle:
			break;

		case BattleTopMenu_V2Status.End:
			break;

		case BattleTopMenu_V2Status.Finish:
			SetNextStatus(BattleTopMenu_V2Status.Exit);
			break;

		case BattleTopMenu_V2Status.Exit:
			// finishDelegate runs at most once however many updates stay in Exit.
			if (!isRunFinishDelegate) {
				if (finishDelegate != null) {
					finishDelegate();
				}
				isRunFinishDelegate = true;
			}
			break;
		}

		// Scheduling WaitCommand restarts the idle timer and hides the help; leaving WaitCommand
		// for any status other than Idling hides it too.
		if (nextStatus == BattleTopMenu_V2Status.WaitCommand) {
			startWaiting = Time.realtimeSinceStartup;
			reqShow = RequestShow.Off;
		} else if (currentStatus == BattleTopMenu_V2Status.WaitCommand && nextStatus != BattleTopMenu_V2Status.Idling) {
			reqShow = RequestShow.Off;
		}

		// Each request is applied once and cleared, so DispHelpMessage is not called every frame.
		switch (reqShow) {
		case RequestShow.On:
			this.windowControl.DispHelpMessage(true);
			this.showMessage = true;
			reqShow = RequestShow.None;
			break;
		case RequestShow.Off:
			this.windowControl.DispHelpMessage(false);
			this.showMessage = false;
			reqShow = RequestShow.None;
			break;
		}

		ChangeNextStatus();
	}

	private void InitMonsterNameWindow()
	{
		BattleMonsterNameWindow win = StateFlowBaseTemplate<BattleMonsterName, BattleMonsterNameStatus>.Get().windowControl;
		win.SetWindowMonsterName();
		win.MoveWindow(true);
	}

	private void DebugSemiautoCommand()
	{
		// A guard, attack or tension debug key stores its letter and starts the battle at once.
		if (DebugDefs.BATTLE_SEMIAUTO_COMMAND) {
			if (DebugInput.GetKeyTrig(DebugKey.BATTLE_AUTO_GUARD)) {
				_debugSemiautoCommand = 'G';
			} else if (DebugInput.GetKeyTrig(DebugKey.BATTLE_AUTO_ATTACK)) {
				_debugSemiautoCommand = 'A';
			} else if (DebugInput.GetKeyTrig(DebugKey.BATTLE_AUTO_TENSION)) {
				_debugSemiautoCommand = 'T';
			}
			if (_debugSemiautoCommand != '\0') {
				PressStartBattle();
			}
		}
	}
	
	private void DebugAutoCommand()
	{
		if (DebugDefs.BATTLE_AUTO_COMMAND) {
			// Does nothing while the UI camera is locked.
			if (UICamera.GetLockCount() >= 1) {
				return;
			}
			// Two-step cycle: the first call opens the menu for the first member who can act and
			// sets the flag; the next call clears it and presses the auto command. If nobody can
			// act, the command is pressed at once.
			if (BattleDebug.AutoBattleCmdType != DQ_BATTLE_AUTO_CMD_TYPE.NONE) {
				if (!BattleDebug.AutoBattleCmdTypeSetFlag) {
					int partyCount = GUIUtility.GetCurrentPartyPlayerNum();
					for (int partyOrder = 0; partyOrder < partyCount; partyOrder++) {
						// 行動設定可能なキャラを探す
						if (BattleGUIMain.CanAction(partyOrder)) {
							PressChangeActionCommon(partyOrder);
							BattleDebug.AutoBattleCmdTypeSetFlag = true;
							return;
						}
					}
				}
			}
			BattleDebug.AutoBattleCmdTypeSetFlag = false;

			switch (BattleDebug.AutoBattleCmd) {
			case btl_cmn.AUTO_CMD.FIGHT:
				PressStartBattle();
				break;
			case btl_cmn.AUTO_CMD.RUNAWAY:
				PressRun();
				break;
			case btl_cmn.AUTO_CMD.THREATEN:
				PressThreaten();
				break;
			}
		}
	}

    //--------------------------

    protected override void Quit()
	{
	}

	//---------------------------------------------------

	//--------------------------

	/// <summary>
	/// 戻るボタン
	/// </summary>
	public override void CloseButton()
	{
		base.CloseButton();
	}

	private void MoveWindowAndDestroyFinish()
	{
		this.EnableUIPanel(false);
	}

	public override void BringInBack(int type)
	{
	}

	private void PressChangeActionP1()
	{
		this.PressChangeActionCommon(0);
	}

	private void PressChangeActionP2()
	{
		this.PressChangeActionCommon(1);
	}

	private void PressChangeActionP3()
	{
		this.PressChangeActionCommon(2);
	}

	private void PressChangeActionP4()
	{
		this.PressChangeActionCommon(3);
	}

	/// <summary>
	/// Press the change action common.
	/// </summary>
	/// <param name="index">Index.</param>
	private void PressChangeActionCommon(int index)
	{
		// With 4 members and index 1, BackwardCharacterCount gives 4 - 1 - 1 = 2, so playerNum is
		// 3 and the menu covers orders 1 to 3.
		this.beginPlayer = index;
		this.playerNum = BackwardCharacterCount(this.beginPlayer) + 1;
		this.isEndPlayMove = false;
		// Passes this object and the name of FinishPlayMove, the method that sets isEndPlayMove
		// back to true.
		this.windowControl.MoveOutWindowDelay(this.gameObject, "FinishPlayMove");
		this.windowControl.MoveRunWindow(false);
		this.windowControl.MoveSurpriseWindow(false);
		BattleCommandMenu_V2.Get().SetPlayerIndex(this.beginPlayer, this.playerNum);
		BattleCommandMenu_V2.Get().StartMenu();
		SetNextStatus(BattleTopMenu_V2Status.BattleCommandMenu);
	}

	/// <summary>
	/// Gets the backward character count.
	/// この引数分足した数だけコマンドを確認しながら戻ることができる
	/// </summary>
	/// <param name="myOrder">My order.</param>
	private static int BackwardCharacterCount(int myOrder)
	{
		int partyCount = GUIUtility.GetCurrentPartyPlayerNum();
		return partyCount - myOrder - 1;
	}

	private void PressStartBattle()
	{
		BattleMenuProcess process = BattleGUIMenu.Get().Process;
		process.SetPartyMoves(BattleMenu.Battle);
		if (process.CheckCallMonsterTeam()) {
			this.battleLoadWindow.Load();
		}
		process.FillNoInputMoves();		//キャラが見当たらないコマンド
		process.CommitPrevCommandData();

		// In a debug build with skill-point debugging on, a skill-point request is issued instead
		// and the screen parks in AfterBattle.
		if (Debug.isDebugBuild && BattleGUIMenu.Get().enableDebugSkillPointDebug) {
			BattleGUIController.Get().Request(BattleGUIController.Req.StartSkillPointDivideUp);
			SetNextStatus(BattleTopMenu_V2Status.AfterBattle);
			return;
		}

		//--
		if (DebugDefs.BATTLE_SEMIAUTO_COMMAND) {
			if (_debugSemiautoCommand == 'G') {
				process.DebugDecideAllGuard();
			} else if (_debugSemiautoCommand == 'A') {
				process.DebugDecideAllAttack();
			} else if (_debugSemiautoCommand == 'T') {
				process.DebugDecideAllStore();
			}
			// Cleared after use so the next WaitCommand frame does not start the battle again.
			_debugSemiautoCommand = '\0';
		}
		//--

		if (DebugDefs.BATTLE_UNUSED_AI_COMMAND) {
			process.DebugDecideStrategyToAttack();
		}
		isEndPlayMove = false;
		// No callback object is passed, so isEndPlayMove stays false; the battle-start states do
		// not wait for it.
		windowControl.MoveOutWindowDelay(null, string.Empty);
		windowControl.MoveRunWindow(false);
		windowControl.MoveSurpriseWindow(false);
		characterTabStatus.MoveWindow(false);
		characterTab.MoveWindow(false);
		BattleCommandMenu_V2.Get().ClearAttackHistory();
		SetNextStatus(BattleTopMenu_V2Status.WaitingStartBattle);
	}

	private void PressStartMonsterTeamBattle()
	{
		BattleMenuProcess process = BattleGUIMenu.Get().Process;
		process.SetPartyMoves(BattleMenu.Battle);
		this.battleLoadWindow.MoveAll(false);
		if (dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.NORMAL) {
			this.windowControl.MoveRunWindow(false);
		}
		SetNextStatus(BattleTopMenu_V2Status.WaitingStartBattle);
	}

	private void PressRun()
	{
		BattleMenuProcess process = BattleGUIMenu.Get().Process;
		// In a monster-team battle, running means TeamBack and goes through the battle-start
		// states; otherwise it is Escape and goes through WaitingStartRun and Run.
		if (btl_monsterteam.IsMonsterTeamEnable() == true) {
			process.SetPartyMoves(BattleMenu.TeamBack);
			this.battleLoadWindow.MoveAll(false);
			if (dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.NORMAL) {
				this.windowControl.MoveRunWindow(false);
			}
			SetNextStatus(BattleTopMenu_V2Status.WaitingStartBattle);
		} else {
			process.SetPartyMoves(BattleMenu.Escape);
			this.isEndPlayMove = false;
			this.windowControl.MoveOutWindowDelay(this.gameObject, "FinishPlayMove");
			this.windowControl.MoveRunWindow(false);
			this.windowControl.MoveSurpriseWindow(false);
			this.characterTabStatus.MoveWindow(false);
			this.characterTab.MoveWindow(false);
			SetNextStatus(BattleTopMenu_V2Status.WaitingStartRun);
		}
		// Runs for both branches, after the party choice is set.
		process.FillNoInputMoves();		//キャラが見当たらないコマンド
	}

   private void PressThreaten()
    {
		BattleMenuProcess process = BattleGUIMenu.Get().Process;
		process.SetPartyMoves(BattleMenu.Threaten);
        process.FillNoInputMoves();		//キャラが見当たらないコマンド
		this.isEndPlayMove = false;
		this.windowControl.MoveOutWindowDelay(this.gameObject, "FinishPlayMove");
		this.windowControl.MoveRunWindow(false);
		this.windowControl.MoveSurpriseWindow(false);
		this.characterTabStatus.MoveWindow(false);
		this.characterTab.MoveWindow(false);
		SetNextStatus(BattleTopMenu_V2Status.WaitingStartThreaten);
	}

	public void EndPlayerBattleCommand()
	{
		UIDebug.Log("End! Battle Command!");
		// Reaches the character tab through the shared singleton rather than this instance, then
		// starts the two-step return to WaitCommand.
		StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().windowControl.MoveCharacterTab(false);
		SetNextStatus(BattleTopMenu_V2Status.WaitingTopMenu1);
	}

	public bool IsDecideCommand { get; private set; }
	
	/// <summary>
	/// Valid only after a decision: asserts IsDecideCommand, which InBattle, Run and Threaten set
	/// and Init and SetNextTurn clear.
	/// </summary>
	public BattleMenu DecideMenu
	{
		get
		{
			Debug.Assert(this.IsDecideCommand);
			return BattleGUIMenu.Get().Process.GetPartyMoves();
		}
	}

	private void FinishPlayMove()
	{
		this.isEndPlayMove = true;
	}

	public void SetNextTurn()
	{
		this.IsDecideCommand = false;
	}

	private void DebugAutoMessage()
	{
		// Presses through a message only with auto-command debugging on, input not blocked and the
		// message still drawing; two-choice windows take the first button.
		if (DebugDefs.BATTLE_AUTO_COMMAND && (UICamera.IsBlockInput() == false) && (MessageWindowUtility.IsDrawFinished() == false)) {
			MessageWindow win = MessageWindowManager.Instance.Controller.WindowControl;
			switch (win.windowStyle) {
			case MessageWindow.Style.Message:
			case MessageWindow.Style.MessageClick:
				win.DebugInput();
				break;
			case MessageWindow.Style.MessageWithSelect2:
				win.DebugInputButton1();
				break;
			default:
				break;
			}
		}
	}

	#endregion

	#region Accessor

	public BattleMenu GetPartyMoves()
	{
		return BattleGUIMenu.Get().Process.GetPartyMoves();
	}

	#endregion

	#region Enum

	/// <summary>
	/// Flag
	/// </summary>
	private enum RequestShow
	{
		/// <summary>
		/// None means no change; On and Off are one-shot requests consumed in UpdateStatus.
		/// </summary>
		None,
		On,
		Off
	}

	#endregion
}
