namespace nsAlchemyPot
{
//錬金壷のオブジェクトの状態の定義です
public enum eAlchemyPotUIStatus
{
	/// <summary>
	/// Most phases come as an Init, Update and Term triple, declared next to each other. Values
	/// follow declaration order, so inserting a state renumbers every later one.
	/// </summary>
	None,	//無し。何も動作しない状況。

//Manage
	Init,					//初期化
	Load,					//非同期ロード開始
	InitStartFadeOut,		//演出開始　フェードアウト
	UpdateStartFadeOut,		//演出開始　フェードアウト
	TermStartFadeOut,		//演出開始　フェードアウト
	Create,					//Prefabの生成
	PostLoad,				//非同期ロード完了後の処理
	InitStartFadeIn,		//演出開始　フェードイン
	UpdateStartFadeIn,		//演出開始　フェードイン
	TermStartFadeIn,		//演出開始　フェードイン
	InitFirstNonEncountIn,	//演出開始2	初初回の演出が必要
	UpdateFirstNonEncountIn,//演出開始2	初初回の演出が必要
	TermFirstNonEncountIn,	//演出開始2	初初回の演出が必要
	InitPotLvUp,			//演出開始3	レベルアップ演出
	UpdatePotLvUp,			//演出開始3	レベルアップ演出
	TermPotLvUp,			//演出開始3	レベルアップ演出
	InitTop,				//トップ状態の開始
	UpdateTop,				//トップ状態の実行
	TermTop,				//トップ状態の終了

	LoadRecipeAlchemy,		//レシピ錬金状態　非同期ロード
	CreateRecipeAlchemy,	//レシピ錬金状態　Prefabの生成
	InitRecipeAlchemy,		//レシピ錬金状態　開始
	UpdateRecipeAlchemy,	//レシピ錬金状態　実行
	TermRecipeAlchemy,		//レシピ錬金状態　終了

	LoadFreeAlchemy,		//フリー錬金状態　非同期ロード
	CreateFreeAlchemy,		//フリー錬金状態　Prefabの生成
	InitFreeAlchemy,		//フリー錬金状態　開始
	UpdateFreeAlchemy,		//フリー錬金状態　実行
	TermFreeAlchemy,		//フリー錬金状態　終了

	// 終了演出
	InitFirstNonEncountOut,		//演出終了前	錬金釜みつけた演出
	UpdateFirstNonEncountOut,	//演出終了前	錬金釜みつけた演出
	TermFirstNonEncountOut,		//演出終了前	錬金釜みつけた演出

//Manage
	Close,					//閉じる
	InitEndFadeOut,			//演出開始　フェードアウト
	UpdateEndFadeOut,		//演出開始　フェードアウト
	TermEndFadeOut,			//演出開始　フェードアウト
	Destroy,				//破棄開始
	InitEndFadeIn,			//演出開始　フェードイン
	UpdateEndFadeIn,		//演出開始　フェードイン
	TermEndFadeIn,			//演出開始　フェードイン

	Term,					//終了
}
}
