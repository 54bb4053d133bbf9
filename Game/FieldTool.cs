using UnityEngine;

/// <summary>
/// State flow of the field menu's item (tool) screen: the party bag's list (panelTop; a member's
/// tab lists his own items instead), opened on the legacy item board (k_fld_itemsel). The item window's buttons ask for a sub command (use,
/// pass, equip, remove, throw away, sort) with InvokeFieldTool; the flow sends the chosen item, then the sub
/// command (and its target) through FieldMenuCommand, and waits for the board's key to come back
/// before it shows the list again. An event the menu drives (such as the memo) parks the flow in
/// DriveEvent until it has ended. Each frame the requested status is applied.
/// </summary>
public class FieldTool : StateFieldFlowBase<FieldTool, FieldToolStatus>
{
	public FieldToolCommonItemWindows panelTop;

	public FieldMenuPartySelectWindow partySelect;

	// The sub command asked for on the item window (use or pass wait for the member chosen).
	private FieldMenuCommand.Sub requestSub;

	/// <summary>Opened by the tactics window's equip: the members' tabs list only what each can equip, the first member's first.</summary>
	public bool EquipList { get; set; }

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
		panelTop.Load();
		oldStatus = FieldToolStatus.Idling;
		currentStatus = FieldToolStatus.Init;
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
		case FieldToolStatus.Init:
			if (!panelTop.IsLoaded)
			{
				return;
			}
			if (!panelTop.IsCreateWindow)
			{
				panelTop.CreateStart();
			}
			SetNextStatus(FieldToolStatus.Begin);
			break;
		case FieldToolStatus.Begin:
			if (panelTop.IsCreateWindow)
			{
				panelTop.Init();
				panelTop.ChangeList(EquipList ? 0 : GameConst.HUKURO_ID);
				// A member's tab shows his own items (those he can equip).
				FieldCharacterTab.Get().characterTab.InputEnabled(true);
				FieldCharacterTab.Get().characterTab.SetClickDelegate(ChangeHolder);
				CommonTitleBar.Get().GetBar().EnableCommonTitleBar(true);
				CommonTitleBar.Get().GetBar().SetCommonTitleBarText(EquipList ? 61022 : 61001);
				panelTop.MoveWindow(true);
				SetNextStatus(FieldToolStatus.SyncWaitCommand);
			}
			break;
		case FieldToolStatus.SyncWaitCommand:
			// The top menu's command opens the board.
			if (WaitFlowSync(GetTargetActiveKey()))
			{
				UnlockInputFieldFlow();
				SetNextStatus(FieldToolStatus.WaitCommand);
			}
			break;
		case FieldToolStatus.WaitUseCmd:
		case FieldToolStatus.PassLoad:
			// The member the item is used on or passed to: the window's face panel, its last choice cleared (two taps choose).
			panelTop.ShowCharacterWindow(true);
			panelTop.windowPrefabTag.prefabChildList[2].GetComponent<UIAreaItemPanelRadioButton>().ClearTouchInfo();
			SetNextStatus(FieldToolStatus.UseCmdTargetSelect);
			break;
		case FieldToolStatus.UseCmd:
			// Use: the item, then the use on the member; pass: the item, the pass, the receiver (the order of the face's member).
			panelTop.ShowCharacterWindow(false);
			PartyPlayerTargetSelector faces = panelTop.partyPlayerTargetSelector;
			SendItemCommand(requestSub, dq_main.SaveData.UserData.GetPartyOrderUnitID(faces.face2unitIDTBL[faces.GetSelectedPlayer()]), requestSub == FieldMenuCommand.Sub.Use ? 2 : 3);
			// A use's and a pass's messages are in the message window: the item window leaves until the board's key is back.
			panelTop.MoveWindow(false);
			SetNextStatus(FieldToolStatus.WaitSyncFlow);
			break;
		case FieldToolStatus.Equip:
		case FieldToolStatus.Remove:
		case FieldToolStatus.Discard:
			// The member's item, then its equip, removal or throwing away.
			SendItemCommand(requestSub, 0, 2);
			// A throwing away's question and messages are in the message window: the item window leaves until the board's key is back.
			if (requestSub == FieldMenuCommand.Sub.Through) panelTop.MoveWindow(false);
			SetNextStatus(FieldToolStatus.WaitSyncFlow);
			break;
		case FieldToolStatus.Sort:
			// The item, the sort, then the kind of sort (the board's first).
			SendItemCommand(FieldMenuCommand.Sub.Sort, 0, 3);
			panelTop.SortedItem();
			SetNextStatus(FieldToolStatus.WaitSyncFlow);
			break;
		case FieldToolStatus.WaitSyncFlow:
			// The board's key is back once the commands have run: the list shows the bag as it is now.
			FieldMenuCommand.RecordMenuCommand pending = null;
			FieldMenuCommand.Get().GetCurrentCommand(ref pending);
			if (pending == null && dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse(GetTargetActiveKey()))
			{
				panelTop.SetItemList(panelTop.ListOrder);
				panelTop.MoveWindow(true);
				SetNextStatus(FieldToolStatus.WaitCommand);
			}
			break;
		}
		ChangeNextStatus();
	}

	protected override string GetTargetActiveKey()
	{
		return "k_fld_itemsel";
	}

	/// <summary>
	/// The selected bag item (the board's OK), then the sub command on the member at order index to,
	/// and the steps after it: count commands in all.
	/// </summary>
	private void SendItemCommand(FieldMenuCommand.Sub sub, int to, int count)
	{
		FieldMenuCommand.MCParam param = new FieldMenuCommand.MCParam();
		param.type = FieldMenuCommand.MCType.Action;
		param.actionCmd.mainCmd = FieldMenuCommand.Main.Tool;
		param.actionCmd.subCmd = sub;
		param.actionCmd.objectIndex = panelTop.GetSelectedCarryItemID();
		param.actionCmd.fromOrderIndex = panelTop.ListOrder;
		param.actionCmd.toOrderIndex = to;
		for (int i = 0; i < count; i++)
		{
			FieldMenuCommand.Get().SendBtnCmdOK2(ref param);
		}
	}

	public override void BackButton()
	{
		if (currentStatus != FieldToolStatus.WaitCommand)
		{
			return;
		}
		FieldMenuCommand.Get().SendBtnCmdCancel2();
		FieldCharacterTab.Get().characterTab.InputEnabled(false);
		FieldCharacterTab.Get().characterTab.SetClickDelegate(null);
		panelTop.MoveWindowAndDisablePanel(false);
		FieldGUIManager.GUIMenu.BackStateFlow();
		SetNextStatus(FieldToolStatus.End);
	}

	protected override void Quit()
	{
		currentStatus = FieldToolStatus.End;
		if (panelTop.IsCreateWindow)
		{
			panelTop.MoveWindowAndDestroy();
		}
	}

	public override void BringInBack(int type)
	{
		panelTop.MoveWindow(true);
	}

	/// <summary>
	/// The sub command chosen on the item window decides the next status.
	/// </summary>
	public void InvokeFieldTool(FieldMenuCommand.Sub sub)
	{
		requestSub = sub;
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
		case FieldMenuCommand.Sub.Through:
			SetNextStatus(FieldToolStatus.Discard);
			break;
		case FieldMenuCommand.Sub.Sort:
			SetNextStatus(FieldToolStatus.Sort);
			break;
		}
	}

	/// <summary>A tap on member index's tab, while a command is awaited: the list shows his items.</summary>
	private void ChangeHolder(int index)
	{
		if (currentStatus == FieldToolStatus.WaitCommand)
		{
			panelTop.ChangeList(index);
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
