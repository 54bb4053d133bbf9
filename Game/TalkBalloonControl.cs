/*
 * Manages eight talk-balloon slots, each with four window variants (talk normal/active, other
 * normal/active) taken from BalloonManager in Start. A caller claims a slot with GetBalloonIndex,
 * gives it a type with SetDisplayType, and shows or hides it with EnableDisplay. ChangeBalloonPtn,
 * StartAction and StopAction swap which variant is current. Taps arrive through the PressN
 * methods, whose names Start writes into each window. Press records the slot, marks it touched and
 * locks balloon input, and unless fromAuto is set it arms a delegate that Update fires after
 * CALL_DELAY_TIME. After UpdateNearNo has been called, Update also keeps a "next" balloon chosen
 * by rank with its scale tween running, and PressFromAnyTouch presses that balloon.
 */
using UnityEngine;
using System;

public class TalkBalloonControl : MonoBehaviour
{
	/// <summary>
	/// This is the threshold for callDelayTime, which Update grows by GameDeltaFrame.GetDeltaTime()
	/// every frame after a manual press.
	/// </summary>
	private const float CALL_DELAY_TIME = 0.15f;

	/// <summary>
	/// Per-slot state. targetObject is whichever of the four variant windows is currently in use,
	/// and balloonType/balloonPtn record which one that is.
	/// </summary>
	private class Param
	{
		public TalkBalloonWindow targetObjectTalkNormal = null;
		public TalkBalloonWindow targetObjectTalkActive = null;
		public TalkBalloonWindow targetObjectOther = null;
		public TalkBalloonWindow targetObjectOtherActive = null;

		public bool	 displayFlag = false;
		public BalloonType balloonType = BalloonType.Talk;
		public BalloonPtn balloonPtn = BalloonPtn.A;
		public TalkBalloonWindow		targetObject = null;
		public BalloonPressDelegate	pressDelegate = null;
		/// <summary>
		/// Slots are sorted by playerNearNo in ascending order by GetNextIndex, and a rank of 0 is
		/// the one UpdateNearNo treats as nearest. cameraNearNo sets collider z and sprite depth in
		/// SettingWindow.
		/// </summary>
		public int	playerNearNo = 0;
		public int	cameraNearNo = 0;
		/// <summary>
		/// touchFlag marks a balloon already pressed, and GetNextIndex skips it on its first pass.
		/// When anyTouchReactionFlag is false, the balloon is left out of next-balloon selection
		/// and its scale tween is never turned on.
		/// </summary>
		public bool touchFlag = false;
		public bool anyTouchReactionFlag = false;
	}

	/// <summary>
	/// Carries each slot's touched flag out through SaveSaveParam and back in through
	/// RestoreSaveParam.
	/// </summary>
	public class SaveParam
	{
		public bool touchFlag = false;
	}

	/// <summary>
	/// Pairs a slot index with its rank, so that sorting by rank still tells which slot each entry
	/// came from.
	/// </summary>
	private struct sSortInfo
	{
		public int index;
		public int playerNearNo;
	}

	/// <summary>
	/// Slot of the last accepted press, read by Update, GetPosition() and EnableDisplay. It starts
	/// at 0 until a press sets it.
	/// </summary>
	public int pressIndex { get; private set; }

	/// <summary>
	/// Template windows. GetBaseWindow hands one of these to SetUISpriteDepth as the base for each
	/// slot's matching variant.
	/// </summary>
	public TalkBalloonWindow	targetObjectTalkNormal = null;
	public TalkBalloonWindow	targetObjectTalkActive = null;
	public TalkBalloonWindow	targetObjectOther = null;
	public TalkBalloonWindow	targetObjectOtherActive = null;

	public float vibrateTime = 0.1f;
	public float vibrateWidth = 8f;
	public float vibrateSpeed = 360f * 2;

	/// <summary>
	/// Eight slots. The literal 8 also appears in Start's initial rank, GetNextIndex's sort array
	/// and the save loops, so a size change has to update all of them together.
	/// </summary>
	private Param[]	mParam = new Param[8];
	/// <summary>
	/// Rank of the last pressed balloon. GetNextIndex's second pass skips balloons ranked at or
	/// below it.
	/// </summary>
	private int pressPlayerNearNo = 0;

	/// <summary>
	/// True from a manual press until its delayed delegate runs. While it is set, further presses
	/// do not change pressIndex, and next-balloon processing is paused.
	/// </summary>
	private bool	isCallDelegate = false;
	private float	callDelayTime = 0f;

	/// <summary>
	/// isUpdateNearNo is set by UpdateNearNo and cleared by PressFromAnyTouch, and it gates
	/// next-balloon processing in Update. nextIndex is -1 whenever no next balloon is selected.
	/// </summary>
	private bool	isUpdateNearNo = false;
	private int		nextIndex = -1;

	private bool	isNearestTouched = false;

	/// <summary>
	/// Lets EnableDisplay release the input lock only while LockBalloon's lock is in place.
	/// </summary>
	private bool	isLocked = false;


	private void Awake()
	{
		// Allocating the Param objects in Awake means they exist before any Start in the scene
		// runs; Start fills in their windows later.
		for( int i = 0; i < mParam.Length; i++ )
		{
			mParam[i] = new Param();
		}
		isCallDelegate		= false;
		isNearestTouched	= false;
		isUpdateNearNo		= false;
		nextIndex			= -1;
	}

	private void Start()
	{
		StopAction();

		for( int i = 0; i < mParam.Length; i++ )
		{
			mParam[i].displayFlag = false;
			mParam[i].touchFlag = false;
			mParam[i].anyTouchReactionFlag = true;
			// A rank of 8 sorts an unranked slot after any slot given a lower rank.
			mParam[i].playerNearNo = 8;
			// BalloonManager's target order is 0 active talk, 1 normal talk, 2 other, 3 other
			// active. Each slot starts on its normal talk window.
			mParam[i].targetObjectTalkNormal = BalloonManager.Get().targetSet[i].target[1].GetComponent<TalkBalloonWindow>();
			mParam[i].targetObjectTalkActive = BalloonManager.Get().targetSet[i].target[0].GetComponent<TalkBalloonWindow>();
			mParam[i].targetObjectOther = BalloonManager.Get().targetSet[i].target[2].GetComponent<TalkBalloonWindow>();
			mParam[i].targetObjectOtherActive = BalloonManager.Get().targetSet[i].target[3].GetComponent<TalkBalloonWindow>();
			mParam[i].targetObject = mParam[i].targetObjectTalkNormal;

			// The first invokeInf entry of every variant gets the matching method name (for
			// example "Press3" for slot 3), so the PressN methods below must keep these names.
			var method = "Press" + i.ToString();
			mParam[i].targetObjectTalkNormal.invokeInf[ 0 ].invoke = method;
			mParam[i].targetObjectTalkActive.invokeInf[ 0 ].invoke = method;
			mParam[i].targetObjectOther.invokeInf[ 0 ].invoke = method;
			mParam[i].targetObjectOtherActive.invokeInf[ 0 ].invoke = method;
		}
	}

	private void Update()
	{
		if( isCallDelegate )
		{
			// The delegate fires on the first frame the accumulated time reaches 0.15. If the slot
			// has no delegate, isCallDelegate stays true, and later presses neither change
			// pressIndex nor arm a new call.
			callDelayTime += GameDeltaFrame.GetDeltaTime();

			if( callDelayTime >= CALL_DELAY_TIME )
			{
				if( mParam[pressIndex].pressDelegate != null )
				{
					mParam[pressIndex].pressDelegate();
					isCallDelegate = false;
				}
			}
		}

		// Next-balloon selection waits until no delayed press is pending.
		if( !isCallDelegate && isUpdateNearNo )
		{
			ProcNextWindowScale();
		}
	}

	/// <summary>
	/// Clears the touched flags and stops the scale tweens on both normal windows; the active
	/// windows are left untouched. Passing true makes later UpdateNearNo calls mark the rank-0
	/// balloon as touched.
	/// </summary>
	public void Reset( bool is_nearest_touched = false )
	{
		for( int i = 0; i < mParam.Length; i++ )
		{
			mParam[i].touchFlag = false;
			mParam[i].targetObjectTalkNormal.SetEnableTweenScale( false );
			mParam[i].targetObjectOther.SetEnableTweenScale( false );
		}

		isNearestTouched	= is_nearest_touched;
		nextIndex			= -1;
	}

	/// <summary>
	/// Claims the first slot whose displayFlag is false. Claiming does not set displayFlag, so
	/// EnableDisplay(true, index) must follow, or the same slot is handed out again. With all eight
	/// slots displayed, index stays -1 and mParam[-1] throws IndexOutOfRangeException.
	/// </summary>
	public int GetBalloonIndex( int player_near_no = -1, int camera_near_no = -1 )
	{
		int index = -1;
		for( int i = 0; i < mParam.Length; i++ )
		{
			if( mParam[i].displayFlag )
			{
				continue;
			}

			index = i;
			break;
		}

		mParam[index].playerNearNo = player_near_no;
		mParam[index].cameraNearNo = camera_near_no;
		mParam[index].touchFlag = false;
		SettingWindow( index );

		return index;
	}

	/// <summary>
	/// isUpdateNearNo is set even when the index is rejected. Windows are re-layered only when
	/// either rank changes. The method returns false only for an out-of-range index.
	/// </summary>
	public bool UpdateNearNo( int index, int player_near_no, int camera_near_no )
	{
		bool ret = false;

		isUpdateNearNo = true;		
		if( index < 0 || index >= mParam.Length )
		{
			return ret;
		}

		if( mParam[index].playerNearNo != player_near_no ||
			mParam[index].cameraNearNo != camera_near_no )
		{
			mParam[index].playerNearNo = player_near_no;
			mParam[index].cameraNearNo = camera_near_no;
			SettingWindow( index );
		}

		// With isNearestTouched set, the rank-0 balloon counts as already touched, so GetNextIndex
		// passes over it on its first sweep.
		if( isNearestTouched && player_near_no == 0 )
		{
			mParam[index].touchFlag = true;
		}

		ret = true;

		return ret;
	}

	/// <summary>
	/// Pushes the camera rank into all four variants. It sets collider z, and it sets sprite depth
	/// relative to the template window of the same type and pattern.
	/// </summary>
	private void SettingWindow( int index )
	{
		mParam[index].targetObjectTalkNormal.SetColliderPosZ( mParam[index].cameraNearNo );
		mParam[index].targetObjectTalkActive.SetColliderPosZ( mParam[index].cameraNearNo );
		mParam[index].targetObjectOther.SetColliderPosZ( mParam[index].cameraNearNo );
		mParam[index].targetObjectOtherActive.SetColliderPosZ( mParam[index].cameraNearNo );

		mParam[index].targetObjectTalkNormal.SetUISpriteDepth( mParam[index].cameraNearNo,
														 GetBaseWindow( BalloonType.Talk, BalloonPtn.A ) );
		mParam[index].targetObjectTalkActive.SetUISpriteDepth( mParam[index].cameraNearNo,
														 GetBaseWindow( BalloonType.Talk, BalloonPtn.B ) );
		mParam[index].targetObjectOther.SetUISpriteDepth( mParam[index].cameraNearNo,
														GetBaseWindow( BalloonType.Other, BalloonPtn.A ) );
		mParam[index].targetObjectOtherActive.SetUISpriteDepth( mParam[index].cameraNearNo,
														GetBaseWindow( BalloonType.Other, BalloonPtn.B ) );
	}

	/// <summary>
	/// Returns null for any type and pattern pair outside Talk/Other × A/B.
	/// </summary>
	private TalkBalloonWindow GetBaseWindow( BalloonType type, BalloonPtn ptn )
	{
		TalkBalloonWindow ret = null;

		switch( type )
		{
		case BalloonType.Talk:
			{	
				if( ptn == BalloonPtn.A )
				{
					ret = targetObjectTalkNormal;
				}
				else if( ptn == BalloonPtn.B )
				{
					ret = targetObjectTalkActive;
				}
			}
			break;
		case BalloonType.Other:
			{
				if( ptn == BalloonPtn.A )
				{
					ret = targetObjectOther;
				}
				else if( ptn == BalloonPtn.B )
				{
					ret = targetObjectOtherActive;
				}
			}
			break;
		}

		return ret;
	}

	/// <summary>
	/// Keeps nextIndex current every frame. If none is selected, it picks one. If the selected
	/// balloon is no longer on screen for any-touch, it turns that balloon's tween off and picks
	/// again. It then starts the tween on the chosen balloon if the tween is not already running.
	/// </summary>
	private void ProcNextWindowScale()
	{
		if( nextIndex == -1 )
		{
			nextIndex = GetNextIndex();
		}
		else if( BalloonManager.Get().IsBalloonInScreenAnyTouch( nextIndex ) == false )
		{
			SettingWindowScale( nextIndex, false );

			nextIndex = GetNextIndex();
		}

		if( nextIndex != -1 && mParam[nextIndex].targetObject.IsEnableTweenScale() == false )
		{
			SettingWindowScale( nextIndex, true );
		}
	}

	/// <summary>
	/// Sorts slots by ascending rank and sweeps the sorted list with wraparound for 25 steps (cnt
	/// 0–24). The first eight steps skip touched balloons. The next eight skip ranks at or below
	/// pressPlayerNearNo. The rest take the first eligible balloon. Example: every eligible balloon
	/// is touched, pressPlayerNearNo is 1 and the ranks are 0, 1 and 2; pass one finds nothing, and
	/// pass two skips 0 and 1 and returns the rank-2 slot. Array.Sort is not stable, so slots with
	/// equal ranks may come out in either order.
	/// </summary>
	private int GetNextIndex()
	{
		int ret = -1;
		int inScreenNum = BalloonManager.Get().GetBalloonInScreenNum();
		// Returns -1 when BalloonManager reports no balloon on screen.
		if( inScreenNum < 1 )
		{
			return ret;
		}

		// Sized 8 to match mParam; indexing it with a larger mParam would go out of range.
		sSortInfo[] sort = new sSortInfo[8];
		for( int i = 0; i < mParam.Length; i++ )
		{
			sort[i].index = i;
			sort[i].playerNearNo = mParam[i].playerNearNo;
		}
		Array.Sort( sort, (a, b) =>
		{
			int sort_ret;

			if( a.playerNearNo > b.playerNearNo )
			{
				sort_ret = 1;
			}
			else if( a.playerNearNo < b.playerNearNo )
			{
				sort_ret = -1;
			}
			else
			{
				sort_ret = 0;
			}

			return sort_ret;
		} );

		for( int i = 0, cnt = 0; cnt <= mParam.Length * 3; i++, cnt++ )
		{
			if( i >= sort.Length )
			{
				i = 0;
			}

			if( mParam[sort[i].index].displayFlag == false )
			{
				continue;
			}

			if( mParam[sort[i].index].anyTouchReactionFlag == false )
			{
				continue;
			}
			if( BalloonManager.Get().IsBalloonInScreenAnyTouch( sort[i].index ) == false )
			{
				continue;
			}

			if( mParam[sort[i].index].touchFlag == true && cnt < mParam.Length )
			{
				// 一周目。touchFlagが立っているものはスルー。
				continue;
			}
			if( cnt >= mParam.Length && cnt < mParam.Length*2 &&
				sort[i].playerNearNo <= pressPlayerNearNo )
			{
				// 二周目。前回以下のものはスルー。
				continue;
			}

			ret = sort[i].index;
			break;
		}

		return ret;
	}

	/// <summary>
	/// Balloons excluded from any-touch, and balloons on pattern B, never have their tween toggled
	/// here.
	/// </summary>
	private void SettingWindowScale( int index, bool enable )
	{
		if( mParam[index].anyTouchReactionFlag == true &&
			mParam[index].balloonPtn != BalloonPtn.B )
		{
			mParam[index].targetObject.SetEnableTweenScale( enable );
		}
	}

	public bool IsDisplay( int index )
	{
		return mParam[index].displayFlag;
	}

	/// <summary>
	/// True if any slot's current window is active in the hierarchy, whether or not its displayFlag
	/// is set.
	/// </summary>
	public bool IsActive()
	{
		bool enable = false;
		for( int i = 0; i < mParam.Length; i++ )
		{
			if( mParam[i].targetObject != null &&
				mParam[i].targetObject.gameObject.activeInHierarchy == true )
			{
				enable = true;
				break;
			}
		}
		return enable;
	}

	public bool IsAnyTouchOk( int index )
	{
		return mParam[index].anyTouchReactionFlag;
	}

	public void SetPressDelegate( BalloonPressDelegate dFunc, int index )
	{
		mParam[index].pressDelegate = dFunc;
	}

	private void Press()
	{
	}

	// AUTOから呼び出される
	public void Press( int index, bool fromAuto = false )
	{
		// The first press records the slot and its rank. A second press while a delegate is
		// pending only stops and disables that window. fromAuto records the touch but arms no
		// delegate, so no pressDelegate runs for it. Every path stops the tween, disables the
		// collider and locks balloon input through FieldGUIManager.
		UIDebug.Log( "Press() index=" + index );

		if( isCallDelegate == false )
		{
			pressIndex = index;
			pressPlayerNearNo		= mParam[index].playerNearNo;
			mParam[index].touchFlag	= true;

			if( fromAuto == false )
			{
				isCallDelegate = true;
				callDelayTime = 0f;
			}
		}

		mParam[index].targetObject.SetEnableTweenScale( false );
		mParam[index].targetObject.EnableCollider( false );

		FieldGUIManager.GUIBalloon.LockBalloon();
	}
	/// <summary>
	/// Each PressN is reached through the method name that Start assigns to slot N's windows.
	/// </summary>
	private void Press0 (){ Press(0, false); }
	private void Press1 (){ Press(1, false); }
	private void Press2 (){ Press(2, false); }
	private void Press3 (){ Press(3, false); }
	private void Press4 (){ Press(4 , false); }
	private void Press5 (){ Press(5 , false); }
	private void Press6 (){ Press(6 , false); }
	private void Press7 (){ Press(7 , false); }
	private void Press8 (){ Press(8 , false); }
	private void Press9 (){ Press(9 , false); }
	private void Press10(){ Press(10, false); }
	private void Press11(){ Press(11, false); }
	private void Press12(){ Press(12, false); }
	private void Press13(){ Press(13, false); }
	private void Press14(){ Press(14, false); }
	private void Press15(){ Press(15 , false); }

	/// <summary>
	/// Presses the balloon chosen by ProcNextWindowScale, but only if it is still on screen for
	/// any-touch and no delegate is pending; it plays that balloon's click animation and the OK
	/// sound. Clearing isUpdateNearNo stops next-balloon selection until UpdateNearNo is called
	/// again.
	/// </summary>
	private void PressFromAnyTouch()
	{
		UIDebug.Log( "Balloon:PressFromAnyTouch()" );

		if( nextIndex != -1 && isCallDelegate == false &&
			BalloonManager.Get().IsBalloonInScreenAnyTouch( nextIndex ) == true )
		{
			mParam[nextIndex].targetObject.PlayClickAnimation();
			GUISound.PlaySystemSe( SystemSeCall.SystemSeId.SY_OK );
			Press( nextIndex, false );

			isUpdateNearNo = false;
			nextIndex = -1;
		}
	}

	/// <summary>
	/// Only x and y are taken from the touch, and z stays as it was. Only the current window moves;
	/// another variant takes this position when ChangeTalkObject switches to it.
	/// </summary>
	public void SetPosition( Vector3 touch_gui_pos, int index )
	{
		Vector3 pos = mParam[index].targetObject.transform.position;
		pos.x = touch_gui_pos.x;
		pos.y = touch_gui_pos.y;
		mParam[index].targetObject.transform.position = pos;
	}

	public Vector3 GetPosition()
	{
		return GetPosition( pressIndex );
	}

	public Vector3 GetPosition( int index )
	{
		return mParam[index].targetObject.transform.position;
	}

	/// <summary>
	/// Hides the current window, selects the normal window of the new type and shows it. It also
	/// resets the pattern to A and stores whether the balloon takes part in any-touch.
	/// </summary>
	public void SetDisplayType( BalloonType type, int index, bool is_any_touch_reaction = true )
	{
		mParam[index].targetObject.gameObject.SetActive( false );
		mParam[index].targetObject = null;
		switch( type )
		{
		case BalloonType.Talk:
			mParam[index].targetObject = mParam[index].targetObjectTalkNormal;
			break;
		case BalloonType.Other:
			mParam[index].targetObject = mParam[index].targetObjectOther;
			break;
		}
		mParam[index].targetObject.gameObject.SetActive( true );
		mParam[index].balloonType = type;
		mParam[index].balloonPtn = BalloonPtn.A;
		mParam[index].anyTouchReactionFlag = is_any_touch_reaction;
	}

	/// <summary>
	/// Returns early if the slot already has the requested state. Hiding the last-pressed slot
	/// while input is locked releases the lock. The window is activated in both cases; hiding goes
	/// through the fade calls below.
	/// </summary>
	public void EnableDisplay( bool on, int index, bool isQuick = false )
	{
		if( mParam[index].displayFlag == on )
		{
			return;
		}

		if( on == false && pressIndex == index && isLocked == true )
		{
			FieldGUIManager.GUIBalloon.UnlockBalloon();
		}

		mParam[index].displayFlag = on;
		mParam[index].targetObject.gameObject.SetActive( true );

		if( mParam[index].displayFlag == true )
		{
			switch( mParam[index].balloonType )
			{
			case BalloonType.Talk:
				SetControlStateInChildren( mParam[index].targetObject, mParam[index].targetObjectTalkActive, true, false, isQuick );
				break;
			case BalloonType.Other:
				SetControlStateInChildrenOther( mParam[index].targetObject, mParam[index].targetObjectOtherActive, true, false );
				break;
			}
		}
		else
		{
			switch( mParam[index].balloonType )
			{
			case BalloonType.Talk:
				SetControlStateInChildren( mParam[index].targetObject, mParam[index].targetObjectTalkActive, false, false, isQuick );
				break;
			case BalloonType.Other:
				SetControlStateInChildrenOther( mParam[index].targetObject, mParam[index].targetObjectOtherActive, false, false );
				break;
			}
		}
		mParam[index].targetObject.EnableCollider( mParam[index].displayFlag );
		
		// Hiding the selected next balloon turns its tween off and clears the selection, so
		// ProcNextWindowScale picks a new one.
		if( on == false && index == nextIndex )
		{
			UIDebug.Log( "nextIndex=" + nextIndex );

			SettingWindowScale( nextIndex, false );
			nextIndex = -1;
		}
	}

	/// <summary>
	/// Switches every Talk-type slot to its active window and leaves Other-type slots alone.
	/// StopAction below does the reverse with the normal window.
	/// </summary>
	public void StartAction()
	{
		for( int i = 0; i < mParam.Length; i++ )
		{
			switch( mParam[i].balloonType )
			{
			case BalloonType.Talk:
				ChangeTalkObject( mParam[i].targetObjectTalkActive, i );
				break;
			}
		}
	}

	public void StopAction()
	{
		for( int i = 0; i < mParam.Length; i++ )
		{
			switch( mParam[i].balloonType )
			{
			case BalloonType.Talk:
				ChangeTalkObject( mParam[i].targetObjectTalkNormal, i );
				break;
			}
		}
	}

	/// <summary>
	/// Returns true only when the window actually changed. balloonPtn is updated either way, and
	/// SettingWindowScale reads it to skip pattern B.
	/// </summary>
	public bool ChangeBalloonPtn( BalloonPtn ptn, int index )
	{
		bool ret = false;
		switch( mParam[index].balloonType )
		{
		case BalloonType.Talk:
			{
				if( ptn == BalloonPtn.A )
				{
					ret = ChangeTalkObject( mParam[index].targetObjectTalkNormal, index );
				}
				else if( ptn == BalloonPtn.B )	// イベントなどで、キャラがバルーン中にずっとしゃべり続けているときに使います。
				{
					ret = ChangeTalkObject( mParam[index].targetObjectTalkActive, index );
				}
			}
			break;
		case BalloonType.Other:
			{
				if( ptn == BalloonPtn.A )
				{
					ret = ChangeTalkObject( mParam[index].targetObjectOther, index );
				}
				else if( ptn == BalloonPtn.B )	// イベントなどで、キャラがバルーン中にずっとしゃべり続けているときに使います。
				{
					ret = ChangeTalkObject( mParam[index].targetObjectOtherActive, index );
				}
			}
			break;
		}
		mParam[index].balloonPtn = ptn;
		return ret;
	}

	/// <summary>
	/// Order matters here. The new window copies the old window's local position and is shown
	/// before the old one is hidden, so the balloon keeps its place. Transitions are suppressed, so
	/// only an active variant gets a fade call.
	/// </summary>
	private bool ChangeTalkObject( TalkBalloonWindow setObject, int index )
	{
		bool ret = false;
		if( mParam[index].targetObject != setObject )
		{
			setObject.gameObject.transform.localPosition = mParam[index].targetObject.gameObject.transform.localPosition;
			setObject.gameObject.SetActive( true );
			switch( mParam[index].balloonType )
			{
			case BalloonType.Talk:
				SetControlStateInChildren( setObject, mParam[index].targetObjectTalkActive, true, true );
				break;
			case BalloonType.Other:
				SetControlStateInChildrenOther( setObject, mParam[index].targetObjectOtherActive, true, true );
				break;
			}
			setObject.EnableCollider( true );
			mParam[index].targetObject.gameObject.SetActive( false );
			mParam[index].targetObject = setObject;			
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// With transitions on, the active window uses its dedicated fade and any other window uses the
	/// regular fade with isQuick. With transitions suppressed, only showing the active window does
	/// anything.
	/// </summary>
	private void SetControlStateInChildren( TalkBalloonWindow balloonObj, TalkBalloonWindow objActive, bool display, bool suppressTransitions, bool isQuick = false )
	{
        if( suppressTransitions == false )
        {
            if( display == true )
            {
                if( balloonObj == objActive )
                {
                    balloonObj.SetFadeDisplayActive( true );
                }
                else
                {
                    balloonObj.SetFadeDisplay( true, isQuick );
                }
            }
            else
            {
                if( balloonObj == objActive )
                {
                    balloonObj.SetFadeDisplayActive( false );
                }
                else
                {
                    balloonObj.SetFadeDisplay( false, isQuick );
                }
            }
        }
        else
        {
            if( display == true )
            {
                if( balloonObj == objActive )
                {
                    balloonObj.SetFadeDisplayActive( true );
                }
            }
        }
	}
	
	/// <summary>
	/// Works like SetControlStateInChildren for Other-type windows, but uses
	/// SetFadeDisplayOtherActive and never a quick fade.
	/// </summary>
	private void SetControlStateInChildrenOther( TalkBalloonWindow balloonObj, TalkBalloonWindow objActive, bool display, bool suppressTransitions )
	{
        if( suppressTransitions == false )
        {
            if( display == true )
            {
                if( balloonObj == objActive )
                {
                    balloonObj.SetFadeDisplayOtherActive( true );
                }
                else
                {
                    balloonObj.SetFadeDisplay( true, false );
                }
            }
            else
            {
                if( balloonObj == objActive )
                {
                    balloonObj.SetFadeDisplayOtherActive( false );
                }
                else
                {
                    balloonObj.SetFadeDisplay( false, false );
                }
            }
        }
        else
        {
            if( display == true )
            {
                if( balloonObj == objActive )
                {
                    balloonObj.SetFadeDisplayOtherActive( true );
                }
            }
        }
	}


	/// <summary>
	/// Copies touchFlag for at most the first eight slots into buf; buf entries past index 7 are
	/// skipped. Each buf element that is read must be non-null.
	/// </summary>
	public void SaveSaveParam( ref SaveParam[] buf )
	{
		if( buf != null )
		{
			for( int i = 0; i < buf.Length; i++ )
			{
				if( i >= 8 )
				{
					continue;
				}

				buf[i].touchFlag = mParam[i].touchFlag;
			}
		}
	}

	/// <summary>
	/// The reverse of SaveSaveParam. A buf shorter than eight leaves the remaining slots' flags
	/// unchanged.
	/// </summary>
	public void RestoreSaveParam( ref SaveParam[] buf )
	{
		if( buf != null )
		{
			for( int i = 0; i < buf.Length; i++ )
			{
				if( i >= 8 )
				{
					continue;
				}

				mParam[i].touchFlag = buf[i].touchFlag;
			}
		}
	}

	public void ResetForPartyTalk()
	{
		// パーティの会話を見たのでタッチしたフラグは落とす。
		Reset( false );
	}

	/// <summary>
	/// Blocks the TouchBalloon input category through UICamera until UnlockBalloon releases it.
	/// </summary>
	public void LockBalloon()
	{
        UICamera.SystemLockInput( UICamera.SystemBlock.TouchBalloon );
        isLocked = true;
        Debug.Log( "LockBalloon" );
	}

	public void UnlockBalloon()
	{
        UICamera.SystemUnlockInput( UICamera.SystemBlock.TouchBalloon );
        isLocked = false;
        Debug.Log( "UnlockBalloon" );
	}
}
