/// <summary>
/// CursorRecordBase holds the current CursorRecordData and three optional callbacks, which a list,
/// selector or action screen supplies through InitCusrorRecord. The Backup and Restore methods
/// forward page and cursor indices to those callbacks and do nothing when a callback is null.
/// SetCursorRecordData swaps in a record and hands back the previous one. A CursorRecordData stores
/// a page and cursor index, both -1 until set, plus an isSet flag. Subclasses add a tab index or a
/// sort style. Reset is virtual and the CursorRecordData constructor calls it, so each subclass's
/// Reset defaults are already in place when construction finishes. For example, a
/// TabedCursorRecordData starts with tab -1, and a ToolPartyBag record starts with tab 0 and
/// changeTab None. Passing the record that is already current returns null and changes nothing. Any
/// other value, null included, replaces the current record and returns the old one. Unlike the base
/// SetTab, the ToolPartyBag override leaves isSet unchanged.
/// </summary>
public class CursorRecordBase
{
	public delegate void BackupCursorDelegate(int lastPage, int lastCursor);
	public delegate void RestorePageDelegate(int lastPage);
	public delegate void RestoreCursorDelegate(int lastCursor);

	protected CursorRecordData currentRecDat = null;
	protected BackupCursorDelegate backupDlg = null;
	protected RestorePageDelegate restorePageDlg = null;
	protected RestoreCursorDelegate restoreCursorDlg = null;

	public CursorRecordBase()
	{
	}

	public virtual void InitCusrorRecord(
		CursorRecordBase.BackupCursorDelegate bupDlg, 
		CursorRecordBase.RestorePageDelegate resPageDlg, 
		CursorRecordBase.RestoreCursorDelegate resCurDlg)
	{
		currentRecDat = null;
		backupDlg = bupDlg;
		restorePageDlg = resPageDlg;
		restoreCursorDlg = resCurDlg;
	}

	public virtual CursorRecordData SetCursorRecordData(CursorRecordData dat)
	{
		CursorRecordData oldDat;
		if(currentRecDat != null && currentRecDat == dat)
		{
			oldDat = null;
		}
		else
		{
			oldDat = currentRecDat;
			currentRecDat = dat;
		}

		return oldDat;
	}

	public virtual CursorRecordData GetLastCursorRecordData()
	{
		return currentRecDat;
	}

	public virtual void BackupCursor(int lastPage, int lastCursor)
	{
		if(backupDlg != null)
			backupDlg(lastPage, lastCursor);
	}

	public virtual void RestorePage(int lastPage)
	{
		if(restorePageDlg != null)
			restorePageDlg(lastPage);
	}

	public virtual void RestoreCursor(int lastCursor)
	{
		if(restoreCursorDlg != null)
			restoreCursorDlg(lastCursor);
	}
}

public class CursorRecordList : CursorRecordBase
{
	public CursorRecordList()
	{
	}
}

public class CursorRecordSelector : CursorRecordBase
{
	public CursorRecordSelector()
	{
	}
}

public class CursorRecordAction : CursorRecordBase
{
	public CursorRecordAction()
	{
	}
}

public class CursorRecordData
{
	public const int INVALID_PAGE=-1;
	public const int INVALID_CURSOR=-1;

	public int id;
	public int type;
	protected bool isSet;
	protected int pageIndex;
	protected int cursorIndex;

	public CursorRecordData()
	{
		id = 0;
		type = 0;
		Reset();
	}

	public virtual void Reset()
	{
		isSet = false;
		pageIndex = CursorRecordData.INVALID_PAGE;
		cursorIndex = CursorRecordData.INVALID_CURSOR;
	}

	public void ResetPage()
	{
		pageIndex = CursorRecordData.INVALID_PAGE;
	}

	public void ResetCursor()
	{
		cursorIndex = CursorRecordData.INVALID_CURSOR;
	}

	public void Set(int pageIdx, int cursorIdx)
	{
		isSet = true;
		pageIndex = pageIdx;
		cursorIndex = cursorIdx;
	}

	public void SetPage(int value)
	{
		isSet = true;
		pageIndex = value;
	}

	public void SetCursor(int value)
	{
		isSet = true;
		cursorIndex = value;
	}

	public int GetPage()
	{
		return pageIndex;
	}

	public int GetCursor()
	{
		return cursorIndex;
	}

	public bool IsSet()
	{
		return isSet;
	}

	public virtual void Dump()
	{
		UIDebug.Log("ID:TYPE=" + id + ":" + type + " (" + pageIndex + "," + cursorIndex + ")");
	}
}

public class TabedCursorRecordData : CursorRecordData
{
	public const int INVALID_TAB=-1;
	public const int DEFAULT_TAB=0;

	protected int tabIndex;

	public TabedCursorRecordData()
	{
	}

	public override void Reset()
	{
		base.Reset();
		tabIndex = INVALID_TAB;
	}

	public virtual void ResetTab()
	{
		tabIndex = INVALID_TAB;
	}

	public virtual void Set(int tabIdx, int pageIdx, int cursorIdx)
	{
		isSet = true;
		tabIndex = tabIdx;
		pageIndex = pageIdx;
		cursorIndex = cursorIdx;
	}

	public virtual void SetTab(int value)
	{
		isSet = true;
		tabIndex = value;
	}

	public int GetTab()
	{
		return tabIndex;
	}
}

public class ToolPartyBagTabedCursorRecordData : TabedCursorRecordData
{
	public enum TabSetStyle
	{
		None,
		PageBack,
		PageNext,
		FollowLastSelectItem,
	};

	public TabSetStyle changeTab = TabSetStyle.None;

	public ToolPartyBagTabedCursorRecordData()
	{
	}

	public override void Reset()
	{
		base.Reset();
		tabIndex = DEFAULT_TAB;
		changeTab = TabSetStyle.None;
	}

	public override void ResetTab()
	{
		tabIndex = DEFAULT_TAB;
	}

	public override void SetTab(int value)
	{
		tabIndex = value;
	}
}

public class CursorSortRecordData : CursorRecordData
{
	public enum SetStyle
	{
		None,
		FollowLastSelectItem,
	};

	SetStyle style;

	public CursorSortRecordData()
	{
	}

	public SetStyle Style
	{
		get{ return style; }
		set{ style = value; }
	}

	public override void Reset()
	{
		base.Reset();
		Style = SetStyle.None;
	}
}

public class RecipeNoteCursorRecordData : CursorSortRecordData
{
	public RecipeNoteCursorRecordData()
	{
	}
}

public class RecordOfBattleItemListCursorRecordData : CursorSortRecordData
{
	public RecordOfBattleItemListCursorRecordData()
	{
	}
}

public class RecordOfBattleMonsterListCursorRecordData : CursorSortRecordData
{
	public RecordOfBattleMonsterListCursorRecordData()
	{
	}
}
