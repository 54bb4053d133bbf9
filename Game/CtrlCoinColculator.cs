/*
 * Runs the coin purchase dialog as a state machine that iCoinUI drives once per update through
 * Update, until Update returns true. It shows the intro messages and opens the calculator window.
 * It then waits for Fix or Close, asks for confirmation, and finally adds the coins and deducts
 * the money in the save data. It reads and writes the message array, windows and buttons it is
 * given by iCoinUI. Init must be called before the first Update.
 */
using UnityEngine;
public class CtrlCoinColculator
{
	/// <summary>
	/// Status order of the dialog. Most statuses advance once per Update call, while the message
	/// statuses wait for the message box to finish.
	/// </summary>
	private enum eColculatorStatus
	{
		Init = 0,
		Start,

		InitMain,
		UpdateMain,
		TermMain,

		SetConfirm,
		ConfirmMessage,

		CancelMessage,

		InitOk,
		UpdateOk,
		TermOk,

		End,
		Term,
	}

	/// <summary>
	/// Status handled by the next Update.
	/// </summary>
	private eColculatorStatus mStatus;
	/// <summary>
	/// Target that StatusTermMain moves to after closing the calculator and close button.
	/// </summary>
	private eColculatorStatus mNextStatus;

	private iCoinUI piCoinUI;

	private eConfirmMode mConfirmMode;
	/// <summary>
	/// Coins and money fixed at confirmation, later applied by StatusInitOk.
	/// </summary>
	private int mConfirmCoinBuy;
	private int mConfirmPayMoney;
	
	private enum eConfirmMode
	{
		Normal = 0,
		Limit,
	}

	public CtrlCoinColculator(iCoinUI icoinUI)
	{
		this.piCoinUI = icoinUI;
	}

	public void Init()
	{
		mStatus = eColculatorStatus.Init;
	}

	public bool Update()
	{
		// Each handler returns whether to run the next status in the same call. Init returns true,
		// so Start runs immediately; End returns true, so Term also runs and Update returns true
		// in that same call.
		bool _bloop = true;
		bool _bTerm = false;

		while (_bloop)
		{
			switch (mStatus)
			{
			case eColculatorStatus.Init:
				_bloop = this.StatusInit();
				break;
			case eColculatorStatus.Start:
				_bloop = this.StatusStart();
				break;
			case eColculatorStatus.InitMain:
				_bloop = this.StatusInitMain();
				break;
			case eColculatorStatus.UpdateMain:
				_bloop = this.StatusUpdateMain();
				break;
			case eColculatorStatus.TermMain:
				_bloop = this.StatusTermMain();
				break;
			case eColculatorStatus.SetConfirm:
				_bloop = this.StatusSetConfirm();
				break;
			case eColculatorStatus.ConfirmMessage:
				_bloop = this.StatusConfirmMessage();
				break;
			case eColculatorStatus.CancelMessage:
				_bloop = this.StatusCancelMessage();
				break;
			case eColculatorStatus.InitOk:
				_bloop = this.StatusInitOk();
				break;
			case eColculatorStatus.UpdateOk:
				_bloop = this.StatusUpdateOk();
				break;
			case eColculatorStatus.TermOk:
				_bloop = this.StatusTermOk();
				break;
			case eColculatorStatus.End:
				_bloop = this.StatusEnd();
				break;
			case eColculatorStatus.Term:
				_bloop = this.StatusTerm();
				_bTerm = true;
				break;
			}
		}

		return _bTerm;
	}

	/// <summary>
	/// True only in the statuses that are waiting on a message box: the intro, the confirmation,
	/// the cancel message and the thank-you message.
	/// </summary>
	public bool CanOpenQuitDialog()
	{
		if (mStatus == eColculatorStatus.Start)
		{
			return true;
		}
		else if (mStatus == eColculatorStatus.ConfirmMessage)
		{
			return true;
		}
		else if (mStatus == eColculatorStatus.CancelMessage)
		{
			return true;
		}
		else if (mStatus == eColculatorStatus.UpdateOk)
		{
			return true;
		}

		return false;
	}

	private bool StatusInit()
	{
		// Appends to the list that iCoinUI's CoinUIStatusInitBegin filled, so the intro shows both
		// message numbers in order. Tag 0 is the current coin count and tag 1 is the price per
		// coin.
		this.piCoinUI.mMsgNoList.Add(12001);
		MessageWindowUtility.SetTagValue(0, dq_main.SaveData.CasinoData.Coin);
		MessageWindowUtility.SetTagValue(1, iCoinUI.COIN_PRICE);
		this.piCoinUI.mMsgNo = this.piCoinUI.mMsgNoList.ToArray();

		mStatus = eColculatorStatus.Start;
		return true;
	}

	private bool StatusStart()
	{
		// Polled on each Update, and the calculator only opens once MessageBox returns true.
		if (MessageWindowUtility.MessageBox(this.piCoinUI.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
		{
			mStatus = eColculatorStatus.InitMain;
		}
		return false;
	}

	private bool StatusInitMain()
	{
		// Also re-entered after "No" at the confirmation, which reopens the windows with the count
		// reset.
		this.piCoinUI.moneyWindow.Open(0);
		this.piCoinUI.closeBtn.Open(0);
		this.piCoinUI.colculatorWindow.Init();
		this.piCoinUI.colculatorWindow.Open();

		mStatus = eColculatorStatus.UpdateMain;
		return false;
	}

	private bool StatusUpdateMain()
	{
		// Close takes priority over any calculator button pressed in the same update.
		if (this.piCoinUI.closeBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			mNextStatus = eColculatorStatus.CancelMessage;
			mStatus = eColculatorStatus.TermMain;
		}
		else
		{
			switch (this.piCoinUI.colculatorWindow.PressBtn)
			{
			case eCoinColculatorPressBtn.Clear:
				this.piCoinUI.colculatorWindow.SetDispCoinBuy(0);
				break;
			case eCoinColculatorPressBtn.Fix:
				// The limit check comes before the count check, so an order over the limit is
				// confirmed with the clamped amount instead.
				if (this.piCoinUI.colculatorWindow.IsOverCoin())
				{
					//所持上限数超え
					mConfirmMode = eConfirmMode.Limit;
					mNextStatus = eColculatorStatus.SetConfirm;
				}
				else if (this.piCoinUI.colculatorWindow.GetDispCoinBuy() > 0)
				{
					//購入する
					mConfirmMode = eConfirmMode.Normal;
					mNextStatus = eColculatorStatus.SetConfirm;
				}
				else
				{
					//やめる
					mNextStatus = eColculatorStatus.CancelMessage;
				}
				// Both confirm and cancel close the calculator first through StatusTermMain.
				mStatus = eColculatorStatus.TermMain;
				break;
			case eCoinColculatorPressBtn.None:
				break;
			}
		}
		return false;
	}

	private bool StatusTermMain()
	{
		this.piCoinUI.colculatorWindow.Close();
		this.piCoinUI.closeBtn.Close(0);

		// Only the calculator and the close button are closed here; the money window stays open.
		mStatus = mNextStatus;
		return false;
	}

	private bool StatusSetConfirm()
	{
		this.piCoinUI.mMsgNo = new int[1];
		switch (mConfirmMode)
		{
		case eConfirmMode.Normal:
			mConfirmCoinBuy = this.piCoinUI.colculatorWindow.GetDispCoinBuy();
			mConfirmPayMoney = this.piCoinUI.colculatorWindow.GetDispPayMoney();
			this.piCoinUI.mMsgNo[0] = 12010;
			break;
		case eConfirmMode.Limit:
			// Limit mode buys exactly the free space. For example, holding 99999990 coins gives 9
			// coins and a payment of 9 × 20 = 180.
			mConfirmCoinBuy = this.GetSpaceCoin();
			mConfirmPayMoney = mConfirmCoinBuy * iCoinUI.COIN_PRICE;
			this.piCoinUI.mMsgNo[0] = 12020;
			break;
		}
		// Fills the confirmation text with the amount and price chosen above.
		MessageWindowUtility.SetTagValue(0, mConfirmCoinBuy);
		MessageWindowUtility.SetTagValue(1, mConfirmPayMoney);

		mStatus = eColculatorStatus.ConfirmMessage;
		return false;
	}

	private bool StatusConfirmMessage()
	{
		if (MessageWindowUtility.MessageBox(this.piCoinUI.mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.MessageWithSelect2, MessageWindow.Position.Upper, false, true, true))
		{
			if (MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
			{
				mStatus = eColculatorStatus.InitOk;
			}
			else
			{
				// "No" clears the entered count and returns to the calculator.
				this.piCoinUI.colculatorWindow.SetDispCoinBuy(0);
				mStatus = eColculatorStatus.InitMain;
			}
		}
		return false;
	}

	private bool StatusInitOk()
	{
		// Coins and money are applied in one step, with no further check here.
		dq_main.SaveData.CasinoData.Coin += mConfirmCoinBuy;
		dq_main.SaveData.UserData.Money -= mConfirmPayMoney;
		this.piCoinUI.moneyWindow.SetDispMoney();

		// Reuses the one-element array built in StatusSetConfirm.
		this.piCoinUI.mMsgNo[0] = 12005;

		mStatus = eColculatorStatus.UpdateOk;
		return false;
	}

	private bool StatusUpdateOk()
	{
		if (MessageWindowUtility.MessageBox(this.piCoinUI.mMsgNo[0], false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
		{
			mStatus = eColculatorStatus.TermOk;
		}
		return false;
	}

	private bool StatusTermOk()
	{
		mStatus = eColculatorStatus.End;
		return false;
	}
	
	private bool StatusCancelMessage()
	{
		// Overwrites the first element of whatever array mMsgNo holds at this point and shows only
		// that element.
		this.piCoinUI.mMsgNo[0] = 12002;
		if (MessageWindowUtility.MessageBox(this.piCoinUI.mMsgNo[0], false, MessageWindow.Style.MessageClick, MessageWindow.Style.None, MessageWindow.Position.Upper, false, true, true))
		{
			mStatus = eColculatorStatus.End;
		}
		return false;
	}

	private bool StatusEnd()
	{
		// Closes the calculator window again before Term, because the cancel path can reach End
		// from the message box.
		this.piCoinUI.colculatorWindow.Close();

		mStatus = eColculatorStatus.Term;
		return true;
	}

	private bool StatusTerm()
	{
		return false;
	}
	
	public void Term()
	{
	}

	//獲得可能なコイン数を返す
	private int GetSpaceCoin()
	{
		// Free space under the 99999999 cap. For example, holding 99999000 coins leaves 999.
		int _CoinSpace = 0;
		int _UserMaxCoin = 99999999;
		int _UserHasCoin = dq_main.SaveData.CasinoData.Coin;

		_CoinSpace =  _UserMaxCoin - _UserHasCoin;
		return _CoinSpace;
	}
}
