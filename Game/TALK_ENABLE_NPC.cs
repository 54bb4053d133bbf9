/// <summary>
/// Talk candidate NPC. CompareTo casts obj to this type and orders by npcload.cmpTALK_ENABLE_NPC,
/// so sorts follow that rule.
/// </summary>
public class TALK_ENABLE_NPC : CppClass, System.IComparable
{
	public int npc_id;
	public float width;
	public float dist;
	public float inner;
	public int counter;
	public sceVu0FVECTOR m_pos;

	public int CompareTo(object obj)
	{
		TALK_ENABLE_NPC data = (TALK_ENABLE_NPC)obj;
		return(npcload.cmpTALK_ENABLE_NPC(this, data));
	}
}
