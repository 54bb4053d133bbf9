/// <summary>
/// What the battle menu has been told for this turn: the party's choice (fight, run, threaten,
/// call back the team), each member's command (BattlePlayerCommand by party order) and the
/// command step being entered (attack, spell, skill, item, tactics) with its target selection.
/// </summary>
public class BattleMenuProcess
{
	const int PARTY_MAX = 4;

	readonly EnemySelectManager enemySelectManager;
	readonly BattlePlayerCommand[] playerMoves = new BattlePlayerCommand[PARTY_MAX];
	readonly BattlePlayerCommand[] prevMoves = new BattlePlayerCommand[PARTY_MAX];
	BattleMenu partyMoves = BattleMenu.Battle;
	BattleMenuBaseProcess currentProcess;
	readonly BattleMenuAttackProcess attackProcess;
	readonly BattleMenuMagicProcess magicProcess;
	readonly BattleMenuToolProcess toolProcess;
	readonly BattleMenuStrategyProcess strategyProcess;
	UILabel[] actionText;
	// Equipment slot changed in the item menu this turn (the turn starts without one).
	EQUIP_ITEM changedEquip = EQUIP_ITEM.EQUIP_ITEM_NUM;

	/// <summary>The command whose target is being chosen.</summary>
	public BattleCommand CurrentCommandMenu { get; private set; }

	public BattleMenuProcess(EnemySelectManager enemySelectManager)
	{
		this.enemySelectManager = enemySelectManager;
		attackProcess = new BattleMenuAttackProcess(this);
		magicProcess = new BattleMenuMagicProcess(this);
		toolProcess = new BattleMenuToolProcess(this);
		strategyProcess = new BattleMenuStrategyProcess(this);
		for (int i = 0; i < PARTY_MAX; i++) {
			playerMoves[i] = new BattlePlayerCommand(i);
			prevMoves[i] = new BattlePlayerCommand(i);
		}
		CurrentCommandMenu = BattleCommand.None;
	}

	static int CurrentOrder()
	{
		return BattleCommandMenu_V2.Get().targetPlayerOrder;
	}

	static bool ValidOrder(int order)
	{
		return order >= 0 && order < PARTY_MAX;
	}

	// ---------------------------------------------------------------- the party's commands

	/// <summary>Every member starts the battle with no command and its field tactics.</summary>
	public void InitPlayerPartyInput()
	{
		for (int i = 0; i < PARTY_MAX; i++) {
			playerMoves[i].Init(i, true);
			prevMoves[i].Init(i, true);
		}
		partyMoves = BattleMenu.Battle;
		CurrentCommandMenu = BattleCommand.None;
		changedEquip = EQUIP_ITEM.EQUIP_ITEM_NUM;
	}

	/// <summary>A new turn: the commands are cleared, the tactics kept.</summary>
	public void SetNextTurn()
	{
		for (int i = 0; i < PARTY_MAX; i++) {
			playerMoves[i].Init(i, false);
		}
		partyMoves = BattleMenu.Battle;
		CurrentCommandMenu = BattleCommand.None;
		changedEquip = EQUIP_ITEM.EQUIP_ITEM_NUM;
		EndProcess();
	}

	public BattlePlayerCommand GetPlayerMoves(int order)
	{
		return ValidOrder(order) ? playerMoves[order] : null;
	}

	/// <summary>The command being entered for a member.</summary>
	public BattlePlayerCommand GetValidPlayerMovesInputing(int order)
	{
		return GetPlayerMoves(order);
	}

	/// <summary>The command a member has for this turn once the menu is done.</summary>
	public BattlePlayerCommand GetDecidePlayerMovesExt(int order)
	{
		return GetPlayerMoves(order);
	}

	public void SetPartyMoves(BattleMenu moves)
	{
		partyMoves = moves;
	}

	public BattleMenu GetPartyMoves()
	{
		return partyMoves;
	}

	/// <summary>True when the monster team the party called fights this turn.</summary>
	public bool CheckCallMonsterTeam()
	{
		return partyMoves == BattleMenu.Battle && btl_monsterteam.IsMonsterTeamEnable();
	}

	/// <summary>A member with no command fights by its tactics; one told to follow orders attacks.</summary>
	public void FillNoInputMoves()
	{
		for (int i = 0; i < PARTY_MAX; i++) {
			BattlePlayerCommand cmd = playerMoves[i];
			if (cmd.isSetted) {
				continue;
			}
			cmd.command = cmd.operation == BattleTactics.MeireiSasero ? BattleCommand.Attack : BattleCommand.Strategy;
			cmd.subject = (int)cmd.operation;
			cmd.isSetted = true;
		}
	}

	/// <summary>Keeps this turn's commands (the next turn's menu starts from them).</summary>
	public void CommitPrevCommandData()
	{
		for (int i = 0; i < PARTY_MAX; i++) {
			playerMoves[i].Copy(prevMoves[i]);
		}
	}

	void Decide(int order, BattleCommand command, int subject, GROUP_ID group, short group_list)
	{
		if (!ValidOrder(order)) {
			return;
		}
		BattlePlayerCommand cmd = playerMoves[order];
		cmd.command = command;
		cmd.subject = subject;
		cmd.targetGroupId = group;
		cmd.targetGroupListId = group_list;
		cmd.isSetted = true;
	}

	/// <summary>The attack on the monster group chosen (list id -1: its first standing).</summary>
	public void SetAttack(GROUP_ID group, short group_list)
	{
		Decide(CurrentOrder(), BattleCommand.Attack, 0, group, group_list);
	}

	public void SetGuard()
	{
		Decide(CurrentOrder(), BattleCommand.Guard, 0, GROUP_ID.NONE, -1);
	}

	public void SetUseMagic(ACTION_LIST_E use, GROUP_ID group, short group_list)
	{
		Decide(CurrentOrder(), BattleCommand.Spell, (int)use, group, group_list);
	}

	public void SetUseSkill(ACTION_LIST_E ability, GROUP_ID group, short group_list)
	{
		Decide(CurrentOrder(), BattleCommand.Ability, (int)ability, group, group_list);
	}

	public void SetUseTool(short item_id, GROUP_ID group, short group_list)
	{
		Decide(CurrentOrder(), BattleCommand.Tools, item_id, group, group_list);
	}

	/// <summary>A member given tactics acts by them from now on.</summary>
	public void SetUseStrategy(BattleTactics tactics)
	{
		int order = CurrentOrder();
		if (!ValidOrder(order)) {
			return;
		}
		playerMoves[order].operation = tactics;
		Decide(order, BattleCommand.Strategy, (int)tactics, GROUP_ID.NONE, -1);
	}

	/// <summary>Notes the equipment slot changed from the item menu (changing equipment takes no turn).</summary>
	public void CheckChangeEquip(EQUIP_ITEM slot)
	{
		changedEquip = slot;
	}

	// ---------------------------------------------------------------- target selection

	/// <summary>Starts choosing the monster for the command; false when there is nothing to choose.</summary>
	public bool CheckStartSelectMonster()
	{
		if (enemySelectManager == null) {
			return false;
		}
		return enemySelectManager.StartEnemySelector(CurrentOrder(), CurrentCommandMenu) > 0;
	}

	void StartSelect(BattleCommand command, BattleMenuBaseProcess.WhenProcessMoveWindowDelegate move_window, BattleMenuBaseProcess.WhenProcessEndDelegate when_end)
	{
		CurrentCommandMenu = command;
		currentProcess = attackProcess;
		attackProcess.SetProcessMoveWindowDelegate(move_window);
		attackProcess.SetWhenActionEndDelegate(when_end);
		attackProcess.Begin(CurrentOrder());
	}

	public void BattleCommandAttackEnemy(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate move_window, BattleMenuBaseProcess.WhenProcessEndDelegate when_end)
	{
		StartSelect(BattleCommand.Attack, move_window, when_end);
	}

	public void BattleCommandMagicAttackEnemy(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate move_window, BattleMenuBaseProcess.WhenProcessEndDelegate when_end)
	{
		StartSelect(BattleCommand.Spell, move_window, when_end);
	}

	public void BattleCommandSkillAttackEnemy(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate move_window, BattleMenuBaseProcess.WhenProcessEndDelegate when_end)
	{
		StartSelect(BattleCommand.Ability, move_window, when_end);
	}

	public void BattleCommandToolUseEnemy(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate move_window, BattleMenuBaseProcess.WhenProcessEndDelegate when_end)
	{
		StartSelect(BattleCommand.Tools, move_window, when_end);
	}

	/// <summary>The member's spell list (BattleCommandMenuMagic): its list window, then the spell's target.</summary>
	public void BattleCommandMagic(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate move_window)
	{
		CurrentCommandMenu = BattleCommand.Spell;
		currentProcess = magicProcess;
		magicProcess.SetProcessMoveWindowDelegate(move_window);
		magicProcess.Begin(CurrentOrder());
	}

	/// <summary>The member's items (BattleCommandMenuTool): its list window, then the item's target.</summary>
	public void BattleCommandTool(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate move_window)
	{
		CurrentCommandMenu = BattleCommand.Tools;
		currentProcess = toolProcess;
		toolProcess.SetProcessMoveWindowDelegate(move_window);
		toolProcess.Begin(CurrentOrder());
	}

	/// <summary>The member's tactics (BattleCommandMenuStrategy): the tactics list; the one chosen acts for it from now on.</summary>
	public void BattleCommandStrategy(BattleMenuBaseProcess.WhenProcessMoveWindowDelegate move_window)
	{
		CurrentCommandMenu = BattleCommand.Strategy;
		currentProcess = strategyProcess;
		strategyProcess.SetProcessMoveWindowDelegate(move_window);
		strategyProcess.Begin(CurrentOrder());
	}

	void BackSelect()
	{
		if (currentProcess != null) {
			currentProcess.CallProcessMoveWindowDelegate(false);
		}
		EndProcess();
	}

	public void BackBattleCommandMagicAttack() { BackSelect(); }
	public void BackBattleCommandSkillAttack() { BackSelect(); }
	public void BackBattleCommandToolUse() { BackSelect(); }

	public BattleMenuBaseProcess GetCurrentProcess()
	{
		return currentProcess ?? attackProcess;
	}

	public void EndProcess()
	{
		if (currentProcess != null) {
			currentProcess.End();
			currentProcess = null;
		}
		CurrentCommandMenu = BattleCommand.None;
	}

	/// <summary>The labels the menu shows the chosen action in.</summary>
	public void SetActionTextUILabel(UILabel[] label)
	{
		actionText = label;
	}

	/// <summary>The monster targets follow the party's weapons again (after a change of equipment).</summary>
	public void UpdateShowMonster()
	{
		if (enemySelectManager != null && changedEquip != EQUIP_ITEM.EQUIP_ITEM_NUM) {
			enemySelectManager.UpdatePlayerAttackAttribute();
			changedEquip = EQUIP_ITEM.EQUIP_ITEM_NUM;
		}
	}

	/// <summary>The name of a monster group: its first monster's, or with_num the number standing after it.</summary>
	public static string GetMonsterGroupName(GROUP_ID group, bool with_num)
	{
		BTL_CHARA_INFO[] members = new BTL_CHARA_INFO[CBattleCharaMan.GROUP_MEMBER_MAX];
		int num = dq_battle.btlChrMan.ChooseGroup(group, members, members.Length, true, false, false, -1, false);
		if (num == 0) {
			return string.Empty;
		}
		string name;
		btl_mess.GetBtlCharaName(members[0].unit_id, out name, GROUP_ABSID.MONSTER);
		return with_num ? name + " " + num : name;
	}

	// ---------------------------------------------------------------- debug shortcuts

	void DecideAll(BattleCommand command)
	{
		for (int i = 0; i < PARTY_MAX; i++) {
			playerMoves[i].command = command;
			playerMoves[i].isSetted = true;
		}
	}

	public void DebugDecideAllGuard() { DecideAll(BattleCommand.Guard); }
	public void DebugDecideAllAttack() { DecideAll(BattleCommand.Attack); }
	public void DebugDecideAllStore() { DecideAll(BattleCommand.Store); }

	public void DebugDecideStrategyToAttack()
	{
		for (int i = 0; i < PARTY_MAX; i++) {
			playerMoves[i].operation = BattleTactics.GanganIkouze;
		}
		DecideAll(BattleCommand.Strategy);
	}
}
