/// <summary>Head of btl_monster_param_*.bin: version, then the monster records and the battle table (offsets from the file start).</summary>
public class BTL_MONSTER_PARAM_HEADER : CppClass
{
	public CVersionInfo VersionInfo = new CVersionInfo();
	public int monster_num;
	public int monster_param_offset;
	public int table_num;
	public int table_offset;

	public void Load(ref BytePtr p)
	{
		VersionInfo.Load(ref p);
		monster_num = p.GetInt32();
		monster_param_offset = p.GetInt32();
		table_num = p.GetInt32();
		table_offset = p.GetInt32();
	}
}
