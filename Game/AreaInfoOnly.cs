/// <summary>
/// 情報を出すだけのリストエリア：説明タグ（descriptionTag.textList）の使う番号
/// </summary>
public static class AreaInfoOnly
{
	public const int Tag = 0;
}
