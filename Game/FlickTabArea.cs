/*
 * Adapts the flick area for tabs. The collider box is chosen from colliderTable by index, and this
 * Start builds the rect without destroying the collider. The thresholds let any movement of at
 * least 5 units count as a flick, whatever its duration. A requested index is applied on the next
 * Update, which then reapplies mirroring and rebuilds the rect. Every release is judged wherever
 * it ends, and the global input block and the flick-disable flag are not checked.
 */
using UnityEngine;

public class FlickTabArea : FlickArea
{
	[System.Serializable]
	public class BoxParam
	{
		public Vector3	center;
		public Vector3	size;
	};
	const float tabAreaFlickLength = 5;
	const float tabAreaFlickSec = 9999f;

	bool mirrorFlag = false;
	[HideInInspector]
	public bool IsMirror {
		get {
			return mirrorFlag;
		}
		set {
			// Boxes are flipped once per change, because a second flip restores them; the rect is
			// rebuilt before the new flag is stored.
			if( mirrorFlag != value ) {
				MirrorFlickArea( true );
				InitRectArea();
				UpdateRectArea();
				mirrorFlag = value;
			}
		}
	}
	public BoxParam[]	colliderTable	= new BoxParam[0];
	public AudioClip	audioClip;
	public float		volume	= 1.0f;
	public float		pitch	= 1.0f;
	
	int		requestIndex;
	int		currentIndex;
	
	void Start()
	{
		requestIndex	= 0;
		// -1 differs from requestIndex 0, so the UpdateFlickAreaCollider call inside
		// StartFlickArea applies entry 0 straight away.
		currentIndex	= -1;
		mirrorFlag		= false;
		StartFlickArea();
	}
		
	public void SetFlickAreaCollider( int newIndex )
	{
		requestIndex	= newIndex;
		enableColliderUpdate	= true;
	}

	protected override bool UpdateFlickAreaCollider()
	{
		bool	ret	= false;
		
		if( currentIndex != requestIndex ) {
			if( UpdateCollider( requestIndex ) == true ) {
				currentIndex	= requestIndex;
				ret = true;
			}
			// The request is consumed even when the index is out of range; the collider then keeps
			// its old box and currentIndex its old value.
			requestIndex = -1;
			enableColliderUpdate	= false;
		}
		
		return ret;
	}
	
	bool UpdateCollider( int index )
	{
		bool	ret	= false;
		
		// Negative indices and indices past the end of colliderTable are rejected.
		if( 0 <= index &&
			index < colliderTable.Length ) {
			BoxParam	setParam	= colliderTable[ index ];
			
			_flickArea.center	= setParam.center;
			_flickArea.size		= setParam.size;
			
			ret	= true;
		}
		
		return ret;
	}

	protected override float GetFlickLength()
	{
		return tabAreaFlickLength;
	}
	
	protected override float GetFlickSec()
	{
		return tabAreaFlickSec;
	}

	protected override void Update()
	{
		if( enableJudge == false ) {
			return;
		}
		
		GameInputManager	input	= GameInputManager.Get();
		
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
				if( CheckContainsPos( ref touchPos ) == true ) {
					_startPos	= touchPos;
					_startTime	= Time.realtimeSinceStartup;
					_isWaitPress	= false;
				}
			}
		} else {
			if( input.IsAnywherePress() == false ) {
				Vector2	lastTouchPos	= input.GetLastTouchPos();
				// Judged wherever the release happens, so a swipe may end outside the area.
				Judge( lastTouchPos, Time.realtimeSinceStartup );
				_isWaitPress = true;
			}
		}
	}

	public override bool IsMirrored()
	{
		return IsMirror;
	}

	protected override void MirrorFlickArea( bool sw )
	{
		if( sw == true ) {
			// Negates the centre x of every BoxCollider on this object and its children, so a
			// fresh table entry is flipped whenever IsMirror is set.
			BoxCollider[] boxes	= gameObject.GetComponentsInChildren<BoxCollider>();
			
			foreach( BoxCollider box in boxes ) {
				Vector3	center	= box.center;
				center.x	= -center.x;
				box.center	= center;
			}
		}
	}
}
