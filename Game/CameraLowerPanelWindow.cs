/*
 * Groups every UITweener under the lower camera panel's window instance so they play as one.
 * PostCreate collects them after the window is built. StartAnimation and StopAnimation then run
 * the whole group forward or back, either normally or through PlayImmediate.
 */
using UnityEngine;

public class CameraLowerPanelWindow : GUIDelayWindow
{
	// ********************************************************************** //
	// public variables.
	// ********************************************************************** //

	// ********************************************************************** //
	// private variables.
	// ********************************************************************** //
	private UITweener[] _tweens = null;


	// ********************************************************************** //
	// public methods.
	// ********************************************************************** //

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CameraLowerPanelWindow()
	{
	}


	// ********************************************************************** //
	// protected methods.
	// ********************************************************************** //

	/// <summary>
	/// [メッセージ] ウィンドウ作成（内部処理）終了後に呼ばれます.
	/// </summary>
	/// <remarks>
	/// windowInstance、windowGameObject が使えます.
	/// </remarks>
	protected override void PostCreate()
	{
		_tweens = windowInstance.GetComponentsInChildren<UITweener>() as UITweener[];

		// Only TweenPosition components have blockInputOnPlay set to None; tweeners of other kinds
		// keep their own setting.
		foreach ( UITweener tween in _tweens ) {
			TweenPosition tweenPosition = tween as TweenPosition;
			if ( tweenPosition != null ) {
				tweenPosition.blockInputOnPlay = TweenPosition.BlockInputOnPlay.None;
			}
		}
	}


	// ********************************************************************** //
	// public methods.
	// ********************************************************************** //

	/// <summary>
	/// 再生
	/// </summary>
	public void StartAnimation( bool immediate = false )
	{
		// Both branches pass true to run toward the shown state, and StopAnimation passes false to
		// run the same tweeners back.
		foreach ( UITweener tween in _tweens ) {
			if ( immediate ) {
				tween.PlayImmediate( true );
			} else {
				tween.Play( true );
			}
		}
	}


	/// <summary>
	/// 停止
	/// </summary>
	public void StopAnimation( bool immediate = false )
	{
		foreach ( UITweener tween in _tweens ) {
			if ( immediate ) {
				tween.PlayImmediate( false );
			} else {
				tween.Play( false );
			}
		}
	}
}
