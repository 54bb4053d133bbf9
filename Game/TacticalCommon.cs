/*
 * Loads the player AI tactics data file into object tables, and supplies a tagged numeric value
 * type and extended action-name lookups that go with it. LoadAIFile resets the shared PlayerAIFile
 * manager and reads the file into a buffer. LoadAIFile2 then has CPlayerAIFileHeader parse that
 * buffer: the header gives byte offsets from the file start to an action table, a calculation list
 * and a flow table, and each section is read by jumping to its offset. Calculation entries are
 * arrays of VARIANT_DATA, which keeps int or float values in one float field and picks int or
 * float arithmetic from its operands' tags. action_name maps action IDs to display words and fills
 * its extended table's names from a localized text file.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 戦術テキスト定義
/// source\main\project_zoncolle\dq_player_ai.h
/// source\main\project_zoncolle\dq_player_ai_def.cpp
/// source\main\project_zoncolle\playerai.cpp
/// source\main\project_zoncolle\variant_data.h
/// source\main\project_zoncolle\action_name.cpp
/// source\main\project_zoncolle\action_name.h
/// source\pasta\dq_player_ai_def.cpp
/// </summary>
public static class dq_player_ai_def{}

/// <summary>
/// プレイヤーAIデータ
/// source/main/project_zoncolle/playerai.cpp
/// </summary>
public static class playerai_data
{
	/// <summary>
	/// プレイヤーAIファイル
	/// </summary>
	public const string AI_FILE_NAME = "bin/playerai02.bin";

    /// <summary>
    /// プレイヤーAIファイル
    /// </summary>
    public static CPlayerAIFileMngr PlayerAIFile = new CPlayerAIFileMngr();


	/// <param name="buff">Buffer.</param>
	/// <param name="size">Size.</param>
	/// <param name="stack">Stack.</param>
	private static bool LoadAIFile2(BytePtr buff, int size, mgCStack stack)
    {
        // Builds a fresh header and parses the whole file from the buffer start; the three cached
        // views below are only valid after Load returns, so they must be taken after it.
        PlayerAIFile.file = new CPlayerAIFileHeader();
        Debug.Assert(PlayerAIFile.file != null);
        BytePtr rawData = buff;
        PlayerAIFile.file.Load(ref rawData);
        // action caches only the entry at index 0 of the action table, while calclist and flow
        // reference the header's whole list and whole flow array.
        PlayerAIFile.action = PlayerAIFile.file.GetPlayerAIAction(0);
        PlayerAIFile.calclist = PlayerAIFile.file.GetCalcListHead();
        PlayerAIFile.flow = PlayerAIFile.file.GetFlowTop();

        return true;
    }

	/// <summary>
	/// プレイヤーAIファイルをファイルから読み込む
	/// </summary>
	/// <param name="buff">Buff.</param>
	/// <param name="stack">Stack.</param>
    public static bool LoadAIFile(BytePtr buff, mgCStack stack)
    {
    	// Clears the previously loaded header, action and calc list first, so a failed read leaves
    	// them null rather than pointing at old data; flow and action_num are not reset here.
    	PlayerAIFile.Init();
        BytePtr readBuff;
        int size;
        readBuff = new BytePtr();
        // The file is read by the name in AI_FILE_NAME into readBuff; when that read fails the
        // method returns false without parsing anything.
        if (file.LoadFileLocal(playerai_data.AI_FILE_NAME, ref readBuff, out size))
        {
            return LoadAIFile2(readBuff, size, stack);
        }
        return false;
    }
}

/// <summary>
/// source\main\project_zoncolle\dq_player_ai.h
/// </summary>
public class CPlayerAIJudge : CppClass
{
    public short            ID;			//!< 判定ID
    public short            dummy;
    public int            	CalcID;		//!< 計算ID
};

/// <summary>
/// CPlayerAIAction
/// </summary>
public class CPlayerAIAction : CppClass
{
    public short ID;
    public sbyte action_type;
    public sbyte second_check;
    public sbyte UseMP;
    public sbyte demerit;
    public short AllowScore;
    
    /// <summary>
    /// Reads one 8-byte action record in file order: a 16-bit ID, four signed bytes, then a 16-bit
    /// allow score. The reads carry no tags, so this order must match the file layout exactly.
    /// </summary>
    public void Load(ref BytePtr rawData)
    {
        ID = rawData.GetInt16();
        action_type = rawData.GetSByte();
        second_check = rawData.GetSByte();
        UseMP = rawData.GetSByte();
        demerit = rawData.GetSByte();
        AllowScore = rawData.GetInt16();
    }
};

/// <summary>
/// 計算リスト
/// source\main\project_zoncolle\dq_player_ai.h
/// </summary>
public class CPlayerAICalcList : CppClass
{
    /// <summary>
    /// Number of calculations; offset holds one byte position per calculation, measured from the
    /// start of this list, not from the file start.
    /// </summary>
    public int num;
    public int[] offset;
    private CPlayerAICalc[] playerAICalc = null;

    public void Load(ref BytePtr rawData)
    {
        // Remembers where the list begins so each calculation can be found at startAdr plus its
        // offset; for example, offsets {12, 40} put calc 0 twelve bytes and calc 1 forty bytes
        // past the count field.
        BytePtr startAdr = rawData;
        num = rawData.GetInt32();//num
        offset = new int[num];
        for (int i = 0; i < num; i++)
        {
            offset[i] = rawData.GetInt32();//offset
        }

        playerAICalc = mg_memory.NEW_TABLE<CPlayerAICalc>(null, num);
        for (int i = 0; i < num; i++)
        {
            // Rewinds to the list start before each seek because Load advances rawData and the
            // offsets are not cumulative; after the loop, rawData sits just past the last
            // calculation read.
            rawData = startAdr;
            rawData += offset[i];
            playerAICalc[i].Load(ref rawData);
        }
    }

	/// <summary>
	/// idの計算を取得
	/// </summary>
	/// <returns>The calc.</returns>
	/// <param name="id">Identifier.</param>
    public CPlayerAICalc GetCalc(int id)
    {
        // Valid IDs run from 0 to num-1; any other ID trips the assert and returns null, so
        // callers must handle a null calc.
        if (id < 0 || id >= num)
        {
            Debug.Assert(false);
            return null;
        }
        Debug.Assert(offset != null);
        return playerAICalc[id];
    }
};

/// <summary>
/// CPlayerAICalc
/// </summary>
public class CPlayerAICalc : CppClass
{
    /// <summary>
    /// Number of VARIANT_DATA terms that follow; each term takes 8 bytes, 4 value bytes and then a
    /// 4-byte type.
    /// </summary>
    public int length;
    public VARIANT_DATA[] data;

    /// <summary>
    /// Terms are read back to back with no padding, so rawData ends right after the last one.
    /// </summary>
    public void Load(ref BytePtr rawData)
    {
        length = rawData.GetInt32();
        data = mg_memory.NEW_TABLE<VARIANT_DATA>(null, this.length);
        for(int i = 0; i < data.Length; i++)
        {
            data[i].Load(ref rawData);
        }
    }
};

/// <summary>
/// CPlayerAIFlow
/// </summary>
public class CPlayerAIFlow : CppClass
{
    /// <summary>
    /// Size of one flow record in bytes: six shorts (12), plus reserved1 (4), plus eight shorts
    /// (16) gives 32, which matches what Load consumes. The header uses it to skip the first record
    /// when counting.
    /// </summary>
    public static int DATA_BYTES = 16 * 2;

    public short ID;            //!< ID
    public short calc_judge;    //!< 計算ID
    public short progress;      //!< 続行ID
    public short action;        //!< 選択アクションリストのID
    public short next_true;     //!< 判定が成功した場合の次のフローへのポインタ
    public short next_false;    //!< 判定が失敗した場合の次のフローへのポインタ
    public int reserved1;       //予約

    public short calc_act;      //!< アクション評価用計算ID
    public short calc_target;   //!< ターゲット評価用計算ID
    public short calc_score;    //!< アクション得点計算ID
    public short allow_score;    //!< 超過了解時使用許可点
    public short rnd_rate;       //!< 乱数実行の適用確率 低いほど超過了解になる [0]なら実行
    public short rnd_act;        //!< 超過了解用アクションのID [-1]なら調べない
    public short regist_rate;    //!< 登録の適用確率[0]なら実行しない
    public short regist_num;     //!< 登録する数

    /// <returns><c>true</c>, if load successed., <c>false</c> otherwise.</returns>
    /// <param name="rawData">Raw data.</param>
    public bool Load(ref BytePtr rawData)
    {
        ID = rawData.GetInt16();
        calc_judge = rawData.GetInt16();
        progress = rawData.GetInt16();
        action = rawData.GetInt16();
        next_true = rawData.GetInt16();
        next_false = rawData.GetInt16();
        reserved1 = rawData.GetInt32();

        calc_act = rawData.GetInt16();
        calc_target = rawData.GetInt16();
        calc_score = rawData.GetInt16();
        allow_score = rawData.GetInt16();
        rnd_rate = rawData.GetInt16();
        rnd_act = rawData.GetInt16();
        regist_rate = rawData.GetInt16();
        regist_num = rawData.GetInt16();
        // A zero ID marks the end of the flow table. The header's counting loop stops on the first
        // record for which this returns false, though every field of that record is still read.
        return ID != 0;
    }
};

	//戦術データファイルのヘッダー
	public class CPlayerAIFileHeader : CppClass
	{
	    public CVersionInfo        VersionInfo;			//	バージョン情報
	    /// <summary>
	    /// ActionSelectOffset, CalcListHead and FlowHead are byte offsets from the start of the
	    /// file; ActionSelectNum is the count of 8-byte action records found at ActionSelectOffset.
	    /// </summary>
	    public int           ActionSelectOffset;
	    public int           ActionSelectNum;
	    public int           CalcListHead;
	    public int           FlowHead;
	    /// <summary>
	    /// Six per-tactic entries. GetFlow uses each value as an index into the flow array, not as
	    /// a byte offset, and a value of 0 means that tactic has no flow.
	    /// </summary>
	    public int[] FlowOffset = new int[6];

	    private    CPlayerAIAction[]        PlayerAIActions			;	//
	    private    CPlayerAICalcList        PlayerAICalcList		;	//
	    private    CPlayerAIFlow[]          PlayerAIFlows			;	//

	    public void Load(ref BytePtr rawData)
	    {
            // Every section offset is measured from here, so rawData is rewound to startAdr before
            // each section instead of continuing from where the previous read ended.
            BytePtr startAdr = rawData;
	        VersionInfo = new CVersionInfo();
	        VersionInfo.Load(ref rawData);
	        ActionSelectOffset = rawData.GetInt32();
	        ActionSelectNum = rawData.GetInt32();
	        CalcListHead = rawData.GetInt32();
	        FlowHead = rawData.GetInt32();
	        // The array length fixes how many ints are read, so all six FlowOffset slots are
	        // filled.
	        rawData.GetInt32Array(FlowOffset);//+0x10

		    //PlayerAIActions
		    rawData = startAdr;
		    rawData.pos += ActionSelectOffset;

		    this.PlayerAIActions = mg_memory.NEW_TABLE<CPlayerAIAction>(null, ActionSelectNum);
		    for(int i = 0; i < PlayerAIActions.Length; i++)
		    {
		        PlayerAIActions[i].Load(ref rawData);
		    }
	
		    //PlayerAICalcList
		    rawData = startAdr;
		    rawData.pos += CalcListHead;
            PlayerAICalcList = new CPlayerAICalcList();
		    PlayerAICalcList.Load(ref rawData);

		    //PlayerAIFlows
		    rawData = startAdr;
		    // Counting pass. It starts one record past FlowHead, so the first record counts
		    // whatever its ID, and flowNum begins at 2 to cover that first record and the zero-ID
		    // terminator. Example: if the records after the first have IDs 5, 6 and 0, the loop
		    // runs twice and flowNum becomes 4.
		    rawData.pos += (FlowHead + CPlayerAIFlow.DATA_BYTES);
		    int flowNum = 2;
		    // One scratch record is reused for counting, and its contents are thrown away.
		    CPlayerAIFlow flow = new CPlayerAIFlow();
		    while(flow.Load(ref rawData))
		    {
		    	flowNum++;
		    }

		    // The second pass re-reads from FlowHead itself and keeps every record, the terminator
		    // included, so the table holds flowNum entries.
		    PlayerAIFlows = mg_memory.NEW_TABLE<CPlayerAIFlow>(null, flowNum);
		    rawData = startAdr;
		    rawData.pos += FlowHead;
		    for(int i = 0; i < flowNum; i++)
		    {
		        PlayerAIFlows[i].Load(ref rawData);
		    }
	    }

	    /// <returns>The player A iaction.</returns>
	    /// <param name="id">Identifier.</param>
	    public CPlayerAIAction GetPlayerAIAction(int id)
	    {
		    // No bounds check: id must lie in 0 to ActionSelectNum-1 or the array access throws.
		    Debug.Assert(PlayerAIActions != null);
		    return PlayerAIActions[id];
	    }
	    
	    /// <returns>The calc list head.</returns>
	    public CPlayerAICalcList GetCalcListHead()
	    {
	        Debug.Assert(PlayerAICalcList != null);
	        return PlayerAICalcList;
	    }

	    /// <returns>The flow.</returns>
	    /// <param name="tactics">Tactics.</param>
	    public CPlayerAIFlow GetFlow(PLAYER_AI_TYPE tactics)
	    {
		    Debug.Assert(PlayerAIFlows != null);
		    // The per-tactic value is an index into PlayerAIFlows; 0 means no flow, so index 0 of
		    // the table is never returned here.
		    int result = GetFlowOffset(tactics);
		    if (result == 0)
		        return null;
		    else
		        return PlayerAIFlows[result];
	    }

        public int GetFlowOffset(PLAYER_AI_TYPE tactics)
        {
            Debug.Assert(PlayerAIFlows != null);
            // tactics is cast to its integer value and indexes the six-entry FlowOffset array, so
            // values outside 0 to 5 throw IndexOutOfRangeException.
            return FlowOffset[(int)tactics];
        }

        /// <returns>The flow top.</returns>
        public CPlayerAIFlow[] GetFlowTop()
        {
    	    // Returns the whole table, including the first record and the trailing zero-ID record.
    	    return PlayerAIFlows;
        }

        /// <returns>The player calc.</returns>
        /// <param name="id">Identifier.</param>
        public CPlayerAICalc GetCalc(int id)
        {
            CPlayerAICalcList list = GetCalcListHead();
            // Relies on an explicit bool conversion for the list; when it gives false the result
            // is null, and otherwise the range check in CPlayerAICalcList.GetCalc applies.
            if ((bool)list) 
    	        return list.GetCalc( id );
            else
                return null;
        }
	};

	
	/// <summary>
	/// Shared holder that playerai_data.LoadAIFile2 fills. Its fields reference the header's own
	/// action, list and flow objects.
	/// </summary>
	public class CPlayerAIFileMngr
	{
	    public		CPlayerAIFileHeader		file ;
	    public		CPlayerAIAction			action ;
	    public		int						action_num		;
	    public		CPlayerAICalcList 		calclist		;
	    public		int dummy1;
	    public		CPlayerAIFlow[]				flow		;

	    public CPlayerAIFileMngr()
	    {
	    }

	    /// <summary>
	    /// Drops the header, action and calc list references; action_num and flow keep their values
	    /// until something overwrites them.
	    /// </summary>
	    public void Init()
	    {
	        file = null;
	        action = null;
	        calclist = null;
	    }
	};



/// <summary>
/// 可変長データ
/// source\pasta\dq_player_ai_def.cpp
/// </summary>
public static class variant_data
{
}

/// <summary>
/// 可変長データ
/// </summary>
public class VARIANT_DATA
{
	/// <summary>
	/// INT through SENTENCE take the values 0 to 4. NONE and ERROR share -1, so a value tagged NONE
	/// also answers true to isError, and NUM equals INT's 0.
	/// </summary>
	public enum TYPE
	{
	    INT,		//!< 整数
	    FLOAT,		//!< 浮動小数点
	    OPERATOR,	//!< 演算子
	    FUNCTION,	//!< 関数
	    SENTENCE,	//!< 文章

		NONE	= -1,	//!< 未設定
		ERROR	= -1,	//!< エラー値
		NUM	= 0,
	};

	/// <summary>
	/// Every value, integer or not, is kept in this float, so integers round-trip exactly only
	/// within plus or minus 2^24.
	/// </summary>
	private float mDataValue;
	/// <summary>
	/// A default-constructed value is tagged ERROR with value 0.
	/// </summary>
	private TYPE mDataType = TYPE.ERROR;
	
    public VARIANT_DATA(){}
    public VARIANT_DATA(int val)
    {
    	as_int = val;
    }
    public VARIANT_DATA(float val)
    {
    	as_float = val;
    }
    public VARIANT_DATA(int val, TYPE type)
    {
    	// Sets the tag directly instead of going through the as_int setter, so any TYPE, including
    	// OPERATOR, FUNCTION or SENTENCE, can carry an integer payload.
    	mDataType = type;
    	mDataValue = val;
    }
	
    public void Load(ref BytePtr rawData)
    {
    	// The file stores 4 value bytes followed by a 32-bit type tag. The value bytes are
    	// buffered first because their meaning depends on the tag read after them.
    	byte[] readData = new byte[4];
    	rawData.GetByteArray(readData);
    	mDataType = (TYPE)rawData.GetInt32();
    	// A FLOAT tag reads the bytes as an IEEE single; every other tag reads them as a 32-bit
    	// integer and converts that to float. BitConverter uses the machine's byte order.
    	mDataValue = mDataType == TYPE.FLOAT ? BitConverter.ToSingle(readData, 0) : BitConverter.ToInt32(readData, 0);
    }
    
    public void Copy(VARIANT_DATA src)
    {
        // The object cast bypasses the overloaded ==, which would dereference null; a null src
        // leaves this value unchanged.
        if ((object)src != null)
        {
            mDataType = src.mDataType;
            mDataValue = src.mDataValue;
        }
    }

	/// <summary>
	/// 値をFloatで返す
	/// </summary>
	/// <returns></returns>
	public float as_float
    {
        get { return mDataValue; }
        set
        {
            // Setting a value also sets the tag, so writing as_float on an INT value turns it into
            // FLOAT.
            mDataType = TYPE.FLOAT;
            mDataValue = (float)value;
        }
    }
	/// <summary>
	/// 値をIntで返す
	/// </summary>
	/// <returns></returns>
    public int as_int 
    {
        // The cast truncates toward zero, so a stored 2.7 reads as 2 and -2.7 as -2. The tag is
        // not checked, so FLOAT values can also be read this way.
        get { return (int)mDataValue; }
        set
        {
            mDataType = TYPE.INT;
            mDataValue = value;
        }
    }

    public TYPE type
    {
        get { return mDataType; }
    }
	
    public void ZeroClear()
    {
		// Clears to a FLOAT zero, not an INT zero, so later arithmetic between two VARIANT_DATA
		// values that involves this one takes the float path.
		mDataType = TYPE.FLOAT;
		mDataValue = 0;
    }

    public int GetInt()
    {
        return as_int;
    }

    public float GetFloat()
    {
        return as_float;
    }
    
    public int GetID()
    {
        return as_int;
    }
    
    public void SetError()
    {
        mDataType = TYPE.ERROR;
        mDataValue = 0;
    }
    
    /// <summary>
    /// Hides object.GetType and returns the TYPE tag rather than a System.Type.
    /// </summary>
    public TYPE GetType()
    {
        return type;
    }
	
    public bool isValue()
    {
        return type == TYPE.INT || type == TYPE.FLOAT;
    }
    public bool isInt()
    {
        return type == TYPE.INT;
    }
    public bool isFloat()
    {
        return type == TYPE.FLOAT;
    }
    public bool isError()
    {
        return type == TYPE.ERROR;
    }

    /// <summary>
    /// Integer arithmetic and comparison are used only when both operands carry the INT tag; any
    /// other pairing, including OPERATOR or ERROR tags, falls back to the float field.
    /// </summary>
    private static bool BothInt(VARIANT_DATA t1, VARIANT_DATA t2)
    {
        return t1.type == TYPE.INT && t2.type == TYPE.INT;
    }

    // 算術演算
    public static VARIANT_DATA operator +(VARIANT_DATA t1, VARIANT_DATA t2)
    {
        VARIANT_DATA result = new VARIANT_DATA();
        // Example: INT 3 + INT 4 gives INT 7, while INT 3 + FLOAT 0.5 gives FLOAT 3.5.
        if (BothInt(t1, t2)) result.as_int = t1.as_int + t2.as_int;
        else result.as_float = t1.as_float + t2.as_float;
        return result;
    }
    public static VARIANT_DATA operator -(VARIANT_DATA t1, VARIANT_DATA t2)
    {
        VARIANT_DATA result = new VARIANT_DATA();
        if (BothInt(t1, t2)) result.as_int = t1.as_int - t2.as_int;
        else result.as_float = t1.as_float - t2.as_float;
        return result;
    }
    public static VARIANT_DATA operator *(VARIANT_DATA t1, VARIANT_DATA t2)
    {
        VARIANT_DATA result = new VARIANT_DATA();
        if (BothInt(t1, t2)) result.as_int = t1.as_int * t2.as_int;
        else result.as_float = t1.as_float * t2.as_float;
        return result;
    }
    public static VARIANT_DATA operator /(VARIANT_DATA t1, VARIANT_DATA t2)
    {
        VARIANT_DATA result = new VARIANT_DATA();
        // Integer division is kept only when it is exact: INT 6 / INT 3 gives INT 2, but INT 7 /
        // INT 2 gives FLOAT 3.5. An INT zero divisor throws DivideByZeroException in the % test
        // before any division happens.
        if (BothInt(t1, t2) && t1.as_int % t2.as_int == 0) result.as_int = t1.as_int / t2.as_int;
        else result.as_float = t1.as_float / t2.as_float;
        return result;
    }

    public static VARIANT_DATA operator +(VARIANT_DATA t1, int t2)
    {
        // The int overloads read t1 as a truncated int and always produce INT, so FLOAT 2.5 + 1
        // gives INT 3.
        return new VARIANT_DATA { as_int = t1.as_int + t2 };
    }
    public static VARIANT_DATA operator -(VARIANT_DATA t1, int t2)
    {
        return new VARIANT_DATA { as_int = t1.as_int - t2 };
    }
    public static VARIANT_DATA operator *(VARIANT_DATA t1, int t2)
    {
        return new VARIANT_DATA { as_int = t1.as_int * t2 };
    }
    public static VARIANT_DATA operator /(VARIANT_DATA t1, int t2)
    {
        VARIANT_DATA result = new VARIANT_DATA();
        // The test runs on the truncated t1. FLOAT 7.5 / 2 checks 7 % 2, which is not zero, and
        // returns FLOAT 3.75, but FLOAT 8.5 / 2 passes the test on 8 and returns INT 4. A zero
        // divisor throws from the % test.
        if (t1.as_int % t2 == 0) result.as_int = t1.as_int / t2;
        else result.as_float = t1.as_float / t2;
        return result;
    }

    public static VARIANT_DATA operator +(VARIANT_DATA t1, float t2)
    {
        // The float overloads always produce FLOAT from t1's float value.
        return new VARIANT_DATA { as_float = t1.as_float + t2 };
    }
    public static VARIANT_DATA operator -(VARIANT_DATA t1, float t2)
    {
        return new VARIANT_DATA { as_float = t1.as_float - t2 };
    }
    public static VARIANT_DATA operator *(VARIANT_DATA t1, float t2)
    {
        return new VARIANT_DATA { as_float = t1.as_float * t2 };
    }
    public static VARIANT_DATA operator /(VARIANT_DATA t1, float t2)
    {
        return new VARIANT_DATA { as_float = t1.as_float / t2 };
    }

    // 比較演算
    public static bool operator >(VARIANT_DATA t1, VARIANT_DATA t2)
    {
        // Mixed or non-INT tags compare as floats, so INT 2 and FLOAT 2.0 are equal under ==.
        return BothInt(t1, t2) ? t1.as_int > t2.as_int : t1.as_float > t2.as_float;
    }
    public static bool operator <(VARIANT_DATA t1, VARIANT_DATA t2)
    {
        return BothInt(t1, t2) ? t1.as_int < t2.as_int : t1.as_float < t2.as_float;
    }
    public static bool operator >=(VARIANT_DATA t1, VARIANT_DATA t2)
    {
        return BothInt(t1, t2) ? t1.as_int >= t2.as_int : t1.as_float >= t2.as_float;
    }
    public static bool operator <=(VARIANT_DATA t1, VARIANT_DATA t2)
    {
        return BothInt(t1, t2) ? t1.as_int <= t2.as_int : t1.as_float <= t2.as_float;
    }
    public static bool operator ==(VARIANT_DATA t1, VARIANT_DATA t2)
    {
        // These overloads read both operands, so comparing against null throws
        // NullReferenceException; a null check needs an object cast, as Copy uses.
        return BothInt(t1, t2) ? t1.as_int == t2.as_int : t1.as_float == t2.as_float;
    }
    public static bool operator !=(VARIANT_DATA t1, VARIANT_DATA t2)
    {
        return BothInt(t1, t2) ? t1.as_int != t2.as_int : t1.as_float != t2.as_float;
    }

    public static bool operator >(VARIANT_DATA t1, int t2) { return t1.as_int > t2; }
    public static bool operator <(VARIANT_DATA t1, int t2) { return t1.as_int < t2; }
    public static bool operator >=(VARIANT_DATA t1, int t2) { return t1.as_int >= t2; }
    public static bool operator <=(VARIANT_DATA t1, int t2) { return t1.as_int <= t2; }
    /// <summary>
    /// Int comparisons truncate t1 first: FLOAT 2.9 == 2 is true, and FLOAT 2.9 &gt; 2 is false.
    /// </summary>
    public static bool operator ==(VARIANT_DATA t1, int t2) { return t1.as_int == t2; }
    public static bool operator !=(VARIANT_DATA t1, int t2) { return t1.as_int != t2; }

    public static bool operator >(VARIANT_DATA t1, float t2) { return t1.as_float > t2; }
    public static bool operator <(VARIANT_DATA t1, float t2) { return t1.as_float < t2; }
    public static bool operator >=(VARIANT_DATA t1, float t2) { return t1.as_float >= t2; }
    public static bool operator <=(VARIANT_DATA t1, float t2) { return t1.as_float <= t2; }
    public static bool operator ==(VARIANT_DATA t1, float t2) { return t1.as_float == t2; }
    public static bool operator !=(VARIANT_DATA t1, float t2) { return t1.as_float != t2; }

    // Conversion operators
    public static implicit operator int(VARIANT_DATA t)
    {
        // The implicit conversions let a VARIANT_DATA stand where an int or float is expected; the
        // int case applies as_int's truncation.
        return t.as_int;
    }
    public static implicit operator float(VARIANT_DATA t)
    {
        return t.as_float;
    }
};

/// <summary>
/// IDs below 701 take their words from the system word lookup, while higher IDs must appear in
/// table to get an extended word.
/// </summary>
public static class action_name
{
    /// <summary>
    ///  バトル時の表示テキスト用の素材
    /// </summary>
    public static string buffer = null;
    public static string ex_buffer = null;

    /// <summary>
    /// Name written into a table entry when the first line of its text element is null.
    /// </summary>
    public static string deleted_text = "(Deleted)";

    public static string[] action_names = null;

    /// <summary>
    /// Extended actions in a fixed order. LoadActionNameEx gives the i-th parsed text element to
    /// the i-th entry here, so reordering entries changes which names they get. Names stay null
    /// until that load runs.
    /// </summary>
    public static ACTION_NAME_EX[] table =
    {
    	new ACTION_NAME_EX( ACTION_LIST_E.SKILL_KEN_5, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_KEN_10, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_KEN_15, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_KEN_20, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_KEN_30, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_KEN_KAISIN, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_ONO_10, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_ONO_20, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_ONO_30, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_ONO_KAISIN, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_TANKEN_5, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_TANKEN_10, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_TANKEN_CHOUKEN, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_TANKEN_25, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_TANKEN_30, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_TANKEN_KAISIN, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_YARI_5, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_YARI_15, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_YARI_35, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_YARI_KAISIN, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_DAGEKI_10, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_DAGEKI_20, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_DAGEKI_30, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_DAGEKI_KAISIN, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_MUCHI_5, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_MUCHI_10, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_MUCHI_20, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_MUCHI_30, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_MUCHI_KAISIN, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_YUMI_15, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_YUMI_30, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_YUMI_KAISIN, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_BOOMERANG_5, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_BOOMERANG_10, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_BOOMERANG_20, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_BOOMERANG_30, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_BOOMERANG_KAISIN, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_KAMA_7, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_KAMA_15, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_KAMA_30, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_KAMA_KAISIN, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_MAXMP_10, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_MAXMP_15, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_MAXMP_20, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_MAX_MP_30, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SUDE_5, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SUDE_7, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SUDE_15, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SUDE_20, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SUDE_30, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SUDE_32, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SUDE_35, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SUDE_38, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SUDE_40, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SUDE_AGILITY_10, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SUDE_AGILITY_30, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SUDE_KAISIN, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_MIKAWASI, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SHIELD_DAMAGE, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SHIELD_FIRE, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SHIELD_ICE, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SHIELD_KILL, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_SHIELD_10, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_USE_MP_3_OF_4, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_USE_MP_1_OF_2, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_MITORERU_1_OF_16, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_MITORERU_1_OF_8, null)	,
	    new ACTION_NAME_EX( ACTION_LIST_E.SKILL_MP_AUTO_RECOVER, null)	,
    };	    

	    public static string GetActionNameEx(ACTION_LIST_E action_id)
	    {
	    	// Negative IDs return null, and IDs 0 to 700 go straight to the system word lookup
	    	// without consulting table.
	    	if (action_id < 0)
	    	{
	    		return null;       // 負の物は、参照できない
	    	}
	    	if ( (int)action_id < 701 )
	    	{
				return lang_func.GetSystemActionWord( action_id );
	    	}
	    	// For IDs of 701 and above, table only serves as a membership check: the word returned
	    	// comes from lang_func, not from the stored action_name. IDs missing from table return
	    	// null.
	    	foreach(ACTION_NAME_EX a in table)
	    	{
		    	if ( a.action_id == action_id )
		    	{
		            return lang_func.GetSystemActionExWord( action_id );
	    		}
	    	}
	    	return null;
	    }

	    public static bool LoadActionName(BytePtr read_buff, mgCStack stack)
	    {
	        // Reads nothing and always reports success.
	        return true;
	    }
	
	    public static bool LoadActionNameEx(FileBytePtr read_buff, mgCStack stack)
	    {
			string filename = "skill_info.txt";
	        // buffer is reset to null and is not set again in this method.
	        buffer = null;
	        int file_size = 0;
	        
	        // When the localized file cannot be loaded, the table keeps its current names and the
	        // method still returns true.
	        if ( lang_func.LoadFile2_Lang(filename, ref read_buff, out file_size) )
	        {
	            BytePtr read_buffptr = (BytePtr)read_buff;
	            string rawtext = read_buffptr.GetFileString(file_size);
	
	            TextDataAnalyzer.AtMarkIndexFormat format = new TextDataAnalyzer.AtMarkIndexFormat();
	            // The parse result is only asserted, not acted on; the loop below walks whatever
	            // elements were produced.
	            bool br = format.Exec(rawtext);
	            Debug.Assert(br);	//解析に成功したか
	            for (int i = 0; i < format.GetElementNum(); i++)
	            {
	                TextDataAnalyzer.AtMarkIndexFormat.Element e = format.GetElement(i);
	                    ACTION_LIST_E j = table[i].action_id;
	                    // Element i names table[i]. The loop stops at the first table entry whose
	                    // ID is below 2000, so only the leading run of entries with IDs of 2000 or
	                    // more gets names.
	                    if ( (int)j >= 2000 )
	                    {
	                    }
	                    else
	                    {
		                    break;
						}
	                   // Only the first line of an element is used; a null line gives the entry
	                   // deleted_text.
	                   if(e.lines[0] != null)
						{
		                	// table is an array of structs, so assigning through table[i] changes
		                	// the stored element itself.
		                	table[i].action_name = e.lines[0];
	                	}
	                	else
	                	{
		                	table[i].action_name = deleted_text;
	                		}
	            }
	        }
	        return true;
	    }	    

};

/// <summary>
/// A value type, so copies made by foreach or assignment are independent of the table; names must
/// be written through the array index.
/// </summary>
public struct ACTION_NAME_EX
{
    public ACTION_NAME_EX(ACTION_LIST_E id, string name)
    {
    	action_id = id;
    	action_name = name;
    }
    public ACTION_LIST_E action_id;
	public string action_name;
};
