using UnityEngine;

/// <summary>
/// State flow of the field menu's top (command) screen. Its window's buttons (FieldTopMenuWindow's
/// invoke slots, wired by the scene: items, spells, status, tactics, talk, suspend save, return to title, alchemy pot) call the Press
/// methods by name; each moves the top window out and starts its screen, whose back comes back here
/// (BringInBack). The tactics button shows the tactics window (StrategyTopMenuWindow: tactics,
/// marching order, equip, HP full, record of battle, then skill points, alchemy pot, monster team
/// as the extra buttons, and the settings button), a second entry on the back stack.
/// PressMagic asks the menu driver for the magic command of the member on the magic screen's tab.
/// </summary>
public class FieldTopMenu : StateFieldFlowBase<FieldTopMenu, FieldTopMenuStatus>
{
	public FieldTopMenuWindow windowControl;

	public StrategyTopMenuWindow strategyWindowControl;

	// The tactics window's extra buttons, after its first five.
	private static readonly StrategyTopMenuWindow.Button[] StrategyAddButtons =
	{
		StrategyTopMenuWindow.Button.Skill,
		StrategyTopMenuWindow.Button.AlchemyPot,
		StrategyTopMenuWindow.Button.TeamOrganization,
	};

	// The tactics window's invokeInf entry of the settings button, after one entry per Button and
	// the return-to-title entry.
	private const int StrategySettingInvoke = (int)StrategyTopMenuWindow.Button.Num + 1;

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
		// The menu's messages are the shop table's (the screens that change it put it back).
		TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
		// The character tabs with the back and close buttons, the screens' title bar, and the
		// clock, battery and gold (CommonOther) stay under every screen of the menu.
		FieldCharacterTab tab = FieldCharacterTab.Get();
		FieldGUIManager.GUIMenu.SetStateFlow(tab.GetType().FullName, tab, tab.BackButton, tab.CloseButton, tab.BringInBack);
		tab.Begin();
		CommonOther other = CommonOther.Get();
		FieldGUIManager.GUIMenu.SetStateFlow(other.GetType().FullName, other, other.BackButton, other.CloseButton, other.BringInBack);
		other.Begin();
		CommonTitleBar bar = CommonTitleBar.Get();
		FieldGUIManager.GUIMenu.SetStateFlow(bar.GetType().FullName, bar, bar.BackButton, bar.CloseButton, bar.BringInBack);
		bar.Begin();
		FieldGUIManager.GUIMenu.SetStateFlow(GetType().FullName, this, BackButton, CloseButton, BringInBack);
		Begin();
	}

	public override void Begin()
	{
		base.Begin();
		windowControl.Load();
		strategyWindowControl.Load();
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
			if (!windowControl.IsLoaded || !strategyWindowControl.IsLoaded)
			{
				return;
			}
			if (!windowControl.IsCreateWindow)
			{
				windowControl.CreateStart();
			}
			if (!strategyWindowControl.IsCreateWindow)
			{
				strategyWindowControl.CreateStart();
				strategyWindowControl.SetUpAddButton((int)StrategyTopMenuWindow.Button.NumMax, StrategyAddButtons);
				strategyWindowControl.SetUpSettingButton(StrategySettingInvoke);
				strategyWindowControl.SetUpReturnToTitleButton((int)StrategyTopMenuWindow.Button.Num);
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
		if (strategyWindowControl.IsCreateWindow)
		{
			strategyWindowControl.MoveWindowAndDestroy();
		}
	}

	// A screen started from here came back: the top window comes in again, with the close button.
	public override void BringInBack(int type)
	{
		windowControl.MoveWindow(true);
		FieldCharacterTab.Get().SetInCloseOutBackClose();
	}

	// The tactics window's back entry: back and a screen's return bring it in again.
	private void StrategyBackButton()
	{
		strategyWindowControl.MoveWindow(false);
		FieldGUIManager.GUIMenu.BackStateFlow();
	}

	private void StrategyBringInBack(int type)
	{
		strategyWindowControl.MoveWindow(true);
	}

	// The top or tactics window moves out (unless another flow drives the menu) and the screen
	// starts; back now goes back to it.
	private void StartSubMenu(GUIDelayWindow from, StateFlowBase flow)
	{
		if (canMoveStart)
		{
			from.MoveWindow(false);
			FieldCharacterTab.Get().SetOutCloseInBackClose();
		}
		flow.StartMenu();
	}

	private void SendMainCommand(FieldMenuCommand.Main main)
	{
		FieldMenuCommand.MCParam param = new FieldMenuCommand.MCParam();
		param.type = FieldMenuCommand.MCType.Command;
		param.command.mainCmd = main;
		FieldMenuCommand.Get().SendChangeCharacter(ref param);
	}

	// ---- the top window's buttons ----

	private void PressTool()
	{
		FieldTool.Get().EquipList = false;
		StartSubMenu(windowControl, FieldTool.Get());
		SendMainCommand(FieldMenuCommand.Main.Tool);
	}

	private void PressStrength()
	{
		StartSubMenu(windowControl, FieldStrength.Get());
		SendMainCommand(FieldMenuCommand.Main.Strength);
	}

	private void PressStrategy()
	{
		windowControl.MoveWindow(false);
		FieldCharacterTab.Get().SetOutCloseInBackClose();
		FieldGUIManager.GUIMenu.SetStateFlow(typeof(StrategyTopMenuWindow).FullName, this, StrategyBackButton, CloseButton, StrategyBringInBack);
		strategyWindowControl.MoveWindow(true);
	}

	// Talk: the party chat under the menu (the main loop runs it for the menu, dq_main), its member touch flow on top.
	private void PressTalkParty()
	{
		dq_menu.DQCmdArg.partytalk = true;
		StartSubMenu(windowControl, TalkPartyMember.Get());
	}

	private void PressSuspendSave()
	{
		StartSubMenu(windowControl, FieldSuspend.Get());
	}

	private void PressTopReturnTitle()
	{
		StartSubMenu(windowControl, FieldReturnTitle.Get());
	}

	private void PressTopAlchemyPot()
	{
		StartSubMenu(windowControl, FieldAlchemyPot.Get());
	}

	// ---- the tactics window's buttons ----

	private void PressChange()
	{
		StartSubMenu(strategyWindowControl, StrategyChange.Get());
	}

	private void PressRearrangement()
	{
		StartSubMenu(strategyWindowControl, StrategyRearrangement.Get());
	}

	// Equip: the item screen on the first member's tab, listing what he can equip (equip and remove as on his tab).
	private void PressEquip()
	{
		FieldTool.Get().EquipList = true;
		StartSubMenu(strategyWindowControl, FieldTool.Get());
		SendMainCommand(FieldMenuCommand.Main.Tool);
	}

	private void PressHpFull()
	{
		SendMainCommand(FieldMenuCommand.Main.HpFull);
	}

	private void PressRecord()
	{
		StartSubMenu(strategyWindowControl, FieldRecordOfBattle.Get());
	}

	private void PressSkill()
	{
		StartSubMenu(strategyWindowControl, StrategySkillDivideUp.Get());
	}

	private void PressAlchemyPot()
	{
		StartSubMenu(strategyWindowControl, FieldAlchemyPot.Get());
	}

	private void PressTeamOrganization()
	{
		StartSubMenu(strategyWindowControl, FieldTeamOrganize.Get());
	}

	private void PressReturnTitle()
	{
		StartSubMenu(strategyWindowControl, FieldReturnTitle.Get());
	}

	private void PressSetting()
	{
		StartSubMenu(strategyWindowControl, SettingVirtualPad.Get());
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
		StartSubMenu(windowControl, FieldMagic.Get());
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
