namespace nsAlchemyPot
{
// Common
// UI配列要素番号定義
public enum OtherchildPrefabs
{
	/// <summary>
	/// Values are array indices, so MaterialBg1–3 are 0–2 for materials 1 to 3.
	/// </summary>
	MaterialBg1 = 0,	// 素材のBg    1
	MaterialBg2,		// 素材のBg    2
	MaterialBg3,		// 素材のBg    3
}
public enum OtherchildPrefabs2
{
	PageBtn = 0,		//ページ移動ボタン
	ChangeBtn,			//ソートボタン
}

//AlchemyManageインスタンスからのレシピウィンドウの呼び出し経路定義
public enum RecipeEntrance
{
	None,					//初期値

	Default,				//錬金釜ウィンドウでのレシピを押された
	Free,					//フリーアイテムウィンドウでのレシピを押された
	RecordOfBattle,			//戦果ウィンドウでのレシピを押された
}

//レシピのワールド上の認知度の定義です
public enum RecipeKnowledge
{
	/// <summary>
	/// None (0) means there is no recipe, which differs from No (3), a recipe that is not yet
	/// known.
	/// </summary>
	None,				// 対象レシピ無し
	Full,				// 認知済み（材料数も公開）
	Ambiguous,			// 曖昧な認知（錬金後に認知する）
	No,					// 未認知
}

//レシピ錬金の状態の定義です
public enum eAlchemyPotRecipeStatus
{
	/// <summary>
	/// From InitCheckAlchemy (16) through Term (31), values equal the same names in
	/// eAlchemyPotFreeStatus, while InitSort differs (10 here, 13 there). Adding a member before
	/// InitCheckAlchemy in only one of the two enums breaks that match.
	/// </summary>
	None,						//無し。何も動作しない状況。

	InitFirstMessage,			//レシピ錬金選択メッセージ表示
	UpdateFirstMessage,			//レシピ錬金選択メッセージ表示
	TermFirstMessage,			//レシピ錬金選択メッセージ表示

	InitCategorySelect,			//項目グループ選択開始
	UpdateCategorySelect,		//項目グループ選択実行
	TermCategorySelect,			//項目グループ選択終了

	InitRecipeSelect,			//項目パターン選択開始
	UpdateRecipeSelect,			//項目パターン選択実行
	TermRecipeSelect,			//項目パターン選択終了

	InitSort,					//ソート条件変更開始
	UpdateSort,					//ソート条件変更実行
	TermSort,					//ソート条件変更終了

	InitAlchemyNumSelect,		//錬金数変更開始
	UpdateAlchemyNumSelect,		//錬金数変更実行
	TermAlchemyNumSelect,		//錬金数変更終了

	InitCheckAlchemy,			//素材確認　開始
	UpdateCheckAlchemy,			//素材確認　実行
	TermCheckAlchemy,			//素材確認　終了

	InitAlchemyAnimation,		//錬金演出　開始
	UpdateAlchemyAnimation,		//錬金演出　実行
	TermAlchemyAnimation,		//錬金演出　終了

	InitAfterMessage,			//錬金後メッセージ　開始
	UpdateAfterMessage,			//錬金後メッセージ　実行
	TermAfterMessage,			//錬金後メッセージ　終了

	InitAlchemyCameraReverse,	//カメラ反転演出　開始
	UpdateAlchemyCameraReverse,	//カメラ反転演出　実行
	TermAlchemyCameraReverse,	//　カメラ反転演出　終了

	InitCheckContinue,			//連続錬金確認　開始
	UpdateCheckContinue,		//連続錬金確認　実行
	TermCheckContinue,			//　連続錬金確認　終了

	Term,						//終了
}
}
