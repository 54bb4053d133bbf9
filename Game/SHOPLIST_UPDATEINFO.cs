/// <summary>
/// Holds a mode, two counters and three parallel 16-element int arrays.
/// </summary>
public class SHOPLIST_UPDATEINFO
{
    public int mode;
    public int list_once;
    public int list_max;
    public int[] item_no = new int[16];
    public int[] item_num = new int[16];
    public int[] value = new int[16];
}
