/// <summary>
/// 呪文・特技の画面で使う計算
/// </summary>
public static class MagicSpellUtility
{
	/// <summary>
	/// 仲間 unitId が基本消費 mp の呪文を使うときに実際に払うＭＰ（装備・スキルの軽減込み、255 は残り全部）
	/// </summary>
	public static int GetUseMp(int unitId, int mp)
	{
		return dq_main.SaveData.UserData.GetUseMp(unitId, mp, 1);
	}
}
