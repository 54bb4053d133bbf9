/// <summary>
/// Map selection type of a map (mapinfo's "sel", stored as a number in the map table).
/// </summary>
public enum DQ_MT : byte
{
	NEW = 0,		// 未設定
	FIELD,			// フィールド
	TOWN,			// 町・村
	CASTLE,			// 城
	DUNGEON,		// ダンジョン
	TOWER,			// 塔
	SINDEN,			// 神殿
	SUB,			// サブマップ
	FIELD_SHIP,		// 船のフィールド
	FIELD_TAKA,		// 鷹のフィールド
	BATTLE_FIELD,	// 戦闘専用マップ
}
