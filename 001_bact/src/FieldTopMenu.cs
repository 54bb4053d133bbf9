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
