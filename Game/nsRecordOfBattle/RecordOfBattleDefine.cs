/*
 * Codes for the record screen: where it exits to, which buttons were pressed in its top menu, item
 * list and monster list, and the step states of the screen and its two list views. Only numeric
 * values are defined here, with no behaviour.
 */
namespace nsRecordOfBattle
{
	public enum RecordOfBattleUIExit
	{
		None,
		Field,
		FieldTopMenu,
	}
	/// <summary>
	/// This is a separate enum from nsChurch.TopMenuPressBtnc even though the names match; the
	/// namespace decides which one a reference binds to.
	/// </summary>
	public enum TopMenuPressBtnc
	{
		None,
		ItemList,	//アイテム一覧
		MonsterList,  //モンスター一覧
		RecipeNote,  //料理レシピ帳
	}

	public enum ItemListPressBtnc
	{
		All,
		Weapon,
		Armor,
		Shield,
		Helm,
		Accessory,
		Item,
		Important,
		Sort,
		/// <summary>
		/// Num is 9, the count of the tabs and Sort before it; None follows as 10.
		/// </summary>
		Num,
		None,
	}
	public enum MonsterListPressBtnc
	{
		None,
		AllMonster,
		Habitat,
		Lineage,
		Select,
		Disp,
		PageBack,
		PageForward,
		Sort,
		Motion,
		NormalItem,
		RareItem,
		RotateRight,
		RotateLeft,
	}
	public enum eRecordOfBattleUIStatus
	{
		/// <summary>
		/// Values start at 0 and rise by one, and the stages are grouped per view as Load, Create,
		/// Init, Update, Term.
		/// </summary>
		None = 0,
		Init,
		Load,
		Create,
		PostLoad,
		InitTop,
		UpdateTop,
		TermTop,
		LoadItemList,
		CreateItemList,
		InitItemList,
		UpdateItemList,
		TermItemList,
		LoadMonsterList,
		CreateMonsterList,
		InitMonsterList,
		UpdateMonsterList,
		TermMonsterList,
		LoadRecipeNote,
		CreateRecipeNote,
		InitRecipeNote,
		UpdateRecipeNote,
		TermRecipeNote,
		FadeOutStartField,
		FadeOutStepField,
		FadeOutEndField,
		FadeInStartRecipeNote,
		FadeInStepRecipeNote,
		FadeInEndRecipeNote,
		FadeOutStartRecipeNote,
		FadeOutStepRecipeNote,
		FadeOutEndRecipeNote,
		FadeInStartField,
		FadeInStepField,
		FadeInEndField,
		Close,
		Destroy,
		Term,
	}
	public enum eRecordOfBattleMonsterListStatus
	{
		None = 0,
		InitComplete,
		UpdateComplete,
		TermComplete,
		
		InitCategorySelect,
		UpdateCategorySelect,
		TermCategorySelect,
		
		InitMonsterSelectAll,
		InitMonsterSelect,
		UpdateMonsterSelect,
		TermMonsterSelect,
		
		InitHabitatSelect,
		UpdateHabitatSelect,
		TermHabitatSelect,

		InitLineageSelect,
		UpdateLineageSelect,
		TermLineageSelect,

		InitViewDetailPage,
		UpdateViewDetailPage,
		TermViewDetailPage,
		
		InitSort,
		UpdateSort,
		TermSort,

		Term,
		
	}

	public enum eRecordOfBattleItemListStatus
	{
		None = 0,

		InitCategorySelect,
		UpdateCategorySelect,
		TermCategorySelect,

		InitItemVeiw,
		UpdateItemVeiw,
		TermItemVeiw,

		InitSort,
		UpdateSort,
		TermSort,
	
		Term,
	}
}
