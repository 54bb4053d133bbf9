/*
 * Runs a battle reception counter as a state machine that advances once per update. UpdateStatus
 * dispatches on currentStatus, handlers queue the next status with SetNextStatus, and
 * ChangeNextStatus runs after every dispatch. Start hides the field GUI and picks a message base
 * from the rank S flag; each message number is that base plus an offset. After an intro, a player
 * without rank F gets a yes/no prompt, others a menu of team or own-party battle with an optional
 * team choice. Team battle hands over to CtrlRankList, own-party battle ends in DecideMyTeamBtl,
 * and every path closes, destroys the windows and restores the field GUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class iBattleLoadReceptionUI : StateFieldFlowBase<iBattleLoadReceptionUI, eBLRUIStatus>, IControlPhysicalButton, IPhysicalBackButton
{
	public enum eMES_NO
	{
		INTRO,
		WHAT_RANK_F_BEFORE = 10,
		CANCEL_RANK_F_B,
		WHAT_RANK_F_AFTER = 20,
		CANCEL_RANK_F_A,
		WHICH_TEAM_ENTRY = 30,
		TEAM_ENTRY,
		WHICH_TEAM_MATCH = 35,
		READY_MATCH_SELECT,
		BUT_DIED = 100,
		READY_MATCH_TEAM1 = 110,
		RETS_GO_TEAM_MATCH = 112,
		CANNOT_FIGHT = 120,
		CONFIRM_RANK_WON = 140,
		RETS_GO_FREE,
		RANK_SELECT,
		CONFIRM_RANK_GOLD = 150,
		CANCEL151,
		RETS_GO_PAY,
		GOLD_SHORT = 160,
		CANCEL161,
		CONFIRM_RANK = 170,
		CANNOT_FIGHT_F_B = 180
	}

	public enum eMessageMode
	{
		RankS_Before,
		RankS_After
	}

	private enum eFinMode
	{
		ComeAgain,
		Cancel
	}

	private enum eBattleMode
	{
		BattleLoad,
		MyTeamBattle
	}

	public iCloseBtnWindow closeBtn;

	public iMoneyWindow moneyWindow;

	public iReceptionMenuWindow menuWindow;

	public iRankListWindow rankListWindow;

	/// <summary>
	/// Destination held while a Term step runs; set by Update handlers or by CanFightCheck, then
	/// forwarded.
	/// </summary>
	private eBLRUIStatus nxtBLRStatus;

	/// <summary>
	/// Rank list controller built in Awake with this UI; it drives the rank-select steps and can
	/// refuse the quit dialog.
	/// </summary>
	private CtrlRankList ctrlRanlList;

	/// <summary>
	/// Chooses the farewell message in BLRUIStatusInitFin.
	/// </summary>
	private iBattleLoadReceptionUI.eFinMode mFinMode;

	private iBattleLoadReceptionUI.eMessageMode mMessageMode;

	/// <summary>
	/// BattleLoad leads to the rank list and MyTeamBattle to the party-ready prompt; it must be set
	/// before CanFightCheck is called.
	/// </summary>
	private iBattleLoadReceptionUI.eBattleMode mBattleMode;

	/// <summary>
	/// Team index passed to EnableCallTeam, GetTeamName and DecideMyTeamBtl; the team menu maps
	/// High to 0 and Low to 1.
	/// </summary>
	private int mTeamId;

	/// <summary>
	/// 17000 before the rank S flag is set and 17500 after; an offset is added, e.g.
	/// CANCEL_RANK_F_A (21) gives 17021 or 17521.
	/// </summary>
	private int mMsgBaseNo;

	/// <summary>
	/// Message numbers handed to MessageWindowUtility; rebuilt from mMsgNoList, or replaced
	/// directly by a one-element array on the cannot-fight paths.
	/// </summary>
	public int[] mMsgNo;

	/// <summary>
	/// Scratch list cleared and refilled before each message; its array copy goes into mMsgNo.
	/// </summary>
	public List<int> mMsgNoList;

	public int TeamId
	{
		get
		{
			return this.mTeamId;
		}
		private set
		{
			this.mTeamId = value;
		}
	}

	public int MsgBaseNo
	{
		get
		{
			return this.mMsgBaseNo;
		}
		private set
		{
			this.mMsgBaseNo = value;
		}
	}

	private void Awake()
	{
		base.InitInstance(this);
		this.ctrlRanlList = new CtrlRankList(this);
		this.mTeamId = 0;
	}

	private new void Start()
	{
		this.currentStatus = eBLRUIStatus.Init;
		this.updateStatus = true;
		// Hides all field GUI for the reception; BLRUIStatusTerm restores it.
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		if (!iBattleLoadReceptionUI.IsVictory(mos_team_arange.BL_RANK.S))
		{
			this.mMessageMode = iBattleLoadReceptionUI.eMessageMode.RankS_Before;
			this.mMsgBaseNo = 17000;
		}
		else
		{
			this.mMessageMode = iBattleLoadReceptionUI.eMessageMode.RankS_After;
			this.mMsgBaseNo = 17500;
		}
		TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
	}

	public iBattleLoadReceptionUI.eMessageMode GetMessageMode()
	{
		return this.mMessageMode;
	}

	public static bool IsVictory(mos_team_arange.BL_RANK rank)
	{
		// Maps the rank to a scenario bit by its distance from 7: a rank of value 3 gives position
		// 4 and reads flag 179, and values 7-n and 7+n read the same flag.
		int position = Mathf.Abs((int)rank - 7);
		bool bitFlag = dq_main.SaveData.Scenario.GetBitFlag(175 + position);
		return bitFlag;
	}

	protected override void UpdateStatus()
	{
		switch (this.currentStatus)
		{
		case eBLRUIStatus.Init:
			this.BLRUIStatusInit();
			break;
		case eBLRUIStatus.Load:
			this.BLRUIStatusLoad();
			break;
		case eBLRUIStatus.Create:
			this.BLRUIStatusCreate();
			break;
		case eBLRUIStatus.InitBegin:
			this.BLRUIStatusInitBegin();
			break;
		case eBLRUIStatus.UpdateBegin:
			this.BLRUIStatusUpdateBegin();
			break;
		case eBLRUIStatus.TermBegin:
			this.BLRUIStatusTermBegin();
			break;
		case eBLRUIStatus.InitRankFBeforeMes:
			this.BLRUIStatusInitRankFBeforeMes();
			break;
		case eBLRUIStatus.UpdateRankFBeforeMes:
			this.BLRUIStatusUpdateRankFBeforeMes();
			break;
		case eBLRUIStatus.TermRankFBeforeMes:
			this.BLRUIStatusTermRankFBeforeMes();
			break;
		case eBLRUIStatus.InitMenuSelect:
			this.BLRUIStatusInitMenuSelect();
			break;
		case eBLRUIStatus.UpdateMenuSelect:
			this.BLRUIStatusUpdateMenuSelect();
			break;
		case eBLRUIStatus.TermMenuSelect:
			this.BLRUIStatusTermMenuSelect();
			break;
		case eBLRUIStatus.InitTeamSelect:
			this.BLRUIStatusInitTeamSelect();
			break;
		case eBLRUIStatus.UpdateTeamSelect:
			this.BLRUIStatusUpdateTeamSelect();
			break;
		case eBLRUIStatus.TermTeamSelect:
			this.BLRUIStatusTermTeamSelect();
			break;
		case eBLRUIStatus.InitRankSelect:
			this.BLRUIStatusInitRankSelect();
			break;
		case eBLRUIStatus.UpdateRankSelect:
			this.BLRUIStatusUpdateRankSelect();
			break;
		case eBLRUIStatus.TermRankSelect:
			this.BLRUIStatusTermRankSelect();
			break;
		case eBLRUIStatus.InitPartyReadyMes:
			this.BLRUIStatusInitPartyReadyMes();
			break;
		case eBLRUIStatus.UpdatePartyReadyMes:
			this.BLRUIStatusUpdatePartyReadyMes();
			break;
		case eBLRUIStatus.TermPartyReadyMes:
			this.BLRUIStatusTermPartyReadyMes();
			break;
		case eBLRUIStatus.InitPartyFight:
			this.BLRUIStatusInitPartyFight();
			break;
		case eBLRUIStatus.UpdatePartyFight:
			this.BLRUIStatusUpdatePartyFight();
			break;
		case eBLRUIStatus.TermPartyFight:
			this.BLRUIStatusTermPartyFight();
			break;
		case eBLRUIStatus.InitTeamCannotFight:
			this.BLRUIStatusInitTeamCannotFight();
			break;
		case eBLRUIStatus.UpdateTeamCannotFight:
			this.BLRUIStatusUpdateTeamCannotFight();
			break;
		case eBLRUIStatus.TermTeamCannotFight:
			this.BLRUIStatusTermTeamCannotFight();
			break;
		case eBLRUIStatus.InitPartyCannotFight:
			this.BLRUIStatusInitPartyCannotFight();
			break;
		case eBLRUIStatus.UpdatePartyCannotFight:
			this.BLRUIStatusUpdatePartyCannotFight();
			break;
		case eBLRUIStatus.TermPartyCannotFight:
			this.BLRUIStatusTermPartyCannotFight();
			break;
		case eBLRUIStatus.InitFin:
			this.BLRUIStatusInitFin();
			break;
		case eBLRUIStatus.UpdateFin:
			this.BLRUIStatusUpdateFin();
			break;
		case eBLRUIStatus.TermFin:
			this.BLRUIStatusTermFin();
			break;
		case eBLRUIStatus.Close:
			this.BLRUIStatusClose();
			break;
		case eBLRUIStatus.Destroy:
			this.BLRUIStatusDestroy();
			break;
		case eBLRUIStatus.Term:
			this.BLRUIStatusTerm();
			break;
		}
		this.ChangeNextStatus();
	}

	private void BLRUIStatusInit()
	{
		this.InitPhysicalButtonManager();
		// Begin pairs with End in BLRUIStatusTerm; field input stays locked until InitBegin
		// unlocks it.
		base.Begin();
		this.LockInputFieldFlow();
		Camera activeUnityCamera = App.cameraManager.GetActiveUnityCamera();
		// NGUI capture on the active camera stays enabled until BLRUIStatusTerm disables it.
		App.captureNGUI.Enable(activeUnityCamera, false);
		this.SetNextStatus(eBLRUIStatus.Load);
	}

	private void BLRUIStatusLoad()
	{
		this.moneyWindow.Load();
		this.closeBtn.Load();
		this.menuWindow.Load();
		this.rankListWindow.Load();
		this.SetNextStatus(eBLRUIStatus.Create);
	}

	private void BLRUIStatusCreate()
	{
		// Returns without changing status until all four windows report loaded, so the handler
		// repeats on later updates.
		if (!this.moneyWindow.IsLoaded)
		{
			return;
		}
		if (!this.closeBtn.IsLoaded)
		{
			return;
		}
		if (!this.menuWindow.IsLoaded)
		{
			return;
		}
		if (!this.rankListWindow.IsLoaded)
		{
			return;
		}
		this.moneyWindow.CreateStart();
		this.closeBtn.CreateStart();
		this.menuWindow.CreateStart();
		this.rankListWindow.CreateStart();
		// Spins until each window reports created before moving on.
		while (!this.moneyWindow.IsCreateWindow)
		{
		}
		while (!this.closeBtn.IsCreateWindow)
		{
		}
		while (!this.menuWindow.IsCreateWindow)
		{
		}
		while (!this.rankListWindow.IsCreateWindow)
		{
		}
		this.SetNextStatus(eBLRUIStatus.InitBegin);
	}

	private void BLRUIStatusInitBegin()
	{
		this.moneyWindow.Open(0);
		// Only the base number itself (offset 0, INTRO) is queued here.
		this.mMsgNoList.Clear();
		this.mMsgNoList.TrimExcess();
		this.mMsgNoList.Add(this.mMsgBaseNo);
		this.mMsgNo = this.mMsgNoList.ToArray();
		this.UnlockInputFieldFlow();
		this.SetNextStatus(eBLRUIStatus.UpdateBegin);
	}

	private void BLRUIStatusUpdateBegin()
	{
		// Polled every update; true once the intro has been clicked through.
		if (MessageWindowUtility.MessageBox(this.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, true, true, false))
		{
			// Without the rank F flag, mTeamId (0 from Awake) must be callable to reach the rank F
			// prompt; otherwise base+180 is shown through the team-cannot-fight steps.
			if (!iBattleLoadReceptionUI.IsVictory(mos_team_arange.BL_RANK.F))
			{
				if (dq_main.SaveData.MonsterTeam.EnableCallTeam(this.mTeamId))
				{
					this.nxtBLRStatus = eBLRUIStatus.InitRankFBeforeMes;
				}
				else
				{
					this.mMsgNo = new int[1];
					this.mMsgNo[0] = this.mMsgBaseNo + 180;
					this.nxtBLRStatus = eBLRUIStatus.InitTeamCannotFight;
				}
			}
			else
			{
				this.nxtBLRStatus = eBLRUIStatus.InitMenuSelect;
			}
			this.SetNextStatus(eBLRUIStatus.TermBegin);
		}
	}

	private void BLRUIStatusTermBegin()
	{
		this.SetNextStatus(this.nxtBLRStatus);
	}

	private void BLRUIStatusInitRankFBeforeMes()
	{
		this.mMsgNoList.Clear();
		this.mMsgNoList.TrimExcess();
		this.mMsgNoList.Add(this.mMsgBaseNo + 10);
		this.mMsgNo = this.mMsgNoList.ToArray();
		this.SetNextStatus(eBLRUIStatus.UpdateRankFBeforeMes);
	}

	private void BLRUIStatusUpdateRankFBeforeMes()
	{
		if (MessageWindowUtility.MessageBox(this.mMsgNo, false, MessageWindow.Style.MessageWithSelect2, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
		{
			// Yes checks team 0 in BattleLoad mode through CanFightCheck; No ends with the
			// ComeAgain farewell.
			if (MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
			{
				this.mTeamId = 0;
				this.mBattleMode = iBattleLoadReceptionUI.eBattleMode.BattleLoad;
				this.nxtBLRStatus = this.CanFightCheck(this.mTeamId, this.mBattleMode);
			}
			else
			{
				this.mFinMode = iBattleLoadReceptionUI.eFinMode.ComeAgain;
				this.nxtBLRStatus = eBLRUIStatus.InitFin;
			}
			this.SetNextStatus(eBLRUIStatus.TermRankFBeforeMes);
		}
	}

	private void BLRUIStatusTermRankFBeforeMes()
	{
		this.SetNextStatus(this.nxtBLRStatus);
	}

	private void BLRUIStatusInitMenuSelect()
	{
		this.mMsgNoList.Clear();
		this.mMsgNoList.TrimExcess();
		this.mMsgNoList.Add(this.mMsgBaseNo + 20);
		this.mMsgNo = this.mMsgNoList.ToArray();
		// Opens the menu with the first label set and the close button, and keeps base+20 shown
		// while waiting for a press.
		this.menuWindow.Open(iReceptionMenuWindow.eLabelSetting.First);
		this.closeBtn.Open(0);
		MessageWindowUtility.Open(this.mMsgNo, MessageWindow.Style.Message, MessageWindow.Position.Upper, false, true);
		this.SetNextStatus(eBLRUIStatus.UpdateMenuSelect);
	}

	private void BLRUIStatusUpdateMenuSelect()
	{
		// Checks Close, then High, then Low; any choice locks input until TermMenuSelect unlocks
		// it.
		if (this.closeBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			UICamera.LockInput(base.gameObject.name);
			this.mFinMode = iBattleLoadReceptionUI.eFinMode.Cancel;
			this.nxtBLRStatus = eBLRUIStatus.InitFin;
			this.SetNextStatus(eBLRUIStatus.TermMenuSelect);
		}
		else if (this.menuWindow.PressBtn == eReceptionMenuPressBtn.High)
		{
			UICamera.LockInput(base.gameObject.name);
			this.mBattleMode = iBattleLoadReceptionUI.eBattleMode.BattleLoad;
			// Before the rank B flag there is no team choice and team 0 is checked at once; after
			// it the player picks a team.
			if (!iBattleLoadReceptionUI.IsVictory(mos_team_arange.BL_RANK.B))
			{
				this.mTeamId = 0;
				this.nxtBLRStatus = this.CanFightCheck(this.mTeamId, this.mBattleMode);
			}
			else
			{
				this.nxtBLRStatus = eBLRUIStatus.InitTeamSelect;
			}
			this.SetNextStatus(eBLRUIStatus.TermMenuSelect);
		}
		else if (this.menuWindow.PressBtn == eReceptionMenuPressBtn.Low)
		{
			UICamera.LockInput(base.gameObject.name);
			this.mBattleMode = iBattleLoadReceptionUI.eBattleMode.MyTeamBattle;
			// A dead party member blocks own-party battle before any team check.
			if (this.IsDeadInParty())
			{
				this.nxtBLRStatus = eBLRUIStatus.InitPartyCannotFight;
			}
			else if (!iBattleLoadReceptionUI.IsVictory(mos_team_arange.BL_RANK.B))
			{
				this.mTeamId = 0;
				this.nxtBLRStatus = this.CanFightCheck(this.mTeamId, this.mBattleMode);
			}
			else
			{
				this.nxtBLRStatus = eBLRUIStatus.InitTeamSelect;
			}
			this.SetNextStatus(eBLRUIStatus.TermMenuSelect);
		}
	}

	private void BLRUIStatusTermMenuSelect()
	{
		UICamera.UnlockInput(base.gameObject.name);
		this.menuWindow.Close();
		this.closeBtn.Close(0);
		MessageWindowUtility.Close(true);
		this.SetNextStatus(this.nxtBLRStatus);
	}

	private void BLRUIStatusInitTeamSelect()
	{
		this.mMsgNoList.Clear();
		this.mMsgNoList.TrimExcess();
		// The prompt depends on the battle kind: base+30 for BattleLoad, base+35 for MyTeamBattle.
		if (this.mBattleMode == iBattleLoadReceptionUI.eBattleMode.BattleLoad)
		{
			this.mMsgNoList.Add(this.mMsgBaseNo + 30);
		}
		else
		{
			this.mMsgNoList.Add(this.mMsgBaseNo + 35);
		}
		this.mMsgNo = this.mMsgNoList.ToArray();
		this.menuWindow.Open(iReceptionMenuWindow.eLabelSetting.Team);
		this.closeBtn.Open(0);
		MessageWindowUtility.Open(this.mMsgNo, MessageWindow.Style.Message, MessageWindow.Position.Upper, false, true);
		this.SetNextStatus(eBLRUIStatus.UpdateTeamSelect);
	}

	private void BLRUIStatusUpdateTeamSelect()
	{
		if (this.closeBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			UICamera.LockInput(base.gameObject.name);
			this.mFinMode = iBattleLoadReceptionUI.eFinMode.Cancel;
			this.nxtBLRStatus = eBLRUIStatus.InitFin;
			// Both outcomes of the team menu also leave through TermMenuSelect, which closes the
			// menu, close button and message window.
			this.SetNextStatus(eBLRUIStatus.TermMenuSelect);
		}
		else if (this.menuWindow.PressBtn != eReceptionMenuPressBtn.None)
		{
			UICamera.LockInput(base.gameObject.name);
			// A press other than High or Low keeps the previous mTeamId.
			if (this.menuWindow.PressBtn == eReceptionMenuPressBtn.High)
			{
				this.mTeamId = 0;
			}
			else if (this.menuWindow.PressBtn == eReceptionMenuPressBtn.Low)
			{
				this.mTeamId = 1;
			}
			this.nxtBLRStatus = this.CanFightCheck(this.mTeamId, this.mBattleMode);
			this.SetNextStatus(eBLRUIStatus.TermMenuSelect);
		}
	}

	private void BLRUIStatusTermTeamSelect()
	{
		UICamera.UnlockInput(base.gameObject.name);
		this.menuWindow.Close();
		this.closeBtn.Close(0);
		this.SetNextStatus(this.nxtBLRStatus);
	}

	private void BLRUIStatusInitRankSelect()
	{
		this.ctrlRanlList.Init();
		this.SetNextStatus(eBLRUIStatus.UpdateRankSelect);
	}

	private void BLRUIStatusUpdateRankSelect()
	{
		// Update returns true when CtrlRankList is finished; this UI then goes straight to Close.
		if (this.ctrlRanlList.Update())
		{
			this.SetNextStatus(eBLRUIStatus.TermRankSelect);
		}
	}

	private void BLRUIStatusTermRankSelect()
	{
		this.SetNextStatus(eBLRUIStatus.Close);
	}

	private void BLRUIStatusInitPartyReadyMes()
	{
		this.mMsgNoList.Clear();
		this.mMsgNoList.TrimExcess();
		// Before the rank B flag base+110 is used; after it base+36 shows the chosen team's name
		// through tag string 0.
		if (!iBattleLoadReceptionUI.IsVictory(mos_team_arange.BL_RANK.B))
		{
			this.mMsgNoList.Add(this.mMsgBaseNo + 110);
		}
		else
		{
			string teamName = dq_main.SaveData.MonsterTeam.GetTeamName(this.mTeamId);
			MessageWindowUtility.SetTagString(0, teamName);
			this.mMsgNoList.Add(this.mMsgBaseNo + 36);
		}
		this.mMsgNo = this.mMsgNoList.ToArray();
		this.SetNextStatus(eBLRUIStatus.UpdatePartyReadyMes);
	}

	private void BLRUIStatusUpdatePartyReadyMes()
	{
		if (MessageWindowUtility.MessageBox(this.mMsgNo, false, MessageWindow.Style.MessageWithSelect2, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
		{
			// Yes goes to the let's-go message and the battle; No ends with the Cancel farewell.
			if (MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
			{
				this.nxtBLRStatus = eBLRUIStatus.InitPartyFight;
			}
			else
			{
				this.mFinMode = iBattleLoadReceptionUI.eFinMode.Cancel;
				this.nxtBLRStatus = eBLRUIStatus.InitFin;
			}
			this.SetNextStatus(eBLRUIStatus.TermPartyReadyMes);
		}
	}

	private void BLRUIStatusTermPartyReadyMes()
	{
		this.SetNextStatus(this.nxtBLRStatus);
	}

	private void BLRUIStatusInitPartyFight()
	{
		this.mMsgNoList.Clear();
		this.mMsgNoList.TrimExcess();
		this.mMsgNoList.Add(this.mMsgBaseNo + 112);
		this.mMsgNo = this.mMsgNoList.ToArray();
		this.SetNextStatus(eBLRUIStatus.UpdatePartyFight);
	}

	private void BLRUIStatusUpdatePartyFight()
	{
		if (MessageWindowUtility.MessageBox(this.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
		{
			this.SetNextStatus(eBLRUIStatus.TermPartyFight);
		}
	}

	private void BLRUIStatusTermPartyFight()
	{
		// Commits the own-party battle with the chosen team only after the message has been
		// clicked through.
		mos_team_arange.DecideMyTeamBtl(this.mTeamId);
		this.SetNextStatus(eBLRUIStatus.Close);
	}

	private void BLRUIStatusInitTeamCannotFight()
	{
		// Only sets the team name as tag 0; mMsgNo already holds base+180 from CanFightCheck or
		// BLRUIStatusUpdateBegin.
		string teamName = dq_main.SaveData.MonsterTeam.GetTeamName(this.mTeamId);
		MessageWindowUtility.SetTagString(0, teamName);
		this.SetNextStatus(eBLRUIStatus.UpdateTeamCannotFight);
	}

	private void BLRUIStatusUpdateTeamCannotFight()
	{
		if (MessageWindowUtility.MessageBox(this.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
		{
			this.SetNextStatus(eBLRUIStatus.TermTeamCannotFight);
		}
	}

	private void BLRUIStatusTermPartyCannotFight()
	{
		this.SetNextStatus(eBLRUIStatus.Close);
	}

	private void BLRUIStatusInitPartyCannotFight()
	{
		this.mMsgNoList.Clear();
		this.mMsgNoList.TrimExcess();
		this.mMsgNoList.Add(this.mMsgBaseNo + 100);
		this.mMsgNo = this.mMsgNoList.ToArray();
		this.SetNextStatus(eBLRUIStatus.UpdatePartyCannotFight);
	}

	private void BLRUIStatusUpdatePartyCannotFight()
	{
		if (MessageWindowUtility.MessageBox(this.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
		{
			this.SetNextStatus(eBLRUIStatus.TermPartyCannotFight);
		}
	}

	private void BLRUIStatusTermTeamCannotFight()
	{
		this.SetNextStatus(eBLRUIStatus.Close);
	}

	private void BLRUIStatusInitFin()
	{
		// Closes the money window and close button before the farewell message shows.
		this.moneyWindow.Close(0);
		this.closeBtn.Close(0);
		this.mMsgNoList.Clear();
		this.mMsgNoList.TrimExcess();
		// ComeAgain (declined before rank F) uses message +11 and Cancel (after rank F) uses +21.
		switch (this.mFinMode)
		{
		case iBattleLoadReceptionUI.eFinMode.ComeAgain:
			this.mMsgNoList.Add(this.mMsgBaseNo + 11);
			break;
		case iBattleLoadReceptionUI.eFinMode.Cancel:
			this.mMsgNoList.Add(this.mMsgBaseNo + 21);
			break;
		}
		this.mMsgNo = this.mMsgNoList.ToArray();
		this.SetNextStatus(eBLRUIStatus.UpdateFin);
	}

	private void BLRUIStatusUpdateFin()
	{
		if (MessageWindowUtility.MessageBox(this.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
		{
			this.SetNextStatus(eBLRUIStatus.TermFin);
		}
	}

	private void BLRUIStatusTermFin()
	{
		this.SetNextStatus(eBLRUIStatus.Close);
	}

	private void BLRUIStatusClose()
	{
		this.moneyWindow.Close(0);
		this.closeBtn.Close(0);
		MessageWindowUtility.Close(true);
		this.SetNextStatus(eBLRUIStatus.Destroy);
	}

	private void BLRUIStatusDestroy()
	{
		// Returns until none of the four windows is moving, then destroys them and spins until
		// each reports its window gone.
		if (this.closeBtn.IsMove)
		{
			return;
		}
		if (this.moneyWindow.IsMove)
		{
			return;
		}
		if (this.menuWindow.IsMove)
		{
			return;
		}
		if (this.rankListWindow.IsMove)
		{
			return;
		}
		this.closeBtn.Destroy();
		this.moneyWindow.Destroy();
		this.menuWindow.Destroy();
		this.rankListWindow.Destroy();
		while (this.closeBtn.IsCreateWindow)
		{
		}
		while (this.moneyWindow.IsCreateWindow)
		{
		}
		while (this.menuWindow.IsCreateWindow)
		{
		}
		while (this.rankListWindow.IsCreateWindow)
		{
		}
		this.SetNextStatus(eBLRUIStatus.Term);
	}

	private void BLRUIStatusTerm()
	{
		// Undoes Start and Init: restores the hidden field GUI, hides the talk part, disables
		// capture, exits the talk place, calls End and pops the button interface.
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.Talk);
		NGUITools.Destroy(base.gameObject);
		App.captureNGUI.Disable();
		TalkMsgManager.Exit();
		base.End();
		this.TermPhysicalButtonManager();
	}

	/// <summary>
	/// If the team can be called, returns InitRankSelect for BattleLoad or InitPartyReadyMes
	/// otherwise; if not, it also sets mMsgNo to base+180 and returns InitTeamCannotFight.
	/// </summary>
	private eBLRUIStatus CanFightCheck(int team_id, iBattleLoadReceptionUI.eBattleMode battle_mode)
	{
		eBLRUIStatus result;
		if (dq_main.SaveData.MonsterTeam.EnableCallTeam(team_id))
		{
			if (battle_mode == iBattleLoadReceptionUI.eBattleMode.BattleLoad)
			{
				result = eBLRUIStatus.InitRankSelect;
			}
			else
			{
				result = eBLRUIStatus.InitPartyReadyMes;
			}
		}
		else
		{
			this.mMsgNo = new int[1];
			this.mMsgNo[0] = this.mMsgBaseNo + 180;
			result = eBLRUIStatus.InitTeamCannotFight;
		}
		return result;
	}

	private bool IsDeadInParty()
	{
		// The party count is read again on each pass; the first dead index returns true, and an
		// empty party gives false.
		for (int i = 0; i < TouchGameUtility.GetCurrentPartyPlayerNum(); i++)
		{
			if (GUIUtility.IsPlayerIndexDead(i))
			{
				return true;
			}
		}
		return false;
	}

	protected override void OnDestroyInner()
	{
		// References are cleared only while memory-leak measuring is on.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this.closeBtn = null;
			this.moneyWindow = null;
			this.menuWindow = null;
			this.rankListWindow = null;
			this.ctrlRanlList = null;
			this.mMsgNo = null;
			if (this.mMsgNoList != null)
			{
				this.mMsgNoList.Clear();
				this.mMsgNoList = null;
			}
		}
		base.OnDestroyInner();
	}

	public void OnClickPhysicalBackButton()
	{
		UIDebug.Log("Press Physical BackButton.");
	}

	public bool CanOpenQuitDialog()
	{
		bool result = true;
		if (this.closeBtn.IsOpen || this.closeBtn.IsMove)
		{
			return false;
		}
		// During rank selection the rank list controller can also refuse; from Close onward, by
		// enum order, the dialog is always refused.
		if (this.currentStatus == eBLRUIStatus.UpdateRankSelect && !this.ctrlRanlList.CanOpenQuitDialog())
		{
			return false;
		}
		if (this.currentStatus >= eBLRUIStatus.Close)
		{
			return false;
		}
		return result;
	}

	private void InitPhysicalButtonManager()
	{
		UICamera.PushInterface(this);
	}

	private void TermPhysicalButtonManager()
	{
		UICamera.PopInterface(this);
	}
}
