using UnityEngine;

/// <summary>
/// Plays the tweens on tweenTarget (and its children when includeChildren is set) when the button
/// gets the input named by trigger: forward on the "true" half of a press, click or select, and back
/// on the "false" half. Kept in the game because its trigger is the game's AnimationOrTween.Trigger.
/// </summary>
public class UIButtonTween : MonoBehaviour
{
	public GameObject	tweenTarget;
	public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;
	public bool			includeChildren = false;

	private void OnPress( bool isPressed )
	{
		if( trigger == AnimationOrTween.Trigger.OnPress ) {
			Play( isPressed );
		}
		else if( isPressed && trigger == AnimationOrTween.Trigger.OnPressTrue ) {
			Play( true );
		}
		else if( !isPressed && trigger == AnimationOrTween.Trigger.OnPressFalse ) {
			Play( true );
		}
	}

	private void OnClick()
	{
		if( trigger == AnimationOrTween.Trigger.OnClick ) {
			Play( true );
		}
	}

	private void OnDoubleClick()
	{
		if( trigger == AnimationOrTween.Trigger.OnDoubleClick ) {
			Play( true );
		}
	}

	private void Play( bool forward )
	{
		if( !enabled ) {
			return;
		}
		GameObject target = ( tweenTarget != null ) ? tweenTarget : gameObject;
		UITweener[] tweens = includeChildren
			? target.GetComponentsInChildren<UITweener>( true )
			: target.GetComponents<UITweener>();
		foreach( UITweener tween in tweens ) {
			if( tween != null ) {
				tween.Play( forward );
			}
		}
	}
}
