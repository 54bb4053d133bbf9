using UnityEngine;

/// <summary>
/// The battle command menu: it walks the party members that give commands this turn, holds the
/// windows the command steps use (list and party selection, monster selection, back buttons,
/// title) and remembers each member's last attack target.
/// </summary>
public class BattleCommandMenu_V2 : StateBattleFlowBase<BattleCommandMenu_V2, BattleCommandMenu_V2Status>
{
	const int PARTY_MAX = 4;

	public BattleCommandMenu_V2_Window windowControl;
	public ListAndCharaSelectWindow listAndCharWindow;
	public MonsterSelectWindow monsterSelectWindow;
	public BattleBackButtonWindow backButtonWindow;
	public BattleBackCloseButtonWindow backCloseButtonWindow;
	public CommonTitleScreen titleScreen;
	public GameObject cancelArea;

	/// <summary>The party member the menu is taking a command from.</summary>
	public int targetPlayerOrder;
	int beginPlayer;
	int playerNum;
	// Last monster each member attacked (kept over turns until cleared).
	readonly GROUP_ID[] attackHistoryGroup = new GROUP_ID[PARTY_MAX];
	readonly short[] attackHistoryListId = new short[PARTY_MAX];

	private void Awake()
	{
		this.InitInstance(this);
		ClearAttackHistory();
	}

	public void PreLoad()
	{
		windowControl.Load();
		monsterSelectWindow.Load();
		backButtonWindow.Load();
		backCloseButtonWindow.Load();
	}

	public void UnloadForPreLoad()
	{
		windowControl.Unload();
		monsterSelectWindow.Unload();
		backButtonWindow.Unload();
		backCloseButtonWindow.Unload();
	}

	/// <summary>The members giving commands this turn: num of them from party order begin.</summary>
	readonly BattleCommandMenuAttackRoutine attackRoutine = new BattleCommandMenuAttackRoutine();

	/// <summary>Commands for the members from beginPlayer on (the top menu's member button): the window for the first.</summary>
	public override void StartMenu()
	{
		BattleGUIMenu.Get().SetStateFlow(gameObject.name, this, BackButton, CloseButton, BringInBack);
		Begin();
	}

	public override void Begin()
	{
		base.Begin();
		windowControl.Load();
		monsterSelectWindow.Load();
		titleScreen.Load();
		listAndCharWindow.Load();
		backButtonWindow.Load();
		oldStatus = BattleCommandMenu_V2Status.None;
		currentStatus = BattleCommandMenu_V2Status.Init;
		updateStatus = true;
		EnableUIPanel(true);
	}

	protected override void UpdateStatus()
	{
		switch (currentStatus) {
		case BattleCommandMenu_V2Status.Init:
			if (!windowControl.IsLoaded || !monsterSelectWindow.IsLoaded || !titleScreen.IsLoaded || !listAndCharWindow.IsLoaded || !backButtonWindow.IsLoaded) {
				return;
			}
			if (!listAndCharWindow.IsCreateWindow) {
				listAndCharWindow.CreateStart();
			}
			if (!backButtonWindow.IsCreateWindow) {
				backButtonWindow.CreateStart();
			}
			if (!windowControl.IsCreateWindow) {
				windowControl.CreateStart();
			}
			if (!monsterSelectWindow.IsCreateWindow) {
				monsterSelectWindow.CreateStart();
			}
			if (!titleScreen.IsCreateWindow) {
				titleScreen.CreateStart();
			}
			SetNextStatus(BattleCommandMenu_V2Status.Begin);
			break;
		case BattleCommandMenu_V2Status.Begin:
			windowControl.SetCharacterSymbolColor(targetPlayerOrder);
			windowControl.ResetCommandMenuBrightness();
			windowControl.MoveWindow(true);
			SetNextStatus(BattleCommandMenu_V2Status.WaitCommand);
			break;
		case BattleCommandMenu_V2Status.End:
			updateStatus = false;
			break;
		}
		ChangeNextStatus();
	}

	// たたかう: the monster is chosen next (the monster buttons' second tap, DecideMonster)
	private void PressAttack()
	{
		if (currentStatus != BattleCommandMenu_V2Status.WaitCommand) {
			return;
		}
		BattleGUIMenu.Get().Process.BattleCommandAttackEnemy(attackRoutine.AttackActionMoveWindow, null);
		SetNextStatus(BattleCommandMenu_V2Status.SelectMonster);
	}

	// ぼうぎょ
	private void PressDefence()
	{
		if (currentStatus != BattleCommandMenu_V2Status.WaitCommand) {
			return;
		}
		BattleGUIMenu.Get().Process.SetGuard();
		NextPlayer();
	}

	// どうぐ / じゅもん: the member's list (BattleCommandMenuTool / BattleCommandMenuMagic) opens; its
	// decision (or back) brings this menu back (BringInBack).
	private void PressTools()
	{
		OpenList(() => BattleGUIMenu.Get().Process.BattleCommandTool(BattleCommandMenuTool.Get().ActionMoveWindow));
	}

	private void PressSpell()
	{
		OpenList(() => BattleGUIMenu.Get().Process.BattleCommandMagic(BattleCommandMenuMagic.Get().ActionMoveWindow));
	}

	// さくせん: the member's tactics list (BattleCommandMenuStrategy)
	private void PressStrategy()
	{
		OpenList(() => BattleGUIMenu.Get().Process.BattleCommandStrategy(BattleCommandMenuStrategy.Get().ActionMoveWindow));
	}

	// While a command is awaited: the list window comes in and start opens the member's list on it.
	private void OpenList(System.Action start)
	{
		if (currentStatus != BattleCommandMenu_V2Status.WaitCommand) {
			return;
		}
		listAndCharWindow.MoveWindow(true);
		start();
		SetNextStatus(BattleCommandMenu_V2Status.SelectList);
	}

	/// <summary>Back from a list: 1 its command decided (the next member), 0 back to this member's commands.</summary>
	public override void BringInBack(int type)
	{
		if (currentStatus != BattleCommandMenu_V2Status.SelectList) {
			return;
		}
		MoveWindowCommonForProcess(false);
		if (type != 1) {
			SetNextStatus(BattleCommandMenu_V2Status.Begin);
			return;
		}
		if (IsLastPlayer()) {
			attackRoutine.WhenAttackDecideLastPlayer();
		} else {
			attackRoutine.WhenAttackDecide();
		}
		NextPlayer();
	}

	private void WhenFinishMonsterSelect()
	{
	}

	// The monster buttons' decide (EnemySelectManager's area panel: a tap marks a button, a tap on the
	// marked one decides; the selection starts with the first marked): button n is monster group n.
	private void DecideMonster()
	{
		UIAreaItemPanelRadioButton monsters = BattleGUIMenu.Get().EnemySelectMngr.areaItemPanel;
		monsters.ResetAlreadyTwiceTaped();
		BattleMenuProcess process = BattleGUIMenu.Get().Process;
		if (currentStatus == BattleCommandMenu_V2Status.SelectList && process.CurrentCommandMenu != BattleCommand.None) {
			// A list's spell or item on the monster group: the list's menu takes it (its enemy select's end).
			BattleGUIMenu.Get().EnemySelectMngr.SetSelectMonster(GROUP_ID.ENEMY01 + monsters.selectBtnIndex, -1);
			process.GetCurrentProcess().CallWhenActionEndDelegate();
			return;
		}
		if (currentStatus != BattleCommandMenu_V2Status.SelectMonster) {
			return;
		}
		process.SetAttack(GROUP_ID.ENEMY01 + monsters.selectBtnIndex, -1);
		process.EndProcess();
		if (IsLastPlayer()) {
			attackRoutine.WhenAttackDecideLastPlayer();
		} else {
			attackRoutine.WhenAttackDecide();
		}
		NextPlayer();
	}

	bool IsLastPlayer()
	{
		for (int order = targetPlayerOrder + 1; order < beginPlayer + playerNum; order++) {
			if (BattleGUIMain.CanAction(order)) {
				return false;
			}
		}
		return true;
	}

	// The next member who can act, or back to the top menu after the last.
	void NextPlayer()
	{
		if (!IsLastPlayer()) {
			do {
				targetPlayerOrder++;
			} while (!BattleGUIMain.CanAction(targetPlayerOrder));
			SetNextStatus(BattleCommandMenu_V2Status.Begin);
			return;
		}
		windowControl.MoveWindow(false);
		BattleGUIMenu.Get().BackStateFlow();
		BattleTopMenu_V2.Get().EndPlayerBattleCommand();
		SetNextStatus(BattleCommandMenu_V2Status.End);
	}

	public void SetPlayerIndex(int begin, int num)
	{
		beginPlayer = begin;
		playerNum = num;
		targetPlayerOrder = begin;
	}

	public MonsterSelectWindow GetMonsterSelectWindow()
	{
		return monsterSelectWindow;
	}

	public CommonTitleScreen GetTitleScreen()
	{
		return titleScreen;
	}

	/// <summary>True while a back (or back-and-close) button is shown.</summary>
	public bool IsThereBackOrBackClose()
	{
		return (backButtonWindow != null && backButtonWindow.IsCreateWindow)
			|| (backCloseButtonWindow != null && backCloseButtonWindow.IsCreateWindow);
	}

	/// <summary>Moves in or out the windows every command step shares (the back buttons).</summary>
	public void MoveWindowCommonForProcess(bool sw)
	{
		backButtonWindow.MoveWindow(sw);
	}

	public void SetCancelAreaActive(bool active)
	{
		if (cancelArea != null) {
			cancelArea.SetActive(active);
		}
	}

	public void ClearAttackHistory()
	{
		for (int i = 0; i < PARTY_MAX; i++) {
			attackHistoryGroup[i] = GROUP_ID.NONE;
			attackHistoryListId[i] = -1;
		}
	}

	/// <summary>
	/// Gives a member its last attack target back as the target of its command, when that group
	/// still has monsters standing; otherwise the history is dropped.
	/// </summary>
	public void RestoreAttackHistory(int order)
	{
		if (order < 0 || order >= PARTY_MAX) {
			return;
		}
		BattlePlayerCommand cmd = BattleGUIMenu.Get().Process.GetPlayerMoves(order);
		if (cmd != null && cmd.targetGroupId != GROUP_ID.NONE) {
			attackHistoryGroup[order] = cmd.targetGroupId;
			attackHistoryListId[order] = cmd.targetGroupListId;
		}
		GROUP_ID group = attackHistoryGroup[order];
		if (group == GROUP_ID.NONE) {
			return;
		}
		if (dq_battle.btlChrMan.IsAllDeadInGroup(group)) {
			attackHistoryGroup[order] = GROUP_ID.NONE;
			attackHistoryListId[order] = -1;
			return;
		}
		if (cmd != null) {
			cmd.targetGroupId = group;
			cmd.targetGroupListId = attackHistoryListId[order];
		}
	}
}
