/// <summary>
/// One block of the field memory map (MAP entry): its name and code, area, flags, light file,
/// the NPC groups per time band and the progress entries.
/// </summary>
public class FLDMEM_MAPTABLE : CppClass
{
	public string block_name;
	public int field_cord;
	public FIELD_AREA area_type;
	public int bit_flag;						// 1: cam  2: drw_after
	public string light_file;

	public short subinfo_num;
	public FLDMEM_SUBINFO[] subinfo;

	public short m_pProgInfo_Num;
	public short m_pProgInfo_sv_elem_id;
	public FLDMEM_PRG_INFO[] m_pProgInfo;

	public void DelFldSubInfo()
	{
		subinfo = null;
		subinfo_num = 0;
	}

	public void DelFldProgressInfo()
	{
		m_pProgInfo = null;
		m_pProgInfo_Num = 0;
		m_pProgInfo_sv_elem_id = 0;
	}

	/// <summary>
	/// The NPC group placed in time band time_band (0: day, 1: night): the group written for that
	/// band, or null when the block has none. A block with the same group for both bands gives
	/// the same object for 0 and 1.
	/// </summary>
	public FLDMEM_SUBINFO GetFldNowSubInfo(int time_band)
	{
		if (subinfo == null)
		{
			return null;
		}
		FLDMEM_SUBINFO any = null;
		for (int i = 0; i < subinfo_num && i < subinfo.Length; i++)
		{
			FLDMEM_SUBINFO p = subinfo[i];
			if (p == null)
			{
				continue;
			}
			if (p.time == time_band)
			{
				return p;
			}
			// A negative time places the group at any hour.
			if (p.time < 0 && any == null)
			{
				any = p;
			}
		}
		return any;
	}
}
