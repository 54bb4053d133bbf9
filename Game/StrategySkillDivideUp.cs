using UnityEngine;

/// <summary>
/// Skill points, from the tactics window's skill button: the skill window of the member on the character tab (the
/// first at the start; a tab tap changes the member) with its setting panel, which raises or lowers one skill kind at a
/// time out of the member's unspent points. The decide button puts the member's points into the save
/// (SkillDivideUpCommon, as after a battle); back drops what was not decided and returns to the tactics window.
/// </summary>
public class StrategySkillDivideUp : StateFieldFlowBase<StrategySkillDivideUp, StrategySkillDivideUpStatus>
{
	public StrategySkillDivideUpWindow windowControl;

	private SkillRecord[] skillRecords;

	private int targetPlayer = 0;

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
		skillRecords = new SkillRecord[GUIUtility.GetCurrentPartyPlayerNum()];
		for (int i = 0; i < skillRecords.Length; i++)
		{
			skillRecords[i] = new SkillRecord();
		}
		SkillDivideUpCommon.InitSkillRecord(skillRecords);
		targetPlayer = 0;
		windowControl.Load();
		windowControl._settingWindow.Load();
		oldStatus = StrategySkillDivideUpStatus.Idling;
		currentStatus = StrategySkillDivideUpStatus.Init;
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
		StrategySkillDivideUpSettingWindow setting = windowControl._settingWindow;
		switch (currentStatus)
		{
		case StrategySkillDivideUpStatus.Init:
			if (!windowControl.IsLoaded || !setting.IsLoaded)
			{
				return;
			}
			if (!windowControl.IsCreateWindow)
			{
				windowControl.CreateStart();
			}
			if (!setting.IsCreateWindow)
			{
				setting.CreateStart();
			}
			SetNextStatus(StrategySkillDivideUpStatus.Begin);
			break;

		case StrategySkillDivideUpStatus.Begin:
			if (windowControl.IsCreateWindow && setting.IsCreateWindow)
			{
				windowControl.SetSkillRecords(skillRecords);
				windowControl.TargetPlayerIndex = targetPlayer;
				windowControl.Init();
				windowControl.SetDecideBtnInvoke(this, "PressDecide");
				windowControl.GetSkillListWindowObj().SetActive(false);
				SetTarget(targetPlayer);
				windowControl.MoveWindow(true);
				setting.MoveWindow(true);

				CharacterTabWindow tab = FieldCharacterTab.Get().characterTab;
				tab.ChangeTabKind(false, true);
				tab.Selected(targetPlayer);
				tab.InputEnabled(true);
				tab.SetTapCharacterTabDelegate(TapCharacterTab);
				CommonTitleBar.Get().GetBar().EnableCommonTitleBar(true);
				CommonTitleBar.Get().GetBar().SetCommonTitleBarText(61023);
				SetNextStatus(StrategySkillDivideUpStatus.WaitCommand);
			}
			break;

		case StrategySkillDivideUpStatus.Finish:
			windowControl.MoveWindow(false);
			setting.MoveWindow(false);
			SetNextStatus(StrategySkillDivideUpStatus.Exit);
			break;

		case StrategySkillDivideUpStatus.Exit:
			if (!isRunFinishDelegate)
			{
				if (finishDelegate != null)
				{
					finishDelegate();
				}
				isRunFinishDelegate = true;
			}
			break;
		}
		ChangeNextStatus();
	}

	// The setting panel and the window show the member's record.
	private void SetTarget(int partyOrder)
	{
		targetPlayer = partyOrder;
		windowControl.TargetPlayerIndex = partyOrder;
		windowControl._settingWindow.TargetPlayerIndex = partyOrder;
		windowControl._settingWindow.SetSkillRecord(skillRecords[partyOrder]);
		windowControl._settingWindow.SetSelectTabIndex(windowControl.SelectBtnIndex);
	}

	public void TapCharacterTab(UIRadioButton obj)
	{
		if (currentStatus == StrategySkillDivideUpStatus.WaitCommand && GUIUtility.IsPlayerIndex(obj.Data))
		{
			SetTarget(obj.Data);
		}
	}

	// The member's points go into the save as after a battle (AfterBattle.CommitSkillPoint).
	private void PressDecide()
	{
		SkillRecord record = skillRecords[targetPlayer];
		for (int i = 0; i < SkillUtility.PlayerHasSkillKindNum; i++)
		{
			SkillDivideUpCommon.UpdateSkillSystem(targetPlayer, record.records[i], i);
		}
		SkillDivideUpCommon.CommitSkillRecord(record);
		SkillDivideUpCommon.SetSkillPoint(targetPlayer, record);
		SetTarget(targetPlayer);
	}

	public override void BackButton()
	{
		if (currentStatus == StrategySkillDivideUpStatus.WaitCommand)
		{
			windowControl.MoveWindowAndDisablePanel(false);
			windowControl._settingWindow.MoveWindow(false);
			FieldCharacterTab.Get().characterTab.ChangeTabKind(false, false);
			FieldGUIManager.GUIMenu.BackStateFlow();
		}
	}

	public override void CloseButton()
	{
		base.CloseButton();
	}

	public override void BringInBack(int type)
	{
	}

	// The setting panel goes first: the window lets go of it when it is destroyed.
	protected override void Quit()
	{
		windowControl._settingWindow.MoveWindowAndDestroy();
		windowControl.MoveWindowAndDestroy();
	}
}
