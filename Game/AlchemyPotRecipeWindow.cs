/*
 * Shows the alchemy pot's recipe list, built from RecipeCmd's current list, and lets a touched
 * line choose a recipe. Every button press and line touch is reported through the single pressBtn
 * value, which the owner polls. Most of the Open, Set and Close calls the owner makes afterwards
 * put pressBtn back to None, so each press is handled once. The list, brew button, count window
 * and description panels each keep an open flag that gates their tween, so repeated open or close
 * calls do not replay the slide. Until Init has set up the circular list, MakeRecipeList only
 * builds page data and leaves the panels alone.
 */
using System;
using UnityEngine;
using static item_collection;

/// <summary>
/// The alchemy pot's recipe note: category buttons, the list of known recipes of the chosen
/// category (RecipeCmd's list), the formula and description of the touched recipe, the brew
/// button and the brew-count window. The owner (CtrlAlchemyPotRecipe) polls PressBtn and reads
/// SelectedRecipeInfo; the setters it calls after handling a press put PressBtn back to None.
/// Prefab: textList 0 title, 1 sub-title; circularList 0 and areaItemPanelList 0/1 the list;
/// tweenList 0 window, 1 list, 2 brew button, 3 count window, 4 description; prefabChildList
/// 0 category buttons (invokes 0-7), 1 list buttons (invoke 0 sort, 1 display switch),
/// 2 brew button (invoke 0), 3 count window (invokes 0 inc, 1 dec, 2 decide; text 0 count,
/// 1-3 material names, 4-6 needed/held), 4 description (text 0), 5 formula (text 0 result,
/// 1-3 materials).
/// </summary>
public class AlchemyPotRecipeWindow : AlchemyPotListWindowBase
{
	/// <summary>Lines per list page.</summary>
	public const int ITEM_NUM_PAR_PAGE = 6;

	private const int TWEEN_WINDOW = 0;
	private const int TWEEN_LIST = 1;
	private const int TWEEN_ALCHEMY_BTN = 2;
	private const int TWEEN_NUM_SELECT = 3;
	private const int TWEEN_DESCRIPTION = 4;

	private const int CHILD_CATEGORY = 0;
	private const int CHILD_LIST_BTN = 1;
	private const int CHILD_ALCHEMY_BTN = 2;
	private const int CHILD_NUM_SELECT = 3;
	private const int CHILD_DESCRIPTION = 4;
	private const int CHILD_FORMULA = 5;

	/// <summary>
	/// Order matches the category button's invoke slots 0-7; PostCreate wires only as many as both
	/// this array and the prefab's invoke list hold, so any extra prefab slots stay unwired.
	/// </summary>
	private static readonly string[] categoryInvoke =
	{
		"PressAllBtn", "PressUnfinishedBtn", "PressWeaponBtn", "PressArmorBtn",
		"PressShieldBtn", "PressHelmBtn", "PressAccessoryBtn", "PressItemBtn",
	};

	/// <summary>
	/// One slot for every kind of press: a second press before the owner reads the first overwrites
	/// it.
	/// </summary>
	private nsAlchemyPot.RecipePressBtn pressBtn = nsAlchemyPot.RecipePressBtn.None;

	private DQ_RECIPE_INFO selectedRecipeInfo = null;

	/// <summary>One entry per listed recipe: item_no is the recipe's definition index.</summary>
	private PARTYBAG_USER_ITEM_DATA[] recipeBuf = new PARTYBAG_USER_ITEM_DATA[0];

	/// <summary>
	/// These flags mirror each panel's tween state, so Play runs only when the state actually
	/// changes.
	/// </summary>
	private bool isOpenList = false;
	private bool isOpenAlchemyBtn = false;
	private bool isOpenNumSelect = false;
	private bool isOpenDescription = false;

	/// <summary>The last button pressed; the owner reads it and may clear it.</summary>
	public nsAlchemyPot.RecipePressBtn PressBtn
	{
		get { return pressBtn; }
		set { pressBtn = value; }
	}

	/// <summary>The category the list was last built for (the owner's numbering).</summary>
	public int SelectedCategory { get; set; }

	/// <summary>The recipe on the last touched list line, or null.</summary>
	public DQ_RECIPE_INFO SelectedRecipeInfo
	{
		get { return selectedRecipeInfo; }
	}

	public bool IsMove
	{
		get { return WindowUtility.IsMove; }
	}

	public bool IsOpen
	{
		get { return WindowUtility.IsOpen; }
	}

	protected override void PostCreate()
	{
		PrefabChildTag category = windowPrefabTag.prefabChildList[CHILD_CATEGORY];
		for (int i = 0; i < categoryInvoke.Length && i < category.setInvokeList.Length; i++)
		{
			UIButtonInvoke.SetInvokeParameter(category.setInvokeList[i], this, categoryInvoke[i], 0f);
		}
		PrefabChildTag listBtn = windowPrefabTag.prefabChildList[CHILD_LIST_BTN];
		UIButtonInvoke.SetInvokeParameter(listBtn.setInvokeList[0], this, "PressSortBtn", 0f);
		UIButtonInvoke.SetInvokeParameter(listBtn.setInvokeList[1], this, "PressDisplayBtn", 0f);
		UIButtonInvoke.SetInvokeParameter(windowPrefabTag.prefabChildList[CHILD_ALCHEMY_BTN].setInvokeList[0], this, "PressAlchemyBtn", 0f);
		PrefabChildTag numSelect = windowPrefabTag.prefabChildList[CHILD_NUM_SELECT];
		UIButtonInvoke.SetInvokeParameter(numSelect.setInvokeList[0], this, "PressIncBtn", 0f);
		UIButtonInvoke.SetInvokeParameter(numSelect.setInvokeList[1], this, "PressDecBtn", 0f);
		UIButtonInvoke.SetInvokeParameter(numSelect.setInvokeList[2], this, "PressDecideBtn", 0f);
	}

	public override void Init()
	{
		base.Init();

		// The cursor record must exist before any BackupCursor or GetLastCursorRecordData call
		// made by list touches and LightCursor.
		InitCusrorRecord();
		InitItemList(
			windowPrefabTag.circularList[0],
			new UIAreaItemPanelRadioButton[2] {
				windowPrefabTag.areaItemPanelList[0],
				windowPrefabTag.areaItemPanelList[1],
			}
		);
		// Panel 0 is the one filled and shown; page turns of the circular list go to the base
		// paging handlers.
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		circularManager.SetDelegateWhenMoveBack(base.SetPageBack);
		circularManager.SetDelegateWhenMoveForward(base.SetPageNext);

		// A reused window starts with no stale press, no selection and every sub-panel counted as
		// closed.
		pressBtn = nsAlchemyPot.RecipePressBtn.None;
		selectedRecipeInfo = null;
		isOpenList = isOpenAlchemyBtn = isOpenNumSelect = isOpenDescription = false;
	}

	public bool Open()
	{
		pressBtn = nsAlchemyPot.RecipePressBtn.None;
		// The collider is turned back on here because PressAlchemyBtn and PressSortBtn turn it
		// off.
		GUIUtility.EnableObjectCollider(this.gameObject, true);
		return WindowUtility.Open(TWEEN_WINDOW);
	}

	public bool Close()
	{
		pressBtn = nsAlchemyPot.RecipePressBtn.None;
		return WindowUtility.Close(TWEEN_WINDOW);
	}

	public void MoveFinishCallback()
	{
		WindowUtility.MoveFinishCallback();
	}

	public void Destroy()
	{
		WindowUtility.Destroy();
	}

	/// <summary>Free entrance: no category buttons, a display switch instead.</summary>
	public void SetDisplayMode(bool free)
	{
		GUIUtility.EnableObject(windowPrefabTag.prefabChildList[CHILD_CATEGORY].gameObject, !free);
		GUIUtility.EnableObject(windowPrefabTag.prefabChildList[CHILD_LIST_BTN].setInvokeList[1].gameObject, free);
	}

	public void SetTitleColor(Color color)
	{
		windowPrefabTag.textList[0].color = color;
	}

	public void SetSubTitleWindow(string comment, int msgId)
	{
		windowPrefabTag.textList[1].text = comment;
	}

	/// <summary>
	/// Builds the list from RecipeCmd's current list (as _get_recipe_list left it) and slides it in.
	/// </summary>
	public void OpenRecipeList(bool free)
	{
		// Opening clears the selection, so the owner sees null until a line is touched again.
		pressBtn = nsAlchemyPot.RecipePressBtn.None;
		selectedRecipeInfo = null;
		MakeRecipeList();
		if (!isOpenList)
		{
			isOpenList = true;
			windowPrefabTag.tweenList[TWEEN_LIST].Play(true);
		}
	}

	public void CloseRecipeList()
	{
		if (isOpenList)
		{
			isOpenList = false;
			windowPrefabTag.tweenList[TWEEN_LIST].Play(false);
		}
	}

	/// <summary>The list after a sort: rebuilt from RecipeCmd's reordered list.</summary>
	public void SortedItem()
	{
		// The selection is kept across a sort, since the same recipes are listed in a new order.
		pressBtn = nsAlchemyPot.RecipePressBtn.None;
		MakeRecipeList();
	}

	private void MakeRecipeList()
	{
		// Each listed recipe becomes one bag-style entry: item_no carries the recipe index, and
		// num is fixed at 1 so the page setter treats it as present.
		int recipeNum = RecipeCmd.p_listnum;
		recipeBuf = new PARTYBAG_USER_ITEM_DATA[recipeNum];
		for (int i = 0; i < recipeNum; i++)
		{
			recipeBuf[i] = new PARTYBAG_USER_ITEM_DATA();
			recipeBuf[i].item_no = RecipeCmd.recipe_comparable[i].recipe_index;
			recipeBuf[i].num = 1;
		}

		// Rounds up to whole pages: 13 recipes give 2 + 1 = 3 pages, 12 give exactly 2, and 0 give
		// no pages.
		int pageNum = (recipeNum / ITEM_NUM_PAR_PAGE) + ((recipeNum % ITEM_NUM_PAR_PAGE) != 0 ? 1 : 0);
		listPageData = ListPageData.Create(pageNum, ITEM_NUM_PAR_PAGE, AlchemyPotRecipeItemData.Create);
		AlchemyPotRecipeGetSetListPage setter = new AlchemyPotRecipeGetSetListPage();
		setter.SetItemData(recipeBuf);
		setter.SetGUIWindow(this);
		setter.SetListPageData(listPageData, new AbstractGetSetListPage.GetSourceData(setter.GetBagItemData), recipeNum);

		// The page data above is still built, so SelectRecipe works on it even while the panels
		// are not set up.
		if (circularManager == null)
		{
			return;
		}
		// The panel is reset to page 0 of panel 0, the page count is set before the page manager
		// is reset, and page 0 is filled before the circular list restarts on its first page.
		itemListItem.Reset(true);
		SettingItemPanelDefault();
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		circularManager.SetLogicalPageNum(listPageData.totalPageNum);
		circularManager.ResetPageManager(true, true);
		setter.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, 0);
		circularManager.SetPageNum();
		circularManager.RestartInitialPanel(circularManager.GetCircularPage(0), 0);
	}

	/// <summary>A list line was touched: its recipe becomes the selected one.</summary>
	protected override void ActiveItemItem()
	{
		// The cursor is backed up first so a later LightCursor(true, -1) can return to this line.
		BackupCursor(GetCurrentPageNo(), GetCurrentSelectIndex());
		SetLastTouchListItem(GetCurrentSelectIndex());
		SelectRecipe(GetCurrentPageNo(), GetCurrentSelectIndex());
	}

	/// <summary>
	/// Selects the recipe on line of page of the list and reports ActivateRadioBtn; an empty line
	/// selects nothing.
	/// </summary>
	public void SelectRecipe(int page, int line)
	{
		ListPageOne pageOne = (listPageData != null) ? listPageData.GetPage(page) : null;
		// Touches past the filled lines of a short last page fall out here: with 13 recipes, page
		// 2 holds only 1 line.
		if (pageOne == null || line < 0 || line >= pageOne.totalDataNum)
		{
			return;
		}
		AlchemyPotRecipeItemData data = pageOne.GetData(line) as AlchemyPotRecipeItemData;
		// An item_no of 0 or below marks an empty line; the recipe itself is looked up by the
		// line's optValue.
		if (data == null || data.item_no <= 0)
		{
			return;
		}
		selectedRecipeInfo = RecipeCmd._get_defrecipe_index(data.optValue);
		// The owner learns of a touch through this value, just as it does for buttons.
		pressBtn = nsAlchemyPot.RecipePressBtn.ActivateRadioBtn;
	}

	public void ResetListTouch()
	{
		pressBtn = nsAlchemyPot.RecipePressBtn.None;
		ResetLastTouchListItem();
	}

	public override void ResetListDecision()
	{
		if (areaItemPanel != null)
		{
			base.ResetListDecision();
		}
	}

	/// <summary>enb lights the list cursor again (on line, or the remembered one when line is -1).</summary>
	public void LightCursor(bool enb, int line)
	{
		if (areaItemPanel == null)
		{
			return;
		}
		if (enb)
		{
			CursorRecordData cursor = GetLastCursorRecordData();
			// A line of 0 or more is used as given; -1 takes the remembered cursor, or stays -1
			// when nothing was recorded.
			RestoreCursor((line >= 0 || cursor == null) ? line : cursor.GetCursor());
		}
		else
		{
			// A negative select index is raised to 0 before the touch info is cleared.
			if (areaItemPanel.selectBtnIndex < 0) areaItemPanel.selectBtnIndex = 0;
			areaItemPanel.ClearTouchInfo();
		}
	}

	/// <summary>The list buttons take touches again.</summary>
	public void ActiveRecipeBtn()
	{
		pressBtn = nsAlchemyPot.RecipePressBtn.None;
		// This undoes the collider block set by a brew or sort press.
		GUIUtility.EnableObjectCollider(this.gameObject, true);
		EnableList(true);
	}

	public void OpenAlchemyBtn(bool free)
	{
		if (!isOpenAlchemyBtn)
		{
			isOpenAlchemyBtn = true;
			windowPrefabTag.tweenList[TWEEN_ALCHEMY_BTN].Play(true);
		}
	}

	public void CloseAlchemyBtn()
	{
		if (isOpenAlchemyBtn)
		{
			isOpenAlchemyBtn = false;
			windowPrefabTag.tweenList[TWEEN_ALCHEMY_BTN].Play(false);
		}
	}

	public void SetAlchemyBtnEnable(bool enable)
	{
		// The button is greyed out and stops taking touches together, so it never looks usable
		// while blocked.
		WindowUtility.EnableObjectColor(windowPrefabTag.prefabChildList[CHILD_ALCHEMY_BTN].gameObject, enable);
		WindowUtility.EnableObjectCollider(windowPrefabTag.prefabChildList[CHILD_ALCHEMY_BTN].gameObject, enable);
	}

	public void OpenNumSelectWindow()
	{
		pressBtn = nsAlchemyPot.RecipePressBtn.None;
		if (!isOpenNumSelect)
		{
			isOpenNumSelect = true;
			windowPrefabTag.tweenList[TWEEN_NUM_SELECT].Play(true);
		}
	}

	public void CloseNumSelectWindow()
	{
		if (isOpenNumSelect)
		{
			isOpenNumSelect = false;
			windowPrefabTag.tweenList[TWEEN_NUM_SELECT].Play(false);
		}
	}

	public void ClearNumSelectWindow()
	{
		UILabel[] text = windowPrefabTag.prefabChildList[CHILD_NUM_SELECT].textList;
		for (int i = 0; i < text.Length; i++)
		{
			text[i].text = string.Empty;
		}
	}

	/// <summary>
	/// Shows the brew count and, per material, its name and needed (per brew × count) / held.
	/// </summary>
	public void SetNumSelectWindow(int alchemyNum, int[] materialNumInBag, int[] materialNumInRecipe, string[] materialName)
	{
		// Labels: 0 shows the count, 1-3 the material names, 4-6 needed/held; the arrays must hold
		// at least MATERIAL_KIND_MAX entries.
		pressBtn = nsAlchemyPot.RecipePressBtn.None;
		UILabel[] text = windowPrefabTag.prefabChildList[CHILD_NUM_SELECT].textList;
		text[0].text = alchemyNum.ToString();
		for (int i = 0; i < (int)nsAlchemyPot.eMaterialKind.MATERIAL_KIND_MAX; i++)
		{
			// A material with 0 per brew is left blank; otherwise, e.g. 2 per brew with a count of
			// 3 and 5 held, it shows "6/5".
			bool used = materialNumInRecipe[i] > 0;
			text[1 + i].text = used ? materialName[i] : string.Empty;
			text[4 + i].text = used ? ((materialNumInRecipe[i] * alchemyNum) + "/" + materialNumInBag[i]) : string.Empty;
		}
	}

	public void SetNumSelectWindowEnable(bool enable)
	{
		pressBtn = nsAlchemyPot.RecipePressBtn.None;
		// Only touches are switched here; the labels keep their colour.
		WindowUtility.EnableObjectCollider(windowPrefabTag.prefabChildList[CHILD_NUM_SELECT].gameObject, enable);
	}

	public void SetIncBtnEnable(bool enable)
	{
		// Invoke slot 0 is the increase button and slot 1 the decrease button, matching
		// PostCreate.
		SetNumBtnEnable(0, enable);
	}

	public void SetDecBtnEnable(bool enable)
	{
		SetNumBtnEnable(1, enable);
	}

	private void SetNumBtnEnable(int index, bool enable)
	{
		GameObject btn = windowPrefabTag.prefabChildList[CHILD_NUM_SELECT].setInvokeList[index].gameObject;
		WindowUtility.EnableObjectColor(btn, enable);
		WindowUtility.EnableObjectCollider(btn, enable);
	}

	public UILabel GetDescriptionLabel()
	{
		// Asking for the label also slides the description panel in the first time, so callers
		// need no separate open call.
		if (!isOpenDescription)
		{
			isOpenDescription = true;
			windowPrefabTag.tweenList[TWEEN_DESCRIPTION].Play(true);
		}
		return windowPrefabTag.prefabChildList[CHILD_DESCRIPTION].textList[0];
	}

	public void CloseDescriptWindow(bool immediate)
	{
		if (isOpenDescription)
		{
			isOpenDescription = false;
			// An immediate close snaps the panel shut without playing the slide.
			if (immediate)
			{
				windowPrefabTag.tweenList[TWEEN_DESCRIPTION].PlayImmediate(false);
			}
			else
			{
				windowPrefabTag.tweenList[TWEEN_DESCRIPTION].Play(false);
			}
		}
	}

	public void ResetDescriprionMessage()
	{
		windowPrefabTag.prefabChildList[CHILD_DESCRIPTION].textList[0].text = string.Empty;
	}

	/// <summary>Shows "result = material + material (+ material)" in the formula labels.</summary>
	public void SetRecipeFormula(string resultName, Color resultColor, string[] materialName, Color[] materialColor)
	{
		pressBtn = nsAlchemyPot.RecipePressBtn.None;
		UILabel[] text = windowPrefabTag.prefabChildList[CHILD_FORMULA].textList;
		text[0].text = resultName;
		text[0].color = resultColor;
		// Unlike the count window, unused slots are not blanked here, so the caller supplies an
		// empty name for them.
		for (int i = 0; i < (int)nsAlchemyPot.eMaterialKind.MATERIAL_KIND_MAX; i++)
		{
			text[1 + i].text = materialName[i];
			text[1 + i].color = materialColor[i];
		}
	}

	public void ResetRecipeFormula()
	{
		UILabel[] text = windowPrefabTag.prefabChildList[CHILD_FORMULA].textList;
		for (int i = 0; i < text.Length; i++)
		{
			text[i].text = string.Empty;
			text[i].color = Color.white;
		}
		// Clearing the formula also clears the selection, so SelectedRecipeInfo reads null until a
		// line is touched again.
		selectedRecipeInfo = null;
	}

	public void PressAllBtn() { PressCategory(nsAlchemyPot.RecipePressBtn.All); }
	public void PressUnfinishedBtn() { PressCategory(nsAlchemyPot.RecipePressBtn.Unfinished); }
	public void PressWeaponBtn() { PressCategory(nsAlchemyPot.RecipePressBtn.Weapon); }
	public void PressArmorBtn() { PressCategory(nsAlchemyPot.RecipePressBtn.Armor); }
	public void PressShieldBtn() { PressCategory(nsAlchemyPot.RecipePressBtn.Shield); }
	public void PressHelmBtn() { PressCategory(nsAlchemyPot.RecipePressBtn.Helm); }
	public void PressAccessoryBtn() { PressCategory(nsAlchemyPot.RecipePressBtn.Accessory); }
	public void PressItemBtn() { PressCategory(nsAlchemyPot.RecipePressBtn.Item); }

	/// <summary>
	/// A category press only records which one; the owner rebuilds the list through OpenRecipeList
	/// and SelectedCategory.
	/// </summary>
	private void PressCategory(nsAlchemyPot.RecipePressBtn btn)
	{
		pressBtn = btn;
	}

	public void PressAlchemyBtn()
	{
		pressBtn = nsAlchemyPot.RecipePressBtn.Alchemy;
		// The whole window stops taking touches until the owner calls Open or ActiveRecipeBtn, so
		// nothing else is pressed while the brew is handled.
		GUIUtility.EnableObjectCollider(this.gameObject, false);
	}

	public void PressSortBtn()
	{
		pressBtn = nsAlchemyPot.RecipePressBtn.Sort;
		// Touches are blocked in the same way while the owner reorders RecipeCmd's list and calls
		// SortedItem.
		GUIUtility.EnableObjectCollider(this.gameObject, false);
	}

	public void PressDisplayBtn()
	{
		// The display, increase, decrease and decide presses leave touches on, so they can repeat
		// before the owner reacts.
		pressBtn = nsAlchemyPot.RecipePressBtn.Display;
	}

	public void PressIncBtn()
	{
		pressBtn = nsAlchemyPot.RecipePressBtn.IncNum;
	}

	public void PressDecBtn()
	{
		pressBtn = nsAlchemyPot.RecipePressBtn.DecNum;
	}

	public void PressDecideBtn()
	{
		pressBtn = nsAlchemyPot.RecipePressBtn.DecideNum;
	}
}
