/// <summary>
/// Reads the tech binary's header, then seeks to the stored offsets to read data_num technique
/// records and support_member_id_num support ids into arrays that CMonsterTech uses directly.
/// </summary>
public class MONSTER_TECH_HEADER
{
	public CVersionInfo VersionInfo;
	public uint data_num;
	public uint data_offset;
	public uint support_member_id_num;
	public uint support_member_id_offset;
	public MONSTER_TECH_DATA[] data;
	public short[] suportMemberId;
	public MONSTER_TECH_HEADER()
	{
	}
	public void Load(ref BytePtr rawData)
	{
		this.VersionInfo = new CVersionInfo();
		this.VersionInfo.Load(ref rawData);
		this.data_num = rawData.GetUInt32();
		this.data_offset = rawData.GetUInt32();
		this.support_member_id_num = rawData.GetUInt32();
		this.support_member_id_offset = rawData.GetUInt32();
		rawData.pos = (int)this.data_offset;
		this.data = mg_memory.NEW_TABLE<MONSTER_TECH_DATA>(null, (int)this.data_num);
		for (int i = 0; i < this.data.Length; i++)
		{
			this.data[i].Load(ref rawData);
		}
		// Each record's support_member_offset indexes into this array.
		rawData.pos = (int)this.support_member_id_offset;
		this.suportMemberId = new short[(int)this.support_member_id_num];
		for (int j = 0; j < this.suportMemberId.Length; j++)
		{
			this.suportMemberId[j] = rawData.GetInt16();
		}
	}
}
