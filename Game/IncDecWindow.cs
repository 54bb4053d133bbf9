/*
 * Drives a quantity picker window: up and down arrow buttons change a count, and the window shows
 * the item's icon, name, count and total price. PostCreate runs once: it reads the prefab tags,
 * stores each arrow button's object, widgets and collider, and wires the tap, long-press and
 * decide callbacks from invokeInf. It then builds the IncDecDisplayValue and IncDecButton pair.
 * The button object keeps the counter and its limits, and on each change it calls back into this
 * window to dim or restore an arrow and to redraw the labels through DisplayIncDecWindow. SetParam
 * can later load a different item and range, but only after PostCreate has run.
 */
using UnityEngine;

public class IncDecWindow : GUIDelayWindow {

	/// <summary>
	/// Values repeat because each group indexes a different prefab list: the tween list, the invoke
	/// list, otherGameObjectList, and prefabChildList.
	/// </summary>
	private enum ListIndex {
		MoveTween			= 0,

		BackButtonInvoke	= 0,
		ForwardButtonInvoke = 1,
		DecideButtonInvoke	= 2,

		BtnBackObject		= 0,
		BtnForwardObject	= 1,

		LabelChild			= 0,
		IconChild			= 1,

	}

	private enum LabelChildIndex {
		NameLabel		= 0,
		NumberPointLabel= 1,
		GoldPointLabel	= 2,
	}

	private enum IconChildIndex {
		IconSpr			= 0,
	}

	/// <summary>
	/// Num (2) sizes arrowButtonInf, so Forward is slot 0 and Back is slot 1.
	/// </summary>
	private enum ArrowBtn {
		Forward			= 0,
		Back			= 1,
		Num,
	}

	/// <summary>
	/// This order matches how SetArrowButtonInvoke reads invokeInf: a tap entry then a long-press
	/// entry for Forward, the same pair for Back, and finally Decide at 4.
	/// </summary>
	private enum InvokeInfIndex {
		Forward			= 0,
		ForwardLong		= 1,
		Back			= 2,
		BackLong		= 3,
		Decide			= 4,
	}

	// 上下矢印ボタンのウィジェットをまとめた構造体
	private struct ArrowButtonInf{
		public GameObject button;
		public UIWidget[] widgets;
		public BoxCollider boxCollider;
	}

	// テキストを表示するラベル
	private PrefabChildTag textLabelTag;
	private PrefabChildTag iconTag;
	private ColorChanger colorChanger;
	private ArrowButtonInf[] arrowButtonInf;
	// 個数と商品料金を保持するクラス
	private IncDecDisplayValue incDecDisplayValue;
	private IncDecButton incDecButton;

	//------------------------------------------------->
	//
	protected override void PostCreate() {
		// 基本機能
		base.PostCreate();		
		
		// タグ取得
		textLabelTag		= windowPrefabTag.prefabChildList[(int)ListIndex.LabelChild];
		// The label tag holds the name, count and gold texts, and the icon tag holds the item
		// sprite; DisplayIncDecWindow indexes both.
		iconTag				= windowPrefabTag.prefabChildList[(int)ListIndex.IconChild];

		// カラーチェンジャー
		colorChanger			= new ColorChanger();

		// 上下ボタン設定
		arrowButtonInf		= new ArrowButtonInf[(int)ArrowBtn.Num];
		for(int i=0;i<arrowButtonInf.Length;i++){
			arrowButtonInf[i] = new ArrowButtonInf();
		}
		// Arrow objects, widgets and colliders must be filled before the callbacks are attached,
		// because SetArrowButtonInvoke reads arrowBtn[i].button.
		GetArrowButtonInf(ref arrowButtonInf);
		// 押したときのコールバック設定
		SetArrowButtonInvoke(ref arrowButtonInf, this.invokeInf, (int) ListIndex.BackButtonInvoke);
		SetDeicdeButtonInvoke(this.invokeInf[(int)InvokeInfIndex.Decide]);
		
		// 機能部分
		CreateWindowFunctionalPart();
	}

	//
	//------------------------------------------------->
	// 

	// 機能部分生成
	private void CreateWindowFunctionalPart(){
		//*****************************
		// IncDecDisplayValue

		incDecDisplayValue					= new IncDecDisplayValue();

		// 初期値(個数、料金、カウンタ初期値)
		// 現在の選択工程でアイテムが無い場合は強制的に終了するため
		// ここでは0が入るケースはない
		incDecDisplayValue.SetValueParam(8, 1, 567);
		// Every display update goes through DisplayIncDecWindow, so the label and icon tags above
		// must already be set.
		incDecDisplayValue.SetDisplayIncDecValueDelegate(DisplayIncDecWindow);
		incDecDisplayValue.Init();
		
		//*************************************
		// UpDownButton

		incDecButton = new IncDecButton();
		// The counter starts at 1 and is limited to 1 to 9; SetParam overwrites both later.
		incDecButton.ResetIncDecWindowCouner(1);
		incDecButton.SetMinMaxInsideCounter(1, 9);
		incDecButton.SetButtonForwardBackIndex(1, 0);
		// The index this delegate receives selects an entry of arrowButtonInf, so it has to be 0
		// or 1.
		incDecButton.SetChangeButtonStyleDelegate(ChangeUpDownButtonStyle);
		// Both handlers go on the same change list, so one count change restyles the arrows and
		// also refreshes the count and total on screen.
		incDecButton.AddChangeIncDecValueDelegate(incDecButton.ChangeIncDecButtonStyle);
		// ウインドウに表示している個数と合計金額を変更する
		incDecButton.AddChangeIncDecValueDelegate(incDecDisplayValue.ChangeIncDecDisplayValue);
		incDecButton.Init();
		incDecButton.Reset();
	}


	// ボタンの有効、無効切り替え
	private void ChangeUpDownButtonStyle(int index, bool sw){
		// true restores the widgets' saved colors and turns the collider back on; false darkens
		// them and disables the collider so taps no longer reach the button.
		if(sw){
			// 上下ボタン有効化
			this.colorChanger.Revert(this.arrowButtonInf[index].widgets);
			this.arrowButtonInf[index].boxCollider.enabled = true;
		}else{
			// 上下ボタン無効化
			this.colorChanger.ChangeBrightness(
				this.arrowButtonInf[index].widgets, 
				ColorChangerSettings.DEFAULT_DARKNESS_RATE
				, false
			);
			// 当たり判定をなくす
			this.arrowButtonInf[index].boxCollider.enabled = false;
		}
	}

	// ウィンドウ上の金額、個数表示
	private void DisplayIncDecWindow(IncDecDisplayValueParam param){

		// アイコン
		this.iconTag.spriteList[(int)IconChildIndex.IconSpr].spriteName = ItemUtility.GetIconNameByItemNo((short)param.id);

		// アイテム名称
		textLabelTag.textList[(int)LabelChildIndex.NameLabel].text = MsgUtility.GetNameStringForItem(param.id);
		
		// 個数文字列
		textLabelTag.textList[(int)LabelChildIndex.NumberPointLabel].text = param.count.ToString();
		
		// 料金計算文字列
		textLabelTag.textList[(int)LabelChildIndex.GoldPointLabel].text = param.totalValue.ToString();
		
	}	

	// 上下ボタン構造体へウィジェットを設定
	private void GetArrowButtonInf(ref ArrowButtonInf[] arrowBtn){
		//***************************
		// Forward

		arrowBtn[(int)ArrowBtn.Forward].button = this.windowPrefabTag.otherGameObjectList[(int)ListIndex.BtnForwardObject];
		// GetComponentsInChildren also returns widgets on the button object itself, so dimming
		// covers the button and all of its children.
		arrowBtn[(int)ArrowBtn.Forward].widgets = arrowBtn[(int)ArrowBtn.Forward].button.GetComponentsInChildren<UIWidget>();
		arrowBtn[(int)ArrowBtn.Forward].boxCollider = arrowBtn[(int)ArrowBtn.Forward].button.GetComponent<BoxCollider>();
		
		// Back
		arrowBtn[(int)ArrowBtn.Back].button = this.windowPrefabTag.otherGameObjectList[(int)ListIndex.BtnBackObject];
		arrowBtn[(int)ArrowBtn.Back].widgets = arrowBtn[(int)ArrowBtn.Back].button.GetComponentsInChildren<UIWidget>();
		arrowBtn[(int)ArrowBtn.Back].boxCollider = arrowBtn[(int)ArrowBtn.Back].button.GetComponent<BoxCollider>();
		
	}

	// ウィンドウタグボタンのコールバックの登録
	private void SetArrowButtonInvoke(ref ArrowButtonInf[] arrowBtn, ButtonInvokeInf[] invokeInf, int infIndex){

		// The offset advances by one after each component whether or not it exists. Each button
		// therefore always uses two invokeInf entries: with infIndex 0, Forward reads 0 and 1, and
		// Back reads 2 and 3.
		int infIndexOffset = 0;
		for(int i=0;i<(int)ArrowBtn.Num;i++){

			//
			// UIButtonInvoke
			//
			UIButtonInvoke button = arrowBtn[i].button.GetComponent<UIButtonInvoke>();
			if(button!= null){
				button.scriptWithMethodToInvoke = invokeInf[infIndexOffset+infIndex].target;
				button.methodToInvoke			= invokeInf[infIndexOffset+infIndex].invoke;
				button.delay					= invokeInf[infIndexOffset+infIndex].delaySecond;
			}
			infIndexOffset++;
			//
			// UIButtonLongPress
			//
			UIButtonLongPress buttonHold = arrowBtn[i].button.GetComponent<UIButtonLongPress>();
			if(buttonHold != null){
				buttonHold.scriptWithMethodToInvoke = invokeInf[infIndexOffset+infIndex].target;
				buttonHold.methodToInvoke			= invokeInf[infIndexOffset+infIndex].invoke;
				buttonHold.delay					= invokeInf[infIndexOffset+infIndex].delaySecond;			
			}
			infIndexOffset++;
		}
	}

	// ウィンドウタグボタンのコールバックの登録
	// 決定ボタン用
	private void SetDeicdeButtonInvoke(ButtonInvokeInf invokeInf){
		
		//
		// UIButtonInvoke
		//
		UIButtonInvoke button = this.windowPrefabTag.setInvokeList[(int)ListIndex.DecideButtonInvoke];
		if(button != null){
			button.scriptWithMethodToInvoke = invokeInf.target;
			button.methodToInvoke			= invokeInf.invoke;
			button.delay					= invokeInf.delaySecond;
		}
	}


	//
	//------------------------------------------------->
	// ボタン押し

	// 前へ
	private void PressForward(){
		incDecButton.PressIncrease();
	}
	// 戻る
	private void PressBack(){
		incDecButton.PressDecrease();
	}

	// 前へ 高速
	private void PressForwardLong(){
		incDecButton.PressIncreaseLong();
	}
	// 戻る
	private void PressBackLong(){
		incDecButton.PressDecreaseLong();
	}

	//------------------------------------------------->
	// 外から変更

	// 移動機能
	public override void MoveWindow(bool sw){}
	
	// パラメーターを外から入れる
	public void SetParam(int id, int valuePerOne, int startCount, int countMin, int countMax){
		// The argument order differs from SetParam's own: the display value takes id, start count
		// and then the per-unit price.
		incDecDisplayValue.SetValueParam(id, startCount, valuePerOne);
		incDecButton.ResetIncDecWindowCouner(startCount);
		incDecButton.SetMinMaxInsideCounter(countMin, countMax);
		// Reset comes last so it runs with the new start count and limits already in place.
		incDecButton.Reset();
	}
	
	protected override void SetInvoke(PrefabTag tag){}

}
