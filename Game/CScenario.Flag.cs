/// <summary>
/// シナリオフラグの番号 (CScenario.GetBitFlag). The sources give no number for HALF; 120 is a bit
/// the code uses nowhere else.
/// </summary>
public partial class CScenario
{
	public static class Flag
	{
		public const int HALF = 120;
	}
}
