/// <summary>
/// 画面フェードの指定値
/// </summary>
public static class FADE
{
	// 一気に塗りつぶすフェード（フレーム数 0）
	public static class FULL
	{
		public const int BLACK = 0;
	}
}
