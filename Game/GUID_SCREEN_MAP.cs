/*
 * Declares two plain data classes: a per-map record with strings, flags, bounding vectors and
 * small fixed arrays, and a jump record pairing a string and id with two integer positions.
 */
using UnityEngine;

public class DNGMAP_BASEINFO : CppClass
{
	public string tex_name;

	public sbyte in_xyz_flag;

	public Vector3 in_xyz_min;

	public Vector3 in_xyz_max;

	public bool foot_flag;

	public int foot_no;

	public string ref_texture;

	public int chk_flagtype;

	/// <summary>
	/// Each of these arrays is created with exactly two elements, so indices 0 and 1 are the only
	/// valid ones.
	/// </summary>
	public float[] center_offset = new float[2];

	public float[] scale = new float[2];

	public int[] chk_flagval = new int[2];

	public enum NMAP
	{
		NMAP_REF_NONE,
		NMAP_REF_SVFLG,
		NMAP_REF_SVBIT,
		NMAP_REF_SCNBIT
	}
}

public class DNG_MAPJUMP_INFO : CppClass
{
	public string tex_name;

	public int id;

	public int[] pos = new int[2];
}
