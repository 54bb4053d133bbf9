// fadein時・fadeout時のパスをここに記入しておく.
public enum MENU_DRAWENV {
	/// <summary>
	/// Zero is plain texture mapping.
	/// </summary>
	MENU_DRAWENV_TEX = 0,				/// 普通にテクスチャマッピング.
	MENU_DRAWENV_RGBAFILL,				/// 初期化色で塗りつぶし(深度テストあり)
	MENU_DRAWENV_RGBAFILL_DEPTHNONE,	/// 初期化色で塗りつぶし(深度テストなし)
	MENU_DRAWENV_ADD,					/// 加算する
	MENU_DRAWENV_MENUBG,				/// メニュー背景用.
}
