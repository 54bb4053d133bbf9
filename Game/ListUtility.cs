/// <summary>
/// Builds the page data of the list windows (the shop's lists derive from it).
/// </summary>
public class ListUtility
{
	// 呪文リストの種類
	public enum MagicListType
	{
		Battle = 0,
		Field,
	}

	// 特技リストの種類
	public enum SkillListType
	{
		Battle = 0,
		Field,
	}

	public ListUtility()
	{
	}

	// 作戦 (BattleTactics の順、1から) を並べたリスト
	private static ListPageData TacticsList(int count, int numPerPage)
	{
		PLAYER_AI_TYPE[] tactics = new PLAYER_AI_TYPE[count];
		for (int i = 0; i < count; i++)
		{
			tactics[i] = BattleUtility.ConvertTacticsType((BattleTactics)(i + 1));
		}
		int pageNum = (count + numPerPage - 1) / numPerPage;
		ListPageData listDat = ListPageData.Create(pageNum, numPerPage, new ListPageOne.CreateNewData(ListItemOne.Create));
		new BattleTacticsListPage().SetListPageData(listDat, index => tactics[index], count);
		return listDat;
	}

	/// <summary>
	/// Every tactic a member can be given in the field, including "follow orders".
	/// </summary>
	public ListPageData ApplyBattleTacticsList(int numPerPage)
	{
		return TacticsList((int)BattleTactics.MeireiSasero, numPerPage);
	}

	// 戦闘中: 最初の num 個の作戦を1ページに
	public ListPageData ApplyBattleTacticsListForBattle(int num)
	{
		return TacticsList(num, num);
	}

	// 並び順 order の仲間（または袋）の持ち物（equipable: そのうち装備できるもの）を、1ページ numPerPage 個で全欄分のページに
	public ListPageData ApplyItemList(int order, int numPerPage, bool equipable = false)
	{
		int unitId = GUIUtility.GetUnitIDByOrder(order);
		PICKUP_ITEMINFO[] items = ItemUtility.DimCreate<PICKUP_ITEMINFO>(GameConst.PLIST_LENGE);
		int count = equipable ? dq_main.SaveData.UserData.GetNowEquipableList(unitId, -1, ref items, items.Length)
			: dq_main.SaveData.UserData.GetPersonItemInfo(unitId, ref items, items.Length);
		if (count > items.Length)
		{
			count = items.Length;
		}
		int pageNum = (GameConst.PLIST_LENGE + numPerPage - 1) / numPerPage;
		ListPageData listDat = ListPageData.Create(pageNum, numPerPage, new ListPageOne.CreateNewData(ListItemOne.Create));
		new ToolItemListPage().SetListPageData(listDat, index => items[index], count);
		return listDat;
	}

	// 並び順 order の仲間が場面 radius で使える act_type の行動を、1ページ numPerPage 個に
	private static ListPageData ActionList(AbstractGetSetListPage page, int order, ACTION_RADIUS radius, ACTION_TYPE actType, int equipCheck, int numPerPage)
	{
		int[] tbl = new int[ListActionMax];
		int count = user_param.GetUseableActMagicList(GUIUtility.GetUnitIDByOrder(order), radius, tbl, 0, tbl.Length, actType, equipCheck);
		int pageNum = (count + numPerPage - 1) / numPerPage;
		if (pageNum < 1)
		{
			pageNum = 1;
		}
		ListPageData listDat = ListPageData.Create(pageNum, numPerPage, new ListPageOne.CreateNewData(ListItemOne.Create));
		page.SetListPageData(listDat, index => (ACTION_LIST_E)tbl[index], count);
		return listDat;
	}

	// 1人が並べられる呪文・特技の数
	private const int ListActionMax = 64;

	// 呪文（戦闘中か移動中かで使えるもの）
	public ListPageData ApplyMagicSpellList(MagicListType type, int order, int numPerPage)
	{
		ACTION_RADIUS radius = (type == MagicListType.Battle) ? ACTION_RADIUS.BATTLE : ACTION_RADIUS.FIELD;
		return ActionList(new MagicSpellListPage(), order, radius, ACTION_TYPE.SPELL, 0, numPerPage);
	}

	// 特技（戦闘中は今の武器で使えるものだけ）
	public ListPageData ApplySkillList(SkillListType type, int order, int numPerPage)
	{
		bool battle = (type == SkillListType.Battle);
		return ActionList(new AbilityListPage(), order, battle ? ACTION_RADIUS.BATTLE : ACTION_RADIUS.FIELD, ACTION_TYPE.SKILL, battle ? 1 : 0, numPerPage);
	}

	/// <summary>
	/// The bag's items of the types narrowDownType (all when its first entry is ITEMTYPE_NONE),
	/// gathered into pDat, numPerPage to a page.
	/// </summary>
	public ListPageData ApplyItemListForBag(PARTYBAG_USER_ITEM_DATA[] pDat, int numPerPage, ITEMTYPE[] narrowDownType)
	{
		for (int i = 0; i < pDat.Length; i++)
		{
			pDat[i].Init();
		}
		int count = ItemUtility.HUKURO_SHIBORIKOMI_EXE(pDat, narrowDownType[0] != ITEMTYPE.ITEMTYPE_NONE ? narrowDownType : null);
		int pageNum = (count + numPerPage - 1) / numPerPage;
		ListPageData listDat = ListPageData.Create(pageNum, numPerPage, new ListPageOne.CreateNewData(ListPartyBagItemOne.Create));
		PartyBagListPage page = new PartyBagListPage();
		page.SetNarrowDownItemData(pDat);
		page.SetListPageData(listDat, new AbstractGetSetListPage.GetSourceData(page.GetPartyBagNarrowDownItemData), count);
		return listDat;
	}
}
