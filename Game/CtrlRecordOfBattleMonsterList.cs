using System;
using UnityEngine;

/// <summary>
/// Runs the battle-record monster list as a state machine. Each UpdateCommand call runs the one
/// handler chosen by monsterListStatus. Handlers move on by writing monsterListStatus, usually to a
/// Term state whose handler then copies nextStatus. All filtering and paging work on the shared
/// mons_dic.SudueMonsterList display list.
/// </summary>
public class CtrlRecordOfBattleMonsterList
{
	/// <summary>
	/// Degrees added or taken from the model's Y rotation per rotate press. Since 5.625 * 16 = 90,
	/// sixteen presses from zero reach the clamp that RotateLimit applies to some models.
	/// </summary>
	public const float ROTATION_UNIT = 5.625f;

	/// <summary>
	/// Bound for RotateLimit, used as both +90 and -90, and only for the two unique ids that
	/// RotateLimit checks.
	/// </summary>
	public const float SPECIFIC_ROTATION_LIMIT = 90f;

	/// <summary>
	/// Header message id for the three-choice sort prompt opened in InitSortFunc.
	/// </summary>
	public const int MSG_ID_SORT_HEAD = 1270;

	public const int MSG_ID_SUBTITLE_ALL_MONSTER = 737;

	public const int MSG_ID_SUBTITLE_HABITAT = 738;

	public const int MSG_ID_SUBTITLE_LINEAGE = 739;

	private const int MSG_ID_COMPLETE_OFFSET = 1200;

	private FieldBackCloseButtonWindow pBackCloseBtn;

	private RecordOfBattleMonsterListWindow pMonsterListWindow;

	private RecordOfBattleHabitatListWindow pHabitatListWindow;

	private RecordOfBattleLineageListWindow pLineageListWindow;

	private RecordOfBattleMonsterDetailWindow pMonsterDetailWindow;

	private RecordOfBattleMonsterListTopWindow pMonsterListTopWindow;

	/// <summary>
	/// Renders the monster model on the detail page. InitViewDetailPageFunc switches it on above
	/// the NGUI camera and TermViewDetailPageFunc switches it back off.
	/// </summary>
	private RecordOfBattle3dCamera pRecordOfBattlePot3dCamera;

	/// <summary>
	/// Current state; UpdateCommand dispatches on it once per call.
	/// </summary>
	public nsRecordOfBattle.eRecordOfBattleMonsterListStatus monsterListStatus;

	/// <summary>
	/// Target state that the Term handlers (Complete, CategorySelect, MonsterSelect, HabitatSelect,
	/// LineageSelect, ViewDetailPage, Sort) copy into monsterListStatus. It is set in the same step
	/// that moves into one of those Term states.
	/// </summary>
	public nsRecordOfBattle.eRecordOfBattleMonsterListStatus nextStatus;

	/// <summary>
	/// Returned by Term once the state reaches Term. The only write here is InitTop, when Back is
	/// pressed on the category screen.
	/// </summary>
	public nsRecordOfBattle.eRecordOfBattleUIStatus termStatus;

	/// <summary>
	/// Init state that Back from the monster list returns to. It also tells UpdateSortFunc which
	/// filter to rebuild. TermCategorySelectFunc, TermHabitatSelectFunc and TermLineageSelectFunc
	/// set it.
	/// </summary>
	public nsRecordOfBattle.eRecordOfBattleMonsterListStatus monsterListBackStatus;

	public RecordOfBattleMonsterModel pMonsterModel;

	/// <summary>
	/// 3D camera depth saved by InitViewDetailPageFunc and written back by TermViewDetailPageFunc;
	/// -1 until first saved.
	/// </summary>
	private float lastCameraDepth;

	/// <summary>
	/// Index into mpDispList, not a unique id, of the monster on the detail page; -1 until one is
	/// chosen.
	/// </summary>
	private int putMons;

	/// <summary>
	/// Kill counts per list kind; -1 means not yet counted. Each Setup* method fills its own count.
	/// </summary>
	private int allMonsKillNum;

	private int lineageMonsKillNum;

	private int habitatMonsKillNum;

	/// <summary>
	/// Kill count of the list currently on display, copied from whichever Setup* ran last. It feeds
	/// the kill-kinds label and the detail page total.
	/// </summary>
	private int monsSelectKillNum;

	/// <summary>
	/// Subtitle message id of the current list, passed on to the detail window so it shows the same
	/// subtitle.
	/// </summary>
	private int subTitleMsgId;

	/// <summary>
	/// Only stores the windows and marks the kill counts uncounted. The state fields are set by
	/// InitCommand, which must run before the first UpdateCommand.
	/// </summary>
	public CtrlRecordOfBattleMonsterList(RecordOfBattleMonsterListWindow monsterListWindow, RecordOfBattleHabitatListWindow habitatListWindow, RecordOfBattleLineageListWindow lineageListWindow, RecordOfBattleMonsterListTopWindow monsterListTopWindow, RecordOfBattleMonsterDetailWindow monsterDetailWindow, FieldBackCloseButtonWindow backCloseBtn, RecordOfBattleMonsterModel monsterModel, RecordOfBattle3dCamera recordOfBattle3dCamera)
	{
		this.pMonsterListWindow = monsterListWindow;
		this.pHabitatListWindow = habitatListWindow;
		this.pLineageListWindow = lineageListWindow;
		this.pMonsterListTopWindow = monsterListTopWindow;
		this.pMonsterDetailWindow = monsterDetailWindow;
		this.pBackCloseBtn = backCloseBtn;
		this.pMonsterModel = monsterModel;
		this.pRecordOfBattlePot3dCamera = recordOfBattle3dCamera;
		this.allMonsKillNum = -1;
		this.lineageMonsKillNum = -1;
		this.habitatMonsKillNum = -1;
		this.monsSelectKillNum = -1;
	}

	/// <summary>
	/// Resets per-visit state and picks the entry point: mOperation 5 starts the InitComplete
	/// message sequence, and any other value starts at category select.
	/// </summary>
	public void InitCommand()
	{
		this.pMonsterListTopWindow.Open();
		this.pMonsterListTopWindow.TweenKillKindsLabel(true);
		mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
		// Whether the habitat button is tweened in follows mUseWorldMap.
		this.pMonsterListTopWindow.TweenHabitatBtn(sudueMonsterList.mUseWorldMap);
		if (sudueMonsterList.mOperation == 5)
		{
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitComplete;
		}
		else
		{
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitCategorySelect;
		}
		this.nextStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.None;
		this.monsterListBackStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.None;
		this.lastCameraDepth = -1f;
		this.putMons = -1;
		// The model is optional here; every null check in this class is for this call and
		// TermCommand.
		if (this.pMonsterModel != null)
		{
			this.pMonsterModel.Init();
		}
	}

	/// <summary>
	/// Destroys the model if any, then forces a full collection to release what it loaded.
	/// </summary>
	public void TermCommand()
	{
		if (this.pMonsterModel != null)
		{
			this.pMonsterModel.Destroy();
		}
		GC.Collect();
	}

	/// <summary>
	/// Close is tested before the state switch, so it exits to the field from any state. Otherwise
	/// one handler runs. The result is None except in the Term state, which returns termStatus. A
	/// state missing from the switch, such as None, does nothing.
	/// </summary>
	public nsRecordOfBattle.eRecordOfBattleUIStatus UpdateCommand()
	{
		nsRecordOfBattle.eRecordOfBattleUIStatus result = nsRecordOfBattle.eRecordOfBattleUIStatus.None;
		FieldRecordOfBattle fieldRecordOfBattle = StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get();
		if (fieldRecordOfBattle.PressBtn == PressCommonButton.Close)
		{
			RecordOfBattleUI.SetRecordOfBattleUIExit(nsRecordOfBattle.RecordOfBattleUIExit.Field);
			result = nsRecordOfBattle.eRecordOfBattleUIStatus.Close;
			return result;
		}
		switch (this.monsterListStatus)
		{
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitComplete:
			this.InitCompleteFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateComplete:
			this.UpdateCompleteFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermComplete:
			this.TermCompleteFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitCategorySelect:
			this.InitCategorySelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateCategorySelect:
			this.UpdateCategorySelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermCategorySelect:
			this.TermCategorySelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitMonsterSelectAll:
			this.InitMonsterSelectAllFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitMonsterSelect:
			this.InitMonsterSelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateMonsterSelect:
			this.UpdateMonsterSelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermMonsterSelect:
			this.TermMonsterSelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitHabitatSelect:
			this.InitHabitatSelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateHabitatSelect:
			this.UpdateHabitatSelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermHabitatSelect:
			this.TermHabitatSelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitLineageSelect:
			this.InitLineageSelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateLineageSelect:
			this.UpdateLineageSelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermLineageSelect:
			this.TermLineageSelectFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitViewDetailPage:
			this.InitViewDetailPageFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateViewDetailPage:
			this.UpadateViewDetailPageFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermViewDetailPage:
			this.TermViewDetailPageFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitSort:
			this.InitSortFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateSort:
			this.UpdateSortFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermSort:
			this.TermSortFunc();
			break;
		case nsRecordOfBattle.eRecordOfBattleMonsterListStatus.Term:
			result = this.Term();
			break;
		}
		return result;
	}

	public nsRecordOfBattle.eRecordOfBattleUIStatus Term()
	{
		return this.termStatus;
	}

	/// <summary>
	/// Builds the category screen first so it sits under the message window. It then opens the
	/// click message and sets mEventMsgProgress to 2, which starts the sequence stepped by
	/// UpdateCompleteFunc.
	/// </summary>
	private void InitCompleteFunc()
	{
		this.InitCategorySelectFunc();
		MessageWindowUtility.Open(1280, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
		MessageWindowUtility.FadeBgWithRevert(false, null);
		mons_dic.SudueMonsterList.mEventMsgProgress = 2;
		this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateComplete;
	}

	/// <summary>
	/// Steps mEventMsgProgress once per call. While the window is open: 2 goes to 3 and plays a
	/// jingle, stops the music and locks input. Once MonitorMe returns false: 3 goes to 4 and adds
	/// a message, then the scene sound is reloaded and input unlocked. A click: 4 goes to 5. Open
	/// again: 5 goes to 6 with a second jingle. MonitorMe false: 6 goes to 7 with another message.
	/// Clicks: 7 to 9, then 9 to 10 and leave.
	/// </summary>
	private void UpdateCompleteFunc()
	{
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		// This block only runs when MonitorMe returns false, which is how steps 3 and 6 wait for
		// the jingle started below.
		if (!GUISound.MonitorMe())
		{
			bool addedMessage = false;
			if (mons_dic.SudueMonsterList.mEventMsgProgress == 3)
			{
				mons_dic.SudueMonsterList.mEventMsgProgress = 4;
				MessageWindowUtility.AddMessage(1281, false);
				addedMessage = true;
			}
			else if (mons_dic.SudueMonsterList.mEventMsgProgress == 6)
			{
				mons_dic.SudueMonsterList.mEventMsgProgress = 7;
				MessageWindowUtility.AddMessage(1282, false);
				addedMessage = true;
			}
			if (addedMessage)
			{
				scene.LoadReverb();
				scene.InitSeMe();
				scene.PlayBGM(0, -1);
				// The key is base.ToString(), the same key the LockInput call below uses, so this
				// releases that lock.
				UICamera.UnlockInput(base.ToString());
			}
		}
		if (MessageWindowManager.IsOpened())
		{
			bool startedJingle = false;
			if (mons_dic.SudueMonsterList.mEventMsgProgress == 2)
			{
				mons_dic.SudueMonsterList.mEventMsgProgress = 3;
				GUISound.PlayMe(0x3C, true);
				startedJingle = true;
			}
			else if (mons_dic.SudueMonsterList.mEventMsgProgress == 5)
			{
				mons_dic.SudueMonsterList.mEventMsgProgress = 6;
				GUISound.PlayMe(0x38, true);
				startedJingle = true;
			}
			if (startedJingle)
			{
				scene.StopBGM(0);
				scene.StopEnvBGM();
				UICamera.LockInput(base.ToString());
			}
		}
		// Each click on the message window moves the sequence on by one stage: 4 to 5, 7 to 9, 9
		// to 10.
		if (MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Window)
		{
			if (mons_dic.SudueMonsterList.mEventMsgProgress == 4)
			{
				mons_dic.SudueMonsterList.mEventMsgProgress = 5;
			}
			else if (mons_dic.SudueMonsterList.mEventMsgProgress == 7)
			{
				mons_dic.SudueMonsterList.mEventMsgProgress = 9;
			}
			else if (mons_dic.SudueMonsterList.mEventMsgProgress == 9)
			{
				mons_dic.SudueMonsterList.mEventMsgProgress = 10;
				this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermComplete;
				// Goes straight to UpdateCategorySelect, because InitCompleteFunc already ran
				// InitCategorySelectFunc.
				this.nextStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateCategorySelect;
			}
		}
	}

	/// <summary>
	/// Reverts the background fade from InitCompleteFunc before moving on.
	/// </summary>
	private void TermCompleteFunc()
	{
		MessageWindowUtility.FadeBgWithRevert(true, null);
		this.monsterListStatus = this.nextStatus;
	}

	/// <summary>
	/// Closes all three list windows and resets their button styles. It rebuilds the full display
	/// list so allMonsKillNum is fresh for the label.
	/// </summary>
	private void InitCategorySelectFunc()
	{
		this.pMonsterListWindow.Close();
		this.pLineageListWindow.Close();
		this.pHabitatListWindow.Close();
		this.pMonsterListWindow.ResetDispBtnStyle();
		this.pLineageListWindow.ResetDispBtnStyle();
		this.pHabitatListWindow.ResetDispBtnStyle();
		this.pMonsterListTopWindow.OpenTopBtn();
		this.pMonsterListTopWindow.TweenKillKindsLabel(false);
		this.SetupAllMonsterDispList();
		this.pMonsterListTopWindow.SetKillKindsNum(this.allMonsKillNum);
		this.pMonsterListTopWindow.ActiveTitleLabel(true);
		this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateCategorySelect;
	}

	/// <summary>
	/// The checks are separate ifs, so a later match overwrites nextStatus. If Back and a list
	/// button register in the same call, the list button wins, though termStatus is still set to
	/// InitTop.
	/// </summary>
	private void UpdateCategorySelectFunc()
	{
		if (StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get().PressBtn == PressCommonButton.Back)
		{
			this.termStatus = nsRecordOfBattle.eRecordOfBattleUIStatus.InitTop;
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermCategorySelect;
			this.nextStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.Term;
		}
		if (this.pMonsterListTopWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.AllMonster)
		{
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermCategorySelect;
			this.nextStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitMonsterSelectAll;
		}
		if (this.pMonsterListTopWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.Habitat)
		{
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermCategorySelect;
			this.nextStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitHabitatSelect;
		}
		if (this.pMonsterListTopWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.Lineage)
		{
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermCategorySelect;
			this.nextStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitLineageSelect;
		}
	}

	/// <summary>
	/// Whichever category was picked, Back from the resulting monster list returns here.
	/// </summary>
	private void TermCategorySelectFunc()
	{
		this.monsterListBackStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitCategorySelect;
		this.monsterListStatus = this.nextStatus;
	}

	/// <summary>
	/// Fills the full list and goes straight to InitMonsterSelect with no Term step, so
	/// monsterListBackStatus keeps the InitCategorySelect value set on leaving the category screen.
	/// </summary>
	private void InitMonsterSelectAllFunc()
	{
		this.SetupAllMonsterDispList();
		this.subTitleMsgId = 61737;
		this.pMonsterListWindow.SetSubTitleLabel(this.subTitleMsgId);
		// The cursor category keys the list position per list: 0x39 for the full list, 14 plus the
		// habitat index, or 0 plus the lineage index. For example, habitat index 3 gives 17.
		int categoryBase = 0x39;
		int categoryOffset = 0;
		this.pMonsterListWindow.RecordCursorCategory = categoryBase + categoryOffset;
		this.pMonsterListWindow.SetMonsterList();
		this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitMonsterSelect;
	}

	/// <summary>
	/// Shows the monster list with monsSelectKillNum, set by whichever Setup* ran last, and closes
	/// the other list windows and top buttons.
	/// </summary>
	private void InitMonsterSelectFunc()
	{
		this.pMonsterListWindow.Open();
		this.pMonsterListWindow.UpdateDispBtnState();
		this.pMonsterListTopWindow.TweenKillKindsLabel(false);
		this.pMonsterListTopWindow.SetKillKindsNum(this.monsSelectKillNum);
		this.pMonsterListTopWindow.ActiveTitleLabel(true);
		this.pMonsterListTopWindow.CloseTopBtn();
		this.pLineageListWindow.Close();
		this.pHabitatListWindow.Close();
		this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateMonsterSelect;
	}

	/// <summary>
	/// Back returns to the list-selection state recorded in monsterListBackStatus.
	/// </summary>
	private void UpdateMonsterSelectFunc()
	{
		if (StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get().PressBtn == PressCommonButton.Back)
		{
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermMonsterSelect;
			this.nextStatus = this.monsterListBackStatus;
		}
		// Select only clears the press and refreshes the display button state, so the next call
		// does not handle it again.
		if (this.pMonsterListWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.Select)
		{
			this.pMonsterListWindow.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
			this.pMonsterListWindow.UpdateDispBtnState();
		}
		if (this.pMonsterListWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.Disp)
		{
			UnityEngine.Debug.Log(this.pMonsterListWindow.GetSelectIndex());
			this.pMonsterListWindow.Close();
			mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
			// Takes the list index of the chosen entry and records its unique id in
			// mNowLoadModelID as the model to load.
			this.putMons = this.pMonsterListWindow.GetSelectIndex();
			mons_dic.SUBDUE_MONSTER_LIST monster = sudueMonsterList.mpDispList[this.putMons];
			sudueMonsterList.mNowLoadModelID = monster.unique_id;
			// GetPutMonsPage counts entries with kills before putMons. With kills [0,3,0,1] and
			// putMons 3, the page is 1, meaning the second killed entry counted from zero.
			this.pMonsterDetailWindow.SetPageNum(this.GetPutMonsPage(), this.monsSelectKillNum);
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitViewDetailPage;
		}
		// Goes straight to InitSort, which clears this press; no Term step, so
		// monsterListBackStatus is kept.
		if (this.pMonsterListWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.Sort)
		{
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitSort;
		}
	}

	private void TermMonsterSelectFunc()
	{
		this.monsterListStatus = this.nextStatus;
	}

	/// <summary>
	/// The subtitle id set here is replaced once an area is chosen; the habitat window sets its own
	/// subtitle.
	/// </summary>
	private void InitHabitatSelectFunc()
	{
		this.subTitleMsgId = 61738;
		this.pHabitatListWindow.SetSubTitleLabel();
		this.pHabitatListWindow.Open();
		this.pHabitatListWindow.SetHabitatList();
		this.pHabitatListWindow.SetHomeListIcon();
		this.pHabitatListWindow.SetActiveArea();
		this.pMonsterListTopWindow.TweenKillKindsLabel(true);
		this.pMonsterListTopWindow.CloseTopBtn();
		this.pMonsterListWindow.Close();
		this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateHabitatSelect;
	}

	/// <summary>
	/// Back returns to category select. Select refreshes the highlighted area. Disp builds the
	/// habitat-filtered list, labels it, and moves to the monster list through TermHabitatSelect.
	/// </summary>
	private void UpdateHabitatSelectFunc()
	{
		if (StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get().PressBtn == PressCommonButton.Back)
		{
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermHabitatSelect;
			this.nextStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitCategorySelect;
		}
		if (this.pHabitatListWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.Select)
		{
			this.pHabitatListWindow.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
			this.pHabitatListWindow.SetActiveArea();
		}
		if (this.pHabitatListWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.Disp)
		{
			this.SetupHabitatMonsterDispList();
			int selectIndex = this.pHabitatListWindow.GetSelectIndex();
			int num = 14;
			this.pMonsterListWindow.RecordCursorCategory = num + selectIndex;
			num = 61770;
			// The subtitle is offset by the area id of the chosen row; for example, area id 4
			// gives 61774.
			this.subTitleMsgId = num + this.pHabitatListWindow.GetAreaId(selectIndex);
			this.pMonsterListWindow.SetSubTitleLabel(this.subTitleMsgId);
			this.pMonsterListWindow.SetMonsterList();
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermHabitatSelect;
			this.nextStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitMonsterSelect;
		}
	}

	/// <summary>
	/// Records habitat select as the Back target whether the exit was Back or Disp.
	/// </summary>
	private void TermHabitatSelectFunc()
	{
		this.monsterListBackStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitHabitatSelect;
		this.monsterListStatus = this.nextStatus;
	}

	/// <summary>
	/// Fills the lineage window and shows the full kill count, since no lineage is chosen yet.
	/// </summary>
	private void InitLineageSelectFunc()
	{
		this.subTitleMsgId = 61739;
		this.pLineageListWindow.SetSubTitleLabel();
		this.pLineageListWindow.SetLineageList();
		this.pMonsterListWindow.Close();
		this.pMonsterListTopWindow.CloseTopBtn();
		this.pLineageListWindow.Open();
		this.pMonsterListTopWindow.TweenKillKindsLabel(false);
		this.pMonsterListTopWindow.SetKillKindsNum(this.allMonsKillNum);
		this.pMonsterListTopWindow.ActiveTitleLabel(true);
		this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateLineageSelect;
	}

	/// <summary>
	/// Back returns to category select. Disp filters by the chosen lineage and moves to the monster
	/// list through TermLineageSelect.
	/// </summary>
	private void UpdateLineageSelectFunc()
	{
		if (StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get().PressBtn == PressCommonButton.Back)
		{
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermLineageSelect;
			this.nextStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitCategorySelect;
		}
		if (this.pLineageListWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.Disp)
		{
			UnityEngine.Debug.Log(this.pLineageListWindow.GetSelectIndex());
			this.SetupLineageMonsterDispList();
			int selectIndex = this.pLineageListWindow.GetSelectIndex();
			int num = 0;
			this.pMonsterListWindow.RecordCursorCategory = num + selectIndex;
			num = 61820;
			// The subtitle is offset by the monster type that GetMonsterType maps the chosen row
			// to.
			this.subTitleMsgId = num + mons_dic.GetMonsterType(selectIndex);
			this.pMonsterListWindow.SetSubTitleLabel(this.subTitleMsgId);
			this.pMonsterListWindow.SetMonsterList();
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermLineageSelect;
			this.nextStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitMonsterSelect;
		}
	}

	private void TermLineageSelectFunc()
	{
		this.monsterListBackStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitLineageSelect;
		this.monsterListStatus = this.nextStatus;
	}

	/// <summary>
	/// Fills the detail window for putMons and opens it. The model camera is set to clear only
	/// depth and placed one above the NGUI camera, so the model draws over the UI. The camera's
	/// current depth is saved first. Page back and forward re-enter this state.
	/// </summary>
	private void InitViewDetailPageFunc()
	{
		this.pMonsterDetailWindow.ResetDetailDispInfo();
		this.pMonsterDetailWindow.SetDetailDispInfo(this.putMons);
		this.pMonsterDetailWindow.Open();
		this.pMonsterListTopWindow.TweenKillKindsLabel(true);
		this.pMonsterListTopWindow.ActiveTitleLabel(false);
		this.pMonsterDetailWindow.SetSubTitleLabel(this.subTitleMsgId);
		this.pRecordOfBattlePot3dCamera.SetActive(true);
		this.pRecordOfBattlePot3dCamera.SetCameraClearFlags(CameraClearFlags.Depth);
		Camera camera = NGUICamera2DControl.GetCamera();
		this.lastCameraDepth = this.pRecordOfBattlePot3dCamera.GetCameraDepth();
		this.pRecordOfBattlePot3dCamera.SetCameraDepth(camera.depth + 1f);
		// Clears Disp so that when Back returns to UpdateMonsterSelect, the press that opened this
		// page is not handled again.
		this.pMonsterListWindow.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
		this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateViewDetailPage;
	}

	/// <summary>
	/// Moves the model's creation one step per call. NONE calls Entry with the "chara/" path for
	/// the monster's unique id. INITED calls LoadAsync, LOAD polls WaitLoad, and LOADED calls
	/// Create. The remaining steps wait. StepDisplay runs on every call whatever the step, so the
	/// user can leave or page during loading.
	/// </summary>
	private void UpadateViewDetailPageFunc()
	{
		mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
		RecordOfBattleMonsterModel.CreationStep creationStep = this.pMonsterModel.GetCreationStep();
		switch (creationStep)
		{
		case RecordOfBattleMonsterModel.CreationStep.NONE:
		{
			mons_dic.SUBDUE_MONSTER_LIST monster = sudueMonsterList.mpDispList[this.putMons];
			MONSTER_DATA data = default(MONSTER_DATA);
			data = dq_battle_data.btlMonsterID.GetData(monster.unique_id);
			string path = "chara/" + data.szCHRFileName;
			this.pMonsterModel.Entry(path, monster.unique_id);
			break;
		}
		case RecordOfBattleMonsterModel.CreationStep.INIT:
			break;
		case RecordOfBattleMonsterModel.CreationStep.INITED:
			this.pMonsterModel.LoadAsync();
			break;
		case RecordOfBattleMonsterModel.CreationStep.LOAD:
			this.pMonsterModel.WaitLoad();
			break;
		case RecordOfBattleMonsterModel.CreationStep.LOADED:
			this.pMonsterModel.Create();
			break;
		case RecordOfBattleMonsterModel.CreationStep.CREATE:
			break;
		case RecordOfBattleMonsterModel.CreationStep.CREATED:
			break;
		}
		this.StepDisplay();
	}

	/// <summary>
	/// Handles detail-page input. Back removes the model, closes the window, moves the list cursor
	/// to putMons and returns to the monster list through TermViewDetailPage. Each button press is
	/// cleared once handled.
	/// </summary>
	private void StepDisplay()
	{
		if (StateFlowBaseTemplate<FieldRecordOfBattle, FieldRecordOfBattleStatus>.Get().PressBtn == PressCommonButton.Back)
		{
			this.pMonsterModel.Remove();
			this.pMonsterDetailWindow.Close();
			this.pMonsterListWindow.ChangePageAndIndex(this.putMons);
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermViewDetailPage;
			this.nextStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitMonsterSelect;
			GC.Collect();
		}
		if (this.pMonsterDetailWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.PageBack)
		{
			this.pMonsterDetailWindow.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
			this.pMonsterModel.Remove();
			mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
			mons_dic.SUBDUE_MONSTER_LIST prevMonster;
			do
			{
				// Steps back with wraparound, skipping entries with no kills. Adding mDispNum
				// keeps the left side of % non-negative: with 10 entries, putMons 0 becomes (0 +
				// 10 - 1) % 10 = 9.
				this.putMons = (this.putMons + sudueMonsterList.mDispNum - 1) % sudueMonsterList.mDispNum;
				prevMonster = sudueMonsterList.mpDispList[this.putMons];
			}
			while (prevMonster.kill <= 0);
			this.pMonsterDetailWindow.SetPageNum(this.GetPutMonsPage(), this.monsSelectKillNum);
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitViewDetailPage;
			GC.Collect();
		}
		if (this.pMonsterDetailWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.PageForward)
		{
			this.pMonsterDetailWindow.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
			this.pMonsterModel.Remove();
			mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
			mons_dic.SUBDUE_MONSTER_LIST nextMonster;
			do
			{
				// Steps forward with wraparound, skipping entries with no kills: with 10 entries,
				// putMons 9 becomes (9 + 10 + 1) % 10 = 0.
				this.putMons = (this.putMons + sudueMonsterList.mDispNum + 1) % sudueMonsterList.mDispNum;
				nextMonster = sudueMonsterList.mpDispList[this.putMons];
			}
			while (nextMonster.kill <= 0);
			this.pMonsterDetailWindow.SetPageNum(this.GetPutMonsPage(), this.monsSelectKillNum);
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitViewDetailPage;
			GC.Collect();
		}
		if (this.pMonsterDetailWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.Motion)
		{
			this.pMonsterDetailWindow.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
			this.pMonsterModel.Play();
		}
		if (this.pMonsterDetailWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.RotateLeft)
		{
			this.pMonsterDetailWindow.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
			// Left adds and right subtracts ROTATION_UNIT. For a model matched by RotateLimit, 90
			// + 5.625 = 95.625 is clamped back to 90.
			float rotY = this.pMonsterModel.GetRotateY();
			rotY = this.RotateLimit(rotY + ROTATION_UNIT);
			this.pMonsterModel.SetRotateY(rotY);
		}
		if (this.pMonsterDetailWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.RotateRight)
		{
			this.pMonsterDetailWindow.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
			float rotY = this.pMonsterModel.GetRotateY();
			rotY = this.RotateLimit(rotY - ROTATION_UNIT);
			this.pMonsterModel.SetRotateY(rotY);
		}
		// Shows item[1] when the detail window reports the Rare state for this entry, otherwise
		// item[0]. RareItem below always shows item[1].
		if (this.pMonsterDetailWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.NormalItem)
		{
			this.pMonsterDetailWindow.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
			mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
			mons_dic.SUBDUE_MONSTER_LIST normalMonster = sudueMonsterList.mpDispList[this.putMons];
			if (this.pMonsterDetailWindow.GetItemGetState(this.putMons) == RecordOfBattleMonsterDetailWindow.ItemGetState.Rare)
			{
				this.pMonsterDetailWindow.SetItemDiscription(normalMonster.item[1]);
			}
			else
			{
				this.pMonsterDetailWindow.SetItemDiscription(normalMonster.item[0]);
			}
		}
		if (this.pMonsterDetailWindow.PressBtn == nsRecordOfBattle.MonsterListPressBtnc.RareItem)
		{
			this.pMonsterDetailWindow.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
			mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
			mons_dic.SUBDUE_MONSTER_LIST rareMonster = sudueMonsterList.mpDispList[this.putMons];
			this.pMonsterDetailWindow.SetItemDiscription(rareMonster.item[1]);
		}
	}

	/// <summary>
	/// Writes back the depth saved by InitViewDetailPageFunc, restores Skybox clearing and switches
	/// the model camera off before leaving.
	/// </summary>
	private void TermViewDetailPageFunc()
	{
		this.pRecordOfBattlePot3dCamera.SetCameraDepth(this.lastCameraDepth);
		this.pRecordOfBattlePot3dCamera.SetCameraClearFlags(CameraClearFlags.Skybox);
		this.pRecordOfBattlePot3dCamera.SetActive(false);
		this.monsterListStatus = this.nextStatus;
	}

	/// <summary>
	/// Clamps to [-90, 90] only for unique ids 0x10A and 0x1B7; any other id returns rot unchanged.
	/// </summary>
	private float RotateLimit(float rot)
	{
		if (this.pMonsterModel.uniqueId == 0x10A || this.pMonsterModel.uniqueId == 0x1B7)
		{
			float limit = SPECIFIC_ROTATION_LIMIT;
			if (rot > limit)
			{
				rot = limit;
			}
			limit = -SPECIFIC_ROTATION_LIMIT;
			if (rot < limit)
			{
				rot = limit;
			}
		}
		return rot;
	}

	/// <summary>
	/// Hides the back and close button while the three-choice sort prompt is open. It clears the
	/// Sort press so UpdateMonsterSelectFunc does not see it again on return.
	/// </summary>
	private void InitSortFunc()
	{
		int[] args = new int[]
		{
			60404,
			60405,
			60402
		};
		this.pBackCloseBtn.MoveWindow(false);
		MessageWindowUtility.Open(MSG_ID_SORT_HEAD, MessageWindow.Style.MessageWithSelect3, MessageWindow.Position.Upper, false, true);
		MessageWindowUtility.SetButtonString(MessageWindow.Style.MessageWithSelect3, args);
		MessageWindowUtility.FadeBgWithRevert(false, null);
		this.pMonsterListWindow.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
		this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.UpdateSort;
	}

	/// <summary>
	/// Polls the prompt each call; any other result leaves the state as it is. Left sorts by id
	/// sequence and center by syllabary. Each rebuilds the current list and shows a confirmation.
	/// Right leaves with no change.
	/// </summary>
	private void UpdateSortFunc()
	{
		int msgId = 0;
		bool sorted = false;
		switch (MessageWindowUtility.GetInputResult())
		{
		case MessageWindowUtility.InputResult.LeftOfSelect3:
			this.pMonsterListWindow.SortType = mons_dic.CSudueMonsterList.SORT.SORT_ID_SEQUENCE;
			msgId = 1273;
			sorted = true;
			break;
		case MessageWindowUtility.InputResult.CenterOfSelect3:
			this.pMonsterListWindow.SortType = mons_dic.CSudueMonsterList.SORT.SORT_JPN_SYLLABRY;
			msgId = 1274;
			sorted = true;
			break;
		case MessageWindowUtility.InputResult.RightOfSelect3:
			this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermSort;
			this.nextStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitMonsterSelect;
			break;
		}
		if (sorted)
		{
			// SortType has to be set before the Setup call, since each Setup* passes it to
			// CreateSortList.
			this.pMonsterListWindow.SortedItem();
			// Rebuilds the list that Back would return to, so the sorted list keeps the same
			// filter.
			if (this.monsterListBackStatus == nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitCategorySelect)
			{
				this.SetupAllMonsterDispList();
			}
			else if (this.monsterListBackStatus == nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitHabitatSelect)
			{
				this.SetupHabitatMonsterDispList();
			}
			else if (this.monsterListBackStatus == nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitLineageSelect)
			{
				this.SetupLineageMonsterDispList();
			}
			this.pMonsterListWindow.SetMonsterList();
			MessageWindowUtility.Open(msgId, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
			// The state only leaves once the confirmation message closes and runs this delegate.
			MessageWindowUtility.SetCloseDelegate(delegate()
			{
				this.monsterListStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.TermSort;
				this.nextStatus = nsRecordOfBattle.eRecordOfBattleMonsterListStatus.InitMonsterSelect;
			});
		}
	}

	/// <summary>
	/// Undoes InitSortFunc: reverts the fade and brings back the back and close button.
	/// </summary>
	private void TermSortFunc()
	{
		MessageWindowUtility.FadeBgWithRevert(true, null);
		this.pBackCloseBtn.MoveWindow(true);
		this.monsterListStatus = this.nextStatus;
	}

	/// <summary>
	/// Rebuilds the sort list with the current SortType and makes all mSortNum sorted entries the
	/// display list. It then sets both allMonsKillNum and monsSelectKillNum from it.
	/// </summary>
	private void SetupAllMonsterDispList()
	{
		mons_dic.CreateSortList((int)this.pMonsterListWindow.SortType);
		mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
		mons_dic.EntryMonsterSelect(sudueMonsterList, sudueMonsterList.mpSortList, sudueMonsterList.mSortNum);
		this.allMonsKillNum = this.GetMonsKillNum();
		this.monsSelectKillNum = this.allMonsKillNum;
	}

	/// <summary>
	/// Filters the sorted list to the monsters found in the chosen area and keeps sort order.
	/// </summary>
	private void SetupHabitatMonsterDispList()
	{
		mons_dic.CreateSortList((int)this.pMonsterListWindow.SortType);
		mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
		sudueMonsterList.mDisplyMap = this.pHabitatListWindow.GetAreaCode(this.pHabitatListWindow.GetSelectIndex());
		short[] habitat = new short[256 * 2];
		int selectNum = 0;
		// Fills habitat with the unique ids found in the area and returns how many were written.
		int habitatByArea = dq_battle_data.btlMonsterHabitat.GetHabitatByArea(sudueMonsterList.mDisplyMap, ref habitat, 512);
		mons_dic.SUBDUE_MONSTER_LIST[] selectList = new mons_dic.SUBDUE_MONSTER_LIST[256 * 2];
		// The outer loop runs over the sorted list, so output follows sort order. With sorted ids
		// [5,2,9] and habitat ids [9,5], the result is [5,9]. A sorted entry is copied once for
		// each habitat id equal to it.
		for (int i = 0; i < sudueMonsterList.mSortNum; i++)
		{
			for (int j = 0; j < habitatByArea; j++)
			{
				if (sudueMonsterList.mpSortList[i].unique_id == habitat[j])
				{
					selectList[selectNum] = sudueMonsterList.mpSortList[i];
					selectNum++;
				}
			}
		}
		mons_dic.EntryMonsterSelect(sudueMonsterList, selectList, selectNum);
		this.habitatMonsKillNum = this.GetMonsKillNum();
		this.monsSelectKillNum = this.habitatMonsKillNum;
	}

	/// <summary>
	/// Keeps, in sort order, the sorted entries whose inherited field equals the monster type of
	/// the chosen lineage row.
	/// </summary>
	private void SetupLineageMonsterDispList()
	{
		mons_dic.CreateSortList((int)this.pMonsterListWindow.SortType);
		mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
		int selectIndex = this.pLineageListWindow.GetSelectIndex();
		int monsterType = mons_dic.GetMonsterType(selectIndex);
		int selectNum = 0;
		mons_dic.SUBDUE_MONSTER_LIST[] selectList = new mons_dic.SUBDUE_MONSTER_LIST[256 * 2];
		for (int i = 0; i < sudueMonsterList.mSortNum; i++)
		{
			if (sudueMonsterList.mpSortList[i].inherited == monsterType)
			{
				selectList[selectNum] = sudueMonsterList.mpSortList[i];
				selectNum++;
			}
		}
		mons_dic.EntryMonsterSelect(sudueMonsterList, selectList, selectNum);
		this.lineageMonsKillNum = this.GetMonsKillNum();
		this.monsSelectKillNum = this.lineageMonsKillNum;
	}

	/// <summary>
	/// Counts killed monsters across all mDispNum entries of the display list.
	/// </summary>
	private int GetMonsKillNum()
	{
		mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
		return this.CountMonsKill(sudueMonsterList.mDispNum);
	}

	private int GetPutMonsPage()
	{
		return this.CountMonsKill(this.putMons);
	}

	/// <summary>
	/// Counts entries with kill &gt; 0 at indices 0 to max - 1; max 0 gives 0.
	/// </summary>
	private int CountMonsKill(int max)
	{
		int killNum = 0;
		mons_dic.CSudueMonsterList sudueMonsterList = mons_dic.SudueMonsterList;
		for (int i = 0; i < max; i++)
		{
			mons_dic.SUBDUE_MONSTER_LIST monster = sudueMonsterList.mpDispList[i];
			if (monster.kill > 0)
			{
				killNum++;
			}
		}
		return killNum;
	}

	public static int[] habitat_msg_ps2_to_touch_conv_tbl = new int[]
	{
		0,
		2,
		4,
		6,
		9,
		0xB,
		0xD,
		0xE,
		0xF,
		0x11,
		0x13,
		0x15,
		0x17,
		0x19,
		0x1A,
		0x20,
		0x1B,
		0x1C,
		0x1E,
		0x21,
		0x22,
		1,
		3,
		5,
		7,
		10,
		0x1D,
		0x18,
		0x12,
		0x14,
		0x16,
		0x23,
		0x1F,
		0xC,
		8,
		0x10,
		0x24,
		0x25,
		0x26,
		0x27,
		0x28,
		0x29,
		0x2A
	};
}
