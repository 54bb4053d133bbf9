/// <summary>
/// Who controls the main character (dq_main.GetMainCtrlMode).
/// </summary>
public enum CM
{
	CM_PAD = 0,		// パッド操作
	CM_EVENT,		// イベント操作
	CM_EDEBUG,		// イベントデバッグ
	CM_SHIP,		// 船
	CM_TAKA,		// 鷹
	CM_TOPO,		// トポ
}
