/*
 * Top bank menu window: Open and Close reset the recorded press, and the deposit and withdraw
 * handlers store which button was pressed in PressBtn for iBankUI to poll.
 */
using UnityEngine;

public class iBankTopMenuWindow : ShopDelayWindow
{
	private eBankPressBtn pressBtn;

	public eBankPressBtn PressBtn
	{
		get
		{
			return this.pressBtn;
		}
	}

	public bool Open()
	{
		this.pressBtn = eBankPressBtn.None;
		bool result;
		if (base.Open(0))
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	public bool Close()
	{
		this.pressBtn = eBankPressBtn.None;
		return base.Close(0);
	}

	public void PressDepositBtn()
	{
		this.pressBtn = eBankPressBtn.Deposit;
	}

	public void PressWithdrawBtn()
	{
		this.pressBtn = eBankPressBtn.Withdraw;
	}

	private enum eInvoke
	{
		DepositBtn,
		WithdrawBtn
	}

	private enum eText
	{
		DepositBtn,
		WithdrawBtn
	}
}
