/*
 * Shared base for battle selection lists. Init stores the acting member's order, the prefab tags
 * and the shared BattleListResult, binds PageMax physical item panels to circular list 0, hooks
 * its page-turn callbacks, then calls the InitInner hook. Subclasses fill pages through
 * SetupCircularList and react to page turns in WhenPageChange. Each page turn reapplies the
 * HP-rate font colour to the current physical panel through the UICommonSpecification03 helper
 * created in Init.
 */
using UnityEngine;

public class BattleListBase : ListWindowBase, IUICommonSpecification03
{
	public const int MSG_ID_USE = 300;
	public const int MSG_ID_EQUIP = 301;
	public const int MSG_ID_REMOVE = 302;
	public const int MSG_ID_CHANGE = 303;
	public const int MSG_ID_PRAY = 315;

	UICommonSpecification03 commonSpec03;

	public ListAndCharaSelectWindow LabelWindow { get; set; }

	public virtual int PageMax { get { return 0; } }
	public int PlayerOrder { get; private set; }
	/// <summary>
	/// Resolved from PlayerOrder on every read, so it follows the order set in Init.
	/// </summary>
	public int UnitID { get { return GUIUtility.GetUnitIDByOrder(this.PlayerOrder); } }
	public int ItemNumInPage { get; private set; }
	/// <summary>
	/// Set by subclasses to the number of valid entries in the list they built.
	/// </summary>
	public int ValidAreaItemNum { get; protected set; }

	protected PrefabChildTag[] PrefabChildTag { get; private set; }
	protected BattleListResult Result { get; private set; }
	protected UIAreaItemPanelRadioButton[] AreaItemPanels { get; private set; }
	protected UIAreaItemPanelRadioButton CurrentAreaItemPanel
	{
		get
		{
			// Indexed by the circular manager's physical panel index, not by the logical page.
			return this.AreaItemPanels[ this.circularManager.currentPhysicalPanelIndex ];
		}
	}


	/// <summary>
	/// PageMax must be at least one, because the item count per page is read from panel 0.
	/// InitFontColorByRate runs before InitInner and before any page turn can call
	/// SetFontColorByRate, which needs the helper it creates.
	/// </summary>
	public void Init(int order, PrefabTag prefabTag, PrefabChildTag[] prefabChildTag, BattleListResult result, PageCountManager pageCountMngr)
	{
		this.PlayerOrder = order;
		windowPrefabTag = prefabTag;
		this.PrefabChildTag = prefabChildTag;
		this.Result = result;
		this.InitCusrorRecord();

		this.AreaItemPanels = new UIAreaItemPanelRadioButton[ this.PageMax ];
		for (int i = 0; i < this.PageMax; i++)
		{
			// One panel per physical page, taken from the first PageMax entries of the prefab's
			// area item panel list.
			this.AreaItemPanels[ i ] = windowPrefabTag.areaItemPanelList[ 0 + i ];
		}
		this.ItemNumInPage = this.AreaItemPanels[ 0 ].listItems.Length;

		NGUICircularListManager circularListManager = windowPrefabTag.circularList[ 0 ];
		circularListManager.SetUICommonSpecification09( pageCountMngr );
		InitItemList(circularListManager, this.AreaItemPanels);
		circularListManager.SetDelegateWhenMoveBack(new WhenChangePage(WhenMoveBack));
		circularListManager.SetDelegateWhenMoveForward(new WhenChangePage(WhenMoveForward));
		this.InitFontColorByRate();

		// A fresh Init clears any earlier decision, so subclass handlers that stop once IsDecide
		// is set respond again.
		this.Result.IsDecide = false;

		this.InitInner();
	}

	public int GetIndexInAllPage()
	{
		// Logical page times items per page, plus the item's index. With 8 items per page, page 2
		// and index 3 give 19.
		return ((this.circularManager.currentPanelIndex) * this.ItemNumInPage) + this.itemListItem.index;
	}

	protected virtual void InitInner()
	{
	}


	#region Description

	protected CMessage GetDescriptionCMessageList()
	{
		return DescriptionMsg.AddLabel(this.itemListItem.descriptionText);
	}

	protected CMessage GetDescriptionCMessagePartySelect()
	{
		// Child tag 4 holds the party-select description label, while child tag 1 (see
		// SetDescriptionArea) holds the list's description area.
		PrefabChildTag prefabTag = this.PrefabChildTag[4];
		UILabel labelText = prefabTag.textList[0];
		return DescriptionMsg.AddLabel(labelText);
	}

	protected void SetDescriptionArea()
	{
		PrefabChildTag prefabTag = this.PrefabChildTag[1];
		UILabel labelText = prefabTag.textList[0];
		this.itemListItem.SetDescriptionTextArea(labelText);
	}

	#endregion

	private bool IsShowDescriptionWindow { get; set; }

	public override void ShowDescriptionWindow(bool show)
	{
		UIDebug.Log("ShowDescriptionWindow: " + show.ToString());
		// Special tween 0 opens and closes the description window. The recorded state is read by
		// UpdateCursorIndex.
		TweenPlayBase tweenPlayer = this.windowPrefabTag.tweenSpecialPlayList[0];
		if (show) {
			tweenPlayer.PlayForward();
		} else {
			tweenPlayer.PlayReverse();
		}
		this.IsShowDescriptionWindow = show;
	}

	// ListItemsSetup.
	public override void SetItemList(int opt)
	{
	}

	/// <summary>
	/// '-どれを-'
	/// </summary>
	public override void ShowWhat(bool show)
	{
		PrefabChildTag tag = this.PrefabChildTag[0];
		UITweener tweener = tag.tweenList[1];
		// Played with !show, so showing runs child tag 0's tween 1 in reverse and hiding runs it
		// forward.
		tweener.Play(!show);
	}

	protected void SetNoItemLabelText(BattleCommand cmd)
	{
		int mesIndex = 0;
		// Only Tools, Spell and Ability have a no-item message (62000 plus 152, 150 or 151; for
		// example, Spell gives 62150). Any other command leaves the label untouched.
		switch (cmd)
		{
			case BattleCommand.Tools: mesIndex = 152; break;
			case BattleCommand.Spell: mesIndex = 150; break;
			case BattleCommand.Ability: mesIndex = 151; break;
			default: return;
		}
		PrefabChildTag tag = this.PrefabChildTag[0];
		UILabel label = tag.textList[2];
		
		// Tag 0 of the label takes the member's character name before the message text is set.
		this.LabelWindow.SetTagItemListAndChara(label, 0, menu_mes.GetDQCharacterNameID(this.UnitID), false);
		this.LabelWindow.SetLabelTextListAndChara(label, 62000 + mesIndex );
		// ＨＰ割合に応じて文字の色を変更
		label.color = GUIUtility.GetHPColor(this.UnitID);

		return;
	}

	protected void SetupCircularList(int totalLogicalPage, int totalPhysicalPage)
	{
		// With one logical page or none, the next and back controls are hidden.
		if (totalLogicalPage <= 1)
		{
			this.EnableCircularListManagerNextBack(false);	// NOTE: タグからCircularListのNextとBackを切る。
		}
		else
		{
			this.EnableCircularListManagerNextBack(true);
		}

		// The logical and physical page counts are stored before the reset and restart calls that
		// follow, and the HP-rate colour is applied after them.
		circularManager.SetLogicalPageNum(totalLogicalPage);
		circularManager.SetPhysicalPageNum(totalPhysicalPage);
		circularManager.ResetPageManager(true, true);
		circularManager.SetPageNum();
		circularManager.RestartInitialPanel();
		circularManager.InitPageNum(null, PageCounter.PageNumberDisp.Auto, null, null);

		this.SetFontColorByRate(GUIUtility.GetRateByHP(this.PlayerOrder));
	}

	private void EnableCircularListManagerNextBack(bool enable)
	{
		GameObject nextBack = this.PrefabChildTag[0].otherGameObjectList[0];
		GUIUtility.SetActiveRecursively(nextBack, enable);
	}


	private void WhenMoveBack(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		// Both page-turn callbacks recolour the current panel by HP rate, then pass the direction
		// and the physical and logical page to WhenPageChange. The current and num arguments are
		// not used.
		this.SetFontColorByRate(GUIUtility.GetRateByHP(this.PlayerOrder));
		this.WhenPageChange(false, setPhysicalPageIndex, currentLogicalPageIndex);
	}

	private void WhenMoveForward(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		this.SetFontColorByRate(GUIUtility.GetRateByHP(this.PlayerOrder));
		this.WhenPageChange(true, setPhysicalPageIndex, currentLogicalPageIndex);
	}

	protected virtual void WhenPageChange(bool forward, int physicalPage, int logicalPage)
	{
	}

	/// <summary>
	/// Calls the base ActiveItemItem rather than any subclass override, so subclass checks such as
	/// an IsDecide guard are skipped; the description text is then refreshed. When the description
	/// window is open, the first-active button is cleared and, for touch input, the selected item
	/// is kept as the button to touch when the panel is enabled.
	/// </summary>
	protected void UpdateCursorIndex(int index = 0)
	{
		this.areaItemPanel.selectBtnIndex = index;
		this.areaItemPanel.SetFirstActiveRadioButton(this.areaItemPanel.selectBtnIndex);
		base.ActiveItemItem();
		this.ShowWhat(false);
		this.SetDescriptionText();
		if (this.IsShowDescriptionWindow)
		{
			this.areaItemPanel.activeFirstButton = null;
			if (this.IsTouchListItem())
			{
				this.areaItemPanel.onEnableSetTouchButton = this.areaItemPanel.listItems[this.areaItemPanel.selectBtnIndex];
			}
		}
	}

	public override void Dispose()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			LabelWindow = null;
			this.PrefabChildTag = null;
			this.Result = null;
			this.AreaItemPanels = null;
			commonSpec03 = null;
		}

		base.Dispose();
	}

	#region IUICommonSpecification03
	public void InitFontColorByRate()
	{
		// Must run before SetFontColorByRate; Init calls it before any page setup.
		this.commonSpec03 = new UICommonSpecification03();
	}

	public void SetFontColorByRate(float rate)
	{
		// Targets only the physical panel currently shown, so other panels keep their colours
		// until a page turn makes them current.
		this.commonSpec03.SetTarget(this.CurrentAreaItemPanel);
		this.commonSpec03.SetFontColorByRate(rate);
	}

	public void ResetFontColorByRate()
	{
		// Restores the default HP-rate colour.
		this.SetFontColorByRate(NGUIGlobalSetting.HP_RATE_DEFAULT);
	}
	#endregion
}
