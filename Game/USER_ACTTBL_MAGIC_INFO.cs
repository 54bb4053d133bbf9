/// <summary>
/// One spell of a member's spell table (magiclist): the action, the level it is learned at and
/// the level it grows stronger at. Read as a 4-byte record.
/// </summary>
public class USER_ACTTBL_MAGIC_INFO
{
	public short	action_id;		// ACTION_LIST_E
	public sbyte	lv;				// 覚えるレベル
	public sbyte	powerup_lv;		// 強くなるレベル（0でなし）

	public void Load(ref BytePtr p)
	{
		action_id = p.GetInt16();
		lv = p.GetSByte();
		powerup_lv = p.GetSByte();
	}
}
