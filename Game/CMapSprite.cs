/// <summary>
/// Holds a string, four short values and four float values; Initialize sets the string to null, the
/// shorts and vw, vh to zero, and vx, vy to 1024 and 768.
/// </summary>
public class CMapSprite : CppClass
{
	public void Initialize()
	{
		this.txt = null;
		int num = 0;
		this.th = (short)num;
		short num2 = (short)num;
		this.tw = num2;
		this.tt = (short)num;
		this.tl = num2;
		this.vx = 1024f;
		this.vy = 768f;
		this.vw = 0f;
		this.vh = 0f;
	}

	public string txt;

	public short tl;

	public short tt;

	public short tw;

	public short th;

	public float vx;

	public float vy;

	public float vw;

	public float vh;
}
