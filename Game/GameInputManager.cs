/*
 * Collects global press, click and drag state from UICamera, which Start registers to send its
 * events here, and exposes that state through the static Get. Get returns null until Awake has
 * run. When each input update begins, the press flag is copied into an old flag for new-press
 * detection and the click flag is cleared. While ME blocking is on, UI input is locked for as long
 * as the streaming ME plays.
 */
using UnityEngine;

public class GameInputManager : MonoBehaviour
{
	// インタフェース
	public static GameInputManager		inputManager	= null;
	public GameInputEvent settingInputEvent;
	public static GameInputEvent	inputEvent;

	bool _isAnywherePress;
	bool _isAnywhereClick;
	bool _isAnywherePressOld;
	
	// クリック位置
	Vector2 _beginTouchPos		= Vector2.zero;
	Vector2 _lastTouchPos		= Vector2.zero;

	// 現在位置
	Vector2 _nowTouchPos		= Vector2.zero;
	
	// ME演奏中入力拒否
	bool _mePlaying		= false;
	/// <summary>
	/// On by default; turning it off releases a held lock at the next input update.
	/// </summary>
	bool _meInputBlock	= true;

	// インスタンスの取得
	public static GameInputManager Get()
	{
		return inputManager;
	}

	public static GameInputEvent GetEvent()
	{
		return inputEvent;
	}

	// Use this for initialization
	void Awake()
	{
		inputManager = this;
	}

	void Start()
	{
		inputEvent		= settingInputEvent;
		UICamera.genericEventHandler = gameObject;
	}

	void OnDestroy()
	{
		// The statics are cleared only while memory leaks are measured; otherwise they keep
		// pointing at this destroyed instance.
		if( UIDebug.IsMeasuresMemoryLeak == true ) {
			inputManager	= null;
			inputEvent		= null;
		}
	}

	public void ResetGameInputEvent( GameInputEvent evt )
	{
		UIDebug.Log("GameInputManager Success");
		settingInputEvent	= evt;
		inputEvent		= evt;
	}

	// 公開用関数
	public bool IsAnywherePress()
	{
		return _isAnywherePress;
	}
	
	public bool IsAnywhereClick()
	{
		return _isAnywhereClick;
	}
	
	public bool IsAnywhereNewPress()
	{
		return _isAnywherePress && ( _isAnywherePressOld == false );
	}
	
	public Vector2 GetBeginTouchPos()
	{
		return _beginTouchPos;
	}

	public Vector2 GetLastTouchPos()
	{
		return _lastTouchPos;
	}
	
	public Vector2 GetNowTouchPos()
	{
		return _nowTouchPos;
	}
	
	public void SetMeInputBlock( bool block )
	{
		_meInputBlock	= block;
	}

	void OnBeginInputUpdate()
	{
		CheckInputLockByPlayMe();
	
		_isAnywherePressOld = _isAnywherePress;
		_isAnywhereClick = false;
	}
	
	void OnPress( bool isPressed )
	{
		// Taken only when the state changes from released to pressed, so repeated press events
		// keep the first point.
		if( isPressed == true && _isAnywherePress == false ) {
			_beginTouchPos = UICamera.lastTouchPosition;
		}
		_isAnywherePress = isPressed;
		_lastTouchPos = UICamera.lastTouchPosition;
		_nowTouchPos = UICamera.lastTouchPosition;
	}

	void OnClick()
	{
		// In debug high-speed mode, a click with S held flips the sub flag and switches the target
		// frame rate between 60 and 30.
		if( DebugDefs.SCRIPT_DEBUG_HIGH_SPEED &&
			Input.GetKey( KeyCode.S ) ) {
			DebugDefs.SCRIPT_DEBUG_HIGH_SPEED_SUB	= !DebugDefs.SCRIPT_DEBUG_HIGH_SPEED_SUB;
			if( DebugDefs.SCRIPT_DEBUG_HIGH_SPEED_SUB == true ) {
				Application.targetFrameRate = 60;
			}
			else {
				Application.targetFrameRate = 30;
			}
		}

		_isAnywhereClick = true;
	}

	void OnDrag()
	{
		_nowTouchPos = UICamera.lastTouchPosition;
	}

	void CheckInputLockByPlayMe()
	{
		if( _meInputBlock == false ) {
			if( _mePlaying == true ) {
				_mePlaying	= false;
				UICamera.UnlockInput( this.gameObject.name );
			}
			return;
		}
		
		// Lock and unlock are called only on a change of state, so they stay paired under this
		// object's name.
		bool	playMe	= dq_sound.IsNowPlayingStreamingMe( 0 );
		if( _mePlaying != playMe ) {
			_mePlaying	= playMe;
			if( _mePlaying == true ) {
				UICamera.LockInput( this.gameObject.name );
			}
			else {
				UICamera.UnlockInput( this.gameObject.name );
			}
		}
	}
}
