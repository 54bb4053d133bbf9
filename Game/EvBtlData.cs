/// <summary>
/// How a battle started from the field or an event ended (the result handed back to the field).
/// </summary>
public enum EvBtlData
{
	BTL_WIN = 0,	// 勝利
	BTL_LOSE,		// 全滅
	BTL_ESCAPE,		// 逃走
}
