/*
 * Numeric keypad window for entering a bank deposit or withdrawal amount, capped at 99,999,999.
 * Awake takes a snapshot of the bank balance and the carried money. PostCreate binds the fourteen
 * buttons to the Press methods, and Init sets the mode and the label. Digit, Back and All change
 * the entry through SetDispMoney, which clamps it, redraws it and calls GoldCheckUpdate to enable
 * Clear, Back and Fix and to switch the digit sound. Clear and Fix only record the press in
 * PressBtn for a caller to poll, and any later entry change resets it to None.
 */
using UnityEngine;

public class iBankColculatorWindow : ShopDelayWindow
{
	private eBankColculatorPressBtn pressBtn;

	private const int LIMMIT_MONEY = 99999999;

	/// <summary>
	/// Carried and bank amounts are read once in Awake, and the limits in IsFixOn and IsOverMoney
	/// compare against these snapshots rather than live values.
	/// </summary>
	private int mCarryMoney;

	private int mDispBankMoney;

	private int mDispMoney;

	private CUserData pUserMan;

	private eBankMode mBankMode;

	public eBankColculatorPressBtn PressBtn
	{
		get
		{
			return this.pressBtn;
		}
	}

	protected override void Awake()
	{
		this.pUserMan = dq_main.SaveData.UserData;
		this.mDispBankMoney = this.pUserMan.BankMoney;
		this.mCarryMoney = user_param.GetPartyMoney();
		base.Awake();
	}

	protected override void PostCreate()
	{
		// Indices follow the eInvoke order: 2 to 11 are digits 0 to 9, 0 is Back, 1 is Clear, 12
		// is All and 13 is Fix.
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[2], this, "Press0Btn", 0f);
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[3], this, "Press1Btn", 0f);
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[4], this, "Press2Btn", 0f);
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[5], this, "Press3Btn", 0f);
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[6], this, "Press4Btn", 0f);
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[7], this, "Press5Btn", 0f);
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[8], this, "Press6Btn", 0f);
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[9], this, "Press7Btn", 0f);
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[10], this, "Press8Btn", 0f);
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[11], this, "Press9Btn", 0f);
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[0], this, "PressBackBtn", 0f);
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[1], this, "PressClearBtn", 0f);
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[12], this, "PressAllBtn", 0f);
		UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[13], this, "PressFixBtn", 0f);
	}

	protected override void BeforeSetLabelTextAuto()
	{
		this.SetTagValue(this.GetPrefabChildTextLabel(0, 1), 0, this.mDispBankMoney, false);
	}

	public void Init(eBankMode bankMode)
	{
		this.mBankMode = bankMode;
		// Sets button states for the current entry and mode before the window is shown, and also
		// clears PressBtn.
		this.GoldCheckUpdate();
		UILabel prefabChildTextLabel = this.GetPrefabChildTextLabel(1, 2);
		string labelText;
		if (this.mBankMode == eBankMode.Deposit)
		{
			labelText = MessageManager.GetCommonMsgBody(63204, true);
		}
		else
		{
			labelText = MessageManager.GetCommonMsgBody(63206, true);
		}
		prefabChildTextLabel.text = labelText;
	}

	public bool Open()
	{
		this.pressBtn = eBankColculatorPressBtn.None;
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
		this.pressBtn = eBankColculatorPressBtn.None;
		return base.Close(0);
	}

	public void Press0Btn()
	{
		this.SetNumDispMoney(0);
	}

	public void Press1Btn()
	{
		this.SetNumDispMoney(1);
	}

	public void Press2Btn()
	{
		this.SetNumDispMoney(2);
	}

	public void Press3Btn()
	{
		this.SetNumDispMoney(3);
	}

	public void Press4Btn()
	{
		this.SetNumDispMoney(4);
	}

	public void Press5Btn()
	{
		this.SetNumDispMoney(5);
	}

	public void Press6Btn()
	{
		this.SetNumDispMoney(6);
	}

	public void Press7Btn()
	{
		this.SetNumDispMoney(7);
	}

	public void Press8Btn()
	{
		this.SetNumDispMoney(8);
	}

	public void Press9Btn()
	{
		this.SetNumDispMoney(9);
	}

	public void PressBackBtn()
	{
		// Drops the last digit by integer division, e.g. 12345 becomes 1234 and 7 becomes 0, which
		// also updates the buttons.
		this.SetDispMoney(this.mDispMoney / 10);
	}

	public void PressClearBtn()
	{
		this.pressBtn = eBankColculatorPressBtn.Clear;
	}

	public void PressAllBtn()
	{
		switch (this.mBankMode)
		{
		case eBankMode.Deposit:
		{
			// Fills in all carried money, then trims it so the bank stays within the cap: with
			// 99,999,000 in the bank and 5,000 carried, the entry first becomes 5,000, IsOverMoney
			// is true, and it ends at 1,000.
			int dm = user_param.GetPartyMoney();
			if (this.mDispMoney > this.mCarryMoney)
			{
				dm = this.mCarryMoney;
			}
			this.SetDispMoney(dm);
			if (this.IsOverMoney())
			{
				dm = 99999999 - this.mDispBankMoney;
			}
			this.SetDispMoney(dm);
			break;
		}
		case eBankMode.Withdraw:
		{
			// The entry ends as the live bank balance, because SetDispMoney replaces mDispMoney.
			int dm = dq_main.SaveData.UserData.BankMoney;
			if (this.mDispMoney > this.mDispBankMoney)
			{
				this.mDispMoney = this.mDispBankMoney;
			}
			this.SetDispMoney(dm);
			break;
		}
		}
	}

	public void PressFixBtn()
	{
		this.pressBtn = eBankColculatorPressBtn.Fix;
	}

	public int GetDispMoney()
	{
		return this.mDispMoney;
	}

	public void SetDispMoney(int dm)
	{
		this.mDispMoney = dm;
		// Clamping to 0..99,999,999 here lets callers pass any computed sum.
		if (this.mDispMoney < 0)
		{
			this.mDispMoney = 0;
		}
		if (this.mDispMoney > 99999999)
		{
			this.mDispMoney = 99999999;
		}
		this.SetTagValue(this.GetPrefabChildTextLabel(1, 1), 1, this.mDispMoney, true);
		this.GoldCheckUpdate();
	}

	public void SetNumDispMoney(int digit)
	{
		// A digit is appended only while the entry has at most seven digits, so the result stays
		// at or below 99,999,999: 1234 then 5 gives 12345, while at 10,000,000 the press is
		// ignored.
		if (this.mDispMoney <= 9999999)
		{
			this.SetDispMoney(this.mDispMoney * 10 + digit);
		}
	}

	public bool IsOverMoney()
	{
		bool result = false;
		// A deposit overflows when the entry plus the bank snapshot passes the cap, and a
		// withdrawal when the entry plus the carried snapshot does.
		if (this.mBankMode == eBankMode.Deposit && this.mDispMoney + this.mDispBankMoney > 99999999)
		{
			result = true;
		}
		else if (this.mBankMode == eBankMode.Withdraw && this.mDispMoney + this.mCarryMoney > 99999999)
		{
			result = true;
		}
		return result;
	}

	private UILabel GetPrefabChildTextLabel(int child_lno, int text_lno)
	{
		return this.windowPrefabTag.prefabChildList[child_lno].textList[text_lno];
	}

	private void GoldCheckUpdate()
	{
		// Clear and Back need a nonzero entry and Fix follows IsFixOn. The digit buttons, invoke
		// slots 2 to 11, get sound 41 while another digit fits and 43 otherwise.
		bool minusOn = this.IsMinusOn();
		bool fixOn = this.IsFixOn();
		base.EnableObject(base.GetInvoke((int)eInvoke.ClearBtn).gameObject, minusOn, null);
		base.EnableObject(base.GetInvoke((int)eInvoke.BackBtn).gameObject, minusOn, null);
		base.EnableObject(base.GetInvoke((int)eInvoke.FixBtn).gameObject, fixOn, null);
		int seId;
		if (this.IsNumOn())
		{
			seId = 41;
		}
		else
		{
			seId = 43;
		}
		SystemSeCall.SystemSeId digitSe = (SystemSeCall.SystemSeId)seId;
		for (int i = 2; i <= 11; i++)
		{
			UIButtonSound buttonSound = this.windowPrefabTag.setInvokeList[i].gameObject.GetComponent<UIButtonSound>();
			buttonSound.seId = digitSe;
		}
		// Any redraw discards a pending Clear or Fix press.
		this.pressBtn = eBankColculatorPressBtn.None;
	}

	private bool IsMinusOn()
	{
		return this.mDispMoney > 0;
	}

	private bool IsFixOn()
	{
		// Modes other than Deposit and Withdraw leave Fix enabled.
		bool result = true;
		switch (this.mBankMode)
		{
		case eBankMode.Deposit:
			// Fix is allowed only if the deposit fits in the carried money and keeps the bank
			// within the cap, e.g. 600 with 500 carried disables it.
			result = (this.mDispMoney <= 99999999 && this.mDispMoney <= this.mCarryMoney && this.mDispMoney + this.mDispBankMoney <= 99999999);
			break;
		case eBankMode.Withdraw:
			result = (this.mDispMoney <= 99999999 && this.mDispMoney <= this.mDispBankMoney);
			break;
		}
		return result;
	}

	public bool IsNumOn()
	{
		return this.mDispMoney <= 9999999;
	}

	private enum eChild
	{
		BankGold,
		SetUpGold
	}

	private enum eInvoke
	{
		BackBtn,
		ClearBtn,
		btn_0,
		btn_1,
		btn_2,
		btn_3,
		btn_4,
		btn_5,
		btn_6,
		btn_7,
		btn_8,
		btn_9,
		AllBtn,
		FixBtn
	}

	private enum eChildGoldText
	{
		GUnit,
		GoldPoint,
		LabelName
	}

	private enum eText
	{
		FixBtn,
		Label
	}
}
