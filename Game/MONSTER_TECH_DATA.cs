/*
 * One fixed-size team-technique record, read field by field from the tech binary; its name and
 * caption are filled later from the text file.
 */
using System.Text;
public class MONSTER_TECH_DATA
{
	public const int TEAM_CAPS_DMY_LEN = 26;
	public const int IMPORTANT_MENBER_ID_NUM = 3;
	public const int TECH_NAME_DMY_LEN = 26;
	public const int PERCENT_TOURNAMENT_NUM = 3;
	public const int PERCENT_NORMAL_NUM = 3;
	public const int COMBI_BONUS_NUM = 6;
	public ushort tech_id;
	public string team_caption_dmy;
	public byte member_num;
	public byte actor_num;
	public byte support_member_num;
	public ushort support_member_offset;
	public string tech_name_dmy;
	public ushort action_id;
	public string team_caption;
	public string tech_name;
	public ushort[] important_member_id = new ushort[3];
	public byte[] percent_tournament = new byte[3];
	public byte[] percent_normal = new byte[3];
	public byte[] combi_bonus = new byte[6];
	public MONSTER_TECH_DATA()
	{
	}
	/// <summary>
	/// The skipped bytes are padding or unread fields. MONSTER_TECH_HEADER reads records back to
	/// back, so every skip is needed for the next record to start at the right byte. Name and
	/// caption start empty.
	/// </summary>
	public void Load(ref BytePtr rawData)
	{
		this.tech_id = rawData.GetUInt16();
		this.team_caption_dmy = rawData.GetString(26, false);
		this.member_num = rawData.GetByte();
		this.actor_num = rawData.GetByte();
		rawData.GetUInt16Array(this.important_member_id);
		this.support_member_num = rawData.GetByte();
		rawData += 1;
		this.support_member_offset = rawData.GetUInt16();
		this.tech_name_dmy = rawData.GetString(26, false);
		this.action_id = rawData.GetUInt16();
		rawData.GetByteArray(this.percent_tournament);
		rawData += 1;
		rawData.GetByteArray(this.percent_normal);
		rawData += 1;
		rawData.GetByteArray(this.combi_bonus);
		rawData += 2;
		rawData += 4;
		rawData += 4;
		rawData += 4;
		this.team_caption = string.Empty;
		this.tech_name = string.Empty;
	}
}
