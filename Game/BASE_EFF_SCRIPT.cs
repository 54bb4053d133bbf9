/// <summary>
/// A built effect-script base: which definition it is (base_index), its build level, its script
/// file and, for character effects, the character each effect copies.
/// </summary>
public class BASE_EFF_SCRIPT
{
	public int base_index;
	public int level;
	public BytePtr spt_file;
	public CCharacter2 chara;
}
