/// <summary>
/// An alchemy result: the item made and the (up to three) materials it was made from.
/// </summary>
public class RENKIN_MAKINF
{
	public int item_no;
	public int[] recipe_item_no = new int[3];
}
