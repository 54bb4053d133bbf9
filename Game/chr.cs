/// <summary>
/// chr モジュール: .chr パックの種類（エフェクトのベース定義 EFF_SPT_BASE_DEF.type に入る）.
/// </summary>
public static class chr
{
	public enum CHR_TYPE : byte
	{
		BIN_TYPE1,		// .chr パック（effect/名前.chr）
		IMG_TYPE,		// 画像一枚
	}
}
