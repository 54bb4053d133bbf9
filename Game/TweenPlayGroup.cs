using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays together the tweens of one group (UITweener.tweenGroup) on tweenTarget, and its children
/// when includeChildren is set, when it receives PlayForward or PlayReverse. Once all of them have
/// stopped, callWhenFinished is sent to eventReceiver.
/// </summary>
public class TweenPlayGroup : MonoBehaviour
{
	public GameObject	tweenTarget;
	public int			tweenGroup = 0;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public bool			resetOnPlay = false;
	public bool			includeChildren = false;
	public GameObject	eventReceiver;
	public string		callWhenFinished;

	private List<UITweener> playing = new List<UITweener>();
	private GameObject	finishReceiver;
	private string		finishMethod;

	// 設定方向に再生 (SendMessage で呼ばれる)
	private void PlayForward()
	{
		Play( true );
	}

	// 設定と逆の方向に再生 (SendMessage で呼ばれる)
	private void PlayReverse()
	{
		Play( false );
	}

	private void Play( bool forward )
	{
		GameObject target = ( tweenTarget != null ) ? tweenTarget : gameObject;
		UITweener[] tweens = includeChildren
			? target.GetComponentsInChildren<UITweener>( true )
			: target.GetComponents<UITweener>();

		playing.Clear();
		foreach( UITweener tween in tweens ) {
			if( tween == null || tween.tweenGroup != tweenGroup ) {
				continue;
			}
			bool dir;
			if( playDirection == AnimationOrTween.Direction.Toggle ) {
				// Toggle turns each tween around from the way it last went.
				dir = !tween.isForward;
			}
			else {
				dir = ( playDirection == AnimationOrTween.Direction.Forward ) == forward;
			}
			if( resetOnPlay ) {
				tween.PlayImmediate( !dir );
			}
			tween.Play( dir );
			playing.Add( tween );
		}
		finishReceiver	= eventReceiver;
		finishMethod	= callWhenFinished;
	}

	private void Update()
	{
		if( playing.Count == 0 ) {
			return;
		}
		foreach( UITweener tween in playing ) {
			if( tween != null && tween.enabled ) {
				return;
			}
		}
		playing.Clear();
		if( finishReceiver != null && !string.IsNullOrEmpty( finishMethod ) ) {
			finishReceiver.SendMessage( finishMethod, SendMessageOptions.DontRequireReceiver );
		}
	}
}
