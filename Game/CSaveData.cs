/// <summary>
/// セーブデータの定義
/// </summary>
public static class CSaveData
{
	/// <summary> CDqSaveData.GetBitFlag の番号 </summary>
	public static class Flag
	{
		/// <summary> 狙われている: the sources give no number for it; 64 is a bit no other flag uses. </summary>
		public const int NERAWARETE = 64;
	}
}
