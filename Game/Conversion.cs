/*
 * C-library-style helpers for strings, memory, math, sorting and printf, built on .NET and Unity
 * calls. It also converts between the game's coordinate space and Unity's. DQ8 positions are 20
 * units per Unity unit with the x axis mirrored, and rotations are radians with y and z negated.
 * Directions and matrices use the same x mirror, so each To/From pair undoes the other. Text
 * helpers decode UTF-8 buffers and split whitespace- or comma-separated tables into fields.
 */
using UnityEngine;
using System;
using System.Text;
using System.Text.RegularExpressions;
using Object = UnityEngine.Object;

public static partial class Conversion
{
	public const float M_PI = (float)Math.PI;
	
	public const int RAND_MAX = 0x7fff;

	public const float DQ8METER = 20.0f;

	/// <summary>
	/// Example: DQ8 (40, 20, -60) becomes Unity (-2, 1, -3), and TODQ8POS reverses it exactly.
	/// </summary>
	private static Vector3 TOUNITYPOS = new Vector3(-1 / DQ8METER, 1 / DQ8METER, 1 / DQ8METER);
	private static Vector3 TODQ8POS = new Vector3(-DQ8METER, DQ8METER, DQ8METER);

	/// <summary>
	/// Radians become degrees, with y and z negated to follow the mirrored x axis; TODQ8ROT undoes
	/// it.
	/// </summary>
	private static Vector3 TOUNITYROT = new Vector3(Mathf.Rad2Deg, -Mathf.Rad2Deg, -Mathf.Rad2Deg);
	private static Vector3 TODQ8ROT = new Vector3(Mathf.Deg2Rad, -Mathf.Deg2Rad, -Mathf.Deg2Rad);

	private static Vector3 TOUNITYDIR = new Vector3(-1, 1, 1);
	
	public static int rand()
	{
		return Utility.GetRandom(0, RAND_MAX);
	}
	
	public static void srand(int seed)
	{
		Utility.SetRandomSeed(seed);
	}
	
	public static int abs(int param)
	{
		if (param < 0)
		{
			return -param;
		}
		return param;
	}
	
	public static void memcpy(BytePtr dest, BytePtr src, int size)
	{
		// Copies from each pointer's pos; the pointers are passed by value, so neither is
		// advanced.
		Buffer.BlockCopy(src.bytes, src.pos, dest.bytes, dest.pos, size);
	}

	public static void memcpy(byte[] dest, byte[] src, int size)
	{
		Buffer.BlockCopy(src, 0, dest, 0, size);
	}

	public static void memcpy<T>(T dest, T src)
		where T : class, IMemcpy<T>
	{
		// Both must be non-null because the copy is delegated to dest.Memcpy.
		if (dest == null || src == null)
		{
			throw new ArgumentException("Parameter cannot be null");
		}
		dest.Memcpy(src);
	}
	
	
	public static void memcpy<T>(T[] dest, T[] src)
		where T : struct
	{
		// Copies src.Length elements, so dest must be at least that long or Array.Copy throws.
		Array.Copy(src, dest, src.Length);
	}

	public static void memcpy<T>(T[,] dest, T[,] src)
		where T : struct
	{
		Array.Copy(src, dest, src.Length);
	}

	public static void memset<T>(T[] array, T data)
		where T : struct
	{
		for (int i = 0; i < array.Length; ++i)
		{
			array[i] = data;
		}
	}

	public static void strcpy(out string dest, string src)
	{
		dest = src;
	}
	
	public static void strncpy(out string dest, string src, int length)
	{
		// Substring throws if length runs past the end of src.
		dest = src.Substring(0, length);
	}
	
	public static void strncpy(out string dest, string src, int startIndex, int length)
	{
		dest = src.Substring(startIndex, length);
	}
	
	public static int strcmp(string a, string b)
	{
		return String.CompareOrdinal(a, b);
	}
	
	public static int strncmp(string a, string b, int length)
	{
		// Compares at most length chars, ordinally.
		return String.CompareOrdinal(a, 0, b, 0, length);
	}
	
	public static int stricmp(string a, string b)
	{
		return String.Compare(a, b, true);
	}
	
	public static int strcmpi(string a, string b)
	{
		return String.Compare(a, b, true);
	}

	public static int strncmpi(string a, string b, int length)
	{
		return String.Compare(a, 0, b, 0, length, true);
	}
	
	public static bool strstr_b(string s1, string s2)
	{
		return s1.IndexOf(s2) >= 0;
	}

	public static string sprintf(string fmt, params object[] args)
	{
		// Splits on printf-style specifiers. When there is exactly one gap per argument, it joins
		// the pieces with each arg's ToString and drops width, precision and flags. Example: "HP
		// %3d/%d" with 5 and 10 gives "HP 5/10". A count mismatch returns fmt unchanged.
		string[] fs = Regex.Split(fmt, @"%[-+ #0-9.]*[odixXucsfeEgGpn]{1}");
		if (fs.Length == args.Length + 1)
		{
			var ret = fs[0];
			for (int i = 0; i < args.Length; ++i)
			{
				ret += args[i].ToString() + fs[i + 1];
			}
			return ret;
		}
		return fmt;
	}

	public static int atoi(string s, int startIndex = 0)
	{
		// Int32.Parse throws FormatException on any non-numeric tail instead of stopping at it.
		return Int32.Parse(s.Substring(startIndex));
	}

	public static float atof(string s, int startIndex = 0)
	{
		// Invariant culture keeps '.' as the decimal point whatever the device locale.
		return Single.Parse(s.Substring(startIndex), System.Globalization.CultureInfo.InvariantCulture);
	}
	
	public static void qsort<T>(T[] table, Comparison<T> func)
	{
		Array.Sort(table, func);
	}

	public static void qsort<T>(T[] table, int length, Comparison<T> func)
	{
		// Sorts the whole table only if length covers it; otherwise it logs an error and leaves
		// the table as it is.
		if (table.Length <= length)
		{
			Array.Sort(table, func);
		}
		else
		{
			Debug.LogError("qsort() error");
		}
	}
	
	public static void qsort<T>(T[] table, int index, int length)
		where T : IComparable
	{
		Array.Sort(table, index, length);
	}	
	
	public static float sqrtf(float f)
	{
		return Mathf.Sqrt(f);
	}

	public static float sqrt(float f)
	{
		return Mathf.Sqrt(f);
	}
	
	public static float floorf(float f)
	{
		return Mathf.Floor(f);
	}
	
	public static int floorf_int(float f)
	{
		return Mathf.FloorToInt(f);
	}
	
	public static float tan(float rad)
	{
		return Mathf.Tan(rad);
	}

	public static float atan(float f)
	{
		return Mathf.Atan(f);
	}
	
	public static float atan2f(float y, float x)
	{
		return Mathf.Atan2(y, x);
	}
	
	public static float sinf(float rad)
	{
		return Mathf.Sin(rad);
	}

	public static float cosf(float rad)
	{
		return Mathf.Cos(rad);
	}

	public static float sin(float rad)
	{
		return Mathf.Sin(rad);
	}

	public static float cos(float rad)
	{
		return Mathf.Cos(rad);
	}

	public static float fabs(float f)
	{
		return Mathf.Abs(f);
	}
	
	public static void ZeroClear(Array array)
	{
		Array.Clear(array, 0, array.Length);
	}
	
	public static Encoding EncodingUTF8 { get { return Encoding.UTF8; } }

	/// <summary>The size bytes from buff's position (no more than the buffer holds), read as UTF-8.</summary>
	public static string BufferText(BytePtr buff, int size)
	{
		// Clamps to the bytes left after pos so an oversize count doesn't read past the array.
		int len = Math.Min(size, buff.bytes.Length - buff.pos);
		return EncodingUTF8.GetString(buff.bytes, buff.pos, len);
	}

	/// <summary>
	/// The lines of a text table split into fields (blanks, tabs or commas); "//" and the comment
	/// character given (none by default) start a comment, and lines with no field are dropped.
	/// </summary>
	public static System.Collections.Generic.List<string[]> TableFields(string text, char comment = '\0')
	{
		var lines = new System.Collections.Generic.List<string[]>();
		// Example: "10, 20\t30 // note\r" yields ["10","20","30"]; '\r' as a separator handles
		// CRLF text.
		foreach (string raw in text.Split('\n'))
		{
			string line = raw;
			int c = line.IndexOf("//");
			if (c >= 0) line = line.Substring(0, c);
			// '\0' means there is no extra comment char.
			c = comment == '\0' ? -1 : line.IndexOf(comment);
			if (c >= 0) line = line.Substring(0, c);
			string[] f = line.Split(new char[] { ' ', '\t', ',', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			if (f.Length > 0) lines.Add(f);
		}
		return lines;
	}

	public static Vector3 DQ8ToUnityPos(Vector3 pos)
	{
		pos.Scale(TOUNITYPOS);
		return pos;
	}

	public static float DQ8ToUnityPosX(float x)
	{
		return x * TOUNITYPOS.x;
	}

	public static float DQ8ToUnityPosY(float y)
	{
		return y * TOUNITYPOS.y;
	}

	public static float DQ8ToUnityPosZ(float z)
	{
		return z * TOUNITYPOS.z;
	}

	public static Vector3 ToDQ8Pos(this Vector3 pos)
	{
		pos.Scale(TODQ8POS);
		return pos;
	}

	public static float ToDQ8PosX(float x)
	{
		return x * TODQ8POS.x;
	}

	public static float ToDQ8PosY(float y)
	{
		return y * TODQ8POS.y;
	}

	public static float ToDQ8PosZ(float z)
	{
		return z * TODQ8POS.z;
	}

	public static Quaternion DQ8ToUnityRot(Vector3 rot)
	{
		rot.Scale(TOUNITYROT);
		// The rightmost factor acts first: roll about z, then pitch about x, then yaw about y.
		return Quaternion.AngleAxis(rot.y, Vector3.up) * Quaternion.AngleAxis(rot.x, Vector3.right) * Quaternion.AngleAxis(rot.z, Vector3.forward);
	}

	public static Vector3 ToDQ8Rot(this Vector3 rot)
	{
		rot.Scale(TODQ8ROT);
		return rot;
	}

	public static Vector3 DQ8ToUnityDir(Vector3 dir)
	{
		dir.Scale(TOUNITYDIR);
		return dir;
	}

	/// <summary>
	/// The x flip is its own inverse, so both directions use TOUNITYDIR.
	/// </summary>
	public static Vector3 ToDQ8Dir(Vector3 dir)
	{
		dir.Scale(TOUNITYDIR);
		return dir;
	}

	public static void DQ8ToUnityWorld(ref Matrix4x4 mtx)
	{
		// Pre-multiplying scales the matrix's result into Unity units and mirrors x.
		mtx = Matrix4x4.Scale(TOUNITYPOS) * mtx;
	}

	public static Bounds DQ8ToUnityBox(mgVu0FBOX box)
	{
		box.min = DQ8ToUnityPos(box.min);
		box.max = DQ8ToUnityPos(box.max);
		// Mirroring x makes the old min.x the larger value, so min.x and max.x are swapped.
		// Example: x range 20..60 becomes -1..-3, then -3..-1.
		float tmp = box.min.x;
		box.min.x = box.max.x;
		box.max.x = tmp;
		return box;
	}

	public static mgVu0FBOX ToDQ8Box(Bounds bounds)
	{
		mgVu0FBOX ret;
		ret.min = ToDQ8Pos(bounds.min);
		ret.max = ToDQ8Pos(bounds.max);
		float tmp = ret.min.x;
		ret.min.x = ret.max.x;
		ret.max.x = tmp;
		return ret;
	}

	// for Matrix4x4
	public static void DQ8MatrixToUnity(Matrix4x4 m, out Vector3 pos, out Quaternion rot, out Vector3 scale)
	{
		// Negating these entries mirrors the 3x3 part across x. The translation's x is mirrored
		// separately by DQ8ToUnityPos.
		m.m10 = -m.m10;
		m.m20 = -m.m20;
		m.m01 = -m.m01;
		m.m02 = -m.m02;
		Vector3 scaleSrc = m.GetColumn(0);
		Vector3 afterUp = m.GetColumn(1);
		Vector3 afterForward = m.GetColumn(2);
		pos = DQ8ToUnityPos(m.GetColumn(3));
		// Rotation comes from the forward and up columns and scale from the column lengths. Only
		// the position is converted to Unity units, not the scale.
		rot = Quaternion.LookRotation(afterForward, afterUp);
		scale.x = scaleSrc.magnitude;
		scale.y = afterUp.magnitude;
		scale.z = afterForward.magnitude;
	}

	public static Matrix4x4 UnityMatrixToDQ8(Matrix4x4 m)
	{
		m.m10 = -m.m10;
		m.m20 = -m.m20;
		m.m01 = -m.m01;
		m.m02 = -m.m02;		
		Vector3 pos = ToDQ8Pos(m.GetColumn(3));
		// The Vector3 converts to a Vector4 with w = 0, which zeroes m33, so the next line has to
		// reset it.
		m.SetColumn(3, pos);
		m.m33 = 1;	// きちんとスケールを考慮しないと消える
		return m;
	}

	public static Matrix4x4 Matrix(float[] f)
	{
		Matrix4x4 m;
		// Column-major: f[0..3] become column 0, and f[12..14] become the translation column.
		m.m00 = f[0]; m.m10 = f[1]; m.m20 = f[2]; m.m30 = f[3];
		m.m01 = f[4]; m.m11 = f[5]; m.m21 = f[6]; m.m31 = f[7];
		m.m02 = f[8]; m.m12 = f[9]; m.m22 = f[10]; m.m32 = f[11];
		m.m03 = f[12]; m.m13 = f[13]; m.m23 = f[14]; m.m33 = f[15];
		return m;
	}
	
	public static Matrix4x4 Matrix(float[] f0, float[] f1, float[] f2, float[] f3)
	{
		Matrix4x4 m;
		m.m00 = f0[0]; m.m10 = f0[1]; m.m20 = f0[2]; m.m30 = f0[3];
		m.m01 = f1[0]; m.m11 = f1[1]; m.m21 = f1[2]; m.m31 = f1[3];
		m.m02 = f2[0]; m.m12 = f2[1]; m.m22 = f2[2]; m.m32 = f2[3];
		m.m03 = f3[0]; m.m13 = f3[1]; m.m23 = f3[2]; m.m33 = f3[3];
		return m;
	}

	public static Matrix4x4 Matrix(Vector4 v0, Vector4 v1, Vector4 v2, Vector4 v3)
	{
		Matrix4x4 m;
		m.m00 = v0.x; m.m10 = v0.y; m.m20 = v0.z; m.m30 = v0.w;
		m.m01 = v1.x; m.m11 = v1.y; m.m21 = v1.z; m.m31 = v1.w;
		m.m02 = v2.x; m.m12 = v2.y; m.m22 = v2.z; m.m32 = v2.w;
		m.m03 = v3.x; m.m13 = v3.y; m.m23 = v3.z; m.m33 = v3.w;
		return m;
	}

	public static Matrix4x4 Matrix(Vector4[] vec)
	{
		Matrix4x4 m;
		m.m00 = vec[0].x; m.m10 = vec[0].y; m.m20 = vec[0].z; m.m30 = vec[0].w;
		m.m01 = vec[1].x; m.m11 = vec[1].y; m.m21 = vec[1].z; m.m31 = vec[1].w;
		m.m02 = vec[2].x; m.m12 = vec[2].y; m.m22 = vec[2].z; m.m32 = vec[2].w;
		m.m03 = vec[3].x; m.m13 = vec[3].y; m.m23 = vec[3].z; m.m33 = vec[3].w;
		return m;
	}

	public static Matrix4x4 Matrix(Vector4 vec)
	{
		Matrix4x4 m;
		// Diagonal matrix built from vec's components, with every other entry zero.
		m.m00 = vec.x; m.m10 = 0; m.m20 = 0; m.m30 = 0;
		m.m01 = 0; m.m11 = vec.y; m.m21 = 0; m.m31 = 0;
		m.m02 = 0; m.m12 = 0; m.m22 = vec.z; m.m32 = 0;
		m.m03 = 0; m.m13 = 0; m.m23 = 0; m.m33 = vec.w;
		return m;
	}
}
