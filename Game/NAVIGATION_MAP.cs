/// <summary>
/// Parses a count-prefixed table from a BytePtr: the header reads a 16-bit count and a 16-bit dmy
/// value, then builds that many records, each reading two 16-bit fields through the same pointer
/// passed by ref so reads continue in order.
/// </summary>
public class _NAVI_SAVEFLAG_INFO : CppClass
{
	public _NAVI_SAVEFLAG_INFO(ref BytePtr p)
	{
		this.flag_id = p.GetInt16();
		this.map_no = p.GetInt16();
	}

	public short flag_id;

	public short map_no;
}

public class _NAVI_SAVEFLAG_INFO_HEAD : CppClass
{
	public _NAVI_SAVEFLAG_INFO_HEAD(BytePtr p)
	{
		this.num = p.GetInt16();
		this.dmy = p.GetInt16();
		this.data = new _NAVI_SAVEFLAG_INFO[this.num];
		for (int i = 0; i < this.num; i++)
		{
			this.data[i] = new _NAVI_SAVEFLAG_INFO(ref p);
		}
	}

	public short num;

	public short dmy;

	public _NAVI_SAVEFLAG_INFO[] data;
}
