/// <summary>
/// One event-script instruction: the code and its two operands.
/// </summary>
public class VMCODE_T
{
	public SCRIPTFUNC_TYPE	code;
	public int				a;
	public int				b;
}
