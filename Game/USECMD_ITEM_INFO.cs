/// <summary>
/// An item use chosen in the field menu: who uses it, on whom, and its place in the user's list.
/// </summary>
public class USECMD_ITEM_INFO
{
	public int who;
	public int who_exe;
	public int list_no;
}
