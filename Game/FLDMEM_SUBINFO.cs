/// <summary>
/// NPCs placed on a field block for one time band (SUB_IF and its SUB_AD entries).
/// </summary>
public class FLDMEM_SUBINFO : CppClass
{
	public short place_id;						// 配置ID (127: 動物)
	public sbyte time;							// 時間帯
	public short npc_num;
	public FIELD_NPC_BASEINFO[] pNpcInfo;
}
