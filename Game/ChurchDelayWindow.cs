/*
 * Tracks whether a window is open and whether its open or close tween is still running. Open and
 * Close play the tween chosen by move_no forward or backward and set moveFlg. The tween calls
 * MoveFinishCallback, passed to it by name, when it finishes, and that clears moveFlg.
 */
using UnityEngine;

public class ChurchDelayWindow : GUIDelayWindow
{
	/// <summary>
	/// 汎用メニュー生成フラグ.
	/// </summary>
	protected bool	openFlg;

	/// <summary>
	/// 汎用メニュー移動フラグ.
	/// </summary>
	protected bool	moveFlg;
	
	
	public ChurchDelayWindow()
	{
		openFlg	=false;
		moveFlg	=false;
	}
	
	/// <summary>
	/// When syn is true, this loops on IsLoaded and returns only after loading has finished.
	/// </summary>
	public bool Load( bool syn )
	{
		Load();
		if( syn ){
			for( ;; ){
				if( IsLoaded ) break;
			}
		}
		
		return IsLoaded;
	}
	
	public virtual bool Open( int move_no=0 )
	{
		bool TF;
		
		// If the window is already open, this returns false without playing a tween, so repeated
		// calls do nothing.
		if( openFlg==false ){
			moveFlg	=true;
			MoveWindowAndFinished( true, gameObject, "MoveFinishCallback", move_no );
			openFlg	=true;
			TF	=true;
		}
		else{
			TF	=false;
		}
		
		return TF;
	}
	
	public virtual bool Close( int move_no=0 )
	{
		bool TF;
		
		if( openFlg ){
			moveFlg	=true;
			MoveWindowAndFinished( false, gameObject, "MoveFinishCallback", move_no );
			openFlg	=false;
			TF	=true;
		}
		else{
			TF	=false;
		}
		
		openFlg	=false;
		return TF;
	}
	
	void MoveFinishCallback()
	{
		moveFlg	=false;	
	}
	
	
	public virtual void MoveWindowAndFinished( bool sw,GameObject callTarget,string callMethod, int twn_list_id )
	{
		SetPrefabTagTweenWhinished( twn_list_id, callTarget, callMethod );
		windowPrefabTag.tweenList[twn_list_id].Play(sw);
	}
	
	public		bool		IsMove		{ get{ return moveFlg; } }
	public		bool		IsOpen		{ get{ return openFlg; } }

	public void Destroy()
	{
		TweenFinished();
	}
}
