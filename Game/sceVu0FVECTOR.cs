using UnityEngine;

/// <summary>
/// Vector-unit float vector: four floats x, y, z, w. A w of 1 marks a position, a w of 0 a
/// direction. It converts to and from Vector3 (w = 0 when made from one) and Vector4.
/// </summary>
public struct sceVu0FVECTOR
{
	public float x;
	public float y;
	public float z;
	public float w;

	public sceVu0FVECTOR(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = 0f;
	}

	public sceVu0FVECTOR(float x, float y, float z, float w)
	{
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}

	public float this[int index]
	{
		get
		{
			switch (index)
			{
			case 0: return x;
			case 1: return y;
			case 2: return z;
			case 3: return w;
			default: throw new System.IndexOutOfRangeException("sceVu0FVECTOR index " + index);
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
			default: throw new System.IndexOutOfRangeException("sceVu0FVECTOR index " + index);
			}
		}
	}

	public void ZeroClear()
	{
		x = y = z = w = 0f;
	}

	public static implicit operator Vector3(sceVu0FVECTOR v) => new Vector3(v.x, v.y, v.z);
	public static implicit operator Vector4(sceVu0FVECTOR v) => new Vector4(v.x, v.y, v.z, v.w);
	public static implicit operator sceVu0FVECTOR(Vector3 v) => new sceVu0FVECTOR(v.x, v.y, v.z, 0f);
	public static sceVu0FVECTOR operator -(sceVu0FVECTOR a, sceVu0FVECTOR b) => new sceVu0FVECTOR(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);

	// A pad's stick (x, y) passed where the vector unit takes a vector (topo_ctrl).
	public static implicit operator sceVu0FVECTOR(Vector2 v) => new sceVu0FVECTOR(v.x, v.y, 0f, 0f);
	public static implicit operator sceVu0FVECTOR(Vector4 v) => new sceVu0FVECTOR(v.x, v.y, v.z, v.w);
}
