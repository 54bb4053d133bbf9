
/*
 * Runs the battle skill command menu as a status machine that is driven by repeated UpdateStatus
 * passes. StartMenu registers this menu's back, close and bring-back handlers with BattleGUIMenu
 * and then restarts the machine, which steps from Init through Begin to WaitCommand. The public
 * ToUse methods choose how the skill is targeted: a party member or no target is committed at
 * once, while character, enemy and monster-team selection each enter their own status.
 * IsActionSetting is shared between these entry points and the callbacks that clear it. The enemy
 * and team statuses wait until it is false before passing the skill and target to the process and
 * exiting.
 */
using Text = DQText.MessageWindowStringTag.Text;
using Tag = DQText.MessageWindowStringTag.TagKind;
using TextCategory = DQText.MessageWindowStringTag.Category;

/// <summary>
/// Every member except Idling carries a Message attribute that tags it with battle text.
/// </summary>
public enum BattleCommandMenuSkillStatus
{
	Idling,	//何もしていない
	[Message(TextCategory.BATTLE, Text.INIT)]Init,
	[Message(TextCategory.BATTLE, Text.BEGIN)]Begin,
	[Message(TextCategory.BATTLE, Text.WAIT_COMMAND)]WaitCommand,	//行動待ち


	[Message(TextCategory.BATTLE, Text.USE_AND_SELECT)]UseAndSelect,
	[Message(TextCategory.BATTLE, Text.CHARACTER_SELECT)]CharacterSelect,
	[Message(TextCategory.BATTLE, Text.ENEMY_SELECT)]EnemySelect,
	[Message(TextCategory.BATTLE, Text.MONSTER_TEAM_SELECT)]MonsterTeamSelect,

	[Message(TextCategory.BATTLE, Text.END)]End,
	[Message(TextCategory.BATTLE, Text.FINISH)]Finish,
	[Message(TextCategory.BATTLE, Text.EXIT)]Exit,
}

public class BattleCommandMenuSkill : BattleCommandMenuBase<BattleCommandMenuSkill, BattleCommandMenuSkillStatus>
{
	/// <summary>
	/// swordManから移行
	/// </summary>
	bool IsActionSetting;

	private void Awake()
	{
		// Hands this component to the base class's InitInstance when it wakes, before any menu
		// call is made on it.
		InitInstance(this);
	}

	/// <summary>
	/// メニューを生成する
	/// </summary>
	public override void StartMenu()
	{
		// The handlers are registered under the full type name before Begin, so that the back
		// handling is in place once the machine starts.
		BattleGUIMenu.Get().SetStateFlow( GetType().FullName, this,
		                                new BackMethod(this.BackButton),
		                                new CloseMethod(this.CloseButton),
		                                new BringBackMethod(this.BringInBack));
		Begin();
	}
	
	public override void Begin()
	{
		base.Begin();
		
		//ステータス初期化
		oldStatus = BattleCommandMenuSkillStatus.Idling;
		currentStatus = BattleCommandMenuSkillStatus.Init;
		updateStatus = true;

		//メニュー表示
		EnableUIPanel(true);
	}
	
	public override void End()
	{
		base.End();
		updateStatus = false;
	}
	
	protected override void UpdateStatus()
	{
		// Each pass handles the current status and then calls ChangeNextStatus, which the
		// SetNextStatus calls in the cases depend on.
		switch (currentStatus)
		{
			case BattleCommandMenuSkillStatus.Idling:
				break;

			case BattleCommandMenuSkillStatus.Init:
            SetNextStatus(BattleCommandMenuSkillStatus.Begin);
				break;
							
			case BattleCommandMenuSkillStatus.Begin:
			//なにがあるか見てから処理
            GetListWindow().SetDecidePartyMemberMethod(DecidePartyCharacter);
            SetNextStatus(BattleCommandMenuSkillStatus.WaitCommand);
				break;
				
			// Nothing happens here; the status only changes when a ToUse method or BackButton is
			// called from outside.
			case BattleCommandMenuSkillStatus.WaitCommand:
				break;


			case BattleCommandMenuSkillStatus.UseAndSelect:
				
				break;
								
			case BattleCommandMenuSkillStatus.CharacterSelect:
				
			
				break;
				
			case BattleCommandMenuSkillStatus.EnemySelect:
				// Waits for WhenEndSetAction to clear the flag. It then reads the group and list
				// index that EnemySelectMngr currently holds and commits them as the target.
				if(IsActionSetting == false)
				{
					EnemySelectManager enemySelectMgr = BattleGUIMenu.Get().EnemySelectMngr;
					SetUseAbilityToProcess(enemySelectMgr.GetCurrentMonsterGroupID(), enemySelectMgr.GetCurrentMonsterGroupListID());
					Exit();
					SetNextStatus(BattleCommandMenuSkillStatus.End);
				}
				break;
			
			case BattleCommandMenuSkillStatus.MonsterTeamSelect:
				if (IsActionSetting == false)
				{
					var enemySelectMgr = BattleGUIMenu.Get().EnemySelectMngr;
					var listWindow = GetListWindow();
					int monsterTeamIndex = GetListWindow().GetMonsterTeamButtonIndex();
					UIDebug.Log("MonsterTeamIndex:" + monsterTeamIndex);
					// Only 0 and 1 are valid team indices. For example, -1 or 2 is logged as a
					// warning and treated as 0.
					if(monsterTeamIndex < 0 || monsterTeamIndex > 1)
					{
						UIDebug.LogWarning("InvalidMonsterTeamIndex!");
						monsterTeamIndex = 0;
					}
					//コマンド算出担当に、左右どちらの軍を呼ぶかを指示する。
					battle_cmd.DQCmdBattleMan.NowCallingTeam(monsterTeamIndex);
					// The team is passed to battle_cmd.DQCmdBattleMan before the skill is
					// committed. The selector window is then closed and its selection reset before
					// Exit.
					SetUseAbilityToProcess(enemySelectMgr.GetCurrentMonsterGroupID(), enemySelectMgr.GetCurrentMonsterGroupListID());
					listWindow.MoveMonsterTeamSelecterWindow(false);
					listWindow.ResetMonsterTeamSelect();
					Exit();
					SetNextStatus(BattleCommandMenuSkillStatus.End);
				}
				break;
			case BattleCommandMenuSkillStatus.End:
				break;
				
			case BattleCommandMenuSkillStatus.Finish:
				SetNextStatus(BattleCommandMenuSkillStatus.Exit);
				break;

			case BattleCommandMenuSkillStatus.Exit:
				//継承クラス側で終了処理を行った後に、親クラスの終了処理(ここ)を最期に行う？
				if(isRunFinishDelegate == false)
				{
					if(finishDelegate != null) finishDelegate();
					isRunFinishDelegate = true;
				}
				break;
		}
		ChangeNextStatus();
	}

	public override void BackButton(){
	
		// Every handled status except WaitCommand and UseAndSelect closes its selection view and
		// returns to WaitCommand. WaitCommand cancels the whole menu, and UseAndSelect ignores the
		// back press.
		switch(currentStatus){
		case BattleCommandMenuSkillStatus.WaitCommand:
			CancelToBack();
			break;
			
		case BattleCommandMenuSkillStatus.UseAndSelect:
			break;
			
		case BattleCommandMenuSkillStatus.CharacterSelect:
			ChangePartySelectMode(false);
			SetNextStatus(BattleCommandMenuSkillStatus.WaitCommand);
			break;
			
		case BattleCommandMenuSkillStatus.EnemySelect:
			// Before the party-select mode is closed, the process is told to back out of the
			// enemy-targeted skill.
			GetProcess().BackBattleCommandSkillAttack();
			ChangePartySelectMode(false);
			SetNextStatus(BattleCommandMenuSkillStatus.WaitCommand);
			break;

		case BattleCommandMenuSkillStatus.MonsterTeamSelect:
			ChangeMonsterTeamSelectMode(false);
			SetNextStatus(BattleCommandMenuSkillStatus.WaitCommand);
			break;
		}
	}
	
	//このメニュー固有のステータス初期化処理 MenuManから内容移転
	protected override void Quit()
	{
	}
	
	public override void CloseButton(){/*なにもしない*/}
	public override void BringInBack(int type){}
		
	//行動を行う相手が選ばれていない時
	public void ToUseParty(){
		GROUP_ID group_id;
		short idx;
		// Commits the target player chosen in the list window as the skill target and then closes
		// the menu. ToUseNoTargetSelect and DecidePartyCharacter do the same.
		GetListWindow().GetUseTargetPlayer(out group_id, out idx);
		SetUseAbilityToProcess( group_id, idx);
		

		Exit();
	}
	
	//対象不要な行動
	public void ToUseNoTargetSelect(){
		GROUP_ID group_id;
		short idx;
		GetListWindow().GetUseTargetPlayer(out group_id, out idx);
		SetUseAbilityToProcess( group_id, idx);
		Exit();
	}
	
	
	//行動を起こす相手が選ばれている時
	public void ToUseWithSelect(){
		var listWindow = GetListWindow();
		
		//キャラ選択用ウィンドウを有効にする
		ChangePartySelectMode(true);
		
		//対象がパーティメンバーだった場合

		ACTION_LIST_E skill = listWindow.GetUseSkill();
		listWindow.SetCharSelWindowIconEnabled(skill);
		
		SetNextStatus(BattleCommandMenuSkillStatus.CharacterSelect);
}
    public void ToUseWithEnemySelect()
    {
        // The flag is raised before the process receives WhenEndSetAction, and the EnemySelect
        // case waits until that callback lowers it again.
        IsActionSetting = true;
        GetProcess().BattleCommandSkillAttackEnemy(AttackActionMoveWindow, WhenEndSetAction);
        MoveDescriptionWindow(false);
        SetNextStatus(BattleCommandMenuSkillStatus.EnemySelect);
    }

    public void ToUseWithMonsterTeamSelect()
    {
        // Raised here and lowered by WhenClickTeamButton. Until then, the MonsterTeamSelect case
        // leaves the selection open.
        IsActionSetting = true;
        ChangeMonsterTeamSelectMode(true);
        SetActionTextAndIcon();
        SetNextStatus(BattleCommandMenuSkillStatus.MonsterTeamSelect);
    }

    //--ここからシステム系

    /// <summary>
    /// モンスターチーム選択モードの変更
    /// </summary>
    /// <param name="on"></param>
    private void ChangeMonsterTeamSelectMode(bool on)
    {
        var listWindow = GetListWindow();
        // The team selector and the description window are moved in opposite directions, and the
        // list window's previous result is reset each time.
        listWindow.MoveMonsterTeamSelecterWindow(on);
        MoveDescriptionWindow(!on);
        listWindow.ResetResult();
    }

    private void WhenClickTeamButton()
    {
        IsActionSetting = false;
    }

    /// <summary>
    /// ヘルパー：モンスターチーム選択ウィンドウのアクション名と行動のアイコンを設定
    /// </summary>
    private void SetActionTextAndIcon()
    {
        //アクションの情報を取得
        var listWindow = GetListWindow();
        ACTION_LIST_E action = listWindow.GetUseSkill();
        // Looks up the action data for the chosen skill so that its effectType can choose the
        // icon.
        ACTION_DATA actionData = btl_act.bactGetActionData(action);

        //情報を設定
        PrefabChildTag comTag = listWindow.windowPrefabTag.prefabChildList[3];
        UILabel text = comTag.textList[1];
        UISprite sprite = comTag.spriteList[0];
        listWindow.SetTagString(text, 0, MsgUtility.GetActionName(action), false);
        listWindow.SetLabelText(text, 62124);//こうどうする！
        sprite.spriteName = AbilityUtility.GetIconName(actionData.effectType);

    }

    //このメニュー固有のキャラクターステータス変更処理
    private void DecidePartyCharacter()
    {
        GROUP_ID group_id;
        short idx;
        GetListWindow().GetUseTargetPlayer(out group_id, out idx);
        SetUseAbilityToProcess(group_id, idx);
        Exit();
    }

    //このメニュー固有の処理 MenuManから移転
    private void SetUseAbilityToProcess(GROUP_ID groupId, short groupListId)
	{
		ACTION_LIST_E ability = GetListWindow().GetUseSkill();
		// The skill is always the one currently chosen in the list window; only the target comes
		// from the caller.
		GetProcess().SetUseSkill(ability, groupId, groupListId);
	}
	
	private void WhenEndSetAction()
	{
		IsActionSetting = false;
	}

	public void ActionMoveWindow(bool sw)
	{
		// Moves the shared command windows, and sets the Ability command title only when the
		// windows are being shown.
		GetCommandMenu().MoveWindowCommonForProcess(sw);

		if(sw)
		{
			GetCommandMenu().GetTitleScreen().SetScreenTitleText(BattleUtility.GetCommandString(BattleCommand.Ability));
		}
	}

    public void WhenDecide()
    {
        // Hides the battle command label on the title screen.
        GetCommandMenu().GetTitleScreen().EnableBattleCommandLabel(false);
    }

    private void AttackActionMoveWindow(bool sw)
    {
        // Shows one window and hides the other: when sw is true the monster select window is shown
        // and the list window is hidden, and when sw is false the reverse happens.
        GetCommandMenu().GetMonsterSelectWindow().MoveWindow(sw);
        GetListWindow().MoveWindow(!sw);
    }
}
