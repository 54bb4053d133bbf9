/*
 * Works as a menu controller that keeps flows by name in menuFlowDic and a navigation stack of
 * menuBack entries holding back, close and bring-back callbacks. SetStateFlow registers a flow and
 * pushes an entry. The back and close buttons run the callbacks of the top entry. BackStateFlow
 * pops the top entry and calls the bring-back callback of the entry now on top. InitFlowParam must
 * run before any of these, because both collections start out null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フロー用のUIコントローラー
/// </summary>
public class StateMenu : MonoBehaviour, IControlPhysicalButton, IPhysicalBackButton {
	public const int BACKSTATE_RETURN = 0;
	public const int BACKSTATE_CONFIRM = 1;

	protected Dictionary<string, StateFlowBase> menuFlowDic;
	protected Stack<menuBack> menuBackFlowStack;

	#region Flow
	/// <summary>
	/// 画面の有効化
	/// </summary>
	public virtual void Open()
	{
	}

	/// <summary>
	/// 画面の無効化
	/// </summary>
	/// <returns></returns>
	public virtual IEnumerator Close()
	{
		yield break;
	}
	#endregion

	#region ButtonsEvent
	/// <summary>
	/// 閉じるボタンの有効化、無効化
	/// </summary>
	/// <param name="sw"></param>
	public virtual void EnableCloseButton(bool sw)
	{
	}

	/// <summary>
	/// 閉じるボタンの有効化、無効化
	/// </summary>
	/// <param name="sw"></param>
	public virtual void EnableBackCloseButton(bool sw)
	{
	}

	/// <summary>
	/// 戻るボタンの有効化、無効化
	/// </summary>
	/// <param name="sw"></param>
	public virtual void EnableBackButton(bool sw)
	{
	}
	#endregion

	#region Event
	/// <summary>
	/// 戻るボタンが押された時の処理
	/// </summary>
	protected virtual void PressBack()
	{
		if ( menuBackFlowStack.Count >= 1) {
			 // PressBack only peeks, so the stack is unchanged here.
			 menuBack backData = menuBackFlowStack.Peek ();
             if ( backData.backMethod != null ) {
                    backData.backMethod.Invoke ();
				}
		} else {
			UIDebug.LogWarning("menuBackFlowStack is empty.");
		}
	}

	/// <summary>
	/// 閉じるボタンが押された時の処理
	/// </summary>
	protected virtual void PressClose()
	{
		if ( menuBackFlowStack.Count >= 1) {
			menuBack backData = menuBackFlowStack.Peek ();
			if ( backData.closeMethod != null ) {
				backData.closeMethod.Invoke ();
			}
			// StartCloseButtonDelegate runs even when the top entry has no close method.
			StartCloseButtonDelegate();
		} else {
			UIDebug.LogWarning("menuBackFlowStack is empty.");
		}
	}

	#region IControlButtonEvent
	/// <summary>
	/// NGUIのEventSystemから呼ばれるコールバック
	/// </summary>
	public virtual void CallBackButton()
	{
		PressBack();
	}

	/// <summary>
	/// NGUIのEventSystemから呼ばれるコールバック
	/// </summary>
	public virtual void CallCloseButton()
	{
		PressClose();
	}
	#endregion

	#region IControlPhysicalButton
	/// <summary>
	/// 端末毎の物理ボタンが押された際に呼ばれるコールバック
	/// PlayerPrefManagerで配置した位置を変えれるようにしている。
	/// その場合はブリッジを使用して、各ボタンイベントを呼んでやる必要がある。
	/// </summary>
	public virtual void OnClickPhysicalBackButton()
	{
		UIDebug.Log("Press Physical BackButton.");
	}

	/// <summary>
	/// 端末毎の物理ボタンが押せる状態かどうか判定を行う
	/// </summary>
	public virtual bool CanOpenQuitDialog()
	{
		UIDebug.Log("CanOpenQuitDialog?");
		return false;
	}
	#endregion
	#endregion

	#region method

	/// <summary>
	/// FlowDicと、BackStackの初期化
	/// </summary>
	protected void InitFlowParam()
	{
		menuFlowDic = new Dictionary<string, StateFlowBase>();
		menuBackFlowStack = new Stack<menuBack>();
	}

	/// <summary>
	/// FlowDicと、BackStackのクリア
	/// </summary>
	protected void ResetFlowParam()
	{
		if( menuFlowDic != null ) { menuFlowDic.Clear(); }
		if( menuBackFlowStack != null ) { menuBackFlowStack.Clear(); }
	}
	
	/// <summary>
	/// FlowDicと、BackStackのクリア
	/// </summary>
	protected void TermFlowParam()
	{
		ResetFlowParam();
		
		menuFlowDic = null;
		menuBackFlowStack = null;
	}

	/// <summary>
	/// 遷移前のFlowの登録
	/// </summary>
	/// <param name="name"></param>
	/// <param name="menuFlow"></param>
	/// <param name="backMethod"></param>
	/// <param name="closeMethod"></param>
	/// <param name="bringBackMethod"></param>
	public void SetStateFlow(string name, StateFlowBase menuFlow , StateFlowBase.BackMethod backMethod, StateFlowBase.CloseMethod closeMethod, StateFlowBase.BringBackMethod bringBackMethod) {
		// A duplicate name keeps the flow registered first and only warns if the new one differs.
		// The entry is still pushed, so the same name can appear on the stack more than once.
		if ( !menuFlowDic.ContainsKey(name) ) {
			menuFlowDic.Add(name, menuFlow);
		} else {

			if( menuFlowDic[name] != menuFlow ) {
				UIDebug.LogWarning(name + " is Exist.But menuFlow is not equal.:" + menuFlow);
			}
		}
		
		menuBack menuData;
		menuData.name = name;
		menuData.backMethod = backMethod;
		menuData.closeMethod = closeMethod;
		menuData.bringBackMethod = bringBackMethod;
		menuBackFlowStack.Push(menuData);
	}

	/// <summary>
	/// 遷移前のFlowに戻る
	/// </summary>
	public void BackStateFlow() {
		BackStateFlow(1);
	}

	/// <summary>
	/// 遷移前のFlowに戻る
	/// </summary>
	public void BackStateFlow(int type, bool removeDic = false) {
		// Needs at least two entries: Pop removes the current one and Peek reads the one below.
		// Stack throws InvalidOperationException when either is called on an empty stack.
		menuBack backData = menuBackFlowStack.Pop();
		if ( removeDic ) {
			if( !string.IsNullOrEmpty( backData.name ) ) {
				// The flow is removed from the dictionary, so EndMenuFlow and CloseMenuFlowWindows
				// no longer reach it.
				menuFlowDic.Remove( backData.name );
			}
		}

		menuBack menuData = menuBackFlowStack.Peek();
		if ( menuData.bringBackMethod != null ) {
			// Example: with Top pushed first and Item pushed after it, BackStateFlow(1) pops Item
			// and calls Top's bringBackMethod(1).
			menuData.bringBackMethod( type );
		}
	}

	/// <summary>
	/// Flowを終了する
	/// </summary>
	public void EndMenuFlow() {
		foreach( string key in menuFlowDic.Keys ) {
			UIDebug.Log("End Menu Flow:"+ key);
			// End is called on every registered flow, not only on those still on the stack.
			menuFlowDic[key].End();
		}
	}
	#endregion

	#region Flow時に推移先のステートを管理するクラス
	/// <summary>
	/// menuBack is a struct, so Peek returns a copy of the entry.
	/// </summary>
	public struct menuBack {
		public string name;
		public StateFlowBase.BackMethod backMethod;
		public StateFlowBase.CloseMethod closeMethod;
		public StateFlowBase.BringBackMethod bringBackMethod;
	}
	#endregion
	
	#region 終了処理
	/// <summary>
	/// 終了処理。登録したもののうち１度も処理を実行していなければ実行しない
	/// </summary>
	protected void CloseMenuFlowWindows()
	{
		foreach( string key in menuFlowDic.Keys ) {
			UIDebug.Log("Destroy Window Menu:" + key);
			// CallQuit skips flows that have already been asked to quit.
			menuFlowDic[key].CallQuit();
		}
	}

	/// <summary>
	/// 終了待ち
	/// Quit内でエラーが発生した時。実行したものだけ待つようにしているので、待機中になることはないはず。
	/// </summary>
	/// <returns></returns>
	protected bool WaitCloseMenuFlowWindows()
	{
		bool ret = true;
		int num = 0;
		int isQuitNum = 0;
		bool isCall ;
		// The loop stops at the first flow that has not finished. For example, if the second of
		// three flows is not done, this logs "1/2" and returns false, and the caller polls again.
		foreach( string key in menuFlowDic.Keys ) {
			isCall = menuFlowDic[key].CheckQuitEnd();
			
			num++;
			if ( isCall ) { isQuitNum++; }
			
			if ( !isCall ) { 
				ret = false;
				break;
			}
		}
		
		UIDebug.Log("Wait Quit():" + isQuitNum + "/" + num);
		return ret;
	}

	/// <summary>
	/// 終了待ちの後で、delegateをコールする場合
	/// </summary>
	protected virtual void StartCloseButtonDelegate()
	{
	}
	#endregion

	#region 外部参照用
	public virtual string GetCurrentMenuName()
	{
		string menuName = string.Empty;
		// Returns an empty string when the stack is null or empty.
		if( menuBackFlowStack != null && menuBackFlowStack.Count >= 1 ) { 
			menuName = menuBackFlowStack.Peek().name;
		}
		return menuName;
	}

	public IControlTouchObject GetControlInterface()
	{
		IControlTouchObject controlStateFlowBase = null;
		if ( menuBackFlowStack.Count >= 1) {
			menuBack backData = menuBackFlowStack.Peek ();
			// Returns the flow registered under the top entry's name; when the stack is empty, the
			// result is null.
			StateFlowBase tmpStateFlow = menuFlowDic[backData.name];
			controlStateFlowBase = tmpStateFlow;
		}
		return controlStateFlowBase;
	}
	#endregion
}
