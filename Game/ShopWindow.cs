/*
 * Two back-button windows for shop screens, one offering only Back and the other Back and Close.
 * Pressing a button records it in dataBtn, disables the window's colliders and locks UICamera
 * input under the class's full name. Close unlocks input under the same key, so the lock lasts
 * until the window closes. Open pushes the window onto UICamera's interface stack so the device
 * back key reaches OnClickPhysicalBackButton, and Close pops it again. Both the push and the pop
 * happen only when the base call reports a state change.
 */
using UnityEngine;

/// <summary>
/// 「もどる」のみの戻る
/// </summary>
public class iBackBtnWindow : ShopCmnBtnWindow, IControlPhysicalButton, IPhysicalBackButton
{
	/// <summary>
	/// 非表示->表示
	/// </summary>
	public override bool Open( int move_no = 0 )
	{
		bool ret = base.Open( move_no );
		
		// Colliders are re-enabled even when the window was already open, which undoes the disable
		// from an earlier button press.
		EnableObjectCollider( this.gameObject, true );	// タッチ有効
		
		if( ret )
		{
			// The push happens only when the base Open succeeds, matching the pop in Close, so
			// repeated Open calls do not stack the window twice.
			InitPhysicalButtonManager();
		}
		
		return ret;
	}

	/// <summary>
	/// 表示->非表示
	/// </summary>
	public override bool Close( int move_no = 0 )
	{
		bool ret = base.Close( move_no );
		
		EnableObjectCollider( this.gameObject, false );	// タッチ無効
		
		if( ret )
		{
			TermPhysicalButtonManager();
			// Uses the same key as LockInput in PressBackBtn, releasing the lock taken when a
			// button was pressed.
			UICamera.UnlockInput(GetType().FullName);
		}
		
		return ret;
	}
	
	//////////////////////////////////////////////////////////////////////
	// ボタン系
	//////////////////////////////////////////////////////////////////////

	public void PressBackBtn()
	{
		dataBtn = nameShop.ePressCmnBtn.Back;
		// Disabling the colliders and locking input blocks further taps until Close releases them.
		EnableObjectCollider( this.gameObject, false );
		UICamera.LockInput(GetType().FullName);
	}



	//////////////////////////////////////////////////////////////////////
	// インタフェース系
	//////////////////////////////////////////////////////////////////////

	///////////////////////////////////////////////////////////////////////
	//	IPhysicalBackButton Method
	///////////////////////////////////////////////////////////////////////
	public void OnClickPhysicalBackButton()
	{
		UIDebug.Log( "Press Physical BackButton." );
		// The device back key follows the same path as tapping Back.
		PressBackBtn();
		return;
	}
	public bool CanOpenQuitDialog()
	{
		return false;
	}

	private void InitPhysicalButtonManager()
	{
		UICamera.PushInterface( this );
		return;
	}

	private void TermPhysicalButtonManager()
	{
		UICamera.PopInterface( this );
		return;
	}
}

/// <summary>
/// 「もどる」「とじる」の戻る係
/// </summary>
public class iBackCloseBtnWindow : ShopCmnBtnWindow, IControlPhysicalButton, IPhysicalBackButton
{
	/// <summary>
	/// 非表示->表示
	/// </summary>
	public override bool Open( int move_no = 0 )
	{
		bool ret = base.Open( move_no );
		
		// Colliders are re-enabled even when the window was already open.
		EnableObjectCollider( this.gameObject, true );	// タッチ有効
		
		if( ret )
		{
			InitPhysicalButtonManager();
		}
		
		return ret;
	}

	/// <summary>
	/// 表示->非表示
	/// </summary>
	public override bool Close( int move_no = 0 )
	{
		bool ret = base.Close( move_no );
		
		EnableObjectCollider( this.gameObject, false );	// タッチ無効
		
		if( ret )
		{
			TermPhysicalButtonManager();
			// Releases the input lock taken by PressBackBtn or PressCloseBtn, which use the same
			// key.
			UICamera.UnlockInput(GetType().FullName);
		}
		
		return ret;
	}
	//////////////////////////////////////////////////////////////////////
	// ボタン系
	//////////////////////////////////////////////////////////////////////

	public void PressBackBtn()
	{
		dataBtn = nameShop.ePressCmnBtn.Back;
		EnableObjectCollider( this.gameObject, false );
		UICamera.LockInput(GetType().FullName);
	}

	public void PressCloseBtn()
	{
		// Same as PressBackBtn but records Close. The device back key still maps to Back.
		dataBtn = nameShop.ePressCmnBtn.Close;
		EnableObjectCollider( this.gameObject, false );
		UICamera.LockInput(GetType().FullName);
	}

	//////////////////////////////////////////////////////////////////////
	// インタフェース系
	//////////////////////////////////////////////////////////////////////

	///////////////////////////////////////////////////////////////////////
	//	IPhysicalBackButton Method
	///////////////////////////////////////////////////////////////////////
	public void OnClickPhysicalBackButton()
	{
		UIDebug.Log( "Press Physical BackButton." );
		PressBackBtn();
		return;
	}
	public bool CanOpenQuitDialog()
	{
		return false;
	}

	private void InitPhysicalButtonManager()
	{
		UICamera.PushInterface( this );
		return;
	}

	private void TermPhysicalButtonManager()
	{
		UICamera.PopInterface( this );
		return;
	}
}
