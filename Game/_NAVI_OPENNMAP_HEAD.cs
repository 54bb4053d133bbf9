/// <summary>
/// Reads a 16-bit count from a BytePtr, then fills a short array of that length through
/// GetInt16Array.
/// </summary>
public class _NAVI_OPENNMAP_HEAD : CppClass
{
	public _NAVI_OPENNMAP_HEAD(BytePtr p)
	{
		this.num = p.GetInt16();
		this.data = new short[this.num];
		p.GetInt16Array(this.data);
	}

	public short num;

	public short[] data;
}
