/// <summary>
/// A field NPC (animal, wanderer) from the field memory map: id, and when placed its position on
/// the field (x, z), movement, the item it gives and its model.
/// </summary>
public class FIELD_NPC_BASEINFO
{
	public int		unique_id;
	public sbyte	place_type;		// PLACE_TYPE
	public float[]	pos = new float[2];
	public sbyte	move_type;
	public short	item_no;
	public short	model_type;
	public short	move_speed;		// 100 = 1.0
}
