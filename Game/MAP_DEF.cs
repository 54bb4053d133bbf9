using System;
using UnityEngine;

public enum MAPTIME
{
	/// <summary>
	/// The four times of day come first, and CHNG marks a time change.
	/// </summary>
	MAPTIME_MORNING,
	MAPTIME_NOON,
	MAPTIME_EVENING,
	MAPTIME_NIGHT,
	
	MAPTIME_CHNG,
	
	MAPTIME_NUM
};

public enum MAPBG {
	/// <summary>
	/// NONE is -1, outside the range of valid backgrounds.
	/// </summary>
	MAPBG_NONE = -1,
	MAPBG_FIELD = 0,			// フィールドＢＧ.
	MAPBG_SEA,					// 海ＢＧ.
	MAPBG_BIRD					// 空バードビューＢＧ.
}

public enum MAP_DSIZE { 
	MAP_DSIZE_SMALL,
	MAP_DSIZE_BIG
}

public enum MAP_PTS_TYPE {
	/// フルサイズ.
	FULL = 0,
	/// フルサイズの投射先は見えるサイズに合わせる.
	VIEW_COL,
	/// 見える部分のみのサイズ
	VIEW,
	/// 見える部分のみのサイズで地形の奥範囲を書き込めるサイズ.（透過などのため）
	WATER,
	/// フルサイズの半分のブラーサイズ.
	BLUR,
	NUM,
	// cmap's names for the same lists: its fill loops put FULL_WATER into the VIEW table (lists
	// 0 to 2) and FULL_FP into the WATER table (list 3).
	TYPE_NUM = NUM,
	FULL_WATER = VIEW,
	FULL_FP = WATER,
};

// 座標マップの全部のサイズ.
[System.FlagsAttribute]
public enum MAPINFO_BTL : byte {
	/// <summary>
	/// Flags may be combined, for example 3 sets both ENC and EVT.
	/// </summary>
	ENC = 1,			// エンカウントしない.
	EVT = 2,			// エルマの塔など、イベント戦闘起用したくないとき用.
	// dq_mapinfo's names: normal encounters are bit 0, a map boots battles when either bit is set.
	BTLBIT_NORMAL = ENC,
	BTLBIT_BIRD = ENC,
	BTLBIT_TAKA = EVT,
};

// 手綱とか、他の用方はラベル一つで、その間の情報は読み中に初期化時に描きたい.
[System.FlagsAttribute]
public enum MAPINFO_ETC : byte {
	/// <summary>
	/// Bit flags: 1, 2 and 4 combine, so 7 sets all three.
	/// </summary>
	LOAD_HORSE = 1,		// 馬のロードの有無.
	TORCH = 2,			// トーチランバート用（持ってるアイテムなど、外部条件の取得が必要なため）.
	RILEMITO = 4,		// リレミトランバート用（持ってるアイテムなど、外部条件の取得が必要なため）.
};
