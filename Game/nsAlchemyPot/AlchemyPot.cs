namespace nsAlchemyPot
{
//錬金壷のバージョンの定義です
public enum AlchemyPotVersion
{
	/// <summary>
	/// NoVersion through Version3 are 0–3, which puts INVALID at 4, one past the last real stage.
	/// </summary>
	NoVersion = 0,			//未釜カツアゲ
	Version1,				//1段階目。釜なし描画
	Version2,				//2段階目。釜描画
	Version3,				//3段階目。釜進化
	INVALID,	// エラーチェック用
}

//錬金釜のメッセージ表示タイプの定義です
public enum AlchemyAfterMessageType
{
	None,					// メッセージ更新なし
	FirstGetAndMake,		//水滴初入手後、水滴を使って錬金成功
	FirstGet,				//水滴初入手後、錬金なし、失敗
	FirstMake,				//初錬金成功
	Else,					//その他
}

//トップメニューの項目ボタンのパラメータです
public struct sRecipeSet
{	//パターンNo
	public int recipe_no;
}
}
