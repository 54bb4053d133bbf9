/// <summary>
/// Per-character record: a stack, its type byte, a not-used flag and the character id.
/// </summary>
public class VILLAGE_MEM_DATA : CppClass
{
	public mgCStack stack = new mgCStack();
	public sbyte stack_type;
	public bool not_used;
	public short chara_id;
}
