/*
 * Detects a flick inside a screen rectangle built from a BoxCollider. Start copies the collider
 * box into a screen-space rect and then destroys the collider, and each Update then reads
 * GameInputManager's press flag. A press that starts inside the rect records a start position and
 * time. A release inside the rect lets Judge measure the swipe; if it is long and quick enough,
 * Judge stores one of eight directions and calls the flick delegate. Because Clear runs at the top
 * of each Update, a result lasts one frame. Subclasses change the thresholds, the hit test and the
 * collider handling through the virtual hooks.
 */
using UnityEngine;

public class FlickArea : NoColliderInput
{
	public BoxCollider _flickArea;
	
	/// <summary>
	/// True while waiting for a gesture to begin; false from a press inside the area until the
	/// release.
	/// </summary>
	protected bool _isWaitPress = true;
	protected bool _isFlick;
	protected UIFlickDir _flickDir = UIFlickDir.None;
	protected Vector2 _startPos = Vector2.zero;
	protected float _startTime;
	
	protected Rect _areaRect;
	// フリック判定禁止(ドロップダウン類開いてる)
	public bool disableUseFlick = false;


	/// <summary>
	/// When set, Update asks UpdateFlickAreaCollider for a new box and, if one was applied,
	/// rebuilds the rect.
	/// </summary>
	protected bool enableColliderUpdate;
	protected bool enableJudge = true;
	// 「錬成ゲーム」のためパブリック
	public static bool alchemyFlickMode = false;

	public Rect AreaRect {
		get {
			return _areaRect;
		}
		private set {
			_areaRect = value;
		}
	}
	
	protected void StartFlickArea()
	{
		if (_flickArea == null)
		{
			_flickArea = GetComponent<BoxCollider>();
		}
		Debug.Assert(_flickArea != null);
		
		_areaRect = new Rect( 0.0f, 0.0f, 0.0f, 0.0f );
		// A subclass may load its collider box here, so InitRectArea caches the box only after
		// this call.
		UpdateFlickAreaCollider();
		InitRectArea();
		UpdateRectArea();
	}
	
	// Use this for initialization
	void Start()
	{
		if( Application.isPlaying == true ) {
			StartFlickArea();
			// Once the rect is cached, this class no longer reads the collider and hit-tests
			// against the rect alone.
			Destroy( _flickArea );
		}
	}
	// Update is called once per frame
	protected virtual void Update()
	{
		if( Application.isPlaying == false ) return;
		
		if( NoColliderInput.EnableInput == false ) return;
		
		if( disableUseFlick == true ) return;
		
		if( enableJudge == false ) {
			return;
		}
		
		GameInputManager	input	= GameInputManager.Get();
		
		// Done before any judging, so a flick is reported only in the frame it was judged.
		Clear();
		
		if( enableColliderUpdate == true ) {
			if( UpdateFlickAreaCollider() == true ) {
				MirrorFlickArea( IsMirrored() );
				InitRectArea();
				UpdateRectArea();
			}
		}
		
		if (enableAreaUpdate)
		{
			UpdateRectArea();
		}
		
		if( _isWaitPress == true ) {
			if( input.IsAnywherePress() == true ) {
				Vector2	touchPos	= input.GetLastTouchPos();
				// Presses that start outside the area leave the component waiting.
				if( CheckContainsPos( ref touchPos ) == true ) {
					_startPos	= touchPos;
					_startTime	= Time.realtimeSinceStartup;
					_isWaitPress	= false;
				}
			}
		} else {
			if( input.IsAnywherePress() == false ) {
				Vector2	lastTouchPos	= input.GetLastTouchPos();
				// A release outside the area ends the gesture without a judgement.
				if( CheckContainsPos( ref lastTouchPos ) == true ) {
					Judge( lastTouchPos, Time.realtimeSinceStartup );
				}
				_isWaitPress = true;
			}
		}
	}

	protected virtual bool CheckContainsPos( ref Vector2 pos )
	{
		bool	ret	= false;

		if( AreaRect.Contains( pos ) == true ) {
			ret = true;
		}

		return ret;
	}

	/// <summary>
	/// Shifts only the cached rect. The next UpdateRectArea rebuilds the rect from the cached
	/// collider values and drops this offset.
	/// </summary>
	public void OffsetPosition( Vector3 ofs )
	{
		AreaRect = new Rect( AreaRect.xMin + ofs.x, AreaRect.yMin + ofs.y, AreaRect.width, AreaRect.height );
	}

	public bool IsFlick( out UIFlickDir dir ) {
		dir = _flickDir;
		return _isFlick;
	}
	
	public void ClearInputStatus() {
		_isWaitPress = true;
	}
	
	protected void Clear() {
		_isFlick = false;
		_flickDir = UIFlickDir.None;
	}
	
	protected void Judge( Vector2 endPos, float endTime )
	{
		Vector2	diff	= endPos - _startPos;
		
		// Both conditions must hold: the distance is at least GetFlickLength and the duration is
		// at most GetFlickSec.
		if( diff.magnitude >= GetFlickLength() &&
			( endTime - _startTime ) <= GetFlickSec() ) {
			// Adding 22.5 centres each 45-degree sector on its direction. For example, diff (10,
			// 10) gives 45 + 22.5 = 67.5, which is index 1. Diff (0, -10) gives 202.5, index 4.
			// Diff (-10, 1) gives about -61.8, then 298.2 after the wrap, index 6.
			float	angle	= Mathf.Atan2( diff.x, diff.y ) * Mathf.Rad2Deg;
			angle += 22.5f;	// ８方向に分けるために半分ずらす
			
			if( angle < 0.0f ) angle += 360.0f;

			_flickDir	= (UIFlickDir)(((int)( angle / 45.0f )) & 7 );
			_isFlick	= true;
			
			if( onFlickFunc != null ) {
				onFlickFunc( _flickDir );
			}
		}
	}
	protected virtual float GetFlickLength()
	{
		// One eighth of the screen width, for example 160 for a width of 1280.
		return 0.125f * ConstDef.GetScreenWidth();
	}
	
	protected virtual float GetFlickSec()
	{
		return UICamera.flickSec;
	}
	
	public virtual bool IsMirrored()
	{
		return false;
	}
	
	/// <summary>
	/// Does nothing here; Update calls it with IsMirrored() after a collider change.
	/// </summary>
	protected virtual void MirrorFlickArea( bool sw )
	{
	}
	
	// フリック判定コライダの更新検査
	// 戻り値は更新の有無
	protected virtual bool UpdateFlickAreaCollider()
	{
		return false;
	}
	
	// コールバック関数設定・解除
	public delegate void OnFlickDelegate( UIFlickDir dir );
	
	public void SetOnFlickDelegate( OnFlickDelegate func ) {
		onFlickFunc = func;
	}
	
	OnFlickDelegate	onFlickFunc;

	public static bool AlchemyFlickMode
	{
		get 
		{
			return alchemyFlickMode; 
		}
		set 
		{
			alchemyFlickMode = value;
		}
	}

	/// <summary>
	/// The collider box in local units, cached by InitRectArea: the bottom-left corner (centre
	/// minus half the size) and the size.
	/// </summary>
	float			orgX;
	float			orgY;
	float			orgWidth;
	float			orgHeight;

	/// <summary>
	/// When on, the rect is rebuilt every frame so that it follows the transform.
	/// </summary>
	protected bool enableAreaUpdate = false;

	protected void InitRectArea()
	{
		orgX = _flickArea.center.x - ( _flickArea.size.x / 2 );
		orgY = _flickArea.center.y - ( _flickArea.size.y / 2 );
		orgWidth = _flickArea.size.x;
		orgHeight = _flickArea.size.y;
	}

	protected void UpdateRectArea()
	{
		Rect	localRect;
		// Alchemy mode adds both the world position and the local position to the cached corner.
		if( AlchemyFlickMode == true ) {
			localRect	= new Rect( orgX + transform.position.x + this.gameObject.transform.localPosition.x,
								   	orgY + transform.position.y + this.gameObject.transform.localPosition.y, 
									orgWidth, 
									orgHeight );
		}
		else {
			localRect	= new Rect( orgX + transform.localPosition.x,
								   	orgY + transform.localPosition.y, 
									orgWidth, 
									orgHeight );
		}

		// Each conversion reads the rect and writes the result back into the same variable.
		TouchInputEventBase.ConvertAxisGUIToUnity( ref localRect, localRect );
		TouchInputEventBase.ConvertBaseToRealRect( ref localRect, localRect );
		_areaRect = localRect;
	}

	public void SetFlickAreaUpdate( bool sw )
	{
		enableAreaUpdate = sw;
	}
	
	public void SetFlickCollider( bool sw )
	{
		// Either direction clears the current flick result, and a call with the current value does
		// nothing.
		if( enableJudge != sw ) {
			if( sw == true ) {
				Clear();
			}
			else {
				Clear();
			}
			enableJudge			= sw;
		}
	}
}
