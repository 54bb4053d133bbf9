/*
 * Fades UI brightness over time through one shared ColorChanger. Start records the endpoints and a
 * rate, and Update, called each frame, advances a 0 to 1 ratio and applies the interpolated
 * brightness. The brightness goes either to the widgets given by SetUIWidget (specification mode)
 * or to an auto-searched set. End jumps to the final value, and Revert undoes the change through
 * the ColorChanger. SetUIWidget asserts specification mode, so call Start with isSpecification
 * true first.
 */
using Debug = cpp.Debug;
using UnityEngine;

public static class FadeBrightness {
	public enum FadeType {
		None,			//デフォルトのダミー
		All,			//すべて暗くする
		Widget			//UIWidgetだけ暗くする
	}

	private static float			_startBrightness;
	private static float			_endBrightness;
	private static float			_speed;
	private static float			_fadeRatio;
	private static bool				_isFading;
	private static UIWidget[]		_widget;
	private static bool				_isSpecification;

	private static ColorChanger		localColorChanger = new ColorChanger();
	public static ColorChanger		colorChanger {
		get {
			return localColorChanger;
		}
	}


	public static void Start(float startBrightness, float endBrightness, float time, bool isSpecification = false) {
		_startBrightness		= startBrightness;
		_endBrightness			= endBrightness;
		// Example: time 0.5 gives speed 2, so at 60 fps the ratio grows about 0.033 per frame and
		// finishes after about 30 frames; time 0 gives infinity and finishes on the first Update.
		_speed					= 1.0f / time;
		_fadeRatio				= 0.0f;
		_isFading				= true;
		_isSpecification		= isSpecification;
	}
	public static void SetUIWidget( UIWidget[] widget ) {
		Debug.AssertMsg( _isSpecification, "Not widget specification mode!" );

		_widget	= widget;
	}

	/// <summary>
	/// Does nothing unless a fade is running.
	/// </summary>
	public static void End() {
		if( _isFading ) {
			// End applies to the same targets as Update.
			if( _isSpecification ) {
				colorChanger.ChangeBrightness( _widget, _endBrightness, false );
			}else{
				colorChanger.ChangeBrightnessAutoSearch( _endBrightness, false );
			}

			_isFading		= false;
		}
	}
	public static bool IsFading() {
		return _isFading;
	}

	public static void Update() {
		if( _isFading ) {
			_fadeRatio		+= _speed * Time.deltaTime;

			float			brightness;
			// Mathf.Lerp clamps the ratio, so the overshoot on the last frame still yields exactly
			// _endBrightness.
			brightness		= Mathf.Lerp( _startBrightness, _endBrightness, _fadeRatio );
			if( _isSpecification ) {
				colorChanger.ChangeBrightness( _widget, brightness, false );
			}else{
				colorChanger.ChangeBrightnessAutoSearch( brightness, false );
			}			

			if( _fadeRatio >= 1.0f ) {
				_isFading	= false;
			}
		}
	}

	public static void Revert() {
		if( _isSpecification ) {
			colorChanger.Revert( _widget );
		}else{
			colorChanger.Revert();
		}
	}
}
