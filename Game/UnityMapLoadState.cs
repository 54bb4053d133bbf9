/// <summary>
/// Load steps of an engine map or world area, in the order they pass.
/// </summary>
public enum UnityMapLoadState
{
	None = 0,
	Loading,		// バンドル読み込み中
	Loaded,			// 読み込み完了
	StartInstance,	// 生成中
	Done,			// 完成
	Destroy,		// 破棄済み
}
