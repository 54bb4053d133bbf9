namespace nsAlchemyPot
{
//フリー錬金の状態の定義です
public enum eAlchemyPotFreeStatus
{
	/// <summary>
	/// Both enums have five triples before InitCheckAlchemy, so from there on the numbers line up
	/// with eAlchemyPotRecipeStatus (for example, Term is 31 in both).
	/// </summary>
	None,						//無し。何も動作しない状況。

	InitFreeStartMessage,		//フリー錬金　開始メッセージ　開始
	UpdateFreeStartMessage,		//フリー錬金　開始メッセージ　実行
	TermFreeStartMessage,		//フリー錬金　開始メッセージ　終了

	InitMaterialSelect,			//素材選択　開始
	UpdateMaterialSelect,		//素材選択　実行
	TermMaterialSelect,			//素材選択　終了

	InitCandidateSelect,		//候補選択　開始
	UpdateCandidateSelect,		//候補選択　実行
	TermCandidateSelect,		//候補選択　終了

	InitUnfinishedRecipeNote,	//未完成メモ　開始
	UpdateUnfinishedRecipeNote,	//未完成メモ　実行
	TermUnfinishedRecipeNote,	//未完成メモ　終了

	InitSort,					//ソート条件変更開始
	UpdateSort,					//ソート条件変更実行
	TermSort,					//ソート条件変更終了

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
