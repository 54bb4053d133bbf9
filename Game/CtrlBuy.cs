/// <summary>
/// Runs the buying flow of a shop or casino counter as a state machine. Update dispatches on
/// buyStatus, and each handler returns true to run the next state within the same call, or false to
/// wait for the next Update call. Message states share meStep as a sub-step cursor: Init sets the
/// message number and tags, Update waits for MessageBox, and Term applies nextBuyStatus. Every
/// state that leaves a message therefore resets meStep to eStep_Init. Init must run before Update;
/// it fills setItemTbl and wires the count window's delegates to CheckIncEnable, CheckDecEnable and
/// GetItemMoney. The main path is item choice, count (non-equipment only), price confirmation,
/// recipient choice, carry and equip checks, then BuyStatusBuy deducts gold or coins and stores the
/// items, and a money counter and closing message lead back to item choice.
/// </summary>
public class CtrlBuy
{
	/// <summary>
	/// Top-level states that Update dispatches on. Unknown, and any value without a case, falls
	/// into Update's default branch, which stops the loop and returns the status gathered so far.
	/// </summary>
	private enum eBuyStatus
	{
		eBuyStatus_Init = 0, //!< 初期化処理.
		eBuyStatus_MsgWhat = 1, //!< 何が必要か、を問うメッセージ.
		eBuyStatus_InitSelectItem = 2, //!< アイテムを選択する.
		eBuyStatus_UpdateSelectItem = 3,
		eBuyStatus_TermSelectItem = 4, //!< アイテムを選択した後の後始末.
		eBuyStatus_InitSelectNum = 5, //!< 個数を選択する.
		eBuyStatus_UpdateSelectNum = 6,
		eBuyStatus_TermSelectNum = 7, //!< 個数を選択した後の後始末.
		eBuyStatus_MsgConfirmGoldEquip = 8, //!< 購入金額確認(装備品だとわかっているバージョン).
		eBuyStatus_MsgConfirmGoldItem = 9, //!< 購入金額確認(アイテムだとわかっているバージョン).
		eBuyStatus_MsgWho = 10, //!< だれがもっとくのか? のメッセージ.
		eBuyStatus_InitSelectWhom = 11, //!< 選択する.
		eBuyStatus_UpdateSelectWhom = 12,
		eBuyStatus_TermSelectWhom = 13, //!< 選択した後の後始末.
		eBuyStatus_CheckWho = 14, //!< 誰が持っているか調べる.
		eBuyStatus_CheckEquip = 15, //!< 装備できるかどうか.
		eBuyStatus_MsgArrange = 16, //!< アイテムの整理をすますかどうか.
		eBuyStatus_MsgCannotArrange = 17, //!< 整理できずにメッセージ
		eBuyStatus_MsgArranged = 18, //!< 整理完了のメッセージ
		eBuyStatus_MsgEquipHere = 19, //!< 装備するかどうか?
		eBuyStatus_MsgCannotEquip = 20, //!< 装備できないメッセージ
		eBuyStatus_MsgOtherHave = 21, //!< 他の人が持つか、というメッセージ.
		eBuyStatus_InitCurse = 22, ///< のろわれているか?
		eBuyStatus_UpdateCurse0 = 23, ///< のろわれているか?ちょっまち
		eBuyStatus_UpdateCurse1 = 24, ///< のろわれているか?
		eBuyStatus_CheckDead = 25, //!< 死んでいるかどうか?
		eBuyStatus_MsgToBag = 26, //!< ふくろに
		eBuyStatus_MsgToUser = 27,
		eBuyStatus_MsgToCoffin = 28,
		eBuyStatus_Buy = 29, //!< 買い物を決定する.
		eBuyStatus_IntoBag = 30, //!< 入りきらないので、袋にもちます
		eBuyStatus_Equip = 31, //!< 装備する
		eBuyStatus_MsgEquipped = 32, //!< 装備したので、と語る。
		eBuyStatus_InitFin = 33, //!< ゴールド情報の初期化
		eBuyStatus_UpdateFin = 34, //!< ゴールド情報の更新
		eBuyStatus_TermFin = 35, //!< ゴールド情報の後処理
		eBuyStatus_MsgHokanimo = 36, //!< あとはほかんしまーす.
		eBuyStatus_ReturnTopMenu = 37, //!< トップメニューに戻る.
		eBuyStatus_ReturnField = 38, //!< フィールドに戻る.
		eBuyStatus_Term = 39, // 終了処理
		eBuyStatus_Unknown = 40, //!< 不明な値.
	}

	/// <summary>
	/// Records whether the bought item is only carried (Have) or also equipped (Equip).
	/// BuyStatusBuy reads it to choose between BuyStatusEquip and the money counter.
	/// </summary>
	private enum eBuyAct
	{
		eBuyAct_Have = 0,
		eBuyAct_Equip,
	}

	/// <summary>
	/// Sub-step cursor shared by all message states. Update2 is used only by the equipment price
	/// confirmation, for its yes/no question, and by MsgEquipped, to wait for the equip list load.
	/// </summary>
	private enum eStep
	{
		eStep_Init = 0,
		eStep_Update,
		eStep_Update2, // 入力が完了した.
		eStep_Term, // 終了.
	}

	/// <summary>
	/// Only stores the window interfaces and caches the user and party item data; no window is
	/// touched until Init.
	/// </summary>
	public CtrlBuy(iItemBuyWindow buyWindow, iIncDecWindow incDecWindow,
		iMoneyWindow moneyWindow, iCharaSelectWindow charSelWindow,
		iPartyItemStatusWindow partyItemWindow, iBackBtnWindow backBtn,
		iCloseBtnWindow closeBtn, iBackCloseBtnWindow backCloseBtn)
	{
		pBuyWindow = buyWindow;
		pBackCloseBtn = backCloseBtn;
		pBackBtn = backBtn;
		pCloseBtn = closeBtn;
		pIncDecWindow = incDecWindow;
		pMoneyWindow = moneyWindow;
		pCharSelWindow = charSelWindow;
		pPartyItemWindow = partyItemWindow;
		// Twelve slots are allocated, but SetItemTbl fills at most 10 in shop mode and 8 in casino
		// mode; the rest keep the cleared values it writes first.
		setItemTbl = new nameShop.sItemSet[12];

		// Every money and item change in BuyStatusBuy, BuyStatusEquip and the arrange step goes
		// through these two cached references.
		pUserData = dq_main.SaveData.UserData;
		pPartyItemData = pUserData.PartyItemData;

		// Only set here and on leaving the item list. Init does not reset it, so the list cursor
		// from an earlier visit is passed back into pBuyWindow.Init.
		selectIndex = 0;
	}

	/*!
	 * 初期化.
	 * @param shop_id 店番号.
	 * @return void
	 */
	public void Init(int shop_id)
	{
		// SetItemTbl reads shopId, so it must be stored before that call.
		shopId = shop_id;
		
		UIDebug.Log("店番号:" + shop_id);

		// 商品情報のセット.
		SetItemTbl();

		// The buy window receives setItemTbl, so the table has to be filled first.
		pBuyWindow.Init(setItemTbl, pPartyItemWindow, selectIndex);
		pCharSelWindow.Init(pPartyItemWindow);
		pPartyItemWindow.Init();

		// The count window calls these back to decide whether its + and - buttons are enabled and
		// what total price to show.
		pIncDecWindow.SetCheckIncDelegate(CheckIncEnable);
		pIncDecWindow.SetCheckDecDelegate(CheckDecEnable);
		pIncDecWindow.SetGetMoneyDelegate(GetItemMoney);

		// Resets the per-purchase selection but keeps selectIndex, so the list cursor survives
		// between visits.
		selectCharIndex = 0;
		selectItem = 0;
		selectNum = 0;

		// The first Update call then runs BuyStatusInit, which sets meStep before any message
		// state reads it.
		buyStatus = eBuyStatus.eBuyStatus_Init;
	}

	/*!
	 * アップデート.
	 * @param none
	 * @return エラー情報
	 */
	public eShopUIStatus Update()
	{
		var next = true;
		var retStatus = eShopUIStatus.None;

		// Checked once before the loop on every call, so a Close press from any state jumps
		// straight to ReturnField and ends with InitFin.
		if (pBackCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			// とじる
			buyStatus = eBuyStatus.eBuyStatus_ReturnField;
		}

		// Handlers chain while they return true. On the first call, for example, Init leads to
		// MsgWhat's Init sub-step (true), then its Update sub-step shows the message and returns
		// false, so Update returns None.
		while (next)
		{
			switch (buyStatus)
			{
				case eBuyStatus.eBuyStatus_Init:// 初期化.
					next = BuyStatusInit();
					break;
				case eBuyStatus.eBuyStatus_MsgWhat:// なにがひつようですか.
					next = BuyStatusMsgWhat();
					break;
				case eBuyStatus.eBuyStatus_InitSelectItem:// 商品の初期化.
					next = BuyStatusInitSelectItem();
					break;
				case eBuyStatus.eBuyStatus_UpdateSelectItem:
					next = BuyStatusUpdateSelectItem();
					break;
				case eBuyStatus.eBuyStatus_TermSelectItem://そうび品ですかゴールド確認.
					next = BuyStatusTermSelectItem();
					break;
				case eBuyStatus.eBuyStatus_InitSelectNum:
					next = BuyStatusInitSelectNum();
					break;
				case eBuyStatus.eBuyStatus_UpdateSelectNum:
					next = BuyStatusUpdateSelectNum();
					break;
				case eBuyStatus.eBuyStatus_TermSelectNum:
					next = BuyStatusTermSelectNum();
					break;
				case eBuyStatus.eBuyStatus_MsgConfirmGoldEquip:
					next = BuyStatusMsgConfirmGoldEquip();
					break;
				case eBuyStatus.eBuyStatus_MsgConfirmGoldItem:
					next = BuyStatusMsgConfirmGoldItem();
					break;
				case eBuyStatus.eBuyStatus_MsgWho:
					next = BuyStatusMsgWho();
					break;
				case eBuyStatus.eBuyStatus_InitSelectWhom://だれが...
					next = BuyStatusInitSelectWhom();
					break;
				case eBuyStatus.eBuyStatus_UpdateSelectWhom:
					next = BuyStatusUpdateSelectWhom();
					break;
				case eBuyStatus.eBuyStatus_TermSelectWhom:
					next = BuyStatusTermSelectWhom();
					break;
				case eBuyStatus.eBuyStatus_CheckWho:
					next = BuyStatusCheckWho();
					break;
				case eBuyStatus.eBuyStatus_MsgArrange:
					next = BuyStatusMsgArrange();
					break;
				case eBuyStatus.eBuyStatus_MsgCannotArrange:
					next = BuyStatusMsgCannotArrange();
					break;
				case eBuyStatus.eBuyStatus_MsgArranged:
					next = BuyStatusMsgArranged();
					break;
				case eBuyStatus.eBuyStatus_CheckEquip:
					next = BuyStatusCheckEquip();
					break;
				case eBuyStatus.eBuyStatus_MsgEquipHere:
					next = BuyStatusMsgEquipHere();
					break;
				case eBuyStatus.eBuyStatus_MsgCannotEquip:
					next = BuyStatusMsgCannotEquip();
					break;
				case eBuyStatus.eBuyStatus_MsgOtherHave:
					next = BuyStatusMsgOtherHave();
					break;
				case eBuyStatus.eBuyStatus_InitCurse:
					next = BuyStatusInitCurse();
					break;
				case eBuyStatus.eBuyStatus_UpdateCurse0:
					next = BuyStatusUpdateCurse0();
					break;
				case eBuyStatus.eBuyStatus_UpdateCurse1:
					next = BuyStatusUpdateCurse1();
					break;
				case eBuyStatus.eBuyStatus_MsgToBag:
					next = BuyStatusMsgToBag();
					break;
				case eBuyStatus.eBuyStatus_MsgToUser:
					next = BuyStatusMsgToUser();
					break;
				case eBuyStatus.eBuyStatus_MsgToCoffin:
					next = BuyStatusMsgToCoffin();
					break;
				case eBuyStatus.eBuyStatus_CheckDead:
					next = BuyStatusCheckDead();
					break;
				case eBuyStatus.eBuyStatus_Buy:
					next = BuyStatusBuy();
					break;
				case eBuyStatus.eBuyStatus_Equip:
					next = BuyStatusEquip();
					break;
				case eBuyStatus.eBuyStatus_IntoBag: // 袋にいれる.
					next = BuyStatusIntoBag();
					break;
				case eBuyStatus.eBuyStatus_MsgEquipped:
					next = BuyStatusMsgEquipped();
					break;
				case eBuyStatus.eBuyStatus_InitFin: // ゴールド情報の初期化
					next = BuyStatusInitFin();
					break;
				case eBuyStatus.eBuyStatus_UpdateFin: // ゴールド情報の更新
					next = BuyStatusUpdateFin();
					break;
				case eBuyStatus.eBuyStatus_TermFin: // ゴールド情報の後処理
					next = BuyStatusTermFin();
					break;
				case eBuyStatus.eBuyStatus_MsgHokanimo: //あとはほかんします.
					next = BuyStatusMsgHokanimo();
					break;
				// buyStatus is left at ReturnTopMenu, so every later Update call keeps returning
				// the same status until Init is called again.
				case eBuyStatus.eBuyStatus_ReturnTopMenu:
					if (ShopUtility.IsShopMode())
					{
						retStatus = eShopUIStatus.MsgElse;
					}
					else
					{
						retStatus = eShopUIStatus.UpdateCasinoBeginSecond;
					}
					next = false;
					break;
				// Like ReturnTopMenu, this stays set and keeps returning InitFin on later calls.
				case eBuyStatus.eBuyStatus_ReturnField:
					retStatus = eShopUIStatus.InitFin;
					next = false;
					break;
				default:
					next = false;
					break;
			}
		}

		// None means the flow is still running inside this controller.
		return retStatus;
	}

	/*!
	 * @brief 終了ダイアログを開けるときはtrueを返す.
	 * @return 終了ダイアログを開けるとき : true.
	 */
	public bool CanOpenQuitDialog()
	{
		// 開けるタイミング：
		// 1. メッセージウィンドウが開いているとき.
		if (eBuyStatus.eBuyStatus_MsgWhat == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_MsgConfirmGoldEquip == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_MsgConfirmGoldItem == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_MsgArrange == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_MsgCannotArrange == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_MsgArranged == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_MsgEquipHere == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_MsgCannotEquip == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_MsgOtherHave == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_MsgToBag == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_MsgToUser == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_MsgToCoffin == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_IntoBag == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_MsgEquipped == buyStatus)
		{
			return true;
		}
		else if (eBuyStatus.eBuyStatus_MsgHokanimo == buyStatus)
		{
			return true;
		}

		// Every other state returns false, including the selection windows, the internal checks,
		// the purchase itself and the money counter.
		return false;
	}

	/// <summary>
	/// Resetting meStep here lets MsgWhat start from its Init sub-step.
	/// </summary>
	private bool BuyStatusInit()
	{
		buyStatus = eBuyStatus.eBuyStatus_MsgWhat;
		meStep = eStep.eStep_Init;
		return true;
	}

	/// <summary>
	/// Returns true only from the Init sub-step, so the message is shown in the same Update call.
	/// Once the message finishes, the state switches to item selection, but it returns false, so
	/// the list opens on the next call.
	/// </summary>
	private bool BuyStatusMsgWhat()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				// Closes every window so the opening question appears on its own.
				pBuyWindow.Close();
				pBuyWindow.CloseDescriptWindow(false);
				pBackCloseBtn.Close(0);
				pBackBtn.Close(0);
				pCloseBtn.Close(0);
				pIncDecWindow.Close(0);
				pCharSelWindow.Close();
				pPartyItemWindow.Close(0);
				// In shop mode the message number is taken relative to the current shop's
				// mes_offset; in casino mode it is a fixed number. The same pattern recurs in
				// every message state below.
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 11 : 13006;

				meStep = eStep.eStep_Update;
				next = true;
				break;
			case eStep.eStep_Update:
				// メッセージ：なにがようですか.
				if (MessageWindowUtility.MessageBox(
						mMsgNo, false/*Skip*/, MessageWindow.Style.MessageClick, MessageWindow.Style.None,
						MessageWindow.Position.Upper, false/*Fit*/, true/*Clear*/, true))
				{
					buyStatus = eBuyStatus.eBuyStatus_InitSelectItem;
					meStep = eStep.eStep_Init;
				}
				break;
			case eStep.eStep_Term:
			default:
				break;
		}

		return next;
	}

	/// <summary>
	/// Opens the item list with the buttons for the mode: shop mode gets the combined back/close
	/// button, casino mode only the close button.
	/// </summary>
	private bool BuyStatusInitSelectItem()
	{
		pBuyWindow.Open();
		pBuyWindow.SetEnable(true);
		pBuyWindow.SetEnableBuyButton();

		if (ShopUtility.IsShopMode())
		{
			pBackBtn.Close(0);
			pCloseBtn.Close(0);
			pBackCloseBtn.Open(0);
		}
		else
		{
			pBackCloseBtn.Close(0);
			pBackBtn.Close(0);
			pCloseBtn.Open(0);
		}

		pCharSelWindow.Close();

		// Shows party information for selectItem, which is the previous purchase or 0 on the first
		// visit.
		pPartyItemWindow.Open(0);
		pPartyItemWindow.SetPartyItemInfo(selectItem);
		pPartyItemWindow.SetEnableParty(255);

		// Each new purchase starts from the first character with a count of one. Equipment skips
		// the count window, so its purchase always keeps selectNum at 1.
		selectCharIndex = 0;
		selectNum = 1;

		buyStatus = eBuyStatus.eBuyStatus_UpdateSelectItem;
		return true;
	}

	/// <summary>
	/// Polls back, then close, then buy, in that priority order. It always returns false, so the
	/// chosen state runs on the next Update call.
	/// </summary>
	private bool BuyStatusUpdateSelectItem()
	{
		// 戻るならもどる.
		if (pBackCloseBtn.PressBtn == nameShop.ePressCmnBtn.Back)
		{
			// Saving the cursor here lets the next Init reopen the list at the same item.
			selectIndex = pBuyWindow.GetSelectedIndex();
			buyStatus = eBuyStatus.eBuyStatus_ReturnTopMenu;
		}
		else if (pCloseBtn.PressBtn == nameShop.ePressCmnBtn.Close)
		{
			buyStatus = eBuyStatus.eBuyStatus_ReturnField;
		}
		else if (pBuyWindow.IsPressBuyBtn)
		{
			// Input is locked under this class's full name. BuyStatusTermSelectItem unlocks with
			// the same key on the next call, so the two must stay paired.
			UICamera.LockInput(GetType().FullName);

			selectIndex = pBuyWindow.GetSelectedIndex();
			selectItem = setItemTbl[selectIndex].id;

			// すでに選択したアイテムは装備品である情報を取得できている.
			nameShop.sItemInfo.GetInfo(selectItem, false);

			// Equipment goes straight to price confirmation with a count of one; other items go to
			// the count window first.
			if (nameShop.sItemInfo.IsEquip)
			{
				nextBuyStatus = eBuyStatus.eBuyStatus_MsgConfirmGoldEquip;
			}
			else
			{
				nextBuyStatus = eBuyStatus.eBuyStatus_InitSelectNum;
			}

			buyStatus = eBuyStatus.eBuyStatus_TermSelectItem;
		}

		return false;
	}

	private bool BuyStatusTermSelectItem()
	{
		// Releases the lock taken in BuyStatusUpdateSelectItem. The list is only disabled, not
		// closed, so it stays visible behind the following messages.
		UICamera.UnlockInput(GetType().FullName);

		pBuyWindow.SetEnable(false);
		buyStatus = nextBuyStatus;
		return true;
	}

	private bool BuyStatusInitSelectNum()
	{
		pIncDecWindow.SetEnable(true);
		// Only the back button is shown while the count is chosen.
		pIncDecWindow.Open(selectItem, 9);

		pBackCloseBtn.Close(0);
		pCloseBtn.Close(0);
		pBackBtn.Open(0);

		buyStatus = eBuyStatus.eBuyStatus_UpdateSelectNum;
		return true;
	}

	/// <summary>
	/// Back closes the count window and returns to the list. Decide keeps it open beside the price
	/// message, and BuyStatusMsgConfirmGoldItem's Term step closes it.
	/// </summary>
	private bool BuyStatusUpdateSelectNum()
	{
		// 戻るならもどる.
		if (pBackBtn.PressBtn == nameShop.ePressCmnBtn.Back)
		{
			UICamera.LockInput(GetType().FullName);

			pIncDecWindow.Close(0);
			nextBuyStatus = eBuyStatus.eBuyStatus_InitSelectItem;
			buyStatus = eBuyStatus.eBuyStatus_TermSelectNum;
		}
		else if (pIncDecWindow.IsPressDecideBtn)
		{
			UICamera.LockInput(GetType().FullName);

			nextBuyStatus = eBuyStatus.eBuyStatus_MsgConfirmGoldItem;
			buyStatus = eBuyStatus.eBuyStatus_TermSelectNum;
		}

		return false;
	}

	private bool BuyStatusTermSelectNum()
	{
		UICamera.UnlockInput(GetType().FullName);

		pIncDecWindow.SetEnable(false);
		// The count is read on both paths; after Back it is discarded, because
		// BuyStatusInitSelectItem resets it to 1.
		selectNum = pIncDecWindow.SelectNum;
		buyStatus = nextBuyStatus;
		return true;
	}

	/// <summary>
	/// Equipment price confirmation. The price comes from GetItemMoney with selectNum still 1. Its
	/// tag index is 1 in shop mode and 0 in casino mode.
	/// </summary>
	private bool BuyStatusMsgConfirmGoldEquip()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				pBackCloseBtn.Close(0);
				pCloseBtn.Close(0);
				pBackBtn.Close(0);
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 15 : 13010;

				nameShop.sItemInfo.GetInfo(selectItem, false);
				MessageWindowUtility.SetTagString(0, nameShop.sItemInfo.itemName);
				MessageWindowUtility.SetTagValue(ShopUtility.IsShopMode() ? 1 : 0/*tag_index*/, GetItemMoney(selectItem, selectNum));

				// Outside Japanese, an extra item tag is set from the item ID for the message
				// text.
				if (lang_func.GetLanguageCode() != eDQ_LANG_CODE.LANG_NIPPON)
				{
					MessageWindowUtility.SetTagItem(0/*tag_index*/, 10000 + nameShop.sItemInfo.GetItemID());
				}

				// In shop mode, unless the item's action ID is one of the two listed values, an
				// extra click message (eStep_Update) plays before the yes/no question. Casino mode
				// and those two IDs go straight to the question.
				var actionId = itemdata.GetActionBattleID(selectItem);
				if (ShopUtility.IsShopMode() && actionId != 237 && actionId != 651)
				{
					meStep = eStep.eStep_Update;
				}
				else
				{
					meStep = eStep.eStep_Update2;
				}
				next = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(
						mMsgNo, true/*Skip*/, MessageWindow.Style.MessageClick, MessageWindow.Style.None,
						MessageWindow.Position.Upper, true/*Fit*/, false/*Cleear*/, true))
				{
					// This step is reached only in shop mode, so the yes/no question's number can
					// always be taken from mes_offset.
					mMsgNo = dq_shop.shop_menu_info.mes_offset + 17;
					MessageWindowUtility.FadeBg(false);
					meStep = eStep.eStep_Update2;
				}
				break;
			// Yes leads to choosing who holds the item, and No leads back to the item list. The
			// Term sub-step returns false, so the switch takes effect on the next Update call.
			case eStep.eStep_Update2:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/, MessageWindow.Style.MessageWithSelect2,
							MessageWindow.Style.None, MessageWindow.Position.Upper, false/*Fit*/, true/*Clear*/, true/*Cleear2*/))
				{
					if (MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Yes)
					{
						MessageWindowUtility.FadeBg(false);
						// はい。
						nextBuyStatus = eBuyStatus.eBuyStatus_MsgWho;
					}
					else
					{
						// いいえ。
						nextBuyStatus = eBuyStatus.eBuyStatus_InitSelectItem;
					}

					meStep = eStep.eStep_Term;
				}
				break;
			case eStep.eStep_Term:
				buyStatus = nextBuyStatus;
				meStep = eStep.eStep_Init;
				break;
		}

		return next;
	}

	/// <summary>
	/// Sets three tags: the item name, the count, and the total. For a price of 8 and a count of 3,
	/// tag 1 is 24.
	/// </summary>
	private bool BuyStatusMsgConfirmGoldItem()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				pBackCloseBtn.Close(0);
				pCloseBtn.Close(0);
				pBackBtn.Close(0);
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 16 : 13013;

				nameShop.sItemInfo.GetInfo(selectItem, false);
				MessageWindowUtility.SetTagString(0/*tag_index*/, nameShop.sItemInfo.itemName);
				MessageWindowUtility.SetTagValue(0/*tag_index*/, selectNum);
				MessageWindowUtility.SetTagValue(1/*tag_index*/, GetItemMoney(selectItem, selectNum));

				meStep = eStep.eStep_Update;
				next = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/, MessageWindow.Style.MessageWithSelect2,
							MessageWindow.Style.None, MessageWindow.Position.Upper, false/*Fit*/, true/*Clear*/, true/*Cleear2*/))
				{
					if (MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Yes)
					{
						MessageWindowUtility.FadeBg(false);
						// はい。
						nextBuyStatus = eBuyStatus.eBuyStatus_MsgWho;
					}
					else
					{
						// いいえ。
						nextBuyStatus = eBuyStatus.eBuyStatus_InitSelectItem;
					}

					meStep = eStep.eStep_Term;
				}
				break;
			case eStep.eStep_Term:
				// Closes the count window that was left open by BuyStatusUpdateSelectNum, whether
				// the answer was Yes or No.
				pIncDecWindow.Close(0);
				buyStatus = nextBuyStatus;
				meStep = eStep.eStep_Init;
				break;
		}

		return next;
	}

	private bool BuyStatusMsgWho()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 20 : 13011;
				meStep = eStep.eStep_Update;
				next = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageClick, MessageWindow.Style.None,
							MessageWindow.Position.Upper, false/*Fit*/, true/*Clear*/, true/*Cleear2*/))
				{
					buyStatus = eBuyStatus.eBuyStatus_InitSelectWhom;
					meStep = eStep.eStep_Init;
				}
				break;
			case eStep.eStep_Term:
			default:
				break;
		}

		return next;
	}

	/// <summary>
	/// The buy list is closed here, and the character window opens with the item, count and total.
	/// </summary>
	private bool BuyStatusInitSelectWhom()
	{
		pBuyWindow.Close();
		pCharSelWindow.Open(selectItem, selectNum, GetItemMoney(selectItem, selectNum));
		pCharSelWindow.SetEnable(true);
		pPartyItemWindow.SetEnableParty(0);

		pBackBtn.Close(0);
		pCloseBtn.Close(0);
		pBackCloseBtn.Open(0);

		// Re-selects selectCharIndex, so returning here from MsgArrange or MsgOtherHave starts on
		// the last chosen character.
		pCharSelWindow.SetItemList(selectCharIndex);

		buyStatus = eBuyStatus.eBuyStatus_UpdateSelectWhom;
		return true;
	}

	/// <summary>
	/// Back returns to the item list. The hand button records Have as the default action; equipping
	/// is chosen later, in MsgEquipHere.
	/// </summary>
	private bool BuyStatusUpdateSelectWhom()
	{
		// 戻るならもどる.
		if (pBackCloseBtn.PressBtn == nameShop.ePressCmnBtn.Back)
		{
			nextBuyStatus = eBuyStatus.eBuyStatus_InitSelectItem;
			buyStatus = eBuyStatus.eBuyStatus_TermSelectWhom;
		}
		else if (pCharSelWindow.IsPressHandBtn)
		{
			UICamera.LockInput(GetType().FullName);

			buyAct = eBuyAct.eBuyAct_Have;
			nextBuyStatus = eBuyStatus.eBuyStatus_CheckWho;
			buyStatus = eBuyStatus.eBuyStatus_TermSelectWhom;
		}

		return false;
	}

	private bool BuyStatusTermSelectWhom()
	{
		UICamera.UnlockInput(GetType().FullName);

		pCharSelWindow.SetEnable(false);
		// The chosen character index is read here on both paths. Index 4 is treated as the bag by
		// BuyStatusCheckWho and BuyStatusBuy, and indices below 4 are party members.
		selectCharIndex = pCharSelWindow.CurCharIndex;
		buyStatus = nextBuyStatus;
		return true;
	}

	/// <summary>
	/// Buying for the bag needs no checks. For a member, CanPartyHave is asked about a single item;
	/// any surplus beyond what fits is moved into the bag later, by BuyStatusBuy.
	/// </summary>
	private bool BuyStatusCheckWho()
	{
		pBackCloseBtn.Close(0);
		pBackBtn.Close(0);

		if (selectCharIndex == 4)
		{
			// ふくろのまま
			buyStatus = eBuyStatus.eBuyStatus_MsgToBag;
		}
		else if (nameShop.sItemInfo.CanPartyHave(pCharSelWindow.CurUnitId, selectItem, 1))
		{
			// なかまがもてる.
			// おなじのをもてるか.
			buyStatus = eBuyStatus.eBuyStatus_CheckEquip;
		}
		else
		{
			// 整理するかどうか、によって処理が変わる.
			buyStatus = eBuyStatus.eBuyStatus_MsgArrange;
		}

		return true;
	}

	/// <summary>
	/// Unlike most message states, this one returns true after the answer, so its Term sub-step
	/// runs in the same Update call.
	/// </summary>
	private bool BuyStatusMsgArrange()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 21 : 13020;
				MessageWindowUtility.SetTagItem(0, menu_mes.GetDQCharacterNameID(pCharSelWindow.CurUnitId));
				meStep = eStep.eStep_Update;
				next = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageWithSelect2, MessageWindow.Style.None,
							MessageWindow.Position.Upper, false/*Fit*/, true/*Clear*/, true/*Cleear2*/))
				{
					if (MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Yes)
					{
						MessageWindowUtility.FadeBg(false);
						// はい。
						// さいせーり、できるかな?
						int seiri_ret = pPartyItemData.SeiriItemPerson(pCharSelWindow.CurUnitId);
						if (seiri_ret == 0)
						{
							nextBuyStatus = eBuyStatus.eBuyStatus_MsgCannotArrange;
						}
						else
						{
							pCharSelWindow.SetItemList(selectCharIndex);
							pCharSelWindow.SetEnable(false);
							nextBuyStatus = eBuyStatus.eBuyStatus_MsgArranged;
						}
					}
					else
					{
						// いいえ.
						nextBuyStatus = eBuyStatus.eBuyStatus_InitSelectWhom;
					}

					meStep = eStep.eStep_Term;
					next = true;
				}
				break;
			case eStep.eStep_Term:
				buyStatus = nextBuyStatus;
				meStep = eStep.eStep_Init;
				break;
		}

		return next;
	}

	/// <summary>
	/// Always continues to asking whether someone else should hold the item.
	/// </summary>
	private bool BuyStatusMsgCannotArrange()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 23 : 13023;
				MessageWindowUtility.SetTagItem(0, menu_mes.GetDQCharacterNameID(pCharSelWindow.CurUnitId));
				meStep = eStep.eStep_Update;
				next = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageClick, MessageWindow.Style.None,
							MessageWindow.Position.Upper, true/*Fit*/, true/*Clear*/, false/*Cleear2*/))
				{
					// 整理できずにメッセージ.
					MessageWindowUtility.FadeBg(false);
					buyStatus = eBuyStatus.eBuyStatus_MsgOtherHave;
					meStep = eStep.eStep_Init;
				}
				break;
			case eStep.eStep_Term:
			default:
				break;
		}

		return next;
	}

	/// <summary>
	/// After a successful arrange, the equip check runs as if the item had fitted from the start.
	/// </summary>
	private bool BuyStatusMsgArranged()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 22 : 13022;
				meStep = eStep.eStep_Update;
				next = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageClick, MessageWindow.Style.None,
							MessageWindow.Position.Upper, true/*Fit*/, true/*Clear*/, false/*Cleear2*/))
				{
					// 整理が完了したメッセージ.
					MessageWindowUtility.FadeBg(false);
					buyStatus = eBuyStatus.eBuyStatus_CheckEquip;
					meStep = eStep.eStep_Init;
				}
				break;
			case eStep.eStep_Term:
			default:
				break;
		}

		return next;
	}

	private bool BuyStatusCheckEquip()
	{
		// Reloads the purchased item into nameShop.sItemInfo, because earlier states may have
		// loaded a different item there.
		nameShop.sItemInfo.GetInfo(selectItem, false); // 購入したいアイテム.

		// Ordinary items are never equipped, so they go straight to the alive/dead check.
		if (nameShop.sItemInfo.itemType == ITEMTYPE.ITEMTYPE_ITEM)
		{
			// アイテムはキャラに装備させず、
			// 生死の確認へ
			buyStatus = eBuyStatus.eBuyStatus_CheckDead;
		}
		else if (nameShop.sItemInfo.CanPartyEquip(pCharSelWindow.CurUnitId, selectItem))
		{
			// 装備するかどうかメッセージ
			buyStatus = eBuyStatus.eBuyStatus_MsgEquipHere;
		}
		else
		{
			// 装備できないメッセージ
			buyStatus = eBuyStatus.eBuyStatus_MsgCannotEquip;
		}

		return true;
	}

	/// <summary>
	/// Yes switches buyAct to Equip and checks the current slot for a curse. No keeps Have and only
	/// carries the item.
	/// </summary>
	private bool BuyStatusMsgEquipHere()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 26 : 13031;
				meStep = eStep.eStep_Update;
				next = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageWithSelect2, MessageWindow.Style.None,
							MessageWindow.Position.Upper, false/*Fit*/, true/*Clear*/, true/*Cleear2*/))
				{
					MessageWindowUtility.FadeBg(false);
					if (MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Yes)
					{
						// はい。
						buyAct = eBuyAct.eBuyAct_Equip;
						nextBuyStatus = eBuyStatus.eBuyStatus_InitCurse;
					}
					else
					{
						// いいえ。
						nextBuyStatus = eBuyStatus.eBuyStatus_CheckDead;
					}

					meStep = eStep.eStep_Term;
				}
				break;
			case eStep.eStep_Term:
				buyStatus = nextBuyStatus;
				meStep = eStep.eStep_Init;
				break;
		}

		return next;
	}

	/// <summary>
	/// Yes buys the item anyway, to carry it. No offers to give it to someone else.
	/// </summary>
	private bool BuyStatusMsgCannotEquip()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 27 : 13030;
				MessageWindowUtility.SetTagItem(0, menu_mes.GetDQCharacterNameID(pCharSelWindow.CurUnitId));
				meStep = eStep.eStep_Update;
				next = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageWithSelect2, MessageWindow.Style.None,
							MessageWindow.Position.Upper, false/*Fit*/, true/*Clear*/, true/*Cleear2*/))
				{
					MessageWindowUtility.FadeBg(false);
					if (MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Yes)
					{
						// はい。
						nextBuyStatus = eBuyStatus.eBuyStatus_CheckDead;
					}
					else
					{
						// いいえ。
						nextBuyStatus = eBuyStatus.eBuyStatus_MsgOtherHave;
					}

					meStep = eStep.eStep_Term;
				}
				break;
			case eStep.eStep_Term:
				buyStatus = nextBuyStatus;
				meStep = eStep.eStep_Init;
				break;
		}

		return next;
	}

	/// <summary>
	/// Yes returns to character selection. No goes back to the opening question, and nothing is
	/// charged.
	/// </summary>
	private bool BuyStatusMsgOtherHave()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 24 : 13092;
				meStep = eStep.eStep_Update;
				next = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageWithSelect2, MessageWindow.Style.None,
							MessageWindow.Position.Upper, false/*Fit*/, true/*Clear*/, true/*Cleear2*/))
				{
					if (MessageWindowUtility.GetInputResult() == MessageWindowUtility.InputResult.Yes)
					{
						// はい。
						nextBuyStatus = eBuyStatus.eBuyStatus_InitSelectWhom;
					}
					else
					{
						// いいえ。購入をやめる.
						nextBuyStatus = eBuyStatus.eBuyStatus_MsgWhat;
					}

					meStep = eStep.eStep_Term;
				}
				break;
			case eStep.eStep_Term:
				buyStatus = nextBuyStatus;
				meStep = eStep.eStep_Init;
				break;
		}

		return next;
	}

	/// <summary>
	/// The curse check applies only to party members (indices below 4). A negative equipItem value
	/// skips it.
	/// </summary>
	private bool BuyStatusInitCurse()
	{
		var next = false;
		int equip_kind;

		// 今の装備がのろわれているかを調べる.
		if (selectCharIndex < 4)
		{
			nameShop.sItemInfo.GetInfo(selectItem, false);
			equip_kind = (int)nameShop.sItemInfo.equipItem;

			if (equip_kind >= 0)
			{
				// のろっているかどうか.
				next = (user_param.NowCurseEquip(pCharSelWindow.CurUnitId, (EQUIP_ITEM)equip_kind, 0) != 0);

				if (next)
				{
					// Loads the currently worn piece into nameShop.sItemInfo, so that
					// BuyStatusUpdateCurse1 names it in its message. The following sound is
					// awaited by BuyStatusUpdateCurse0.
					int noEquip = pUserData.GetNowEquipNo(pCharSelWindow.CurUnitId, (int)nameShop.sItemInfo.equipItem);
					nameShop.sItemInfo.GetInfo(noEquip, false);

					GUISound.PlayMe(64, true);
				}
			}
		}

		// Without a curse the purchase goes straight to BuyStatusBuy with buyAct still Equip, so
		// the alive/dead messages are skipped on this path.
		buyStatus = next ? eBuyStatus.eBuyStatus_UpdateCurse0 : eBuyStatus.eBuyStatus_Buy;
		return true;
	}

	/// <summary>
	/// Checks once per Update call until the sound has stopped.
	/// </summary>
	private bool BuyStatusUpdateCurse0()
	{
		if (GUISound.MonitorMe() == false)
		{
			buyStatus = eBuyStatus.eBuyStatus_UpdateCurse1;
		}

		return false;
	}

	/// <summary>
	/// Yes still buys the item but falls back to only carrying it. No offers it to another member.
	/// </summary>
	private bool BuyStatusUpdateCurse1()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 28 : 13032;
				MessageWindowUtility.SetTagString(0, nameShop.sItemInfo.itemName);
				meStep = eStep.eStep_Update;
				next = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageClick, MessageWindow.Style.MessageWithSelect2,
							MessageWindow.Position.Upper, false/*Fit*/, true/*Clear*/, true/*Cleear2*/))
				{
					MessageWindowUtility.FadeBg(false);
					if (MessageWindowUtility.GetMessageBoxResult() == MessageWindowUtility.InputResult.Yes)
					{
						// はい。装備を買う
						buyAct = eBuyAct.eBuyAct_Have;
						nextBuyStatus = eBuyStatus.eBuyStatus_CheckDead;
					}
					else
					{
						// いいえ。他の人が持つか聞くイベントへ.
						nextBuyStatus = eBuyStatus.eBuyStatus_MsgOtherHave;
					}

					meStep = eStep.eStep_Term;
				}
				break;
			case eStep.eStep_Term:
				buyStatus = nextBuyStatus;
				meStep = eStep.eStep_Init;
				break;
		}

		return next;
	}

	/// <summary>
	/// Both outcomes show a message and then continue to BuyStatusBuy.
	/// </summary>
	private bool BuyStatusCheckDead()
	{
		// 死んでいるキャラはひつぎに.
		if (GUIUtility.IsPlayerIndexDead(selectCharIndex))
		{
			buyStatus = eBuyStatus.eBuyStatus_MsgToCoffin;
		}
		else
		{
			buyStatus = eBuyStatus.eBuyStatus_MsgToUser;
		}

		return true;
	}

	/// <summary>
	/// Returns true after the message, so BuyStatusBuy runs in the same Update call.
	/// </summary>
	private bool BuyStatusMsgToBag()
	{
		var result = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 25 : 13021;
				meStep = eStep.eStep_Update;
				result = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageClick, MessageWindow.Style.None,
							MessageWindow.Position.Upper, false/*Fit*/, true/*Clear*/, true/*Cleear2*/))
				{
					buyStatus = eBuyStatus.eBuyStatus_Buy;
					meStep = eStep.eStep_Init;
					result = true;
				}
				break;
			case eStep.eStep_Term:
			default:
				break;
		}

		return result;
	}

	private bool BuyStatusMsgToUser()
	{
		var result = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 29 : 13040;
				MessageWindowUtility.SetTagItem(0, menu_mes.GetDQCharacterNameID(pCharSelWindow.CurUnitId));
				meStep = eStep.eStep_Update;
				result = true;
				break;
			case eStep.eStep_Update:
				// When all selectNum items fit, the box is shown with the Fit flag off and the
				// last flag on; when some will overflow, the two flags are swapped.
				bool input_skip = nameShop.sItemInfo.CanPartyHave(pCharSelWindow.CurUnitId, selectItem, selectNum); // 買えるならスキップ可
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageClick, MessageWindow.Style.None,
							MessageWindow.Position.Upper, !input_skip/*Fit*/, true/*Clear*/, input_skip/*Cleear2*/))
				{
					buyStatus = eBuyStatus.eBuyStatus_Buy;
					meStep = eStep.eStep_Init;
					result = true;
				}
				break;
			case eStep.eStep_Term:
			default:
				break;
		}

		return result;
	}

	private bool BuyStatusMsgToCoffin()
	{
		var result = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 30 : 13041;
				MessageWindowUtility.SetTagItem(0, menu_mes.GetDQCharacterNameID(pCharSelWindow.CurUnitId));
				meStep = eStep.eStep_Update;
				result = true;
				break;
			case eStep.eStep_Update:
				bool input_skip = nameShop.sItemInfo.CanPartyHave(pCharSelWindow.CurUnitId, selectItem, selectNum); // 買えるならスキップ可
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageClick, MessageWindow.Style.None,
							MessageWindow.Position.Upper, !input_skip/*Fit*/, true/*Clear*/, input_skip/*Cleear2*/))
				{
					buyStatus = eBuyStatus.eBuyStatus_Buy;
					meStep = eStep.eStep_Init;
					result = true;
				}
				break;
			case eStep.eStep_Term:
			default:
				break;
		}

		return result;
	}

	// 買い物.
	private bool BuyStatusBuy()
	{
		// お金を払う.
		int money;
		if (ShopUtility.IsShopMode())
		{
			nameShop.sItemInfo.GetInfo(selectItem, false);
			money = nameShop.sItemInfo.buyMoney * selectNum;
			pUserData.Money -= money;
		}
		else
		{
			money = setItemTbl[selectIndex].num * selectNum;

			var pCasinoSaveData = dq_main.SaveData.CasinoData;
			pCasinoSaveData.Coin -= money;
		}
		// 購入したものをもつ.

		int get_num = pUserData.GetItem(
			selectCharIndex == 4 ? 4/*FUKURO*/ : pCharSelWindow.CurUnitId,
			(short)selectItem, selectNum);

		// If 5 are bought and only 3 fit, the remaining 2 go into the bag and the overflow message
		// follows. On this branch the Equip step is skipped, even when buyAct is Equip.
		if (get_num < selectNum && selectCharIndex != 4)
		{
			pUserData.GetItem(4/*FUKURO*/, (short)selectItem, (selectNum - get_num));
			// ふくろに写すメッセージ

			buyStatus = eBuyStatus.eBuyStatus_IntoBag;
		}
		else
		{
			// 装備するかどうかで処理をかえる.
			if (buyAct == eBuyAct.eBuyAct_Equip)
			{
				// 装備する.
				buyStatus = eBuyStatus.eBuyStatus_Equip;
			}
			else
			{
				// 何も装備しない.
				buyStatus = eBuyStatus.eBuyStatus_InitFin;
			}
		}

		// アイテムリストのフレッシュ.
		pCharSelWindow.SetItemList(selectCharIndex);
		// Refreshes the character's list so it reflects the new items.
		MessageWindowUtility.FadeBg(false);

		return true;
	}

	private bool BuyStatusIntoBag()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				MessageWindowUtility.FadeBg(false);
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 31 : 13050;
				meStep = eStep.eStep_Update;
				next = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageClick, MessageWindow.Style.None,
							MessageWindow.Position.Upper, false/*Fit*/, true/*Clear*/, true/*Cleear2*/))
				{
					buyStatus = eBuyStatus.eBuyStatus_InitFin;
					meStep = eStep.eStep_Init;
				}
				break;
			case eStep.eStep_Term:
			default:
				break;
		}

		return next;
	}

	private bool BuyStatusEquip()
	{
		// Equips the first slot in the character's list that holds the bought item. If none is
		// found (negative result), nothing is equipped, but the equipped message is still shown.
		int from = pPartyItemData.SearchSameItemTopPos(pCharSelWindow.CurUnitId, selectItem);

		if (from >= 0)
		{
			pUserData.EquipItem(pCharSelWindow.CurUnitId, from);
			menuutil.MenuSePlay(9);
		}

		buyStatus = eBuyStatus.eBuyStatus_MsgEquipped;
		return true;
	}

	/// <summary>
	/// Starts loading the character's equip list before the message, so the load overlaps the text;
	/// eStep_Update2 then waits until LoadEndCheck returns false.
	/// </summary>
	private bool BuyStatusMsgEquipped()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 32 : 13035;
				nameShop.sItemInfo.GetInfo(selectItem, false);
				MessageWindowUtility.SetTagItem(0, menu_mes.GetDQCharacterNameID(pCharSelWindow.CurUnitId));
				// The second tag is the item name in shop mode and an item tag built from the item
				// ID in casino mode.
				if (ShopUtility.IsShopMode())
				{
					MessageWindowUtility.SetTagString(0, nameShop.sItemInfo.itemName);
				}
				else
				{
					MessageWindowUtility.SetTagItem(1/*tag_index*/, 10000 + selectItem);
				}

				dq_mainchara.GetEquipListMan().LoadCheck(
						dq_menu.GetCmdEnvInfo().GetScene(), pCharSelWindow.CurUnitId,
						dq_menu.GetCmdEnvInfo().getStack(), true, false);
				meStep = eStep.eStep_Update;
				next = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageClick, MessageWindow.Style.None,
							MessageWindow.Position.Upper, false/*Fit*/, true/*Clear*/, true/*Cleear2*/))
				{
					meStep = eStep.eStep_Update2;
					next = true;
				}
				break;

			case eStep.eStep_Update2:
				if (dq_mainchara.GetEquipListMan().LoadEndCheck() == false)
				{
					meStep = eStep.eStep_Term;
					next = true;
				}
				break;

			// Returns true, so the money counter starts in the same Update call.
			case eStep.eStep_Term:
				buyStatus = eBuyStatus.eBuyStatus_InitFin;
				meStep = eStep.eStep_Init;
				next = true;
				break;
		}

		return next;
	}

	/// <summary>
	/// Starts the money window's count from the amount it currently displays, at the current real
	/// time, with no delay.
	/// </summary>
	private bool BuyStatusInitFin()
	{
		// ゴールドの表示を変える.
		beforeMoney = pMoneyWindow.GetDispMoney();

		pMoneyWindow.InitDispCount(beforeMoney, UnityEngine.Time.realtimeSinceStartup, 0f /*delay time*/);

		buyStatus = eBuyStatus.eBuyStatus_UpdateFin;

		return true;
	}

	/// <summary>
	/// Advances the counter once per Update call and moves on only when the window reports that the
	/// count has finished.
	/// </summary>
	private bool BuyStatusUpdateFin()
	{
		pMoneyWindow.UpdateDispCount();

		if (pMoneyWindow.IsFinishedDispCount())
		{
			buyStatus = eBuyStatus.eBuyStatus_TermFin;
		}

		return false;
	}

	private bool BuyStatusTermFin()
	{
		buyStatus = eBuyStatus.eBuyStatus_MsgHokanimo;
		return true;
	}

	/// <summary>
	/// After the closing message, the flow returns to item selection for another purchase, with
	/// meStep reset for the next message state.
	/// </summary>
	private bool BuyStatusMsgHokanimo()
	{
		var next = false;
		switch (meStep)
		{
			case eStep.eStep_Init:
				mMsgNo = ShopUtility.IsShopMode() ? dq_shop.shop_menu_info.mes_offset + 35 : 13090;
				meStep = eStep.eStep_Update;
				next = true;
				break;
			case eStep.eStep_Update:
				if (MessageWindowUtility.MessageBox(mMsgNo, true/*Skip*/,
							MessageWindow.Style.MessageClick, MessageWindow.Style.None,
							MessageWindow.Position.Upper, false/*Fit*/, true/*Clear*/, true/*Cleear2*/))
				{
					meStep = eStep.eStep_Term;
				}
				break;
			case eStep.eStep_Term:
				// 商品選択に戻る.
				buyStatus = eBuyStatus.eBuyStatus_InitSelectItem;
				meStep = eStep.eStep_Init;
				break;
		}

		return next;
	}

	/*!
	 * @brief 終了処理.
	 * @return void.
	 */
	public void Term()
	{
	}
	/* private 関数群 */

	//! 商品の情報を取得する.
	private void SetItemTbl()
	{
		// All slots are cleared first, so slots beyond the shop's stock hold item 0.
		for (int i = 0; i < setItemTbl.Length; i++)
		{
			setItemTbl[i].Set(0, 0, 255);
		}

		if (ShopUtility.IsShopMode())
		{
			var pShopData = dq_shop.GetShopDataList(shopId);
			// Shop entries all carry this fixed second value; casino entries carry their coin
			// price in the same position.
			const int tbl_index = 1;// tbl
			for (int i = 0; i < setItemTbl.Length; i++)
			{
				// Shop mode takes at most 10 items.
				if (i >= 10)
				{
					break;
				}
				setItemTbl[i].Set(pShopData.GetItem(i), tbl_index, 255);
			}
		}
		else
		{
			var pShopData = dq_shop.GetCasinoShopData(shopId);
			for (int i = 0; i < setItemTbl.Length; i++)
			{
				// Casino mode takes at most 8 goods.
				if (i >= 8/* ITEM_NUM_CASINO:8*/)
				{
					break;
				}
				dq_shop.CASINO_GOODLIST pData = pShopData.GetData(i);
				setItemTbl[i].Set(pData.ItemNo, pData.CoinNum, 255);
			}
		}
	}

	//! 個数が増やせる条件.
	public bool CheckIncEnable(int select_item, int num, int max_num)
	{
		// ゴールドの消費計算.(アイテムだとわかっているケース).
		nameShop.sItemInfo.GetInfo(select_item, false);
		// Tests the count after one more press. For a price of 20, a count of 4 and a pocket of
		// 95: 5 × 20 = 100 > 95, so + is disabled.
		num += 1; // 増やすと仮定して計算する.

		int money;
		int pocket;

		if (ShopUtility.IsShopMode())
		{
			money = nameShop.sItemInfo.buyMoney * num;
			pocket = user_param.GetPartyMoney();
		}
		else
		{
			// Casino mode prices by the entry at selectIndex, not by select_item.
			money = setItemTbl[selectIndex].num * num;
			pocket = dq_main.SaveData.CasinoData.Coin;
		}

		// 持てる数を超えている.
		if (num > max_num)
		{
			return false;
		}
		// 購入できない値段.
		else if (money > pocket)
		{
			return false;
		}

		// 増やしてよし.
		return true;
	}

	//! 個数が減らせる条件.
	public bool CheckDecEnable(int select_item, int num)
	{
		// Decreasing is allowed only while num is at least 2, so the count never drops below 1; a
		// count of 1 gives 0 ≥ 1, which is false.
		return ((num - 1) >= 1);
	}

	//! 現在選択しているアイテム＞個数に対するＧＯＬＤを計算する.
	public int GetItemMoney(int select_item, int num)
	{
		// In shop mode, this call replaces the contents of nameShop.sItemInfo with select_item, so
		// callers that need another item there must reload it afterwards.
		if (ShopUtility.IsShopMode())
		{
			nameShop.sItemInfo.GetInfo(select_item, false);
			int money = nameShop.sItemInfo.buyMoney * num;
			return money;
		}
		else
		{
			return (setItemTbl[selectIndex].num * num);
		}
	}
	private const int MONEY_COUNTER_MAX = 30;
	/* メッセージ情報 */
	private int shopId; //!< 店番号.
	private iBackCloseBtnWindow pBackCloseBtn;//!< 「もどる」「とじる」.
	private iBackBtnWindow pBackBtn;//!< 「もどる」.
	private iCloseBtnWindow pCloseBtn;//!< 「とじる」.
	private iItemBuyWindow pBuyWindow;//!< アイテム購入スクリプトへのポインタ.
	private iIncDecWindow pIncDecWindow; //!< デジットへのポインタ.
	private iMoneyWindow pMoneyWindow; //!< 所持金へのポインタ.
	private iCharaSelectWindow pCharSelWindow; //!< キャラクター選択へのポインタ.
	private iPartyItemStatusWindow pPartyItemWindow; //!< キャラ＆所持品へのポインタ.

	/// <summary>
	/// nextBuyStatus holds the target chosen by an input or answer step; the matching Term step or
	/// Term handler then copies it into buyStatus.
	/// </summary>
	private eBuyStatus buyStatus, nextBuyStatus;
	/// <summary>
	/// Shared by every message state; each one resets it to eStep_Init before handing over to the
	/// next state.
	/// </summary>
	private eStep meStep;
	/// <summary>
	/// Set in each message state's Init sub-step and read by its MessageBox calls.
	/// MsgConfirmGoldEquip replaces it between its two messages.
	/// </summary>
	int mMsgNo;

	/* データ情報 */
	private nameShop.sItemSet[] setItemTbl; //!< 陳列している商品の情報.

	/* ステート情報 */
	private int selectIndex; //!< 選択している商品の番号.
	/// <summary>
	/// Item ID of the current purchase, copied from setItemTbl when the buy button is pressed.
	/// </summary>
	private int selectItem; //!< 選択したアイテムの商品ID.
	/// <summary>
	/// Values 0 to 3 select party members, and 4 selects the bag.
	/// </summary>
	private int selectCharIndex; //!< 選択している仲間の情報.
	/// <summary>
	/// Always 1 for equipment. For other items it is taken from the count window.
	/// </summary>
	private int selectNum; //!< 選択している数.
	private eBuyAct buyAct;				//!< 習得、装備どっちか.

	private int beforeMoney; //!< 前回診た時のお金.

	private CUserData pUserData; //!< ユーザーデータ.
	private CPartyItemData pPartyItemData; //!< パーティの所持品データ.
	private CDqSaveData pSaveData; //!< セーブデータ.
}
