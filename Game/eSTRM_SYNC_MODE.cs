public enum eSTRM_SYNC_MODE		// 同期モード
{
	/// <summary>
	/// Starts at IDLE, so a zero value reads as idle.
	/// </summary>
	STRM_SYNC_IDLE,		// 終了 or アイドリング中
	STRM_SYNC_WAIT,		// 処理待ち
};
