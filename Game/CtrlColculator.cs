/*
 * Drives the bank deposit or withdraw amount entry as a state machine over mStatus. Update keeps
 * calling status handlers while they return true. Most handlers return false, so one step runs per
 * call, while Init and End return true and chain straight into the next status. Path: Init builds
 * the prompt, Start waits on the message box, InitMain opens the windows, and UpdateMain waits for
 * input. TermMain closes the windows and jumps to mNextStatus: OrverMessage (back to Init), InitOk
 * (moves money, then confirms), CancelMessage, or ReturnTopMenu. Message numbers are shared with
 * piBankUI through mMsgNoList and mMsgNo.
 */
using UnityEngine;

public class CtrlColculator
{
	private enum eColculatorStatus
	{
		Init,			// 初期化
		Start,			// 開始
		InitMain,		// メイン：初期化
		UpdateMain,		// メイン：更新
		TermMain,		// メイン：終了化
		OrverMessage,	// オーバーメッセージ
		CancelMessage,	// キャンセルメッセージ
		InitOk,			// OK：初期化
		UpdateOk,		// OK：更新
		TermOk,			// OK：終了化
		End,			// 終了
		Term,			// 終了
		ReturnTopMenu,	// トップメニューに戻る
	};

	private eColculatorStatus mStatus		= eColculatorStatus.Init;
	/// <summary>
	/// Target chosen by UpdateMain, applied by TermMain only after the windows are closed.
	/// </summary>
	private eColculatorStatus mNextStatus	= eColculatorStatus.Init;
	private iBankUI piBankUI;

	public CtrlColculator( iBankUI ibankUI )
	{
		piBankUI = ibankUI;
	}

	public void Init()
	{
		// Starts the message list empty so StatusInit treats this as a first entry.
		piBankUI.mMsgNoList.Clear();
		piBankUI.mMsgNoList.TrimExcess();
		mStatus	= eColculatorStatus.Init;
	}

	public eBankUIStatus Update()
	{
		bool isLoop = true;
		eBankUIStatus ret_bank = eBankUIStatus.None;

		while( isLoop == true )
		{
			switch( mStatus )
			{
				case eColculatorStatus.Init:			isLoop = StatusInit();					break;
				case eColculatorStatus.Start:			isLoop = StatusStart();					break;
				case eColculatorStatus.InitMain:		isLoop = StatusInitMain();				break;
				case eColculatorStatus.UpdateMain:		isLoop = StatusUpdateMain();			break;
				case eColculatorStatus.TermMain:		isLoop = StatusTermMain();				break;
				case eColculatorStatus.OrverMessage:	isLoop = StatusOrverMessage();			break;
				case eColculatorStatus.CancelMessage:	isLoop = StatusCancelMessage();			break;
				case eColculatorStatus.InitOk:			isLoop = StatusInitOk();				break;
				case eColculatorStatus.UpdateOk:		isLoop = StatusUpdateOk();				break;
				case eColculatorStatus.TermOk:			isLoop = StatusTermOk();				break;
				case eColculatorStatus.End:				isLoop = StatusEnd();					break;
				// Both final statuses stop the loop and hand the bank UI its next status. Every
				// other pass returns None.
				case eColculatorStatus.ReturnTopMenu:	StatusTerm(); ret_bank = eBankUIStatus.InitTopMenu;		isLoop = false;		break;
				case eColculatorStatus.Term:			StatusTerm(); ret_bank = eBankUIStatus.InitFin;			isLoop = false;		break;
			}
		}
		
		return ret_bank;
	}

	/// <summary>
	/// True only in the statuses where a message box is being waited on or is about to be built.
	/// </summary>
	public bool CanOpenQuitDialog()
	{
		if( mStatus == eColculatorStatus.Start )				{ return true; }
		if( mStatus == eColculatorStatus.OrverMessage )			{ return true; }
		if( mStatus == eColculatorStatus.CancelMessage )		{ return true; }
		if( mStatus == eColculatorStatus.UpdateOk )				{ return true; }

		return false;
	}

	private bool StatusInit()
	{
		switch( piBankUI.BankMode )
		{
			case eBankMode.Deposit:
				// Tag 0 gets the bank balance only on first entry. After an over message the list
				// already holds 11024, so tag 0 keeps the GetSpaceMoney value and the box shows
				// that message followed by the prompt.
				if( piBankUI.mMsgNoList.Count == 0 ) {
					MessageWindowUtility.SetTagValue(0, dq_main.SaveData.UserData.BankMoney);
				}
				piBankUI.mMsgNoList.Add(11020);
			break;
			
			case eBankMode.Withdraw:
				piBankUI.mMsgNoList.Add(11030);
			break;
		}
		
		// The list is copied to an array because the message box calls take piBankUI.mMsgNo.
		piBankUI.mMsgNo	= piBankUI.mMsgNoList.ToArray();

		mStatus		= eColculatorStatus.Start;
		return true;
	}
	
	private bool StatusStart()
	{
		// Polled each Update. The state advances only once MessageBox returns true.
		if (MessageWindowUtility.MessageBox(piBankUI.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true)) {
			mStatus		= eColculatorStatus.InitMain;
		}
		return false;
	}
	
	private bool StatusInitMain()
	{
		piBankUI.moneyWindow.Open( 0 );
		piBankUI.backCloseBtn.Open( 0 );
		piBankUI.colculatorWindow.Init( piBankUI.BankMode );
		piBankUI.colculatorWindow.Open();
		// Each entry into the calculator starts from a displayed amount of 0.
		piBankUI.colculatorWindow.SetDispMoney( 0 );
		mStatus		= eColculatorStatus.UpdateMain;
		return false;
	}
	
	private bool StatusUpdateMain()
	{
		if( piBankUI.backCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close )
		{
			mNextStatus = eColculatorStatus.CancelMessage;
			mStatus		= eColculatorStatus.TermMain;
		}
		else if( piBankUI.backCloseBtn.PressBtn == nameShop.ePressCmnBtn.Back )
		{
			mNextStatus = eColculatorStatus.ReturnTopMenu;
			mStatus		= eColculatorStatus.TermMain;
		}
		else
		{
			switch( piBankUI.colculatorWindow.PressBtn )
			{
				case eBankColculatorPressBtn.Clear:
					piBankUI.colculatorWindow.SetDispMoney( 0 );
					break;
				case eBankColculatorPressBtn.Fix:
					// Example: with 0 displayed and no over-limit, Fix leads to CancelMessage, and
					// with 500 it leads to InitOk.
					if( piBankUI.colculatorWindow.IsOverMoney() )	mNextStatus = eColculatorStatus.OrverMessage;
					else if( piBankUI.colculatorWindow.GetDispMoney() > 0 )	mNextStatus = eColculatorStatus.InitOk;
					else													mNextStatus = eColculatorStatus.CancelMessage;
					mStatus = eColculatorStatus.TermMain;
					break;
				case eBankColculatorPressBtn.None:
					break;
			}
		}
		return false;
	}
	
	private bool StatusTermMain()
	{
		piBankUI.colculatorWindow.Close();
		piBankUI.backCloseBtn.Close( 0 );
		mStatus = mNextStatus;
		return false;
	}
	
	private bool StatusOrverMessage()
	{
		piBankUI.mMsgNoList.Clear();
		piBankUI.mMsgNoList.TrimExcess();
		
		switch( piBankUI.BankMode )
		{
			case eBankMode.Deposit:
				piBankUI.mMsgNoList.Add(11024);
				MessageWindowUtility.SetTagValue(0, GetSpaceMoney() );
				break;
			
			case eBankMode.Withdraw:
				piBankUI.mMsgNoList.Add(11034);
				break;
		}
		
		// Returning to Init reshows the prompt and then reopens the calculator at 0.
		mStatus		= eColculatorStatus.Init;
		return false;
	}
	
	private bool StatusInitOk()
	{
		// The confirmation uses a single-entry array, and the list is cleared for the next entry.
		piBankUI.mMsgNo = new int[1]{0};
		piBankUI.mMsgNoList.Clear();
		piBankUI.mMsgNoList.TrimExcess();
		
		int dispMoney		= piBankUI.colculatorWindow.GetDispMoney();
		CUserData userData	= dq_main.SaveData.UserData;
		switch( piBankUI.BankMode )
		{
			case eBankMode.Deposit:
				// InitOk is only reached when IsOverMoney was false and the amount was above 0.
				// Deposit moves the amount from Money to BankMoney, and Withdraw does the reverse.
				userData.BankMoney	+= dispMoney;
				userData.Money	-= dispMoney;
				piBankUI.mMsgNo[0] = 11023;
				break;
			
			case eBankMode.Withdraw:
				userData.BankMoney	-= dispMoney;
				userData.Money	+= dispMoney;
				piBankUI.mMsgNo[0] = 11035;
				break;
		}
		
		// Tag 0 carries the moved amount into the confirmation message, and the money window is
		// refreshed to the new balances.
		MessageWindowUtility.SetTagValue( 0, dispMoney );
		piBankUI.moneyWindow.SetDispMoney();
		
		mStatus		= eColculatorStatus.UpdateOk;
		return false;
	}
	
	private bool StatusUpdateOk()
	{
		if (MessageWindowUtility.MessageBox(piBankUI.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, true, true, true)) {
			mStatus		= eColculatorStatus.TermOk;
		}
		return false;
	}
	
	private bool StatusTermOk()
	{
		mStatus		= eColculatorStatus.End;
		return false;
	}
	
	private bool StatusCancelMessage()
	{
		piBankUI.mMsgNoList.Clear();
		piBankUI.mMsgNoList.TrimExcess();
		
		// The cancel message is only queued in the list. The state goes straight to End without a
		// message box here.
		piBankUI.mMsgNoList.Add(11033);
		
		mStatus		= eColculatorStatus.End;
		return false;
	}
	
	private bool StatusEnd()
	{
		piBankUI.colculatorWindow.Close();
		
		mStatus		= eColculatorStatus.Term;
		
		// Returning true lets Term run in this same Update call, so End and Term complete
		// together.
		return true;
	}
	
	private bool StatusTerm()
	{
		return false;
	}

	public void Term()
	{
	}

	/// <summary>
	/// Deposit gives 99999999 minus BankMoney, Withdraw gives 99999999 minus Money, and any other
	/// mode gives 0. Example: a BankMoney of 99990000 gives 9999.
	/// </summary>
	private int GetSpaceMoney()
	{
		int money = 0;

		if( piBankUI.BankMode == (int)eBankMode.Deposit ) {
			money = 99999999 - dq_main.SaveData.UserData.BankMoney;
		}
		else if( piBankUI.BankMode == eBankMode.Withdraw ) {
			money = 99999999 - dq_main.SaveData.UserData.Money;
		}

		return money;
	}
}
