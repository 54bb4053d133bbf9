/// <summary>
/// Bits of MAIN_DRAW_INFO.MainOffBit that force parts of the main draw off, above the
/// MAIN_*OFF bits MAIN_DRAW_INFO defines.
/// </summary>
public enum MAIN_DRAW_BIT : uint
{
	MAIN_DRAW_FLAG_BIT_CURTON_OFF		= 0x00100000,	// メイン描画そのものをしない
	MAIN_DRAW_FLAG_BIT_MAP_FORCE_OFF	= 0x00200000,	// マップを描かない
	MAIN_DRAW_FLAG_BIT_CHARA_FORCE_OFF	= 0x00400000,	// キャラを描かない
	MAIN_DRAW_FLAG_BIT_SHADOW_FORCE_OFF	= 0x00800000,	// 影を描かない
	MAIN_DRAW_FLAG_BIT_LIGHT_CHECK_OFF	= 0x01000000,	// ライトチェックをしない
}
