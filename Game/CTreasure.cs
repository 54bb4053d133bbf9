/// <summary>
/// One treasure placement: the map part it belongs to (admin_id), its save flag, and the items in
/// it.
/// </summary>
public class CTreasure
{
	public enum STATUS
	{
		STATUS_NONE = 0,
		STATUS_OPENBOX,
		STATUS_DESTROY,
	}

	public string map_name;
	public string admin_id;
	public int save_flag;
	public int key;
	public int[] item_type;
	public int[] item_no;
	public STATUS status;
}
