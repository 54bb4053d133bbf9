/*
 * Holds one script value as a tagged pair of int and float slots, where the type tag decides which
 * slot the getters read. Ints and floats convert into each other on read, while string and stack
 * indexes are returned only under their own tag and otherwise throw ScriptAssertException.
 * Booleans are stored as the int constants TRUE and FALSE. FUNCDATA and SCRIPTCMD are the plain
 * records that hold a parsed script program.
 */
using System;

public class FUNCDATA
{
	public int code;
	public int framesize;
	public int narg;
	public int[] argtype;
	
	public FUNCDATA()
	{
		// Fixed at 10 entries; the loader reads exactly this many ints per function header, so
		// resizing it changes the file layout that is read.
		argtype = new int[10];
	}
}

public class SCRIPTCMD
{
	public RS_PROG_HEADER		head;
	public RS_PROG_TABLE[]		table;
	public FUNCDATA[]			func;
	public VMCODE_T[]			code;
	public string[]				str;
}

public class ScriptStackData
{
	public const int            FALSE = 0;
	public const int            TRUE = 1;

	protected int               mDataInt;
	protected float             mDataFloat;
	protected SCRIPT_DATA_TYPE  mType;

	/// <summary>
	/// デフォルトコンストラクタ
	/// </summary>
	public ScriptStackData()
	{
		// Both slots stay 0 until a setter runs.
		mType = SCRIPT_DATA_TYPE.TYPE_NONE;
	}

	/// <summary>
	/// Copyコンストラクタ
	/// </summary>
	protected ScriptStackData(ScriptStackData data)
	{
		SetStack(data);
	}

	/// <summary>
	/// 変数の型取得
	/// </summary>
	public SCRIPT_DATA_TYPE GetStackType()
	{
		return mType;
	}

	/// <summary>
	/// Data set bool
	/// </summary>
	/// <param name="val">データ内容</param>
	public void SetBool(bool val)
	{
		if( val == true ) {
			SetInt( TRUE );
		}
		else {
			SetInt( FALSE );
		}
	}

	/// <summary>
	/// データ設定
	/// </summary>
	/// <param name="val"></param>
	public void SetStack(ScriptStackData val)
	{
		this.mDataInt = val.mDataInt;
		this.mDataFloat = val.mDataFloat;
		this.mType = val.mType;
	}

	public void SetInt(int val)
	{
		this.mType = SCRIPT_DATA_TYPE.TYPE_INT;
		this.mDataInt = val;
	}
	/// <summary>
	/// Truncates toward zero, e.g. 2.9f stores 2 and -2.9f stores -2.
	/// </summary>
	public void SetInt(float val)
	{
		SetInt((int)val);
	}

	public void SetFloat(float val)
	{
		this.mType = SCRIPT_DATA_TYPE.TYPE_FLOAT;
		this.mDataFloat = val;
	}

	/// <summary>
	/// String and stack indexes share the int slot; only the tag tells them apart from a plain int.
	/// </summary>
	public void SetStrIdx(int val)
	{
		this.mType = SCRIPT_DATA_TYPE.TYPE_STR;
		this.mDataInt = val;
	}

	public void SetStackIdx(int val)
	{
		this.mType = SCRIPT_DATA_TYPE.TYPE_PTR;
		this.mDataInt = val;
	}

	/// <summary>
	/// Get Data bool
	/// </summary>
	/// <returns>データ内容</returns>
	public bool GetBool()
	{
		// A float value reads its float slot; every other type reads the int slot.
		if( mType == SCRIPT_DATA_TYPE.TYPE_FLOAT ) {
			return mDataFloat != 0;
		}
		// Under TYPE_STR or TYPE_PTR this tests the stored index, so index 0 reads as false.
		if( mDataInt != FALSE ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// intデータ取得
	/// </summary>
	/// <returns>データ取得</returns>
	public int GetInt()
	{
		switch( mType ) {
		case SCRIPT_DATA_TYPE.TYPE_INT:
			return mDataInt;
		case SCRIPT_DATA_TYPE.TYPE_FLOAT:
			// Truncates toward zero, like SetInt(float).
			return (int)mDataFloat;
		}
		throw new ScriptAssertException("ScriptStackData:Type miss match(SetInt) !! now[" + mType + "]");
	}

	/// <summary>
	/// floatデータ取得
	/// </summary>
	/// <returns>データ取得</returns>
	public float GetFloat()
	{
		switch( mType ) {
		case SCRIPT_DATA_TYPE.TYPE_INT:
			// Widened to float.
			return mDataInt;
		case SCRIPT_DATA_TYPE.TYPE_FLOAT:
			return mDataFloat;
		}
		throw new ScriptAssertException("ScriptStackData:Type miss match(SetInt) !! now[" + mType + "]");
	}

	public int GetStrIdx()
	{
		if( mType == SCRIPT_DATA_TYPE.TYPE_STR ) {
			return mDataInt;
		}
		throw new ScriptAssertException( "ScriptStackData:Type miss match(GetStrIdx) !! now[" + mType + "]" );
	}

	public int GetStackIdx()
	{
		if( mType == SCRIPT_DATA_TYPE.TYPE_PTR ) {
			return mDataInt;
		}
		throw new ScriptAssertException( "ScriptStackData:Type miss match(GetStackIdx) !! now[" + mType + "]" );
	}

	/// <summary>
	/// 自分のコピーを作る
	/// </summary>
	/// <returns></returns>
	public ScriptStackData Clone()
	{
		// The copy shares nothing with this instance, since all three fields are value types.
		return new ScriptStackData( this );
	}

	public byte[] GetValPtr()
	{
		// Bytes come out in the machine's byte order through BitConverter; only the int and float
		// tags are supported.
		switch( mType ) {
		case SCRIPT_DATA_TYPE.TYPE_INT:
			return BitConverter.GetBytes( mDataInt );
		case SCRIPT_DATA_TYPE.TYPE_FLOAT:
			return  BitConverter.GetBytes( mDataFloat );
		}
		throw new ScriptAssertException( "ScriptStackData:GetValPtr Not Support Type now[" + mType + "]" );
	}
}
