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

	// ルーラの行き先 index 番目のマップ番号 (fldcmd_tactics.check_rula_ability で集めたもの)
	public static object GetRulaDestination(int index)
	{
		return normal_cmd._rula_map_no[index];
	}

	// 行き先マップの表示名
	public static string GetRulaMapTitle(int mapNo)
	{
		return dq_mapinfo.GetMapTitle(mapNo);
	}

	// 行き先マップの種類 (DQ_MT の順) のアイコン
	private static readonly string[] luraIconName = new string[] {
		"",
		"_iconField",
		"_iconTown",
		"_iconCastle",
		"_iconDungeon",
		"_iconTower",
		"_iconShrine",
		"_iconTown",
		"_iconField",
		"_iconField",
		"",
	};

	public static string GetLuraIconName(int mapNo)
	{
		MAP_NAME p = dq_mapinfo.GetMapNameInfo(mapNo);
		if (p == null)
		{
			return string.Empty;
		}
		int i = (int)p.sel;
		return (i < luraIconName.Length) ? luraIconName[i] : string.Empty;
	}
}
