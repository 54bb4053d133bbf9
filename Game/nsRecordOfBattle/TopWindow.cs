namespace nsRecordOfBattle
{
	/// <summary>
	/// Tween slots of the monster list's top window (windowPrefabTag.tweenList). Slot 0 is the
	/// window's own slide, the one GUIDelayWindow moves it with.
	/// </summary>
	public enum TopWindow
	{
		WINDOW_MOVE = 0,
		BTN_MOVE,		// 生息地ボタン
		COMPLETE_STAR,	// 図鑑コンプリートの星
	}
}
