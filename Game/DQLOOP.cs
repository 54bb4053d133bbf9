/// <summary>
/// mloop mode numbers; each indexes the LoopInit/LoopMain/LoopExit tables (13 entries).
/// </summary>
public enum DQLOOP
{
	MAIN		= 0,	// フィールド・ゲーム本編
	DBG_MENU	= 1,	// デバッグメニュー
	TITLE		= 4,	// タイトル
	DUMMY		= 12,	// 何もしないループ
}
