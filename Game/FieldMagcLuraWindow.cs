using UnityEngine;

/// <summary>
/// Destination list of the travel spell in the field magic menu: the destinations that
/// fldcmd_tactics.check_rula_ability gathered, six to a page. Tapping one twice decides it and
/// hands its list index to the decide delegate.
/// </summary>
public class FieldMagcLuraWindow : FieldToolWindowBase
{
	public delegate void DecideLuraDelegate(int opt);

	private DecideLuraDelegate decideLura;

	public override void Init()
	{
		InitFontColorByRate();
		CreateToolMethod();
		InitItemList(windowPrefabTag.circularList[0], windowPrefabTag.areaItemPanelList[0]);
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		circularManager.SetDelegateWhenMoveBack(new WhenChangePage(SetPageBack));
		circularManager.SetDelegateWhenMoveForward(new WhenChangePage(SetPageNext));
	}

	public void SetDecideLuraDelegate(DecideLuraDelegate d)
	{
		decideLura = d;
	}

	public override void ChangeList(int order)
	{
		SetItemList(order);
		SettingItemPanelDefault();
	}

	public override void SetItemList(int order)
	{
		int count = fldcmd_tactics._rula_map_num;
		int pageNum = (count + RulaDestinationListPage.NumPerPage - 1) / RulaDestinationListPage.NumPerPage;
		if (pageNum < 1)
		{
			pageNum = 1;
		}
		listPageData = ListPageData.Create(pageNum, RulaDestinationListPage.NumPerPage, new ListPageOne.CreateNewData(ListRulaDestinationOne.Create));
		RulaDestinationListPage page = new RulaDestinationListPage();
		page.SetListPageData(listPageData, new AbstractGetSetListPage.GetSourceData(page.GetRulaDestinationData), count);
		circularManager.SetLogicalPageNum(listPageData.totalPageNum);
		circularManager.ResetPageManager(true, true);
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);
		isPageNoItem = !page.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, 0);
		circularManager.SetPageNum();
	}

	public override void SetPageOne(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
		new RulaDestinationListPage().SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, currentLogicalPageIndex);
	}

	/// <summary>
	/// Index of the chosen destination in the whole list (-1 when none is chosen).
	/// </summary>
	public int GetListIndex()
	{
		return GetSelectedCarryItemInsideIndex();
	}

	protected override void TwiceTapItem()
	{
		if (decideLura != null && GetListIndex() >= 0)
		{
			decideLura(GetListIndex());
		}
	}
}
