using UnityEngine;

/// <summary>
/// State flow of the strength (status) screen: the members' status on the character tabs, a tab
/// chosen at a time (Single); back returns to the top menu. Its "all" button
/// (FieldStrengthButtonAll) starts the automatic load, create and play of the whole animation.
/// </summary>
public class FieldStrength : StateFieldFlowBase<FieldStrength, FieldStrengthStatus>
{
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
		oldStatus = FieldStrengthStatus.Idling;
		currentStatus = FieldStrengthStatus.Init;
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
		if (currentStatus == FieldStrengthStatus.Init)
		{
			FieldCharacterTab.Get().characterTab.ChangeTabKind(true, true);
			CommonTitleBar.Get().GetBar().EnableCommonTitleBar(true);
			CommonTitleBar.Get().GetBar().SetCommonTitleBarText(61003);
			SetNextStatus(FieldStrengthStatus.Single);
		}
		ChangeNextStatus();
	}

	public override void BackButton()
	{
		FieldMenuCommand.Get().SendBtnCmdCancel2();
		FieldCharacterTab.Get().characterTab.ChangeTabKind(false, false);
		FieldGUIManager.GUIMenu.BackStateFlow();
		SetNextStatus(FieldStrengthStatus.End);
	}

	// Called by name from FieldStrengthButtonAll.
	private void ToAll()
	{
		SetNextStatus(FieldStrengthStatus.AllLoad);
		ChangeNextStatus();
	}
}
