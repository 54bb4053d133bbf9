using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;


/// <summary>
/// A handle is an index into a HandleMgr slot plus a magic number. A stale handle whose slot was
/// reused gets caught by the magic mismatch.
/// </summary>
public class Handle : geff.EffListBase
{
	/// <summary>
	/// unionで宣言するほどでもないかも
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct HandleInfo
	{
		[FieldOffset(0)]
		public uint m_Handle;
		[FieldOffset(0)]
		public ushort	m_Index;
		[FieldOffset(2)]
		public ushort	m_Magic;
	}

	private enum MAX_BITS
	{
		INDEX	= 16,
		MAGIC	= 16,
		MAX_INDEX = 65535, // ((1<<INDEX)-1)
		MAX_MAGIC = 65535, // ((1<<MAGIC)-1)
	};
	public HandleInfo	hdlInfo;
	public enum HANDLE_TYPE
	{
		MODEL = 0,		// FileHandle
		TEXTURE,		// FileHandle
		PATTERN,		// FileHandle
		EFFECT,			// EffectHandle
		EMITVERT,		// EffectHandle(InstantHdl)
		NUM,
		NONE = -1,
	}
	public HANDLE_TYPE m_Type = HANDLE_TYPE.NONE;

	private static uint s_MagicCounter = 0;


	public Handle()
	{
		hdlInfo.m_Handle = 0;	// NULL == ((m_Index<<16)|m_Magic)
		m_Type = HANDLE_TYPE.NONE;
	}

	public Handle(HANDLE_TYPE type)
	{
		hdlInfo.m_Handle = 0;	// NULL == ((m_Index<<16)|m_Magic)
		m_Type = type;
	}

	public void Null()
	{
		hdlInfo.m_Handle = 0;
		m_Type = HANDLE_TYPE.NONE;
	}


	public uint GetIndex()
	{
		return hdlInfo.m_Index;
	}

	public uint GetMagic()
	{
		return hdlInfo.m_Magic;
	}

	public uint GetHandle()
	{
		return hdlInfo.m_Handle;
	}


	public string GetName()
	{
		return "No name";	//このクラスは持たない。派生先で実装する
	}

	public bool IsNull()
	{
		return (0 == hdlInfo.m_Handle);
	}


	public void Init(uint index)
	{
		// Only a cleared handle may be initialised, and the index must fit in the 16-bit m_Index
		// field.
		Debug.Assert(IsNull());
		Debug.Assert(index <= (uint)MAX_BITS.MAX_INDEX);

		// The shared counter runs 1..65535 and wraps back to 1, never 0. So a handle that went
		// through Init always has a nonzero magic and is never IsNull().
		s_MagicCounter++;
		if (s_MagicCounter > (uint)MAX_BITS.MAX_MAGIC)
		{
			s_MagicCounter = 1;
		}
		uint magic = s_MagicCounter;

		// m_Index and m_Magic overlay parts of m_Handle, so writing these two fields sets the
		// whole handle value.
		hdlInfo.m_Index = (ushort)index;
		hdlInfo.m_Magic = (ushort)magic;
	}

	/// <summary>
	/// Copies the raw value, so both handles then pass the same magic check in Dereference.
	/// </summary>
	public void CopyFrom(Handle rhs)
	{
		hdlInfo.m_Handle = rhs.hdlInfo.m_Handle;
		this.m_Type = rhs.m_Type;
	}

};






/// <summary>
/// Slot pool. A magic of 0 in m_MagicNumbers marks a free slot. m_UserData and m_MagicNumbers
/// always grow together and never shrink.
/// </summary>
public class HandleMgr<DATA> where DATA : class, new()
{
	public Handle m_MgrHdl;
	/// <summary>
	/// /ハンドル毎に保持するデータ
	/// </summary>
	private List<DATA>		m_UserData = new List<DATA>();
	
	// リストにする
	private List<uint>		m_MagicNumbers = new List<uint>(); // ここで使わず、ハンドルに持たせても良い
	private List<uint>		m_FreeSlots = new List<uint>();	// フリーリスト


	public HandleMgr(Handle hdl)
	{
		m_MgrHdl = hdl;
	}

	~HandleMgr()
	{
	}


	/// <summary>
	/// 確保したデータ数
	/// </summary>
	/// <returns></returns>
	public int GetUsedHandleCount()
	{
		// Slots ever created minus slots on the free list; a released slot still counts in
		// GetSize.
		return m_MagicNumbers.Count - m_FreeSlots.Count;
	}

	//  how many are allocated up-front(i.e., container size)
	/// <summary>
	/// コンテナサイズを返す
	/// </summary>
	/// <returns></returns>
	public int GetSize()
	{
		//配列の最大数
		return m_UserData.Count;//リストになると配列を返せない
	}

	public DATA GetData(int index)
	{
		if (0 > index || m_UserData.Count <= index)
		{
			return null;
		}

		if (index >= m_MagicNumbers.Count)//リストは配列と違って初期化で全領域を確保しない
		{
			return null;
		}

		// The slot was released, so its data is no longer handed out.
		if (m_MagicNumbers[index] == 0)//どう考えてもNULL
		{
			return null;
		}

		return m_UserData[index];
	}

	/// <summary>
	/// ハンドルデータ確保
	/// </summary>
	/// <param name="handle"></param>
	/// <returns></returns>
	public DATA Acquire(Handle handle)
	{
		uint index = 0;

		if (m_FreeSlots.Count == 0)//挿入する場所がないときは
		{
			// no free, allocate a new one
			index = (uint)m_MagicNumbers.Count;

			handle.Init(index);

			m_UserData.Add(new DATA());
			m_MagicNumbers.Add(handle.GetMagic());
		}
		else
		{
			// 挿入位置が存在する場合（リストの解放してる場所）
			index = m_FreeSlots[m_FreeSlots.Count-1];	//底にある空の一番後ろを指定
			handle.Init(index);

			m_FreeSlots.Remove(m_FreeSlots[m_FreeSlots.Count-1]);	// reuse from free slot list

			// The old DATA object in this slot is returned as it is; it is not replaced with a new
			// one.
			m_MagicNumbers[(int)index] = handle.GetMagic();	// リストの配列用途に関係なく、インデックスが同じだから？
		}


		return m_UserData[(int)index];
	}

	// for set or reset
	/// <summary>
	/// データ解放
	/// </summary>
	/// <param name="handle"></param>
	public void Release(Handle handle)
	{
		uint index = handle.GetIndex();

		Debug.Assert(index < (uint)GetSize());
		
		Debug.Assert(m_MagicNumbers[(int)index] == handle.GetMagic()); // matching bits

		// Zero can never equal a live magic, so later Dereference or GetData calls on this slot
		// fail.
		m_MagicNumbers[(int)index] = 0;	//かならず０
		m_FreeSlots.Add(index);			// add index to free slots
	}

	/// <summary>
	/// データを参照する
	/// </summary>
	/// <param name="handle"></param>
	/// <returns></returns>
	public DATA Dereference(Handle handle)
	{
		if (handle.IsNull())
		{
			return null;
		}

		uint index = handle.GetIndex();

		// Null is returned both for an out-of-range index and for a magic that no longer matches,
		// such as a handle released and its slot reacquired.
		if (((uint)GetSize() <= index) || (m_MagicNumbers[(int)index] != handle.GetMagic()))
		{
			Debug.Log("no good! invalid handle == client programming error");
			// if this ever happens, then you have client code with a bad handle
			// might be the wrong one, might be reuse, any number of things
			return null;
		}

		return m_UserData[(int)index];
	}
};
