public enum MCHR
{
	/// <summary>
	/// Zero sets what removing the hero from the topo view affects.
	/// </summary>
	MCHR_TOPO_OFF = 0,		// 主人公をトポビューから消す時、他への影響を設定する。
	MCHR_DISTFADE,			// 距離フェードの設定.
};
