/// <summary>
/// Damage or healing range of an action (by ACTION_DAMAGE_E): from min to max for a party member
/// or a monster, capped at the limit, plus the wisdom-scaled range of spells.
/// </summary>
public class ACTION_DAMAGE : CppClass
{
	public int player_min;
	public int player_max;
	public int player_limit;
	public int monster_min;
	public int monster_max;
	public int monster_limit;
	public int monster_alpha;
	public int wisdom_min;
	public int wisdom_max;

	public void Load(ref BytePtr p)
	{
		player_min = p.GetInt32();
		player_max = p.GetInt32();
		player_limit = p.GetInt32();
		monster_min = p.GetInt32();
		monster_max = p.GetInt32();
		monster_limit = p.GetInt32();
		monster_alpha = p.GetInt32();
		wisdom_min = p.GetInt32();
		wisdom_max = p.GetInt32();
	}
}
