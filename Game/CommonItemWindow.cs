/*
 * Drives a tabbed item list window: it turns the page-counter's back and next requests into either
 * a page redraw or a switch to the adjacent tab, and shows or hides the description and button
 * panes. Tab changes go through the tab control (`tabCtrl`), which is given
 * `CallBackChangeSelectTabIndex` as its change method. That callback feeds the `SelectTabIndex`
 * setter. The cursor record from `GetLastCursorRecordData` is shared state: `TabBack`, `TabNext`
 * and `SortedItem` set its `changeTab` style, and the setter only resets the record when that
 * style is still None. `InitItemBagTab` must run before any tab paging, since it builds the tab
 * counts that `GetValidTab` searches.
 */
using UnityEngine;


public class CommonItemWindow : FieldToolWindowBase
{
	public FieldToolCommonItemWindowsTabCtrl tabCtrl;
	protected PrefabChildTag child02ItemList;
	protected PrefabChildTag childTabSet;
	protected PrefabChildTag useButtonChild;
	protected PARTYBAG_USER_ITEM_DATA[] narrowDownItemBuf;
	protected int selectTabIndex;
	protected int lastSelectItem;
	protected GameObject sortItemButtonObj;
	protected bool enableSortItemButton = true;
	/// <summary>
	/// Maps a 1-based button number to a left-button index: button 1 gives 2, button 2 gives 0,
	/// button 3 gives 4.
	/// </summary>
	private readonly int[] leftButtonIndex = new int[] {
		2,
		0,
		4
	};

	public CommonItemWindow()
	{
		return;
	}

	public override int GetCharIndex()
	{
		return 0;
	}

	protected override int GetLeftButtonIndex(int btnNum)
	{
		int returnvalue_00;
		int index;

		// A button number of zero or less makes the index negative, so -1 is returned without
		// reading the table.
		returnvalue_00 = -1;
		index = (btnNum - 1);
		if (0 <= index)
		{
			returnvalue_00 = this.leftButtonIndex[index];
		}
		return returnvalue_00;
	}

	public override void SetPageOne(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		int selectIndexBak_01;
		// The selection is read before the panel is switched, so it reflects the page being left;
		// -1 means nothing was selected there.
		selectIndexBak_01 = areaItemPanel.selectBtnIndex;
		this.ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
		this.itemListItem.SetUIAreaItemPanel(this.windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
		PartyBagListPage partyBagListPage_07;
		// The page helper is bound to this window only for the refill and unbound at the end.
		partyBagListPage_07 = new PartyBagListPage();
		partyBagListPage_07.SetGUIWindow(this);
		partyBagListPage_07.SetUIAreaItemPanelFromListPageData(this.itemListItem.areaItemPanel, this.listPageData, currentLogicalPageIndex, null);
		if (selectIndexBak_01 != -1)
		{
			// Whenever the old page had a selection, the cursor lands on the first entry of the
			// new page rather than the same slot.
			this.areaItemPanel.selectBtnIndex = 0;
			this.areaItemPanel.SetFirstActiveRadioButton(this.areaItemPanel.selectBtnIndex);
			this.areaItemPanel.activeFirstButton = null;
			if (this.IsTouchListItem())
			{
				// In touch mode the first item is also queued as the button to press when the
				// panel becomes enabled.
				this.areaItemPanel.onEnableSetTouchButton = this.areaItemPanel.listItems[this.areaItemPanel.selectBtnIndex];
			}
			if (this.IsTouchListItem())
			{
				this.ActiveItemItem();
				this.SetButtonStyle();
			}
			else
			{
				this.SetButtonStyle();
				this.BackupCursor(this.GetCurrentPageNo(), this.GetCurrentSelectIndex());
				this.SetDescriptionText();
			}
		}
		partyBagListPage_07.SetGUIWindow(null);
	}

	public override void SetPageBack(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		// Going back from the first page tries the previous valid tab first; the page is redrawn
		// only when no tab switch happened.
		if (current == 0)
		{
			if (this.TabBack())
			{
				return;
			}
		}
		this.SetPageOne(current, num, setPhysicalPageIndex, currentLogicalPageIndex);
		return;
	}

	public override void SetPageNext(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		// Same rule as `SetPageBack` at the other end: with `num` = 3 pages, `current` = 2
		// triggers a tab attempt.
		if (current == (num - 1))
		{
			if (this.TabNext())
			{
				return;
			}
		}
		this.SetPageOne(current, num, setPhysicalPageIndex, currentLogicalPageIndex);
		return;
	}

	protected bool IsEnableDispPageChanger()
	{
		return true;
	}

	protected void PageCounterActiveObject(PageCounter.PageNumberDisp pnd, int total, 
		out bool isText, out bool isMark, out bool isOther)
	{
		// Traced outcomes: with `total` <= 0 everything is hidden. In Auto mode any positive total
		// shows the mark and the other object but hides the text. In every other mode a positive
		// total shows the text and the other object.
		switch(pnd)
		{
		case PageCounter.PageNumberDisp.Auto:
			if(total <= 0)
			{
				isText = false;
				isMark = false;
				isOther = false;
				break;
			}
			if(total >= 6)
			{
				isText = false;
				isMark = true;
				isOther = true;
				break;
			}
			isText = false;
			isMark = true;
			isOther = true;
			break;
		default:
			if(total <= 0)
			{
				isText = false;
				isMark = false;
				isOther = false;
				break;
			}
			if(total <= 1)
			{
				isText = true;
				isMark = false;
				isOther = true;
				break;
			}
			isText = true;
			isMark = false;
			isOther = true;
			break;
		}
		return;
	}

	public void SetTabBack(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		this.TabBack();
		return;
	}

	protected bool TabBack()
	{
		bool returnvalue_00;
		int nextTabIndex;
		ToolPartyBagTabedCursorRecordData cursrecord;

		returnvalue_00 = false;
		// `GetValidTab` wraps around, so stepping back from tab 0 can land on the last tab.
		nextTabIndex = this.tabCtrl.GetValidTab(false, this.SelectTabIndex);
		UIDebug.Log(("Tab Back:" + nextTabIndex));
		if (nextTabIndex != this.SelectTabIndex)
		{
			cursrecord = this.GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
			if (cursrecord != null)
			{
				// The record is reset to the new tab and stamped `PageBack`, so the
				// `SelectTabIndex` setter, which only resets when the style is None, keeps this
				// record as it is.
				cursrecord.Reset();
				cursrecord.SetTab(nextTabIndex);
				cursrecord.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.PageBack;
			}
			// The change goes through the tab control, not the property, so the tab visuals and
			// the change callback follow from `tabCtrl`.
			this.SetSelectTabIndex(nextTabIndex);
			returnvalue_00 = true;
		}
		return returnvalue_00;
	}

	public void SetTabNext(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		this.TabNext();
		return;
	}

	protected bool TabNext()
	{
		bool returnvalue_00;
		int nextTabIndex;
		ToolPartyBagTabedCursorRecordData cursrecord;

		returnvalue_00 = false;
		nextTabIndex = this.tabCtrl.GetValidTab(true, this.SelectTabIndex);
		UIDebug.Log(("Tab Next:" + nextTabIndex));
		// Returns true only when a different tab was chosen; `SetPageNext` then skips the page
		// redraw.
		if (nextTabIndex != this.SelectTabIndex)
		{
			cursrecord = this.GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
			if (cursrecord != null)
			{
				cursrecord.Reset();
				cursrecord.SetTab(nextTabIndex);
				cursrecord.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.PageNext;
			}
			this.SetSelectTabIndex(nextTabIndex);
			returnvalue_00 = true;
		}
		return returnvalue_00;
	}

	protected override void InitDisplayTagIndex()
	{
		// Tween slot 1 of the use-button child matches `UseButtonChildTagIndex.MoveTween`.
		this.descButtonTweener = this.useButtonChild.tweenList[1];
		return;
	}

	public override void ShowButtonsWindow(bool show)
	{
		// The flag is inverted before reaching the base class: passing true makes the base hide
		// the buttons window and false makes it show it.
		base.ShowButtonsWindow(!show);
		return;
	}

	public void SettingItemPanelFirst()
	{
		this.ShowWhat(true);
		this.ShowHow(false);
		this.ShowWho(false);
		this.ShowCharacterWindow(false);

		bool showWindowFlag;
		showWindowFlag = false;
		// The description pane and the buttons call both get true only when a window was requested
		// and the current page has items.
		if (true == this.requestShowWindow)
		{
			if (false == this.isPageNoItem)
			{
				showWindowFlag = true;
			}
		}
		this.ShowDescriptionWindow(showWindowFlag);
		this.ShowButtonsWindow(showWindowFlag);
		return;
	}

	public override void SettingItemPanelDefault()
	{
		this.ShowWhat(true);
		this.ShowHow(false);
		this.ShowWho(false);
		this.ShowDescriptionWindow(false);
		this.ShowCharacterWindow(false);
		this.ShowButtonsWindow(false);
		return;
	}

	public void SettingItemPanelWhenTabChange()
	{
		this.ShowWhat(true);
		this.ShowHow(false);
		this.ShowWho(false);
		if (true == this.requestShowWindow)
		{
			// The last cursor position is restored before the panes are shown, so the description
			// matches the restored selection.
			this.RestoreLastIndex(true, true);
			this.ShowDescriptionWindow(true);
			this.ShowButtonsWindow(true);
		}
		return;
	}

	protected virtual void InitItemBagTab()
	{
		this.child02ItemList = this.windowPrefabTag.prefabChildList[this.GetChild02ItemListIndex()];
		this.childTabSet = this.child02ItemList.prefabChildList[this.GetChildTabSetIndex()];
		// `Init` sets the tab count to 5 before `SetPrefabChildTag` sizes its arrays from it, so
		// this order must be kept.
		this.tabCtrl.Init();
		this.tabCtrl.SetPrefabChildTag(this.childTabSet);
		// The initial selection of 0 is assigned before the change callback is attached.
		this.tabCtrl.SelectIndex = 0;
		this.tabCtrl.ChangeSelectTabMethod = this.CallBackChangeSelectTabIndex;
		// Builds the per-tab counts that `TabBack` and `TabNext` search; paging before this call
		// has no tab list to search.
		this.tabCtrl.InitTabInf();
		return;
	}

	protected virtual void CallBackChangeSelectTabIndex(int tabIndex)
	{
		// Goes through the property setter, so the cursor record and the `SetSelectTabIndexInner`
		// hook run before the description is refreshed.
		this.SelectTabIndex = tabIndex;
		this.SetDescriptionText();
		return;
	}

	protected virtual int GetChild02ItemListIndex()
	{
		return 0;
	}

	protected virtual int GetChildTabSetIndex()
	{
		return 0;
	}

	public int SelectTabIndex
	{
		get
		{
			return this.selectTabIndex;
		}
		protected set
		{
			// Re-assigning the current tab does nothing. A value of -1 is stored but skips the
			// cursor record and the hook.
			if (this.selectTabIndex != value)
			{
				this.selectTabIndex = value;
				if (this.selectTabIndex != -1)
				{
					ToolPartyBagTabedCursorRecordData cursrecord;
					cursrecord = (this.GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData);
					if (cursrecord != null)
					{
						// A style other than None means `TabBack`, `TabNext` or `SortedItem`
						// already prepared the record, so it is left untouched.
						if (cursrecord.changeTab == ToolPartyBagTabedCursorRecordData.TabSetStyle.None)
						{
							cursrecord.Reset();
							cursrecord.SetTab(this.selectTabIndex);
							cursrecord.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.None;
						}
					}
					this.SetSelectTabIndexInner();
				}
			}
		}
	}

	/// <summary>
	/// Hook for subclasses, called after every change to a tab index other than -1.
	/// </summary>
	protected virtual void SetSelectTabIndexInner()
	{
		return;
	}

	public void SetSelectTabIndex(int index)
	{
		this.tabCtrl.SelectIndex = index;
		return;
	}

	protected virtual void InitSortItemButton()
	{
		UIButtonInvoke uibuttoninvoke;
		// Binds the invoke at slot `GetSortItemButtonInvokeIndex()` (2 here) to the method named
		// "PressSortItem" on this window, with a 0 delay argument.
		uibuttoninvoke = (this.windowPrefabTag.setInvokeList[this.GetSortItemButtonInvokeIndex()] as UIButtonInvoke);
		UIButtonInvoke.SetInvokeParameter(uibuttoninvoke, this, "PressSortItem", 0f);
		this.sortItemButtonObj = uibuttoninvoke.gameObject;
		// The field already starts as true, so this assignment does not reach the setter's
		// activation call unless the flag was cleared earlier.
		this.EnableSortItemButton = true;
		this.lastSelectItem = 0;
		return;
	}

	protected virtual int GetSortItemButtonInvokeIndex()
	{
		return 2;
	}

	public bool EnableSortItemButton
	{
		get
		{
			return this.enableSortItemButton;
		}
		set
		{
			// Acts only on a change, and touches the button object only after `InitSortItemButton`
			// has found it.
			if (this.enableSortItemButton != value)
			{
				this.enableSortItemButton = value;
				if (null != this.sortItemButtonObj)
				{
					GUIUtility.SetActiveRecursively(this.sortItemButtonObj, this.enableSortItemButton);
				}
			}
		}
	}

	protected void SetDispSortItemButton(bool sw, int totalIndex, int currentIndex)
	{
		// Unlike `EnableSortItemButton`, this sets only the button's own active state, not its
		// children's, and leaves `enableSortItemButton` unchanged.
		if (null != this.sortItemButtonObj)
		{
			if (true == sw)
			{
				this.sortItemButtonObj.SetActive(true);
			}
			else
			{
				this.sortItemButtonObj.SetActive(false);
			}
		}
		return;
	}

	public void SortedItem()
	{
		ToolPartyBagTabedCursorRecordData cursrecord;
		cursrecord = (this.GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData);
		if (cursrecord != null)
		{
			// Marks the record so that the next tab-index change keeps the cursor on the last
			// selected item instead of resetting it.
			cursrecord.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.FollowLastSelectItem;
		}
		return;
	}

	/// <summary>
	/// Each group of names indexes a different prefab list, so values repeat on purpose;
	/// `MoveTween` and `ListPos01` are both 0.
	/// </summary>
	protected enum ListIndex
	{
		MoveTween,
		ListPos01 = 0,
		ListPos02,
		ListPos03,
		ListPos04,
		ListPos05,
		ListPos06,
		Invoke_Btn_Btn01L = 0,
		Invoke_Btn_Btn01R,
		Invoke_Btn_11A,
		Child02ItemList = 0,
		Child04UseButton = 1,
		Child05Characters = 2,
		AreaPanel6x1Page1 = 0,
		AreaPanel6x1Page2,
		ItemListCircular = 0,
		TweenSpecial = 0,
	}

	protected enum Child02ItemListIndex
	{
		WhatLabel,
		EmptyLabel,
		ChildTabSet = 0,
	}

	protected enum UseButtonChildTagIndex
	{
		LabelTitle01,
		Label1Button,
		Label2ButtonLeft,
		Label2ButtonRight,
		Label3ButtonCenter,
		Label3ButtonLeft,
		Label3ButtonRight,
		Title01Tween = 0,
		MoveTween,
		Tween1Button,
		Tween2Buttons,
		Tween3Buttons,
		Invoke2ButtonLeft = 0,
		Invoke2ButtonRight,
		Invoke1Button,
		Invoke3ButtonCenter,
		Invoke3ButtonLeft,
		Invoke3ButtonRight,
	}

	protected enum DescIndex
	{
		MoveTween,
		DescLabel = 0,
	}
}
