/// <summary>One argument of a play command: its data and its kind (0 int32, 1 float, 2 string).</summary>
public class BIC_ARG : CppClass
{
	public static readonly BIC_ARG Null = new BIC_ARG();

	public int type;
	public BytePtr dat;

	public bool isNull()
	{
		return dat.isNull;
	}
}
