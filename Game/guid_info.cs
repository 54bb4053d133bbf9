/*
 * Parses a table of position records from a byte array: the header reads a 32-bit count and three
 * 32-bit dmy values, then reads that many records through one BytePtr passed by ref, so each
 * record continues where the last ended. A third class holds a similar record with narrower field
 * types and no parsing.
 */
using UnityEngine;

public class WORLDPOS_INFO : CppClass
{
	public WORLDPOS_INFO(ref BytePtr ptr)
	{
		this.map_no = ptr.GetInt32();
		ptr.GetFloatArray(this.pos);
		this.flag = ptr.GetInt16();
		this.dmy = ptr.GetInt16();
	}

	public int map_no;

	public float[] pos = new float[2];

	public short flag;

	public short dmy;
}

public class WORLDPOS_INFO_HEADER : CppClass
{
	public WORLDPOS_INFO_HEADER(byte[] bytes)
	{
		BytePtr ptr = new BytePtr(bytes);
		this.num = ptr.GetInt32();
		// dmy comes from a field initializer, so it already holds three ints when this line runs.
		ptr.GetInt32Array(this.dmy);
		// A negative count makes this allocation throw, so no records are read.
		this.data = new WORLDPOS_INFO[this.num];
		for (int i = 0; i < this.data.Length; i++)
		{
			this.data[i] = new WORLDPOS_INFO(ref ptr);
		}
	}

	public int num;

	public WORLDPOS_INFO[] data;

	public int[] dmy = new int[3];
}

public class WORLDPOS_INFO_CONV : CppClass
{
	public sbyte flag;

	public short map_no;

	public float[] pos = new float[2];

	public int[] pos2 = new int[2];
}
