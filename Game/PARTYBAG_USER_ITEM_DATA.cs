/// <summary>
/// One bag entry picked for a list: item number, count and its slot in the bag.
/// </summary>
public class PARTYBAG_USER_ITEM_DATA
{
	public int item_no;
	public int num;
	public int hukuroIdx;

	public PARTYBAG_USER_ITEM_DATA()
	{
		Init();
	}

	public void Init()
	{
		item_no = 0;
		num = 0;
		hukuroIdx = -1;
	}
}
