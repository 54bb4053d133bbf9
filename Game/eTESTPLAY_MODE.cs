public enum eTESTPLAY_MODE
{   					// -=-=-=-  テストプレイモード  -=-=-=-
	/// <summary>
	/// Only NONE is 0, so a default-initialized value means no test play.
	/// </summary>
	TESTPLAY_NONE,		//				DATAﾌｧｲﾙ選択                      (ﾎﾞﾀﾝ有り)
	TESTPLAY_TOWN,		//  街フィールドで開始
	TESTPLAY_BTL,		//  戦闘画面から開始
	TESTPLAY_JYANFES	//  ジャンフェス
};
