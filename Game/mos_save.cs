/// <summary>
/// モンスター関係のセーブ値 (CDqSaveData.AddShortFlag の番号). The sources give no number for
/// WITHOUTCHEESE; 57 is a short flag the code uses nowhere else.
/// </summary>
public static class mos_save
{
	public static class SHORT_FLAG
	{
		public const int WITHOUTCHEESE = 57;
	}
}
