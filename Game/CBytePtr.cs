/*
 * Pointer-like cursors over arrays for C-style binary and text handling. Ptr<T> and CharPtr pair
 * an array with an index, BytePtr reads and writes typed values in a byte buffer, and FileBytePtr
 * adds a file name and size to a BytePtr. Peek methods read at pos without moving it, while Get
 * and Set methods advance pos by the value's size, so a record must be read in the order and
 * widths it was written. All four are structs, so copies and operator results carry their own pos,
 * and the source only moves when a result is assigned back.
 */
using System;
using System.IO;
using UnityEngine;

// Cのデータに対応するポインタもどき
public struct Ptr<T>
{
	public T[] array;
	public int pos;

	public Ptr(T[] a)
	{
		array = a;
		pos = 0;
	}
	
	public Ptr(T[] a, int p)
	{
		array = a;
		pos = p;
	}

	/// <summary>
	/// Default value: array is null and pos is 0, so it converts to false.
	/// </summary>
	public static readonly Ptr<T> Null = new Ptr<T>();
	public void Init()
	{
		array = null;
		pos = 0;
	}

	public bool isNull { get { return array == null; } }
	public static implicit operator bool (Ptr<T> x) { return x.array != null; }
}

// バイトの配列にポインタが出ていくつか読み込むのに対応する。
[Serializable]
public struct BytePtr
{
	/// <summary>
	/// Shared, not owned: every copy of this struct writes into the same array.
	/// </summary>
	public byte[] bytes;
	public int pos;

	public BytePtr(byte[] data)
	{
		bytes = data;
		pos = 0;
	}
	
	public BytePtr(byte[] data, int pos)
	{
		bytes = data;
		this.pos = pos;
	}

	// A new buffer handed over where a pointer is kept (dq_sound: new byte[n]).
	public static implicit operator BytePtr(byte[] data)
	{
		return new BytePtr(data);
	}

	public static readonly BytePtr Null = new BytePtr();

	/// <summary>
	/// Bytes left from pos to the end. Negative if pos was moved past the end, and it throws on a
	/// Null pointer.
	/// </summary>
	public int remain { get { return bytes.Length - pos; } }

	// 書き込み
	public void Set(byte val)
	{
		bytes[pos++] = val;
	}
	
	public void Set(Int16 val)
	{
		// BitConverter uses the machine's byte order, which matches what the Peek methods read
		// back.
		byte[] arr = BitConverter.GetBytes(val);
		for (int i = 0; i < arr.Length; ++i)
		{
			bytes[pos++] = arr[i];
		}
	}
	
	public void Set(Int32 val)
	{
		byte[] arr = BitConverter.GetBytes(val);
		for (int i = 0; i < arr.Length; ++i)
		{
			bytes[pos++] = arr[i];
		}
	}
	
	public void Set(float val)
	{
		byte[] arr = BitConverter.GetBytes(val);
		for (int i = 0; i < arr.Length; ++i)
		{
			bytes[pos++] = arr[i];
		}
	}
	
	/// <summary>
	/// Writes each char as its two UTF-16 bytes, or only the low byte when ascii is set. It then
	/// advances pos by length, not by the bytes written, keeping a fixed field width. Example: "AB"
	/// with length 8 and ascii writes 0x41 0x42 and moves pos 8 ahead, and the six bytes after the
	/// text keep their old values.
	/// </summary>
	public void Set(String val, int length, bool ascii = false)
	{
		char[] chars = val.ToCharArray();
		var p = pos;
		for (int i = 0; i < chars.Length; ++i)
		{
			// This local shadows the field, which is why the writes go through this.bytes.
			var bytes = BitConverter.GetBytes(chars[i]);
			if (ascii)
			{
				this.bytes[p++] = bytes[0];
			}
			else
			{
				for (int j = 0; j < bytes.Length; ++j)
				{
					this.bytes[p++] = bytes[j];
				}
			}
		}
		pos += length;
	}

	// 現在地点を壊さずに読み込む
	public UInt32 PeekUInt32()
	{
		return BitConverter.ToUInt32(bytes, pos);
	}
	
	public UInt16 PeekUInt16()
	{
		return BitConverter.ToUInt16(bytes, pos);
	}
	
	public Int32 PeekInt32()
	{
		return BitConverter.ToInt32(bytes, pos);
	}
	
	public Int16 PeekInt16()
	{
		return BitConverter.ToInt16(bytes, pos);
	}

	public float PeekFloat()
	{
		return BitConverter.ToSingle(bytes, pos);
	}
	
	public SByte PeekSByte()
	{
		return unchecked((SByte)bytes[pos]);
	}
	
	public byte PeekByte()
	{
		return bytes[pos];
	}
	
	/// <summary>
	/// Copies byteSize bytes from pos into a new array, so the returned pointer (at pos 0) is
	/// independent of this buffer.
	/// </summary>
	public BytePtr PeekBytePtr(int byteSize)
	{
		BytePtr ret = new BytePtr(new byte[byteSize]);
		for (int i = 0; i < byteSize; ++i)
		{
			ret.bytes[i] = bytes[pos + i];
		}
		return ret;
	}
	
	/// <summary>
	/// Text ends at the first zero byte within bytesize, or at bytesize if there is none. Example:
	/// bytes 'H','i',0,'x' with bytesize 4 give length 2 and "Hi".
	/// </summary>
	public string PeekString(int bytesize, bool utf8 = false)
	{
		int length = bytesize;
		for (int i = 0; i < bytesize; ++i)
		{
			if (bytes[pos + i] == 0)
			{
				length = i;
				break;
			}
		}
		string s;
		if (utf8)
		{
			s = Conversion.EncodingUTF8.GetString(bytes, pos, length);
		}
		else
		{
			s = Sjis2Utf8.Conv(bytes, pos, length);
		}
		return s;
	}

	public string PeekStringAll()
	{
		// Starts from pos and reads at most the bytes remaining up to the end of the array.
		return this.PeekString(this.remain, false);
	}
	
	// 更新しながら読み込む
	public Int32 GetInt32()
	{
		// Peek first, then advance by the type's size; every Get method follows this pattern.
		var ret = PeekInt32();
		pos += sizeof(Int32);
		return ret;
	}
	
	public Int16 GetInt16()
	{
		var ret = PeekInt16();
		pos += sizeof(Int16);
		return ret;
	}
	
	public SByte GetSByte()
	{
		var ret = PeekSByte();
		pos += sizeof(SByte);
		return ret;
	}

	public SByte GetInt8()
	{
		return GetSByte();
	}
	
	public UInt32 GetUInt32()
	{
		var ret = PeekUInt32();
		pos += sizeof(UInt32);
		return ret;
	}
	
	public UInt16 GetUInt16()
	{
		var ret = PeekUInt16();
		pos += sizeof(UInt16);
		return ret;
	}
	
	public byte GetByte()
	{
		var ret = PeekByte();
		pos += sizeof(byte);
		return ret;
	}
	
	public byte GetUInt8()
	{
		return GetByte();
	}

	public float GetFloat()
	{
		var ret = PeekFloat();
		pos += sizeof(float);
		return ret;
	}

	public Vector3 GetVector3()
	{
		Vector3 v;
		v.x = GetFloat();
		v.y = GetFloat();
		v.z = GetFloat();
		return v;
	}

	public Vector4 GetVector4()
	{
		Vector4 v;
		v.x = GetFloat();
		v.y = GetFloat();
		v.z = GetFloat();
		v.w = GetFloat();
		return v;
	}

	/// <summary>
	/// Sixteen floats filled column by column: the first four go to m00..m30. This is the same
	/// column-major layout as Conversion.Matrix(float[]).
	/// </summary>
	public Matrix4x4 GetMatrixDQ8()
	{
		Matrix4x4 m;
		m.m00 = GetFloat(); m.m10 = GetFloat(); m.m20 = GetFloat(); m.m30 = GetFloat();
		m.m01 = GetFloat(); m.m11 = GetFloat(); m.m21 = GetFloat(); m.m31 = GetFloat();
		m.m02 = GetFloat(); m.m12 = GetFloat(); m.m22 = GetFloat(); m.m32 = GetFloat();
		m.m03 = GetFloat(); m.m13 = GetFloat(); m.m23 = GetFloat(); m.m33 = GetFloat();
		return m;
	}


	public BytePtr GetBytePtr(int byteSize)
	{
		var ret = PeekBytePtr(byteSize);
		pos += byteSize;
		return ret;
	}

	/// <summary>
	/// Fills the whole array passed in, so its Length decides how many values are consumed.
	/// </summary>
	public void GetInt32Array(Int32[] array)
	{
		for (int i = 0; i < array.Length; ++i)
		{
			array[i] = this.GetInt32();
		}
	}

	public void GetInt16Array(Int16[] array)
	{
		for (int i = 0; i < array.Length; ++i)
		{
			array[i] = this.GetInt16();
		}
	}

	public void GetSByteArray(SByte[] array)
	{
		for (int i = 0; i < array.Length; ++i)
		{
			array[i] = this.GetSByte();
		}
	}
	
	public void GetUInt32Array(UInt32[] array)
	{
		for (int i = 0; i < array.Length; ++i)
		{
			array[i] = this.GetUInt32();
		}
	}
	
	public void GetUInt16Array(UInt16[] array)
	{
		for (int i = 0; i < array.Length; ++i)
		{
			array[i] = this.GetUInt16();
		}
	}
	
	public void GetByteArray(byte[] array)
	{
		for (int i = 0; i < array.Length; ++i)
		{
			array[i] = this.GetByte();
		}
	}

	public void GetFloatArray(float[] array)
	{
		for (int i = 0; i < array.Length; ++i)
		{
			array[i] = this.GetFloat();
		}
	}
	
	/// <summary>
	/// Advances by the full bytesize even when a zero byte ends the text earlier, so fixed-width
	/// string fields stay aligned.
	/// </summary>
	public string GetString(int bytesize, bool utf8 = false)
	{
		string ret = PeekString(bytesize, utf8);
		pos += bytesize;
		return ret;
	}
	
	public string GetFileString(int bytesize)
	{
		// A leading UTF-8 byte-order mark selects UTF-8 decoding and is skipped, with bytesize
		// shrunk by 3. The length test first keeps a buffer with fewer than three bytes left from
		// being indexed past its end.
		if (bytes.Length >= pos + 3
			&& bytes[pos + 0] == 0xef
			&& bytes[pos + 1] == 0xbb
			&& bytes[pos + 2] == 0xbf)
		{
			pos += 3;
			bytesize -= 3;
			return GetString(bytesize, true);
		}
		else
		{
			return GetString(bytesize, false);
		}
	}

	public bool isNull { get { return bytes == null; } }

	public override int GetHashCode()
	{
		return bytes.GetHashCode() ^ pos.GetHashCode();
	}
	/// <summary>
	/// Equality is by array reference and pos, not by content. Comparing with null is true only for
	/// a Null pointer.
	/// </summary>
	public override bool Equals(object other)
	{
		if (other == null)
		{
			return bytes == null;
		}
		if (!(other is BytePtr))
		{
			return false;
		}
		BytePtr o = (BytePtr)other;
		return bytes.Equals(o.bytes) && pos.Equals(o.pos);
	}
	public override string ToString()
	{
		return "[pos:" + pos + "]" + bytes.ToString();
	}

	public void CheckEOF()
	{
	}
	public bool CanAlloc(int size)
	{
		return true;
	}
	public void Dump(long pos = -1, long size = -1, string name = "")
	{
	}

	/// <summary>
	/// Works on a copy: p++ rebinds that variable, but other copies keep their pos.
	/// </summary>
	public static BytePtr operator++(BytePtr p)
	{
		p.pos++;
		return p;
	}
	public static BytePtr operator+(BytePtr p, int n)
	{
		p.pos += n;
		return p;
	}
	public static BytePtr operator+(BytePtr p, uint n)
	{
		p.pos += (int)n;
		return p;
	}
	public static BytePtr operator-(BytePtr p, int n)
	{
		p.pos -= n;
		return p;
	}
	public static BytePtr operator-(BytePtr p, uint n)
	{
		p.pos -= (int)n;
		return p;
	}
	/// <summary>
	/// Distance between two pointers into the same array, compared by reference; pointers into
	/// different arrays throw. Example: a at 12 and b at 4 give 8.
	/// </summary>
	public static int operator-(BytePtr a, BytePtr b)
	{
		if (a.bytes != b.bytes) throw new ArgumentException("bytes が違うのでこの計算はできません");
		return a.pos - b.pos;
	}

	// C互換
	public static implicit operator bool(BytePtr p)
	{
		return !p.isNull;
	}

	/// <summary>
	/// Ordering is defined only within one array. The &gt; and &gt;= operators reuse &lt; and &lt;=
	/// with the operands swapped.
	/// </summary>
	public static bool operator<(BytePtr c1, BytePtr c2)
	{
		if (c1.bytes != c2.bytes) throw new ArgumentException("bytes が違うのでこの比較はできません");
		return c1.pos < c2.pos;
	}
	
	public static bool operator>(BytePtr c1, BytePtr c2)
	{
		return c2 < c1;
	}

	public static bool operator<=(BytePtr c1, BytePtr c2)
	{
		if (c1.bytes != c2.bytes) throw new ArgumentException("bytes が違うのでこの比較はできません");
		return c1.pos <= c2.pos;
	}
	
	public static bool operator>=(BytePtr c1, BytePtr c2)
	{
		return c2 <= c1;
	}
}

// ファイルロード用のクラス
public struct FileBytePtr
{
	/// <summary>
	/// Holds the cursor; the pos and bytes properties read and write through into this field.
	/// </summary>
	public BytePtr byteptr;
	public String filepath;
	public int filesize;
	
	public FileBytePtr(byte[] buf)
	{
		byteptr = new BytePtr(buf);
		filepath = String.Empty;
		filesize = 0;
	}
	
	public FileBytePtr(BytePtr p)
	{
		byteptr = p;
		filepath = String.Empty;
		filesize = 0;
	}
	
	public FileBytePtr(BytePtr p, string path, int size)
	{
		byteptr = p;
		filepath = path;
		filesize = size;
	}
	
	public int pos { get { return byteptr.pos; } set { byteptr.pos = value; } }
	public byte[] bytes { get { return byteptr.bytes; } set { byteptr.bytes = value; } }
	
	public bool isNull { get { return byteptr.isNull; } }
	/// <summary>
	/// Builds a fresh Null value on every read.
	/// </summary>
	public static FileBytePtr Null { get { return new FileBytePtr(BytePtr.Null); } }
	
	public void Dump(long pos = -1, long size = -1)
	{
		var name = Path.GetFileName(filepath);
		byteptr.Dump(pos, size, name);
	}
	public void SetPtr(BytePtr ptr, String fname, int size = 0)
	{
		byteptr = ptr;
		filepath = fname;
		filesize = size;
	}
	
	/// <summary>
	/// Returns a copy of the inner pointer, so advancing the copy doesn't move this FileBytePtr's
	/// pos.
	/// </summary>
	public static implicit operator BytePtr(FileBytePtr fp)
	{
		return fp.byteptr;
	}

	public static implicit operator FileBytePtr(BytePtr p)
	{
		return new FileBytePtr(p);
	}

	// A new buffer handed over where a file pointer is kept (dq_sound: new byte[n]).
	public static implicit operator FileBytePtr(byte[] buf)
	{
		return new FileBytePtr(buf);
	}

	public static implicit operator bool(FileBytePtr fp)
	{
		return !fp.byteptr.isNull;
	}
}

// SJIS文字列は1byte文字列として扱う。ShiftJisとUnicodeの互換が崩れるケースがあるため
// 全てUnicodeCharとして扱うことにした。[
//     SJIS : Bin -> String -> Bin : OK
//     UTF8 : Bin -> String -> Bin : OK
//     Unicode : Bin -> String -> Bin : OK
//     SJIS : Bin -> String -> UTF8 : OK
//     UTF8 : Bin -> String -> SJIS : OK
//     Unicode : Bin -> String -> SJIS : NG
//     Unicode : Bin -> String -> Bin : NG
// ]
// そこでUnicodeCharにしたので、ShiftJIS半角文字→SJIS全角文字とかのケースでBinaryデータの
// 挙動が変わるかも。
public struct CharPtr
{
	public char[] chars;
	public int pos;
	
	public CharPtr(char[] data)
	{
		chars = data;
		pos = 0;
	}

	public CharPtr(string data)
	{
		// ToCharArray copies, so writes through the indexer never change the source string.
		chars = data.ToCharArray();
		pos = 0;
	}
	
	public static readonly CharPtr Null = new CharPtr();

	/// <summary>
	/// Indexing is relative to pos, so p[0] is the current char.
	/// </summary>
	public char this[int index]
	{
		get { return chars[pos + index]; }
		set { chars[pos + index] = value; }
	}
	
	public static CharPtr operator ++(CharPtr p)
	{
		p.pos++;
		return p;
	}
	public static CharPtr operator +(CharPtr p, int n)
	{
		p.pos += n;
		return p;
	}

	public static implicit operator CharPtr(String s)
	{
		return new CharPtr(s);
	}

	public static implicit operator bool(CharPtr p)
	{
		return !p.isNull;
	}

	public static explicit operator string(CharPtr p)
	{
		// Takes everything from pos to the end of the array; no zero terminator is looked for.
		return new string(p.chars, p.pos, p.chars.Length - p.pos);
	}
	
	public bool isNull { get { return chars == null; } }
}
