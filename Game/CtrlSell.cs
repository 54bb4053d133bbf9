using UnityEngine;

/// <summary>
/// The shop's sell flow: pick a member's item (or one from the bag) by the character tab, confirm
/// the price, then the party gets the gold and loses the item. Important items and cursed items
/// that are worn are refused.
/// </summary>
public class CtrlSell
{
	private enum eSellStatus
	{
		Init,
		MsgWhat,
		InitSelectItem,
		UpdateSelectItem,
		TermSelectItem,
		MsgCannotSell,
		InitSelectNum,
		UpdateSelectNum,
		TermSelectNum,
		MsgConfirm,
		Sell,
		InitFin,
		UpdateFin,
		MsgBought,
		ReturnTopMenu,
		ReturnField,
	}

	private enum eStep
	{
		Init,
		Update,
		Term,
	}

	// 袋のタブ
	private const int BAG_INDEX = 4;

	private iItemSellWindow pSellWindow;
	private iItemSellBagWindow pSellBagWindow;
	private iIncDecWindow pIncDecWindow;
	private iMoneyWindow pMoneyWindow;
	private iBackBtnWindow pBackBtn;
	private iBackCloseBtnWindow pBackCloseBtn;

	private eSellStatus sellStatus;
	private eSellStatus nextSellStatus;
	private eStep meStep;
	private int mMsgNo;

	// 選んでいるタブ (0-3: パーティの並び, 4: 袋)
	private int selectCharIndex;
	private int selectItem;
	private int selectNum;
	private int selectHaveNum;
	private byte selectEquip;
	private int beforeMoney;

	public CtrlSell(iItemSellWindow sellWindow, iItemSellBagWindow sellBagWindow, iIncDecWindow incDecWindow,
		iMoneyWindow moneyWindow, iBackBtnWindow backBtn, iBackCloseBtnWindow backCloseBtn)
	{
		pSellWindow = sellWindow;
		pSellBagWindow = sellBagWindow;
		pIncDecWindow = incDecWindow;
		pMoneyWindow = moneyWindow;
		pBackBtn = backBtn;
		pBackCloseBtn = backCloseBtn;
	}

	public void Init()
	{
		selectCharIndex = 0;
		selectItem = 0;
		selectNum = 0;
		pSellWindow.Init();
		pSellBagWindow.Init();
		pIncDecWindow.SetCheckIncDelegate(CheckIncEnable);
		pIncDecWindow.SetCheckDecDelegate(CheckDecEnable);
		pIncDecWindow.SetGetMoneyDelegate(GetItemMoney);
		if (FieldCharacterTab.Get() != null)
		{
			FieldCharacterTab.Get().characterTab.SetTapCharacterTabDelegate(new TapCharacterTab(TapCharacterTab));
		}
		sellStatus = eSellStatus.Init;
		meStep = eStep.Init;
	}

	public void Term()
	{
		if (FieldCharacterTab.Get() != null)
		{
			FieldCharacterTab.Get().characterTab.SetTapCharacterTabDelegate(null);
		}
		pIncDecWindow.Close(0);
		pSellWindow.Close();
		pSellBagWindow.Close();
	}

	// タブが押されたら持ち物の一覧を切り替える
	public void TapCharacterTab(UIRadioButton obj)
	{
		selectCharIndex = obj.Data;
		if (sellStatus == eSellStatus.UpdateSelectItem)
		{
			OpenList();
		}
	}

	private void OpenList()
	{
		if (selectCharIndex == BAG_INDEX)
		{
			pSellWindow.Close();
			pSellBagWindow.Open();
			pSellBagWindow.ChangeList(selectCharIndex);
		}
		else
		{
			pSellBagWindow.Close();
			pSellWindow.Open();
			pSellWindow.ChangeList(selectCharIndex);
		}
	}

	/// <summary>
	/// None while selling goes on; MsgElse back to the top menu, InitFin to leave the shop.
	/// </summary>
	public eShopUIStatus Update()
	{
		bool next = true;
		eShopUIStatus retStatus = eShopUIStatus.None;

		if (pBackCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			sellStatus = eSellStatus.ReturnField;
		}

		while (next)
		{
			switch (sellStatus)
			{
			case eSellStatus.Init:
				sellStatus = eSellStatus.MsgWhat;
				meStep = eStep.Init;
				break;
			case eSellStatus.MsgWhat:
				next = Message(dq_shop.shop_menu_info.mes_offset + (int)iShopUI.SHOP_MES_OFFSET.INTRO_SELL, eSellStatus.InitSelectItem);
				break;
			case eSellStatus.InitSelectItem:
				next = SellStatusInitSelectItem();
				break;
			case eSellStatus.UpdateSelectItem:
				next = SellStatusUpdateSelectItem();
				break;
			case eSellStatus.TermSelectItem:
				next = SellStatusTermSelectItem();
				break;
			case eSellStatus.MsgCannotSell:
				next = Message(dq_shop.shop_menu_info.mes_offset + (int)iShopUI.SHOP_MES_OFFSET.SELL_OVER, eSellStatus.InitSelectItem);
				break;
			case eSellStatus.InitSelectNum:
				pIncDecWindow.SetEnable(true);
				pIncDecWindow.Open(selectItem, selectHaveNum);
				pBackCloseBtn.Close(0);
				pBackBtn.Open(0);
				sellStatus = eSellStatus.UpdateSelectNum;
				break;
			case eSellStatus.UpdateSelectNum:
				next = SellStatusUpdateSelectNum();
				break;
			case eSellStatus.TermSelectNum:
				pIncDecWindow.SetEnable(false);
				selectNum = pIncDecWindow.SelectNum;
				sellStatus = nextSellStatus;
				break;
			case eSellStatus.MsgConfirm:
				next = SellStatusMsgConfirm();
				break;
			case eSellStatus.Sell:
				next = SellStatusSell();
				break;
			case eSellStatus.InitFin:
				pMoneyWindow.InitDispCount(beforeMoney, Time.realtimeSinceStartup, 0f);
				sellStatus = eSellStatus.UpdateFin;
				break;
			case eSellStatus.UpdateFin:
				pMoneyWindow.UpdateDispCount();
				if (pMoneyWindow.IsFinishedDispCount())
				{
					sellStatus = eSellStatus.MsgBought;
					meStep = eStep.Init;
				}
				next = false;
				break;
			case eSellStatus.MsgBought:
				next = Message(dq_shop.shop_menu_info.mes_offset + (int)iShopUI.SHOP_MES_OFFSET.SELL_OTHER, eSellStatus.InitSelectItem);
				break;
			case eSellStatus.ReturnTopMenu:
				retStatus = eShopUIStatus.MsgElse;
				next = false;
				break;
			case eSellStatus.ReturnField:
				retStatus = eShopUIStatus.InitFin;
				next = false;
				break;
			}
		}
		return retStatus;
	}

	// 1つのメッセージを出して、クリックされたら次へ
	private bool Message(int msgNo, eSellStatus nextStatus)
	{
		switch (meStep)
		{
		case eStep.Init:
			mMsgNo = msgNo;
			meStep = eStep.Update;
			return true;
		case eStep.Update:
			if (MessageWindowUtility.MessageBox(mMsgNo, false, MessageWindow.Style.MessageClick, MessageWindow.Style.None,
					MessageWindow.Position.Upper, false, true, true))
			{
				sellStatus = nextStatus;
				meStep = eStep.Init;
				return true;
			}
			return false;
		}
		return false;
	}

	private bool SellStatusInitSelectItem()
	{
		pBackBtn.Close(0);
		pBackCloseBtn.Open(0);
		pSellWindow.ClearSellBtn();
		pSellBagWindow.ClearSellBtn();
		OpenList();
		selectNum = 1;
		sellStatus = eSellStatus.UpdateSelectItem;
		return false;
	}

	private bool SellStatusUpdateSelectItem()
	{
		ShopListItemOne one = null;
		if (pBackCloseBtn.PressBtn == nameShop.ePressCmnBtn.Back)
		{
			sellStatus = eSellStatus.ReturnTopMenu;
			return true;
		}
		if (selectCharIndex == BAG_INDEX)
		{
			if (pSellBagWindow.IsPressSellBtn)
			{
				one = pSellBagWindow.GetSelectShopListItemOne();
				pSellBagWindow.ClearSellBtn();
			}
		}
		else if (pSellWindow.IsPressSellBtn)
		{
			one = pSellWindow.GetSelectShopListItemOne();
			pSellWindow.ClearSellBtn();
		}
		if (one == null || one.item_no == 0)
		{
			return false;
		}
		selectItem = one.item_no;
		selectEquip = one.equip;
		selectHaveNum = (selectCharIndex == BAG_INDEX) ? one.num : 1;
		selectNum = 1;
		nameShop.sItemInfo.GetInfo(selectItem, true);
		if (nameShop.sItemInfo.IsImportant || (nameShop.sItemInfo.IsCurse && selectEquip != 255))
		{
			nextSellStatus = eSellStatus.MsgCannotSell;
		}
		else if (selectHaveNum > 1)
		{
			nextSellStatus = eSellStatus.InitSelectNum;
		}
		else
		{
			nextSellStatus = eSellStatus.MsgConfirm;
		}
		sellStatus = eSellStatus.TermSelectItem;
		return true;
	}

	private bool SellStatusTermSelectItem()
	{
		pBackCloseBtn.Close(0);
		meStep = eStep.Init;
		sellStatus = nextSellStatus;
		return true;
	}

	private bool SellStatusUpdateSelectNum()
	{
		if (pBackBtn.PressBtn == nameShop.ePressCmnBtn.Back)
		{
			pIncDecWindow.Close(0);
			nextSellStatus = eSellStatus.InitSelectItem;
			sellStatus = eSellStatus.TermSelectNum;
			return true;
		}
		if (pIncDecWindow.IsPressDecideBtn)
		{
			nextSellStatus = eSellStatus.MsgConfirm;
			meStep = eStep.Init;
			sellStatus = eSellStatus.TermSelectNum;
			return true;
		}
		return false;
	}

	/// <summary>
	/// One item: "name for price?"; several: "num of name for price?". Yes sells, no goes back.
	/// </summary>
	private bool SellStatusMsgConfirm()
	{
		switch (meStep)
		{
		case eStep.Init:
			pBackBtn.Close(0);
			nameShop.sItemInfo.GetInfo(selectItem, true);
			MessageWindowUtility.SetTagString(0, nameShop.sItemInfo.itemName);
			if (selectNum > 1)
			{
				mMsgNo = dq_shop.shop_menu_info.mes_offset + (int)iShopUI.SHOP_MES_OFFSET.SELL_CONFIRM_SELL;
				MessageWindowUtility.SetTagValue(0, selectNum);
				MessageWindowUtility.SetTagValue(1, GetItemMoney(selectItem, selectNum));
			}
			else
			{
				mMsgNo = dq_shop.shop_menu_info.mes_offset + (int)iShopUI.SHOP_MES_OFFSET.SELL_CONFIRM_SELL_ONE;
				MessageWindowUtility.SetTagValue(1, GetItemMoney(selectItem, selectNum));
			}
			meStep = eStep.Update;
			return true;
		case eStep.Update:
			if (MessageWindowUtility.MessageBox(mMsgNo, true, MessageWindow.Style.MessageWithSelect2, MessageWindow.Style.None,
					MessageWindow.Position.Upper, false, true, true))
			{
				nextSellStatus = (MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Yes)
					? eSellStatus.Sell : eSellStatus.InitSelectItem;
				meStep = eStep.Term;
			}
			return false;
		case eStep.Term:
			pIncDecWindow.Close(0);
			sellStatus = nextSellStatus;
			meStep = eStep.Init;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gold goes up by the price, the item leaves the member (or the bag), a worn item is taken
	/// off first, and the item's sold count rises.
	/// </summary>
	private bool SellStatusSell()
	{
		CUserData userData = dq_main.SaveData.UserData;
		int money = GetItemMoney(selectItem, selectNum);
		beforeMoney = user_param.GetPartyMoney();
		if (selectCharIndex == BAG_INDEX)
		{
			userData.PartyItemData.DeleteItem(BAG_INDEX, selectItem, (short)selectNum);
		}
		else
		{
			int unitId = GUIUtility.GetUnitIDByOrder(selectCharIndex);
			if (selectEquip != 255)
			{
				userData.PartyItemData.RemoveEquipItem(unitId, selectItem);
			}
			userData.PartyItemData.DeleteItem(unitId, selectItem, (short)selectNum);
		}
		userData.Money += money;
		userData.AddSellItemCount(selectItem, selectNum);
		sellStatus = eSellStatus.InitFin;
		return true;
	}

	// 売値 x 個数
	public int GetItemMoney(int select_item, int num)
	{
		nameShop.sItemInfo.GetInfo(select_item, true);
		return nameShop.sItemInfo.sellMoney * num;
	}

	public bool CheckIncEnable(int select_item, int num, int max_num)
	{
		return num + 1 <= max_num;
	}

	public bool CheckDecEnable(int select_item, int num)
	{
		return (num - 1) >= 1;
	}

	// メッセージ待ちのときだけ終了ダイアログを開ける
	public bool CanOpenQuitDialog()
	{
		switch (sellStatus)
		{
		case eSellStatus.MsgWhat:
		case eSellStatus.UpdateSelectItem:
		case eSellStatus.MsgCannotSell:
		case eSellStatus.MsgConfirm:
		case eSellStatus.MsgBought:
			return true;
		}
		return false;
	}
}
