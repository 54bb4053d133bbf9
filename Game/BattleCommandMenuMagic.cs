/// <summary>
/// 戦闘時、呪文メニュー
/// </summary>
public class BattleCommandMenuMagic : BattleCommandMenuBase<BattleCommandMenuMagic, BattleCommandMenuMagicStatus>
{
	/// <summary>
	/// アクション設定中か
	/// </summary>
	private bool IsActionSetting;

	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		InitInstance(this);
	}

	#region 公開関数

	/// <summary>
	/// メニュー開始
	/// </summary>
	public override void StartMenu()
	{
		// Registers this menu with BattleGUIMenu's state flow under its full type name, with
		// BackButton, CloseButton and BringInBack as callbacks. Begin then resets the state
		// machine.
		BattleGUIMenu.Get().SetStateFlow(GetType().FullName, this, new StateFlowBase.BackMethod(BackButton), new StateFlowBase.CloseMethod(CloseButton), new StateFlowBase.BringBackMethod(BringInBack));

		// 初期化
		Begin();
	}

	/// <summary>
	/// 開始処理
	/// </summary>
	public override void Begin()
	{
		base.Begin();

		// ステータスの更新
		oldStatus = BattleCommandMenuMagicStatus.Idling;
		// Status starts at Init with oldStatus at Idling. updateStatus is set here and cleared
		// again in End.
		currentStatus = BattleCommandMenuMagicStatus.Init;
		updateStatus = true;

		// 表示
		EnableUIPanel(true);
		
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	public override void End()
	{
		base.End();
		updateStatus = false;
		
	}
	#endregion

	#region 非公開、継承関数
	/// <summary>
	/// 状態更新
	/// </summary>
	protected override void UpdateStatus()
	{
		// States advance Init to Begin to WaitCommand through SetNextStatus, and ChangeNextStatus
		// at the bottom applies the queued status. The waiting states do nothing here; the list
		// window callbacks and BackButton move them on.
		switch (currentStatus)
		{
		//何もしない
		case BattleCommandMenuMagicStatus.Idling:
			break;
		// 初期化
		case BattleCommandMenuMagicStatus.Init:                    

			SetNextStatus(BattleCommandMenuMagicStatus.Begin);
			break;

			// 開始
		case BattleCommandMenuMagicStatus.Begin:                  

			// Set before WaitCommand because choosing an ally in the list window calls
			// DecidePartyCharacter, which stores the spell and exits.
			GetListWindow().SetDecidePartyMemberMethod(DecidePartyCharacter);            // 味方選択時のメソッド設定

			// 入力待ち状態に進める
			SetNextStatus(BattleCommandMenuMagicStatus.WaitCommand);
			break;

			// 入力待ち状態
		case BattleCommandMenuMagicStatus.WaitCommand:
			break;

			// 使用して決定待ち
		case BattleCommandMenuMagicStatus.UseAndSelect:
			break;

			// 味方選択中
		case BattleCommandMenuMagicStatus.CharacterSelect:
			break;

		// 敵選択中
		case BattleCommandMenuMagicStatus.EnemySelect:
			// ToUseWithEnemySelect sets IsActionSetting, and WhenEndSetAction, which is handed to
			// the process, clears it. Only after that does this state read the chosen monster
			// group from EnemySelectManager, store the spell with it, Exit and move to End.
			if (IsActionSetting == false)
			{
				EnemySelectManager enemySelectMngr = BattleGUIMenu.Get().EnemySelectMngr;
				SetUseMagicToProcess(enemySelectMngr.GetCurrentMonsterGroupID(), enemySelectMngr.GetCurrentMonsterGroupListID());
				Exit();
				SetNextStatus(BattleCommandMenuMagicStatus.End);
			}
			break;

		// 終了処理
		case BattleCommandMenuMagicStatus.End:
			break;

		// フィニッシュ
		case BattleCommandMenuMagicStatus.Finish:
			SetNextStatus(BattleCommandMenuMagicStatus.Exit);
			break;

		// 退出
		case BattleCommandMenuMagicStatus.Exit:
			// isRunFinishDelegate lets the finish delegate fire at most once, even if this state
			// is processed on later updates.
			if (isRunFinishDelegate == false)
			{
				if (finishDelegate != null)
				{
					finishDelegate();
				}
				isRunFinishDelegate = true;
			}
			break;
		}
		ChangeNextStatus();
	}

	/// <summary>
	/// 戻るボタンが押された時
	/// </summary>
	public override void BackButton()
	{
		// In WaitCommand, back leaves the menu through CancelToBack. CharacterSelect and
		// EnemySelect restore the description window and return to WaitCommand, and UseAndSelect
		// ignores back.
		switch (currentStatus)
		{
		case BattleCommandMenuMagicStatus.WaitCommand:
			// 一つ前に戻る
			CancelToBack();
			break;

		// 使用選択待ち
		case BattleCommandMenuMagicStatus.UseAndSelect:
			break;

		// 味方選択待ち
		case BattleCommandMenuMagicStatus.CharacterSelect:
			ChangePartySelectMode(false);

			// 入力待ち状態に進める
			SetNextStatus(BattleCommandMenuMagicStatus.WaitCommand);
			break;
		
		// 敵選択中
		case BattleCommandMenuMagicStatus.EnemySelect:
			// 敵選択を中断して戻る
			GetProcess().BackBattleCommandMagicAttack();

			// 下段のウィンドウを表示する
			ChangePartySelectMode(false);

			// 入力待ち状態に進める
			SetNextStatus(BattleCommandMenuMagicStatus.WaitCommand);
			break;
		}
	}

	protected override void Quit()
	{
	}
	#endregion

	#region 画面終了処理用のシェル
	/// <summary>
	/// 閉じるボタンが押された時
	/// </summary>
	public override void CloseButton()
	{
	}

	/// <summary>
	/// 画面が閉じられて一つ前の状態に戻る時
	/// </summary>
	/// <param name="type">0:Backボタン 1:決定 2:ウィンドウのクローズ</param>
	public override void BringInBack(int type)
	{
	}
	#endregion

	#region コマンド別処理

	/// <summary>
	/// 味方対象の呪文
	/// </summary>
	public void ToUseParty()
	{
		// ToUseParty, ToUseNoTargetSelect and DecidePartyCharacter all do the same thing. Each
		// reads the target ally from the list window, stores the selected spell with it, and
		// exits.
		GROUP_ID groupId;
		short groupListId;
		GetListWindow().GetUseTargetPlayer(out groupId, out groupListId);                    // 味方選択時の取得結果取得

		SetUseMagicToProcess(groupId, groupListId);

		Exit();
	}

	/// <summary>
	/// 味方選択無しの呪文
	/// </summary>
	public void ToUseNoTargetSelect()
	{
		GROUP_ID groupId;
		short groupListId;
		GetListWindow().GetUseTargetPlayer(out groupId, out groupListId);                // 味方選択時の取得結果取得

		SetUseMagicToProcess(groupId, groupListId);

		Exit();
	}

	/// <summary>
	/// 味方も決める呪文
	/// </summary>
	public void ToUseWithSelect()
	{
		ListAndCharaSelectWindow list = GetListWindow();

		// 味方選択型にする
		ChangePartySelectMode(true);

		// 誰に何を使うか
		ACTION_LIST_E use = list.GetUseMagic();
		// Party select mode is switched on first, which also resets the list result, and then
		// selector icons are enabled for the chosen spell.
		list.SetCharSelWindowIconEnabled(use);

		SetNextStatus(BattleCommandMenuMagicStatus.CharacterSelect);
	}

	/// <summary>
	/// 敵も決める呪文
	/// </summary>
	public void ToUseWithEnemySelect()
	{
		// Set before enemy selection starts, so the EnemySelect state waits until WhenEndSetAction
		// clears it.
		IsActionSetting = true;
		// 敵選択へ移行
		GetProcess().BattleCommandMagicAttackEnemy(AttackActionMoveWindow, WhenEndSetAction);			// 敵選択開始
		
		// 説明ウィンドウは隠す
		MoveDescriptionWindow(false);
		
		SetNextStatus(BattleCommandMenuMagicStatus.EnemySelect);
	}
	
	/// <summary>
	/// 味方決定時
	/// </summary>
	private void DecidePartyCharacter()
	{
		GROUP_ID groupId;
		short groupListId;
		GetListWindow().GetUseTargetPlayer(out groupId, out groupListId);                    // 味方選択時の取得結果取得

		SetUseMagicToProcess(groupId, groupListId);

		Exit();
	}

	/// <summary>
	/// 使用魔法の精算
	/// </summary>
	/// <param name="groupId">味方GROUP_ID</param>
	/// <param name="groupListId">味方グループ内ID</param>
	private void SetUseMagicToProcess(GROUP_ID groupId, short groupListId)
	{
		// The spell is read from the list window at call time, so the list's current selection
		// decides what is stored with the target.
		ACTION_LIST_E use = GetListWindow().GetUseMagic();

		// 行動の設定
		GetProcess().SetUseMagic(use, groupId, groupListId);
	}

	/// <summary>
	/// アクション設定終了
	/// </summary>
	private void WhenEndSetAction()
	{
		IsActionSetting = false;
	}
	#endregion

	#region  BattleCommandMenu_V2から呼ばれる関数
	/// <summary>
	/// プロセスの移動ウィンドウ指示
	/// </summary>
	public void ActionMoveWindow(bool sw)
	{
		// With sw true the title is also set to the Spell command string; with sw false only the
		// windows move.
		GetCommandMenu().MoveWindowCommonForProcess( sw );
	    
		// タイトル文字設定
		if (sw)
		{
			GetCommandMenu().GetTitleScreen().SetScreenTitleText(BattleUtility.GetCommandString(BattleCommand.Spell));
		}
	}

	/// <summary>
	/// 入力の決定
	/// </summary>
	public void WhenDecide()
	{
		GetCommandMenu().GetTitleScreen().EnableBattleCommandLabel(false);
	}

	/// <summary>
	/// アクション設定中のウィンドウ移動
	/// </summary>
	private void AttackActionMoveWindow(bool sw)
	{
		// The monster select window and the spell list swap places: one moves in while the other
		// moves out.
		GetCommandMenu().GetMonsterSelectWindow().MoveWindow(sw);
		GetListWindow().MoveWindow(!sw);
	}
	#endregion
}
