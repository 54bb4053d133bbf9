/*
 * Implements a calculator window for buying casino coins at 20 gold each. Digit, Back and MAX
 * buttons build a purchase count, which SetDispCoinBuy clamps at zero, prices and writes to the
 * labels. After each change, GoldCheckUpdate enables Back and Clear only for a nonzero count,
 * enables Fix only when the party can afford it, and switches the digit buttons' sound once no
 * further digit fits. Clear and Fix only record a pressed-button state that callers poll through
 * PressBtn; Open, Close and every GoldCheckUpdate reset that state to None.
 */
using UnityEngine;

//======================================
// カジノコイン計算機ウインドウクラス.
//======================================
public class iCoinColculatorWindow : ShopDelayWindow
{
	//=============================
	// static const member.
	//=============================
	private const int CASINO_COIN_MAX = 99999999;		// カジノコイン最大値.
	//  enum eChild.
	enum eChild {
		/// <summary>
		/// Values index windowPrefabTag.prefabChildList, so their order must match the prefab's
		/// child order.
		/// </summary>
		CoinNow = 0,	// 所持コイン枚数.
		PayMoney,		// 支払えるお金.
		CoinBuy,		// 購入するコイン数.
	};
	//  enum eChildClearMaxText.
	enum eChildClearMaxText {
		Clear = 0,		// 入力数リセット.
		Max,			// 支払数限界値.
	};
	//  enum eChildGoldText.
	enum eChildGoldText {
		GoldPoint = 0,	// 現在支払う金額.
		Label1,
		Label2,
	}
	//  enum eInvoke.
	enum eInvoke {
		/// <summary>
		/// Values index windowPrefabTag.setInvokeList, so their order must match the prefab's
		/// button list; btn_0 to btn_9 fall on 2 to 11, which the sound loop in GoldCheckUpdate
		/// relies on.
		/// </summary>
		BackBtn = 0,
		ClearBtn,

		// 数字ボタン.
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
		
		MaxBtn,
		FixBtn,
	};
	//  enum eText.
	enum eText {
		FixBtn = 0,
	}

	//========================
	// private 変数.
	//========================
	private eCoinColculatorPressBtn pressBtn;	// 現在押されているボタン.
	/// <summary>
	/// Party gold, read only in Awake; it caps Fix and MAX but is not refreshed while the window
	/// lives.
	/// </summary>
	private int			mCarryMoney;
	private int			mDispCoinNow;		// 表示上のコインの総数.
	private int			mDispCoinBuy;		// 表示上の購入したいコイン数.
	private int			mDispPayMoney;		// 表示上の支払金額.
	
	//===============================
	// public メソッド.
	//===============================

	// 初期化.
	protected override void Awake()
	{
		// カジノコインの現在の所持数.
		mDispCoinNow = dq_main.SaveData.CasinoData.Coin;

		// 所持金.
		mCarryMoney = user_param.GetPartyMoney();

		base.Awake();
	}

	protected override void PostCreate()
	{
		// Handlers are named by string, so these names must stay in step with the Press*Btn
		// methods below.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_0] , this , "Press0Btn", 0f);	// 数字0.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_1] , this , "Press1Btn", 0f);	// 数字1.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_2] , this , "Press2Btn", 0f);	// 数字2.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_3] , this , "Press3Btn", 0f);	// 数字3.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_4] , this , "Press4Btn", 0f);	// 数字4.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_5] , this , "Press5Btn", 0f);	// 数字5.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_6] , this , "Press6Btn", 0f);	// 数字6.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_7] , this , "Press7Btn", 0f);	// 数字7.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_8] , this , "Press8Btn", 0f);	// 数字8.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.btn_9] , this , "Press9Btn", 0f);	// 数字9.

		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.BackBtn] , this , "PressBackBtn" , 0f);	// ボタンBack.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.ClearBtn] , this , "PressClearBtn" , 0f);	// ボタンClear.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.MaxBtn] , this , "PressMaxBtn" , 0f);	// ボタンMAX.
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.setInvokeList[(int)eInvoke.FixBtn] , this , "PressFixBtn" , 0f);	// ボタンFIX.
	}
	

	//----------------------------------------------
	// データのセット実行前にもう一度追加で処理.
	//----------------------------------------------
	protected override void BeforeSetLabelTextAuto()
	{
		SetTagValue(GetPrefabChildTextLabel((int)eChild.CoinNow, 0), (int)eChild.CoinNow, mDispCoinNow, false);
	}


	public override void Init()
	{
		// Sets button states and sounds for the current count, which is zero unless SetDispCoinBuy
		// ran earlier, and also resets pressBtn to None.
		GoldCheckUpdate();			// ゴールドチェック.
	}


	public bool Open()
	{
		pressBtn = eCoinColculatorPressBtn.None;

		return base.Open(0) ? true : false;
	}

	public bool Close()
	{
		pressBtn = eCoinColculatorPressBtn.None;

		return base.Close(0);
	}
	
	
	//--------------------------
	// ボタン押下処理.
	//--------------------------
	public void Press0Btn() { SetNumDispCoinBuy(0); }	// 数字0.
	public void Press1Btn() { SetNumDispCoinBuy(1); }	// 数字1.
	public void Press2Btn() { SetNumDispCoinBuy(2); }	// 数字2.
	public void Press3Btn() { SetNumDispCoinBuy(3); }	// 数字3.
	public void Press4Btn() { SetNumDispCoinBuy(4); }	// 数字4.
	public void Press5Btn() { SetNumDispCoinBuy(5); }	// 数字5.
	public void Press6Btn() { SetNumDispCoinBuy(6); }	// 数字6.
	public void Press7Btn() { SetNumDispCoinBuy(7); }	// 数字7.
	public void Press8Btn() { SetNumDispCoinBuy(8); }	// 数字8.
	public void Press9Btn() { SetNumDispCoinBuy(9); }	// 数字9.

	/// <summary>
	/// Integer division drops the last digit, e.g. 123 becomes 12; at 0 it stays 0.
	/// </summary>
	public void PressBackBtn() { SetDispCoinBuy(mDispCoinBuy / 10); }			// 戻る.
	/// <summary>
	/// Only records the press; the caller must read PressBtn before the count next changes, because
	/// GoldCheckUpdate resets it to None.
	/// </summary>
	public void PressClearBtn() { pressBtn = eCoinColculatorPressBtn.Clear; }	// クリア.
	/// <summary>
	/// Largest affordable count at 20 gold per coin, e.g. 1005 gold gives 50 coins costing 1000; it
	/// is not capped by CASINO_COIN_MAX or by coins already held, which IsFixOn and IsOverCoin
	/// check.
	/// </summary>
	public void PressMaxBtn() { SetDispCoinBuy(mCarryMoney / 20); }	// MAXボタン.
	public void PressFixBtn() { pressBtn = eCoinColculatorPressBtn.Fix; }		// OK.

	//------------------------
	// ボタンプロパティ.
	//------------------------
	// 現在押されているボタン情報プロパティ.
	public eCoinColculatorPressBtn PressBtn { get { return pressBtn; } }
	
	
	//-----------------------------
	// 表示上の購入コイン数を返す.
	//-----------------------------
	public int GetDispCoinBuy()
	{
		return mDispCoinBuy;
	}

	//----------------------------
	// 表示上の支払金額を返す.
	//----------------------------
	public int GetDispPayMoney()
	{
		return mDispPayMoney;
	}


	//====================================
	// 表示上の購入したいコインの数をセット.
	//====================================
	public void SetDispCoinBuy(int value)
	{
		mDispCoinBuy = value;
		if( mDispCoinBuy < 0 ){ mDispCoinBuy = 0; }

		// The price is fixed at 20 gold per coin; the largest count digits can reach, 99999999,
		// gives 1999999980, still within int range.
		mDispPayMoney = mDispCoinBuy * 20;

		SetTagValue( GetPrefabChildTextLabel((int)eChild.PayMoney , 0) , (int)eChild.PayMoney , mDispPayMoney , true );	// 表示上の支払い金額.				
		SetTagValue( GetPrefabChildTextLabel((int)eChild.CoinBuy , 0) , (int)eChild.CoinBuy , mDispCoinBuy , true );	// 表示上の購入したいコイン数.

		// ゴールドチェック.
		GoldCheckUpdate();
	}

	//--------------------
	// 数を入力.
	//--------------------
	public void SetNumDispCoinBuy(int num)
	{
		// A digit is appended only up to seven digits, so the result has at most eight: 9999999
		// followed by 9 gives 99999999, equal to CASINO_COIN_MAX. At larger counts the press
		// changes nothing.
		if (mDispCoinBuy <= 9999999)
		{
			SetDispCoinBuy(mDispCoinBuy * 10 + num);
		}
	}

	//--------------------
	// オーバーしているか.
	//--------------------
	public bool IsOverCoin()
	{
		bool bOver = false;

		// Checks the total after purchase, not the purchase alone; e.g. holding 99999990 and
		// buying 10 exceeds the limit. Fix is not blocked on this here, so the caller must check
		// it.
		if (mDispCoinBuy + mDispCoinNow > CASINO_COIN_MAX)
		{
			bOver = true;
		}

		return bOver;
	}

	//=================================
	// プレハブ内の子供のテキストを取得.
	//=================================
	private UILabel GetPrefabChildTextLabel(int child_lno , int text_lno)
	{
		// Indexes by eChild and text slot; an index outside the prefab lists throws.
		return windowPrefabTag.prefabChildList[child_lno].textList[text_lno];
	}
	

	//----------------------
	// ゴールドチェック処理.
	//----------------------
	private void GoldCheckUpdate()
	{
		// 押は大丈夫？.
		bool bIsMinusOn = IsMinusOn();

		// fixは大丈夫？.
		bool bIsFixOn = IsFixOn();

		// Back and Clear share one condition, so both are enabled or disabled together.
		EnableObject(GetInvoke((int)eInvoke.ClearBtn).gameObject, bIsMinusOn, null);
		EnableObject(GetInvoke((int)eInvoke.BackBtn).gameObject, bIsMinusOn, null);
		EnableObject(GetInvoke((int)eInvoke.FixBtn).gameObject, bIsFixOn, null);

		// 次の数字を打ちこめない場合は、数字ボタン効果音を決定間効果音に変更.
		// Same sounds as the bank calculator: SY_OK (41) while digits can go in, SY_NG (43) once full.
		SystemSeCall.SystemSeId nSeId = (IsNumOn())? SystemSeCall.SystemSeId.SY_OK:SystemSeCall.SystemSeId.SY_NG;
		UIButtonSound buttonSound;
		// Each digit button must carry a UIButtonSound, or GetComponent returns null and the
		// assignment fails.
		for (int i = 2; i <= 11; i++){
			buttonSound = windowPrefabTag.setInvokeList[i].gameObject.GetComponent<UIButtonSound>();
			buttonSound.seId = nSeId;
		}


		// クリアボタン押下情報をクリアする.
		pressBtn = eCoinColculatorPressBtn.None;		// クリア.
	}
	

	//-------------------
	// 押しはおっけー？.
	//-------------------
	private bool IsMinusOn()
	{
		// 購入数を減らせる状態か調べる.
		bool bOk = (mDispCoinBuy > 0);

		return bOk;
	}

	//------------------------------------
	// OKボタン解除は大丈夫か.
	//------------------------------------
	private bool IsFixOn()
	{
		// Fix is allowed when the count costs no more than party money, e.g. 1000 gold allows 50
		// coins but not 51 (1020); with nonnegative money a count of zero also passes.
		bool bOk = (mDispCoinBuy <= CASINO_COIN_MAX && !(mDispCoinBuy*20 > mCarryMoney));
		return bOk;
	}


	//------------------------------------
	// 数字入力可能判定.
	//------------------------------------
	public bool IsNumOn()
	{
		// Uses the same threshold as SetNumDispCoinBuy, so the sound switches exactly when a digit
		// press would stop changing the count.
		if (mDispCoinBuy <= 9999999)
		{
			return true;
		}
		return false;
	}
}
