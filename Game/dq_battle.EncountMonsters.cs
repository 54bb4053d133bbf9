// Piece of dq_battle: kept apart so the battle core builds even while this manager does not.
public static partial class dq_battle
{
	public static CEncountMonsters EncountMonsters = new CEncountMonsters();

	// The monster list of the battle that was ordered (event, scout or debug), null for a random one.
	static ENCOUNT_MONSTER_LIST s_order_list;
	static int s_order_tile = -1;

	/// <summary>
	/// Orders the monsters of the next battle: list (copied) for a set battle, null to let the
	/// encounter tile of tile_no (-1: the current one) choose.
	/// </summary>
	public static void SetOrderEncount(int tile_no, ENCOUNT_MONSTER_LIST list)
	{
		s_order_tile = tile_no;
		if (list == null) {
			s_order_list = null;
			return;
		}
		s_order_list = new ENCOUNT_MONSTER_LIST();
		s_order_list.Memcpy(list);
	}

	/// <summary>The ordered monster list; without an order, a fresh empty list (no first-strike rule).</summary>
	public static ENCOUNT_MONSTER_LIST get_encount_list()
	{
		if (s_order_list == null) {
			s_order_list = new ENCOUNT_MONSTER_LIST();
		}
		return s_order_list;
	}
}
