/// <summary>
/// State flow of the field menu's monster team screen (the tactics window's monster team button). The team's
/// details (TeamDetailsWindow, from the save data through a TeamInfomation both windows share) show with their
/// edit button; editing brings in the stock (TeamMonsterWindow as the organize list): a monster tapped there goes
/// into the edited team (or out again), a member's panel takes it out, and the edit's end writes the team to the
/// save data. Back leaves the screen for the tactics window.
/// </summary>
public class FieldTeamOrganize : StateFieldFlowBase<FieldTeamOrganize, FieldTeamOrganizeStatus>
{
	public TeamDetailsWindow detailsWindow;

	public TeamMonsterWindow monsterWindow;

	private TeamInfomation teamInfo;

	private void Awake()
	{
		InitInstance(this);
	}

	public override void StartMenu()
	{
		FieldGUIManager.GUIMenu.SetStateFlow(GetType().FullName, this, BackButton, CloseButton, BringInBack);
		Begin();
	}

	public override void Begin()
	{
		base.Begin();
		LockInputFieldFlow();
		detailsWindow.Load();
		monsterWindow.Load();
		oldStatus = FieldTeamOrganizeStatus.Idling;
		currentStatus = FieldTeamOrganizeStatus.Init;
		updateStatus = true;
		EnableUIPanel(true);
	}

	protected override void UpdateStatus()
	{
		switch (currentStatus)
		{
		case FieldTeamOrganizeStatus.Init:
			if (!detailsWindow.IsLoaded || !monsterWindow.IsLoaded)
			{
				return;
			}
			detailsWindow.CreateStart();
			monsterWindow.CreateStart();
			SetNextStatus(FieldTeamOrganizeStatus.Begin);
			break;
		case FieldTeamOrganizeStatus.Begin:
			if (!detailsWindow.IsCreateWindow || !monsterWindow.IsCreateWindow)
			{
				break;
			}
			teamInfo = new TeamInfomation();
			detailsWindow.SetTeamInfomation(teamInfo);
			detailsWindow.BeginSetting();
			detailsWindow.SetTeamEditStartButtonDelegate(EditStart);
			detailsWindow.SetTeamEditEndButtonDelegate(EditEnd);
			detailsWindow.SetTeamMemberButtonDelegate(monsterId => monsterWindow.SetCheckMark(monsterId, false));
			monsterWindow.SetTeamInfomation(teamInfo);
			monsterWindow.isOrganizeWindow = true;
			monsterWindow.BeginSetting();
			monsterWindow.SetStockMonsterListDelegate(PressStockMonster);
			detailsWindow.ShowDetailScreen();
			UnlockInputFieldFlow();
			SetNextStatus(FieldTeamOrganizeStatus.WaitCommand);
			break;
		}
		ChangeNextStatus();
	}

	// The details' edit button: the stock of monsters the team may take comes in.
	private void EditStart()
	{
		detailsWindow.ShowOrganizeScreen();
		monsterWindow.teamId = detailsWindow.teamId;
		monsterWindow.SetListNameIsStock();
		monsterWindow.UpdateStockMonsterList(true);
		monsterWindow.MoveWindow(true);
	}

	// The organize panel's end button: the team has been written; the details show it.
	private void EditEnd()
	{
		monsterWindow.MoveWindow(false);
		detailsWindow.HideOrganizeScreen();
		detailsWindow.ShowDetailScreen();
	}

	// A stock monster joins the edited team, or leaves it when it was in; its check mark shows which.
	private void PressStockMonster(int monsterId, int index)
	{
		monsterWindow.SetCheckMark(monsterId, detailsWindow.PressStockMonsterList(monsterId), true);
	}

	public override void BackButton()
	{
		FieldGUIManager.GUIMenu.BackStateFlow();
		SetNextStatus(FieldTeamOrganizeStatus.End);
		CallQuit();
	}

	protected override void Quit()
	{
		detailsWindow.HideShowingAll();
		detailsWindow.MoveWindowAndDestroy();
		monsterWindow.MoveWindowAndDestroy();
	}
}
