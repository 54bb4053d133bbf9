using UnityEngine;

/// <summary>
/// Button held down. After whenPressSec seconds of holding it calls methodToInvoke on
/// scriptWithMethodToInvoke once (with delay like UIButtonInvoke); from countDelay seconds of holding
/// until countUpSec it also calls countUpInvoke on countUpMono every intervalSec seconds. Moving the
/// finger further than threshold (either axis) from where it went down cancels the hold.
/// In no-collider mode the button's collider is switched off and the button watches the touches
/// itself, taking those that go down inside its area (screen pixels).
/// </summary>
public class UIButtonLongPress : MonoBehaviour
{
	public MonoBehaviour	scriptWithMethodToInvoke;
	public string			methodToInvoke;
	public float			delay;
	// 長押しと判定する秒数
	public float			whenPressSec = 1.0f;
	// これ以上動いたら長押しをやめる距離
	public Vector2			threshold = new Vector2( 10.0f, 10.0f );

	// 押し続けている間の連続呼び出し
	public MonoBehaviour	countUpMono;
	public string			countUpInvoke;
	public float			countDelay = 0.5f;
	public float			intervalSec = 0.1f;
	public float			countUpSec = float.MaxValue;

	private bool	isPress;
	private bool	isInvoked;
	private float	pressTime;
	private float	nextCountTime;
	private Vector2	startPos;
	private bool	noColliderMode;
	private bool	isStartEnd;
	private Rect	area;

	private void Start()
	{
		// 当たり判定からタッチ領域を作る
		BoxCollider box = collider as BoxCollider;
		if( box != null ) {
			Vector3 scale	= transform.lossyScale;
			float w			= box.size.x * scale.x;
			float h			= box.size.y * scale.y;
			Vector3 center	= transform.TransformPoint( box.center );
			Camera cam		= NGUICamera2DControl.GetCamera();
			Vector3 screen	= ( cam != null ) ? cam.WorldToScreenPoint( center ) : center;
			area = new Rect( screen.x - w * 0.5f, screen.y - h * 0.5f, w, h );
		}
		if( noColliderMode ) {
			SetNoColliderMode( true );
		}
		isStartEnd = true;
	}

	// Start による領域設定が終わったか
	public bool IsStartEnd()
	{
		return isStartEnd;
	}

	// タッチ領域(スクリーン座標)
	public Rect GetArea()
	{
		return area;
	}

	// タッチ領域の設定。isCenter なら rect の x,y は中心
	public void SetArea( Rect rect, bool isCenter )
	{
		if( isCenter ) {
			rect.x -= rect.width * 0.5f;
			rect.y -= rect.height * 0.5f;
		}
		area = rect;
	}

	// コライダを使わず自分でタッチを見る
	public void SetNoColliderMode( bool sw )
	{
		noColliderMode = sw;
		Collider col = collider;
		if( col != null ) {
			col.enabled = !sw;
		}
		if( !sw ) {
			isPress = false;
		}
	}

	private void OnPress( bool isPressed )
	{
		if( noColliderMode ) {
			return;
		}
		if( isPressed ) {
			BeginPress( UICamera.lastTouchPosition );
		}
		else {
			isPress = false;
		}
	}

	private void BeginPress( Vector2 pos )
	{
		isPress			= true;
		isInvoked		= false;
		pressTime		= 0.0f;
		nextCountTime	= countDelay;
		startPos		= pos;
	}

	private void Update()
	{
		Vector2 pos = UICamera.lastTouchPosition;
		if( noColliderMode ) {
			bool down, held;
			ReadInput( out pos, out down, out held );
			if( down && !isPress && area.Contains( pos ) && !UICamera.IsBlockInput() ) {
				BeginPress( pos );
			}
			else if( !held ) {
				isPress = false;
			}
		}
		if( !isPress ) {
			return;
		}

		Vector2 move = pos - startPos;
		if( Mathf.Abs( move.x ) > threshold.x || Mathf.Abs( move.y ) > threshold.y ) {
			isPress = false;
			return;
		}

		pressTime += Time.unscaledDeltaTime;
		if( !isInvoked && pressTime >= whenPressSec ) {
			isInvoked = true;
			Call( scriptWithMethodToInvoke, methodToInvoke, delay );
		}
		while( pressTime >= nextCountTime && pressTime <= countUpSec && countUpMono != null && !string.IsNullOrEmpty( countUpInvoke ) ) {
			countUpMono.SendMessage( countUpInvoke );
			nextCountTime += Mathf.Max( intervalSec, 0.001f );
		}
	}

	// 最初のタッチ(なければマウス)の位置と状態
	private static void ReadInput( out Vector2 pos, out bool down, out bool held )
	{
		if( Input.touchCount > 0 ) {
			Touch t	= Input.GetTouch( 0 );
			pos		= t.position;
			down	= t.phase == TouchPhase.Began;
			held	= t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
			return;
		}
		Vector3 m	= Input.mousePosition;
		pos			= new Vector2( m.x, m.y );
		down		= Input.GetMouseButtonDown( 0 );
		held		= Input.GetMouseButton( 0 );
	}

	private static void Call( MonoBehaviour target, string method, float time )
	{
		if( target == null || string.IsNullOrEmpty( method ) ) {
			return;
		}
		if( time == 0.0f ) {
			target.SendMessage( method );
		}
		else {
			target.Invoke( method, time );
		}
	}
}
