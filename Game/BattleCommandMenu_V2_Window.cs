/*
 * Drives the battle command menu window. After the window prefab is built, PostCreate wires the
 * command buttons and caches the character symbol sprite, the current-action label, and the
 * UIWidgets and BoxColliders found under the button block at that point. Callers then update the
 * symbol and action text, slide the strategy panel with its arrow, and move the whole window
 * either instantly or with a delayed tween. They can also dim or restore the button block, and
 * play numbered tween groups through slot 0 of tweenPlayGroup. These methods read the tags and
 * caches that PostCreate fills, so they must run after it.
 */
using System.Linq;
using UnityEngine;


/// <summary>
/// 战斗指令菜单（战斗）
/// </summary>
public class BattleCommandMenu_V2_Window : GUIDelayWindow {

	#region enum

	/// <summary>
	/// 子菜单
	/// </summary>
	private enum ChildButtonsIndex {
		/// <summary>
		/// Text_* values index the button tag's textList and Invoke_* values index its
		/// setInvokeList. Each group restarts at 0 because they address different lists, so
		/// Text_Keep and Invoke_Keep are both 7.
		/// </summary>
		Text_Item = 0,
		Text_Attack,
		Text_Magic,
		Text_Defence,
		Text_Special,
		Text_Charge,
		Text_Strategy,
		Text_Keep,

		Invoke_Item = 0,
		Invoke_Attack,
		Invoke_Magic,
		Invoke_Defence,
		Invoke_Special,
		Invoke_Charge,
		Invoke_Strategy,
		Invoke_Keep,
	}

	/// <summary>
	/// Each group indexes a different list of the strategy child tag: its text labels, its
	/// tweenList and its otherGameObjectList, which is why the zeros repeat.
	/// </summary>
	private enum ChildStrategyIndex {
		ActionText = 0,
		KeepText,

		TweenSlideOut = 0,
		TweenSlideIn,
		TweenSlideReset,

		SymbolSprite=0,
	}

	/// <summary>
	/// MoveTween, ArrowTween and MoveTweenReset index the window tag's tweenList. ChildButtons and
	/// ChildStrategy index prefabChildList. DelayPlay indexes tweenSpecialPlayList.
	/// </summary>
	private enum ListIndex {
		MoveTween = 0,
		ArrowTween,
		MoveTweenReset,

		ChildButtons = 0,
		ChildStrategy,

		DelayPlay = 0,
	}

	/// <summary>
	/// TweenPlayGroupで使用するTween識別子。
	/// </summary>
	private enum TweenPlayer {
		P0 = 0,
		P1,
	}

	/// <summary>
	/// TweenGroup再生グループID。
	/// 必ず[0]から順に定義する。
	/// </summary>
	public enum GroupIndex {
		/// <summary>
		/// PlayGroup passes these values unchanged as TweenPlayGroup.tweenGroup, so each one is the
		/// tween group number that gets played.
		/// </summary>
		StartCommandMenu = 0,
		CloseAction		= 3,
		OpenAction		= 4,
	}
	#endregion

	#region field
	/// <summary>
	/// 操作説明（やめる）
	/// </summary>
	public ButtonInvokeInf keepBtnInf;
	/// <summary>
	/// キャラクター記号
	/// </summary>
	public UISprite	symbolSprite;

	/// <summary>
	/// Label showing the character's current action. It is null until PostCreate, and
	/// SetCharacterCurrentActionText does nothing while it is null.
	/// </summary>
	UILabel currentActionText;
	
	public int targetPlayer;

	/// <summary>
	/// Widgets and colliders under the command-button block, cached once in PostCreate so that
	/// dimming and collider toggling do not search the hierarchy each time.
	/// </summary>
	UIWidget[] widgetsInTarget;
	BoxCollider[] colliderInTarget;
	/// <summary>
	/// Holds the dimming applied by SetCommandMenuBrightness until ResetCommandMenuBrightness calls
	/// Revert.
	/// </summary>
	ColorChanger colorChanger = new ColorChanger();
	
	#endregion

	#region public
	/// <summary>
	/// グループごとの再生指定。[0]
	/// ダミーでもいいので必ず1つつくれというエラーメッセージが出たので用意。
	/// このスクリプトが空でもコンポーネントを消すと多分コンパイル時にエラーになるのでそのため。
	/// </summary>
	public TweenPlayGroup[] tweenPlayGroup = new TweenPlayGroup[0];
	#endregion

	#region private

	/// <summary>
	/// ウィンドウプレファブ作成後に各コンポーネントを初期化します。
	/// </summary>
	protected override void PostCreate()
	{
		// Button block: every invoke in its list is registered, the Keep invoke receives
		// keepBtnInf, and the Keep label receives message 62100.
		PrefabChildTag btnsTag = this.windowPrefabTag.prefabChildList[(int)ListIndex.ChildButtons];
		this.SetInvoke( btnsTag.setInvokeList );
		this.SetInvokeButton( btnsTag.setInvokeList[(int)ChildButtonsIndex.Invoke_Keep], this.keepBtnInf );
		this.SetLabelText( btnsTag.textList[(int)ChildButtonsIndex.Text_Keep], 62100 );

		// Strategy block: the symbol sprite comes from otherGameObjectList[0] and the action label
		// from textList[0].
		PrefabChildTag stTag = this.windowPrefabTag.prefabChildList[(int)ListIndex.ChildStrategy];
		this.symbolSprite = stTag.otherGameObjectList[ (int)ChildStrategyIndex.SymbolSprite ].GetComponent<UISprite>( );
		currentActionText = stTag.textList[(int)ChildStrategyIndex.ActionText];

		// 透過切るコンポーネント取得
		GameObject root = this.windowPrefabTag.prefabChildList[(int)ListIndex.ChildButtons].gameObject;
		// Collected after the button setup above, so the widgets and colliders present under the
		// button block at this point are the ones later dimmed and disabled.
		widgetsInTarget = root.GetComponentsInChildren<UIWidget>();
		colliderInTarget = root.GetComponentsInChildren<BoxCollider>();
	}

	#region Character symbol [Color]

	/// <summary>
	/// キャラクター記号の色と名前の文字列を変更します。
	/// </summary>
	/// <param name="charIndex">キャラクター識別番号.</param>
	public void SetCharacterSymbolColor( int charIndex )
	{
		// The sprite name comes from BattleTopMenu_V2_Window, so both windows show the same symbol
		// for a given charIndex.
		this.symbolSprite.spriteName = BattleTopMenu_V2_Window.GetCharacterSymbolSpriteName( charIndex );
	}

	#endregion


	#region ActionInfo

	/// <summary>
	/// 行動内容テキストを更新します。
	/// </summary>
	/// <param name="mes"> 更新したい文字列. </param>
	public void SetCharacterCurrentActionText( string mes )
	{
		if( this.currentActionText != null )
		{
			// Tag 0 of the label receives mes before message 62000 is applied to the label, so the
			// text is built with the new tag value.
			SetTagString( currentActionText,0, mes, false );
			SetLabelText( currentActionText, 62000 );
		}
	}

	#endregion

	#region "TweenRoute"

	/// <summary>
	/// ターン指示ウィンドウを瞬間的に動かします。
	/// </summary>
	/// <param name="forward">前進するならtrue.<br/>後退するならfalse。</param>
	public void	MoveWindowFTL( bool forward )
	{
		PrefabChildTag stBtnTag = this.windowPrefabTag.prefabChildList[(int)ListIndex.ChildStrategy];
		// Both directions reset the strategy panel's slide tween instantly in the forward
		// direction. Only the window-level reset tween depends on the argument, and it is played
		// in the opposite direction (!forward).
		if (forward)
		{
			// 全パネルのTweenを動かすと不都合が出るので、stratagyの下層階層で状態をリセットする
			stBtnTag.tweenList[(int)ChildStrategyIndex.TweenSlideReset].PlayImmediate( true );		// 状態をリセットする
			this.windowPrefabTag.tweenList[(int)ListIndex.MoveTweenReset].PlayImmediate( !forward );	// 状態をリセットする
		}
		else
		{
			stBtnTag.tweenList[(int)ChildStrategyIndex.TweenSlideReset].PlayImmediate( true );
			this.windowPrefabTag.tweenList[(int)ListIndex.MoveTweenReset].PlayImmediate( !forward );
		}
	}

	/// <summary>
	/// ターン指示ウィンドウを遅く低速で動かします。
	/// </summary>
	/// <param name="forward">前進するならtrue.<br/>後退するならfalse。</param>
	public void	MoveDelayPlayWindow( bool forward )
	{
		// Unlike MoveWindowFTL, the strategy reset tween is animated here. Going forward, the
		// delayed tween jumps immediately; going back, it plays in reverse over time.
		PrefabChildTag stBtnTag = this.windowPrefabTag.prefabChildList[(int)ListIndex.ChildStrategy];
		if (forward)
		{
			stBtnTag.tweenList[(int)ChildStrategyIndex.TweenSlideReset].Play( true );	// 状態をリセットする
			TweenDelayPlay tween = (TweenDelayPlay)this.windowPrefabTag.tweenSpecialPlayList[(int)ListIndex.DelayPlay];
			tween.PlayForwardImmediate();
		}
		else
		{
			stBtnTag.tweenList[(int)ChildStrategyIndex.TweenSlideReset].Play( true );
			this.windowPrefabTag.tweenSpecialPlayList[(int)ListIndex.DelayPlay].PlayReverse();
		}
	}

	/// <summary>
	/// Same as the overload above, except that forward plays the delayed tween animated rather than
	/// immediately. Reverse runs through DelayIndex.Max and passes obj and finished as the
	/// completion target; the forward path does not use obj or finished.
	/// </summary>
	public void	MoveDelayPlayWindow( bool forward, GameObject obj, string finished)
	{
		PrefabChildTag stBtnTag = this.windowPrefabTag.prefabChildList[(int)ListIndex.ChildStrategy];
		if (forward)
		{
			stBtnTag.tweenList[(int)ChildStrategyIndex.TweenSlideReset].Play( true );	// 状態をリセットする
			TweenDelayPlay tween = (TweenDelayPlay)this.windowPrefabTag.tweenSpecialPlayList[(int)ListIndex.DelayPlay];
			tween.PlayForward();
		}
		else
		{
			stBtnTag.tweenList[(int)ChildStrategyIndex.TweenSlideReset].Play( true );

			TweenDelayPlay tween = (TweenDelayPlay)this.windowPrefabTag.tweenSpecialPlayList[(int)ListIndex.DelayPlay];
			tween.PlayReverse(TweenDelayPlay.DelayIndex.Max,obj,finished);
		}
	}
	/// <summary>
	/// 戦略(コマンド)ウィンドウを動かします
	///　パネルの出現/消去用のサブメソッド
	/// </summary>
	/// <param name="forward">前進するならtrue.<br/>後退するならfalse。</param>
	public void MovePanelStrategy( bool forward )
	{
		PrefabChildTag stBtnTag = this.windowPrefabTag.prefabChildList[(int)ListIndex.ChildStrategy];

		// Forward plays TweenSlideOut and backward plays TweenSlideIn, each in the forward
		// direction. The arrow tween follows the argument, so the arrow and the panel move
		// together.
		if (forward)
		{
			stBtnTag.tweenList[(int)ChildStrategyIndex.TweenSlideOut].Play( true );
			this.MoveArrow( forward );
		}
		else
		{
			stBtnTag.tweenList[(int)ChildStrategyIndex.TweenSlideIn].Play( true );
			this.MoveArrow( forward );
		}
	}

	/// <summary>
	/// 戦略(コマンド)パネル用の矢印を動かします
	///　パネル全体の出現と同様に、上位階層から指示が入る想定。
	/// </summary>
	private void MoveArrow( bool forward )
	{
		// ConfigPanel ( Window )から矢印移動用Twneを取得し、出現/消去
		this.windowPrefabTag.tweenList[(int)ListIndex.ArrowTween].Play( forward );
	}
	#endregion



	/// <summary>
	/// コマンドメニュー（指令選択エリア）を暗くする：モンスター選択時に発生
	/// </summary>
	/// <param name="rate"></param>
	public void SetCommandMenuBrightness(float rate)
	{
		// rate is handed to ColorChanger as the brightness factor. The colliders are switched off
		// so the dimmed buttons ignore touches until ResetCommandMenuBrightness runs.
		colorChanger.ChangeBrightness(widgetsInTarget, rate, false);
		GUIUtility.ChangeColliderEnable(colliderInTarget, false);
	}
	/// <summary>
	/// コマンドメニュー（指令選択エリア）を通常の色味に戻す：モンスター選択終了時に発生
	/// </summary>
	public void ResetCommandMenuBrightness()
	{
		// Undoes the dimming and re-enables every cached collider; pair it with
		// SetCommandMenuBrightness.
		colorChanger.Revert();
		GUIUtility.ChangeColliderEnable(colliderInTarget, true);
	}

	/// <summary>
	/// TweenGroupの対象となる最上位オブジェクトを取得します。
	/// </summary>
	/// <returns></returns>
	private GameObject GetTweenGroupTopObject()
	{
		return this.windowPrefabTag.gameObject;
	}
	public void SetTweenPlayGroup(int tweenPlayerIdx, GameObject obj, int groupNo, string finished)
	{
		// The slot must exist in tweenPlayGroup. The array starts empty, so an entry has to be
		// assigned before this is called or the index throws.
		TweenPlayGroup playGroup = this.tweenPlayGroup[tweenPlayerIdx];
		playGroup.tweenTarget = obj;
		playGroup.tweenGroup  = groupNo;
		playGroup.playDirection = AnimationOrTween.Direction.Forward;
		playGroup.resetOnPlay = true;
		playGroup.includeChildren = true;
		// A finish callback is wired only when there is a state flow and finished names a method.
		// Otherwise the receiver and callback are cleared, so a callback set by an earlier call on
		// this slot does not fire.
		if (this.stateFlowBase != null && finished != null && finished != string.Empty)
		{
			playGroup.eventReceiver = this.stateFlowBase.gameObject;
			playGroup.callWhenFinished = finished;
		}
		else
		{
			playGroup.eventReceiver = null;
			playGroup.callWhenFinished = string.Empty;
		}
	}
	public void PlayTweenPlayGroup(int tweenPlayerIdx, bool forward)
	{
		TweenPlayGroup playGroup = this.tweenPlayGroup[tweenPlayerIdx];
		if (forward)
		{
			// SendMessage reaches the named method on the components of the group's GameObject.
			// SetTweenPlayGroup should configure the slot first.
			playGroup.SendMessage("PlayForward");
		}
		else
		{
			playGroup.SendMessage("PlayReverse");
		}
	}
	/// <summary>
	/// Always uses slot 0 and the window's root object. For example, PlayGroup(false,
	/// GroupIndex.CloseAction, name) configures group 3, then sends PlayReverse.
	/// </summary>
	public void PlayGroup( bool forward, BattleCommandMenu_V2_Window.GroupIndex groupNo, string finished )
	{
		this.SetTweenPlayGroup(0,this.GetTweenGroupTopObject(), (int)groupNo, finished);
		this.PlayTweenPlayGroup(0,forward);
	}

	public override void Dispose()
	{
		// References are dropped only while the memory-leak measurement flag is on; the base
		// Dispose runs either way.
		if(UIDebug.IsMeasuresMemoryLeak)
		{
			this.tweenPlayGroup	= null;
			this.keepBtnInf		= null;
			this.symbolSprite	= null;
			this.currentActionText= null;
			this.colorChanger	=null;
			this.widgetsInTarget=null;
			this.colliderInTarget=null;
		}

		base.Dispose();
	}
	#endregion
}
