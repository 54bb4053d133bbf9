/*
 * Holds the behavior shared by the character tab windows, plus a general tab selector.
 * CharacterTabWindowBase forwards movement to an optional status window and turns radio button
 * changes into a tap callback, skipping them while blockDelegate is set. TabControl keeps a
 * selected index among TabNum tabs. When that index changes, either directly or through a left or
 * right flick, it redraws each tab through SetTabStatus and then notifies ChangeSelectTabMethod
 * and the page counter, in that order.
 */
using UnityEngine;

public class CharacterTabWindowBase : GUIDelayWindow
{
	public CharacterTabPlayerStatusWindow	_statusWindow;

	/// <summary>
	/// Set by subclasses around programmatic selection changes so that ValueChangedDelegate ignores
	/// them.
	/// </summary>
	protected bool				blockDelegate;

	protected TapCharacterTab	tapCharacterTabDelegate;

	public override void Dispose()
	{
		base.Dispose();
		this.tapCharacterTabDelegate = null;
	}

	public override void MoveWindow( bool sw )
	{
		if( this._statusWindow != null )
		{
			this._statusWindow.MoveWindow( sw );
		}
	}

	public override void MoveWindowAndDestroy()
	{
		if( this._statusWindow != null )
		{
			this._statusWindow.MoveWindowAndDestroy();
		}
	}

	public void SetTapCharacterTabDelegate( TapCharacterTab del )
	{
		this.tapCharacterTabDelegate = del;
	}

	/// <summary>
	/// Only a button turning on reaches the callback; turn-off events from the rest of the radio
	/// group are dropped.
	/// </summary>
	protected void ValueChangedDelegate( UIRadioButton obj )
	{
		if( this.blockDelegate )
		{
			return;
		}

		if( obj.Value && this.tapCharacterTabDelegate != null )
		{
			UIDebug.Log( "Change:" + obj.Data );
			this.tapCharacterTabDelegate( obj );
		}
	}
}

public class TabControl : MonoBehaviour
{
	public const int INVALID_INDEX = -1;

	public FlickArea Flick
	{
		get;
		set;
	}

	public int TabNum
	{
		get
		{
			return _tabNum;
		}
		set
		{
			_tabNum = value;
		}
	}

	private int _tabNum;

	public int SelectIndex
	{
		get
		{
			return _selectIndex;
		}
		set
		{
			// Assigning the current value again does nothing, so OnChangeSelectIndex fires only on
			// a real change.
			if (_selectIndex != value)
			{
				_selectIndex = value;
				OnChangeSelectIndex();
			}
		}
	}

	private int		_selectIndex;

	public delegate void ChangeSelectTabDelegate( int tabIndex );

	public ChangeSelectTabDelegate	ChangeSelectTabMethod
	{
		protected get;
		set;
	}

	public virtual void Init()
	{
		// -1 selects no tab; moving to the next tab from here gives 0.
		_selectIndex = INVALID_INDEX;
		_tabNum = 0;
		
		ChangeSelectTabMethod = null;

		Tag = null;
	}

	IUICommonSpecification09	pageCountManager;

	private void Start()
	{
		Flick = GetComponent<FlickArea>();
	}

	protected PrefabChildTag Tag
	{
		get;
		set;
	}

	public virtual void SetPrefabChildTag( PrefabChildTag tag )
	{
		Tag = tag;
	}
	
	protected const int TAB_ON = 1;

	protected const int TAB_OFF = 0;

	protected const int TAB_DISABLE = -1;

	/// <summary>
	/// The range includes end, and invokeMethod is indexed with the same i as setInvokeList, so
	/// both must reach index end.
	/// </summary>
	protected virtual void SetTabInvoke( int start, int end, MonoBehaviour targetMono, string[] invokeMethod, float delay )
	{
		if( Tag == null )
		{
			return;
		}

		for (int i=start; i<=end; i++)
		{
			UIButtonInvoke.SetInvokeParameter(Tag.setInvokeList[i], targetMono, invokeMethod[i], delay);
		}
	}
	
	public virtual void	EnableTouchTab( bool sw )
	{
		if( Tag == null )
		{
			return;
		}
		
		UIButtonInvoke input = null;
		for (int i=0; i<Tag.setInvokeList.Length; i++)
		{
			input = Tag.setInvokeList[i];

			if ((input != null) && (input.collider != null))
			{
				input.collider.enabled = sw;
			}
		}
	}

	private void Update()
	{
		this.UpdateFlick();
	}

	protected virtual void UpdateFlick()
	{
		if( this.Flick != null )
		{
			UIFlickDir dir;
	
			if (this.Flick.IsFlick(out dir))
			{
				// A left flick selects the previous tab and a right flick the next one, both
				// wrapping around.
				if (dir == UIFlickDir.Left)
				{
					this.ChangePrebTag(true);
					
				}
				else if (dir == UIFlickDir.Right)
				{
					this.ChangeNextTag(true);
				}
			}
		}
	}

	/// <summary>
	/// 前のタブにする。
	/// </summary>
	/// <param name="loop">先頭のタブに行ったあとの動作をタブの一番後ろに行く挙動にするならtrue</param>
	public virtual void ChangePrebTag( bool loop )
	{
		// Example with TabNum 3: from 0 it gives -1, which becomes 2 with loop or 0 without; from
		// INVALID_INDEX it gives -2, which loop turns into 1.
		int i = this.SelectIndex - 1;
		if ( i < 0 )
		{
			if( loop )
			{
				i += this.TabNum;
			}
			else
			{
				i = 0;
			}
		}
		
		this.SelectIndex = i;

		if( this.pageCountManager != null )
		{
			this.pageCountManager.ActPageChanger(0,0);
		}
	}

	/// <summary>
	/// 次のタブにする。
	/// </summary>
	/// <param name="loop">最後のタブに行ったあとの動作を先頭に行く挙動にするならtrue</param>
	public virtual void ChangeNextTag( bool loop )
	{
		// Example with TabNum 3: from 2 it gives 3, which becomes 0 with loop or 2 without; with
		// TabNum 0 and loop, the modulo throws DivideByZeroException.
		int i = this.SelectIndex + 1;
		if ( i >= this.TabNum )
		{
			if( loop )
			{
				i = i % this.TabNum;
			}
			else
			{
				i = this.TabNum-1;
			}
		}
		
		this.SelectIndex = i;

		if( this.pageCountManager != null )
		{
			this.pageCountManager.ActPageChanger(1,0);
		}
	}

	protected virtual void OnChangeSelectIndex()
	{
		if( Tag == null )
		{
			return;
		}

		// Every tab is redrawn before the delegate and the page counter are told, so both handlers
		// run after the new state is shown.
		for (int i = 0; i < TabNum; ++i)
		{
			if (i == SelectIndex)
			{
				this.SetTabStatus( i, TAB_ON );
			}
			else
			{
				this.SetTabStatus( i, TAB_OFF );
			}
		}

		this.CallChangeSelectTabDelegate();

		this.SetCurrentPageToPageCountManager();
	}

	protected void CallChangeSelectTabDelegate()
	{
		if (this.ChangeSelectTabMethod != null)
		{
			this.ChangeSelectTabMethod(SelectIndex);
		}
	}

	protected void SetCurrentPageToPageCountManager()
	{
		if (this.pageCountManager != null)
		{
			this.pageCountManager.SetPageCurrentIndex( SelectIndex );
		}
	}
	
	/// <summary>
	/// Empty here; subclasses draw each tab for TAB_ON or TAB_OFF.
	/// </summary>
	protected virtual void SetTabStatus( int tabIndex, int tabStatus )
	{
	}

	public void SetUICommonSpecification09( IUICommonSpecification09 targetObject )
	{
		this.pageCountManager = targetObject;
	}

	/// <summary>
	/// Passes TabNum along, so the tab count must be set before this call; without a page counter
	/// nothing happens.
	/// </summary>
	public void InitPageNum( PageCounter.ControlOtherDelegate dfunc = null,
	                         PageCounter.PageNumberDisp dispType = PageCounter.PageNumberDisp.Auto,
	                         PageCounter.IsEnableDispDelegate iedfunc = null,
	                         PageCounter.PageCounterActiveObjectDelegate pcaodFunc = null )
	{
		if( this.pageCountManager != null )
		{
			this.pageCountManager.InitPageCounter( this.TabNum, dfunc, dispType, iedfunc, pcaodFunc );
		}
	}
}
