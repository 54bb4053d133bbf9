/*
 * Turns a compiled script image into the arrays a script VM runs. ByteScriptStream reads
 * bounds-checked ints, floats and NUL-terminated strings at a movable position, and ScriptCmd
 * walks the image from its header. DataConv reads the header, then loads the main function and
 * every entry of the program table. Each function load reads the function's header and decodes its
 * instructions, rewrites jump targets to instruction indexes, and then loads every called function
 * recursively, rewriting each call to a function index. String pushes are redirected to indexes
 * into a shared string array, and DebugPrint dumps the result as tab-separated text with
 * consistency checks.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

public class ByteScriptStream
{
	protected const int BASESIZE = 4;
	protected byte[]			mBuffer;
	protected int				mPos;
	
	public ByteScriptStream(byte[] data)
	{
		if(data == null) {
			throw new ScriptAssertException( "ByteScriptStream::ByteScriptStream - buffer null" );
		}
		mBuffer = data;
		mPos = 0;
	}
	
	private static Encoding utf8_encoding = Encoding.GetEncoding("utf-8");
	
	/// <summary>
	/// ポインタを取得
	/// </summary>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public int GetPos()
	{
		return mPos;
	}
	
	/// <summary>
	/// ポインタをセット
	/// </summary>
	/// <param name="pos">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void SetPos(int pos)
	{
		// Allows pos equal to the buffer length, the end position where the next read throws.
		if( mBuffer.Length < pos ) { throw new ScriptAssertException( "ByteScriptStream::SetPos - Index overflow" ); }
		mPos = pos;
	}
	
	/// <summary>
	/// 1バイト読み込み
	/// </summary>
	/// <returns>
	/// A <see cref="System.Byte"/>
	/// </returns>
	public byte ReadByte()
	{
		// Each read checks that the whole value fits before advancing mPos past it, then decodes
		// from the old position in the machine's byte order.
		if( mBuffer.Length < ( mPos + 1 ) ) { throw new ScriptAssertException( "ByteScriptStream - Read buffer overflow" ); }
		mPos++;
		return mBuffer[ mPos - 1 ];
	}
	
	/// <summary>
	///	2バイト読み込み
	/// </summary>
	/// <returns>
	/// A <see cref="System.Int16"/>
	/// </returns>
	public short ReadShort()
	{
		if( mBuffer.Length < ( mPos + 2 ) ) { throw new ScriptAssertException( "ByteScriptStream - Read buffer overflow" ); }
		mPos += 2;
		return BitConverter.ToInt16( mBuffer, mPos - 2 );
	}
	
	public ushort ReadUShort()
	{
		if( mBuffer.Length < ( mPos + 2 ) ) { throw new ScriptAssertException( "ByteScriptStream - Read buffer overflow" ); }
		mPos += 2;
		return BitConverter.ToUInt16( mBuffer, mPos - 2 );
	}
	
	/// <summary>
	/// 4バイト読み込み
	/// </summary>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public int ReadInt()
	{
		if( mBuffer.Length < ( mPos + 4 ) ) { throw new ScriptAssertException( "ByteScriptStream - Read buffer overflow" ); }
		mPos += 4;
		return BitConverter.ToInt32( mBuffer, mPos - 4 );
	}
	
	public uint ReadUInt()
	{
		if( mBuffer.Length < ( mPos + 4 ) ) { throw new ScriptAssertException( "ByteScriptStream - Read buffer overflow" ); }
		mPos += 4;
		return BitConverter.ToUInt32( mBuffer, mPos - 4 );
	}
	
	/// <summary>
	/// 4バイト(float)読み込み
	/// </summary>
	/// <returns>
	/// A <see cref="System.Single"/>
	/// </returns>
	public float ReadFloat()
	{
		if( mBuffer.Length < ( mPos + 4 ) ) { throw new ScriptAssertException( "ByteScriptStream - Read buffer overflow" ); }
		mPos += 4;
		return BitConverter.ToSingle( mBuffer, mPos - 4 );
	}
	
	/// <summary>
	/// 文字列長さを取得
	/// </summary>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public int GetStringLength()
	{
		int pos = 0;
		if( mBuffer.Length < mPos ) { throw new ScriptAssertException( "ByteScriptStream - Read buffer overflow" ); }
		// Counts bytes up to, but not including, the first 0x00, or up to the buffer end when
		// there is none; mPos does not move. Example: bytes 'A','B',0x00 from mPos give 2.
		for( pos = 0; (mPos + pos) < mBuffer.Length; pos++ ) {
			if( mBuffer[mPos + pos] == 0x00 ) { break;}
		}
		return pos;
	}
	
	/// <summary>
	/// 文字列(SJIS)読み込み・read2utf8
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/>
	/// </returns>
	public string ReadStringSJIS()
	{
		int len = GetStringLength();
		// The position ends on the terminator, not after it; ReadyCode restores its own position
		// after each string read, so instruction decoding is not shifted.
		mPos += len;
		return Sjis2Utf8.Conv(this.mBuffer, this.mPos - len, len);
	}
	
	/// <summary>
	/// 文字列(UTF8)読み込み
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/>
	/// </returns>
	public string ReadStringUTF8()
	{
		int len = GetStringLength();
		mPos += len;
		return utf8_encoding.GetString( mBuffer, (mPos - len), len );
	}
}

public class ScriptCmd
{
	public class CONV_ADDR2IDX
	{
		public int					addr;
		public int					index;
	}
	
	protected SCRIPTCMD			mCmd;
	
	public ScriptCmd()
	{
	}
	
	/// <summary>
	/// These properties read mCmd, which exists only after Initial; before that they throw
	/// NullReferenceException.
	/// </summary>
	public RS_PROG_HEADER mHead {
		get { return mCmd.head; }
	}
	public RS_PROG_TABLE[] mTable {
		get { return mCmd.table; }
	}

	/// <summary>
	/// 関数情報の列
	/// </summary>
	public FUNCDATA[] mFunc {
		get { return mCmd.func; }
	}

	/// <summary>
	/// 命令の列
	/// </summary>
	public VMCODE_T[] mCode {
		get { return mCmd.code; }
	}
	public string[] mStr {
		get { return mCmd.str; }
	}
	
	/// <summary>
	/// Decodes one function body starting at stream position pos, appending instructions to
	/// code_list until _END so that the body stays contiguous; called functions are loaded only
	/// afterward, so their bodies follow this one's _END.
	/// </summary>
	protected void ReadyCode(
		ByteScriptStream data, 
		int pos,
		List<CONV_ADDR2IDX> func_map,
		List<FUNCDATA> func_list,
		List<VMCODE_T> code_list,
		List<string> str_list
	) {
		VMCODE_T code;
		List<CONV_ADDR2IDX> func_addr_list;
		List<CONV_ADDR2IDX> code_addr_list;
		List<CONV_ADDR2IDX> jump_addr_list;
		CONV_ADDR2IDX work;
		int backpos;
		int opos;
		bool end_f;
		
		end_f = false;
		
		data.SetPos( pos );
		func_addr_list = new List<CONV_ADDR2IDX>();
		code_addr_list = new List<CONV_ADDR2IDX>();
		jump_addr_list = new List<CONV_ADDR2IDX>();

		while( !end_f ) {
			opos = data.GetPos();
			code = new VMCODE_T();
			// Every instruction is three 4-byte ints, opcode, a and b, for 12 bytes in all.
			code.code = (SCRIPTFUNC_TYPE)data.ReadInt();
			code.a = data.ReadInt();
			code.b = data.ReadInt();
			switch( code.code ) {
				
				//-------- ADD AREA -------*/
			case SCRIPTFUNC_TYPE._END:
				end_f = true;
				break;
			case SCRIPTFUNC_TYPE._PUSH:
				switch( (SCRIPTPUSH_TYPE)code.a ) {
				case SCRIPTPUSH_TYPE.STRING:
					backpos = data.GetPos();
					// b is the string's offset from prog_top; the string is appended to str_list
					// even if an equal one was read before, and b becomes its index.
					data.SetPos( ( mCmd.head.prog_top + code.b ) );
					str_list.Add( data.ReadStringSJIS() );
					data.SetPos( backpos );
					code.b = ( str_list.Count - 1 );
					break;
				default:
					break;
				}
				break;
			case SCRIPTFUNC_TYPE._JMP:
			case SCRIPTFUNC_TYPE._FJMP:
			case SCRIPTFUNC_TYPE._TJMP:
				work = new CONV_ADDR2IDX();
				// Jump targets are offsets from prog_top, turned into stream positions so they can
				// be matched against label positions below.
				work.addr = mCmd.head.prog_top + code.a;
				work.index = code_list.Count;
				jump_addr_list.Add( work );
				break;
			case SCRIPTFUNC_TYPE._CALL:
				work = new CONV_ADDR2IDX();
				work.addr = mCmd.head.prog_top + code.b;
				work.index = code_list.Count;
				func_addr_list.Add( work );
				break;
			case SCRIPTFUNC_TYPE._LABEL:
				work = new CONV_ADDR2IDX();
				// A label is keyed by its own stream position, so a jump resolves only to a label
				// that starts exactly at its target.
				work.addr = opos;
				work.index = code_list.Count;
				code_addr_list.Add( work );
				break;
			default:
				break;
				
				//--------------------*/
			}
			code_list.Add( code );
		}
		
		bool boolFlg;
		// Rewrites each jump's a to the code_list index of its label. Example: with prog_top 0x100
		// and a 0x30, the target is position 0x130; if the label read at 0x130 was appended as
		// instruction 5, a becomes 5. Labels are collected only from this body, so a jump into
		// another function throws.
		for(int i = 0 ; i < jump_addr_list.Count; i++) {
			boolFlg = false;
			for(int j = 0; j < code_addr_list.Count; j++) {
				if( jump_addr_list[i].addr == code_addr_list[j].addr) {
					code = new VMCODE_T();
					code = code_list[jump_addr_list[i].index];
					code.a = code_addr_list[j].index;
					code_list[jump_addr_list[i].index] = code;
					boolFlg = true;
					break;
				}
			}
			if(!boolFlg) {
				throw new ScriptAssertException( "Jump Label Not Found !!" );
			}
		}
		
		jump_addr_list.Clear();
		jump_addr_list.TrimExcess();
		jump_addr_list = null;
		code_addr_list.Clear();
		code_addr_list.TrimExcess();
		code_addr_list = null;
		
		// Runs after the whole body is read, so each callee's instructions land after this
		// function's _END; the instruction is copied out, its b set to the callee's function
		// index, and stored back.
		for(int i = 0 ; i < func_addr_list.Count; i++) {
		    code = new VMCODE_T();
		    code = code_list[func_addr_list[i].index];
		    code.b = ReadyFuncdata( data, func_addr_list[i].addr, func_map, func_list, code_list, str_list );
			code_list[func_addr_list[i].index] = code;
		}
	}
	
	/// <summary>
	/// Returns the function index for the header at stream position pos, loading the function the
	/// first time that position is seen.
	/// </summary>
	protected int ReadyFuncdata(
		ByteScriptStream data,
		int pos,
		List<CONV_ADDR2IDX> func_map, 
		List<FUNCDATA> func_list, 
		List<VMCODE_T> code_list, 
		List<string> str_list
	) {
		int index;
		int n_pos;
		FUNCDATA func_data;
		CONV_ADDR2IDX addr_map;
		
		// func_map and func_list are appended together, so a position in func_map is also the
		// function's index.
		for( int i = 0; i < func_map.Count; i++) {
			if(func_map[i].addr == pos) {
				return i;
			}
		}
		
		index = func_list.Count;
		addr_map = new CONV_ADDR2IDX();
		addr_map.addr = pos;
		addr_map.index = index;
		// The function is registered before its body is decoded, so a call back to it, directly or
		// through other functions, finds it here and does not load it again.
		func_map.Add( addr_map );
		
		data.SetPos( pos );
		func_data = new FUNCDATA();
		// The body's first instruction will be the next one appended to code_list.
		func_data.code = code_list.Count;
		
		// The header is 14 ints: the code offset from prog_top, one skipped int, the frame size,
		// the argument count and ten argument types.
		n_pos = data.ReadInt(); 
		data.ReadInt();
		func_data.framesize = data.ReadInt();
		func_data.narg = data.ReadInt();
		for( int i = 0; i < func_data.argtype.Length; i++) {
			func_data.argtype[i] = data.ReadInt();
		}
		
		func_list.Add( func_data );
		
		ReadyCode( data, mCmd.head.prog_top + n_pos, func_map, func_list, code_list, str_list );
		
		return index;
	}
	
	protected void DataConv( ByteScriptStream data )
	{
		mCmd = new SCRIPTCMD();
		int n_pos;
		int mainfunc_off;
		RS_PROG_HEADER head;
		
		head = new RS_PROG_HEADER();
		// The header is 16 ints: a skipped one, the main function's position, prog_top, the table
		// position, the table count, mes_adr and gvar_num, then nine skipped ints.
		data.ReadInt();		// rsc_head
		// Left at 0, which matches the function index the main function receives, since it is
		// loaded first into empty lists.
		head.mainfunc_off = 0;
		mainfunc_off = data.ReadInt();
		head.prog_top = data.ReadInt();
		head.prog_table = data.ReadInt();
		head.prog_num = data.ReadInt();
		head.mes_adr = data.ReadInt();
		head.gvar_num = data.ReadInt();
		mCmd.head = new RS_PROG_HEADER();
		mCmd.head = head;
		

		for( int i = 0; i < 9; i++) {
			data.ReadInt();
		}

		List<CONV_ADDR2IDX>	addr2idx;
		List<FUNCDATA>		func_list;
		List<VMCODE_T>		code_list;
		List<string>			str_list;
		
		func_list = new List<FUNCDATA>();
		code_list = new List<VMCODE_T>();
		str_list = new List<string>();
		addr2idx = new List<CONV_ADDR2IDX>();
		
		func_list = new List<FUNCDATA>();
		code_list = new List<VMCODE_T>();
		str_list = new List<string>();
		 
		// Unlike other offsets, the main function position is used as an absolute stream position.
		ReadyFuncdata( data, mainfunc_off, addr2idx, func_list, code_list, str_list );
		data.SetPos( mCmd.head.prog_table );
		mCmd.table = new RS_PROG_TABLE[mCmd.head.prog_num];
		// Each table entry is a program number and a function header position; the mainfunc_off
		// stored here is the returned function index, not the byte offset.
		for( int i = 0; i < mCmd.head.prog_num; i++) {
			mCmd.table[i] = new RS_PROG_TABLE();
			mCmd.table[i].prog_no = data.ReadInt();
			mainfunc_off = data.ReadInt();
			// ReadyFuncdata moves the stream, so the position after this entry is saved and
			// restored.
			n_pos = data.GetPos();
			mCmd.table[i].mainfunc_off = ReadyFuncdata( data, mainfunc_off, addr2idx, func_list, code_list, str_list );
			data.SetPos( n_pos );
		}
		
		
		mCmd.func = new FUNCDATA[func_list.Count];
		for( int i = 0; i < func_list.Count; i++) {
			mCmd.func[i] = func_list[i];
		}
		mCmd.code = new VMCODE_T[code_list.Count];
		for( int i = 0; i < code_list.Count; i++) {
			mCmd.code[i] = code_list[i];

		}
		mCmd.str = new string[str_list.Count];
		for( int i = 0; i < str_list.Count; i++) {
			mCmd.str[i] = str_list[i];

		}
		
		
		addr2idx.Clear();
		addr2idx.TrimExcess();
		addr2idx = null;
		func_list.Clear();
		func_list.TrimExcess();
		func_list = null;
		code_list.Clear();
		code_list.TrimExcess();
		code_list = null;
		str_list.Clear();
		str_list.TrimExcess();
		str_list = null;
	}
	
	public void Dispose()
	{
	}
	
	public void Initial(byte[] data)
	{
		System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
		
		sw.Start();
		
		ByteScriptStream stream = new ByteScriptStream(data);
		DataConv( stream );
		
		sw.Stop();
	}
	
	/// <summary>
	/// Reinterprets the float's bits as an int rather than converting the number, e.g. 1.0f gives
	/// 1065353216; PtrCast2Float does the reverse.
	/// </summary>
	public static int PtrCast2Int(float val)
	{
		return BitConverter.ToInt32(BitConverter.GetBytes(val), 0);
	}
	
	public static float PtrCast2Float(int val)
	{
		return BitConverter.ToSingle(BitConverter.GetBytes(val), 0);
	}
	
	/// <summary>
	/// For an _EXT instruction at pos, walks backward to find the earlier instruction that pushed
	/// its first argument, taking a as the argument count; returns that push's b, or -1 when that
	/// instruction is not a _PUSH or the walk reaches the start.
	/// </summary>
	protected int DebugPrint_ext(int pos)
	{
		int arg_call_idx;
		arg_call_idx = mCmd.code[pos].a;
		for(int i = pos - 1; 0 <= i; i--) {
			switch( mCmd.code[i].code ) {
			case SCRIPTFUNC_TYPE._LOAD:
			case SCRIPTFUNC_TYPE._ADDR:
			case SCRIPTFUNC_TYPE._PUSH:
			case SCRIPTFUNC_TYPE._SIN:
			case SCRIPTFUNC_TYPE._COS:
				// Push-like opcodes each supply one value and binary or pop opcodes each call for
				// one more, so the counter falls and rises until it hits 0. Example: a = 2 with
				// PUSH 7, PUSH 3, EXT counts 3 then 7 going back and returns 7.
				if(-- arg_call_idx == 0) {
					if(mCmd.code[i].code != SCRIPTFUNC_TYPE._PUSH) {
						return -1;
					}
					return mCmd.code[i].b;
				}
				break;
			case SCRIPTFUNC_TYPE._POP:
			case SCRIPTFUNC_TYPE._ASGN:
			case SCRIPTFUNC_TYPE._ADD:
			case SCRIPTFUNC_TYPE._SUB:
			case SCRIPTFUNC_TYPE._MUL:
			case SCRIPTFUNC_TYPE._DIV:
			case SCRIPTFUNC_TYPE._CMP:
			case SCRIPTFUNC_TYPE._AND_:
			case SCRIPTFUNC_TYPE._OR:
				++ arg_call_idx;
				break;
				
			default:
				break;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// テキスト解析用のデバック出力
	/// </summary>
	public void DebugPrint( string fname )
	{
		System.IO.StreamWriter sw;
		int func_idx;
		const string excel_bfstr = "=VLOOKUP(CONCATENATE(\"----- tbl[\",INDIRECT(ADDRESS(ROW(),COLUMN()-3)),\"]\"),B1:F65535,5,FALSE)";	// 関数開始位置を検索する関数
		const string excel_bfpar = "=CONCATENATE(\"";																									// 関数名検索処理
		const string excel_af1 = " : \",VLOOKUP(";
		const string excel_af2 = ",env!A1:B65535,2))";
		string excel_order;
		int idx;
		// Writes in Shift_JIS, overwriting any existing file.
		sw = new System.IO.StreamWriter( fname, false, Encoding.GetEncoding( "Shift_JIS" ) );
		sw.WriteLine( "off:" + mCmd.head.mainfunc_off + " top:" + mCmd.head.prog_top + " tbl:" + mCmd.head.prog_table + " num:" + mCmd.head.prog_num + " adr:" + mCmd.head.mes_adr + " gvar:" + mCmd.head.gvar_num );
		sw.WriteLine( "----- string -----" );
		for( int i = 0; i < mCmd.str.Length; i++) {
			sw.WriteLine( "[" + i + "]\t" + mCmd.str[i] );
		}
		sw.WriteLine( "----- table -----" );
		for( int i = 0; i < mCmd.head.prog_num; i++) {
			sw.WriteLine( "[" + i + "]\t" + "no:" + mCmd.table[i].prog_no + "\t" + "off:" + mCmd.table[i].mainfunc_off );
		}
		sw.WriteLine( "----- Func List -----" );
		for( int i = 0; i < mCmd.func.Length; i++) {
			sw.WriteLine( "[" + i + "]\t" + "code:" + mCmd.func[i].code + "\t" + "size:" + mCmd.func[i].framesize + "\t" + "narg:" + mCmd.func[i].narg );
		}
		// Starts at 1 because function 0 is the main function, whose code begins at 0; each _END
		// should be followed directly by the next function's first instruction, and the check
		// below reports it when not.
		func_idx = 1;
		sw.WriteLine( "----- Func -----" );
		for( int i = 0; i < mCmd.code.Length; i++) {
			switch( mCmd.code[i].code ) {
			case SCRIPTFUNC_TYPE._END:
				sw.WriteLine( "[" + i + "]\t" + mCmd.code[i].code + "\t" + mCmd.code[i].a + "\t" + mCmd.code[i].b );
				if( func_idx < mCmd.func.Length ) {
					if( ( i + 1 ) != mCmd.func[func_idx].code ) {
						Debug.Log( "Invalid Function End Pos !!" );
						sw.WriteLine( "[" + i + "]\t\t\t" + "*Invalid Function End Pos !!" );
					}
					sw.WriteLine( "----- tbl[" + func_idx + "]\tcode[" + mCmd.func[func_idx].code + "]" );
					++ func_idx;
				}
				break;
			case SCRIPTFUNC_TYPE._PUSH:
				switch( (SCRIPTPUSH_TYPE)mCmd.code[i].a ) {
				case SCRIPTPUSH_TYPE.CONST:
					sw.WriteLine( "[" + i + "]\t" + mCmd.code[i].code + "\t" + "int" + "\t" + mCmd.code[i].b );
					break;
				case SCRIPTPUSH_TYPE.CONSTF:
					// CONSTF pushes hold float bits in b, decoded the same way PtrCast2Float does.
					Byte[] ba = BitConverter.GetBytes(mCmd.code[i].b);
					sw.WriteLine( "[" + i + "]\t" + mCmd.code[i].code + "\t" + "float" + "\t" + BitConverter.ToSingle(ba, 0) );
					break;
				case SCRIPTPUSH_TYPE.STRING:
					sw.WriteLine( "[" + i + "]\t" + mCmd.code[i].code + "\t" + "str" + "\t" + mCmd.str[mCmd.code[i].b] );
					break;
				}
				break;
			case SCRIPTFUNC_TYPE._JMP:
			case SCRIPTFUNC_TYPE._FJMP:
			case SCRIPTFUNC_TYPE._TJMP:
				sw.WriteLine( "[" + i + "]\t" + mCmd.code[i].code + "\t" + mCmd.code[i].a );
				// After loading, a holds an instruction index, and that instruction must be a
				// _LABEL.
				if( mCmd.code[ mCmd.code[i].a ].code != SCRIPTFUNC_TYPE._LABEL ) {
					Debug.Log( "Jump Not Label !!" );
					sw.WriteLine( "[" + i + "]\t\t\t" + "*Jump Not Label !!" );
				}
				break;
			case SCRIPTFUNC_TYPE._CALL:
				// Appends a spreadsheet formula that finds the called function's "----- tbl[n]"
				// line in this listing.
				sw.WriteLine( "[" + i + "]\t" + mCmd.code[i].code + "\t" + mCmd.code[i].b + "\t" + "\t" + "\t" + excel_bfstr );
				if( mCmd.func.Length <= mCmd.code[i].b ) {
					Debug.Log( "Function Overflow Index !!" );
					sw.WriteLine( "[" + i + "]\t\t\t" + "*Function Overflow Index !!" );
				}
				break;
			default:
				excel_order = "[" + i + "]\t" + mCmd.code[i].code + "\t" + mCmd.code[i].a + "\t" + mCmd.code[i].b;
				if(mCmd.code[i].code == SCRIPTFUNC_TYPE._EXT) {
					idx = DebugPrint_ext(i);
					// Appends a formula that labels the line with the value found by
					// DebugPrint_ext, looked up in an env sheet.
					excel_order += "\t" + "\t" + "\t" + excel_bfpar + idx + excel_af1 + idx + excel_af2;
				}
				sw.WriteLine( excel_order );
				break;
			}
		}
		sw.Close();
	}
}
