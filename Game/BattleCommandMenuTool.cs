
/*
 * Runs the battle item command menu with the same status machine as the skill menu, adding Equip
 * and Unequip statuses that ToEquip and ToUnequip enter. Item use follows the skill menu's paths:
 * a party target is committed at once, character selection finishes through the
 * DecidePartyCharacter callback, and enemy selection waits on IsActionSetting. In each path the
 * chosen item id and target are passed to the process and the menu then exits.
 */
using Text = DQText.MessageWindowStringTag.Text;
using TextCategory = DQText.MessageWindowStringTag.Category;

public enum BattleCommandMenuToolStatus
{
	Idling,	//何もしていない
	[Message(TextCategory.BATTLE, Text.INIT)]Init,
	[Message(TextCategory.BATTLE, Text.BEGIN)]Begin,
	[Message(TextCategory.BATTLE, Text.WAIT_COMMAND)]WaitCommand,	//行動待ち
	
	[Message(TextCategory.BATTLE, Text.EQUIP)]Equip,
	[Message(TextCategory.BATTLE, Text.UNEQUIP)]Unequip,
	[Message(TextCategory.BATTLE, Text.USE)]Use,
	[Message(TextCategory.BATTLE, Text.USE_AND_SELECT)]UseAndSelect,
	[Message(TextCategory.BATTLE, Text.CHARACTER_SELECT)]CharacterSelect,
	[Message(TextCategory.BATTLE, Text.ENEMY_SELECT)]EnemySelect,

	[Message(TextCategory.BATTLE, Text.END)]End,
	[Message(TextCategory.BATTLE, Text.FINISH)]Finish,
	[Message(TextCategory.BATTLE, Text.EXIT)]Exit,
}

public class BattleCommandMenuTool : BattleCommandMenuBase<BattleCommandMenuTool, BattleCommandMenuToolStatus>
{
	/// <summary>
	/// toolManから移行のフラグ
	/// </summary>
	bool IsActionSetting;

	private void Awake()
	{
		InitInstance(this);
	}

	/// <summary>
	/// メニューを生成する
	/// </summary>
	public override void StartMenu()
	{
		BattleGUIMenu.Get().SetStateFlow( GetType().FullName, this,
		                                new BackMethod(this.BackButton),
		                                new CloseMethod(this.CloseButton),
		                                new BringBackMethod(this.BringInBack));
		Begin();
	}
	
	public override void Begin()
	{
		base.Begin();
		
		oldStatus = BattleCommandMenuToolStatus.Idling;
		currentStatus = BattleCommandMenuToolStatus.Init;
		updateStatus = true;

		EnableUIPanel(true);
	}
	
	public override void End()
	{
		base.End();
		updateStatus = false;
	}

		
	protected override void UpdateStatus()
	{
		switch (currentStatus)
		{
			case BattleCommandMenuToolStatus.Idling:
				break;

			case BattleCommandMenuToolStatus.Init:
            SetNextStatus(BattleCommandMenuToolStatus.Begin);
				break;
							
			case BattleCommandMenuToolStatus.Begin:
				// This lets the list window call DecidePartyCharacter when a party member is
				// chosen.
				GetListWindow().SetDecidePartyMemberMethod(DecidePartyCharacter);
				SetNextStatus(BattleCommandMenuToolStatus.WaitCommand);				
				break;
				
			case BattleCommandMenuToolStatus.WaitCommand:
				break;
				
			case BattleCommandMenuToolStatus.Equip:
				// A cursed item only shows the curse message and sets no next status. Otherwise
				// the change is confirmed, the menu returns to WaitCommand, and the use button and
				// item list colliders are turned on again.
				if (GetListWindow()._toolList.IsCurse)	//呪われ時は装備ui次に進まない
				{
					GetListWindow()._toolList.DisplayCurseMessage();
				}
				else
				{
					DecideToBack();
					SetNextStatus(BattleCommandMenuToolStatus.WaitCommand);
					//アイコン選択を有効に
					GetListWindow().SetUseButtonCollider(true);
					GetListWindow().SetItemListCollider(true);
				}
				break;
				
			case BattleCommandMenuToolStatus.Unequip:
				if (GetListWindow()._toolList.IsCurse)	//呪われ時は装備ui次に進まない
				{
					GetListWindow()._toolList.DisplayCurseMessage();
				}
				else
				{
					// When IsNotRemove is set, DecideToBack is skipped, but the menu still returns
					// to WaitCommand and the colliders are re-enabled.
					if(!GetListWindow()._toolList.IsNotRemove)	//入試no時もそのまま
						DecideToBack();
					SetNextStatus(BattleCommandMenuToolStatus.WaitCommand);
					//アイコン選択を有効に
					GetListWindow().SetUseButtonCollider(true);
					GetListWindow().SetItemListCollider(true);
				}
				break;
				
			case BattleCommandMenuToolStatus.Use:
				break;
				
			case BattleCommandMenuToolStatus.UseAndSelect:
				break;

			case BattleCommandMenuToolStatus.CharacterSelect:
				break;
				
			case BattleCommandMenuToolStatus.EnemySelect:
				// Waits for WhenEndSetAction to clear the flag, then commits the group and list
				// index that EnemySelectMngr currently holds.
				if(IsActionSetting == false)
				{
					EnemySelectManager enemySelectMgr = BattleGUIMenu.Get().EnemySelectMngr;
					SetUseToolToProcess(enemySelectMgr.GetCurrentMonsterGroupID(), enemySelectMgr.GetCurrentMonsterGroupListID());
					Exit();
					SetNextStatus(BattleCommandMenuToolStatus.End);
				}
				break;
				
			case BattleCommandMenuToolStatus.End:
				break;

			case BattleCommandMenuToolStatus.Finish:
				SetNextStatus(BattleCommandMenuToolStatus.Exit);
				break;

			case BattleCommandMenuToolStatus.Exit:
				// The finish delegate runs at most once, even over repeated passes in Exit.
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
	
		// Equip, Unequip, Use and UseAndSelect ignore a back press. CharacterSelect closes party
		// selection, and EnemySelect also backs the item use out of the process; both then return
		// to WaitCommand.
		switch(currentStatus){
		case BattleCommandMenuToolStatus.WaitCommand:
			CancelToBack();
			break;
			
		case BattleCommandMenuToolStatus.Equip:
			break;
	
		case BattleCommandMenuToolStatus.Unequip:
			break;
			
		case BattleCommandMenuToolStatus.Use:
			break;
			
		case BattleCommandMenuToolStatus.UseAndSelect:
			break;
			
		case BattleCommandMenuToolStatus.CharacterSelect:
			ChangePartySelectMode(false);
			SetNextStatus(BattleCommandMenuToolStatus.WaitCommand);
			break;
			
		case BattleCommandMenuToolStatus.EnemySelect:
			GetProcess().BackBattleCommandToolUse();
			ChangePartySelectMode(false);
			SetNextStatus(BattleCommandMenuToolStatus.WaitCommand);
			break;
		}
	}

    //このメニュー固有のステータス初期化処理 MenuManから内容移転
    protected override void Quit()
    {}

	public override void CloseButton(){/*なにもしない*/}
	public override void BringInBack(int type){}
	
	//行動を行う相手が選ばれていない時
	public void ToUseParty(){
		
		GROUP_ID group_id;
		short idx;
		// Commits the target player from the list window for the chosen item, then exits.
		// DecidePartyCharacter does the same.
		GetListWindow().GetUseTargetPlayer(out group_id, out idx);
		SetUseToolToProcess( group_id, idx);
		
		Exit();
	}
	

	
	
	//行動を起こす相手が選ばれている時
	public void ToUseWithSelect(){
		var listWindow = GetListWindow();
		
		//キャラ選択用ウィンドウを有効にする
		ChangePartySelectMode(true);
		
		//対象がパーティメンバーだった場合
		short tool = listWindow.GetUseTool();
        // The item id is converted to its battle action through itemdata so that the selection
        // icons can be enabled for that action.
        ACTION_LIST_E action = (ACTION_LIST_E)itemdata.GetActionBattleID(tool);
        listWindow.SetCharSelWindowIconEnabled(action);//薬草を持っており、キャラ選択ステートに遷移しようとするとき
		SetNextStatus(BattleCommandMenuToolStatus.CharacterSelect);
}
    public void ToUseWithEnemySelect()
    {
        // The flag is raised before the process receives WhenEndSetAction, and the EnemySelect
        // case waits until that callback lowers it.
        IsActionSetting = true;
        GetProcess().BattleCommandToolUseEnemy(UseActionMoveWindow, WhenEndSetAction);
        MoveDescriptionWindow(false);
        SetNextStatus(BattleCommandMenuToolStatus.EnemySelect);
    }

    public void ToEquip()
    {
        // Only requests the status; the curse check and the confirmation happen in UpdateStatus.
        SetNextStatus(BattleCommandMenuToolStatus.Equip);
    }

    public void ToUnequip()
    {
        SetNextStatus(BattleCommandMenuToolStatus.Unequip);
    }

    //--ここからシステム系

    private void DecidePartyCharacter()
    {
        GROUP_ID group_id;
        short idx;
        GetListWindow().GetUseTargetPlayer(out group_id, out idx);
        SetUseToolToProcess(group_id, idx);
        Exit();
    }

    //このメニュー固有の処理 MenuManから移転
    private void SetUseToolToProcess(GROUP_ID groupId, short groupListId)
    {
        // The item is always the one currently chosen in the list window; only the target comes
        // from the caller.
        short itemid = GetListWindow().GetUseTool();
        GetProcess().SetUseTool(itemid, groupId, groupListId);
    }

    private void WhenEndSetAction()
    {
        IsActionSetting = false;
    }


    public void ActionMoveWindow(bool sw)
    {
        GetCommandMenu().MoveWindowCommonForProcess(sw);

        if (sw)
        {
            // Sets the Tools command title only when the windows are being shown.
            GetCommandMenu().GetTitleScreen().SetScreenTitleText(BattleUtility.GetCommandString(BattleCommand.Tools));
        }
    }

    private void UseActionMoveWindow(bool sw)
    {
        // Shows one window and hides the other: when sw is true the monster select window is shown
        // and the list window is hidden, and when sw is false the reverse happens.
        GetCommandMenu().GetMonsterSelectWindow().MoveWindow(sw);
        GetListWindow().MoveWindow(!sw);
    }
}
