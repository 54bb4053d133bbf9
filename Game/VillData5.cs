/// <summary>
/// The villager model table: 316 models by number. A model's files are "npc/vNNN" (NNN its
/// number) unless the table file "npc/villager_model.txt" lists them (one line each: type path
/// message-sound build-size copy-size).
/// </summary>
public static class VillData5
{
	public const int MODEL_NUM = 316;
	public const string TABLE_FILE = "npc/villager_model.txt";

	private static VILLAGER_DATA_STR[] table;

	public static VILLAGER_DATA_STR[] villager_model_table
	{
		get {
			if (table == null) {
				table = Build();
			}
			return table;
		}
	}

	private static VILLAGER_DATA_STR[] Build()
	{
		VILLAGER_DATA_STR[] t = new VILLAGER_DATA_STR[MODEL_NUM];
		string[] lines = null;
		string full;
		file.GetDevFullPath(TABLE_FILE, out full);
		if (full != null && System.IO.File.Exists(full)) {
			lines = System.IO.File.ReadAllLines(full);
		}
		for (int i = 0; i < MODEL_NUM; i++) {
			string[] f = (lines != null && i < lines.Length) ? lines[i].Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries) : null;
			if (f != null && f.Length >= 5) {
				t[i] = new VILLAGER_DATA_STR((VILLGER_MODEL)int.Parse(f[0]), f[1], int.Parse(f[2]), int.Parse(f[3]), int.Parse(f[4]));
			} else {
				t[i] = new VILLAGER_DATA_STR(default(VILLGER_MODEL), "npc/v" + i.ToString("D3"), -1, 0, 0);
			}
		}
		return t;
	}
}
