/*
 * Runs the shop and casino exchange screens as a per-frame state machine. UpdateStatus calls the
 * handler for currentStatus and then ChangeNextStatus. Each handler requests its successor with
 * SetNextStatus, and handlers that return before doing so stay in their status, which is how the
 * load and create waits span frames. After a shared load phase the flow branches by mode into the
 * shop top menu or the casino intro, then cycles through load, create, init, command and term
 * phases for buy, sell or exchange, carrying the controllers' results from command to term in
 * nextNextStatus. Leaving walks InitFin, UpdateFin, TermFin, Close, Destroy and Term.
 */
using Debug = cpp.Debug;
using System;
using UnityEngine;
//
/// <summary>
/// 商店メニューUI
/// </summary>
public class iShopUI : StateFieldFlowBase<iShopUI, eShopUIStatus>,
	IControlPhysicalButton, IPhysicalBackButton
{
	/// <summary>
	/// Offsets added to dq_shop.shop_menu_info.mes_offset to form a shop message id; with an offset
	/// of 1000, INTRO gives 1010 as listed beside it.
	/// </summary>
	public enum SHOP_MES_OFFSET
	{
		INTRO					= 10,	//shop_ini.csv  1010 
		INTRO_BUY				= 11,	//shop_ini.csv  1011 
		HOKANI_GOYO				= 13,	//shop_ini.csv  1013
		QUIT					= 14,	//shop_ini.csv  1014
		BUY_CONFIRM_BUY_ONE		= 15,	//shop_ini.csv  1015
		BUY_CONFIRM_BUY			= 16,	//shop_ini.csv  1016
		BUY_BUTTLE_USE			= 17,	//shop_ini.csv  1017
		DAREGA_MOTSU			= 20,	//shop_ini.csv  1020
		BUY_ARRANGE				= 21,	//shop_ini.csv  1021
		BUY_ARRANGED			= 22,	//shop_ini.csv  1022
		BUY_CANNOT_ARRANGE		= 23,	//shop_ini.csv  1023
		BUY_OTHER_HAVE			= 24,	//shop_ini.csv  1024
		BUY_PUT_IN_BUG			= 25,	//shop_ini.csv  1025
		BUY_EQUIP_HERE			= 26,	//shop_ini.csv  1026
		BUY_CANNOT_EQUIP		= 27,	//shop_ini.csv  1027
		BUY_CURSE				= 28,	//shop_ini.csv  1028
		BUY_HAND_OVER_USER		= 29,	//shop_ini.csv  1029
		BUY_HAND_OVER_COFFIN	= 30,	//shop_ini.csv  1030
		BUY_OVER_PUT_IN_BAG		= 31,	//shop_ini.csv  1031
		BUY_EQUIPPED			= 32,	//shop_ini.csv  1032
		BUY_HOKANIMO			= 35,	//shop_ini.csv  1035
		INTRO_SELL				= 40,	//shop_ini.csv  1040
		SELL_NIDOTO				= 44,	//shop_ini.csv  1044
		SELL_CONFIRM_SELL_ONE	= 45,	//shop_ini.csv  1045
		SELL_ITEM_NUM			= 46,	//shop_ini.csv  1046
		SELL_CONFIRM_SELL		= 47,	//shop_ini.csv  1047
		SELL_BOUGHT				= 48,	//shop_ini.csv  1048
		SELL_OVER				= 50,	//shop_ini.csv  1050
		SELL_OTHER				= 52,	//shop_ini.csv  1052
		MAX						= 99
	}
	
	/// <summary>
	/// Offsets added to the fixed casino base 13000: QUIT gives 13091 and INTRO_EXCHANGE gives
	/// 13006. The casino intro uses 13000 itself, which matches FIRST_INTRO.
	/// </summary>
	public enum CASINO_MES_OFFSET
	{
		FIRST_INTRO = 0,		// カジノ受付
		INTRO_BUY = 1,			// カジノ交換
		INTRO_EXCHANGE = 6,		// コイン交換

		BUY_CONFIRM_BUY_ONE = 10,// 交換確認：1個
		DAREGA_MOTSU = 11,		// 買ってない
		BUY_CONFIRM_BUY = 13,	// 交換確認：n個
		BUY_ARRANGE = 20,		// 交換画面_アイテム所持数
		BUY_PUT_IN_BUG = 21,	// もちものに詰める
		BUY_ARRANGED = 22,		// せいどんにあげる
		BUY_CANNOT_ARRANGE = 23,// スペース足りない
		BUY_CANNOT_EQUIP = 30,	// 装備できない
		BUY_EQUIP_HERE = 31,	// ここで装備するか
		BUY_CURSE = 32,			// のろわれてる
		BUY_EQUIPPED = 35,		// 装備した
		BUY_HAND_OVER_USER = 40,// どの子に渡すか
		BUY_HAND_OVER_COFFIN = 41,// 軍楽せいとんにいれる
		BUY_OVER_PUT_IN_BAG = 50,// もう持てない
		BUY_HOKANIMO = 90,		// 大事なもの
		QUIT = 91,				// ショップを終了
		BUY_OTHER_HAVE = 92,	// こだわりの杖だよ、他に持ってる杖無いかなー
	}
	
	/// <summary>
	/// topmenu
	/// </summary>
	public iTopMenuWindow topMenu;
	/// <summary>
	/// money
	/// </summary>
	public iMoneyWindow moneyWindow;
	/// <summary>
	/// title
	/// </summary>
	public iTitleWindow titleWindow;
	/// <summary>
	/// Scene-wired windows; Awake hands most of them to the controllers, and the state handlers
	/// load, create, open, close and destroy them.
	/// </summary>
	public iPartyItemStatusWindow partyItemStatus;
	public iCharaSelectWindow charaSelectWindow;
	public iItemBuyWindow buyWindow;
	public iItemSellWindow sellWindow;
	public iItemSellBagWindow sellBagWindow;
	public iCloseBtnWindow closeBtn;
	public iBackBtnWindow backBtn;
	public iBackCloseBtnWindow backCloseBtn;
	public iIncDecWindow incDecWindow;
	/// <summary>
	/// int type1周りのクラス(どこに入れても同じだと思う)
	/// </summary>
	public nameShop.ShopCharTab charTab;

#region Ctrl

	/// <summary>
	/// Built in Awake. ctrlBuy drives both the shop buy phase and the casino exchange; the buy and
	/// sell controllers share incDecWindow, moneyWindow, backBtn and backCloseBtn.
	/// </summary>
	private CtrlTopMenu ctrlTopMenu;
	private CtrlBuy ctrlBuy;
	private CtrlSell ctrlSell;
	
#endregion
	
	/// <summary>
	/// 次の次のステータス
	/// </summary>
	private eShopUIStatus nextNextStatus;
	/// <summary>
	/// メッセージ表示用タイマー.
	/// </summary>
	private float mesCnt;
	
	/// <summary>
	/// 初期化.
	/// </summary>
	void Awake()
	{
		// Skips setup outside play mode, so the controllers and charTab exist only while the game
		// runs.
		if (Application.isPlaying == false) return;
		
		InitInstance(this);
		
		ctrlTopMenu = new CtrlTopMenu(topMenu, closeBtn);
		ctrlBuy = new CtrlBuy(buyWindow, incDecWindow, moneyWindow, charaSelectWindow, partyItemStatus, backBtn, closeBtn, backCloseBtn);
		ctrlSell = new CtrlSell(sellWindow, sellBagWindow, incDecWindow, moneyWindow, backBtn, backCloseBtn);
		charTab = new nameShop.ShopCharTab();
	}

	/// <summary>
	/// 始まり
	/// </summary>
	void Start()
	{
		// Every session begins at Init, which registers input handling and hides the field GUI
		// before any window loads.
		currentStatus = eShopUIStatus.Init;
		updateStatus = true;
		
		// NGUIレンダーテクスチャー化.
		Camera camera = App.cameraManager.GetActiveUnityCamera();
		// Paired with the Disable call in ShopUIStatusTerm.
		App.captureNGUI.Enable(camera, false);
		// 一回作って終わり
		TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
	}
	
	/// <summary>
	/// 毎フレーム呼ばれる
	/// </summary>
	protected override void UpdateStatus()
	{
		switch (currentStatus)
		{
		case eShopUIStatus.Init :
			ShopUIStatusInit();
			break;
		case eShopUIStatus.Load :
			ShopUIStatusLoad();
			break;
		case eShopUIStatus.Create :
			ShopUIStatusCreate();
			break;
		case eShopUIStatus.InitBegin :
			ShopUIStatusInitBegin();
			break;
		case eShopUIStatus.InitTopMenu :
			ShopUIStatusInitTopMenu();
			break;
		case eShopUIStatus.CommandTopMenu :
			ShopUIStatusCommandTopMenu();
			break;
		case eShopUIStatus.TermTopMenu :
			ShopUIStatusTermTopMenu();
			break;
		case eShopUIStatus.LoadBuy :
			ShopUIStatusLoadBuy();
			break;
		case eShopUIStatus.CreateBuy :
			ShopUIStatusCreateBuy();
			break;
		case eShopUIStatus.InitBuy :
			ShopUIStatusInitBuy();
			break;
		case eShopUIStatus.CommandBuy :
			ShopUIStatusCommandBuy();
			break;
		case eShopUIStatus.TermBuy :
			ShopUIStatusTermBuy();
			break;
		case eShopUIStatus.LoadSell :
			ShopUIStatusLoadSell();
			break;
		case eShopUIStatus.CreateSell :
			ShopUIStatusCreateSell();
			break;
		case eShopUIStatus.InitSell :
			ShopUIStatusInitSell();
			break;
		case eShopUIStatus.CommandSell :
			ShopUIStatusCommandSell();
			break;
		case eShopUIStatus.TermSell :
			ShopUIStatusTermSell();
			break;
		case eShopUIStatus.MsgElse :
			ShopUIStatusMsgElse();
			break;
		case eShopUIStatus.InitFin :
			ShopUIStatusInitFin();
			break;
		case eShopUIStatus.UpdateFin  :
			ShopUIStatusUpdateFin();
			break;
		case eShopUIStatus.TermFin :
			ShopUIStatusTermFin();
			break;
		case eShopUIStatus.Close :
			ShopUIStatusClose();
			break;
		case eShopUIStatus.Destroy :
			ShopUIStatusDestroy();
			break;
		case eShopUIStatus.Term :
			ShopUIStatusTerm();
			break;
			
		//--------------------------------
			
		case eShopUIStatus.InitCasinoBegin :
			ShopUIStatusInitCasinoBegin();
			break;
		case eShopUIStatus.UpdateCasinoBegin :
			ShopUIStatusUpdateCasinoBegin();
			break;
		case eShopUIStatus.TermCasinoBegin :
			ShopUIStatusTermCasinoBegin();
			break;
		case eShopUIStatus.LoadCasinoExchange :
			ShopUIStatusLoadCasinoExchange();
			break;
		case eShopUIStatus.CreateCasinoExchange :
			ShopUIStatusCreateCasinoExchange();
			break;
		case eShopUIStatus.InitCasinoExchange :
			ShopUIStatusInitCasinoExchange();
			break;
		case eShopUIStatus.CommandCasinoExchange :
			ShopUIStatusCommandCasinoExchange();
			break;
		case eShopUIStatus.TermCasinoExchange :
			ShopUIStatusTermCasinoExchange();
			break;
		}
		
		// Called once per frame after whichever handler ran.
		ChangeNextStatus();
	}
	
	private void ShopUIStatusInit()
	{
		// Pushes this object onto UICamera's interface stack; ShopUIStatusTerm pops it, so a
		// session must reach Term to keep the stack balanced.
		InitPhysicalButtonManager ();

		Begin();
		
		// Input stays locked through loading and creation and is released in InitBegin or
		// InitCasinoBegin.
		LockInputFieldFlow();
		
		// フィールドGUIマネージャ待避.
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		
		dq_main.GetMainDrawInfo().SetBit(256, true);

		SetNextStatus(eShopUIStatus.Load);
	}

	private void ShopUIStatusLoad()
	{
		topMenu.Load();
		titleWindow.Load();
		moneyWindow.Load();
		partyItemStatus.Load();
		charaSelectWindow.Load();

		closeBtn.Load();
		backBtn.Load();
		backCloseBtn.Load();
		incDecWindow.Load();
		buyWindow.Load();
		// Sell windows are loaded here only in shop mode; LoadSell loads them again on entry.
		if (ShopUtility.IsShopMode() == true)
		{
			sellWindow.Load();
			sellBagWindow.Load();
		}

		SetNextStatus(eShopUIStatus.Create);
	}

	private void ShopUIStatusCreate()
	{
		// Returns each frame until these six windows report loaded. The title, character select,
		// buy, sell and count windows are created later, in the buy, sell or exchange phases.
		if (topMenu.IsLoaded == false) return;
		if (moneyWindow.IsLoaded == false) return;
		if (partyItemStatus.IsLoaded == false) return;
		if (closeBtn.IsLoaded == false) return;
		if (backBtn.IsLoaded == false) return;
		if (backCloseBtn.IsLoaded == false) return;
		
		topMenu.CreateStart();
		moneyWindow.CreateStart();
		partyItemStatus.CreateStart();
		closeBtn.CreateStart();
		backBtn.CreateStart();
		backCloseBtn.CreateStart();
		
		// Each loop spins within this frame until its window reports created, so the next status
		// starts with all six windows ready.
		while(topMenu.IsCreateWindow == false) {}
		while(moneyWindow.IsCreateWindow == false) {}
		while(partyItemStatus.IsCreateWindow == false) {}
		while(closeBtn.IsCreateWindow == false) {}
		while(backBtn.IsCreateWindow == false) {}
		while(backCloseBtn.IsCreateWindow == false) {}
		
		// Shop mode goes to the shop intro and the casino shop command goes to the casino intro;
		// anything else asserts and closes.
		if (ShopUtility.IsShopMode() == true)
		{
			SetNextStatus(eShopUIStatus.InitBegin);
		}
		else if (dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_CASINO_SHOP)
		{
			SetNextStatus(eShopUIStatus.InitCasinoBegin);
		}
		else
		{
			Debug.AssertMsg(false, "dq_menu.menu_info.mode setting error!");
			// きっと来ないよ.
			SetNextStatus(eShopUIStatus.Close);
		}
	}

	private void ShopUIStatusInitBegin()
	{
		UIDebug.Log ("Type=" + dq_shop.shop_menu_info.pShop_list.Type);
		UIDebug.Log ("TalkType=" + dq_shop.shop_menu_info.pShop_list.TalkType);

		//--- 沼魚屋
		if (dq_shop.shop_menu_info.pShop_list.TalkType == 2 ||
		    dq_shop.shop_menu_info.pShop_list.TalkType == 3
		    )
		{
			// Talk types 2 and 3 use base 105, others 100, so a Type of 4 gives 109 or 104. The
			// result goes into tag slot 0 before the intro message opens.
			int shopTalkType = dq_shop.shop_menu_info.pShop_list.Type + 105;
			MessageWindowUtility.SetTagItem(0, shopTalkType);
		}
		//--- 通常
		else
		{
			int shopTalkType = dq_shop.shop_menu_info.pShop_list.Type + 100;
			MessageWindowUtility.SetTagItem(0, shopTalkType);
		}
		
		// Intro message id is the shop's mes_offset plus 10.
		MessageWindowUtility.Open(dq_shop.shop_menu_info.mes_offset + (int)SHOP_MES_OFFSET.INTRO, MessageWindow.Style.Message, MessageWindow.Position.Upper);

		
		UnlockInputFieldFlow();

		SetNextStatus(eShopUIStatus.InitTopMenu);
	}

	private void ShopUIStatusInitTopMenu()
	{
		charTab.Open();
		
		topMenu.Open();
		closeBtn.Open();
		moneyWindow.Open();
		// After a buy or sell phase the title window exists, so it is closed here; on the first
		// visit it has not been created.
		if (titleWindow.IsCreateWindow == true)
		{
			titleWindow.Close();
		}
		
		moneyWindow.SetAutoFlg(false);
		
		ctrlTopMenu.InitCommand();
		
		SetNextStatus(eShopUIStatus.CommandTopMenu);
	}

	private void ShopUIStatusCommandTopMenu()
	{
		// None keeps the top menu running; any other value is kept in nextNextStatus and applied
		// by TermTopMenu once the menu has closed.
		nextNextStatus = ctrlTopMenu.UpdateCommand();
		
		if (nextNextStatus != eShopUIStatus.None)
		{
			// Buy and sell load windows, so input is locked before leaving; other results leave
			// input as it is.
			if (nextNextStatus == eShopUIStatus.LoadBuy ||
				nextNextStatus == eShopUIStatus.LoadSell) LockInputFieldFlow();
		
			SetNextStatus(eShopUIStatus.TermTopMenu);
		}
	}

	private void ShopUIStatusTermTopMenu()
	{
		closeBtn.Close();
		topMenu.Close();
		// Closes the message that InitBegin or MsgElse opened before the menu.
		MessageWindowUtility.Close(false);
		
		ctrlTopMenu.TermCommand();

		SetNextStatus(nextNextStatus);
	}

	private void ShopUIStatusLoadBuy()
	{
		buyWindow.Load();
		charaSelectWindow.Load();
		titleWindow.Load();
		incDecWindow.Load();
		SetNextStatus(eShopUIStatus.CreateBuy);
	}

	private void ShopUIStatusCreateBuy()
	{
		if (buyWindow.IsLoaded == false) return;
		if (charaSelectWindow.IsLoaded == false) return;
		if (titleWindow.IsLoaded == false) return;
		if (incDecWindow.IsLoaded == false) return;

		// These windows may already exist from an earlier visit. SafeCreateStart starts creation
		// only for loaded windows not yet created, so repeat visits do not start it twice.
		SafeCreateStart(buyWindow);
		SafeCreateStart(charaSelectWindow);
		SafeCreateStart(titleWindow);
		SafeCreateStart(incDecWindow);
		
		SetNextStatus(eShopUIStatus.InitBuy);
	}

	private void ShopUIStatusInitBuy()
	{
		// Waits across frames for creation, unlike ShopUIStatusCreate, which spins within one
		// frame.
		if (buyWindow.IsCreateWindow == false) return;
		if (charaSelectWindow.IsCreateWindow == false) return;
		if (titleWindow.IsCreateWindow == false) return;
		if (incDecWindow.IsCreateWindow == false) return;
		
		// The buy controller is reset for the current shop id every time this phase starts.
		ctrlBuy.Init(dq_shop.shop_menu_info.id);

		// The buy phase hides the character tab, whereas the sell phase opens it.
		charTab.Close();
		titleWindow.Open(MessageManager.GetCommonMsgBody(63000, true));
		
		UnlockInputFieldFlow();
		
		SetNextStatus(eShopUIStatus.CommandBuy);
	}

	private void ShopUIStatusCommandBuy()
	{
		nextNextStatus = ctrlBuy.Update();
		
		if (nextNextStatus != eShopUIStatus.None)
		{
			SetNextStatus(eShopUIStatus.TermBuy);
		}
	}

	private void ShopUIStatusTermBuy()
	{
		// moneyWindow is left open; InitTopMenu opens it again on return.
		backCloseBtn.Close();
		partyItemStatus.Close();
		buyWindow.Close();
		titleWindow.Close();
		
		ctrlBuy.Term();
		
		SetNextStatus(nextNextStatus);
	}

	private void ShopUIStatusMsgElse()
	{
		int	message;
		
		// 共通化したので、メッセージはどっちのショップのか判別して再生する
		if( ShopUtility.IsShopMode() )
		{
			// Shop mode uses mes_offset plus 13; the casino uses the fixed id 13006.
			message = dq_shop.shop_menu_info.mes_offset + (int)SHOP_MES_OFFSET.HOKANI_GOYO;
		}
		else
		{
			// カジノは一種類しかないのでしめうち
			message = 13000 + (int)CASINO_MES_OFFSET.INTRO_EXCHANGE;
		}
		
		MessageWindowUtility.Open(message, MessageWindow.Style.Message, MessageWindow.Position.Upper);
		
		// Back to the top menu; the message stays up until TermTopMenu closes it.
		SetNextStatus(eShopUIStatus.InitTopMenu);
	}

	private void ShopUIStatusLoadSell()
	{
		sellWindow.Load();
		sellBagWindow.Load();
		charaSelectWindow.Load();
		titleWindow.Load();
		incDecWindow.Load();
		SetNextStatus(eShopUIStatus.CreateSell);
	}

	private void ShopUIStatusCreateSell()
	{
		if (sellWindow.IsLoaded == false) return;
		if (sellBagWindow.IsLoaded == false) return;
		if (charaSelectWindow.IsLoaded == false) return;
		if (titleWindow.IsLoaded == false) return;
		if (incDecWindow.IsLoaded == false) return;
		
		SafeCreateStart(sellWindow);
		SafeCreateStart(sellBagWindow);
		SafeCreateStart(charaSelectWindow);
		SafeCreateStart(titleWindow);
		SafeCreateStart(incDecWindow);

		SetNextStatus(eShopUIStatus.InitSell);
	}

	private void ShopUIStatusInitSell()
	{
		if (sellWindow.IsCreateWindow == false) return;
		if (sellBagWindow.IsCreateWindow == false) return;
		if (charaSelectWindow.IsCreateWindow == false) return;
		if (titleWindow.IsCreateWindow == false) return;
		if (incDecWindow.IsCreateWindow == false) return;
		
		// Unlike the buy controller, the sell controller is initialised without a shop id.
		ctrlSell.Init();

		charTab.Open();
		titleWindow.Open(MessageManager.GetCommonMsgBody(63001, true));
		
		UnlockInputFieldFlow();
		
		SetNextStatus(eShopUIStatus.CommandSell);
	}

	private void ShopUIStatusCommandSell()
	{
		nextNextStatus = ctrlSell.Update();
		
		if (nextNextStatus != eShopUIStatus.None)
		{
			SetNextStatus(eShopUIStatus.TermSell);
		}
	}

	private void ShopUIStatusTermSell()
	{
		// Mirrors TermBuy for the sell windows, again leaving moneyWindow open.
		backCloseBtn.Close();
		sellWindow.Close();
		sellBagWindow.Close();
		titleWindow.Close();
		
		ctrlSell.Term();

		SetNextStatus(nextNextStatus);
	}
	
	private void ShopUIStatusInitFin()
	{
		// Closes every window, sell windows included, whichever mode is active.
		closeBtn.Close();
		backBtn.Close();
		backCloseBtn.Close();
		topMenu.Close();
		titleWindow.Close();
		moneyWindow.Close();
		partyItemStatus.Close();
		charaSelectWindow.Close();
		buyWindow.Close();
		sellWindow.Close();
		sellBagWindow.Close();
		incDecWindow.Close();
		
		SetNextStatus(eShopUIStatus.UpdateFin);
	}

	private void ShopUIStatusUpdateFin()
	{
		int	message;
		
		// 共通化したので、メッセージはどっちのショップのか判別して再生する
		if( ShopUtility.IsShopMode() )
		{
			message = dq_shop.shop_menu_info.mes_offset + (int)SHOP_MES_OFFSET.QUIT;
		}
		else
		{
			// カジノは一種類しかないのでしめうち
			message = 13000 + (int)CASINO_MES_OFFSET.QUIT;
		}
		
		// MessageBox is polled each frame, and the state moves on only once it returns true. The
		// message is mes_offset plus 14 in shop mode, or 13091 in the casino.
		if (MessageWindowUtility.MessageBox(message,
		                                    false,
		                                    MessageWindow.Style.MessageClick,
		                                    MessageWindow.Style.None,
		                                    MessageWindow.Position.Upper,
		                                    false,
		                                    true,
		                                    true)) SetNextStatus(eShopUIStatus.TermFin);
	}

	private void ShopUIStatusTermFin()
	{
		SetNextStatus(eShopUIStatus.Close);
	}

	private void ShopUIStatusClose()
	{
		// Repeats InitFin's closes and also closes charTab.
		closeBtn.Close();
		backBtn.Close();
		backCloseBtn.Close();
		topMenu.Close();
		titleWindow.Close();
		moneyWindow.Close();
		partyItemStatus.Close();
		charaSelectWindow.Close();
		buyWindow.Close();
		sellWindow.Close();
		sellBagWindow.Close();
		incDecWindow.Close();
		charTab.Close();
		
		SetNextStatus(eShopUIStatus.Destroy);
	}

	private void ShopUIStatusDestroy()
	{
		// Returns each frame while any window is still moving, so nothing is destroyed
		// mid-transition.
		if (closeBtn.IsMove == true) return;
		if (backBtn.IsMove == true) return;
		if (backCloseBtn.IsMove == true) return;
		if (topMenu.IsMove == true) return;
		if (titleWindow.IsMove == true) return;
		if (moneyWindow.IsMove == true) return;
		if (partyItemStatus.IsMove == true) return;
		if (charaSelectWindow.IsMove == true) return;
		if (buyWindow.IsMove == true) return;
		if (sellWindow.IsMove == true) return;
		if (sellBagWindow.IsMove == true) return;
		if (incDecWindow.IsMove == true) return;
		
		closeBtn.Destroy();
		backBtn.Destroy();
		backCloseBtn.Destroy();
		topMenu.Destroy();
		titleWindow.Destroy();
		moneyWindow.Destroy();
		partyItemStatus.Destroy();
		charaSelectWindow.Destroy();
		buyWindow.Destroy();
		sellWindow.Destroy();
		sellBagWindow.Destroy();
		incDecWindow.Destroy();
		
		// Spins within this frame until each window no longer reports a created window.
		while(closeBtn.IsCreateWindow == true) {}
		while(backBtn.IsCreateWindow == true) {}
		while(backCloseBtn.IsCreateWindow == true) {}
		while(topMenu.IsCreateWindow == true) {}
		while(titleWindow.IsCreateWindow == true) {}
		while(moneyWindow.IsCreateWindow == true) {}
		while(partyItemStatus.IsCreateWindow == true) {}
		while(charaSelectWindow.IsCreateWindow == true) {}
		while(buyWindow.IsCreateWindow == true) {}
		while(sellWindow.IsCreateWindow == true) {}
		while(sellBagWindow.IsCreateWindow == true) {}
		while(incDecWindow.IsCreateWindow == true) {}
		
		SetNextStatus(eShopUIStatus.Term);
	}

	private void ShopUIStatusTerm()
	{
		// フィールドGUIマネージャ復元.
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		// After restoring everything hidden in ShopUIStatusInit, the Talk group alone is hidden
		// again.
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.Talk);

		NGUITools.Destroy(gameObject);
		// NGUIレンダーテクスチャー化.
		App.captureNGUI.Disable();
		TalkMsgManager.Exit();
		
		// Pairs with Begin in ShopUIStatusInit.
		End();

		TermPhysicalButtonManager ();
	}

	//============================================================
	// カジノ交換
	//============================================================

	private void ShopUIStatusInitCasinoBegin()
	{
		// The casino path releases the input lock here, which ShopUIStatusInit set and the shared
		// load phase kept.
		UnlockInputFieldFlow();
		SetNextStatus(eShopUIStatus.UpdateCasinoBegin);
	}

	private void ShopUIStatusUpdateCasinoBegin()
	{
		// カジノ交換の文言.
		int	message = 13000;
		
		// Shows the casino greeting (13000), polled each frame; once it returns true, input is
		// locked for the exchange load.
		if (MessageWindowUtility.MessageBox(message,
		                                    false,
		                                    MessageWindow.Style.MessageClick,
		                                    MessageWindow.Style.Message,
		                                    MessageWindow.Position.Upper,
		                                    true,
		                                    true,
		                                    false)) {
			LockInputFieldFlow();
			SetNextStatus(eShopUIStatus.TermCasinoBegin);
		}
	}

	private void ShopUIStatusTermCasinoBegin()
	{
		SetNextStatus(eShopUIStatus.LoadCasinoExchange);
	}

	private void ShopUIStatusLoadCasinoExchange()
	{
		// The exchange loads the same windows as the buy phase and drives them with ctrlBuy.
		buyWindow.Load();
		charaSelectWindow.Load();
		titleWindow.Load();
		incDecWindow.Load();
		SetNextStatus(eShopUIStatus.CreateCasinoExchange);
	}

	private void ShopUIStatusCreateCasinoExchange()
	{
		if (buyWindow.IsLoaded == false) return;
		if (charaSelectWindow.IsLoaded == false) return;
		if (titleWindow.IsLoaded == false) return;
		if (incDecWindow.IsLoaded == false) return;
		
		SafeCreateStart(buyWindow);
		SafeCreateStart(charaSelectWindow);
		SafeCreateStart(titleWindow);
		SafeCreateStart(incDecWindow);
		
		SetNextStatus(eShopUIStatus.InitCasinoExchange);
	}

	private void ShopUIStatusInitCasinoExchange()
	{
		if (buyWindow.IsCreateWindow == false) return;
		if (charaSelectWindow.IsCreateWindow == false) return;
		if (titleWindow.IsCreateWindow == false) return;
		if (incDecWindow.IsCreateWindow == false) return;
		
		ctrlBuy.Init(dq_shop.shop_menu_info.id);
		
		charTab.Close();
		// The casino path never passed through InitTopMenu, so the money window is opened here.
		moneyWindow.Open();
		titleWindow.Open(MessageManager.GetCommonMsgBody(60608, true));
		
		UnlockInputFieldFlow();
		
		SetNextStatus(eShopUIStatus.CommandCasinoExchange);
	}

	private void ShopUIStatusCommandCasinoExchange()
	{
		nextNextStatus = ctrlBuy.Update();
		
		if (nextNextStatus != eShopUIStatus.None)
		{
			SetNextStatus(eShopUIStatus.TermCasinoExchange);
		}
	}

	private void ShopUIStatusTermCasinoExchange()
	{
		// Mirrors TermBuy, including closing partyItemStatus.
		backCloseBtn.Close();
		partyItemStatus.Close();
		buyWindow.Close();
		titleWindow.Close();
		
		ctrlBuy.Term();
		
		SetNextStatus(nextNextStatus);
	}

	/// <summary>
	/// GUIWindowはすでにロードされているか？(ロード済みなら何もせずに返却・非ロードならばスタートさせて返却・生成待ちなので全体のタイミングには関与させないように)
	/// </summary>
	/// <returns><c>true</c>, if create start was safed, <c>false</c> otherwise.</returns>
	/// <param name="window">Window.</param>
	private bool SafeCreateStart( GUIDelayWindow window )
	{
		// Returns true only when this call started creation; a window not yet loaded, or already
		// created, is left alone and gives false. Callers ignore the result and wait on
		// IsCreateWindow instead.
		bool	ret = false;

		if ( window.IsLoaded == true) {
			if ( window.IsCreateWindow == false ) {
				window.CreateStart();
				ret = true;
			}
		}
		return ret;
	}

	// IPhysicalBackButtonから.
	public void OnClickPhysicalBackButton()
	{
		// Only logs; no state changes on the physical back button.
		UIDebug.Log("Press Physical BackButton.");
	}

	public bool CanOpenQuitDialog()
	{
		// Visible or moving close, back or back-close buttons block the quit dialog, and in the
		// buy, sell and exchange command states the controller decides.
		bool	ret = true;

		if ( closeBtn.IsOpen || closeBtn.IsMove ) return false;
		if ( backBtn.IsOpen  || backBtn.IsMove ) return false;
		if ( backCloseBtn.IsOpen  || backCloseBtn.IsMove ) return false;

		if( currentStatus == eShopUIStatus.CommandBuy && !ctrlBuy.CanOpenQuitDialog() ) {
			return false;
		}
		if( currentStatus == eShopUIStatus.CommandSell && !ctrlSell.CanOpenQuitDialog() ) {
			return false;
		}
		if( currentStatus == eShopUIStatus.CommandCasinoExchange && !ctrlBuy.CanOpenQuitDialog() ) {
			return false;
		}

		// Compares numeric enum values, so any status valued at or above UpdateFin refuses.
		if ( currentStatus >= eShopUIStatus.UpdateFin ) {
			return false;
		}

		return ret;
	}

	//PhysicalButtonManager.
	void InitPhysicalButtonManager () {
		UICamera.PushInterface(this);
	}
	void TermPhysicalButtonManager () {
		UICamera.PopInterface(this);
	}
}
