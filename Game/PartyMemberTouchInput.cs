/*
 * Turns a click on this object's BoxCollider into a call to a named method on another script, made
 * at once or after a delay, followed by the confirm sound. Start finds the collider, disables it,
 * zeroes its box and clears the target. Callers must then set the box, enable it and set the
 * invoke parameters before clicks do anything.
 */
using UnityEngine;

public class PartyMemberTouchInput : MonoBehaviour 
{
	public MonoBehaviour	scriptWithMethodToInvoke;
	public string 			methodToInvoke;
	public float 			delay;
	
	private BoxCollider		box				= null;
	private bool 			enableBoxCollider;
	protected UIBlockInputCounter mBlockInputCounter;

	private void Awake()
	{
		enableBoxCollider	= false;
	}

	void Start () 
	{
		box = gameObject.GetComponent<BoxCollider>();
		InitPartyMemberTouch();

	}
	
	void InitPartyMemberTouch()
	{
		if( box != null )
		{
			box.enabled = false;
			box.center = Vector3.zero;
			box.size = Vector3.zero;
		}

		SetInvokeParameter( null, string.Empty, 0 );
	}
	protected void OnBlockInput( bool block )
	{
		mBlockInputCounter.Block( block );
	}

	// コライダの有効/動作設定
	public void EnableCollider( bool sw )
	{
		// The cached flag, not the collider, decides whether anything changes, so a call that
		// matches the flag does nothing even if box.enabled was changed elsewhere.
		if( enableBoxCollider != sw ) {
			if( box != null ) {
				if( sw == true ) {
					box.enabled = true;
				}
				else {
					box.enabled = false;
				}
			}
			enableBoxCollider	= sw;
		}
	}
	
	// コライダの有効/動作状態を得る
	public bool IsEnableCollider()
	{
		return enableBoxCollider;
	}
	
	// コライダ範囲設定
	public void SetCollider( Vector3 pos, Vector3 size )
	{
		if( box != null ) {
			box.center = pos;
			box.size = size;
		}
	}
	
	// コライダ範囲設定
	public void SetCollider( ref Rect rect, float posZ = 0.0f )
	{
		if( box != null ) {
			box.center	= new Vector3( rect.center.x, rect.center.y, posZ );
			// The rect supplies x, y, width and height; the depth is fixed at 1.
			box.size	= new Vector3( rect.width, rect.height, 1.0f );
		}
	}
	
	private void OnClick()
	{
		// Blocked clicks return before both the method call and the sound.
		if( mBlockInputCounter.IsBlock ) {
			return;
		}
		PlayInvoke();
		GUISound.PlaySystemSe( SystemSeCall.SystemSeId.SY_OK );
	}
	
	public void SetInvokeParameter( MonoBehaviour mono, string funcName, float time )
	{
		scriptWithMethodToInvoke	= mono;
		methodToInvoke				= funcName;
		delay						= time;
	}

	private void PlayInvoke()
	{
		
		UIDebug.Log ("Click :" + gameObject.name);
		
		if ( scriptWithMethodToInvoke != null )
		{
			// A zero delay calls SendMessage immediately; any other value makes Invoke schedule
			// the method on the target after that many seconds.
			if ( delay == 0f ) {
				scriptWithMethodToInvoke.SendMessage(methodToInvoke);
			}
			else {
				scriptWithMethodToInvoke.Invoke( methodToInvoke, delay );
			}
		}
		else
		{
			return;
		}
	}

}
