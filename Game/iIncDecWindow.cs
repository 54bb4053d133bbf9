/*
 * Shows a shop window for choosing a quantity of one item, with arrow buttons to step the count, a
 * price label and a decide button. The owner registers callbacks that approve a step up or down
 * and compute the price. Open fills in the name and icon and starts the count at 1. After each
 * change, SetArrowEnable asks those callbacks which arrows stay enabled, and UpdateInner redraws
 * the count and price while the window is open. The caller then reads IsPressDecideBtn and
 * SelectNum.
 */
using UnityEngine;
using nameShop;

public class iIncDecWindow : ShopDelayWindow {

	/// <summary>
	/// Default for max_num in Open. It is only passed to the increase callback; this window never
	/// compares curNum with it itself.
	/// </summary>
	private const int ITEM_BUY_MAX = 9;						//アイテム購入数量の初期上限

	private const int pcInconIndex = 1;	//Preﬁbのスプライト

	private int				selectItem;

	private nameShop.eIncDecMode	Mode;
	private int						curNum;
	private int						maxNum;

	private bool					pressDecideBtn;

	/// <summary>
	/// Return true when the count may move one step from num; max_num lets the owner cap increases.
	/// </summary>
	public delegate bool	CheckIncDelegate( int select_item,int num,int max_num );
	public delegate bool	CheckDecDelegate( int select_item,int num );
	public delegate int		GetMoneyDelegate( int select_item,int num );
	private CheckIncDelegate	checkIncDelegate;
	private CheckDecDelegate	checkDecDelegate;
	private GetMoneyDelegate	getMoneyDelegate;

	private enum eGameObject {
		BtnArrowBack = 0,
		BtnArrowForward,
	}
	private enum eTextList{
		Name = 0,
		NumberPoint,
		GoldPoint,
		Unit,
		GUnit,
	}
	private enum ePrefabChild {
		LabelSet = 0,
		Icon01,
	}

	//---------------------------------
	//メンバー関数
	//---------------------------------
	public iIncDecWindow(){
		checkIncDelegate = null;
		checkDecDelegate = null;
		getMoneyDelegate = null;
	}

	public void SetCheckIncDelegate( CheckIncDelegate dlgt ){
		checkIncDelegate = dlgt;
	}
	public void SetCheckDecDelegate( CheckDecDelegate dlgt ){
		checkDecDelegate = dlgt;
	}
	public void SetGetMoneyDelegate( GetMoneyDelegate dlgt ){
		getMoneyDelegate = dlgt;
	}

	//スクロール用の前後ボタンだけ連続押し対応
	protected override void	PostCreate()
	{
		// Both arrows get a 0.08 second interval and zero delay. The countUpInvoke strings must
		// match the long-press method names below, so keep them in step if those are renamed.
		UIButtonLongPress longpress = windowPrefabTag.setInvokeList[ (int)eGameObject.BtnArrowBack ].gameObject.GetComponent<UIButtonLongPress>();
		if( longpress != null ){
			longpress.intervalSec = 0.08f;
			longpress.countUpSec  = float.MaxValue;
			longpress.countUpMono = this;
			longpress.countUpInvoke = "LongPressCountUpArrowBackButton";
			longpress.countDelay = 0.0f;
		}
		longpress = windowPrefabTag.setInvokeList[ (int)eGameObject.BtnArrowForward ].gameObject.GetComponent<UIButtonLongPress>();
		if( longpress != null ){
			longpress.intervalSec = 0.08f;
			longpress.countUpSec  = float.MaxValue;
			longpress.countUpMono = this;
			longpress.countUpInvoke = "LongPressCountUpArrowForwardButton";
			longpress.countDelay = 0.0f;
		}
	}

	//数量の増減を行うウィンドウを開く
	public bool	Open( int item,int max_num = ITEM_BUY_MAX )
	{
		// State is set only when the base window opens, but pressDecideBtn is cleared either way,
		// so a decide press from an earlier opening is not read.
		bool ret = base.Open(0);

		if( ret ){
			selectItem = item;
			curNum = 1;
			maxNum = max_num;

			//アイテム情報を登録
			sItemInfo.GetInfo( item,false );

			//アイテム情報の表示
			SetLabelText( eTextList.Name,sItemInfo.itemName );
			SetItemIcon( item );

			// Runs after curNum is set to 1, so the arrows reflect the starting count.
			SetArrowEnable();
		}
		pressDecideBtn = false;

		return ret;
	}

	protected override void	UpdateInner()
	{
		if( IsCreateWindow && windowPrefabTag != null && IsOpen ){
			PrefabChildTag	tag;

			tag = windowPrefabTag.prefabChildList[0];

			SetTagValue( tag.textList[(int)eTextList.NumberPoint],0,curNum,true );

			SetLabelTextMoney();
		}
	}

	void	SetLabelText( eTextList tl,string str )
	{
		windowPrefabTag.prefabChildList[0].textList[(int)tl].text = str;
	}
	void	SetLabelTextMoney()
	{
		int calc;
		// Without a price callback the label shows 0.
		if( getMoneyDelegate != null ){
			calc = getMoneyDelegate( selectItem,curNum );
		}
		else{
			calc = 0;
		}

		PrefabChildTag	tag;

		tag = windowPrefabTag.prefabChildList[0];
		UILabel gunit = tag.textList[(int)eTextList.GoldPoint];
		// Gives 63052 in shop mode and 63552 otherwise.
		int index = 63000 + (ShopUtility.IsShopMode() ? 52 : 552) ;
		gunit.messageId = index;
		SetTagValue( tag.textList[(int)eTextList.GoldPoint],1,calc,true );
	}

	void	PressIncBtn()
	{
		// Steps without asking the callbacks, then re-evaluates both arrows for the new count.
		curNum++;
		SetArrowEnable();
	}
	void	PressDecBtn()
	{
		curNum--;
		SetArrowEnable();
	}
	void	LongPressCountUpArrowForwardButton()
	{
		// Starts false, so holding the arrow without an increase callback never changes the count.
		bool check = false;

		if( checkIncDelegate != null ){
			check = checkIncDelegate( selectItem,curNum,maxNum );
		}

		if( check ){
			curNum++;
		}
		SetArrowEnable();
	}
	void	LongPressCountUpArrowBackButton()
	{
		// Same as the forward handler: the count drops only when the decrease callback approves.
		bool check = false;

		if( checkDecDelegate != null ){
			check = checkDecDelegate( selectItem,curNum );
		}

		if( check ){
			curNum--;
		}
		SetArrowEnable();
	}

	void	SetArrowEnable()
	{
		bool check;

		// An arrow whose callback is unset keeps whatever enabled state it already had.
		if( checkIncDelegate != null ){
			check = checkIncDelegate( selectItem,curNum,maxNum );
			EnableObject( 
				GetOtherGameObject( (int)eGameObject.BtnArrowForward ),check,null );
		}
		if( checkDecDelegate != null ){
			check = checkDecDelegate( selectItem,curNum );
			EnableObject(
				GetOtherGameObject( (int)eGameObject.BtnArrowBack ),check,null );
		}
	}

	void	SetItemIcon( int item_id )
	{
		//アイテム情報を登録
		sItemInfo.GetInfo( item_id,false );

		//アイコンの情報に反映
		GetPrefabChild( (int)ePrefabChild.Icon01 ).spriteList[0].spriteName = sItemInfo.iconName;
	}

	void	PressDecideBtn()
	{
		pressDecideBtn = true;
	}

	/// <summary>
	/// Stays true from the decide press until the next Open.
	/// </summary>
	public bool	IsPressDecideBtn{
		get{
			return pressDecideBtn;
		}
	}

	public int	SelectNum{
		get{
			return curNum;
		}
	}
}
