/// <summary>
/// Texture block numbers of 2D parts (the menu font block, as laid out for the title loop).
/// </summary>
public enum DQ_TEXTURE2D
{
	MENU = 225,		// メニュー用フォント
}
