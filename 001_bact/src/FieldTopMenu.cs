using UnityEngine;

/// <summary>
/// State flow of the field menu's top (command) screen. PressMagic, called by name from the magic
/// button, asks the menu driver for the magic command of the member on the magic screen's tab.
/// </summary>
public class FieldTopMenu : StateFieldFlowBase<FieldTopMenu, FieldTopMenuStatus>
{
	public FieldTopMenuWindow windowControl;

	private bool moveStart = true;

	/// <summary>
	/// False while another flow (the travel-spell shortcut) drives the menu, so the top menu's
	/// buttons do not start their own window moves.
	/// </summary>
	public bool canMoveStart
	{
		get { return moveStart; }
		set { moveStart = value; }
	}

	/// <summary>
	/// True once the window exists and the flow is not on its way out (End and after).
	/// </summary>
	public bool IsReady
	{
		get
		{
			return windowControl != null && windowControl.IsCreateWindow && currentStatus < FieldTopMenuStatus.End;
		}
	}

	private void Awake()
	{
		InitInstance(this);
	}

	/// <summary>
	/// The field menu opens on this screen: it is the first entry of the menu's back/close stack.
	/// </summary>
	public override void StartMenu()
	{
		FieldGUIManager.GUIMenu.SetStateFlow(GetType().FullName, this, BackButton, CloseButton, BringInBack);
		Begin();
	}

	public override void Begin()
	{
		base.Begin();
		windowControl.Load();
		oldStatus = FieldTopMenuStatus.Idling;
		currentStatus = FieldTopMenuStatus.Init;
		updateStatus = true;
		EnableUIPanel(true);
	}

	protected override void UpdateStatus()
	{
		switch (currentStatus)
		{
		case FieldTopMenuStatus.Init:
			// Polls until the window's prefab has loaded.
			if (!windowControl.IsLoaded)
			{
				return;
			}
			if (!windowControl.IsCreateWindow)
			{
				windowControl.CreateStart();
			}
			SetNextStatus(FieldTopMenuStatus.Begin);
			break;
		case FieldTopMenuStatus.Begin:
			if (windowControl.IsCreateWindow)
			{
				windowControl.MoveWindow(true);
				SetNextStatus(FieldTopMenuStatus.WaitCommand);
			}
			break;
		}
		ChangeNextStatus();
	}

	// The menu closes: the window moves out and is destroyed.
	protected override void Quit()
	{
		currentStatus = FieldTopMenuStatus.End;
		if (windowControl.IsCreateWindow)
		{
			windowControl.MoveWindowAndDestroy();
		}
	}

	/// <summary>
	/// While a member is talked to from the top menu the window is moved out, and back in after.
	/// </summary>
	public void SetDisplayInExceptionalTalkMode(bool sw)
	{
		if (windowControl != null && windowControl.IsCreateWindow)
		{
			windowControl.MoveWindow(!sw);
		}
	}

	private void PressMagic()
	{
		if (FieldMenuCommand.Get() != null)
		{
			FieldMenuCommand.MCParam param = new FieldMenuCommand.MCParam();
			param.type = FieldMenuCommand.MCType.Command;
			param.command.mainCmd = FieldMenuCommand.Main.Magic;
			param.command.fromOrderIndex = FieldMagic.Get().selectedTab;
			FieldMenuCommand.Get().SendChangeCharacter(ref param);
		}
	}
}
