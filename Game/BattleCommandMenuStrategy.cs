
/*
 * Runs the battle strategy command menu with the same status machine as the other command menus.
 * StartMenu registers the handlers and Begin restarts the machine at Init, which moves through
 * Begin to WaitCommand and then waits. The choice is made outside the machine:
 * DecidePlayerStrategy records Use, reads the tactics from the list window, hands them to the
 * process and exits.
 */
using Text = DQText.MessageWindowStringTag.Text;
using Tag = DQText.MessageWindowStringTag.TagKind;
using TextCategory = DQText.MessageWindowStringTag.Category;

public enum BattleCommandMenuStrategyStatus
{
	Idling,	//何もしていない
	[Message(TextCategory.BATTLE, Text.INIT)]Init,
	[Message(TextCategory.BATTLE, Text.BEGIN)]Begin,
	[Message(TextCategory.BATTLE, Text.WAIT_COMMAND)]WaitCommand,	//行動待ち
	
	[Message(TextCategory.BATTLE, Text.USE)]Use,

	[Message(TextCategory.BATTLE, Text.END)]End,
	[Message(TextCategory.BATTLE, Text.FINISH)]Finish,
	[Message(TextCategory.BATTLE, Text.EXIT)]Exit,
}


public class BattleCommandMenuStrategy : BattleCommandMenuBase<BattleCommandMenuStrategy, BattleCommandMenuStrategyStatus>
{
	//一時的なメンバ
	private BattleCommandMenuStrategyStatus latestAction;
	//-------- ステータス順列 ここから

	public BattleCommandMenuStrategyStatus latestStrategyAction
	{
			get{
			return latestAction;
		}
		private set
		{
			latestAction = value;
		}
	}

	//-------- ステータス順列 ここまで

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
		
		//ステータス初期化
		oldStatus = BattleCommandMenuStrategyStatus.Idling;
		// Every Begin restarts the machine at Init, and End turns updateStatus off again.
		currentStatus = BattleCommandMenuStrategyStatus.Init;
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
			case BattleCommandMenuStrategyStatus.Idling:
				break;

			case BattleCommandMenuStrategyStatus.Init:
						
			SetNextStatus(BattleCommandMenuStrategyStatus.Begin);
				break;
							
			case BattleCommandMenuStrategyStatus.Begin:
				UIDebug.Log("BattleCommandMenuStrategy Start!");
            SetNextStatus(BattleCommandMenuStrategyStatus.WaitCommand);
				break;
				
			// WaitCommand and Use do nothing here; the status only changes when a method is called
			// from outside.
			case BattleCommandMenuStrategyStatus.WaitCommand:
				break;
			
			case BattleCommandMenuStrategyStatus.Use:
				break;
			
			case BattleCommandMenuStrategyStatus.End:
				break;
				
			case BattleCommandMenuStrategyStatus.Finish:
				SetNextStatus(BattleCommandMenuStrategyStatus.Exit);
				break;
				
			case BattleCommandMenuStrategyStatus.Exit:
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


	
    public override void BackButton()
    {
        switch (currentStatus)
        {
            // Only WaitCommand reacts to a back press, by cancelling the menu; Use ignores it.
            case BattleCommandMenuStrategyStatus.WaitCommand:
                CancelToBack();
                break;
            case BattleCommandMenuStrategyStatus.Use:
                break;
        }
    }
	
	//このメニュー固有のステータス初期化処理 MenuManから内容移転
	protected override void Quit()
	{
	}
	
	public override void CloseButton(){/*なにもしない*/}
	public override void BringInBack(int type){}

	public void DecidePlayerStrategy()
	{
		// The Use record is written before the tactics are sent to the process and the menu exits.
		latestAction = BattleCommandMenuStrategyStatus.Use;
		BattleTactics tactics = GetListWindow().GetUseTactics();
		GetProcess().SetUseStrategy(tactics);
		Exit();
	}

	public void ActionMoveWindow(bool sw)
	{
		// Moves the shared command windows, and sets the Strategy command title only when the
		// windows are being shown.
		GetCommandMenu().MoveWindowCommonForProcess(sw);

		if(sw)
		{
			GetCommandMenu().GetTitleScreen().SetScreenTitleText(BattleUtility.GetCommandString(BattleCommand.Strategy));
		}
	}

    public void WhenDecide()
    {
        GetCommandMenu().GetTitleScreen().EnableBattleCommandLabel(false);
    }

}
