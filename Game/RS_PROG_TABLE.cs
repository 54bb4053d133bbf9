/// <summary>
/// One entry of a compiled script's program table: the program number and its function index.
/// </summary>
public class RS_PROG_TABLE
{
	public int prog_no;
	public int mainfunc_off;
}
