/// <summary>
/// Defines item stat indexes, two selection delegates and several UI interfaces for title bars,
/// status bars, pager font colors, page counters and cursor records. The interfaces only declare
/// members, so each implementer sets its own behavior.
/// </summary>
public enum ITEMVAL {
	ITEMVAL_ATK,
	ITEMVAL_DEF,
	ITEMVAL_SPD,
	ITEMVAL_IQ,
	ITEMVAL_STD_NUM,

	/// <summary>
	/// HPMAX shares 4 with STD_NUM, so indexes 0 to 3 are the standard stats, HPMAX is 4, MPMAX is
	/// 5 and ITEMVAL_NUM is 6.
	/// </summary>
	ITEMVAL_HPMAX = ITEMVAL_STD_NUM,
	ITEMVAL_MPMAX,

	ITEMVAL_NUM,
}


/// <summary>
/// Receives the cursor's current index in the list.
/// </summary>
public delegate void SelectCharacterSelector(int nowPosIndex);


/// <summary>
/// The bool carries the pressed state.
/// </summary>
public delegate void OnHoldDelegate(bool pressed);



/// <summary>
/// SetCommonTitleBarText is overloaded to take either a literal string or a message ID.
/// </summary>
public interface IUICommonSpecification01
{
	// コモンタイトルバーオブジェクト のアクティブ切り替え.
	void EnableCommonTitleBar( bool sw );
	
	// コモンタイトルバー にタイトルオブジェクト の表示文字列指定.
	void SetCommonTitleBarText( string str );
	
	// コモンタイトルバー にタイトルオブジェクト の表示文字列指定.
	void SetCommonTitleBarText( int msgId );
}

public interface IUICommonSpecification02
{
	// コモンステータスバーオブジェクト の経過時間のアクティブ切り替え.
	void EnableCurrentTime( bool sw );
	// コモンステータスバーオブジェクト のバッテリーのアクティブ切り替え.
	void EnableBattery( bool sw );
	// コモンステータスバーオブジェクト の所持金制御のアクティブ切り替え.
	void EnableGoldInHand( bool sw );
	// コモンステータスバーオブジェクト 全体制御.
	void EnalbeAll( bool sw );
}

public interface IUICommonSpecification03
{
	// ページャーのフォントカラー変更（Messageのレシピ）の初期化.
	void InitFontColorByRate();
	// ページャーのフォントカラー変更（Messageのレシピ）を指定パーセントに設定.
	void SetFontColorByRate(float rate);
	// ページャーのフォントカラー変更（Messageのレシピ）を100%(FFFFFF00)に戻す.
	void ResetFontColorByRate();
}
	
/// <summary>
/// InitPageCounter takes the total plus four delegates or display options; SetPageCurrentIndex
/// supplies the current position.
/// </summary>
public interface IUICommonSpecification09
{
	/// 総数と現在のページ数を使ってページ数表記を行う場合の初期化.

	// 初期化.
	// 総数、ページ切り替え時、ページカウンターの更新毎、切り替えを使用しない場合.
	// 場合、データ表記を数値か、割合で管理するのは利用する側の責務.
	void InitPageCounter(int total, PageCounter.ControlOtherDelegate dfunc, PageCounter.PageNumberDisp dispType, PageCounter.IsEnableDispDelegate iedFunc, PageCounter.PageCounterActiveObjectDelegate pcaodFunc);
	// 現在の要素位置を入れる:ページ指定.
	void SetPageCurrentIndex(int current);
	// ページ切り替え矢印ボタンの初期化をしているかどうかを切り替え.
	void EnablePageChanger(bool sw);
	// ページ切り替え矢印ボタンのアニメーションの指定.
	void ActPageChanger(int index, int actmode);
	// ページ切り替え矢印ボタンのアニメーション＋一端初期化統合.
	void EnablePausePageChanger(bool sw);
}

public interface IUICursorRecordList
{
	// カーソルリスト初期化.
	void InitCusrorRecord();
	// カーソル位置更新.
	CursorRecordData SetCursorRecordData(CursorRecordData dat);
	// リストの最後に追加されたカーソル位置取得.
	CursorRecordData GetLastCursorRecordData();
	// 該当ページ、カーソル位置をカーソルオブジェクトにバックアップする.
	void BackupCursor(int lastPage, int lastCursor);
	// 指定ページを復元する.
	void RestorePage(int lastPage);
	// 指定カーソルを復元する.
	void RestoreCursor(int lastCursor);
}
