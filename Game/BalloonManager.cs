/*
 * Keeps one scene-wide instance that tracks speech balloons: the inspector-assigned `target`
 * objects plus BALLOON_MAX sets of clones of them, which Awake creates as children. Each frame
 * Update counts balloons that are active, have a `TalkBalloonWindow` with a window instance and an
 * enabled collider, and sit inside a fixed local-space rectangle. When that count moves between
 * zero and nonzero, Update toggles the virtual pad's base center. It also passes the flag to the
 * any-touch input on every frame. Each check has paired overloads: one index for `target`, or a
 * set index plus an index for the clones.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class BalloonManager : MonoBehaviour
{
	public const int		BALLOON_MAX		= 8;

	private static BalloonManager instance = null;

	public UnityEngine.GameObject[]	target = new UnityEngine.GameObject[4];
	/// <summary>
	/// Entries stay null until Awake fills them, so the counting methods need Awake to have run
	/// first.
	/// </summary>
	public TargetSet[] targetSet = new TargetSet[BALLOON_MAX];

	public class TargetSet
	{
		public UnityEngine.GameObject[] target;
	}

	private Rect	inScreen;

	public static BalloonManager Get()
	{
		return instance;
	}

	void Awake()
	{
		if( instance == null ) {
			instance = this;
		} else {
			Debug.AssertMsg (instance == null, "BalloonManager instance is already exist.");
		}

		// The rect spans x -320 to 320 and y -480 to 480 around the parent's origin, and is tested
		// against `localPosition`.
		inScreen = new Rect( -320, -480, 640, 960);

		for (int i = 0; i<BALLOON_MAX; i++)
		{
			targetSet[i] = new TargetSet();
			// Each set holds one clone for every template slot, so a four-slot `target` gives 8 ×
			// 4 = 32 clones.
			targetSet[i].target = new UnityEngine.GameObject[target.Length];
			for (int j = 0; j<targetSet[i].target.Length; j++)
			{
				targetSet[i].target[j] = NGUITools.AddChild (gameObject, target[j], true);
				// Appends the set index to the clone's name, so a clone in set 2 gets a trailing
				// "2".
				targetSet[i].target[j].name += i;
			}
		}
	}

	void OnDestroy()
	{
		instance = null;
	}

	private	bool	lastInScr = false;
	void Update()
	{
		bool inScr = false;
		if( 1 <= GetBalloonInScreenNum () ){
			inScr = true;
		}
		// The pad is switched only on a change, and `lastInScr` starts false, so nothing is sent
		// until a balloon first counts as on screen.
		if( inScr != lastInScr ){
			if( FieldGUIManager.GUIPad != null ){
				FieldGUIManager.GUIPad.SetActiveBaseCenter( inScr, VirtualPadDir8.ActiveBit.AnyTouch );
			}
		}
		lastInScr = inScr;

		if( FieldGUIManager.GUIAnyTouch != null )
		{
			// Unlike the pad, any-touch input gets the current flag on every frame.
			FieldGUIManager.GUIAnyTouch.EnableAnyTouchInput( inScr, AnyTouchInput.TouchType.Balloon );
		}
	}

	public int	GetTotalBalloonNum()
	{
		int num = 0;
		for (int i = 0; i<target.Length; i++)
		{
			if ( IsActiveBalloon(i) )
			{
				num++;
			}
		}
		for (int i = 0; i<targetSet.Length; i++)
		{
			for (int j = 0; j<targetSet[i].target.Length; j++)
			{
				if ( IsActiveBalloon(i,j) )
				{
					num++;
				}
			}
		}
		return num;
	}

	public int	GetBalloonInScreenNum()
	{
		int num = 0;
		for (int i = 0; i<target.Length; i++)
		{
			if ( IsEnableTouchBalloon(i) && IsBalloonInScreen(i) )
			{
				num++;
			}
		}
		for (int i = 0; i<targetSet.Length; i++)
		{
			for (int j = 0; j<targetSet[i].target.Length; j++)
			{
				// Clones also need their set's `IsAnyTouchOk`; template balloons skip that check.
				if ( IsEnableTouchBalloon(i,j) && IsBalloonInScreen(i,j) && FieldGUIManager.GUIBalloon.IsAnyTouchOk(i) )
				{
					num++;
				}
			}
		}
		return num;
	}

	public bool	IsBalloonInScreenAnyTouch(int index)
	{
		bool inScr = false;
		// Returns true if any clone in the set is on screen while the set allows any-touch; touch
		// enablement is not checked here.
		for (int i = 0; i<targetSet [index].target.Length; i++) {
			if (IsBalloonInScreen (index, i) && FieldGUIManager.GUIBalloon.IsAnyTouchOk (index)) {
				inScr = true;
			}
		}
		return inScr;
	}

	private	bool	IsActiveBalloon(int index)
	{
		bool	retVal = false;
		if( target[index] != null ){
			if( target[index].activeInHierarchy == true ){
				retVal = true;
			}
		}
		return retVal;
	}

	private	bool	IsActiveBalloon(int set_index, int index)
	{
		bool	retVal = false;
		if( targetSet[set_index].target[index] != null ){
			if( targetSet[set_index].target[index].activeInHierarchy == true ){
				retVal = true;
			}
		}
		return retVal;
	}

	private bool	IsEnableTouchBalloon(int index)
	{
		bool	retVal = false;
		if( IsActiveBalloon(index) == true )
		{
			TalkBalloonWindow balloon = target [index].GetComponent<TalkBalloonWindow>();
			if( balloon != null && balloon.windowInstance != null ){
				// Both the window instance and an enabled collider are needed for a balloon to
				// count as touchable.
				if( balloon.balloonCollider.enabled == true ){
					retVal = true;
				}
			}
		}
		return retVal;
	}

	private bool	IsEnableTouchBalloon(int set_index, int index)
	{
		bool	retVal = false;
		if( IsActiveBalloon(set_index, index) == true )
		{
			TalkBalloonWindow balloon = targetSet[set_index].target [index].GetComponent<TalkBalloonWindow>();
			if( balloon != null && balloon.windowInstance != null ){
				if( balloon.balloonCollider.enabled == true ){
					retVal = true;
				}
			}
		}
		return retVal;
	}

	private	bool	IsBalloonInScreen(int index)
	{
		bool	retVal = false;
		if( IsActiveBalloon(index) == true )
		{
			if( inScreen.Contains(target [index].transform.localPosition) ){
				retVal = true;
			}
		}
		return retVal;
	}

	private	bool	IsBalloonInScreen(int set_index, int index)
	{
		bool	retVal = false;
		if( IsActiveBalloon(set_index, index) == true )
		{
			if( inScreen.Contains(targetSet[set_index].target [index].transform.localPosition) ){
				retVal = true;
			}
		}
		return retVal;
	}
}
