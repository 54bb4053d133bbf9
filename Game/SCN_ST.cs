/// <summary>
/// Status bits of a scene slot (character, map, camera...). A slot is drawable when every bit of
/// DRAW_OK is set: assigned, loaded and active.
/// </summary>
[System.Flags]
public enum SCN_ST
{
	NONE				= 0,
	ASSIGN				= 0x00000001,	// データが割り当てられた
	LOAD				= 0x00000002,	// 読み込み済み
	ACTIVE				= 0x00000004,	// 有効
	DRAW_OK				= ASSIGN | LOAD | ACTIVE,
	DRAW_OFF			= 0x00000010,	// 描画しない
	SHADOW_OFF			= 0x00000020,	// 影を描かない
	SHADOW_ONLY			= 0x00000040,	// 影だけ描く
	CHRALPHA_1			= 0x00000080,	// 半透明パスで描く
	CHR_LIGHT_ASSIGN	= 0x00000100,	// 個別ライトあり
	DIST_CLIP_OFF		= 0x00000200,	// 距離クリップしない
	AVOID_CHARACOL		= 0x00000400,	// キャラ同士の当たりを避ける
	MASK				= 0x7FFFFFFF,
}
