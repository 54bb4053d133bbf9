/// <summary>
/// Keeps one parsed monster-list header in a static field. LoadMonsterListBin clears it, loads the
/// list file into read_buff and parses it only when loading succeeds, then loads monster names with
/// a null buffer. GetMonsterZukanInfo scans the records in order for a matching unique_id and
/// returns null when there is none or nothing is loaded. GetMonsterSlayListVersionInfo reads the
/// header, so it needs a loaded one. DestroyTest clears it.
/// </summary>
public static class mons_dic_data
{
	public static MONC_DIC_LISTINFO GetMonsterZukanInfo(int unique_id)
	{
		if (mons_dic_data.p_mons_dic_header == null)
		{
			return null;
		}
		for (int i = 0; i < mons_dic_data.p_mons_dic_header.num; i++)
		{
			MONC_DIC_LISTINFO info = mons_dic_data.p_mons_dic_header.data[i];
			if (info.unique_id == unique_id)
			{
				return info;
			}
		}
		return null;
	}

	public static void LoadMonsterListBin(FileBytePtr read_buff, mgCStack stack)
	{
		mons_dic_data.p_mons_dic_header = null;
		int size;
		if (file.LoadFile2("bin_ext/slay_monster_list_3.bin", ref read_buff, out size))
		{
			mons_dic_data.p_mons_dic_header = new MONC_DIC_LISTINFO_HEADER();
			mons_dic_data.p_mons_dic_header.Load(ref read_buff.byteptr);
		}
		read_buff = (FileBytePtr)BytePtr.Null;
		dq_battle.LoadMonsterName(read_buff, false, true, "bin_ext/");
	}

	public static CVersionInfo GetMonsterSlayListVersionInfo()
	{
		return mons_dic_data.p_mons_dic_header.VersionInfo;
	}

	public static void DestroyTest()
	{
		mons_dic_data.p_mons_dic_header = null;
	}

	private static MONC_DIC_LISTINFO_HEADER p_mons_dic_header;
}
