/// 時間セットで使う構造体.
public struct MAP_DEF_CHNGTIME {
	public string name;
	/// <summary>
	/// info is an array, so one name can carry several MAP_DEF_CHNGTIME_INFO entries.
	/// </summary>
	public MAP_DEF_CHNGTIME_INFO[] info;
}
