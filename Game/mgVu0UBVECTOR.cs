/// <summary>
/// Vector-unit integer vector (also named sceVu0IVECTOR): four ints x, y, z, w, used for colours
/// (0-255, 128 = full) and fixed-point primitive coordinates.
/// </summary>
public struct mgVu0UBVECTOR
{
	public int x;
	public int y;
	public int z;
	public int w;

	public mgVu0UBVECTOR(int x, int y, int z, int w)
	{
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}

	public int this[int index]
	{
		get
		{
			switch (index)
			{
			case 0: return x;
			case 1: return y;
			case 2: return z;
			case 3: return w;
			default: throw new System.IndexOutOfRangeException("mgVu0UBVECTOR index " + index);
			}
		}
		set
		{
			switch (index)
			{
			case 0: x = value; break;
			case 1: y = value; break;
			case 2: z = value; break;
			case 3: w = value; break;
			default: throw new System.IndexOutOfRangeException("mgVu0UBVECTOR index " + index);
			}
		}
	}
}
