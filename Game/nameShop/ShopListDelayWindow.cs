/*
 * Defines the item entry used to fill shop lists, and an abstract window over a circular list of
 * pages, each holding a radio-button panel of lines. bsInitList binds the prefab tag's first
 * circular list and reads page and line counts. A derived class fills pages through abSetItemPage
 * via SetItemList and decides enabled lines through abSetEnableItemPage via SetEnable. Selection
 * is read on the current physical page, and UpdateInner turns radio bits from ActivateRadioButton
 * into one-update presses, like ShopCmnBtnWindow does for buttons.
 */
namespace nameShop
{
	public struct sItemSet
	{
		public int		id;
		public int		num;
		public byte		equip;
		public bool		enable;

		/// <summary>
		/// Set leaves enable as it was; InitItemSetTbl is what resets enable to true, along with id
		/// 0, num 0 and equip byte.MaxValue.
		/// </summary>
		public void Set(int id, int num = 1, byte equip = byte.MaxValue)
		{
			this.id = id;
			this.num = num;
			this.equip = equip;
		}
	}
}

//	一覧付き遅延表示
public abstract class ShopListDelayWindow : ShopDelayWindow
{
	protected NGUICircularListManager	cclrList;
	protected int						pageNum;
	protected int						lineNum;

	private uint	dataRadio;
	private uint	oldRadio;
	private uint	pressRadio;

	protected abstract	int	abSetItemPage(nameShop.sItemSet[] set_tbl, int page);
	protected abstract	int	abSetEnableItemPage(int page);

	protected ShopListDelayWindow()
	{
	}

	protected int curPage
	{
		get { return	cclrList.currentPanelIndex;		}
	}

	/// <summary>
	/// On a null list it logs and returns, leaving pageNum and lineNum unchanged. When page 0 has
	/// no radio panel, lineNum falls back to 6.
	/// </summary>
	protected	void	bsInitList()
	{
		cclrList = windowPrefabTag.circularList[0];
		if (cclrList == null)
		{
			UnityEngine.Debug.LogError("循環リストが作成できない(データを確認？))");
			return;
		}
		cclrList.RestartInitialPanel();
		pageNum = windowPrefabTag.areaItemPanelList.Length;
		//	page内の項目数を取得（たぶん６：spBtnList.listItems[]の配列数と一致）
		var pageItemsNum	= GetUIAreaItemPanelRadioButton(0);
		if (pageItemsNum != null)
		{
			lineNum		= pageItemsNum.listItems.Length;
		}
		else
		{
			lineNum		= 6;
		}

		if (cclrList != null)
		{
			FlickArea flick = cclrList.GetComponent<FlickArea>();
			if (flick != null)
			{
				flick.disableUseFlick = true;
				UnityEngine.Debug.LogWarning("Disable Flick Area:" + gameObject.name);
			}
		}
	}

	protected void SetupCircularList(int totalPage)
	{
		cclrList.SetLogicalPageNum(totalPage);
		cclrList.ResetPageManager(true);
    }

	private void EnableCircularListManagerNextBack(bool enable)
	{
	}

	/// <summary>
	/// Hidden pages are shown only long enough to be filled, then hidden again. The result is the
	/// sum of the counts abSetItemPage returns per page.
	/// </summary>
	protected int	SetItemList(nameShop.sItemSet[] set_tbl)
	{
		int	ii;
		int	panel_count;
		int	total_count = 0;
		for (ii = 0, panel_count = cclrList.totalPanelCount; ii < panel_count; ii ++)
		{
			bool	pageForceActive = false;
			var		pageRoot = cclrList.GetCircularPage(ii);
			if (pageRoot.gameObject.activeInHierarchy == false)
			{
				//	非表示中は設定出来ないので表示する
				GUIUtility.SetActiveRecursively(pageRoot.gameObject, true);
				pageForceActive = true;
			}
			total_count	+= abSetItemPage(set_tbl, ii);
			if (pageForceActive)
			{
				GUIUtility.SetActiveRecursively(pageRoot.gameObject, false);
			}
		}
		return total_count;
	}

	protected override void UpdateInner()
	{
		// Radio 2 set in two updates in a row gives pressRadio 0x4, then 0.
		pressRadio	= (dataRadio ^ oldRadio) & dataRadio;
		oldRadio	= dataRadio;
		dataRadio	= 0;
	}

	protected UIAreaItemPanelRadioButton GetUIAreaItemPanelRadioButton(int page = -1)
	{
		if (page < 0)
		{
			page = curPage;
		}
		var page1 = cclrList.GetCircularPage(page);
		UIAreaItemPanelRadioButton area	= page1.GetComponentInChildren<UIAreaItemPanelRadioButton>();
		return area;
	}

	public int	GetSelectedIndex()
	{
		int	page = curPage;
		UIAreaItemPanelRadioButton	area;
		int		index;
		area = GetUIAreaItemPanelRadioButton(page);
		if (area != null)
		{
			index = page * area.listItems.Length + area.selectBtnIndex;
		}
		else
		{
			index	= -1;
		}
		return	index;
	}

	/// <summary>
	/// index goes to SetSelectButton as is, as a line within the current page. The result is the
	/// previous line there, or -1.
	/// </summary>
	public int	SetSelectedIndex(int index)
	{
		int	page = curPage;
		UIAreaItemPanelRadioButton	area;
		int		cur_index;
		area = GetUIAreaItemPanelRadioButton(page);
		if (area != null)
		{
			cur_index	= area.selectBtnIndex;
			area.SetSelectButton(index);
		}
		else
		{
			cur_index	= -1;
		}
		return	cur_index;
	}

	/// <summary>
	/// Acts on the selected line only and does nothing without a selection. Its color is fixed at
	/// the tween's to value, or at from when stopColorFrom is true.
	/// </summary>
	public bool StopCursorBlink(bool stopColorFrom = false)
	{
		bool ret = false;
		UIAreaItemPanelRadioButton area = GetUIAreaItemPanelRadioButton();
		if (area != null && area.selectBtnIndex >= 0)
		{
			UIRadioButton radio = area.listItems[area.selectBtnIndex];
			if (radio != null)
			{	radio.targetTweenColor.enabled	= false;
				UnityEngine.Color	col;
				if (!stopColorFrom)
				{
					col = radio.trueColor.to;
				}
				else
				{
					col	= radio.trueColor.from;
				}
				radio.SetColor(col);
				ret	= true;
			}	
		}
		return	ret;
	}

	public bool RestartCursorBlink()
	{
		bool ret = false;
		UIAreaItemPanelRadioButton area = GetUIAreaItemPanelRadioButton();
		if (area != null && area.selectBtnIndex >= 0)
		{
			UIRadioButton radio = area.listItems[area.selectBtnIndex];
			if (radio != null)
			{	radio.targetTweenColor.enabled	= true;
				radio.SetColor(UnityEngine.Color.white);
				ret	= true;
			}
		}
		return	ret;
	}

	/// <summary>
	/// Clearing all three masks keeps an old radio bit from being reported as a new press after
	/// opening or closing.
	/// </summary>
	public virtual bool Open()
	{
		dataRadio	= 0;
		oldRadio	= 0;
		pressRadio	= 0;
		return	base.Open(0);
	}

	public virtual bool Close()
	{
		dataRadio	= 0;
		oldRadio	= 0;
		pressRadio	= 0;
		return	base.Close(0);
	}

	protected virtual	void	ActivateRadioButton()
	{
		UIAreaItemPanelRadioButton area = GetUIAreaItemPanelRadioButton();
		if (area != null)
		{	dataRadio	|= ((uint)(1)) << (area.selectBtnIndex & 0x1f);
		}
	}

	public uint PressRadioBtn
	{
        get { return pressRadio; }
	}
	public bool	IsPressRadioBtn
	{
        get { return pressRadio != 0; }
	}

	public	void SetEnableListLine(UIAreaItemPanelRadioButton area, int line, bool enb_col, bool enb_inv)
	{
		var		go	= area.listItems[line].gameObject;
		EnableObjectColor(go, enb_col);
		EnableObjectCollider(go, enb_inv);
		area.listItems[line].SetSeTwiceTap(enb_col, SystemSeCall.SystemSeId.SY_OK, SystemSeCall.SystemSeId.SY_NG);
	}

	/// <summary>
	/// After the base enables the object, the blink restarts only if some page reports enabled
	/// lines. With none, or when disabling, the cursor stops at its from color.
	/// </summary>
	public override void SetEnable(bool enb)
	{
		base.SetEnable(enb);
		if (enb)
		{
			int	ii;
			int	panel_count;
			int	total_count = 0;
			for (ii = 0, panel_count = cclrList.totalPanelCount; ii < panel_count; ii ++)
			{
				bool	pageForceActive = false;
				var		pageRoot = cclrList.GetCircularPage(ii);
				if (pageRoot.gameObject.activeInHierarchy == false)
				{
					//	非表示中は設定出来ないので表示する
					GUIUtility.SetActiveRecursively(pageRoot.gameObject, true);
					pageForceActive = true;
				}
				total_count	+= abSetEnableItemPage(ii);
				if (pageForceActive)
				{
					GUIUtility.SetActiveRecursively(pageRoot.gameObject, false);
				}
			}
			if (total_count > 0)
			{
				RestartCursorBlink();
			}
			else
			{
				StopCursorBlink(true);
			}
		}
		else
		{
			StopCursorBlink(true);
		}
	}

	public void	InitItemSetTbl(nameShop.sItemSet[] set_tbl)
	{
		for (int ii = 0; ii < set_tbl.Length; ii ++)
		{
			set_tbl[ii].id		= 0;
			set_tbl[ii].num		= 0;
			set_tbl[ii].equip	= byte.MaxValue;
			set_tbl[ii].enable	= true;
		}
	}

	public void InitialPanel()
	{
		cclrList.RestartInitialPanel();
		SetSelectedIndex(0);
	}

	public void ResetActiveRadioButton()
	{
		int	page = curPage;
		UIAreaItemPanelRadioButton	area;
		area = GetUIAreaItemPanelRadioButton(page);
		SetSelectedIndex(0);
		area.Reset();
	}
}
