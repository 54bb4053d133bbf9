using UnityEngine;

/// <summary>
/// Spell list of the field magic menu: the spells the member on the character tab can cast on the
/// field, six to a page. Touching a spell makes it the one FieldMagic is about to use; tapping it
/// twice uses it.
/// </summary>
public class FieldMagicTopWindow : FieldToolWindowBase
{
	private const int NumPerPage = 6;

	// 呪文リストの仲間（並び順）
	private int playerOrder;

	public override void Init()
	{
		InitFontColorByRate();
		CreateToolMethod();
		InitItemList(windowPrefabTag.circularList[0], windowPrefabTag.areaItemPanelList[0]);
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		circularManager.SetDelegateWhenMoveBack(new WhenChangePage(SetPageBack));
		circularManager.SetDelegateWhenMoveForward(new WhenChangePage(SetPageNext));
	}

	public override void ChangeList(int order)
	{
		SetItemList(order);
		SettingItemPanelDefault();
	}

	public override void SetItemList(int order)
	{
		playerOrder = order;
		listPageData = utility.ApplyMagicSpellList(ListUtility.MagicListType.Field, order, NumPerPage);
		circularManager.SetLogicalPageNum(listPageData.totalPageNum);
		circularManager.ResetPageManager(true, true);
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		isPageNoItem = !CreateListPage().SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, 0);
		circularManager.SetPageNum();
		SetButtonStyle();
		ResetFontColorByRate();
	}

	public override void SetPageOne(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
		CreateListPage().SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, currentLogicalPageIndex);
	}

	private MagicSpellListPage CreateListPage()
	{
		MagicSpellListPage page = new MagicSpellListPage();
		page.SetPlayerMagicList(playerOrder, null);
		return page;
	}

	/// <summary>
	/// Lets the list be touched or not; withColor also lightens or darkens the whole window.
	/// </summary>
	public void SetEnable(bool enable, bool withColor)
	{
		EnableList(enable);
		if (withColor)
		{
			GUIUtility.EnableObjectColor(gameObject, enable);
		}
	}

	public void EnableButton()
	{
		EnableActionCommandRadioButton(true);
	}

	// 触れた呪文を FieldMagic の使う呪文にする
	private void SelectMagic()
	{
		FieldMagic magic = FieldMagic.Get();
		magic.useMagicId = (ACTION_LIST_E)GetSelectedCarryItemID();
		magic.playerUsingMagic = playerOrder;
	}

	protected override void ActiveItemItem()
	{
		base.ActiveItemItem();
		SelectMagic();
		FieldMagic.Get().SettingActiveListTouch();
		SetDescriptionText();
	}

	// 選んだ呪文の説明
	protected override void SetDescriptionText()
	{
		if (descriptionText != null && GetSelectedCarryItemID() > 0)
		{
			descriptionText.text = MsgUtility.GetSpellDescpriton((ACTION_LIST_E)GetSelectedCarryItemID());
		}
	}

	protected override void TwiceTapItem()
	{
		SelectMagic();
		FieldMagic.Get().SendMessage("ToUseMagic");
	}
}
