using UnityEngine;

/// <summary>
/// State flow of the field menu's item (tool) screen. The item window's buttons ask for a
/// sub command (use, pass, equip, remove, sort) with InvokeFieldTool; an event the menu drives
/// (such as the memo) parks the flow in DriveEvent until it has ended. Each frame the requested
/// status is applied.
/// </summary>
public class FieldTool : StateFieldFlowBase<FieldTool, FieldToolStatus>
{
	public FieldToolCommonItemWindows panelTop;

	public FieldMenuPartySelectWindow partySelect;

	private void Awake()
	{
		InitInstance(this);
	}

	protected override void UpdateStatus()
	{
		ChangeNextStatus();
	}

	/// <summary>
	/// The sub command chosen on the item window decides the next status; Through asks for none.
	/// </summary>
	public void InvokeFieldTool(FieldMenuCommand.Sub sub)
	{
		switch (sub)
		{
		case FieldMenuCommand.Sub.Use:
			SetNextStatus(FieldToolStatus.WaitUseCmd);
			break;
		case FieldMenuCommand.Sub.Transfer:
			SetNextStatus(FieldToolStatus.PassLoad);
			break;
		case FieldMenuCommand.Sub.Equip:
			SetNextStatus(FieldToolStatus.Equip);
			break;
		case FieldMenuCommand.Sub.Remove:
			SetNextStatus(FieldToolStatus.Remove);
			break;
		case FieldMenuCommand.Sub.Sort:
			SetNextStatus(FieldToolStatus.Sort);
			break;
		}
	}

	// 使う相手を選んだ (PartyPlayerTargetSelector から名前で呼ばれる)
	private void ToUseMessage()
	{
		SetNextStatus(FieldToolStatus.UseCmd);
	}

	/// <summary>
	/// Returns the item window to the item description view after a list item is touched.
	/// </summary>
	public void SettingActiveListTouch()
	{
		panelTop.ShowDescriptionWindow(true);
		panelTop.ShowCharacterWindow(false);
		panelTop.ShowButtonsWindow(true);
		SetNextStatus(FieldToolStatus.WaitCommand);
	}

	// 外部イベントが始まった
	public void SetStartMenuEventDrivenEnd()
	{
		SetNextStatus(FieldToolStatus.DriveEvent);
	}

	// 外部イベントが終わり始めた
	public void SetEndMenuEventDrivenBegin()
	{
		SetNextStatus(FieldToolStatus.DriveEventEnd);
	}

	// 外部イベントが終わった: コマンド選択に戻る
	public void SetEndMenuEventDrivenEnd()
	{
		SetNextStatus(FieldToolStatus.WaitCommand);
	}
}
