/*
 * Drives the field screen's button panel: a 16-bit mask, one bit per BtnIndex, decides which of
 * the prefab's button objects are active, and the SetDisp methods edit that mask and then reapply
 * it to the objects through SetDispObjs. PostCreate records each button's initial collider state,
 * binds the prefab's click invokers to the private Press methods by name, and resets the panel to
 * a blank layout. SetButtonPanelType then loads a preset mask for each controller type, and
 * presses are forwarded to delegates that callers assign. Other methods handle the tweened show
 * and hide of the command buttons, the landing button's enabled look, the mini map, left-right
 * mirroring and the one-person view long press.
 */
using UnityEngine;
using System.Collections.ObjectModel;
using System.Collections;
using System.Collections.Generic;

public class ButtonPanelWindow : GUIDelayWindow
{

	public ButtonPanelWindow()
	{
	}

	// インデックス
	public enum BtnIndex
	{
		/// <summary>
		/// Each value is both a bit position in dispObjPatturn and an index into
		/// windowPrefabTag.otherGameObjectList, buttons and colliderEnableBits, so reordering
		/// members changes which object each bit switches.
		/// </summary>
		Menu        = 0,
		Map         = 1,
		Mirror      = 2,
		ShinchoShadow = 3,
		Landing     = 4,
		BgMain      = 5,
		Shincho     = 6,
		KillerPanther = 7,
		Eye         = 8,
		Help        = 9,
		CanNotLanding = 10,
		Full = 11,
		Loula = 12,
		DirectMap = 13,
		FlickTab = 14,
		OnePersonViewPoint = 15,
		/// <summary>
		/// Num sizes the arrays and bounds every loop over the buttons; the highest bit it allows
		/// is 15, well inside an int mask.
		/// </summary>
		Num 		= 16,
	}
	
	// ボタンオブジェクトのリスト
	private enum ListIndex
	{
		// tween
		btn3GrammaticalPersonTween		= 0,
		/// <summary>
		/// The members fall into groups, and each group indexes a different list on
		/// windowPrefabTag, which is why values repeat: tween into tweenList, position into
		/// positionList, onClick into setInvokeList, other into otherGameObjectList and child into
		/// prefabChildList. StartDisplayTransition uses tween indices 1 and 4 as bare numbers,
		/// which are btnCommandTween and btnMainTween here.
		/// </summary>
		btnCommandTween 	= 1,
		btnMapTween			= 2,
		btnMirrorTween 		= 3,
		btnMainTween 		= 4,
		btnLandingTween 	= 5,
		btnCanNotLandingTween = 6,
		
		// position
		mainPos01		= 0,
		mainPos02		= 1,
		
		// onClick
		invokeCommand	= 0,
		invokeNone		= 1,
		invokeMirror	= 2,
		invokeShinchoShadow= 3,
		invokeLanding 	= 4,
		invokeShincho 	= 5,
		invokeKP 		= 6,
		invokeEye 		= 7,
		invokeQuestion 	= 8,
		invokeCanNotLanding	= 9,
		invokeFull 			= 10,
		invokeLoula = 11,
		invokeMap		= 12,
		invokeDirectMap = 13,
		invokeCloseDirectMap = 14,
		invokeFlickTab = 15,

		// other
		btnCommandObj  	= 0,
		btnMapObj 		= 1,
		btnMirrorObj  	= 2,
		btnShinchoShadowObj = 3,
		btnLandingObj 	= 4,
		btnBgMainObj  	= 5,
		btnShinchoObj 	= 6,
		btnKPObj 		= 7,
		btnEyeObj 		= 8,
		btnQuestionObj 	= 9,
		btnCanNotLandingObj		= 10,
		btnFullObj		= 11,
		btnLoulaObj     = 12,
		btnDirectMapObj = 13,
		objFlickTab    = 14,
		btnOnePersonViewPointObj = 15,

		ObjNum  		= 16,
		
		// Child
		childFlickTab	= 0,
		childDirectMap  = 1,
	}

	// DirectMap ListIndex
	private enum DirectMapListIndex
	{
		// tween
		Tween_Root		= 0,
		/// <summary>
		/// Indices into lists on the direct map's PrefabChildTag: the tween group into its
		/// tweenList, the special-play group into tweenSpecialPlayList, and Child_big_wmap into its
		/// own prefabChildList.
		/// </summary>
		Tween_NoMap		= 1,
		Tween_IconGlass	= 2,
		Tween_MiniMap   = 3,
		Tween_PositionFast = 4,
		
		// tween specialPlay
		TweenSP_BtnDirectMap	= 0,
		TweenSP_BtnLanding      = 1,

		// Child
		Child_big_wmap	= 0,
	}

	// define
	private const int DispSetTypeLoula = 0x0007;
	/// <summary>
	/// Each of these is a mask over FieldControllerType values, and the matching IsEnableDisp check
	/// passes only when bit (int)setType is set. For example, a setType whose integer is 4 gives 1
	/// &lt;&lt; 4 = 16, and 16 &amp; 0x0007 is 0, so the Loula check fails at once.
	/// </summary>
	private const int DispSetTypeShincho = 0x0003;
	private const int DispSetTypeKillerPanther = 0x0001;
	/// <summary>
	/// Preset masks that SetButtonPanelType reads with (int)bpType as the index, so each controller
	/// type that reaches that lookup needs an entry at its integer position.
	/// </summary>
	private ReadOnlyCollection<int> DISP_OBJ_PATTURN = System.Array.AsReadOnly(new int[] {
		0xe127, // 57639
		0xe137, // 57655
		0xe037,  // 57399
		0xa21e,
		0x8104,
	});
	
	private bool _inputLock      = false;

	// その他
	private int				dispObjPatturn;
	/// <summary>
	/// The enabled state of each button's collider as found in PostCreate. InputLock restores these
	/// values on unlock, so a collider state set later by other code is replaced by the initial one
	/// after a lock and unlock.
	/// </summary>
	private BitArray		colliderEnableBits = new BitArray((int)BtnIndex.Num);
	/// <summary>
	/// Starts as None, so the first SetButtonPanelType call with any other type runs its body.
	/// </summary>
	private FieldControllerType setType = FieldControllerType.None;
	/// <summary>
	/// Static, so the landing button's enabled state is shared by every instance and carries over
	/// when the window is created again; SetButtonPanelType and SetDispLandingButton reapply it to
	/// the new button.
	/// </summary>
	private static bool landingEnable = false;
	
	// カラーチェンジャー
	private ColorChanger	colorChanger = new ColorChanger();
	/// <summary>
	/// PostCreate fills a slot only when the button object has a BoxCollider in its children; the
	/// other slots stay null.
	/// </summary>
	private ButtonUtility[] buttons      = new ButtonUtility[(int)BtnIndex.Num];
	private MiniMap miniMap = new MiniMap();
	private GameObject mapBtnObj = null;
	private GameObject directMapObj = null;
	private GameObject helpBtnObj = null;
	/// <summary>
	/// Set once RePositioningOnePersonButton has adjusted the long-press area, after which its
	/// per-frame call returns at once.
	/// </summary>
	private bool _isOnePersonButtonPositioningEnd = false;

	public delegate void PressBtnDelegate();

	/// <summary>
	/// Callers assign these handlers, and where the getter is private only this class can read them
	/// back. Each Press method that forwards to one checks it for null first, so an unset handler
	/// makes its button do nothing.
	/// </summary>
	public PressBtnDelegate PressMenuDelegate
	{
		private get; set;
	}

	public PressBtnDelegate PressDirectMapDelegate
	{
		private get; set;
	}

	public PressBtnDelegate PressMirrorDelegate 
	{
		private get; set;
	}

	public PressBtnDelegate PressLandingDelegate 
	{
		get; set;
	}

	public PressBtnDelegate PressShinchoDelegate 
	{
		get; set;
	}
	
	public PressBtnDelegate PressKillerPantherDelegate 
	{
		get; set;
	}	

	public PressBtnDelegate PressEyeDelegate 
	{
		get; set;
	}
	
	public PressBtnDelegate PressHelpDelegate
	{
		private get; set;
	}
	
	public PressBtnDelegate PressShinchoShadowDelegate
	{
		private get; set;
	}
	
	public PressBtnDelegate PressFullDelegate
	{
		private get; set;
	}
	
	public PressBtnDelegate PressLoulaDelegate
	{
		get;set;
	}

	public PressBtnDelegate PressOnePersonDelegate
	{
		private get; set;
	}
	
	public bool InputLock
	{
		get
		{
			return this._inputLock;
		}
		set
		{
			// Only a real change is applied, so setting the same value twice neither disables nor
			// restores the colliders again.
			if (this._inputLock != value) {
				for (int i = 0; i < (int)BtnIndex.Num; i++) {
					GameObject obj = windowPrefabTag.otherGameObjectList[i];
					if (obj == null) {
						continue;
					}
					BoxCollider col = obj.GetComponentInChildren<BoxCollider>();
					if (col == null) {
						continue;
					}
					// Locking turns every found collider off. Unlocking restores each one from
					// colliderEnableBits rather than forcing it on, so a button whose collider
					// started disabled stays disabled.
					if (value) {
						col.enabled = false;
					} else {
						col.enabled = this.colliderEnableBits[i];
					}
				}
				_inputLock = value;
			}
		}
	}

	/// <summary>
	/// True once PostCreate has run; StartDisplayTransition sets it as soon as a transition is
	/// requested, not when the tween ends.
	/// </summary>
	public bool WithBgBtnEnabled
	{
		get; private set;
	}

	protected override void OnDestroyInner()
	{
		// The mini map is destroyed and cleared before the base teardown; UpdateInner checks it
		// for null, so its per-frame update stops after this.
		if (this.miniMap != null) {
			this.miniMap.Destroy();
			this.miniMap = null;
		}
		base.OnDestroyInner();
	}

	protected override void PostCreate()
	{
		// Records each button's initial collider state and wraps the object in a ButtonUtility; an
		// object without a collider gets neither, so its bit stays false and its buttons slot
		// stays null.
		for (int i = 0; i < (int)BtnIndex.Num; i++) {
			GameObject obj = windowPrefabTag.otherGameObjectList[i];
			if (obj == null) {
				continue;
			}
			BoxCollider col = obj.GetComponentInChildren<BoxCollider>();
			if (col == null) {
				continue;
			}
			this.colliderEnableBits[i] = col.enabled;
			this.buttons[i] = new ButtonUtility(obj);
		}
	
		WithBgBtnEnabled = true;
		
		// 各ボタンの OnClick にデリゲート的な何かをセット		
		UIButtonInvoke.SetInvokeParameter(
		 	windowPrefabTag.setInvokeList[(int)ListIndex.invokeCommand]
			, this, "PressMenu", 0.0f);
		// The handlers are bound by method name as strings, so renaming any private Press method
		// means changing the matching string here as well.
		UIButtonInvoke.SetInvokeParameter(
			windowPrefabTag.setInvokeList[(int)ListIndex.invokeMirror]
			, this, "PressMirror", 0.0f);
		UIButtonInvoke.SetInvokeParameter(
			windowPrefabTag.setInvokeList[(int)ListIndex.invokeShinchoShadow]
			, this, "PressShinchoShadow", 0.0f);
		UIButtonInvoke.SetInvokeParameter(
			windowPrefabTag.setInvokeList[(int)ListIndex.invokeLanding]
			, this, "PressLanding", 0.0f);
		UIButtonInvoke.SetInvokeParameter(
			windowPrefabTag.setInvokeList[(int)ListIndex.invokeShincho]
			, this, "PressShincho", 0.0f);
		UIButtonInvoke.SetInvokeParameter(
			windowPrefabTag.setInvokeList[(int)ListIndex.invokeKP]
			, this, "PressKillerPanther", 0.0f);
		UIButtonInvoke.SetInvokeParameter(
			windowPrefabTag.setInvokeList[(int)ListIndex.invokeEye]
			, this, "PressEye", 0.0f);
		UIButtonInvoke.SetInvokeParameter(
			windowPrefabTag.setInvokeList[(int)ListIndex.invokeQuestion]
			, this, "PressHelp", 0.0f);
		UIButtonInvoke.SetInvokeParameter(
			windowPrefabTag.setInvokeList[(int)ListIndex.invokeCanNotLanding]
			, this, string.Empty, 0.0f);
		UIButtonInvoke.SetInvokeParameter(
			windowPrefabTag.setInvokeList[(int)ListIndex.invokeFull]
			, this, "PressFull", 0.0f);
		UIButtonInvoke.SetInvokeParameter(
			windowPrefabTag.setInvokeList[(int)ListIndex.invokeLoula]
			, this, "PressLoula", 0.0f);
		UIButtonInvoke.SetInvokeParameter(
			windowPrefabTag.setInvokeList[(int)ListIndex.invokeMap]
			, this, "PressMap", 0.0f);
		UIButtonInvoke.SetInvokeParameter(
			windowPrefabTag.setInvokeList[(int)ListIndex.invokeDirectMap]
			, this, "PressDirectMap", 0.0f);
		UIButtonInvoke.SetInvokeParameter(
			windowPrefabTag.setInvokeList[(int)ListIndex.invokeCloseDirectMap]
			, this, "PressCloseDirectMap", 0.0f);
		
		// Binds the one-person view long press once; its touch area is sized later, on the first
		// frame where RePositioningOnePersonButton finds it started.
		PrepareOnePersonButton();
		
		// とりあえずブランクにする
		SetButtonPanelType(FieldControllerType.Default);
		// SetButtonPanelType ignores a type equal to setType, which starts as None, so going
		// through Default first is what lets this None call run: the mask becomes 0, SetDispObjs
		// hides every button and setType ends as None.
		SetButtonPanelType(FieldControllerType.None);

		// Cached for Mirror, which skips these three when mirroring the window's children.
		mapBtnObj = windowPrefabTag.otherGameObjectList[(int)BtnIndex.Map];
		directMapObj = windowPrefabTag.prefabChildList[(int)ListIndex.childDirectMap].gameObject;
		helpBtnObj = windowPrefabTag.otherGameObjectList[(int)BtnIndex.Help];
		
		// With the mini map flagged open it is reopened without taking the press lock. Otherwise
		// PressCloseDirectMap takes its closed branch and snaps the direct map to its closed state
		// with no animation.
		if(guidmap.isMiniMapOpen){
			OpenMiniMap();
		}else{
			PressCloseDirectMap();
		}
		
	}
	
	protected override void UpdateInner ()
	{
		// minimap
		if (this.miniMap != null
				&& windowPrefabTag != null
				&& windowPrefabTag.otherGameObjectList[(int)ListIndex.btnDirectMapObj].activeSelf
				&& dq_main.GetMainDrawInfo().CheckBit(4) == false) 
		{
			// && binds tighter than ||, so this reads as ship mode, or TAKA mode, or a live
			// UnityMain whose map manager is active. The outer check has already required the
			// direct map button to be active and draw-info bit 4 to be clear.
			if(dq_main.GetMainCtrlMode() == CM.CM_SHIP || dq_main.GetMainCtrlMode() == CM.CM_TAKA || UnityMain.instance != null && UnityMain.instance.mapManager.IsActive()){
				this.miniMap.Update();
			}
		}

		// Runs every frame but does its work only once.
		RePositioningOnePersonButton();
	}
	
	/// <summary>
	/// 左右のボタン配置を変更する
	/// </summary>
	/// <param name="bpType">
	/// ボタンタイプ
	/// </param>
	public void SetButtonPanelType(FieldControllerType bpType)
	{
		// A repeated call with the current type is ignored, and so are the reposition and the
		// tweens it would start.
		if (bpType != this.setType) {
			
			switch (bpType) {
			case FieldControllerType.None:
				// None clears every bit, so SetDispObjs hides all buttons.
				this.dispObjPatturn = 0;
				break;

			case FieldControllerType.Default:
				this.dispObjPatturn = DISP_OBJ_PATTURN[(int)bpType];
				// positionList is indexed here by BtnIndex.Menu, whose value 0 equals
				// ListIndex.mainPos01; GodBird below uses mainPos02 instead.
				SetPrefabTagLocalPositon(windowPrefabTag.otherGameObjectList[(int)ListIndex.btnBgMainObj], (int)BtnIndex.Menu);
				break;

			case FieldControllerType.KillerPanther:
				this.dispObjPatturn = DISP_OBJ_PATTURN[(int)bpType];
				SetPrefabTagLocalPositon(windowPrefabTag.otherGameObjectList[(int)ListIndex.btnBgMainObj], (int)BtnIndex.Menu);

				break;

			case FieldControllerType.Ship:
				this.dispObjPatturn = DISP_OBJ_PATTURN[(int)bpType];
				SetPrefabTagLocalPositon(windowPrefabTag.otherGameObjectList[(int)ListIndex.btnBgMainObj], (int)BtnIndex.Menu);

				break;

			case FieldControllerType.GodBird:
				this.dispObjPatturn = DISP_OBJ_PATTURN[(int)bpType];
				SetPrefabTagLocalPositon(
					windowPrefabTag.otherGameObjectList[(int)ListIndex.btnBgMainObj],
					(int)ListIndex.mainPos02);
				
				break;

			case FieldControllerType.Topo:
				// Topo changes the mask but leaves the background where the previous type put it.
				this.dispObjPatturn = DISP_OBJ_PATTURN[(int)bpType];
				break;

			default:
				// An unhandled type keeps the old mask, yet the rest of the method still runs and
				// setType is updated.
				Debug.LogError("no-impl");
				break;
			}
	
			// オブジェクトの on/off を行う
			SetDispObjs();
			
	
			// 背景用オブジェクトのアニメーションを開始
			SetBgMainObjTween(bpType);

			// SetDispObjs has just shown or hidden the landing button. Passing is_init applies the
			// stored static state and its tween colors even though that state has not changed.
			if (bpType == FieldControllerType.Ship || bpType == FieldControllerType.GodBird) {
				SetEnableLandingButton(ButtonPanelWindow.landingEnable, true, true);
			}
	
			this.setType = bpType;
		}
	}

	public void SetPrefabTagLocalPositon(GameObject obj, int index)
	{
		// index selects an entry of windowPrefabTag.positionList, and only its localPosition is
		// copied.
		obj.transform.localPosition = windowPrefabTag.positionList[index].localPosition;
	}
	
	public void SetPrefabTagLocalPositon(GameObject obj, Vector3 pos)
	{
		obj.transform.localPosition = pos;
	}

	/// <summary>
	/// ボタンパネルのボタンやタップ画面を触れるようにする
	/// </summary>
	/// <param name="sw">
	/// 背景オブジェクトとコマンドボタンのON/OFF
	/// 回想時であっても、カーソルボタンや××ボタン等の当たり判定を有効にしたい時があるので
	/// </param>
	/// <param name="quickFlg">
	/// オブジェクトの位置が変わるだけのtweenと、イベントを同時間で行う
	/// </param>


	public void StartDisplayTransition(bool sw, bool quickFlg)
	{
		// 現在と変わらなければ何もしない
		if (WithBgBtnEnabled != sw) {
			
			// Quick mode changes the mask right away and calls PlayImmediate on tweens 1 (command
			// buttons) and 4 (background) with both finish handlers cleared, so nothing is left to
			// run when they end.
			if (quickFlg) {
				// コマンドボタンを変更(特にコライダやTweenColor)
				// TweenDelayPlayではなく、TweenColorを使用しているボタンが
				// あるらしいので、このタイミングでコマンドボタンを変更する
				SetDispCommandButton(sw);
				
				// 背景オブジェクトを変更
				this.SetBgMainObjTween(this.setType);

				// tween終了時の処理を一応消しておく
				SetPrefabTagTweenWhinished(1, null, null);
				SetPrefabTagTweenWhinished(4, null, null);
				
				windowPrefabTag.tweenList[1].PlayImmediate(sw);
				windowPrefabTag.tweenList[4].PlayImmediate(sw);
				
				WithBgBtnEnabled = sw;
				return;

			} else {
				
				// コマンドボタンの配置変更はじめ
				if (sw) {
					// 表示にする場合はtween終了時にオブジェクトにパターンを
					// 反映させればよい
					SetDispCommandButton( true );
					
					// 背景オブジェクトを変更
					this.SetBgMainObjTween(this.setType);
					
					// tween終了時に登録している処理をキャンセル
					SetPrefabTagTweenWhinished(1, null, null);
					SetPrefabTagTweenWhinished(4, null, null);
				}
				else {
					// 消す場合はtweenが終わった瞬間にオブジェクトにパターンを
					// 反映させればよい
					SetPrefabTagTweenWhinished(1, this.gameObject, "BtnCommandTweenFinished");

					// tween終了時に登録している処理をキャンセル
					SetPrefabTagTweenWhinished(4, null, null);
				}

				// When hiding, the buttons stay active during the animation and are removed only
				// when tween 1 finishes and calls BtnCommandTweenFinished. When showing, tween 1's
				// handler was cleared above, so a hide still pending from an earlier call cannot
				// remove the buttons just shown.
				windowPrefabTag.tweenList[1].Play(sw);
				windowPrefabTag.tweenList[4].Play(sw);
				
				// WithBgBtnEnabled changes when the tween starts, so a repeat call with the same
				// value during the animation returns early.
				WithBgBtnEnabled = sw;
				return;			
			}
		}
	}

	/// <summary>
	/// コマンドボタンのtween終了時
	/// </summary>
	private void BtnCommandTweenFinished()
	{
		// Reached through the finish handler that StartDisplayTransition registers by name, so
		// renaming this method means changing that string too.
		SetDispCommandButton(false);
	}
	
	/// <summary>
	/// コマンドボタンを足したり、削ったり
	/// </summary>
	/// <param name="enable">
	/// OnにするかOffにするか
	/// </param>
	private void SetDispCommandButton(bool enable)
	{
		// Menu and BgMain are switched together.
		if (enable) {
			// For example, a mask of 0 becomes 1 | 32 = 0x0021 after these two lines.
			dispObjPatturn |= (1 << (int)BtnIndex.Menu);
			dispObjPatturn |= (1 << (int)BtnIndex.BgMain);
		}
		else {
			// The complement keeps every other bit, so clearing 0x0021 gives 0 and leaves any
			// other set bits as they were.
			dispObjPatturn &= ~(1 << (int)BtnIndex.Menu);
			dispObjPatturn &= ~(1 << (int)BtnIndex.BgMain);
		}

		this.SetDispObjs();
	}

	/// <summary>
	/// ミラーボタンを足したり削ったり
	/// </summary>
	/// <param name="enable">
	/// onにするかoffにするか
	/// </param>
	public void SetDispMirrorButton(bool enable)
	{
		if (enable) {
			dispObjPatturn |= (1 << (int)BtnIndex.Mirror);
		}
		else {
			dispObjPatturn &= ~(1 << (int)BtnIndex.Mirror);
		}
		
		SetDispObjs();
	}

	/// <summary>
	/// キラーパンサー召喚ボタンを足したり削ったり
	/// </summary>
	/// <param name="enable">
	/// onにするかoffにするか
	/// </param>
	public void SetDispKPButton(bool enable)
	{
		// When enabling and IsEnableDispKillerPantherButton fails, the method returns without
		// touching the mask or the objects, so the button keeps whatever state it had. Disabling
		// skips the check.
		bool is_enable = enable;
		if (is_enable == true) {
			if (this.IsEnableDispKillerPantherButton() == true) {
				is_enable = true;
			} else {
				is_enable = false;
				return;
			}
		}

		if (is_enable) {
			dispObjPatturn |= (1 << (int)BtnIndex.KillerPanther);
		}
		else {
			dispObjPatturn &= ~(1 << (int)BtnIndex.KillerPanther);
		}
		
		SetDispObjs();
	}
	
	public bool IsEnableDispKillerPantherButton()
	{
		// All three gates must pass: setType must be in DispSetTypeKillerPanther, the player must
		// hold at least one of the item, and ride_obj.IsCallKillerPanther must accept the active
		// scene.
		if ((DispSetTypeKillerPanther & (1 << (int)this.setType)) == 0) {
			return false;
		}
		
		CUserData ud = dq_main.SaveData.UserData;
		if (ud.IsHaveItem(ItemData.ID.KILLER_PANTHER_FONE) <= 0) {
			return false;
		}
		
		dqCScene scene = dq_main.GetActiveScene();
		if (ride_obj.IsCallKillerPanther(scene) == false) {
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// 召喚シンチョウボタンを足したり削ったり
	/// </summary>
	/// <param name="enable">
	/// onにするかoffにするか
	/// </param>
	public void SetDispShinchoButton(bool enable)
	{
		// Same shape as SetDispKPButton: a failed check on enable returns early with nothing
		// changed.
		bool is_enable = enable;
		if (is_enable == true) {
			if (this.IsEnableDispShinchoButton() == true) {
				is_enable = true;
			} else {
				is_enable = false;
				return;
			}
		}

		if (is_enable) {
			dispObjPatturn |= (1 << (int)BtnIndex.Shincho);
		}
		else {
			dispObjPatturn &= ~(1 << (int)BtnIndex.Shincho);
		}
		
		SetDispObjs();
	}
	
	public bool IsEnableDispShinchoButton()
	{
		// Passes only if setType is in DispSetTypeShincho, the item count is above zero and
		// CheckShortcutRoolaBoot accepts the active scene for the TAMASHI end action.
		if ((DispSetTypeShincho & (1 << (int)this.setType)) == 0) {
			return false;
		}
		
		CUserData ud = dq_main.SaveData.UserData;
		if (ud.IsHaveItem(ItemData.ID.SHINCHOU_FONE) <= 0) {
			return false;
		}
		
		
		dqCScene scene = dq_main.GetActiveScene();
		int sub_area_id = 0;
		if (dq_evboot.CheckShortcutRoolaBoot(scene, DQ_CMDENDACT.DQ_CMDENDACT_TAMASHI, -1, out sub_area_id) == false) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// 着陸ボタンを足したり、削ったり
	/// </summary>
	/// <param name="enable">
	/// onにするかoffにするか
	/// </param>
	public void SetDispLandingButton(bool enable)
	{
		// Showing is allowed only in the KillerPanther, Ship and GodBird layouts; hiding is
		// allowed in any layout.
		if (enable) {
			if (this.setType != FieldControllerType.KillerPanther
				&& this.setType != FieldControllerType.Ship
				&& this.setType != FieldControllerType.GodBird) {
				return;
			}
		}
		if (enable) {
			dispObjPatturn |= (1 << (int)BtnIndex.Landing);
		}
		else {
			dispObjPatturn &= ~(1 << (int)BtnIndex.Landing);
		}
		
		SetDispObjs();
		
		// After SetDispObjs the button is active, which SetEnableLandingButton needs before it
		// does anything, so the stored enabled state and its tween colors are applied now.
		if (enable) {
			SetEnableLandingButton(ButtonPanelWindow.landingEnable, true, true);
		}
	}

	/// <summary>
	/// 表示ボタン
	/// </summary>
	/// <param name="enable">
	/// ON/OFF
	/// </param>
	public void SetDispHelpButton(bool enable)
	{
		if (enable) {
			// Help can be shown only in the GodBird layout.
			if (this.setType != FieldControllerType.GodBird) {
				return;
			}
		}
		
		if (enable) {
			dispObjPatturn |= (1 << (int)BtnIndex.Help);
		}
		else {
			dispObjPatturn &= ~(1 << (int)BtnIndex.Help);
		}
		
		SetDispObjs();
	}

	/// <summary>
	/// 目のボタンを足したり、削ったり
	/// </summary>
	/// <param name="enable">
	/// onにするかoffにするか
	/// </param>
	public void SetDispEyeButton(bool enable)
	{
		if (enable) {
			// The eye button can be shown only in the Default and KillerPanther layouts.
			if (this.setType != FieldControllerType.Default
				&& this.setType != FieldControllerType.KillerPanther) {
				return;
			}
		}
		
		if (enable) {
			dispObjPatturn |= (1 << (int)BtnIndex.Eye);
		}
		else {
			dispObjPatturn &= ~(1 << (int)BtnIndex.Eye);
		}
		
		SetDispObjs();
	}

	public void SetDispMapButton(bool enable)
	{
		// Map and DirectMap are switched together.
		if (enable) {
			dispObjPatturn |= (1 << (int)BtnIndex.Map);
			dispObjPatturn |= (1 << (int)BtnIndex.DirectMap);
		}
		else {
			dispObjPatturn &= ~(1 << (int)BtnIndex.Map);
			dispObjPatturn &= ~(1 << (int)BtnIndex.DirectMap);
			//マップ画面が開いたままのため呼ぶ
			TweenPosition tween_pos = windowPrefabTag.tweenList[(int)ListIndex.btnMapTween] as TweenPosition;
			// Each position tween that blocks all input and is still enabled has the UICamera lock
			// under its object's name released. This covers the map button tween first, then every
			// tween of the direct map child and of its big world map child, so hiding the map
			// mid-animation does not leave input locked.
			if (tween_pos != null && tween_pos.blockInputOnPlay == TweenPosition.BlockInputOnPlay.All && tween_pos.enabled) {
				UICamera.UnlockInput(windowPrefabTag.tweenList[(int)ListIndex.btnMapTween].gameObject.name);
			}
			PrefabChildTag pre_map_tag = windowPrefabTag.prefabChildList[(int)ListIndex.childDirectMap];
			for (int i = 0; i < pre_map_tag.tweenList.Length; i++) {
				tween_pos = pre_map_tag.tweenList[i] as TweenPosition;
				if (tween_pos != null && tween_pos.blockInputOnPlay == TweenPosition.BlockInputOnPlay.All && tween_pos.enabled) {
					UICamera.UnlockInput(pre_map_tag.tweenList[i].gameObject.name);
				}
			}
			
			PrefabChildTag pre_wmap_tag = pre_map_tag.prefabChildList[(int)DirectMapListIndex.Child_big_wmap];
			for (int i = 0; i < pre_wmap_tag.tweenList.Length; i++) {
				tween_pos = pre_wmap_tag.tweenList[i] as TweenPosition;
				if (tween_pos != null && tween_pos.blockInputOnPlay == TweenPosition.BlockInputOnPlay.All && tween_pos.enabled) {
					UICamera.UnlockInput(pre_wmap_tag.tweenList[i].gameObject.name);
				}
			}
			
			// The lock that PressMap takes through the mini map is released as well.
			if (this.miniMap != null && this.miniMap.IsLockInputOnPressMap()) {
				this.miniMap.UnLockInputOnPressMap();
			}
		}
		
		SetDispObjs();
	}
	
	public void SetDispLoulaButton(bool enable)
	{
		// Same shape as SetDispKPButton: a failed check on enable returns early with nothing
		// changed.
		bool is_enable = enable;
		if (is_enable == true) {
			if (this.IsEnableDispLoulaButton() == true) {
				is_enable = true;
			} else {
				is_enable = false;
				return;
			}
		}
		
		if (is_enable) {
			dispObjPatturn |= (1 << (int)BtnIndex.Loula);
		}
		else {
			dispObjPatturn &= ~(1 << (int)BtnIndex.Loula);
		}
		
		SetDispObjs();
	}
	
	public bool IsEnableDispLoulaButton()
	{
		// Four gates must pass: setType in DispSetTypeLoula, Loura usable by the player or by
		// Kukule, CheckShortcutRoolaBoot accepting the scene for the RULA end action, and
		// check_rula_ability returning above zero.
		if ((DispSetTypeLoula & (1 << (int)this.setType)) == 0) {
			return false;
		}
		
		if (ShortcutLoura.CanUseLouraPlayer() == false && ShortcutLoura.CanUseLouraKukule() == false) {
			return false;
		}
		
		dqCScene scene = dq_main.GetActiveScene();
		int sub_area_id = 0;
		if (dq_evboot.CheckShortcutRoolaBoot(scene, DQ_CMDENDACT.DQ_CMDENDACT_RULA, -1, out sub_area_id) == false) {
			return false;
		}
		
		if(fldcmd_tactics.check_rula_ability(CHRLIST.CHR_RULA, AID.ABILITY_LOURA) <= 0){
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// 着陸ボタンを使用できなくする
	/// </summary>
	/// <param name="enable">
	/// falseで使用不可にする
	/// </param>
	public void SetEnableLandingButton(bool enable, bool is_quick = false, bool is_init = false)
	{
		// Reads buttons[Landing], which PostCreate fills only when the landing object has a
		// BoxCollider. Everything else runs only while the button is active in the hierarchy.
		ButtonUtility btn = this.buttons[(int)ButtonPanelWindow.BtnIndex.Landing];
		GameObject btn_obj = btn.Target;

		if (btn_obj.activeInHierarchy) {
			// The tweens run only on a real change of the static state or when is_init forces
			// them; SetEnable is called every time the button is active.
			if (is_init || ButtonPanelWindow.landingEnable != enable) {
				TweenDelayPlay tdp = windowPrefabTag.prefabChildList[(int)ListIndex.childDirectMap].tweenSpecialPlayList[(int)DirectMapListIndex.TweenSP_BtnLanding] as TweenDelayPlay;
				// Enabling plays the TweenDelayPlay in reverse and stops and rewinds the button's
				// Animation, while disabling plays it forward. With is_quick, each TweenColor is
				// set straight to its from color when enabling, or its to color when disabling,
				// instead of being played.
				if (enable) {
					if (is_quick == false) {
						tdp.PlayReverse();
					} else {
						QuickChangeTweenDelayPlayColor(tdp, enable);
					}
					
					Animation anim = btn_obj.animation;
					anim.Stop();
					anim.Rewind();
				} else {
					if (is_quick == false) {
						tdp.PlayForward();
					} else {
						QuickChangeTweenDelayPlayColor(tdp, enable);
					}
				}
				ButtonPanelWindow.landingEnable = enable;
			}
			btn.SetEnable(enable, this.colorChanger);
		}
	}

	private void QuickChangeTweenDelayPlayColor(TweenDelayPlay tdp, bool sw)
	{
		// Only the delayed tweens that are TweenColor are changed; the other tween kinds are left
		// as they are.
		for (int i = 0; i < tdp.delayPlayTweenList.Length; i++) {
			TweenColor tc = tdp.delayPlayTweenList[i].tween as TweenColor;
			if (tc != null) {
				tc.color = sw ? tc.from : tc.to;
			}
		}
	}
	
	/// <summary>
	/// シンチョウの影削除ボタンを使用できなくする
	/// </summary>
	/// <param name="enable">
	/// falseで使用不可にする
	/// </param>
	public void SetEnableShinchoShadowButton(bool enable)
	{
		// Acts only while the shadow button is active, and unlike the landing button it passes no
		// ColorChanger.
		if (this.buttons[(int)ButtonPanelWindow.BtnIndex.ShinchoShadow].Target.activeInHierarchy) {
			this.buttons[(int)ButtonPanelWindow.BtnIndex.ShinchoShadow].SetEnable( enable, null);
		}
		
	}
	
	/// <summary>
	/// シンチョウの影削除ボタンの配置調整
	/// </summary>
	/// <param name="pos">
	/// 座標
	/// </param>
	public void SetShinchoShadowButtonPos( Vector3 pos )
	{
		GameObject obj = windowPrefabTag.otherGameObjectList[(int)ButtonPanelWindow.BtnIndex.ShinchoShadow];
		
		// Reads the BoxCollider on the object itself, not in its children as PostCreate does. The
		// collider center takes x and y from pos and keeps its own z.
		BoxCollider bc = obj.GetComponent<BoxCollider>();
		pos.z = bc.center.z;
		bc.center = pos;
	}
	
	/// <summary>
	/// シンチョウの影削除ボタンの大きさ変更
	/// </summary>
	/// <param name="size">
	/// 大きさ
	/// </param>
	public void SetShinchoShadowButtonSize( Vector2 size )
	{
		GameObject obj = windowPrefabTag.otherGameObjectList[(int)ButtonPanelWindow.BtnIndex.ShinchoShadow];
		
		BoxCollider bc = obj.GetComponent<BoxCollider>();
		// The Vector2 converts to a Vector3 with z set to 0, so the collider's depth size becomes
		// 0.
		bc.size = size;
	}

	/// <summary>
	/// 一人称ビジョンボタンのON/OFF
	/// </summary>
	/// <param name="enable"></param>
	public void SetEnableOnePersonViewPointButton(bool enable)
	{
		// Unlike the other SetDisp methods, this one has no layout check.
		if (enable) {
			dispObjPatturn |= (1 << (int)ButtonPanelWindow.BtnIndex.OnePersonViewPoint);
		} else {
			dispObjPatturn &= ~(1 << (int)ButtonPanelWindow.BtnIndex.OnePersonViewPoint);
		}
		this.SetDispObjs();
	}
	
	/// <summary>
	/// 反転させる
	/// </summary>
	public void Mirror()
	{
		// Direct children of the window are mirrored one by one, except the map button, the direct
		// map and the help button. This needs mapBtnObj, directMapObj and helpBtnObj, which
		// PostCreate sets.
		foreach (Transform child in windowInstance.transform) {
			if (child == this.mapBtnObj.transform || child == this.directMapObj.transform || child == this.helpBtnObj.transform) {
				continue;
			} else {
				TouchGUICommon.TransformMirror(child);
			}
		}
		// The background is then mirrored by rotation and the flick tab by its own routine.
		MirrorBgMain();
		MirrorFlickTab();
	}

	private void MirrorMap()
	{
		GameObject obj = windowPrefabTag.otherGameObjectList[(int)BtnIndex.Map];
		TouchGUICommon.ScaleMirror(obj.transform);
	}

	private void MirrorDirectMap()
	{
		PrefabChildTag dm_prefab_child_tag = windowPrefabTag.prefabChildList[(int)ListIndex.childDirectMap];

		// 子オブジェクト取得
		List<Transform> child_list;
		Utility.CreateTransformList(dm_prefab_child_tag.transform, out child_list);
		// The root is removed from the list so that only its descendants are mirrored.
		child_list.Remove(dm_prefab_child_tag.transform);

		// ミラー化
		foreach (Transform child in child_list) {
			TouchGUICommon.TransformMirror(child);
		}
		
		// 当たり判定反転
		BoxCollider[] col_list
			= dm_prefab_child_tag.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider col in col_list) {
			// Negating center.x flips each hit area across the local x axis; for example, a center
			// x of 30 becomes -30.
			Vector3 center = col.center;
			center.x = -center.x;
			col.center = center;
		}
		
		// direct map がタブをタップしたときのアニメーションの移動地点を変える
		TweenPosition position_tween = (TweenPosition)dm_prefab_child_tag.tweenList[(int)DirectMapListIndex.Tween_Root];
		// The slide tween's start and end x are negated too, so the tab animation moves toward the
		// mirrored side.
		position_tween.from.x = -position_tween.from.x;
		position_tween.to.x   = -position_tween.to.x;
	}
	
	private void MirrorBgMain()
	{
		GameObject obj = windowPrefabTag.otherGameObjectList[(int)BtnIndex.BgMain];
		TouchGUICommon.RotationMirror(obj.transform);
	}
	
	private void MirrorFlickTab()
	{
		bool is_tab_mirror = true;
		// フリックタブ
		GameObject obj = windowPrefabTag.otherGameObjectList[(int)BtnIndex.FlickTab];
		TouchGUICommon.ScaleMirror(obj.transform);
		
		PrefabChildTag tab_prefab_child_tag = windowPrefabTag.prefabChildList[(int)ListIndex.childFlickTab];

		// 子オブジェクト取得
		List<Transform> child_list;
		Utility.CreateTransformList(tab_prefab_child_tag.transform, out child_list);
		child_list.Remove(tab_prefab_child_tag.transform);

		// ミラー化
		foreach (Transform child in child_list) {
			TouchGUICommon.TransformMirror(child);
		}

		for (int i = 0; i < tab_prefab_child_tag.tweenList.Length; i++) {
			TweenPosition tween = tab_prefab_child_tag.tweenList[i] as TweenPosition;
			if (tween != null) {
				TouchGUICommon.TweenPositionMirror(tween);
			}
		}

		// タブの方向を逆にする
		FlickTabArea area = tab_prefab_child_tag.GetComponent<FlickTabArea>();
		// XOR with true flips IsMirror, so a second Mirror call turns it back.
		area.IsMirror = area.IsMirror ^ is_tab_mirror;
	}

	/// <summary>
	/// 指定したボタンが使用可能かどうかを取得する
	/// </summary>
	/// <param name='btnIndex'>
	/// ボタンのインデックス
	/// </param>
	public bool IsEnabled( BtnIndex btnIndex )
	{
		bool enabled = false;
		
		// Reports whether the object is active in the hierarchy, which SetDispObjs controls; it
		// says nothing about collider state or InputLock. It returns false when there is no prefab
		// tag or no object.
		if (windowPrefabTag != null && windowPrefabTag.otherGameObjectList[(int)btnIndex] != null) {
			enabled = windowPrefabTag.otherGameObjectList[(int)btnIndex].activeInHierarchy;
		}

		return enabled;
	}

	private void SetDispObjs()
	{
		for (int i = 0; i < (int)BtnIndex.Num; i++) {
			GameObject obj = windowPrefabTag.otherGameObjectList[i];
			if (obj == null) {
				continue;
			}
			
			// Bit i of the mask drives object i. For example, with a mask of 0x0041 only Menu (bit
			// 0) and Shincho (bit 6) are activated, and every other non-null object is
			// deactivated.
			if ((this.dispObjPatturn & (1 << i)) != 0) {
				GUIUtility.SetActiveRecursively(obj, true);
			}
			else {
				GUIUtility.SetActiveRecursively(obj, false);
			}
		}
	}

	private void SetBgMainObjTween(FieldControllerType type)
	{
		// GodBird calls Play(true) on every TweenScale of the background and any other type calls
		// Play(false); each tween's event receiver is pointed at this window's object first.
		bool godBird = (type == FieldControllerType.GodBird);
		
		GameObject obj = windowPrefabTag.otherGameObjectList[(int)BtnIndex.BgMain];
		
		TweenScale[] tweens = obj.GetComponents<TweenScale>();
		foreach (TweenScale tween in tweens) {
			tween.eventReceiver = this.gameObject;
			tween.Play(godBird);
		}

	}

	/// <summary>
	/// フリックタブの表示
	/// </summary>
	/// <param name='enable'>
	/// true=表示、false=非表示
	/// </param>
	public void SetDispFlickTab(bool enable)
	{
		bool is_enable = enable;
		int icon_num = -1;
		// For example, three icons on the tab show it and pass 3 to UpdateFlickTabWidth below;
		// zero icons hide it.
		if (is_enable) {
			if (FieldGUIManager.Get() != null) {
				icon_num = FieldGUIManager.Get().GetIconOnFlickTabNum();
			}
			// The tab is shown only if at least one icon sits on it. icon_num stays -1 when there is no
			// manager, which hides it.
			if (icon_num <= 0) {
				is_enable = false;
			}
		}
		
		if (is_enable) {
			dispObjPatturn |= (1 << (int)BtnIndex.FlickTab);
		}
		else {
			dispObjPatturn &= ~(1 << (int)BtnIndex.FlickTab);
		}

		if (windowPrefabTag != null) {
			// windowPrefabTag.otherGameObjectList[(int)BtnIndex.FlickTab]がボタンの親のため
			// こちらでActive操作
			GameObject child_of_flick_tab_obj = windowPrefabTag.prefabChildList[(int)ListIndex.childFlickTab].gameObject;
			child_of_flick_tab_obj.SetActive(is_enable);
		}
		
		this.SetDispObjs();
		
		// Only reached when icon_num is above zero, which needs FieldGUIManager.Get() to have
		// returned non-null above.
		if (is_enable) {
			FieldGUIManager.Get().UpdateFlickTabWidth(icon_num);
		}
	}
	
	
	public PrefabChildTag GetFlickTabPrefabChildTag()
	{
		// Returns null until the window's prefab tag exists.
		PrefabChildTag ptag = null;
		if (windowPrefabTag != null) {
			ptag = windowPrefabTag.prefabChildList[(int)ListIndex.childFlickTab];
		}
		return ptag;
	}

	public GameObject GetOtherGameObjectList(int index)
	{
		// index is a BtnIndex value, and no range check is made here.
		return windowPrefabTag.otherGameObjectList[index];
	}

	/// <summary>
	/// 一人称ビジョンボタンの準備
	/// </summary>
	private void PrepareOnePersonButton()
	{
		GameObject button_obj = windowPrefabTag.otherGameObjectList[(int)BtnIndex.OnePersonViewPoint];
		UIButtonLongPress longPress = button_obj.GetComponent<UIButtonLongPress>();
		longPress.scriptWithMethodToInvoke = this;
		// The long press calls LongPressOnePersonViewPoint by method name, so that method must
		// keep its name.
		longPress.methodToInvoke = "LongPressOnePersonViewPoint";
		longPress.whenPressSec = 0.75f;
		longPress.SetNoColliderMode(true);
		
		longPress.threshold = new Vector2(16.0f, 16.0f);
		
		RelayTouchInputMessage relayMessage = button_obj.GetComponent<RelayTouchInputMessage>();
		// Touches are relayed to the shared any-touch GUI object when the relay component is
		// present.
		if (relayMessage != null) {
			relayMessage.target = FieldGUIManager.GUIAnyTouch.gameObject;
		}
	}
	
	/// <summary>
	/// 一人称視点ボタンが画面端に行くよう補正
	/// </summary>
	void RePositioningOnePersonButton()
	{
		// Returns early until the window exists, the button is active and the long press reports
		// it has started; after one success the flag stops any further work.
		if (!IsCreateWindow) return;
		if (_isOnePersonButtonPositioningEnd) return;
		
		GameObject button_obj = windowPrefabTag.otherGameObjectList[(int)BtnIndex.OnePersonViewPoint];
		if (!button_obj.activeInHierarchy) return;
		
		UIButtonLongPress longPress = button_obj.GetComponent<UIButtonLongPress>();
		if (!longPress.IsStartEnd()) return;
		
		// screen_width and screen_height are the 2D camera's viewport share of the screen, in
		// pixels.
		float screen_width = NGUICamera2DControl.GetCamera().rect.width * ConstDef.GetScreenWidth();
		float screen_height = NGUICamera2DControl.GetCamera().rect.height * ConstDef.GetScreenHeight();
		
		Rect area = longPress.GetArea();
		// The area's x and y are set to half the screen width and height.
		area.x = ConstDef.GetScreenWidth() / 2.0f;
		area.y = ConstDef.GetScreenHeight() / 2.0f;
		// The size is scaled by the viewport size over 640 by 960. For example, a camera rect
		// width of 0.5 on a 1280-wide screen gives screen_width 640 and a factor of 1, so the
		// width is unchanged; a full-width camera on the same screen doubles it.
		area.width = area.width * (screen_width / 640.0f);
		area.height = area.height * (screen_height / 960.0f);
		
		longPress.SetArea(area, true);
		
		_isOnePersonButtonPositioningEnd = true;
	}


	//----------------------------------------------------------------------

	/// <summary>
	/// 押った時
	/// </summary>
	private void PressMenu()
	{
		if (this.PressMenuDelegate != null) {
			this.PressMenuDelegate.Invoke();
		}
	}

	private void PressMap()
	{
		// Takes the mini map's input lock before opening; SetDispMapButton releases it if the map
		// button is hidden while the lock is held.
		this.miniMap.LockInputOnPressMap();
		OpenMiniMap();
	}

	/// <summary>
	/// Plays the map button tween forward and initializes the mini map on the direct map child.
	/// PostCreate calls this directly, without the lock, when the map was left open.
	/// </summary>
	private void OpenMiniMap()
	{
		PrefabChildTag dm_prefab_child_tag = windowPrefabTag.prefabChildList[(int)ListIndex.childDirectMap];
		windowPrefabTag.tweenList[(int)ListIndex.btnMapTween].Play(true);
		this.miniMap.Init(dm_prefab_child_tag);
	}

	private void PressDirectMap()
	{
		// Does nothing unless a handler is set.
		if (this.PressDirectMapDelegate != null) {
			// Input is locked under this object's name while the direct map is open. For any
			// controller other than GodBird, the pad's auto button and events are reset before the
			// handler runs.
			UICamera.SetSafeUnlockMode(true); //一時ロックの掃除も行う
			UICamera.LockInput(gameObject.name);//直マップ開いた状態でロックしてほしい
			if (FieldGUIManager.Controller.Type != FieldControllerType.GodBird) {
				FieldGUIManager.GUIPad.ResetAutoButton();
				FieldGUIManager.GUIPad.PadEventInit();
			}
			this.PressDirectMapDelegate.Invoke();
			// setInvokeList entry 13 is ListIndex.invokeDirectMap; once the handler has run, its
			// button animation is stopped and its scale set back to 1.
			GameObject dBtnObj = windowPrefabTag.setInvokeList[13].gameObject;
			UIButtonPlayAnimation uiAnim = dBtnObj.GetComponent<UIButtonPlayAnimation>();
			uiAnim.animation.Stop();
			dBtnObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);//不具合がでるのでスケールは元に戻してあげる
		}
	}

	private void PressCloseDirectMap()
	{
		PrefabChildTag dm_prefab_child_tag = windowPrefabTag.prefabChildList[(int)ListIndex.childDirectMap];
		
		// When the mini map is open, the close is animated and the mini map is closed. Otherwise
		// both tweens are reset and played with PlayImmediate, which is how PostCreate sets the
		// initial closed layout.
		if(guidmap.isMiniMapOpen){
			//tween再生
			dm_prefab_child_tag.tweenList[(int)DirectMapListIndex.Tween_Root].Reset();
			dm_prefab_child_tag.tweenList[(int)DirectMapListIndex.Tween_PositionFast].Play(true);
			windowPrefabTag.tweenList[(int)ListIndex.btnMapTween].Play(false);
			this.miniMap.Close();
		}else{
			//tweenを挿げ替える
			dm_prefab_child_tag.tweenList[(int)DirectMapListIndex.Tween_Root].Reset();
			dm_prefab_child_tag.tweenList[(int)DirectMapListIndex.Tween_PositionFast].PlayImmediate(true);
			windowPrefabTag.tweenList[(int)ListIndex.btnMapTween].Reset();
			windowPrefabTag.tweenList[(int)ListIndex.btnMapTween].PlayImmediate(false);
		}
	}

	private void PressMirror()
	{
		if (this.PressMirrorDelegate != null) {
			this.PressMirrorDelegate.Invoke();
		}
	}

	private void PressLanding()
	{
		if (this.PressLandingDelegate != null) {
			this.PressLandingDelegate.Invoke();
		}
	}

	private void PressShincho()
	{
		if (this.PressShinchoDelegate != null) {
			this.PressShinchoDelegate.Invoke();
		}
	}

	private void PressKillerPanther()
	{
		if (this.PressKillerPantherDelegate != null) {
			this.PressKillerPantherDelegate.Invoke();
		}
	}
	
	private void PressEye()
	{
		if (this.PressEyeDelegate != null) {
			this.PressEyeDelegate.Invoke();
		}
	}

	private void PressHelp()
	{
		if (this.PressHelpDelegate != null) {
			this.PressHelpDelegate.Invoke();
		}
	}
	
	private void PressShinchoShadow()
	{
		if (this.PressShinchoShadowDelegate != null) {
			this.PressShinchoShadowDelegate.Invoke();
		}
	}
	
	private void PressFull()
	{
		if (this.PressFullDelegate != null) {
			this.PressFullDelegate.Invoke();
		}
	}
	
	private void PressLoula()
	{
		if (this.PressLoulaDelegate != null) {
			this.PressLoulaDelegate.Invoke();
		}
	}

	private void LongPressOnePersonViewPoint()
	{
		// The long press reads its touches without a collider, so the panel's lock, which turns the colliders off, is read here.
		if (this.PressOnePersonDelegate != null && !this.InputLock) {
			this.PressOnePersonDelegate.Invoke();
		}
	}
}
