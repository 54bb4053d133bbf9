using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pauses playing tweens by switching them off, and remembers which ones it switched off so Revert
/// starts exactly those again where they stopped.
/// </summary>
public class TweenPauser
{
	private List<UITweener> pausedList = new List<UITweener>();

	/// <summary>
	/// pause true: switches off those of targets that are playing. pause false: starts those again.
	/// </summary>
	public void SetPause( UITweener[] targets, bool pause )
	{
		if( targets == null ) {
			return;
		}
		if( !pause ) {
			Revert( targets );
			return;
		}
		foreach( UITweener tween in targets ) {
			Pause( tween );
		}
	}

	/// <summary>
	/// pause true: switches off every tween playing in the scene. pause false: starts all paused ones again.
	/// </summary>
	public void SetPauseAutoSearch( bool pause )
	{
		if( !pause ) {
			Revert();
			return;
		}
		Object[] all = Object.FindObjectsOfType( typeof( UITweener ) );
		foreach( Object obj in all ) {
			Pause( obj as UITweener );
		}
	}

	// ポーズしたもの全てを再開
	public void Revert()
	{
		foreach( UITweener tween in pausedList ) {
			if( tween != null ) {
				tween.enabled = true;
			}
		}
		pausedList.Clear();
	}

	// targets の中でポーズしたものを再開
	public void Revert( UITweener[] targets )
	{
		if( targets == null ) {
			return;
		}
		foreach( UITweener tween in targets ) {
			if( tween != null && pausedList.Remove( tween ) ) {
				tween.enabled = true;
			}
		}
	}

	private void Pause( UITweener tween )
	{
		if( tween == null || !tween.enabled || pausedList.Contains( tween ) ) {
			return;
		}
		tween.enabled = false;
		pausedList.Add( tween );
	}
}
