/*
 * Drives the bank screen as a state machine: UpdateStatus runs the handler for currentStatus,
 * which picks a successor with SetNextStatus, and then calls ChangeNextStatus. The flow loads and
 * creates the windows, shows a greeting, waits on the top menu, and hands deposit or withdrawal to
 * CtrlColculator. It then shows queued messages plus a farewell and tears the windows down. Term
 * states pass on the target held in nxtBankStatus, and mMsgNoList collects message numbers across
 * states until InitFin turns it into mMsgNo.
 */
using System.Collections.Generic;
using UnityEngine;

public class iBankUI : StateFlowBaseTemplate<iBankUI, eBankUIStatus>, IControlPhysicalButton, IPhysicalBackButton
{
	/// <summary>
	/// Message numbers handed to MessageBox, rebuilt in InitBegin for the greeting and in InitFin
	/// from mMsgNoList.
	/// </summary>
	public int[] mMsgNo;

	public List<int> mMsgNoList;

	public iBankTopMenuWindow topMenu;

	public iCloseBtnWindow closeBtn;

	public iMoneyWindow moneyWindow;

	public iBankColculatorWindow colculatorWindow;

	public iBackCloseBtnWindow backCloseBtn;

	/// <summary>
	/// Target status chosen by a menu or calculator state and applied by the Term state that
	/// follows it.
	/// </summary>
	private eBankUIStatus nxtBankStatus;

	private eBankMode mBankMode;

	private CtrlColculator ctrlColculator;

	private bool mIsFirst;

	public eBankMode BankMode
	{
		get
		{
			return this.mBankMode;
		}
	}

	private void Awake()
	{
		base.InitInstance(this);
		this.ctrlColculator = new CtrlColculator(this);
		this.mMsgNoList = new List<int>();
	}

	private void Start()
	{
		this.currentStatus = eBankUIStatus.Init;
		this.updateStatus = true;
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		// Short flag 11 marks a previous bank visit. When it is zero this is the first visit, and
		// the flag is set to 1 so later visits get the returning greeting.
		int shortFlag = dq_main.SaveData.GetShortFlag(11);
		if (shortFlag != 0)
		{
			this.mIsFirst = false;
		}
		else
		{
			this.mIsFirst = true;
			shortFlag = 1;
			dq_main.SaveData.SetShortFlag(11, (short)shortFlag);
		}
		TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
	}

	public string GetBankMoneyStr()
	{
		return dq_main.SaveData.UserData.BankMoney.ToString();
	}

	protected override void UpdateStatus()
	{
		switch (this.currentStatus)
		{
		case eBankUIStatus.Init:
			this.BankUIStatusInit();
			break;
		case eBankUIStatus.Load:
			this.BankUIStatusLoad();
			break;
		case eBankUIStatus.Create:
			this.BankUIStatusCreate();
			break;
		case eBankUIStatus.InitBegin:
			this.BankUIStatusInitBegin();
			break;
		case eBankUIStatus.UpdateBegin:
			this.BankUIStatusUpdateBegin();
			break;
		case eBankUIStatus.TermBegin:
			this.BankUIStatusTermBegin();
			break;
		case eBankUIStatus.InitTopMenu:
			this.BankUIStatusInitTopMenu();
			break;
		case eBankUIStatus.UpdateTopMenu:
			this.BankUIStatusUpdateTopMenu();
			break;
		case eBankUIStatus.TermTopMenu:
			this.BankUIStatusTermTopMenu();
			break;
		case eBankUIStatus.InitCheckMoney:
			this.BankUIStatusInitCheckMoney();
			break;
		case eBankUIStatus.UpdateCheckMoney:
			this.BankUIStatusUpdateCheckMoney();
			break;
		case eBankUIStatus.TermCheckMoney:
			this.BankUIStatusTermCheckMoney();
			break;
		case eBankUIStatus.InitDeposit:
			this.BankUIStatusInitDeposit();
			break;
		case eBankUIStatus.UpdateDeposit:
			this.BankUIStatusUpdateDeposit();
			break;
		case eBankUIStatus.TermDeposit:
			this.BankUIStatusTermDeposit();
			break;
		case eBankUIStatus.InitWithdraw:
			this.BankUIStatusInitWithdraw();
			break;
		case eBankUIStatus.UpdateWithdraw:
			this.BankUIStatusUpdateWithdraw();
			break;
		case eBankUIStatus.TermWithdraw:
			this.BankUIStatusTermWithdraw();
			break;
		case eBankUIStatus.InitFin:
			this.BankUIStatusInitFin();
			break;
		case eBankUIStatus.UpdateFin:
			this.BankUIStatusUpdateFin();
			break;
		case eBankUIStatus.TermFin:
			this.BankUIStatusTermFin();
			break;
		case eBankUIStatus.Close:
			this.BankUIStatusClose();
			break;
		case eBankUIStatus.Destroy:
			this.BankUIStatusDestroy();
			break;
		case eBankUIStatus.Term:
			this.BankUIStatusTerm();
			break;
		}
		this.ChangeNextStatus();
	}

	private void BankUIStatusInit()
	{
		this.InitPhysicalButtonManager();
		Camera activeUnityCamera = App.cameraManager.GetActiveUnityCamera();
		App.captureNGUI.Enable(activeUnityCamera, false);
		base.SetNextStatus(eBankUIStatus.Load);
	}

	private void BankUIStatusLoad()
	{
		this.topMenu.Load();
		this.moneyWindow.Load();
		this.closeBtn.Load();
		this.colculatorWindow.Load();
		this.backCloseBtn.Load();
		base.SetNextStatus(eBankUIStatus.Create);
	}

	private void BankUIStatusCreate()
	{
		// Returning leaves the status at Create, so these checks repeat on later updates until all
		// five windows have loaded.
		if (!this.topMenu.IsLoaded)
		{
			return;
		}
		if (!this.moneyWindow.IsLoaded)
		{
			return;
		}
		if (!this.closeBtn.IsLoaded)
		{
			return;
		}
		if (!this.colculatorWindow.IsLoaded)
		{
			return;
		}
		if (!this.backCloseBtn.IsLoaded)
		{
			return;
		}
		this.topMenu.CreateStart();
		this.moneyWindow.CreateStart();
		this.closeBtn.CreateStart();
		this.colculatorWindow.CreateStart();
		this.backCloseBtn.CreateStart();
		while (!this.topMenu.IsCreateWindow)
		{
		}
		while (!this.moneyWindow.IsCreateWindow)
		{
		}
		while (!this.closeBtn.IsCreateWindow)
		{
		}
		while (!this.colculatorWindow.IsCreateWindow)
		{
		}
		while (!this.backCloseBtn.IsCreateWindow)
		{
		}
		base.SetNextStatus(eBankUIStatus.InitBegin);
	}

	private void BankUIStatusInitBegin()
	{
		this.moneyWindow.Open(0);
		this.moneyWindow.SetAutoFlg(false);
		this.mMsgNo = new int[2];
		// A first visit shows 11000 and 11004. Otherwise 11003 is followed by 11002 for an empty
		// account, or by 11001 with the balance put into tag 0.
		if (this.mIsFirst)
		{
			this.mMsgNo[0] = 11000;
			this.mMsgNo[1] = 11004;
		}
		else
		{
			this.mMsgNo[0] = 11003;
			if (dq_main.SaveData.UserData.BankMoney == 0)
			{
				this.mMsgNo[1] = 11002;
			}
			else
			{
				this.mMsgNo[1] = 11001;
				MessageWindowUtility.SetTagValue(0, dq_main.SaveData.UserData.BankMoney);
			}
		}
		base.SetNextStatus(eBankUIStatus.UpdateBegin);
	}

	private void BankUIStatusUpdateBegin()
	{
		// MessageBox returns true once the messages have been read through, and until then the
		// status stays UpdateBegin.
		if (MessageWindowUtility.MessageBox(this.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.Message, MessageWindow.Position.Upper, false, true, true))
		{
			this.topMenu.Open();
			base.SetNextStatus(eBankUIStatus.TermBegin);
		}
	}

	private void BankUIStatusTermBegin()
	{
		base.SetNextStatus(eBankUIStatus.InitTopMenu);
	}

	private void BankUIStatusInitTopMenu()
	{
		this.moneyWindow.Open(0);
		this.topMenu.Open();
		this.closeBtn.Open(0);
		this.backCloseBtn.Close(0);
		// Clears messages from an earlier round so they are not repeated before the farewell.
		this.mMsgNoList.Clear();
		this.mMsgNoList.TrimExcess();
		base.SetNextStatus(eBankUIStatus.UpdateTopMenu);
	}

	private void BankUIStatusUpdateTopMenu()
	{
		// Close is checked before the menu buttons. Input is locked under this object's name until
		// TermTopMenu unlocks it on the next step.
		if (this.closeBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			UICamera.LockInput(base.gameObject.name);
			this.nxtBankStatus = eBankUIStatus.InitFin;
			base.SetNextStatus(eBankUIStatus.TermTopMenu);
		}
		else if (this.topMenu.PressBtn == eBankPressBtn.Deposit)
		{
			UICamera.LockInput(base.gameObject.name);
			this.mBankMode = eBankMode.Deposit;
			this.nxtBankStatus = eBankUIStatus.InitCheckMoney;
			base.SetNextStatus(eBankUIStatus.TermTopMenu);
		}
		else if (this.topMenu.PressBtn == eBankPressBtn.Withdraw)
		{
			UICamera.LockInput(base.gameObject.name);
			this.mBankMode = eBankMode.Withdraw;
			this.nxtBankStatus = eBankUIStatus.InitCheckMoney;
			base.SetNextStatus(eBankUIStatus.TermTopMenu);
		}
	}

	private void BankUIStatusTermTopMenu()
	{
		UICamera.UnlockInput(base.gameObject.name);
		this.topMenu.Close();
		this.closeBtn.Close(0);
		base.SetNextStatus(this.nxtBankStatus);
	}

	private void BankUIStatusInitCheckMoney()
	{
		this.mMsgNoList.Clear();
		this.mMsgNoList.TrimExcess();
		switch (this.mBankMode)
		{
		case eBankMode.Deposit:
			// Deposit needs room below the 99,999,999 cap and withdrawal a positive balance.
			// Otherwise a notice is queued and the flow passes through CheckMoney to InitFin, e.g.
			// withdrawing from an empty account shows 11031 followed by 11011.
			if (dq_main.SaveData.UserData.BankMoney < 99999999)
			{
				base.SetNextStatus(eBankUIStatus.InitDeposit);
			}
			else
			{
				this.mMsgNoList.Add(11024);
				base.SetNextStatus(eBankUIStatus.UpdateCheckMoney);
			}
			break;
		case eBankMode.Withdraw:
			if (dq_main.SaveData.UserData.BankMoney > 0)
			{
				base.SetNextStatus(eBankUIStatus.InitWithdraw);
			}
			else
			{
				this.mMsgNoList.Add(11031);
				base.SetNextStatus(eBankUIStatus.UpdateCheckMoney);
			}
			break;
		}
	}

	private void BankUIStatusUpdateCheckMoney()
	{
		base.SetNextStatus(eBankUIStatus.TermCheckMoney);
	}

	private void BankUIStatusTermCheckMoney()
	{
		base.SetNextStatus(eBankUIStatus.InitFin);
	}

	private void BankUIStatusInitDeposit()
	{
		this.topMenu.Close();
		this.closeBtn.Close(0);
		this.ctrlColculator.Init();
		base.SetNextStatus(eBankUIStatus.UpdateDeposit);
	}

	private void BankUIStatusUpdateDeposit()
	{
		// CtrlColculator returns None while the amount is still being entered. Any other status is
		// the next target, which TermDeposit then applies.
		this.nxtBankStatus = this.ctrlColculator.Update();
		if (this.nxtBankStatus != eBankUIStatus.None)
		{
			base.SetNextStatus(eBankUIStatus.TermDeposit);
		}
	}

	private void BankUIStatusTermDeposit()
	{
		base.SetNextStatus(this.nxtBankStatus);
	}

	private void BankUIStatusInitWithdraw()
	{
		this.topMenu.Close();
		this.closeBtn.Close(0);
		this.ctrlColculator.Init();
		base.SetNextStatus(eBankUIStatus.UpdateWithdraw);
	}

	private void BankUIStatusUpdateWithdraw()
	{
		// Same contract as the deposit path, with TermWithdraw applying the returned status.
		this.nxtBankStatus = this.ctrlColculator.Update();
		if (this.nxtBankStatus != eBankUIStatus.None)
		{
			base.SetNextStatus(eBankUIStatus.TermWithdraw);
		}
	}

	private void BankUIStatusTermWithdraw()
	{
		base.SetNextStatus(this.nxtBankStatus);
	}

	private void BankUIStatusInitFin()
	{
		this.moneyWindow.Close(0);
		// The farewell is appended after any queued notice: a positive balance selects 11010 with
		// the balance in tag 0, otherwise 11011.
		if (dq_main.SaveData.UserData.BankMoney > 0)
		{
			this.mMsgNoList.Add(11010);
			MessageWindowUtility.SetTagValue(0, dq_main.SaveData.UserData.BankMoney);
		}
		else
		{
			this.mMsgNoList.Add(11011);
		}
		this.mMsgNo = this.mMsgNoList.ToArray();
		base.SetNextStatus(eBankUIStatus.UpdateFin);
	}

	private void BankUIStatusUpdateFin()
	{
		if (MessageWindowUtility.MessageBox(this.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
		{
			base.SetNextStatus(eBankUIStatus.TermFin);
		}
	}

	private void BankUIStatusTermFin()
	{
		base.SetNextStatus(eBankUIStatus.Close);
	}

	private void BankUIStatusClose()
	{
		this.closeBtn.Close(0);
		this.topMenu.Close();
		MessageWindowUtility.Close(true);
		base.SetNextStatus(eBankUIStatus.Destroy);
	}

	private void BankUIStatusDestroy()
	{
		// Each early return leaves the status at Destroy, so the checks repeat on later updates
		// until none of the listed windows is moving.
		if (this.closeBtn.IsMove)
		{
			return;
		}
		if (this.topMenu.IsMove)
		{
			return;
		}
		if (this.moneyWindow.IsMove)
		{
			return;
		}
		if (this.colculatorWindow.IsMove)
		{
			return;
		}
		this.closeBtn.Destroy();
		this.topMenu.Destroy();
		this.moneyWindow.Destroy();
		this.colculatorWindow.Destroy();
		while (this.closeBtn.IsCreateWindow)
		{
		}
		while (this.topMenu.IsCreateWindow)
		{
		}
		while (this.moneyWindow.IsCreateWindow)
		{
		}
		while (this.colculatorWindow.IsCreateWindow)
		{
		}
		base.SetNextStatus(eBankUIStatus.Term);
	}

	private void BankUIStatusTerm()
	{
		// Undoes the setup from Start and Init: restores the field GUI hidden in Start, disables
		// the capture and pops the interface pushed by InitPhysicalButtonManager.
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.Talk);
		NGUITools.Destroy(base.gameObject);
		App.captureNGUI.Disable();
		TalkMsgManager.Exit();
		this.TermPhysicalButtonManager();
	}

	public void OnClickPhysicalBackButton()
	{
		UIDebug.Log("Press Physical BackButton.");
	}

	public bool CanOpenQuitDialog()
	{
		bool result = true;
		// Refuses while the close button is shown or moving, while the calculator controller
		// refuses during entry, and for any status at or after Close in enum order.
		if (this.closeBtn.IsOpen || this.closeBtn.IsMove)
		{
			return false;
		}
		if (this.currentStatus == eBankUIStatus.UpdateDeposit || this.currentStatus == eBankUIStatus.UpdateWithdraw)
		{
			if (!this.ctrlColculator.CanOpenQuitDialog())
			{
				return false;
			}
		}
		if (this.currentStatus >= eBankUIStatus.Close)
		{
			return false;
		}
		return result;
	}

	private void InitPhysicalButtonManager()
	{
		// Registers this object for physical button callbacks until TermPhysicalButtonManager pops
		// it in the Term state.
		UICamera.PushInterface(this);
	}

	private void TermPhysicalButtonManager()
	{
		UICamera.PopInterface(this);
	}

	/// <summary>
	/// Values equal the message numbers used above minus 11000, e.g. FULL is 24 for 11024 and
	/// NO_DEPOSIT is 31 for 11031.
	/// </summary>
	public enum eMES_NO
	{
		INTRO_FIRST,
		WHAT_DEPOSIT,
		WHAT_EMPTY,
		INTRO_SECOND,
		WHAT_FIRST,
		BYE_DEPOSIT = 10,
		BYE_NO_DEPOSIT,
		HOW_MATCH_DEPOSIT = 20,
		DEPOSIT = 23,
		FULL,
		HOW_MATCH_WITHDRAW = 30,
		NO_DEPOSIT,
		CANCEL = 33,
		CANNOT_HAVE,
		WITHDRAW
	}
}
