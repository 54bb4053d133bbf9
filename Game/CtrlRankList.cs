/*
 * Runs the paid battle-rank selection flow as a state machine over a shared reception UI. After an
 * opening message the rank list is shown. Picking a rank not yet won leads to a priced confirm
 * prompt, picking a won rank leads to a win-finished prompt, and the close button leads to a
 * cancel message. Handlers move the flow by setting mStatus, and the dialog states use meStep to
 * split setup, waiting and hand-over across calls. Message numbers are rebuilt into piBLRUI.mMsgNo
 * before each prompt, and the chosen rank and price stay in fields until StatusTermOk commits the
 * rank.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Paid battle-rank selection flow. Update is called each frame and advances state by state until
/// it reaches Term.
/// </summary>
public class CtrlRankList
{
	/// <summary>
	/// Each value is dispatched to its own handler in Update, and Term is the only one that makes
	/// Update return true.
	/// </summary>
	private enum eRankListStatus
	{
		Init = 0,
		Start = 1,
		InitMain = 2,
		UpdateMain = 3,
		TermMain = 4,
		SetConfirm = 5,
		WinFinishedMessage = 6,
		OtherRankMessage = 7,
		FreeMessage = 8,
		ConfirmMessage = 9,
		CancelMessage = 10,
		InitOk = 11,
		UpdateOk = 12,
		TermOk = 13,
		End = 14,
		Term = 15
	}

	/// <summary>
	/// Used only by the dialog states; the other states ignore meStep.
	/// </summary>
	private enum eStep
	{
		Init = 0,
		Update = 1,
		Term = 2
	}

	/// <summary>
	/// Created once in the constructor. ColorChangeDarkness passes it to FadeBg to darken the
	/// background and calls Revert on it to undo that.
	/// </summary>
	private ColorChanger colorChanger;

	/// <summary>
	/// Read by Update on each pass and by CanOpenQuitDialog.
	/// </summary>
	private CtrlRankList.eRankListStatus mStatus;

	/// <summary>
	/// Target state stored before TermMain or a dialog's Term step copies it into mStatus.
	/// FreeMessage and UpdateOk set mStatus directly instead.
	/// </summary>
	private CtrlRankList.eRankListStatus mNextStatus;

	/// <summary>
	/// Sub-step for message states: Init sets up the text, Update waits for the dialog, Term hands
	/// over to mNextStatus and resets to Init.
	/// </summary>
	private CtrlRankList.eStep meStep;

	/// <summary>
	/// Shared UI holder. Its mMsgNoList and mMsgNo act as a scratch message buffer that each dialog
	/// state overwrites before showing its prompt.
	/// </summary>
	private iBattleLoadReceptionUI piBLRUI;

	/// <summary>
	/// Radio index chosen on Fix. It is reused as a BL_RANK value for the victory check and the tag
	/// name, as the btl_money_tbl index, and as the argument to DecideBtlLoad.
	/// </summary>
	private int mSelectButton;

	/// <summary>
	/// Price shown in the confirm prompt and taken in StatusInitOk. It is 0 for an already-won
	/// rank, whose path never reaches StatusInitOk.
	/// </summary>
	private int mConfirmPayMoney;

	/// <summary>
	/// Both state fields start at their zero values, which are Init for both enums.
	/// </summary>
	public CtrlRankList(iBattleLoadReceptionUI iUI)
	{
		this.piBLRUI = iUI;

		colorChanger = new ColorChanger();
	}

	/// <summary>
	/// meStep can be left at Term when the flow exits through FreeMessage or UpdateOk, so this
	/// reset is needed before a new run. The other fields are set again before they are read.
	/// </summary>
	public void Init()
	{
		this.mStatus = CtrlRankList.eRankListStatus.Init;
		this.meStep = CtrlRankList.eStep.Init;
	}

	/// <summary>
	/// Runs handlers until one returns false, so several states can pass in one call. For example,
	/// on the first call Init returns true and Start shows the opening message in the same call.
	/// Once at Term, each later call runs StatusTerm again and returns true until Init is called.
	/// </summary>
	public bool Update()
	{
		bool keepRunning = true;
		bool result = false;
		// A handler that returns true lets the next state run in the same frame; false waits for
		// the next frame.
		while (keepRunning)
		{
			switch (this.mStatus)
			{
				case CtrlRankList.eRankListStatus.Init:
					keepRunning = this.StatusInit();
					break;
				case CtrlRankList.eRankListStatus.Start:
					keepRunning = this.StatusStart();
					break;
				case CtrlRankList.eRankListStatus.InitMain:
					keepRunning = this.StatusInitMain();
					break;
				case CtrlRankList.eRankListStatus.UpdateMain:
					keepRunning = this.StatusUpdateMain();
					break;
				case CtrlRankList.eRankListStatus.TermMain:
					keepRunning = this.StatusTermMain();
					break;
				case CtrlRankList.eRankListStatus.SetConfirm:
					keepRunning = this.StatusSetConfirm();
					break;
				case CtrlRankList.eRankListStatus.WinFinishedMessage:
					keepRunning = this.StatusWinFinishedMessage();
					break;
				case CtrlRankList.eRankListStatus.OtherRankMessage:
					keepRunning = this.StatusOtherRankMessage();
					break;
				case CtrlRankList.eRankListStatus.FreeMessage:
					keepRunning = this.StatusFreeMessage();
					break;
				case CtrlRankList.eRankListStatus.ConfirmMessage:
					keepRunning = this.StatusConfirmMessage();
					break;
				case CtrlRankList.eRankListStatus.CancelMessage:
					keepRunning = this.StatusCancelMessage();
					break;
				case CtrlRankList.eRankListStatus.InitOk:
					keepRunning = this.StatusInitOk();
					break;
				case CtrlRankList.eRankListStatus.UpdateOk:
					keepRunning = this.StatusUpdateOk();
					break;
				case CtrlRankList.eRankListStatus.TermOk:
					keepRunning = this.StatusTermOk();
					break;
				case CtrlRankList.eRankListStatus.End:
					keepRunning = this.StatusEnd();
					break;
				case CtrlRankList.eRankListStatus.Term:
					this.StatusTerm();
					keepRunning = false;
					result = true;
					break;
			}
		}
		return result;
	}

	/// <summary>
	/// Only states that are waiting on a dialog or idle allow the quit dialog.
	/// </summary>
	public bool CanOpenQuitDialog()
	{
		return this.mStatus == CtrlRankList.eRankListStatus.Start || this.mStatus == CtrlRankList.eRankListStatus.WinFinishedMessage || this.mStatus == CtrlRankList.eRankListStatus.OtherRankMessage || this.mStatus == CtrlRankList.eRankListStatus.FreeMessage || this.mStatus == CtrlRankList.eRankListStatus.ConfirmMessage || this.mStatus == CtrlRankList.eRankListStatus.CancelMessage || this.mStatus == CtrlRankList.eRankListStatus.UpdateOk;
	}

	/// <summary>
	/// Prepares the opening message (base + 142) and returns true so Start shows it in the same
	/// call.
	/// </summary>
	private bool StatusInit()
	{
		this.piBLRUI.rankListWindow.Init();
		this.piBLRUI.mMsgNoList.Clear();
		this.piBLRUI.mMsgNoList.TrimExcess();
		this.piBLRUI.mMsgNoList.Add(this.piBLRUI.MsgBaseNo + 142);
		// ToArray gives a fresh one-element array, which later states may overwrite in place at
		// index 0.
		this.piBLRUI.mMsgNo = this.piBLRUI.mMsgNoList.ToArray();
		this.mStatus = CtrlRankList.eRankListStatus.Start;
		return true;
	}

	/// <summary>
	/// MessageBox is polled on each call, and the flow moves to InitMain only on the call where it
	/// returns true.
	/// </summary>
	private bool StatusStart()
	{
		if (MessageWindowUtility.MessageBox(this.piBLRUI.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
		{
			this.mStatus = CtrlRankList.eRankListStatus.InitMain;
		}
		return false;
	}

	/// <summary>
	/// Also reached again after a No on the win-finished prompt or a Yes on the shortage prompt,
	/// which reopens these windows.
	/// </summary>
	private bool StatusInitMain()
	{
		this.piBLRUI.moneyWindow.Open(0);
		this.piBLRUI.moneyWindow.SetAutoFlg(false);
		this.piBLRUI.closeBtn.Open(0);
		this.piBLRUI.rankListWindow.Open();
		this.mStatus = CtrlRankList.eRankListStatus.UpdateMain;
		return false;
	}

	/// <summary>
	/// With neither the close button nor Fix pressed, it stays in this state and waits for the next
	/// call.
	/// </summary>
	private bool StatusUpdateMain()
	{
		if (this.piBLRUI.closeBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			// Input stays locked until StatusTermMain unlocks it on the next state pass.
			UICamera.LockInput("CtrlRankList");
			this.piBLRUI.rankListWindow.Close();
			// Cancel text base + 21 is written into index 0 of the existing array, which
			// StatusCancelMessage reads.
			this.piBLRUI.mMsgNo[0] = this.piBLRUI.MsgBaseNo + 21;
			this.mNextStatus = CtrlRankList.eRankListStatus.CancelMessage;
			this.mStatus = CtrlRankList.eRankListStatus.TermMain;
		}
		else
		{
			eRankListPressBtn pressBtn = this.piBLRUI.rankListWindow.PressBtn;
			if (pressBtn == eRankListPressBtn.Fix)
			{
				UICamera.LockInput("CtrlRankList");
				this.mSelectButton = this.piBLRUI.rankListWindow.GetPressRadioBtn();

				// A rank already won costs nothing and shows the win-finished prompt instead of a
				// purchase prompt.
				bool isVictory = iBattleLoadReceptionUI.IsVictory((mos_team_arange.BL_RANK)this.mSelectButton);
				if (isVictory)
				{
					this.mConfirmPayMoney = 0;
					// The background stays darkened until the prompt is answered, or until
					// StatusTerm.
					this.ColorChangeDarkness(true);
					this.mNextStatus = CtrlRankList.eRankListStatus.WinFinishedMessage;
				}
				else
				{
					// btl_money_tbl is indexed by the radio-button index, which must line up with
					// the BL_RANK values.
					this.mConfirmPayMoney = mos_team_arange.btl_money_tbl[this.mSelectButton];
					this.ColorChangeDarkness(true);
					this.mNextStatus = CtrlRankList.eRankListStatus.ConfirmMessage;
				}
				this.mStatus = CtrlRankList.eRankListStatus.TermMain;
			}
		}
		return false;
	}

	/// <summary>
	/// Common exit from the list: it releases the lock taken in StatusUpdateMain, disables the list
	/// and closes the close button. The list window itself stays open unless the cancel branch
	/// already closed it.
	/// </summary>
	private bool StatusTermMain()
	{
		UICamera.UnlockInput("CtrlRankList");
		this.piBLRUI.rankListWindow.SetEnable(false);
		this.piBLRUI.closeBtn.Close(0);
		this.mStatus = this.mNextStatus;
		return false;
	}

	private bool StatusSetConfirm()
	{
		this.mStatus = CtrlRankList.eRankListStatus.ConfirmMessage;
		return false;
	}

	/// <summary>
	/// Init builds the prompt and returns true, so Update shows the yes/no box in the same call.
	/// After an answer meStep is Term, and the next call copies mNextStatus into mStatus.
	/// </summary>
	private bool StatusWinFinishedMessage()
	{
		bool result = false;
		CtrlRankList.eStep step = this.meStep;
		if (step != CtrlRankList.eStep.Init)
		{
			if (step != CtrlRankList.eStep.Update)
			{
				if (step == CtrlRankList.eStep.Term)
				{
					this.meStep = CtrlRankList.eStep.Init;
					this.mStatus = this.mNextStatus;
				}
			}
			else
			{
				if (MessageWindowUtility.MessageBox(this.piBLRUI.mMsgNo, false, MessageWindow.Style.MessageWithSelect2, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
				{
					if (MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
					{
						// Yes takes the won rank for free: the list closes and FreeMessage
						// follows. No returns to InitMain.
						this.piBLRUI.rankListWindow.Close();
						this.ColorChangeDarkness(false);
						this.mNextStatus = CtrlRankList.eRankListStatus.FreeMessage;
					}
					else
					{
						this.ColorChangeDarkness(false);
						this.mNextStatus = CtrlRankList.eRankListStatus.InitMain;
					}
					this.meStep = CtrlRankList.eStep.Term;
				}
			}
		}
		else
		{
			this.piBLRUI.mMsgNoList.Clear();
			this.piBLRUI.mMsgNoList.TrimExcess();
			List<int> msgNoList = this.piBLRUI.mMsgNoList;
			int msgNo;
			// Mode 0 uses base + 140 and any other mode base + 170. Both get the rank name as tag
			// 0.
			if (this.piBLRUI.GetMessageMode() == 0)
			{
				msgNo = this.piBLRUI.MsgBaseNo + 140;
			}
			else
			{
				msgNo = this.piBLRUI.MsgBaseNo + 170;
			}
			msgNoList.Add(msgNo);
			this.piBLRUI.mMsgNo = this.piBLRUI.mMsgNoList.ToArray();
			// The rank enum name is set as tag 0 so the message can show it.
			string rankName = Enum.GetName(typeof(mos_team_arange.BL_RANK), this.mSelectButton);
			MessageWindowUtility.SetTagString(0, rankName);
			this.meStep = CtrlRankList.eStep.Update;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Reached when the price exceeds Money. Base + 160 is shown with the click style first and the
	/// yes/no style second.
	/// </summary>
	private bool StatusOtherRankMessage()
	{
		bool result = false;
		CtrlRankList.eStep step = this.meStep;
		if (step != CtrlRankList.eStep.Init)
		{
			if (step != CtrlRankList.eStep.Update)
			{
				if (step == CtrlRankList.eStep.Term)
				{
					this.meStep = CtrlRankList.eStep.Init;
					this.mStatus = this.mNextStatus;
				}
			}
			else
			{
				if (MessageWindowUtility.MessageBox(this.piBLRUI.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.MessageWithSelect2, MessageWindow.Position.Upper, false, true, true))
				{
					if (MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
					{
						// Yes goes back to InitMain so another rank can be chosen.
						this.mNextStatus = CtrlRankList.eRankListStatus.InitMain;
					}
					else
					{
						// Declining after the shortage message leads to a cancel message instead
						// of the rank list.
						this.piBLRUI.mMsgNo[0] = this.piBLRUI.MsgBaseNo + 161;
						this.mNextStatus = CtrlRankList.eRankListStatus.CancelMessage;
					}
					this.meStep = CtrlRankList.eStep.Term;
				}
			}
		}
		else
		{
			this.piBLRUI.mMsgNoList.Clear();
			this.piBLRUI.mMsgNoList.TrimExcess();
			this.piBLRUI.mMsgNoList.Add(this.piBLRUI.MsgBaseNo + 160);
			this.piBLRUI.mMsgNo = this.piBLRUI.mMsgNoList.ToArray();
			this.meStep = CtrlRankList.eStep.Update;
			result = true;
		}
		return result;
	}

	private bool StatusConfirmMessage()
	{
		bool result = false;
		CtrlRankList.eStep step = this.meStep;
		if (step != CtrlRankList.eStep.Init)
		{
			if (step != CtrlRankList.eStep.Update)
			{
				if (step == CtrlRankList.eStep.Term)
				{
					this.meStep = CtrlRankList.eStep.Init;
					this.mStatus = this.mNextStatus;
				}
			}
			else
			{
				if (MessageWindowUtility.MessageBox(this.piBLRUI.mMsgNo, false, MessageWindow.Style.MessageWithSelect2, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
				{
					// The list closes and the background reverts on either answer, before the
					// branch is chosen.
					this.piBLRUI.rankListWindow.Close();
					this.ColorChangeDarkness(false);
					if (MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
					{
						// Money is checked only here; too little money goes to OtherRankMessage
						// and nothing is charged.
						if (this.mConfirmPayMoney <= dq_main.SaveData.UserData.Money)
						{
							// For example, a price of 500 with Money 500 passes because the check
							// is <=, and StatusInitOk then leaves Money at 0.
							this.mNextStatus = CtrlRankList.eRankListStatus.InitOk;
						}
						else
						{
							this.mNextStatus = CtrlRankList.eRankListStatus.OtherRankMessage;
						}
					}
					else
					{
						this.piBLRUI.mMsgNo[0] = this.piBLRUI.MsgBaseNo + 151;
						this.mNextStatus = CtrlRankList.eRankListStatus.CancelMessage;
					}
					this.meStep = CtrlRankList.eStep.Term;
				}
			}
		}
		else
		{
			this.piBLRUI.mMsgNoList.Clear();
			this.piBLRUI.mMsgNoList.TrimExcess();
			this.piBLRUI.mMsgNoList.Add(this.piBLRUI.MsgBaseNo + 150);
			this.piBLRUI.mMsgNo = this.piBLRUI.mMsgNoList.ToArray();
			// The prompt for base + 150 gets the rank name as string tag 0 and the price as value
			// tag 0.
			string rankName = Enum.GetName(typeof(mos_team_arange.BL_RANK), this.mSelectButton);
			MessageWindowUtility.SetTagString(0, rankName);
			MessageWindowUtility.SetTagValue(0, this.mConfirmPayMoney);
			this.meStep = CtrlRankList.eStep.Update;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Shows base + 141 after a won rank is taken. No money changes on this path before
	/// StatusTermOk commits the rank.
	/// </summary>
	private bool StatusFreeMessage()
	{
		bool result = false;
		CtrlRankList.eStep step = this.meStep;
		if (step != CtrlRankList.eStep.Init)
		{
			if (step != CtrlRankList.eStep.Update)
			{
				if (step == CtrlRankList.eStep.Term)
				{
					// Leaves mStatus alone at Term: the Update step has already set it to TermOk.
					this.meStep = CtrlRankList.eStep.Init;
				}
			}
			else
			{
				if (MessageWindowUtility.MessageBox(this.piBLRUI.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
				{
					this.mStatus = CtrlRankList.eRankListStatus.TermOk;
					this.meStep = CtrlRankList.eStep.Term;
				}
			}
		}
		else
		{
			this.piBLRUI.mMsgNoList.Clear();
			this.piBLRUI.mMsgNoList.TrimExcess();
			this.piBLRUI.mMsgNoList.Add(this.piBLRUI.MsgBaseNo + 141);
			this.piBLRUI.mMsgNo = this.piBLRUI.mMsgNoList.ToArray();
			this.meStep = CtrlRankList.eStep.Update;
			result = true;
		}
		return result;
	}

	private bool StatusInitOk()
	{
		CUserData userData = dq_main.SaveData.UserData;
		// Charges the stored price; this runs only after the funds check, so Money does not go
		// negative here.
		userData.Money -= this.mConfirmPayMoney;
		// The money window is refreshed explicitly after the charge, because StatusInitMain called
		// SetAutoFlg(false) on it.
		this.piBLRUI.moneyWindow.SetDispMoney();
		this.mStatus = CtrlRankList.eRankListStatus.UpdateOk;
		return false;
	}

	/// <summary>
	/// Shows base + 152 after the charge, then goes to TermOk like the free path.
	/// </summary>
	private bool StatusUpdateOk()
	{
		bool result = false;
		CtrlRankList.eStep step = this.meStep;
		if (step != CtrlRankList.eStep.Init)
		{
			if (step != CtrlRankList.eStep.Update)
			{
				if (step == CtrlRankList.eStep.Term)
				{
					this.meStep = CtrlRankList.eStep.Init;
				}
			}
			else
			{
				if (MessageWindowUtility.MessageBox(this.piBLRUI.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
				{
					this.mStatus = CtrlRankList.eRankListStatus.TermOk;
					this.meStep = CtrlRankList.eStep.Term;
				}
			}
		}
		else
		{
			this.piBLRUI.mMsgNoList.Clear();
			this.piBLRUI.mMsgNoList.TrimExcess();
			this.piBLRUI.mMsgNoList.Add(this.piBLRUI.MsgBaseNo + 152);
			this.piBLRUI.mMsgNo = this.piBLRUI.mMsgNoList.ToArray();
			this.meStep = CtrlRankList.eStep.Update;
			result = true;
		}
		return result;
	}

	private bool StatusTermOk()
	{
		// Commits the chosen rank for this team; both the free and paid paths end here.
		mos_team_arange.DecideBtlLoad(this.mSelectButton, piBLRUI.TeamId);
		// From here both the free and paid paths go to End and then Term in the same Update call.
		this.mStatus = CtrlRankList.eRankListStatus.End;
		return false;
	}

	private bool StatusCancelMessage()
	{
		// Shows only the first message number, which the calling branch set before switching to
		// this state.
		if (MessageWindowUtility.MessageBox(this.piBLRUI.mMsgNo[0], false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
		{
			this.mStatus = CtrlRankList.eRankListStatus.End;
		}
		return false;
	}

	/// <summary>
	/// Returning true runs Term in the same frame, so Update reports completion at once.
	/// </summary>
	private bool StatusEnd()
	{
		// Every path into End passes here, so the list window is closed whether or not an earlier
		// state closed it.
		this.piBLRUI.rankListWindow.Close();
		this.mStatus = CtrlRankList.eRankListStatus.Term;
		return true;
	}

	/// <summary>
	/// Reverts the background on every exit, including the cancel path. It runs again on each later
	/// Update call while the state stays Term.
	/// </summary>
	private bool StatusTerm()
	{
		this.ColorChangeDarkness(false);
		return false;
	}

	public void Term()
	{
	}

	/// <summary>
	/// true fades the background through the shared colorChanger. false calls Revert on it, and
	/// StatusTerm calls the false form on every exit.
	/// </summary>
	private void ColorChangeDarkness(bool sw)
	{
		if (sw)
		{
			MessageWindowUtility.FadeBg(false, this.colorChanger);
		}
		else
		{
			this.colorChanger.Revert();
		}
	}
}
